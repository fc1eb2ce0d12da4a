namespace RentaRel.BusinessLayer.Aspects
{
  using System;
  using System.Reflection;
  using PostSharp.Aspects;
  using RentaRel.BusinessLayer;
  using RentaRel.Core;

  /// <summary>
  /// Logs a transaction.
  /// </summary>
  [Serializable]
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class LogTransactionAttribute : OnMethodBoundaryAspect
  {
    /// <summary>
    /// Initializes instance of the <see cref="LogTransactionAttribute"/> class.
    /// </summary>
    
    public LogTransactionAttribute()
    {
      // Priority 101 is the highest in this assembly, one above TransactionRequiredAttribute's
      // 100.
      AspectPriority = 101;
    }

    /// <summary>
    /// Initializes instance of the <see cref="LogTransactionAttribute"/> class with given transaction description.
    /// </summary>
    
    public LogTransactionAttribute(string description): this()
    {
      Description = description;
    }
    
    /// <summary>
    /// Executed at method exit.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    public sealed override void OnExit(MethodExecutionArgs eventArgs)
    {
      ILogDetailProvider detailProvider = LogAspectConfiguration.DetailProvider;

      // OnExit also runs when the method throws, so failed calls are logged as well.
      Log.Transaction(
        GetName(eventArgs),
        GetDescription(eventArgs),
        detailProvider.GetActor(eventArgs),
        detailProvider.GetObjectType(eventArgs),
        detailProvider.GetObjectId(eventArgs),
        GetObject(eventArgs),
        detailProvider.GetLoggedProperties(eventArgs)
      );
    }

    private string GetName(MethodExecutionArgs eventArgs)
    {
      MethodBase method = eventArgs.Method;
      // An empty Name counts as unset, so the default is the type's short name plus the method,
      // e.g. "Order.Save".
      string result = string.IsNullOrEmpty(Name) ? (method.DeclaringType.Name + "." + method.Name) : Name;
      return result;
    }

    private string GetDescription(MethodExecutionArgs eventArgs)
    {
      return Description;
    }

    private object GetObject(MethodExecutionArgs eventArgs)
    {
      return eventArgs.Instance;
    }
    
    /// <summary>
    /// Gets or sets the name of the transaction, or the method name if null.
    /// </summary>

    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the description of the transaction.
    /// </summary>

    public string Description { get; set; }
  }
}
