using System;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;
using RentaRel.BusinessLayer;

namespace RentaRel.Services
{
  /// <summary>
  /// The client end of remoting: a SOAP client of <see cref="WsMethodReceiver"/> that <see cref="RpcHelper"/> hands
  /// its calls to. An application picks it in its config with the app settings
  /// <c>RentaRel.BusinessLayer.RpcHelper.MethodRemoterAssembly</c> (RentaRel.Services) and
  /// <c>RentaRel.BusinessLayer.RpcHelper.MethodRemoterClass</c> (RentaRel.Services.WsMethodRemoter); the service's
  /// address is the app setting <c>RentaRel.Services.WsMethodRemoter.Url</c>.
  /// </summary>
  [WebServiceBinding(Name="WsMethodReceiverSoap", Namespace=WsMethodRemoter.ServiceNamespace)]
  public class WsMethodRemoter : SoapHttpClientProtocol, IMethodRemoter
  {
    private const string ServiceNamespace = "http://ElementsFx/RentaRel.Services/";

    /// <summary>
    /// Read before the base constructor runs: under Mono, in an application domain other than the default one (a
    /// test runner's, for example), SoapHttpClientProtocol's constructor switches the domain to the web
    /// configuration system, whose app settings are not the application's.
    /// </summary>
    private readonly string configuredUrl = ConfigurationManager.AppSettings["RentaRel.Services.WsMethodRemoter.Url"];

    public WsMethodRemoter()
    {
      this.Url = configuredUrl;
    }

    public bool ImplementsRemoting
    {
      get { return true; }
    }

    [SoapDocumentMethod(ServiceNamespace + "InvokeMethod", RequestNamespace=ServiceNamespace, ResponseNamespace=ServiceNamespace)]
    public byte[] InvokeMethod(ref byte[] serializedBusinessObject, string methodName, byte[][] serializedMethodParameters)
    {
      object[] results = this.Invoke("InvokeMethod", new object[] { serializedBusinessObject, methodName, serializedMethodParameters });
      serializedBusinessObject = (byte[])results[1];
      return (byte[])results[0];
    }

    [SoapDocumentMethod(ServiceNamespace + "InvokeStaticMethod", RequestNamespace=ServiceNamespace, ResponseNamespace=ServiceNamespace)]
    public byte[] InvokeStaticMethod(byte[] serializedType, string methodName, byte[][] serializedMethodParameters)
    {
      object[] results = this.Invoke("InvokeStaticMethod", new object[] { serializedType, methodName, serializedMethodParameters });
      return (byte[])results[0];
    }

    [SoapDocumentMethod(ServiceNamespace + "InvokeGenericMethod", RequestNamespace=ServiceNamespace, ResponseNamespace=ServiceNamespace)]
    public byte[] InvokeGenericMethod(ref byte[] serializedBusinessObject, string methodName, byte[][] serializedMethodParameters)
    {
      object[] results = this.Invoke("InvokeGenericMethod", new object[] { serializedBusinessObject, methodName, serializedMethodParameters });
      serializedBusinessObject = (byte[])results[1];
      return (byte[])results[0];
    }

    [SoapDocumentMethod(ServiceNamespace + "InvokeGenericStaticMethod", RequestNamespace=ServiceNamespace, ResponseNamespace=ServiceNamespace)]
    public byte[] InvokeGenericStaticMethod(byte[] serializedType, string methodName, byte[][] serializedMethodParameters)
    {
      object[] results = this.Invoke("InvokeGenericStaticMethod", new object[] { serializedType, methodName, serializedMethodParameters });
      return (byte[])results[0];
    }
  }
}
