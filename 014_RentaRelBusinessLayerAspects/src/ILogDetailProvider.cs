namespace RentaRel.BusinessLayer.Aspects
{
  using PostSharp.Aspects;
  using RentaRel.BusinessLayer;

  /// <summary>
  /// Provides information for log.
  /// </summary>

  public interface ILogDetailProvider
  {
    /// <summary>
    /// Gets an instance of the <see cref="IActor"/> interface representing the current principal.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    IActor GetActor(MethodExecutionArgs eventArgs);

    /// <summary>
    /// Gets the object type.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>
    
    string GetObjectType(MethodExecutionArgs eventArgs);

    /// <summary>
    /// Gets the object ID, is as a primary key of an entity in table.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>
    
    object GetObjectId(MethodExecutionArgs eventArgs);

    /// <summary>
    /// Gets the names of the logged properties.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    string[] GetLoggedProperties(MethodExecutionArgs eventArgs);
  }
}
