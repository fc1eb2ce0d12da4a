// Part of the stand-in for xsp4 (see Program.cs): lives in the site's application domain and runs each request
// through ASP.NET's HttpRuntime.
using System;
using System.Web;

namespace WebHost
{
    public sealed class AppHost : MarshalByRefObject
    {
        /// <summary>Lives as long as the host process.</summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public HostResponse Process(HostRequest request)
        {
            HostResponse response = new HostResponse();
            WorkerRequest worker = new WorkerRequest(request, response, HttpRuntime.AppDomainAppPath);
            HttpRuntime.ProcessRequest(worker);
            worker.WaitForEnd();
            response.Body = worker.ResponseBody();
            return response;
        }
    }
}
