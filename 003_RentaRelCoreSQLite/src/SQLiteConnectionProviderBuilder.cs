/*
 * Creates SQLiteConnectionProvider instances, passing the DBMS and connection string through
 * unchanged.
 */
using System.Data;

using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.SQLite
{
	/// <summary>
	/// Builds SQLite connection providers.
	/// </summary>
	internal sealed class SQLiteConnectionProviderBuilder : IConnectionProviderBuilder
	{
		#region IConnectionProviderBuilder impl

		public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString)
		{
			return new SQLiteConnectionProvider(dbms, connectionString);
		}

		/// <summary>
		/// The isolation level is handed to the provider's constructor unchanged.
		/// </summary>
		public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString, IsolationLevel defaultIsolationLevel)
		{
			return new SQLiteConnectionProvider(dbms, connectionString, defaultIsolationLevel);
		}

		#endregion
	}
}
