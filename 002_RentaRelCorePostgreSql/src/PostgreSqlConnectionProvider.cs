/*
 * Wraps one NpgsqlConnection and at most one NpgsqlTransaction behind IConnectionProvider. The
 * connection object is created in the constructor and opened by OpenConnection, or on demand when
 * a transaction begins. Commit, rollback and close each end a pending transaction by clearing the
 * flag, disposing the transaction and nulling the reference. A default isolation level supplied at
 * construction sends every parameterless BeginTransaction through the overload that takes a level.
 * Dispose releases the transaction before the connection.
 */
using System;
using System.Data;
using Npgsql;

namespace RentaRel.Core.PostgreSql
{
    /// <summary>
    /// Holds one PostgreSQL connection and at most one pending transaction; the flag tracks
    /// whether one is pending, and the transaction reference is cleared when it ends.
    /// </summary>
    internal sealed class PostgreSqlConnectionProvider : IConnectionProvider
    {
        DbmsType rdbms;
        /// <summary>
        /// Has a value only through the three-argument constructor.
        /// </summary>
        IsolationLevel? defaultTransactionIsolationLevel;

        NpgsqlConnection sqlConn;
        NpgsqlTransaction sqlTran;

        /// <summary>
        /// Guards the transaction methods: beginning throws while it is true, commit and rollback
        /// throw while it is false.
        /// </summary>
        bool isTransactionPending;
        bool isDisposed;

        #region ctors

        public PostgreSqlConnectionProvider(DbmsType dbmsType, string connectionString)
        {
            if (connectionString == null)
                throw new ArgumentNullException("connectionString", Messages.ConnectionProvider_ConnectionStringMayNotBeNull);

            // Only DbmsType.PostgreSql is accepted; any other value throws.
            if (!IsSupportedDbms(dbmsType))
                throw new ArgumentException(Messages.ConnectionProvider_UnsupportedDbmsType + dbmsType, "dbmsType");

            rdbms = dbmsType;
            sqlConn = new NpgsqlConnection(connectionString);
        }

        /// <summary>
        /// Chains to the two-argument constructor, so the null and DBMS checks run before the level
        /// is stored.
        /// </summary>
        public PostgreSqlConnectionProvider(DbmsType dbmsType, string connectionString, IsolationLevel defaultTransactionIsolationLevel)
            : this(dbmsType, connectionString)
        {
            this.defaultTransactionIsolationLevel = defaultTransactionIsolationLevel;
        }

        #endregion

        private static bool IsSupportedDbms(DbmsType dbmsType)
        {
            // A switch with one case: DbmsType.PostgreSql returns true, and every other value
            // falls through to false.
            switch (dbmsType)
            {
                case DbmsType.PostgreSql:
                    return true;
            }

            return false;
        }

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the transaction before the connection it belongs to; once isDisposed is set,
        /// later calls release nothing.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (!isDisposed)
            {
                if (isDisposing)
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
            }

            isDisposed = true;
        }

        #endregion

        public void OpenConnection()
        {
            if (this.IsOpen) throw new InvalidOperationException(Messages.ConnectionProvider_ConnectionIsAlreadyOpen);

            sqlConn.Open();
            // A freshly opened connection carries no transaction, so the pending flag is reset.
            isTransactionPending = false;
        }
        public void BeginTransaction()
        {
            if (defaultTransactionIsolationLevel != null)
            {
                // The cast unwraps the nullable, which the test above has shown to hold a value;
                // the overload does the pending check and the opening.
                this.BeginTransaction((IsolationLevel)defaultTransactionIsolationLevel);
                return;
            }

            if (isTransactionPending)
                throw new InvalidOperationException(Messages.ConnectionProvider_TranAlreadyPending);
            // Starting a transaction opens a closed connection, so callers need not call
            // OpenConnection first.
            if (!this.IsOpen)
                this.OpenConnection();
            sqlTran = sqlConn.BeginTransaction();
            isTransactionPending = true;
        }
        public void BeginTransaction(IsolationLevel isolationLevel)
        {
            if (isTransactionPending)
                throw new InvalidOperationException(Messages.ConnectionProvider_TranAlreadyPending);
            if (!this.IsOpen)
                this.OpenConnection();

            sqlTran = sqlConn.BeginTransaction(isolationLevel);
            isTransactionPending = true;
        }
        public void CommitTransaction()
        {
            // Checks the pending flag before the connection state; RollbackTransaction checks them
            // in the reverse order, so the two can throw different messages for the same state.
            if (!isTransactionPending)
                throw new InvalidOperationException(Messages.ConnectionProvider_ThereIsNoTranPending);
            if (!this.IsOpen)
                throw new InvalidOperationException(Messages.ConnectionProvider_ConnIsNotOpen);

            sqlTran.Commit();
            isTransactionPending = false;
            sqlTran.Dispose();
            sqlTran = null;
        }
        public void RollbackTransaction()
        {
            if (!this.IsOpen)
                throw new InvalidOperationException(Messages.ConnectionProvider_ConnIsNotOpen);
            if (!isTransactionPending)
                throw new InvalidOperationException(Messages.ConnectionProvider_ThereIsNoTranPending);

            sqlTran.Rollback();
            isTransactionPending = false;
            sqlTran.Dispose();
            sqlTran = null;
        }
        /// <summary>
        /// Passes false, so closing with a pending transaction rolls it back rather than committing
        /// it.
        /// </summary>
        public void CloseConnection()
        {
            this.CloseConnection(false);
        }
        private void CloseConnection(Boolean commitPendingTransaction)
        {
            // Closing a connection that is not open does nothing, not even ending a transaction.
            if (!this.IsOpen) return;

            if (isTransactionPending)
            {
                if (commitPendingTransaction)
                    sqlTran.Commit();
                else
                    sqlTran.Rollback();
                isTransactionPending = false;
                sqlTran.Dispose();
                sqlTran = null;
            }

            sqlConn.Close();
        }

        public DbmsType DBMS { get { return rdbms; } }
        public bool IsTransactionPending { get { return isTransactionPending; } }
        public bool IsOpen
        {
            get
            {
                // Masks the Open bit, so states such as open-and-executing still count as open.
                if ((sqlConn.State & ConnectionState.Open) > 0) return true;
                return false;
            }
        }

        public IDbConnection Connection { get { return sqlConn; } }
        public IDbTransaction Transaction { get { return sqlTran; } }

        public bool IsDisposed { get { return isDisposed; } }
    }
}
