using System;
using System.Data;
using System.IO;
using System.Text;
using RentaRel.Core;
using Xunit;

// DDL on the shared Firebird database from two tests at once can deadlock: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RentaRel.Core.Tests
{
    /// <summary>
    /// The test databases: PostgreSQL from RENTAREL_PG (started by .ci/run), MariaDB and Firebird likewise, SQLite in a
    /// new temporary file.
    /// </summary>
    internal static class TestDatabases
    {
        public static string PostgreSqlConnectionString
        {
            get { return Environment.GetEnvironmentVariable("RENTAREL_PG") ?? "Host=localhost;Username=rentarel;Password=rentarel;Database=rentarel"; }
        }

        /// <summary>MariaDB from RENTAREL_MYSQL (started by .ci/dbs-mariadb-firebird.sh).</summary>
        public static string MySqlConnectionString
        {
            get { return Environment.GetEnvironmentVariable("RENTAREL_MYSQL") ?? "Server=localhost;Database=rentarel;Uid=rentarel;Pwd=rentarel"; }
        }

        /// <summary>Firebird 3 from RENTAREL_FIREBIRD (started by .ci/dbs-mariadb-firebird.sh).</summary>
        public static string FirebirdConnectionString
        {
            get { return Environment.GetEnvironmentVariable("RENTAREL_FIREBIRD") ?? "DataSource=localhost;Database=/var/lib/firebird/3.0/data/rentarel.fdb;User=SYSDBA;Password=rentarel;Charset=UTF8"; }
        }

        public static IConnectionProvider Connect(DbmsType dbms)
        {
            string connectionString = (dbms == DbmsType.PostgreSql) ? PostgreSqlConnectionString
                : (dbms == DbmsType.MySql) ? MySqlConnectionString
                : (dbms == DbmsType.Firebird) ? FirebirdConnectionString
                : "Data Source=" + Path.Combine(Path.GetTempPath(), "rentarel_" + Guid.NewGuid().ToString("N") + ".db");
            return ConnectionProviderFactory.CreateConnectionProvider(dbms, connectionString);
        }

        /// <summary>Creates a table (id integer, name varchar) with a name of its own and returns the name.</summary>
        public static string CreateTable(IConnectionProvider conn)
        {
            string table = "rr_" + Guid.NewGuid().ToString("N").Substring(0, 16);
            DbUtil.ExecuteNonQuery(conn, "CREATE TABLE " + table + " (id integer, name varchar(40))", new DbParameterCollection(), CommandType.Text);
            return table;
        }

        public static void DropTable(IConnectionProvider conn, string table)
        {
            if (conn.IsTransactionPending)
                conn.RollbackTransaction();
            DbUtil.ExecuteNonQuery(conn, "DROP TABLE " + table, new DbParameterCollection(), CommandType.Text);
        }

        /// <summary>Inserts a row, its values passed as parameters.</summary>
        public static int Insert(IConnectionProvider conn, string table, int id, string name)
        {
            DbParameterCollection parameters = new DbParameterCollection();
            StringBuilder sql = new StringBuilder("INSERT INTO " + table + " (id, name) VALUES (");
            new DbParameter("id", DbType.Int32, id, ParameterDirection.Input).Render(conn.DBMS, sql, parameters);
            sql.Append(", ");
            new DbParameter("name", DbType.String, name, ParameterDirection.Input).Render(conn.DBMS, sql, parameters);
            sql.Append(")");
            return DbUtil.ExecuteNonQuery(conn, sql.ToString(), parameters, CommandType.Text);
        }

        public static long Count(IConnectionProvider conn, string table)
        {
            DataTable result = DbUtil.ExecuteQuery(conn, "SELECT COUNT(*) FROM " + table, new DbParameterCollection(), CommandType.Text);
            return Convert.ToInt64(result.Rows[0][0]);
        }
    }
}
