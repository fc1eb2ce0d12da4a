/*
 * Runs hand-written, parameterised SQL through DbUtil against live test databases and checks the
 * DataTable, DataSet and output-parameter results. Each run makes a randomly named table through
 * TestDatabases and fills it with parameterised inserts before querying it. The table is dropped
 * in a finally block, so a failed assertion still removes it.
 */
using System;
using System.Data;
using System.Text;
using RentaRel.Core;
using Xunit;

namespace RentaRel.Core.Tests
{
    public class RawSqlTests
    {
        [Theory]
        [InlineData(DbmsType.PostgreSql)]
        [InlineData(DbmsType.SQLite)]
        [InlineData(DbmsType.MySql)]
        [InlineData(DbmsType.Firebird)]
        public void ParameterisedSqlReturnsRows(DbmsType dbms)
        {
            using (IConnectionProvider conn = TestDatabases.Connect(dbms))
            {
                string table = TestDatabases.CreateTable(conn);
                try
                {
                    Assert.Equal(1, TestDatabases.Insert(conn, table, 1, "one"));
                    // The apostrophe in two's travels as a parameter value, so it never has to be
                    // escaped in the SQL text; the name check below proves it came back unchanged.
                    Assert.Equal(1, TestDatabases.Insert(conn, table, 2, "two's"));
                    Assert.Equal(1, TestDatabases.Insert(conn, table, 3, "three"));

                    DbParameterCollection parameters = new DbParameterCollection();
                    StringBuilder sql = new StringBuilder("SELECT id, name FROM " + table + " WHERE id >= ");
                    // Render appends the DBMS's placeholder for the value 2 to sql and adds the
                    // parameter to parameters, so the query keeps ids 2 and 3 of the three rows.
                    new DbParameter("id", DbType.Int32, 2, ParameterDirection.Input).Render(dbms, sql, parameters);
                    sql.Append(" ORDER BY id");
                    DataTable rows = DbUtil.ExecuteQuery(conn, sql.ToString(), parameters, CommandType.Text, "Items");

                    Assert.Equal("Items", rows.TableName);
                    Assert.Null(rows.DataSet);
                    Assert.Equal(2, rows.Rows.Count);
                    Assert.Equal(2, Convert.ToInt32(rows.Rows[0]["id"]));
                    Assert.Equal("two's", rows.Rows[0]["name"]);

                    // Firebird runs one statement a command, so it has no batch of queries to run.
                    if (dbms != DbmsType.Firebird)
                    {
                        // Two statements joined by a semicolon come back as two tables in
                        // statement order, one row each.
                        DataSet both = DbUtil.ExecuteMultiQuery(conn,
                            "SELECT name FROM " + table + " WHERE id = 1; SELECT name FROM " + table + " WHERE id = 3",
                            new DbParameterCollection(), CommandType.Text);
                        Assert.Equal(2, both.Tables.Count);
                        Assert.Equal("one", both.Tables[0].Rows[0][0]);
                        Assert.Equal("three", both.Tables[1].Rows[0][0]);
                    }

                    // DbUtil opened the closed connection for each call and closed it again.
                    Assert.False(conn.IsOpen);
                }
                finally
                {
                    TestDatabases.DropTable(conn, table);
                }
            }
        }

        [Fact]
        public void OutputParametersGetTheirValuesBack()
        {
            using (IConnectionProvider conn = TestDatabases.Connect(DbmsType.PostgreSql))
            {
                DbParameterCollection parameters = new DbParameterCollection();
                DbParameter result = new DbParameter("result", DbType.Int32) { Direction = ParameterDirection.Output };
                parameters.Add(result);
                // The output parameter is expected to be filled from the result column named
                // result; only PostgreSQL is exercised here.
                DbUtil.ExecuteNonQuery(conn, "SELECT 42 AS result", parameters, CommandType.Text);
                Assert.Equal(42, result.Value);
            }
        }
    }
}
