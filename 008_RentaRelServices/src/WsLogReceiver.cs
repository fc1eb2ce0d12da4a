/*
 * Rebuilds a log entry sent by a remote caller as binary-serialized bytes, using the shared
 * serializer and RemoteCallBinder.Instance, and writes it to the local logging pipeline.
 */
using System;
using System.Web;
using System.Web.Services;
using System.ComponentModel;
using RentaRel.BusinessLayer;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace RentaRel.Services
{
  /// <summary>
  /// Summary description for WsLogReceiver
  /// </summary>
  [WebService(Namespace="http://ElementsFx/RentaRel.Services/WsLogReceiver/")]
  [WebServiceBinding(ConformsTo=WsiProfiles.BasicProfile1_1)]
  [ToolboxItem(false)]
  public class WsLogReceiver : System.Web.Services.WebService
  {
    [ WebMethod ]
    public void WriteLogEntry(byte[] serializedLogEntry) 
    {
      try
      {
        LogEntry le = (LogEntry)Serializer.DeserializeWithBinaryFormater(serializedLogEntry, RemoteCallBinder.Instance);
        Logger.Write(le);
      }
      catch (Exception error)
      {
        // Failures go through the method receiver's error classification and are not rethrown, so
        // the caller gets no fault back.
        WsMethodReceiver.LogError(error);
      }
    }
  }
}
