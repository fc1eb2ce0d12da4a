using System;
using System.Data;
using Npgsql;

namespace RentaRel.Web.Tests
{
    /// <summary>
    /// Test data: rows of Northwind's CATEGORIES table (017_Northwind/sql/postgresql.sql) in the PostgreSQL database
    /// the example site uses (RENTAREL_PG).
    /// </summary>
    public static class ExampleDb
    {
        private static string ConnectionString
        {
            get { return Environment.GetEnvironmentVariable("RENTAREL_PG") ?? "Host=localhost;Username=rentarel;Password=rentarel;Database=rentarel"; }
        }

        /// <summary>Adds an active category with a name of its own and returns its id.</summary>
        public static int AddCategory(string name, string description)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            using (NpgsqlCommand command = new NpgsqlCommand("INSERT INTO \"CATEGORIES\" (\"CATEGORYNAME\", \"DESCRIPTION\", \"STATUS\") VALUES (@name, @description, 1) RETURNING \"CATEGORYID\"", connection))
            {
                command.Parameters.AddWithValue("name", name);
                command.Parameters.AddWithValue("description", description);
                connection.Open();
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
            return rows.Rows[0];
        }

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
    }
}
