using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
  /// <summary>This primary key serializer/deserializer uses a delimiter to flatten a composite primary key into a String. You can provide alternative delimiters and formatters to exercise greater control over this behavior.</summary>
  public sealed class PrimaryKeyConcatenator : IPrimaryKeySerializer
  {
    /// <summary>Default delimiter.</summary>
    public static readonly char DefaultDelimiter = '#';

    /// <summary>Default formatter for converting data values to strings and back.</summary>
    public static readonly IMessageFormatter DefaultFormatter = new MessageFormatter(CultureInfo.InvariantCulture);

    /// <summary>Serializes the primary key of the specified entity.</summary>
    /// <param name="entity">Entity with populated primary key.</param>
    /// <returns>Returns a serialized string that may be suitable for use as part of an URL or hidden form field.</returns>
    public String Serialize(RentaRel.Core.IEntity entity)
    {
      // The values come back in primary-key column order, and Deserialize relies on the same
      // order.
      Object[] primaryKeyValue = entity.GetPrimaryKeyValue();

      // A delimiter or formatter left null falls back to the default per call. Values are not
      // escaped, so a text key that contains the delimiter cannot be split back correctly.
      String serializedKey = ArrayUtil.Concat(primaryKeyValue, (Delimiter??DefaultDelimiter).ToString(), Formatter??DefaultFormatter);

      return serializedKey;
    }

    /// <summary>Serializes the primary keys of the specified entities.</summary>
    /// <param name="entities">Entities with populated primary keys.</param>
    /// <returns>Returns an array of serialized strings that may be suitable for use as part of an URL or hidden form field.</returns>
    public String[] Serialize(IEnumerable entities)
    {
      System.Collections.Generic.List<String> result = new System.Collections.Generic.List<String>();
      foreach (RentaRel.Core.IEntity entity in entities)
      {
        result.Add(Serialize(entity));
      }

      return result.ToArray();
    }

    /// <summary>Deserializes Primary Key values into the specified entity.</summary>
    /// <param name="entity">Entity into which the primary key values should be populated.</param>
    /// <param name="serializedPrimaryKey">Serialized primary key.</param>
    public void Deserialize(RentaRel.Core.IEntity entity, String serializedPrimaryKey)
    {
      char delimiter = Delimiter??DefaultDelimiter;
      // With a single-column key, an empty string still splits into one element, so the count
      // check passes and the parse step decides the outcome.
      String[] serializedValues = serializedPrimaryKey.Split(delimiter);
      RentaRel.Core.DbColumnCollection primaryKey = entity.Table.PrimaryKey;
      // Rejects input whose piece count differs from the key column count. For example, "5#7"
      // against a three-column key gives 2 against 3 and throws.
      if (serializedValues.Length != primaryKey.Count)
        throw new System.ArgumentException("Value count mismatch. " +
                                           "Expected " + primaryKey.Count + " but received " + serializedValues.Length, "serializedPrimaryKey");
      
      for (int i = 0; i < serializedValues.Length; i++)
      {
        RentaRel.Core.IDbColumn column = primaryKey[i];
        Object value = NumberParser.ParseValue(column.DataType, serializedValues[i], Formatter??DefaultFormatter);
        // A null parse result counts as failure, so a key column value that is legitimately null
        // cannot be read back.
        if (value == null)
          throw new System.ArgumentException("Cannot parse primary key values from the provided string: " + serializedPrimaryKey, "serializedPrimaryKey");

        // Columns are set one by one, so if a later piece fails to parse the entity is left with
        // its earlier key columns already overwritten.
        entity.SetField(column, value);
      }
    }

    /// <summary>Gets or sets the delimiter. Defaults to PrimaryKeyConcatenator.DefaultDelimiter which is '#'.</summary>
    public Char? Delimiter
    {
      get; 
      set; 
    }

    /// <summary>Gets or sets the IMessageFormatter used for serializing Primary Keys.</summary>
    public IMessageFormatter Formatter
    {
      get;
      set;
    }
  }
}
