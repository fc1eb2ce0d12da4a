using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RentaRel.Tests
{
    /// <summary>
    /// Test helper shared by the web test projects: the WebHost stand-in serving a site folder of the repository on a
    /// free port of 127.0.0.1, from the start until the probe page answers to Dispose.
    /// </summary>
    public class WebHostProcess : IDisposable
    {
        private readonly Process host;
        private readonly StringBuilder output = new StringBuilder();

        public string BaseUrl { get; private set; }

        public int ProcessId
        {
            get { return host.Id; }
        }

        /// <summary>The build's output folder (the test runner shadow-copies the assemblies elsewhere).</summary>
        protected static string BinFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        protected WebHostProcess(string site, string probePage)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";

            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(BinFolder, "WebHost.exe") + "\" " + port + " \"" + site + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            host = Process.Start(start);
            host.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            host.ErrorDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            host.BeginOutputReadLine();
            host.BeginErrorReadLine();
            WaitUntilServing(probePage);
        }

        private void WaitUntilServing(string probePage)
        {
            for (int i = 0; i < 240; i++)
            {
                try
                {
                    using (WebClient client = new WebClient())
                        client.DownloadString(BaseUrl + probePage);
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

        /// <summary>The folder of the repository at the given path, found upwards from the tests' bin folder.</summary>
        protected static string FindSite(string repositoryPath)
        {
            for (DirectoryInfo dir = new DirectoryInfo(BinFolder); dir != null; dir = dir.Parent)
            {
                string site = Path.Combine(dir.FullName, repositoryPath);
                if (Directory.Exists(site))
                    return site;
            }
            throw new DirectoryNotFoundException(repositoryPath + " above " + BinFolder);
        }

        public void Dispose()
        {
            if (!host.HasExited)
                host.Kill();
            host.WaitForExit();
        }
    }
}
