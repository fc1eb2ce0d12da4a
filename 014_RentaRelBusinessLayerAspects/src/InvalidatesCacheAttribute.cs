namespace RentaRel.BusinessLayer.Aspects
{
  using System;
  using System.Linq;
  using PostSharp.Aspects;

  /// <summary>
  /// Removes categories from cache.
  /// </summary>
  [Serializable]
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class InvalidatesCacheAttribute : OnMethodBoundaryAspect
  {
    /// <summary>
    /// Initializes instance of the <see cref="InvalidatesCacheAttribute"/> class.
    /// </summary>
    public InvalidatesCacheAttribute()
    {
      // Same priority as CachedAttribute, so caching and invalidation are ordered together
      // relative to the other aspects.
      AspectPriority = 1;
    }

    /// <summary>
    /// Executed at method exit.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    public sealed override void OnExit(MethodExecutionArgs eventArgs)
    {
      string[] categories = GetCategories(eventArgs);
      // Invalidation clears only the global cache by category; per-user cache entries are not
      // removed here.
      if (!ArrayUtil.IsNullOrEmpty(categories))
      {
        // OnExit also runs after an exception, so categories are cleared even when the method
        // failed.
        GlobalCache.RemoveCategories(categories);
      }
    }

    /// <summary>
    /// Gets categories for caching purpose.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>
    
    private string[] GetCategories(MethodExecutionArgs eventArgs)
    {
      if (ArrayUtil.IsNullOrEmpty(Categories))
      {
        return CacheAspectConfiguration.CategoryGenerator.GetCategories(eventArgs);
      }
      else
      {
        return Categories;
      }
    }

    /// <summary>
    /// Gets or sets categories that should be invalidated in cache.
    /// </summary>

    public string[] Categories { get; set; }
  }
}
