using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RentaRel.BusinessLayer;

namespace RentaRel.Services.Tests
{
    /// <summary>
    /// Test data: WebHost serving 008's site on a free port of 127.0.0.1, with this assembly and the aspects' in the
    /// site's bin folder so that the host can run RemoteCounter's methods; RpcHelper's remoter, which App.config
    /// names, points at it.
    /// </summary>
    public sealed class HostFixture : IDisposable
    {
        private readonly Process host;
        private readonly StringBuilder output = new StringBuilder();

        public string BaseUrl { get; private set; }

        public int ProcessId
        {
            get { return host.Id; }
        }

        public HostFixture()
        {
            // The test runner shadow-copies the assemblies; the base folder is the build's output.
            string binFolder = AppDomain.CurrentDomain.BaseDirectory;
            string site = FindSite(binFolder);
            foreach (string assembly in new string[] { "RentaRel.Services.Tests.dll", "RentaRel.BusinessLayer.Aspects.dll", "PostSharp.dll", "AspectInjector.Broker.dll" })
                File.Copy(Path.Combine(binFolder, assembly), Path.Combine(site, "bin", assembly), true);

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            ((WsMethodRemoter)RpcHelper.MethodRemoter).Url = BaseUrl + "WsMethodReceiver.asmx";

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
            for (int i = 0; i < 120; i++)
            {
                try
                {
                    using (WebClient client = new WebClient())
                        client.DownloadString(BaseUrl + "WsMethodReceiver.asmx?WSDL");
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

        /// <summary>008's site folder, found upwards from the tests' bin folder.</summary>
        private static string FindSite(string folder)
        {
            for (DirectoryInfo dir = new DirectoryInfo(folder); dir != null; dir = dir.Parent)
            {
                string site = Path.Combine(dir.FullName, "008_RentaRelServices", "site");
                if (Directory.Exists(site))
                    return site;
            }
            throw new DirectoryNotFoundException("008_RentaRelServices/site above " + folder);
        }

        public void Dispose()
        {
            if (!host.HasExited)
                host.Kill();
            host.WaitForExit();
        }
    }
}
