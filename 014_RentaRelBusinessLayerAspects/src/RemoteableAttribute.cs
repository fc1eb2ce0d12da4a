namespace RentaRel.BusinessLayer.Aspects
{
  using System;
  using System.Linq;
  using System.Resources;
  using System.Reflection;
  using RentaRel.Core;
  using RentaRel.BusinessLayer;
  using PostSharp.Aspects;

  /// <summary>
  /// Provides execution of methods through Remote Method Invocation, such as WCF web service over tcp/http connection.
  /// </summary>
  [Serializable]
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class RemoteableAttribute : OnMethodBoundaryAspect
  {
    /// <summary>
    /// Initializes instance of the <see cref="RemoteableAttribute"/> class.
    /// </summary>

    public RemoteableAttribute()
    {
      // Priority 10 places remoting between caching (1) and concurrency control (50).
      AspectPriority = 10;
    }

    /// <summary>
    /// Executed at method entry.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    public sealed override void OnEntry(MethodExecutionArgs eventArgs)
    {
      IMethodRemoter methodRemoter = RpcHelper.MethodRemoter;

      // With no remoter, or one that does not implement remoting, the method runs locally as
      // usual.
      if (methodRemoter != null && methodRemoter.ImplementsRemoting)
      {
        MethodBase method = eventArgs.Method;

        if (method.IsStatic)
        {
          //static method
          if (method.IsGenericMethod)
          {
            // Generic and non-generic calls go through separate helpers; only the method name and
            // arguments are passed, not the generic type arguments.
            eventArgs.ReturnValue = RpcHelper.InvokeGenericStaticMethod(eventArgs.Method.DeclaringType, method.Name, (object[])(eventArgs.Arguments.ToArray()));
          }
          else
          {
            eventArgs.ReturnValue = RpcHelper.InvokeStaticMethod(eventArgs.Method.DeclaringType, method.Name, (object[])(eventArgs.Arguments.ToArray()));
          }
        }
        else
        {
          //method w/ instance
          if (method.IsGenericMethod)
          {
            eventArgs.ReturnValue = RpcHelper.InvokeGenericMethod(eventArgs.Instance, method.Name, (object[])(eventArgs.Arguments.ToArray()));
          }
          else
          {
            eventArgs.ReturnValue = RpcHelper.InvokeMethod(eventArgs.Instance, method.Name, (object[])(eventArgs.Arguments.ToArray()));
          }
        }

        // Skips the local body so the remote result is what the caller receives.
        eventArgs.FlowBehavior = FlowBehavior.Return;
      }
    }
  }
}
