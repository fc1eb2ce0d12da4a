namespace RentaRel.BusinessLayer.Aspects
{
  using System;
  using PostSharp.Aspects;
  using RentaRel.Core;
  using RentaRel.BusinessLayer;

  /// <summary>
  /// Ensures that an object is not altered by another user before it is saved. Requires given object to implement IBusinessObject interface.
  /// </summary>
  [Serializable]
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class OptimisticConcurrencyControlAttribute : OnMethodBoundaryAspect
  {
    /// <summary>
    /// Internal constant so other code in this assembly can order aspects against this check.
    /// </summary>
    internal const int Priority = 50;

    /// <summary>
    /// Initializes the new instance of the <see cref="OptimisticConcurrencyControlAttribute"/> class.
    /// </summary>
    
    public OptimisticConcurrencyControlAttribute()
    {
      AspectPriority = Priority;
    }

    /// <summary>
    /// Executed at method entry.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    public sealed override void OnEntry(MethodExecutionArgs eventArgs)
    {
      IBusinessObject businessObject = eventArgs.Instance as IBusinessObject;
      // Instances that do not implement IBusinessObject, and static methods, are never checked.
      if (businessObject != null)
      {
        LockUtil.EnforceConcurrencyControl(businessObject);
      }
    }
  }
}
