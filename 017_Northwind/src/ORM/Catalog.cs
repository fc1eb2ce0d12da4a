/*
 * Supplies the Northwind database settings from the application configuration. The static
 * constructor reads the DBMS type and connection string once, every instance shares them, and
 * connection providers are created from them. Static helpers look up per-table and per-column name
 * overrides, and a cached delegate gives access to the business layer's message source.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using Northwind.BL;
using RentaRel;
using RentaRel.Core;
using RentaRel.BusinessLayer;

namespace Northwind.ORM
{
    [Serializable]
    public sealed class Catalog: ICatalog
    {
        static readonly DbmsType dbmsType;
        static readonly string connectionString = null;

        static Catalog()
        {
            string configParamStr = null;

            configParamStr = ConfigurationManager.AppSettings["Northwind.DbmsType"];
            // When the setting is absent, dbmsType keeps the enum's default value; an unrecognized
            // name makes Enum.Parse throw, which fails the type's initialization.
            if (configParamStr != null)
                dbmsType = (DbmsType)Enum.Parse(typeof(DbmsType), configParamStr);

            if (
                ConfigurationManager.ConnectionStrings != null && 
                ConfigurationManager.ConnectionStrings["Northwind.ConnectionString"] != null)
                    connectionString = ConfigurationManager.ConnectionStrings["Northwind.ConnectionString"].ConnectionString;

    }

        public DbmsType DbmsType
        {
            get { return dbmsType; }
        }

        public string ConnectionString
        {
            get { return connectionString; }
        }

        public IConnectionProvider CreateConnectionProvider()
        {
            return ConnectionProviderFactory.CreateConnectionProvider(this.DbmsType, this.ConnectionString);
        }

        internal static string GetTableNameOverride(string tableName)
        {
            // For tableName EMPLOYEES the key is Northwind.EMPLOYEES.TableName; a missing key
            // yields null, which callers replace with the default name via ??.
            string key = string.Format("Northwind.{0}.TableName", tableName); 
            return ConfigurationManager.AppSettings[key];
        }
        internal static string GetColumnNameOverride(string tableName, string columnName)
        {
            string key = string.Format("Northwind.{0}.{1}.ColumnName", tableName, columnName); 
            return ConfigurationManager.AppSettings[key];
        }

        static TextSourceInitializer EnsureMessageSource;
        static readonly object EnsureMessageSourceSyncRoot = new object();

        public static TextSourceInitializer GetTextSourceInitializer()
        {
            // The delegate is created by reflection on first use and kept in the static field for
            // later calls.
            if (EnsureMessageSource == null)
                lock (EnsureMessageSourceSyncRoot)
                    EnsureMessageSource = ReflectionUtil.CreateDelegate<TextSourceInitializer>("Northwind.BL", "Northwind.BL.MessageHelper", "EnsureInstance");
            return EnsureMessageSource;
        }
    }
}
