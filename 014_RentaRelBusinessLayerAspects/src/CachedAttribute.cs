namespace RentaRel.BusinessLayer.Aspects
{
  using System;
  using System.Data;
  using System.Resources;
  using RentaRel.Core;
  using RentaRel.BusinessLayer;
  using PostSharp.Aspects;
  
  /// <summary>
  /// Caches method result and returns results from cache in subsequent calls.
  /// </summary>
  [Serializable]
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class CachedAttribute : OnMethodBoundaryAspect
  {
    /// <summary>
    /// Initializes instance of the <see cref="CachedAttribute"/> class.
    /// </summary>

    public CachedAttribute()
    {
      // Priority 1 is the lowest of the aspects in this assembly, shared only with
      // InvalidatesCacheAttribute.
      AspectPriority = 1;
      VaryByParam = true;
      UserCacheAllowed = true;
    }

    /// <summary>
    /// Executed at method entry.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    public sealed override void OnEntry(MethodExecutionArgs eventArgs)
    {
      // A null key means some argument cannot be hashed safely, so the call runs uncached and is
      // not stored on exit either.
      string key = GetCacheKey(eventArgs);
      if (key == null)
      {
        return;
      }

      IActor actor = GetActor(eventArgs);
      // Results go to the per-actor cache only when an IActor argument is present; otherwise the
      // global cache is used even if UserCacheAllowed is true.
      bool isInUserCache = UserCacheAllowed && actor != null;
      bool hit = isInUserCache ? UserCache.Contains(actor, key) : GlobalCache.Contains(key);

      if (hit)
      {
        eventArgs.ReturnValue = isInUserCache ? UserCache.GetData(actor, key) : GlobalCache.GetData(key);
        // Returning here skips the method body, but OnExit still runs, so the flag below stops the
        // cached value from being stored again and its expiration from being reset.
        eventArgs.FlowBehavior = FlowBehavior.Return;
        SetDontCacheOnExit(eventArgs, true);
      }
    }

    /// <summary>
    /// Executed at method exit.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    public sealed override void OnExit(MethodExecutionArgs eventArgs)
    {
      bool dontCacheOnExit = GetDontCacheOnExit(eventArgs);
      if (dontCacheOnExit || eventArgs.Exception != null)
      {
        return;
      }

      string key = GetCacheKey(eventArgs);
      if (key == null)
      {
        return;
      }

      IActor actor = GetActor(eventArgs);
      // A zero or negative ExpirationInMinutes falls back to the global default, so zero never
      // means "never expires".
      int expiration = ExpirationInMinutes > 0 ? ExpirationInMinutes : GlobalCache.DefaultAbsoluteExpirationInMinutes;
      string[] categories = GetCategories(eventArgs);

      // This must match the test in OnEntry, otherwise values would be stored in one cache and
      // looked up in the other.
      bool isInUserCache = UserCacheAllowed && actor != null;
      if (isInUserCache)
      {
        UserCache.SetData(actor, key, eventArgs.ReturnValue, expiration, SlidingExpiration, categories);
      }
      else
      {
        GlobalCache.SetData(key, eventArgs.ReturnValue, expiration, SlidingExpiration, categories);
      }
    }

    /// <summary>
    /// The flag lives in the per-call execution tag, which keeps concurrent calls through this
    /// shared aspect instance apart.
    /// </summary>
    private static void SetDontCacheOnExit(MethodExecutionArgs eventArgs, bool value)
    {
      var aopExecutionTag = AopExecutionToken.EnsureMethodExecutionTag(eventArgs);
      aopExecutionTag.Items["CachedAttribute.DontCacheOnExit"] = value;
    }

    private static bool GetDontCacheOnExit(MethodExecutionArgs eventArgs)
    {
      var aopExecutionTag = AopExecutionToken.EnsureMethodExecutionTag(eventArgs);
      bool result = aopExecutionTag.Items.ContainsKey("CachedAttribute.DontCacheOnExit") ? Convert.ToBoolean(aopExecutionTag.Items["CachedAttribute.DontCacheOnExit"]) : false;
      return result;
    }

    private IActor GetActor(MethodExecutionArgs eventArgs)
    {
      return CacheAspectConfiguration.KeyGenerator.GetActor(eventArgs);
    }

    private string GetCacheKey(MethodExecutionArgs eventArgs)
    {
      string cacheKey;

      // A fixed CacheKey ignores all arguments, so every call shares one entry; VaryByParam is
      // never read here.
      if (!string.IsNullOrEmpty(CacheKey))
      {
        cacheKey = CacheKey;
      }
      else
      {
        cacheKey = CacheAspectConfiguration.KeyGenerator.GetCacheKey(eventArgs, IncludeActorInCacheKey, MutableParamsAllowed);
      }

      return cacheKey;
    }

    /// <summary>
    /// Gets categories for caching purpose.
    /// </summary>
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
    /// Gets or sets cache key that is constructed from constant pieces defined in this attribute.
    /// </summary>

    public string CacheKey { get; set; }
    
    /// <summary>
    /// Gets or sets categories, that this method belongs to.
    /// </summary>

    public string[] Categories { get; set; }
    
    /// <summary>
    /// Gets or sets a value indicating whether this cache entry has a sliding expiration policy.
    /// </summary>

    public bool SlidingExpiration { get; set; }
    
    /// <summary>
    /// Gets or sets the cache's expiration time (in minutes).
    /// </summary>

    public int ExpirationInMinutes { get; set; }
    
    /// <summary>
	/// Gets or sets a value determining whether cache key is created using all method parameters.
    /// </summary>

	public bool VaryByParam { get; set; }

    /// <summary>
    /// Gets or sets a value determining whether cache key is created using mutable method parameters.
    /// </summary>

    public bool MutableParamsAllowed { get; set; }
    
    /// <summary>
	/// Gets or sets a value indicating whether actor object parameter should be a part of cache key.
    /// </summary>

	public bool IncludeActorInCacheKey { get; set; }
    
    /// <summary>
	/// Gets or sets a value indicating whether caching in user cache scope is allowed.
    /// </summary>

    public bool UserCacheAllowed { get; set; }
  }
}
