/*
 * Gives the example-site tests direct access to the PostgreSQL database: it adds and removes the
 * category and order rows they use and reads rows back to check what the site saved. Every method
 * opens its own connection, from the RENTAREL_PG variable or a local default, and closes it before
 * returning.
 */
using System;
using System.Data;
using Npgsql;

namespace RentaRel.Web.Tests
{
    /// <summary>
    /// Test data: rows of Northwind's CATEGORIES, ORDERS and ORDER_DETAILS tables (017_Northwind/sql/postgresql.sql) in
    /// the PostgreSQL database the example site uses (RENTAREL_PG).
    /// </summary>
    public static class ExampleDb
    {
        private static string ConnectionString
        {
            // The same variable and default the site's tests read elsewhere, so the checks see the
            // data the site uses.
            get { return Environment.GetEnvironmentVariable("RENTAREL_PG") ?? "Host=localhost;Username=rentarel;Password=rentarel;Database=rentarel"; }
        }

        /// <summary>Adds an active category with a name of its own and returns its id.</summary>
        public static int AddCategory(string name, string description)
        {
            // The names are quoted because the tables use upper-case names, and PostgreSQL folds
            // unquoted names to lower case.
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            using (NpgsqlCommand command = new NpgsqlCommand("INSERT INTO \"CATEGORIES\" (\"CATEGORYNAME\", \"DESCRIPTION\", \"STATUS\") VALUES (@name, @description, 1) RETURNING \"CATEGORYID\"", connection))
            {
                command.Parameters.AddWithValue("name", name);
                command.Parameters.AddWithValue("description", description);
                connection.Open();
                // RETURNING gives the new key as a single scalar value.
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        public static DataRow GetCategory(int id)
        {
            DataTable rows = new DataTable();
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter("SELECT * FROM \"CATEGORIES\" WHERE \"CATEGORYID\" = @id", ConnectionString))
            {
                adapter.SelectCommand.Parameters.AddWithValue("id", id);
                adapter.Fill(rows);
            }
            // Indexing the first row throws when no category has the id.
            return rows.Rows[0];
        }

        /// <summary>
        /// Removing an id that has no row is not an error: the DELETE simply affects no rows.
        /// </summary>
        public static void DeleteCategory(int id)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            using (NpgsqlCommand command = new NpgsqlCommand("DELETE FROM \"CATEGORIES\" WHERE \"CATEGORYID\" = @id", connection))
            {
                command.Parameters.AddWithValue("id", id);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Adds an active order of the date with a line (product, unit price 10, quantity) per pair.</summary>
        public static int AddOrder(DateTime orderDate, params int[] productsAndQuantities)
        {
            // One open connection is used for the order insert and all of its line inserts.
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                NpgsqlCommand order = new NpgsqlCommand("INSERT INTO \"ORDERS\" (\"ORDERDATE\", \"STATUS\", \"CREATEDBY\", \"CREATEDON\") VALUES (@date, 1, 'tests', now()) RETURNING \"ORDERID\"", connection);
                order.Parameters.AddWithValue("date", orderDate);
                int id = Convert.ToInt32(order.ExecuteScalar());
                // The array holds pairs (product id, quantity). For example 3, 2, 7, 1 gives two
                // lines: product 3 with quantity 2 and product 7 with quantity 1. An odd count
                // makes the read of the last quantity go past the end of the array.
                for (int i = 0; i < productsAndQuantities.Length; i += 2)
                {
                    NpgsqlCommand line = new NpgsqlCommand("INSERT INTO \"ORDER_DETAILS\" (\"ORDERID\", \"PRODUCTID\", \"UNITPRICE\", \"QUANTITY\", \"DISCOUNT\", \"STATUS\") VALUES (@id, @product, 10, @quantity, 0, 1)", connection);
                    line.Parameters.AddWithValue("id", id);
                    line.Parameters.AddWithValue("product", productsAndQuantities[i]);
                    line.Parameters.AddWithValue("quantity", productsAndQuantities[i + 1]);
                    line.ExecuteNonQuery();
                }
                return id;
            }
        }

        /// <summary>
        /// One command deletes the order's lines first and then the order itself.
        /// </summary>
        public static void DeleteOrder(int id)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            using (NpgsqlCommand command = new NpgsqlCommand("DELETE FROM \"ORDER_DETAILS\" WHERE \"ORDERID\" = @id; DELETE FROM \"ORDERS\" WHERE \"ORDERID\" = @id", connection))
            {
                command.Parameters.AddWithValue("id", id);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The first column of the query's rows, as text; the values are the parameters @p0, @p1, ...</summary>
        public static string[] Column(string sql, params object[] values)
        {
            // Parameters are named p0, p1 and so on in argument order, so the SQL must use those
            // names.
            DataTable rows = new DataTable();
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(sql, ConnectionString))
            {
                for (int i = 0; i < values.Length; i++)
                    adapter.SelectCommand.Parameters.AddWithValue("p" + i, values[i]);
                adapter.Fill(rows);
            }
            string[] result = new string[rows.Rows.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = Convert.ToString(rows.Rows[i][0], System.Globalization.CultureInfo.InvariantCulture);
            return result;
        }
    }
}
