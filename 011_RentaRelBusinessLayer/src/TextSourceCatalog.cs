/*
 * Reads the text source's provider type and connection string from application configuration once,
 * in the static constructor, and every instance serves those shared values.
 * CreateConnectionProvider hands both to the connection provider factory. The two static helpers
 * build app-setting keys from table and column names and return the configured override, or null
 * when none is set.
 */
using System;
using System.Configuration;

namespace RentaRel.BusinessLayer
{
    using RentaRel.Core;

    /// <summary>
    /// Database catalog for the text source table, with provider type and connection string read once
    /// from application configuration.
    /// </summary>
    [Serializable]
    internal sealed class TextSourceCatalog : ICatalog
    {
        /// <summary>
        /// Placeholder {0} is the table name, as in
        /// "RentaRel.BusinessLayer.TextSource.TableName".
        /// </summary>
        private const string TableNameOverrideKeyFormat = "RentaRel.BusinessLayer.{0}.TableName";
        /// <summary>
        /// Placeholders {0} and {1} are the table and column names, e.g. ("T", "C") gives
        /// "RentaRel.BusinessLayer.T.C.ColumnName".
        /// </summary>
        private const string ColumnNameOverrideKeyFormat = "RentaRel.BusinessLayer.{0}.{1}.ColumnName";

        private static readonly DbmsType dbmsType;
        private static readonly string connectionString;

        /// <summary>
        /// A missing setting leaves dbmsType at the enum's zero value and connectionString null. An
        /// unknown provider name makes Enum.Parse throw, which fails the type's initialization.
        /// </summary>
        static TextSourceCatalog()
        {
            string dbmsTypeString = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.TextSource.DbmsType"];
            if (dbmsTypeString != null)
            {
                dbmsType = (DbmsType)Enum.Parse(typeof(DbmsType), dbmsTypeString);
            }

            if (ConfigurationManager.ConnectionStrings != null && ConfigurationManager.ConnectionStrings["RentaRel.BusinessLayer.TextSource.ConnectionString"] != null)
            {
                connectionString = ConfigurationManager.ConnectionStrings["RentaRel.BusinessLayer.TextSource.ConnectionString"].ConnectionString;
            }
        }

        public DbmsType DbmsType
        {
            get
            {
                return dbmsType;
            }
        }

        public string ConnectionString
        {
            get
            {
                return connectionString;
            }
        }

        public IConnectionProvider CreateConnectionProvider()
        {
            return ConnectionProviderFactory.CreateConnectionProvider(this.DbmsType, this.ConnectionString);
        }

        internal static string GetColumnNameOverride(string tableName, string columnName)
        {
            // Returns null when the key is absent, so a caller can fall back to the generated name
            // with ??.
            string key = string.Format(ColumnNameOverrideKeyFormat, tableName, columnName);
            return ConfigurationManager.AppSettings[key];
        }

        internal static string GetTableNameOverride(string tableName)
        {
            string key = string.Format(TableNameOverrideKeyFormat, tableName);
            return ConfigurationManager.AppSettings[key];
        }
    }
}
