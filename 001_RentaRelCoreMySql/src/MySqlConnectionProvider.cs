/*
 * Wraps one MySqlConnection and at most one MySqlTransaction behind IConnectionProvider. The
 * connection is made in the constructor but opened only by OpenConnection or when a transaction
 * begins. Commit, rollback and close all end a transaction through EndTransaction, which clears
 * the pending flag and drops the transaction object. A default isolation level given at
 * construction is used for every transaction begun without one. Dispose releases the transaction
 * and then the connection.
 */
using System;
using System.Data;

using MySql.Data.MySqlClient;

namespace RentaRel.Core.MySql
{
	/// <summary>
	/// Holds one MySQL connection and at most one pending transaction; the connection is created
	/// here but opened only on demand.
	/// </summary>
	internal sealed class MySqlConnectionProvider : IConnectionProvider
	{
		DbmsType rdbms;
		/// <summary>
		/// Null unless the three-argument constructor set it; when it holds a value,
		/// BeginTransaction() always passes it on.
		/// </summary>
		IsolationLevel? defaultTransactionIsolationLevel;

		MySqlConnection sqlConn;
		MySqlTransaction sqlTran;

		/// <summary>
		/// True from a successful BeginTransaction until commit, rollback or close; the guards in
		/// the transaction methods test this flag, not sqlTran.
		/// </summary>
		bool isTransactionPending;
		bool isDisposed;

		public MySqlConnectionProvider(DbmsType dbmsType, string connectionString)
		{
			if (connectionString == null)
				throw new ArgumentNullException("connectionString", Messages.ConnectionProvider_ConnectionStringMayNotBeNull);

			// DbmsType.MySql and DbmsType.MySqlConnector are accepted; any other value throws.
			if (!IsSupportedDbms(dbmsType))
				throw new ArgumentException(Messages.ConnectionProvider_UnsupportedDbmsType + dbmsType, "dbmsType");

			rdbms = dbmsType;
			sqlConn = new MySqlConnection(connectionString);
		}

		public MySqlConnectionProvider(DbmsType dbmsType, string connectionString, IsolationLevel defaultTransactionIsolationLevel)
			: this(dbmsType, connectionString)
		{
			this.defaultTransactionIsolationLevel = defaultTransactionIsolationLevel;
		}

		private static bool IsSupportedDbms(DbmsType dbmsType)
		{
			return dbmsType == DbmsType.MySql || dbmsType == DbmsType.MySqlConnector;
		}

		#region Dispose

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the transaction before the connection it belongs to; later calls release nothing.
		/// </summary>
		private void Dispose(bool isDisposing)
		{
			if (!isDisposed && isDisposing)
			{
				if (sqlTran != null)
				{
					sqlTran.Dispose();
					sqlTran = null;
				}

				if (sqlConn != null)
				{
					sqlConn.Close();
					sqlConn.Dispose();
					sqlConn = null;
				}
			}

			isDisposed = true;
		}

		#endregion

		public void OpenConnection()
		{
			if (IsOpen)
				throw new InvalidOperationException(Messages.ConnectionProvider_ConnectionIsAlreadyOpen);

			sqlConn.Open();
			// A newly opened connection has no transaction, so the flag starts cleared.
			isTransactionPending = false;
		}

		public void BeginTransaction()
		{
			// A configured default isolation level takes precedence.
			if (defaultTransactionIsolationLevel != null)
			{
				// The overload repeats the pending check and the open-on-demand step, so the early
				// return skips neither.
				BeginTransaction(defaultTransactionIsolationLevel.Value);
				return;
			}

			if (isTransactionPending)
				throw new InvalidOperationException(Messages.ConnectionProvider_TranAlreadyPending);
			// Starting a transaction opens the connection when it is closed.
			if (!IsOpen)
				OpenConnection();

			sqlTran = sqlConn.BeginTransaction();
			isTransactionPending = true;
		}

		public void BeginTransaction(IsolationLevel isolationLevel)
		{
			if (isTransactionPending)
				throw new InvalidOperationException(Messages.ConnectionProvider_TranAlreadyPending);
			if (!IsOpen)
				OpenConnection();

			sqlTran = sqlConn.BeginTransaction(isolationLevel);
			isTransactionPending = true;
		}

		public void CommitTransaction()
		{
			// Commit tests the pending flag before the connection state, so with neither it
			// reports that no transaction is pending; RollbackTransaction tests them in the other
			// order.
			if (!isTransactionPending)
				throw new InvalidOperationException(Messages.ConnectionProvider_ThereIsNoTranPending);
			if (!IsOpen)
				throw new InvalidOperationException(Messages.ConnectionProvider_ConnIsNotOpen);

			sqlTran.Commit();
			EndTransaction();
		}

		public void RollbackTransaction()
		{
			if (!IsOpen)
				throw new InvalidOperationException(Messages.ConnectionProvider_ConnIsNotOpen);
			if (!isTransactionPending)
				throw new InvalidOperationException(Messages.ConnectionProvider_ThereIsNoTranPending);

			sqlTran.Rollback();
			EndTransaction();
		}

		/// <summary>
		/// Closing rolls back a pending transaction; closing a closed connection does nothing.
		/// </summary>
		public void CloseConnection()
		{
			if (!IsOpen) return;

			if (isTransactionPending)
			{
				sqlTran.Rollback();
				EndTransaction();
			}

			sqlConn.Close();
		}

		/// <summary>
		/// Shared end of commit, rollback and close: clears the flag, then disposes the transaction
		/// and drops the reference so Transaction returns null.
		/// </summary>
		private void EndTransaction()
		{
			isTransactionPending = false;
			sqlTran.Dispose();
			sqlTran = null;
		}

		public DbmsType DBMS { get { return rdbms; } }
		public bool IsTransactionPending { get { return isTransactionPending; } }
		/// <summary>
		/// Tests only the Open bit of the state flags, so a connection that is open and also
		/// executing or fetching still counts as open.
		/// </summary>
		public bool IsOpen { get { return (sqlConn.State & ConnectionState.Open) > 0; } }
		public IDbConnection Connection { get { return sqlConn; } }
		public IDbTransaction Transaction { get { return sqlTran; } }
		public bool IsDisposed { get { return isDisposed; } }
	}
}
