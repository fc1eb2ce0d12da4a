/*
 * Wraps one OracleConnection and at most one OracleTransaction at a time, and tracks whether a
 * transaction is pending so that begin, commit, rollback and close can be checked against that
 * state. The constructors validate the connection string and DBMS type and create the connection
 * without opening it. BeginTransaction opens the connection on demand. When a default isolation
 * level is given, the parameterless BeginTransaction forwards to the overload that takes a level.
 * Closing rolls back any pending transaction, and Dispose releases the transaction and then the
 * connection.
 */
using System;
namespace RentaRel.Core.Oracle {
	using System.Data;					// IDbTransaction, IDbConnection, IDbCommand, IDataParameter, IDataReader
		using global::Oracle.DataAccess.Client;		// OracleConnection, OracleTransaction, OracleCommand, OracleParameter, OracleDataReader
	using DbPar = RentaRel.Core.DbParameter;		// to avoid confusion in OracleClient namespace

internal sealed class OracleConnectionProvider: IConnectionProvider {
	 DbmsType							rdbms;
	 /// <summary>
	 /// Null unless the three-argument constructor set it; when set, every parameterless
	 /// BeginTransaction call uses this level.
	 /// </summary>
	 IsolationLevel?				defaultTransactionIsolationLevel;
     OracleConnection oraConn;
     OracleTransaction oraTran;
     /// <summary>
     /// Set by both begin methods and cleared by commit, rollback, close and OpenConnection; while
     /// it is true, the begin methods refuse to start a second transaction.
     /// </summary>
     bool							isTransactionPending;
     bool							isDisposed;

	public OracleConnectionProvider(DbmsType dbmsType, string connectionString) {

		if(connectionString == null) {
			throw new ArgumentNullException("connectionString", Messages.ConnectionProvider_ConnectionStringMayNotBeNull);
		}

		if( ! IsSupportedDbms(dbmsType)) {
			throw new ArgumentException(Messages.ConnectionProvider_UnsupportedDbmsType + dbmsType, "dbmsType");
		}

		rdbms = dbmsType;

		// actual instantiation
		oraConn = new OracleConnection(connectionString);
	}

	/// <summary>
	/// Chains to the two-argument constructor, so the null and DBMS checks run before the isolation
	/// level is stored.
	/// </summary>
	public OracleConnectionProvider(DbmsType dbmsType, string connectionString, IsolationLevel defaultTransactionIsolationLevel) : this(dbmsType, connectionString) {
        this.defaultTransactionIsolationLevel = defaultTransactionIsolationLevel;
	}

    /// <summary>
    /// Only the Oracle types are accepted; any other DbmsType is rejected in the constructor.
    /// </summary>
    static bool IsSupportedDbms(DbmsType dbmsType) {

        switch(dbmsType) {
            case DbmsType.Oracle8i:
            case DbmsType.Oracle9i:
            case DbmsType.Oracle10plus:
            case DbmsType.Oracle10plusManaged:
            case DbmsType.OracleLite:
                return true;
            default:
                return false;
        }
    }

    #region IDisposable

    public void Dispose() {
 	    
        Dispose(true);

        GC.SuppressFinalize(this);  // call to finalizer suppressed
	}

	/// <summary>
	/// Closes connection and performs other cleanup.
	/// This function can safely by called independently by client and IDisposable interface methods only because this class is sealed
	/// </summary>
	private void Dispose(bool isDisposing) {
        // The cleanup runs only on the first call; later calls skip it and only set isDisposed
        // again. The transaction is disposed before the connection is closed and disposed, and
        // both fields are set to null.
        if(!isDisposed) {

            if(isDisposing){
                if(oraTran != null){
                    oraTran.Dispose();
                    oraTran = null;
                }
                if(oraConn != null){
                    oraConn.Close();
                    oraConn.Dispose();
                    oraConn = null;
                }
            }
        }
		isDisposed = true;
	}

    #endregion

	public void OpenConnection() {

		if(IsOpen) {
			throw new InvalidOperationException(Messages.ConnectionProvider_ConnectionIsAlreadyOpen);
		}

        oraConn.Open();
		isTransactionPending = false;
	}

	public void BeginTransaction() {

		// Check if user has set default isolation level
		if(defaultTransactionIsolationLevel != null) {
			// The default level takes precedence, and the overload performs the pending and open
			// checks.
			BeginTransaction((IsolationLevel)defaultTransactionIsolationLevel);
			return;
		}

		if(isTransactionPending) {
			throw new InvalidOperationException(Messages.ConnectionProvider_TranAlreadyPending);
		}

		// A connection that is not open yet is opened here, so callers may begin a transaction
		// without calling OpenConnection first.
		if( ! IsOpen) {
			OpenConnection();
		}

        oraTran = oraConn.BeginTransaction();
		isTransactionPending = true;
	}

	public void BeginTransaction(IsolationLevel isolationLevel) {

		if(isTransactionPending) {
			throw new InvalidOperationException(Messages.ConnectionProvider_TranAlreadyPending);
		}

		if( ! IsOpen) {
			OpenConnection();
		}

        oraTran = oraConn.BeginTransaction(isolationLevel);
		isTransactionPending = true;
	}

	public void CommitTransaction() {

		if( ! isTransactionPending ) {
			throw new InvalidOperationException(Messages.ConnectionProvider_ThereIsNoTranPending);
		}

		if( ! IsOpen) {
			throw new InvalidOperationException(Messages.ConnectionProvider_ConnIsNotOpen);
		}

		// Commit runs before the flag is cleared, so if Commit throws, the provider still reports
		// a pending transaction.
		oraTran.Commit();
		isTransactionPending = false;
        oraTran.Dispose();
	}

	public void RollbackTransaction() {

		if( ! IsOpen) {
			throw new InvalidOperationException(Messages.ConnectionProvider_ConnIsNotOpen);
		}

		if( ! isTransactionPending ) {
			throw new InvalidOperationException(Messages.ConnectionProvider_ThereIsNoTranPending);
		}

		oraTran.Rollback();
		isTransactionPending = false;
        oraTran.Dispose();
	}

	public void CloseConnection() {
		CloseConnection(false);
	}

	/// <summary>
	/// The only caller is the public overload, which passes false, so a pending transaction is
	/// rolled back before the connection closes. A connection that is already closed is left
	/// unchanged.
	/// </summary>
	void CloseConnection(bool commitPendingTransaction) {

		if( ! IsOpen) {
			return;
		}

		if(isTransactionPending) {
			if(commitPendingTransaction) {
                oraTran.Commit();
			}
			else {
                oraTran.Rollback();
			}
			isTransactionPending = false;
            oraTran.Dispose();
		}
        oraConn.Close();
	}

	#region IConnectionProvider Members

	public DbmsType DBMS { get { return rdbms; } }

	public bool IsTransactionPending { get { return isTransactionPending; } }

	public bool IsOpen {
		get {
            // Open is tested as a bit in the State flags, so any state that includes Open counts
            // as open.
            if((oraConn.State & ConnectionState.Open) > 0) {
                return true;
            }
            return false;
		}
	}

	public IDbConnection Connection {
		get {
            return oraConn;
		}
	}

	public IDbTransaction Transaction {
		get {
            return oraTran;
		}
	}

    public bool IsDisposed { get { return isDisposed; } }

	#endregion
}
}
