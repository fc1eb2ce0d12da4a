/*
 * Exposes reflective remote calls as web methods. A caller sends a binary-serialized target (an
 * object or a Type), a method name and serialized parameters, and gets the serialized return value
 * back. Each method deserializes through RemoteCallBinder.Instance and hands the call to
 * ReflectionUtil together with RemoteCallBinder.MayRun. Instance calls also send the object back
 * through the ref argument. Errors are unwrapped, passed to LogError to pick a log level, and
 * rethrown.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Web;
using System.Web.Services;
using System.ComponentModel;
using RentaRel.BusinessLayer;

namespace RentaRel.Services
{
  /// <summary>
  /// Summary description for WsMethodReceiver
  /// </summary>
  [WebService(Namespace="http://ElementsFx/RentaRel.Services/")]
  [WebServiceBinding(ConformsTo=WsiProfiles.BasicProfile1_1)]
  [ToolboxItem(false)]
  public class WsMethodReceiver : System.Web.Services.WebService
  {
    public WsMethodReceiver()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Stays null because InitializeComponent adds nothing, so Dispose skips it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The business object travels by value, so the method runs on a copy rebuilt here. Its updated
    /// state reaches the caller only through the ref parameter, which is overwritten after the
    /// call.
    /// </summary>
    [ WebMethod ]
    public byte[] InvokeMethod(ref byte[] serializedBusinessObject, string methodName, byte[][] serializedMethodParameters) 
    {
      try
      {
        object businessObject = Serializer.DeserializeWithBinaryFormater(serializedBusinessObject, RemoteCallBinder.Instance);
        // The parameter payload must deserialize to an object[]; any other type makes the cast
        // throw, and the general catch logs and rethrows it.
        object[] methodParams = (object[])Serializer.DeserializeWithBinaryFormater(serializedMethodParameters, RemoteCallBinder.Instance);
        // A null result means the object could not be rebuilt. Checking it before reflection gives
        // the caller this message instead of whatever the reflective call would do with null.
        if (businessObject == null) throw new Exception("Cannot deserialize business object. Make sure you have referenced object's assembly.");
        object retVal = ReflectionUtil.InvokeMethod(businessObject, methodName, methodParams, RemoteCallBinder.MayRun);
        // Serialized again after the call so that changes the method made to the object are
        // returned. If the call throws, this assignment is never reached.
        serializedBusinessObject = Serializer.SerializeWithBinaryFormater(businessObject);
        byte[] serializedRetVal = Serializer.SerializeWithBinaryFormater(retVal);
        return serializedRetVal;
      }
      catch (TargetInvocationException error)
      {
          // Reflection wraps exceptions thrown by the target in TargetInvocationException. The
          // inner exception is logged and thrown so the caller sees the business error itself.
          LogError(error.InnerException);
          throw error.InnerException;
      }
      catch (Exception error)
      {
          LogError(error);
          throw;
      }
    }

    /// <summary>
    /// Same flow as InvokeMethod but against a Type. There is no instance state to return, so the
    /// type bytes are not passed by ref.
    /// </summary>
    [ WebMethod ]
    public byte[] InvokeStaticMethod(byte[] serializedType, string methodName, byte[][] serializedMethodParameters) 
    {
      try
      {
        Type type = (Type)Serializer.DeserializeWithBinaryFormater(serializedType, RemoteCallBinder.Instance);
        object[] methodParams = (object[])Serializer.DeserializeWithBinaryFormater(serializedMethodParameters, RemoteCallBinder.Instance);
        object retVal = ReflectionUtil.InvokeStaticMethod(type, methodName, methodParams, RemoteCallBinder.MayRun);
        byte[] serializedRetVal = Serializer.SerializeWithBinaryFormater(retVal);
        return serializedRetVal;
      }
      catch (TargetInvocationException error)
      {
        LogError(error.InnerException);
        throw error.InnerException;
      }
      catch (Exception error)
      {
        LogError(error);
        throw;
      }
    }

    /// <summary>
    /// Same flow as InvokeMethod, including the ref round trip, but the call goes to
    /// ReflectionUtil.InvokeGenericMethod.
    /// </summary>
    [ WebMethod ]
    public byte[] InvokeGenericMethod(ref byte[] serializedBusinessObject, string methodName, byte[][] serializedMethodParameters) 
    {
      try
      {
        object businessObject = Serializer.DeserializeWithBinaryFormater(serializedBusinessObject, RemoteCallBinder.Instance);
        object[] methodParams = (object[])Serializer.DeserializeWithBinaryFormater(serializedMethodParameters, RemoteCallBinder.Instance);
        if (businessObject == null) throw new Exception("Cannot deserialize business object. Make sure you have referenced object's assembly.");
        object retVal = ReflectionUtil.InvokeGenericMethod(businessObject, methodName, methodParams, RemoteCallBinder.MayRun);
        serializedBusinessObject = Serializer.SerializeWithBinaryFormater(businessObject);
        byte[] serializedRetVal = Serializer.SerializeWithBinaryFormater(retVal);
        return serializedRetVal;
      }
      catch (TargetInvocationException error)
      {
        LogError(error.InnerException);
        throw error.InnerException;
      }
      catch (Exception error)
      {
        LogError(error);
        throw;
      }
    }

    /// <summary>
    /// Static counterpart of InvokeGenericMethod; only the return value is serialized back.
    /// </summary>
    [ WebMethod ]
    public byte[] InvokeGenericStaticMethod(byte[] serializedType, string methodName, byte[][] serializedMethodParameters) 
    {
      try
      {
        Type type = (Type)Serializer.DeserializeWithBinaryFormater(serializedType, RemoteCallBinder.Instance);
        object[] methodParams = (object[])Serializer.DeserializeWithBinaryFormater(serializedMethodParameters, RemoteCallBinder.Instance);
        object retVal = ReflectionUtil.InvokeGenericStaticMethod(type, methodName, methodParams, RemoteCallBinder.MayRun);
        byte[] serializedRetVal = Serializer.SerializeWithBinaryFormater(retVal);
        return serializedRetVal;
      }
      catch (TargetInvocationException error)
      {
        LogError(error.InnerException);
        throw error.InnerException;
      }
      catch (Exception error)
      {
        LogError(error);
        throw;
      }
    }

    /// <summary>
    /// Shared by both receivers. A TargetInvocationException is unwrapped once so that the real
    /// cause is classified, unless it has no inner exception.
    /// </summary>
    internal static void LogError(Exception error)
    {    
      if (error is TargetInvocationException)
      {
        TargetInvocationException tie = (TargetInvocationException) error;
        if (tie.InnerException != null) error = tie.InnerException;
      }

      bool isCriticalError = false;

      if (error is SqlException)
      {
        // In SQL Server, severities 17 and above mark resource, software or fatal errors rather
        // than ones the user can correct. For example, a class-16 error goes to AppError and a
        // class-17 error goes to CriticalAppError.
        if ((error as SqlException).Class >= 17) isCriticalError = true;
      }
      else if (error is System.Net.WebException)
      {
        // Any WebException is treated as critical, whatever its status.
        isCriticalError = true;
      }

      if (isCriticalError)
      {
        Log.CriticalAppError(error);
      }
      else
      {
        // Every other exception type, including SQL errors below severity 17, is logged as an
        // ordinary application error.
        Log.AppError(error);
      }
    }
  }
}
