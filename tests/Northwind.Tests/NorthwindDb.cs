using System.Data;
using System.Text;
using Northwind.ORM;
using RentaRel.Core;

namespace Northwind.Tests
{
    /// <summary>
    /// Test data: statements on the Northwind tables of 017_Northwind/sql/postgresql.sql, through Northwind's catalog.
    /// </summary>
    public static class NorthwindDb
    {
        /// <summary>Runs a statement; each {n} in the text stands for the parameter of values[n].</summary>
        public static int Execute(string sqlFormat, params object[] values)
        {
            using (IConnectionProvider conn = new Catalog().CreateConnectionProvider())
            {
                DbParameterCollection parameters = new DbParameterCollection();
                return DbUtil.ExecuteNonQuery(conn, Render(conn, sqlFormat, values, parameters), parameters, CommandType.Text);
            }
        }

        /// <summary>Runs a query; each {n} in the text stands for the parameter of values[n].</summary>
        public static DataTable Query(string sqlFormat, params object[] values)
        {
            using (IConnectionProvider conn = new Catalog().CreateConnectionProvider())
            {
                DbParameterCollection parameters = new DbParameterCollection();
                return DbUtil.ExecuteQuery(conn, Render(conn, sqlFormat, values, parameters), parameters, CommandType.Text);
            }
        }

        private static string Render(IConnectionProvider conn, string sqlFormat, object[] values, DbParameterCollection parameters)
        {
            object[] placeholders = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                StringBuilder placeholder = new StringBuilder();
                DbType type = values[i] is int ? DbType.Decimal : DbType.String;
                new DbParameter("p" + i, type, values[i], ParameterDirection.Input).Render(conn.DBMS, placeholder, parameters);
                placeholders[i] = placeholder.ToString();
            }
            return string.Format(sqlFormat, placeholders);
        }
    }
}
