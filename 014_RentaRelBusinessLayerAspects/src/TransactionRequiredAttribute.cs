namespace RentaRel.BusinessLayer.Aspects
{
  using System;
  using System.Configuration;
  using System.Reflection;
  using PostSharp.Aspects;
  using RentaRel.Core;
  using RentaRel.BusinessLayer;

  /// <summary>
  /// Ensures that a method execution is wrapped in a transaction, i.e. begins and commits database transaction. 
  /// </summary>
  /// <remarks>
  /// If a method does not contain the IConnectionProvider instance as a method parameter, a new database connection & transaction is created on provider specified by ConnectionProviderPropertyName property. Otherwise, original connection is used. Transaction will begin on entry and then either commit on exit or rollback on exception.
  /// </remarks>
  [Serializable]
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class TransactionRequiredAttribute : OnMethodBoundaryAspect
  {
    private string connectionProviderPropertyName;

    /// <summary>
    /// Gets default name of the property that stores an instance of IConnectionProvider.
    /// </summary>
    
    public static string DefaultConnectionProviderPropertyName { get; private set; }
    
    /// <summary>
    /// Initializes the related static members of <see cref="TransactionRequiredAttribute"/> class.
    /// </summary>
    
    static TransactionRequiredAttribute()
    {
      // The app setting overrides the default for every instance; a missing setting gives
      // "_ConnectionProvider".
      string defaultProviderPropertyName = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.Aspects.TransactionRequiredAttribute.DefaultConnectionProviderPropertyName"];
      DefaultConnectionProviderPropertyName = defaultProviderPropertyName ?? "_ConnectionProvider";
    }
    
    /// <summary>
    /// Initializes new instance of <see cref="TransactionRequiredAttribute"/> class.
    /// </summary>
    
    public TransactionRequiredAttribute()
    {
      // Priority 100 orders this aspect relative to caching (1), remoting (10) and concurrency
      // control (50).
      AspectPriority = 100;
      ThrowExceptionIfConnectionProviderCannotBeRetrieved = true;
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether to throw exception when IConnectionProvider cannot be retrieved for a method.
    /// </summary>

    public bool ThrowExceptionIfConnectionProviderCannotBeRetrieved { get; set; }
    
    /// <summary>
    /// Gets or sets name of a property in a type declaring annotated method that stores an instance of IConnectionProvider if the method does not provide it as a parameter
    /// </summary>

    public string ConnectionProviderPropertyName
    {
      // Null falls back to the configured default; an empty string is kept and will find no
      // property.
      get { return connectionProviderPropertyName ?? DefaultConnectionProviderPropertyName; }
      set { connectionProviderPropertyName = value; }
    }
    
    /// <summary>
    /// Executed at method entry.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    public sealed override void OnEntry(MethodExecutionArgs eventArgs)
    {
      // With the default throw setting, a missing provider throws here before the method body
      // runs.
      var connectionProvider = GetConnectionProvider(eventArgs);

      if (connectionProvider != null)
      {
        // The flag records whether this call opened the transaction; only then do the exit
        // handlers commit or close, so nested calls keep using the outer transaction.
        bool isLocalTran = OrmUtil.RequestTransaction(connectionProvider);
        SetIsLocalTran(eventArgs, isLocalTran);
      }
    }

    /// <summary>
    /// Method executed when execution of managed method is aborted by exception.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    public sealed override void OnException(MethodExecutionArgs eventArgs)
    {
      var connectionProvider = GetConnectionProvider(eventArgs);

      if (connectionProvider != null)
      {
        // No explicit rollback is issued here; the local connection is closed, and an outer
        // transaction is left to the caller.
        OrmUtil.CloseConnectionIfLocal(connectionProvider, GetIsLocalTran(eventArgs));
      }

      // OnExit also runs after an exception, so this flag stops it from committing.
      SetExceptionOccured(eventArgs, true);
    }

    /// <summary>
    /// Executed at method exit.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    public sealed override void OnExit(MethodExecutionArgs eventArgs)
    {
      bool exceptionOccured = GetExceptionOccured(eventArgs);
      if (exceptionOccured)
      {
        return;
      }

      var connectionProvider = GetConnectionProvider(eventArgs);

      if (connectionProvider != null)
      {
        bool isLocalTran = GetIsLocalTran(eventArgs);
        
        // Commit must come before close; closing first would lose the local transaction.
        OrmUtil.CommitTransactionIfLocal(connectionProvider, isLocalTran);
        OrmUtil.CloseConnectionIfLocal(connectionProvider, isLocalTran);
      }
    }

    private static void SetExceptionOccured(MethodExecutionArgs eventArgs, bool value)
    {
      var aopExecutionTag = AopExecutionToken.EnsureMethodExecutionTag(eventArgs);
      aopExecutionTag.Items["TransactionRequiredAttribute.ExceptionOccured"] = value;
    }

    private static bool GetExceptionOccured(MethodExecutionArgs eventArgs)
    {
      var aopExecutionTag = AopExecutionToken.EnsureMethodExecutionTag(eventArgs);
      bool result = aopExecutionTag.Items.ContainsKey("TransactionRequiredAttribute.ExceptionOccured") ? Convert.ToBoolean(aopExecutionTag.Items["TransactionRequiredAttribute.ExceptionOccured"]) : false;
      return result;
    }

    private static bool GetIsLocalTran(MethodExecutionArgs eventArgs)
    {
      var aopExecutionTag = AopExecutionToken.EnsureMethodExecutionTag(eventArgs);
      bool result = aopExecutionTag.Items.ContainsKey("TransactionRequiredAttribute.IsLocalTran") ? Convert.ToBoolean(aopExecutionTag.Items["TransactionRequiredAttribute.IsLocalTran"]) : false;
      return result;
    }

    private static void SetIsLocalTran(MethodExecutionArgs eventArgs, bool value)
    {
      var aopExecutionTag = AopExecutionToken.EnsureMethodExecutionTag(eventArgs);
      aopExecutionTag.Items["TransactionRequiredAttribute.IsLocalTran"] = value;
    }
    
    /// <summary>
    /// Looked up again in every handler, so a provider argument or property that changes during the
    /// call changes which connection is committed.
    /// </summary>
    private IConnectionProvider GetConnectionProvider(MethodExecutionArgs eventArgs)
    {
      var connectionProvider = GetConnectionProviderMethodArg(eventArgs);

      if (connectionProvider == null)
      {
        connectionProvider = GetConnectionProviderProperty(eventArgs);
      }

      if (connectionProvider == null && ThrowExceptionIfConnectionProviderCannotBeRetrieved)
      {
        throw new InvalidOperationException("An instance of IConnectionProvider cannot be retrieved for method: " + eventArgs.Method.DeclaringType.FullName + "." + eventArgs.Method.Name);
      }

      return connectionProvider;
    }

    /// <summary>
    /// Only the first IConnectionProvider argument is used.
    /// </summary>
    private static IConnectionProvider GetConnectionProviderMethodArg(MethodExecutionArgs eventArgs)
    {
      var arguments = (object[])(eventArgs.Arguments.ToArray());

      if (arguments != null)
      {
        foreach (object item in (object[])eventArgs.Arguments.ToArray())
        {
          if (item is IConnectionProvider)
          {
            return (IConnectionProvider)item;
          }
        }
      }
      
      return null;
    }

    private IConnectionProvider GetConnectionProviderProperty(MethodExecutionArgs eventArgs)
    {
      IConnectionProvider result = null;

      object instance = eventArgs.Instance;
      if (instance != null)
      {
        // Non-public properties are searched too, so a private provider property is found.
        PropertyInfo connectionProviderProperty = instance.GetType().GetProperty(ConnectionProviderPropertyName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
        if (connectionProviderProperty != null && connectionProviderProperty.CanRead)
        {
          result = connectionProviderProperty.GetValue(instance, null) as IConnectionProvider;
        }
      }
      
      return result;
    }
  }
}
