// Part of the stand-in for xsp4 (see Program.cs): the response ASP.NET wrote, as the site's application domain
// hands it back to the listener.
using System;
using System.Collections.Generic;

namespace WebHost
{
    [Serializable]
    public sealed class HostResponse
    {
        public int Status = 200;
        public List<string> HeaderNames = new List<string>();
        public List<string> HeaderValues = new List<string>();
        public byte[] Body;
    }
}
