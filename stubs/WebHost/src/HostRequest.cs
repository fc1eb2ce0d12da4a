// Part of the stand-in for xsp4 (see Program.cs): one HTTP request, as the listener hands it to the site's
// application domain.
using System;

namespace WebHost
{
    [Serializable]
    public sealed class HostRequest
    {
        public string Method;
        public string Path;
        public string Query;
        public int LocalPort;
        public string[] HeaderNames;
        public string[] HeaderValues;
        public byte[] Body;
    }
}
