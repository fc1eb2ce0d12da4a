namespace RentaRel.BusinessLayer.Aspects
{
  using PostSharp.Aspects;
  using RentaRel.BusinessLayer;

  /// <summary>
  /// Provides a cache key string for a method execution.
  /// </summary>

  public interface ICacheKeyGenerator
  {
    /// <summary>
    /// Gets an instance of the <see cref="IActor"/> interface representing the current principal.
    /// </summary>
    /// <param name="postsharpEventArgs">The method execution event arguments.</param>

    IActor GetActor(MethodExecutionArgs postsharpEventArgs);

    /// <summary>
    /// Gets cache key containing method path and method run-time parameters.
    /// </summary>
    /// <param name="eventArgs">The method execution event arguments.</param>
    /// <param name="includeActorObject">A value indicating whether the actor object should be a part of the key.</param>
    /// <param name="mutableParamsAllowed">A value indicating whether method parameters of reference type or non-serializable type can be part of the key.</param>

    string GetCacheKey(MethodExecutionArgs eventArgs, bool includeActorObject, bool mutableParamsAllowed);
  }
}
