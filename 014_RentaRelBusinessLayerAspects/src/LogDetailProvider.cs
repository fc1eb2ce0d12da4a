namespace RentaRel.BusinessLayer.Aspects
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;
  using System.Resources;
  using RentaRel.Core;
  using RentaRel.BusinessLayer;
  using PostSharp.Aspects;

  /// <summary>
  /// Provides information for log.
  /// </summary>
  [Serializable]
  public sealed class LogDetailProvider : ILogDetailProvider
  {
    /// <summary>
    /// Gets an instance of the <see cref="IActor"/> interface representing the current principal.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    public IActor GetActor(MethodExecutionArgs eventArgs)
    {
      return AopUtil.GetActor(eventArgs);
    }

    /// <summary>
    /// Gets the object type.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>
    
    public string GetObjectType(MethodExecutionArgs eventArgs)
    {
      string objectType = AopUtil.GetTableName(eventArgs);
      
      // Falls back to the declaring type's short name when no table can be found.
      string result = objectType ?? eventArgs.Method.DeclaringType.Name;

      return result;
    }

    /// <summary>
    /// Gets the object ID, is as a primary key of an entity in table.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>
    
    public object GetObjectId(MethodExecutionArgs eventArgs)
    {
      if (eventArgs.Instance == null)
      {
        return null;
      }

      var entity = eventArgs.Instance as IEntity;

      object result = entity != null ? entity.GetPrimaryKeyValue() : null;

      return result;
    }

    /// <summary>
    /// Gets the names of the logged properties.
    /// </summary>
    /// <param name="eventArgs">The <see cref="MethodExecutionArgs"/> object containing all information about method execution.</param>

    public string[] GetLoggedProperties(MethodExecutionArgs eventArgs)
    {
      if (eventArgs.Instance == null)
      {
        return new string[0];
      }

      var entity = eventArgs.Instance as IEntity;
      if (entity != null)
      {
        return GetEntityProperties(entity);
      }

      return GetPrimitiveProperties(eventArgs.Instance);
    }

    private static string[] GetEntityProperties(IEntity entity)
    {
      var result = new List<string>();

      foreach (IDbColumn column in entity.Table.Columns)
      {
        // Only non-nullable value-type columns that hold null are left out; nullable columns are
        // logged even when they are null.
        bool isMandatory = !column.IsNullable && column.DataType.IsValueType;
        bool isNull = isMandatory && entity.IsNull(column);

        if (!isNull)
        {
          result.Add(column.PropertyName);
        }
      }

      return result.ToArray();
    }

    private static string[] GetPrimitiveProperties(object obj)
    {
      var result = new List<string>();
      
      PropertyInfo[] properties = obj.GetType().GetProperties();
      
      foreach (PropertyInfo property in properties)
      {
        bool propertyIsValid = property.CanRead && !IsIndexer(property);
        if (propertyIsValid)
        {
          // Only public primitive or string properties are logged, so decimal, DateTime and enum
          // are excluded.
          bool propertyIsPrimitive = property.PropertyType.IsPrimitive || property.PropertyType == typeof(string);
          if (propertyIsPrimitive)
          {
            result.Add(property.Name);
          }
        }
      }
      
      return result.ToArray();
    }
    
    private static bool IsIndexer(PropertyInfo property)
    {
      // Indexers are detected by the default name only; an indexer renamed with IndexerName slips
      // through.
      return property.Name == "Item";
    }
  }
}
