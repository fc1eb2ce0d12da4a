using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RentaRel.Web.Tests
{
    /// <summary>
    /// Test data: WebHost serving 010's example site (010_RentaRelWeb/example, whose bin folder the example's build
    /// fills) on a free port of 127.0.0.1.
    /// </summary>
    public sealed class HostFixture : IDisposable
    {
        private readonly Process host;
        private readonly StringBuilder output = new StringBuilder();

        public string BaseUrl { get; private set; }

        public HostFixture()
        {
            // The test runner shadow-copies the assemblies; the base folder is the build's output.
            string binFolder = AppDomain.CurrentDomain.BaseDirectory;
            string site = FindSite(binFolder);

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";

            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(binFolder, "WebHost.exe") + "\" " + port + " \"" + site + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            host = Process.Start(start);
            host.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            host.ErrorDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            host.BeginOutputReadLine();
            host.BeginErrorReadLine();
            WaitUntilServing();
        }

        private void WaitUntilServing()
        {
            for (int i = 0; i < 240; i++)
            {
                try
                {
                    using (WebClient client = new WebClient())
                        client.DownloadString(BaseUrl + "Default.aspx");
                    return;
                }
                catch (WebException)
                {
                    if (host.HasExited)
                        break;
                    Thread.Sleep(500);
                }
            }
            Dispose();
            lock (output)
                throw new InvalidOperationException("WebHost does not serve " + BaseUrl + ":" + Environment.NewLine + output);
        }

        /// <summary>010's example site folder, found upwards from the tests' bin folder.</summary>
        private static string FindSite(string folder)
        {
            for (DirectoryInfo dir = new DirectoryInfo(folder); dir != null; dir = dir.Parent)
            {
                string site = Path.Combine(dir.FullName, "010_RentaRelWeb", "example");
                if (Directory.Exists(site))
                    return site;
            }
            throw new DirectoryNotFoundException("010_RentaRelWeb/example above " + folder);
        }

        public void Dispose()
        {
            if (!host.HasExited)
                host.Kill();
            host.WaitForExit();
        }
    }
}
