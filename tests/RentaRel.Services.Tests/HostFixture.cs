using System.IO;
using RentaRel.BusinessLayer;
using RentaRel.Tests;

namespace RentaRel.Services.Tests
{
    /// <summary>
    /// Test data: WebHost serving 008's site, with this assembly and the aspects' in the site's bin folder so that the
    /// host can run RemoteCounter's methods; RpcHelper's remoter, which App.config names, points at it.
    /// </summary>
    public sealed class HostFixture : WebHostProcess
    {
        public HostFixture()
            : base(PrepareSite(), "WsMethodReceiver.asmx?WSDL")
        {
            ((WsMethodRemoter)RpcHelper.MethodRemoter).Url = BaseUrl + "WsMethodReceiver.asmx";
        }

        private static string PrepareSite()
        {
            string site = FindSite("008_RentaRelServices/site");
            foreach (string assembly in new string[] { "RentaRel.Services.Tests.dll", "RentaRel.BusinessLayer.Aspects.dll", "PostSharp.dll", "AspectInjector.Broker.dll" })
                File.Copy(Path.Combine(BinFolder, assembly), Path.Combine(site, "bin", assembly), true);
            return site;
        }
    }
}
