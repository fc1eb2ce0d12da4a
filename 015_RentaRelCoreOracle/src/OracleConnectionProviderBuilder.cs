using System;
namespace RentaRel.Core.Oracle {
		using System.Data;					// IDbTransaction, IDbConnection, IDbCommand, IDataParameter, IDataReader
		using global::Oracle.DataAccess.Client;		// OracleConnection, OracleTransaction, OracleCommand, OracleParameter, OracleDataReader
	using DbPar = RentaRel.Core.DbParameter;		// to avoid confusion in OracleClient namespace
	using RentaRel.Core.ProviderComponents;
	using System;
/// <summary>
/// Turns a DBMS type and connection string into an Oracle connection provider, which validates both
/// arguments.
/// </summary>
internal sealed class OracleConnectionProviderBuilder: IConnectionProviderBuilder {

    /// <summary>
    /// Creates instance of Oracle ADO.NET IConnectionProvider
    /// </summary>
    /// <param name="dbms">Type of database server product installed. Pass one of the Oracle DbmsType values</param>
    /// <param name="connectionString">Connection string for ADO.NET OracleConnection class</param>
    public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString) {

        return new OracleConnectionProvider(dbms, connectionString);
    }

    /// <summary>
    /// Every transaction begun without an explicit level uses defaultIsolationLevel.
    /// </summary>
    public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString, System.Data.IsolationLevel defaultIsolationLevel) {

        return new OracleConnectionProvider(dbms, connectionString, defaultIsolationLevel);
    }
}
}
