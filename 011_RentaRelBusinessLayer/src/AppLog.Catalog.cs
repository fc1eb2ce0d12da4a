/*******************************************************************************
 * AppLog.Catalog.cs
 ******************************************************************************/
using System;
using System.Configuration;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	/// <summary>
	/// Supplies database settings for the AppLog area. The static constructor reads the DBMS type
	/// and the connection string from application configuration once, into static fields that every
	/// instance shares, and CreateConnectionProvider passes both to ConnectionProviderFactory. The
	/// two static helpers return optional table and column name overrides from appSettings.
	/// </summary>
	[Serializable()]
    internal sealed class AppLogCatalog : ICatalog
	{
		private const string TableNameOverrideKeyFormat = "RentaRel.BusinessLayer.{0}.TableName";
		private const string ColumnNameOverrideKeyFormat = "RentaRel.BusinessLayer.{0}.{1}.ColumnName";

		private static readonly DbmsType dbmsType;
		private static readonly string connectionString;

		#region Constructor
		static AppLogCatalog()
		{
			string dbmsTypeString = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.DbmsType"];
			// With no key, dbmsType keeps the enum's default value. An unrecognised name makes
			// Enum.Parse throw inside the static constructor, and callers then see a
			// TypeInitializationException on every use of the type.
			if (dbmsTypeString != null)	dbmsType = (DbmsType)(Enum.Parse(typeof(DbmsType), dbmsTypeString));

			// When the named connection string entry is absent, connectionString stays null.
			if (ConfigurationManager.ConnectionStrings != null && ConfigurationManager.ConnectionStrings["RentaRel.BusinessLayer.AppLog.ConnectionString"] != null)
				connectionString = ConfigurationManager.ConnectionStrings["RentaRel.BusinessLayer.AppLog.ConnectionString"].ConnectionString;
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

		internal static string GetTableNameOverride(string tableName)
		{
			// Keys take the form "RentaRel.BusinessLayer.AppLog.TableName"; a null result means no
			// override is configured.
			string tableNameOverrideKey = String.Format(TableNameOverrideKeyFormat, tableName);
			string tableNameOverride = ConfigurationManager.AppSettings[tableNameOverrideKey];
			return tableNameOverride;
		}

		internal static string GetColumnNameOverride(string tableName, string columnName)
		{
			// For table "AppLog" and column "Message" the key is
			// "RentaRel.BusinessLayer.AppLog.Message.ColumnName"; an unset key returns null.
			string columnNameOverrideKey = String.Format(ColumnNameOverrideKeyFormat, tableName, columnName);
			string columnNameOverride = ConfigurationManager.AppSettings[columnNameOverrideKey];
			return columnNameOverride;
		}
	}
}
