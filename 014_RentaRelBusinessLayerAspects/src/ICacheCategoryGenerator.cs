namespace RentaRel.BusinessLayer.Aspects
{
  using PostSharp.Aspects;
  
  /// <summary>
  /// Provides a category string for objects that are cached.
  /// </summary>

  public interface ICacheCategoryGenerator
  {
    /// <summary>
    /// Gets the categories for caching purpose.
    /// </summary>
    /// <param name="postsharpEventArgs">The method execution event arguments.</param>

    string[] GetCategories(AdviceArgs postsharpEventArgs);
  }
}
