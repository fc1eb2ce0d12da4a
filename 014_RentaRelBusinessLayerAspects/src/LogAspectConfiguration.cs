namespace RentaRel.BusinessLayer.Aspects
{
  /// <summary>
  /// Provides a default implementations of <see cref="ILogDetailProvider"/> used in <see cref="LogTransactionAttribute"/>. Use config settings "RentaRel.BusinessLayer.Aspects.LogAspectConfiguration.DetailProvider.Assembly" and "RentaRel.BusinessLayer.Aspects.LogAspectConfiguration.DetailProvider.Class" to specify a custom instance of a log detail provider.
  /// </summary>

  public static class LogAspectConfiguration
  {
    /// <summary>
    /// Gets an instance of the <see cref="ILogDetailProvider"/> object extracting log info from the executing method.
    /// </summary>

    public static ILogDetailProvider DetailProvider { get; private set; }

    static LogAspectConfiguration()
    {
      // The configured provider is tried first; a failed creation falls back to LogDetailProvider
      // in this assembly.
      DetailProvider = ReflectionUtil.TryCreateInstanceFromAppSettings("RentaRel.BusinessLayer.Aspects.LogAspectConfiguration.DetailProvider.Assembly", "RentaRel.BusinessLayer.Aspects.LogAspectConfiguration.DetailProvider.Class") as ILogDetailProvider;
      if (DetailProvider == null)
      {
        // Resolved once per AppDomain; if both fail, DetailProvider is null and logging throws.
        DetailProvider = ReflectionUtil.TryCreateInstance("RentaRel.BusinessLayer.Aspects", "RentaRel.BusinessLayer.Aspects.LogDetailProvider") as ILogDetailProvider;
      }
    }
  }
}
