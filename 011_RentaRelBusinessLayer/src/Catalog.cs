/*
 * Reads the database kind and connection string once from application configuration into static
 * fields, shared by every instance, and exposes them through ICatalog, including a connection
 * provider built from both. It also looks up optional table and column name overrides by composing
 * appSettings keys, and resolves a text-source initializer delegate by reflection on first
 * request.
 */
using System;
using System.Configuration;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
  [Serializable]
  internal sealed class Catalog : ICatalog
  {
    private static readonly RentaRel.Core.DbmsType dbmsType;
    private static readonly String connectionString;

    private const String TableNameOverrideKeyFormat  = "RentaRel.BusinessLayer.{0}.TableName";
    private const String ColumnNameOverrideKeyFormat = "RentaRel.BusinessLayer.{0}.{1}.ColumnName";

    /// <summary>
    /// Runs once before first use. A missing setting leaves dbmsType at its enum default and
    /// connectionString null, while an unrecognised DbmsType name makes Enum.Parse throw.
    /// </summary>
    static Catalog()
    {
      String typeString = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.EntitySecurityProvider.DbmsType"];
      if (typeString != null)
      {
        dbmsType =
          (RentaRel.Core.DbmsType) Enum.Parse(typeof (RentaRel.Core.DbmsType), typeString);
      }

      if (ConfigurationManager.ConnectionStrings != null &&
          ConfigurationManager.ConnectionStrings["RentaRel.BusinessLayer.EntitySecurityProvider.ConnectionString"] != null)
      {
        connectionString = ConfigurationManager.ConnectionStrings["RentaRel.BusinessLayer.EntitySecurityProvider.ConnectionString"].ConnectionString;
      }
    }

    #region ICatalog Members

    public RentaRel.Core.DbmsType DbmsType
    {
      get
      {
        return dbmsType;
      }
    }

    public String ConnectionString
    {
      get
      {
        return connectionString;
      }
    }

    public RentaRel.Core.IConnectionProvider CreateConnectionProvider()
    {
      return RentaRel.Core.ConnectionProviderFactory.CreateConnectionProvider(DbmsType, ConnectionString);
    }

    #endregion

    internal static String GetTableNameOverride(String tableName)
    {
      String key = String.Format(TableNameOverrideKeyFormat, tableName);
      return ConfigurationManager.AppSettings[key];
    }

    /// <summary>
    /// For table "Orders" and column "Id" the key becomes
    /// "RentaRel.BusinessLayer.Orders.Id.ColumnName". Null is returned when no such setting exists.
    /// </summary>
    internal static String GetColumnNameOverride(String tableName, String columnName)
    {
      String key = String.Format(ColumnNameOverrideKeyFormat, tableName, columnName);
      return ConfigurationManager.AppSettings[key];
    }

    private static TextSourceInitializer EnsureMessageSource;

    private static readonly object EnsureMessageSourceSyncRoot = new Object();

    /// <summary>
    /// The delegate is created inside the lock while the field is null, and later calls return that
    /// stored delegate.
    /// </summary>
    public static TextSourceInitializer GetTextSourceInitializer()
    {
      if (EnsureMessageSource == null)
      {
        lock (EnsureMessageSourceSyncRoot)
        {
          EnsureMessageSource = ReflectionUtil.CreateDelegate<TextSourceInitializer>("RentaRel.BusinessLayer", "RentaRel.BusinessLayer.MessageHelper", "EnsureInstance");
        }
      }

      return EnsureMessageSource;
    }
  }
}
