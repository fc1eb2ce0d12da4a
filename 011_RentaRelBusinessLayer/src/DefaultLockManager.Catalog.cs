/*******************************************************************************
 * DefaultLockManager.Catalog.cs
 ******************************************************************************/
using System;
using System.Configuration;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	/// <summary>
	/// Holds the lock manager's database settings, loaded once per application domain by the static
	/// constructor from appSettings and the connection string section, so every instance exposes
	/// the same static values. CreateConnectionProvider passes them to ConnectionProviderFactory.
	/// The static helpers let table and column names be overridden through appSettings keys built
	/// from the two format constants.
	/// </summary>
	[Serializable()]
    internal sealed class LockManagerCatalog : ICatalog
	{
		private const string TableNameOverrideKeyFormat = "RentaRel.BusinessLayer.{0}.TableName";
		private const string ColumnNameOverrideKeyFormat = "RentaRel.BusinessLayer.{0}.{1}.ColumnName";

        private static readonly DbmsType dbmsType;
        private static readonly string connectionString;

        #region Constructor
        static LockManagerCatalog()
        {
            // Enum.Parse matches names case-sensitively here. An unrecognised value throws inside
            // the static constructor, so every later use of the type fails with
            // TypeInitializationException. A missing key leaves the enum's default value.
            string dbmsTypeString = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.DefaultLockManager.DbmsType"];
            if (dbmsTypeString != null) dbmsType = (DbmsType)(Enum.Parse(typeof(DbmsType), dbmsTypeString));

            // Without this entry ConnectionString returns null, and that null is passed unchanged
            // to the provider factory.
            if (ConfigurationManager.ConnectionStrings != null && ConfigurationManager.ConnectionStrings["RentaRel.BusinessLayer.DefaultLockManager.ConnectionString"] != null)
                connectionString = ConfigurationManager.ConnectionStrings["RentaRel.BusinessLayer.DefaultLockManager.ConnectionString"].ConnectionString;
        }
        #endregion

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
			return ConnectionProviderFactory.CreateConnectionProvider(DbmsType, ConnectionString);
		}

		internal static string GetColumnNameOverride(string tableName, string columnName)
		{
			// Builds keys such as "RentaRel.BusinessLayer.Lock.LockId.ColumnName" and returns null
			// when the key is not set.
			string columnNameOverrideKey = String.Format(ColumnNameOverrideKeyFormat, tableName, columnName);
			string columnNameOverride = ConfigurationManager.AppSettings[columnNameOverrideKey];
			return columnNameOverride;
		}

		internal static string GetTableNameOverride(string tableName)
		{
			// For table "Lock" the key is "RentaRel.BusinessLayer.Lock.TableName"; an unset key
			// yields null.
			string tableNameOverrideKey = String.Format(TableNameOverrideKeyFormat, tableName);
			string tableNameOverride = ConfigurationManager.AppSettings[tableNameOverrideKey];
			return tableNameOverride;
		}
	}
}
