namespace RentaRel.BusinessLayer.Aspects
{
  using System;
  using PostSharp.Aspects;
  using RentaRel.Core;
  using RentaRel.BusinessLayer;
  
  /// <summary>
  /// Provides a category string for objects that are cached.
  /// </summary>
  [Serializable]
  public sealed class CacheCategoryGenerator : ICacheCategoryGenerator
  {
    /// <summary>
    /// Gets the default category returned by this generator.
    /// </summary>

    public static readonly string DefaultCategory = "RentaRel.BusinessLayer.Aspects.CacheCategoryGenerator.DefaultCategory";
    
    /// <summary>
    /// Gets the categories for caching purpose.
    /// </summary>
    /// <param name="postsharpEventArgs">The method execution event arguments.</param>

    public string[] GetCategories(AdviceArgs postsharpEventArgs)
    {
      // Always returns exactly one category, so callers get a single-element array and never an
      // empty one.
      string category = GetCategory(postsharpEventArgs);
      return new string[] { category };
    }
    
    private string GetCategory(AdviceArgs postsharpEventArgs)
    {
      // Static methods have no instance, so everything they cache lands in the shared default
      // category.
      if (postsharpEventArgs.Instance == null)
      {
        return DefaultCategory;
      }

      var entity = postsharpEventArgs.Instance as IEntity;

      if (entity != null)
      {
        return entity.Table.TableName;
      }

      // Non-entity instances can still name a table through a readable, non-indexed Table
      // property.
      string tableName = AopUtil.GetTableName(postsharpEventArgs);
      if (tableName != null)
      {
        return tableName;
      }

      return DefaultCategory;
    }
  }
}
