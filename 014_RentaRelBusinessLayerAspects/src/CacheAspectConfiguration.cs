namespace RentaRel.BusinessLayer.Aspects
{
  /// <summary>
  /// Provies default implementations of <see cref="ICacheKeyGenerator"/> and <see cref="ICacheCategoryGenerator"/> used in <see cref="CachedAttribute"/>. Use config settings "RentaRel.BusinessLayer.Aspects.CacheAspectConfiguration.KeyGenerator.Assembly" and "RentaRel.BusinessLayer.Aspects.CacheAspectConfiguration.KeyGenerator.Class" to specify a custom instance of cache key generator and "RentaRel.BusinessLayer.Aspects.CacheAspectConfiguration.CategoryGenerator.Assembly" and "RentaRel.BusinessLayer.Aspects.CacheAspectConfiguration.CategoryGenerator.Class" to specify a custom instance of cache category generator.
  /// </summary>

  public static class CacheAspectConfiguration
  {
    /// <summary>
    /// Gets an instance of the <see cref="ICacheKeyGenerator"/> used for cache key generation.
    /// </summary>

    public static ICacheKeyGenerator KeyGenerator { get; private set; }

    /// <summary>
    /// Gets an instance of the <see cref="ICacheCategoryGenerator"/> used for cache category generation.
    /// </summary>

    public static ICacheCategoryGenerator CategoryGenerator { get; private set; }

    static CacheAspectConfiguration()
    {
      // A configured custom generator wins; if it cannot be created, the built-in one from this
      // assembly is used.
      KeyGenerator = ReflectionUtil.TryCreateInstanceFromAppSettings("RentaRel.BusinessLayer.Aspects.CacheAspectConfiguration.KeyGenerator.Assembly", "RentaRel.BusinessLayer.Aspects.CacheAspectConfiguration.KeyGenerator.Class") as ICacheKeyGenerator;
      if (KeyGenerator == null)
      {
        // If this also fails, KeyGenerator stays null and every cached call will throw a
        // NullReferenceException.
        KeyGenerator = ReflectionUtil.TryCreateInstance("RentaRel.BusinessLayer.Aspects", "RentaRel.BusinessLayer.Aspects.CacheKeyGenerator") as ICacheKeyGenerator;
      }

      CategoryGenerator = ReflectionUtil.TryCreateInstanceFromAppSettings("RentaRel.BusinessLayer.Aspects.CacheAspectConfiguration.CategoryGenerator.Assembly", "RentaRel.BusinessLayer.Aspects.CacheAspectConfiguration.CategoryGenerator.Class") as ICacheCategoryGenerator;
      if (CategoryGenerator == null)
      {
        // Same fallback for categories; both generators are resolved once per AppDomain.
        CategoryGenerator = ReflectionUtil.TryCreateInstance("RentaRel.BusinessLayer.Aspects", "RentaRel.BusinessLayer.Aspects.CacheCategoryGenerator") as ICacheCategoryGenerator;
      }
    }
  }
}
