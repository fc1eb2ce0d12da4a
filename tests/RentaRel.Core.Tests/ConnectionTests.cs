/*
 * Integration tests that run against live databases reached through TestDatabases. The theory runs
 * once per DBMS. Each test creates a scratch table, works inside transactions and drops the table
 * in finally, so a failing assertion does not leave the table behind. Together they fix the
 * transaction rules of IConnectionProvider: a rollback discards rows, a commit keeps them, and
 * closing with a transaction pending rolls it back.
 */
using RentaRel.Core;
using Xunit;

namespace RentaRel.Core.Tests
{
    public class ConnectionTests
    {
        [Theory]
        [InlineData(DbmsType.PostgreSql)]
        [InlineData(DbmsType.SQLite)]
        [InlineData(DbmsType.MySql)]
        [InlineData(DbmsType.Firebird)]
        public void RolledBackInsertIsGoneAndCommittedOneStays(DbmsType dbms)
        {
            using (IConnectionProvider conn = TestDatabases.Connect(dbms))
            {
                Assert.Equal(dbms, conn.DBMS);
                conn.OpenConnection();
                Assert.True(conn.IsOpen);
                string table = TestDatabases.CreateTable(conn);
                try
                {
                    conn.BeginTransaction();
                    Assert.True(conn.IsTransactionPending);
                    TestDatabases.Insert(conn, table, 1, "rolled back");
                    // The count runs on the same connection inside the open transaction, so it
                    // sees the uncommitted row.
                    Assert.Equal(1, TestDatabases.Count(conn, table));
                    conn.RollbackTransaction();
                    Assert.False(conn.IsTransactionPending);
                    Assert.Equal(0, TestDatabases.Count(conn, table));

                    conn.BeginTransaction();
                    TestDatabases.Insert(conn, table, 2, "committed");
                    conn.CommitTransaction();
                    // Closing comes after the commit, so the committed row must survive it.
                    conn.CloseConnection();
                    Assert.False(conn.IsOpen);
                    // Expects 1, not 2: the row with id 1 was rolled back and only the row with id
                    // 2 was committed.
                    Assert.Equal(1, TestDatabases.Count(conn, table));
                }
                finally
                {
                    TestDatabases.DropTable(conn, table);
                }
            }
        }

        [Fact]
        public void ClosingRollsBackThePendingTransaction()
        {
            using (IConnectionProvider conn = TestDatabases.Connect(DbmsType.PostgreSql))
            {
                string table = TestDatabases.CreateTable(conn);
                try
                {
                    // No OpenConnection call comes first; the next assertion expects
                    // BeginTransaction to open the connection itself.
                    conn.BeginTransaction();
                    Assert.True(conn.IsOpen);
                    TestDatabases.Insert(conn, table, 1, "pending");
                    // Closing while the insert is still pending must end the transaction and
                    // discard the row, so the count below is 0.
                    conn.CloseConnection();
                    Assert.False(conn.IsTransactionPending);
                    Assert.Equal(0, TestDatabases.Count(conn, table));
                }
                finally
                {
                    TestDatabases.DropTable(conn, table);
                }
            }
        }
    }
}
