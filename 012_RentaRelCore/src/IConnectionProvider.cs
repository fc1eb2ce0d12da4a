using System;
using System.Data;

namespace RentaRel.Core
{
    /// <summary>
    /// Holds one database connection and at most one pending transaction.
    /// </summary>
    public interface IConnectionProvider : IDisposable
    {
        /// <summary>The DBMS that the connection is made to.</summary>
        DbmsType DBMS { get; }

        /// <summary>Whether the connection is open.</summary>
        bool IsOpen { get; }

        /// <summary>Whether a transaction is pending.</summary>
        bool IsTransactionPending { get; }

        /// <summary>Whether the provider has been disposed.</summary>
        bool IsDisposed { get; }

        /// <summary>The ADO.NET connection.</summary>
        IDbConnection Connection { get; }

        /// <summary>The current ADO.NET transaction.</summary>
        IDbTransaction Transaction { get; }

        /// <summary>Opens the connection.</summary>
        void OpenConnection();

        /// <summary>Closes the connection, rolling back a pending transaction.</summary>
        void CloseConnection();

        /// <summary>Begins a transaction, opening the connection when needed.</summary>
        void BeginTransaction();

        /// <summary>Begins a transaction with the given isolation level.</summary>
        void BeginTransaction(IsolationLevel isolationLevel);

        /// <summary>Commits the pending transaction.</summary>
        void CommitTransaction();

        /// <summary>Rolls back the pending transaction.</summary>
        void RollbackTransaction();
    }
}
