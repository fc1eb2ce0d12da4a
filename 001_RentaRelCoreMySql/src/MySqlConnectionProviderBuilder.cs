using System.Data;

using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.MySql
{
	/// <summary>
	/// Builds MySQL connection providers; the provider checks the DBMS and the connection string.
	/// </summary>
	internal sealed class MySqlConnectionProviderBuilder : IConnectionProviderBuilder
	{
		public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString)
		{
			return new MySqlConnectionProvider(dbms, connectionString);
		}

		/// <summary>
		/// Same as the overload above; transactions begun without a level use defaultIsolationLevel.
		/// </summary>
		public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString, IsolationLevel defaultIsolationLevel)
		{
			return new MySqlConnectionProvider(dbms, connectionString, defaultIsolationLevel);
		}
	}
}
