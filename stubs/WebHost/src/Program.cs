// Stand-in for xsp4, Mono's test web server (Debian's xsp4 does not start on this Mono): takes HTTP requests on
// 127.0.0.1 with HttpListener and hands each one to ASP.NET over the site folder, through the AppHost that
// System.Web.Hosting.ApplicationHost creates in the site's application domain.
// Usage: mono WebHost.exe <port> <site folder>
using System;
using System.IO;
using System.Net;
using System.Web.Hosting;

namespace WebHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            string site = Path.GetFullPath(args[1]);

            // The site's application domain loads AppHost from the site's bin folder.
            string exe = typeof(AppHost).Assembly.Location;
            File.Copy(exe, Path.Combine(site, "bin", Path.GetFileName(exe)), true);
            AppHost host = (AppHost)ApplicationHost.CreateApplicationHost(typeof(AppHost), "/", site);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Serving " + site + " on http://127.0.0.1:" + port + "/");
            while (true)
                Serve(host, listener.GetContext(), port);
        }

        private static void Serve(AppHost host, HttpListenerContext context, int port)
        {
            try
            {
                HttpListenerRequest request = context.Request;
                HostRequest hostRequest = new HostRequest();
                hostRequest.Method = request.HttpMethod;
                hostRequest.Path = request.Url.AbsolutePath;
                hostRequest.Query = request.Url.Query.TrimStart('?');
                hostRequest.LocalPort = port;
                hostRequest.HeaderNames = request.Headers.AllKeys;
                hostRequest.HeaderValues = new string[hostRequest.HeaderNames.Length];
                for (int i = 0; i < hostRequest.HeaderNames.Length; i++)
                    hostRequest.HeaderValues[i] = request.Headers[hostRequest.HeaderNames[i]];
                MemoryStream body = new MemoryStream();
                if (request.HasEntityBody)
                    request.InputStream.CopyTo(body);
                hostRequest.Body = body.ToArray();

                HostResponse response = host.Process(hostRequest);
                context.Response.StatusCode = response.Status;
                for (int i = 0; i < response.HeaderNames.Count; i++)
                {
                    string name = response.HeaderNames[i];
                    // HttpListener writes the length and the framing itself.
                    if (name == "Content-Length" || name == "Transfer-Encoding")
                        continue;
                    if (name == "Content-Type")
                        context.Response.ContentType = response.HeaderValues[i];
                    else
                        context.Response.AddHeader(name, response.HeaderValues[i]);
                }
                context.Response.OutputStream.Write(response.Body, 0, response.Body.Length);
            }
            catch (Exception error)
            {
                Console.Error.WriteLine(error);
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }
    }
}
