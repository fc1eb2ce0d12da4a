/*
 * Wraps one SqlCeConnection and at most one transaction, tracking whether a transaction is pending
 * so that begin, commit and rollback calls are checked against the connection's state.
 * Construction validates the connection string and the DBMS type. The connection is opened either
 * explicitly or lazily by BeginTransaction. Closing without committing rolls back a pending
 * transaction, and Dispose releases both the transaction and the connection.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace RentaRel.Core.SqlServerCe
{
    internal sealed class SqlServerCeConnectionProvider : IConnectionProvider, IDisposable
    {
        public SqlServerCeConnectionProvider(DbmsType dbmsType, string connectionString)
        {
            // A null connection string is rejected before any other check, so it fails with
            // ArgumentNullException even when the DBMS type is also unsupported.
            if (connectionString == null)
            {
                throw new ArgumentNullException("connectionString", Messages.ConnectionProvider_ConnectionStringMayNotBeNull);
            }
            // Only SqlServerCe and SqlServerCe35 are accepted; any other DbmsType is rejected before the connection
            // object is created.
            if (!IsSupportedDbms(dbmsType))
            {
                throw new ArgumentException(Messages.ConnectionProvider_UnsupportedDbmsType + dbmsType.ToString(), "dbmsType");
            }
            this.rdbms = dbmsType;
            this.sqlConn = new SqlCeConnection(connectionString);
        }

        /// <summary>
        /// Runs the same validation as the two-argument constructor; the stored level is then used
        /// by the parameterless BeginTransaction.
        /// </summary>
        public SqlServerCeConnectionProvider(DbmsType dbmsType, string connectionString, IsolationLevel defaultTransactionIsolationLevel)
            : this(dbmsType, connectionString)
        {
            this.defaultTransactionIsolationLevel = defaultTransactionIsolationLevel;
        }

        /// <summary>Informs whether this connection wrapper supports specified <see cref="DbmsType"/></summary>
        /// <param name="dbmsType">Database management system</param>
        /// <returns>true, if this class supports specified <see cref="DbmsType"/>; otherwise false.</returns>
        private static bool IsSupportedDbms(DbmsType dbmsType)
        {
            switch (dbmsType)
            {
                case DbmsType.SqlServerCe:
                case DbmsType.SqlServerCe35:
                    return true;

                default:
                    return false;
            }
        }

        #region Disposable implementation

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// If called with <paramref name="isDisposing"/> equal True, releases the transaction and the connection.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            // Resources are released at most once; repeated calls only set the flag again.
            if (!this.isDisposed)
            {
                if (isDisposing)
                {
                    //Dbms resources
                    if (this.sqlTran != null)
                    {
                        this.sqlTran.Dispose();
                        this.sqlTran = null;
                    }
                    if (this.sqlConn != null)
                    {
                        this.sqlConn.Close();
                        this.sqlConn.Dispose();
                        this.sqlConn = null;
                    }
                }
            }
            this.isDisposed = true;
        }

        #endregion

        #region IConnectionProvider implementation

        public void OpenConnection()
        {
            // Opening twice throws instead of being ignored, which is why BeginTransaction checks
            // IsOpen before calling this.
            if (IsOpen)
            {
                throw new InvalidOperationException(Messages.ConnectionProvider_ConnectionIsAlreadyOpen);
            }
            this.sqlConn.Open();
            // A freshly opened connection carries no transaction, so the pending flag is reset.
            this.isTransactionPending = false;
        }

        public void BeginTransaction()
        {
            // When a default isolation level was given to the constructor, the call goes to the
            // overload, which performs its own pending and open checks.
            if (this.defaultTransactionIsolationLevel.HasValue)
            {
                BeginTransaction(this.defaultTransactionIsolationLevel.Value);
                return;
            }
            if (isTransactionPending)
            {
                throw new InvalidOperationException(Messages.ConnectionProvider_TranAlreadyPending);
            }
            // An unopened connection is opened here, so callers may begin a transaction without
            // calling OpenConnection first.
            if (!IsOpen)
            {
                OpenConnection();
            }
            this.sqlTran = this.sqlConn.BeginTransaction();
            this.isTransactionPending = true;
        }

        public void BeginTransaction(IsolationLevel isolationLevel)
        {
            if (isTransactionPending)
            {
                throw new InvalidOperationException(Messages.ConnectionProvider_TranAlreadyPending);
            }
            if (!IsOpen)
            {
                OpenConnection();
            }
            this.sqlTran = this.sqlConn.BeginTransaction(isolationLevel);
            this.isTransactionPending = true;
        }

        public void CommitTransaction()
        {
            // The pending flag is tested before the connection state, so a closed connection with
            // no transaction reports that no transaction is pending.
            if (!this.isTransactionPending)
            {
                throw new InvalidOperationException(Messages.ConnectionProvider_ThereIsNoTranPending);
            }
            if (!IsOpen)
            {
                throw new InvalidOperationException(Messages.ConnectionProvider_ConnIsNotOpen);
            }
            // The flag is cleared only after Commit returns; if Commit throws, the provider still
            // reports a pending transaction.
            this.sqlTran.Commit();
            this.isTransactionPending = false;
            this.sqlTran.Dispose();
        }

        public void RollbackTransaction()
        {
            // Unlike CommitTransaction, this checks the connection state first, so the two methods
            // report different errors for the same closed, idle provider.
            if (!IsOpen)
            {
                throw new InvalidOperationException(Messages.ConnectionProvider_ConnIsNotOpen);
            }
            if (!this.isTransactionPending)
            {
                throw new InvalidOperationException(Messages.ConnectionProvider_ThereIsNoTranPending);
            }
            this.sqlTran.Rollback();
            this.isTransactionPending = false;
            this.sqlTran.Dispose();
        }

        public void CloseConnection()
        {
            // The public close never commits: a pending transaction is rolled back before the
            // connection closes.
            CloseConnection(false);
        }

        private void CloseConnection(bool commitPendingTransaction)
        {
            // Closing an already closed connection does nothing.
            if (!IsOpen)
            {
                return;
            }
            //There is an open tran
            if (this.isTransactionPending)
            {
                if (commitPendingTransaction)
                {
                    this.sqlTran.Commit();
                }
                else
                {
                    this.sqlTran.Rollback();
                }
                this.isTransactionPending = false;
                this.sqlTran.Dispose();
            }

            // The connection is only closed, not disposed, so OpenConnection can open it again
            // later.
            this.sqlConn.Close();
        }

        public DbmsType DBMS
        {
            get { return rdbms; }
        }

        public bool IsTransactionPending
        {
            get { return this.isTransactionPending; }
        }

        public bool IsOpen
        {
            get
            {
                // State is treated as flags and tested for the Open bit. For example, Open and
                // Open combined with Executing both count as open, while Closed does not.
                if ((this.sqlConn.State & ConnectionState.Open) > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public IDbConnection Connection
        {
            get { return this.sqlConn; }
        }

        public IDbTransaction Transaction
        {
            // After a commit or rollback, the field still holds the disposed transaction; only
            // Dispose clears it.
            get { return this.sqlTran; }
        }

        public bool IsDisposed
        {
            get { return this.isDisposed; }
        }

        #endregion

        #region Fields

        DbmsType rdbms;
        /// <summary>
        /// Null means BeginTransaction uses the connection's own default isolation level.
        /// </summary>
        private IsolationLevel? defaultTransactionIsolationLevel;
        private SqlCeConnection sqlConn;
        private SqlCeTransaction sqlTran;
        private bool isTransactionPending;
        private bool isDisposed;

        #endregion
    }
}
