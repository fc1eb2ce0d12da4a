using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace RentaRel.Core.Firebird
{
    /// <summary>
    /// This class implements IConnectionProvider interface.
    /// This class models connection provider that provides access to Firebird specific connections.
    /// </summary>
    internal sealed class FirebirdConnectionProvider : IConnectionProvider
    {
        DbmsType rdbms;
        IsolationLevel? defaultTransactionIsolationLevel = null;
        /// <summary>
        /// The connection is created in the constructor and lives until Dispose, which is the only
        /// place that sets it to null; every other member assumes it is not null.
        /// </summary>
        FbConnection sqlConn = null;
        /// <summary>
        /// The transaction is disposed after commit or rollback but not cleared, so this property
        /// can still return a finished transaction until the next one begins.
        /// </summary>
        FbTransaction sqlTran = null;
        /// <summary>
        /// This flag, not sqlTran, is what decides whether a transaction is active.
        /// </summary>
        Boolean isTransactionPending = false;
        Boolean isDisposed = false;

        /// <summary>
        /// Initializes a new instance of ConnectionProvider class.
        /// </summary>
        /// <param name="dbmsType">This parameter identifies Database type.</param>
        /// <param name="connectionString">This parameter specifies Connection string to the database.</param>
        public FirebirdConnectionProvider(DbmsType dbmsType, String connectionString)
        {
            if (connectionString == null) throw new ArgumentNullException("connectionString", Messages.ConnectionProvider_ConnectionStringMayNotBeNull);
            // Only DbmsType.Firebird is accepted, so a mismatched builder call fails here instead
            // of on first use.
            if (!IsSupportedDbms(dbmsType)) throw new ArgumentException(Messages.ConnectionProvider_UnsupportedDbmsType + dbmsType.ToString(), "dbmsType");

            this.rdbms = dbmsType;
            this.sqlConn = new FbConnection(connectionString);
        }

        /// <summary>
        /// Initializes a new instance of FirebirdConnectionProvider class.
        /// </summary>
        /// <param name="dbmsType">This parameter identifies Database type.</param>
        /// <param name="connectionString">This parameter specifies Connection string to the database.</param>
        public FirebirdConnectionProvider(DbmsType dbmsType, String connectionString, IsolationLevel defaultTransactionIsolationLevel)
            : this(dbmsType, connectionString)
        {
            this.defaultTransactionIsolationLevel = defaultTransactionIsolationLevel;
        }

        /// <summary>
        /// Checks whether subject type of DBMS is supported.
        /// </summary>
        /// <param name="dbmsType">DBMS to check.</param>
        /// <returns></returns>
        private static Boolean IsSupportedDbms(DbmsType dbmsType)
        {
            return (DbmsType.Firebird == dbmsType);
        }

        /// <summary>
        /// Cleans up unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleans up unmanaged resources.
        /// </summary>
        /// <param name="isDisposing">True if this method is called by Dispose() method.</param>
        /// <remarks>
        ///		<para>Because IConnectionProvider usually is expensive resource that should be shared between muliple Data Access Objects in our case it cleans up any 
        ///		unmanaged resource only if it's called by Dispose() method, not from from provider client’s finalizer to avoid handling its state in the same moment it's turned to garbage 
        ///	    collection. Anyway any unmanaged resource is released by db provider classes every time SqlConnection is disposed.</para>
        ///		<para>This method is not thread save. It's assumed that single connection is not shared between threads.</para>
        /// </remarks>
        private void Dispose(Boolean isDisposing)
        {
            // A second Dispose call does nothing, because both resources were already released and
            // set to null on the first call.
            if (!this.isDisposed)
            {
                if (isDisposing)
                {
                    // Deal with managed resources.
                    if (sqlTran != null)
                    {
                        sqlTran.Dispose();
                        sqlTran = null;
                    }

                    if (sqlConn != null)
                    {
                        // Dispose connection.
                        sqlConn.Close();
                        sqlConn.Dispose();
                        sqlConn = null;
                    }
                }
            }
            // The object is marked disposed even when called with false, so a later explicit
            // Dispose will not release anything.
            this.isDisposed = true;
        }

        /// <summary>
        /// Physically opens connection.
        /// </summary>
        public void OpenConnection()
        {
            if (this.IsOpen) throw new InvalidOperationException(Messages.ConnectionProvider_ConnectionIsAlreadyOpen);
            this.sqlConn.Open();
            // Opening resets the pending flag, so a transaction lost with an earlier connection
            // does not block a new one.
            this.isTransactionPending = false;
        }

        /// <summary>
        /// Begins new transaction.
        /// </summary>
        /// <remarks>If connection isn’t open, it opens it.</remarks>
        public void BeginTransaction()
        {
            // A configured default isolation level takes priority, and that overload repeats the
            // same pending and open checks.
            if (this.defaultTransactionIsolationLevel != null)
            {
                this.BeginTransaction(this.defaultTransactionIsolationLevel.Value);
            }
            else
            {
                if (this.isTransactionPending)
                    throw new InvalidOperationException(Messages.ConnectionProvider_TranAlreadyPending);

                // The connection is opened automatically when needed, so callers may begin a
                // transaction without calling OpenConnection first.
                if (!this.IsOpen)
                    this.OpenConnection();

                this.sqlTran = this.sqlConn.BeginTransaction();
                this.isTransactionPending = true;
            }
        }

        public void BeginTransaction(IsolationLevel isolationLevel)
        {
            // Only one transaction is allowed per provider, and nested calls throw instead of
            // starting a second one.
            if (this.isTransactionPending)
                throw new InvalidOperationException(Messages.ConnectionProvider_TranAlreadyPending);

            if (!this.IsOpen)
                this.OpenConnection();

            this.sqlTran = this.sqlConn.BeginTransaction(isolationLevel);
            this.isTransactionPending = true;
        }

        /// <summary>
        /// Commits current transaction.
        /// </summary>
        public void CommitTransaction()
        {
            // Here the transaction is checked before the connection, while RollbackTransaction
            // checks in the opposite order, so the exception thrown when both conditions fail
            // differs between the two methods.
            if (!this.isTransactionPending)
                throw new InvalidOperationException(Messages.ConnectionProvider_ThereIsNoTranPending);

            if (!this.IsOpen)
                throw new InvalidOperationException(Messages.ConnectionProvider_ConnIsNotOpen);

            this.sqlTran.Commit();
            // The flag is cleared before Dispose, so a failure during disposal still leaves the
            // provider free to begin a new transaction.
            this.isTransactionPending = false;
            this.sqlTran.Dispose();
        }

        /// <summary>
        /// Rollbacks any active transaction.
        /// </summary>
        public void RollbackTransaction()
        {
            if (!this.IsOpen)
                throw new InvalidOperationException(Messages.ConnectionProvider_ConnIsNotOpen);

            if (!this.isTransactionPending)
                throw new InvalidOperationException(Messages.ConnectionProvider_ThereIsNoTranPending);

            this.sqlTran.Rollback();
            this.isTransactionPending = false;
            this.sqlTran.Dispose();
        }

        /// <summary>
        /// Physically closes connection.
        /// </summary>
        /// <remarks>
        ///		<para>If transaction is pending it's rolled back.</para>
        ///		<para>Use CloseConnection instead of Dispose() method.</para>
        /// </remarks>
        public void CloseConnection()
        {
            this.CloseConnection(false);
        }


        /// <summary>
        /// Physically closes connection.
        /// </summary>
        /// <param name="commitPendingTransaction">If false pending transaction is rolled back and committed otherwise.</param>
        /// <remarks>Use CloseConnection instead of Dispose() method.</remarks>
        private void CloseConnection(Boolean commitPendingTransaction)
        {
            // Closing an already closed connection is a no-op and leaves a pending flag untouched.
            if (!this.IsOpen) return;

            // A pending transaction is ended before the connection closes; the public overload
            // always rolls it back.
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
            this.sqlConn.Close();
        }

        /// <summary>
        /// Gets DBMS type.
        /// </summary>
        public DbmsType DBMS
        {
            get { return this.rdbms; }
        }

        /// <summary>
        /// Gets wheter transaction is pending.
        /// </summary>
        public Boolean IsTransactionPending
        {
            get { return this.isTransactionPending; }
        }

        /// <summary>
        /// Gets whether connection is open.
        /// </summary>
        public Boolean IsOpen
        {
            get
            {
                // The state is tested with a bitwise check because ConnectionState is a flags
                // enum, so Open combined with other bits still counts as open.
                if ((this.sqlConn.State & ConnectionState.Open) > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets underlying connection object.
        /// </summary>
        public IDbConnection Connection
        {
            get { return this.sqlConn; }
        }

        /// <summary>
        /// Gets underlying transaction object.
        /// </summary>
        public IDbTransaction Transaction
        {
            get { return this.sqlTran; }
        }

        /// <summary>
        /// Gets whether object has been disposed.
        /// </summary>
        public Boolean IsDisposed
        {
            get { return this.isDisposed; }
        }
    }
}
