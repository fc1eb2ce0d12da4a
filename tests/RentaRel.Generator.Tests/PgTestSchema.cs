using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.Generator.Tests
{
    /// <summary>
    /// A schema of its own on the test PostgreSQL server (RENTAREL_PG) with three related tables
    /// (customer, orders, order_line) and a view (customer_orders); dropped on dispose.
    /// </summary>
    internal sealed class PgTestSchema : IDisposable
    {
        public readonly string Name = "rrgen_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public PgTestSchema()
        {
            Execute("CREATE SCHEMA " + Name + "; SET search_path TO " + Name + "; "
                + "CREATE TABLE customer (id serial PRIMARY KEY, name varchar(50) NOT NULL UNIQUE, secret varchar(20)); "
                + "CREATE TABLE orders (id serial PRIMARY KEY, customer_id integer NOT NULL REFERENCES customer (id), total numeric(10,2), placed date); "
                + "CREATE TABLE order_line (order_id integer NOT NULL REFERENCES orders (id), line_no integer NOT NULL, "
                + "product varchar(40) NOT NULL, quantity smallint NOT NULL, PRIMARY KEY (order_id, line_no)); "
                + "CREATE VIEW customer_orders AS SELECT c.name, o.total FROM customer c JOIN orders o ON o.customer_id = c.id");
        }

        public static string ServerConnectionString
        {
            get { return Environment.GetEnvironmentVariable("RENTAREL_PG") ?? "Host=localhost;Username=rentarel;Password=rentarel;Database=rentarel"; }
        }

        /// <summary>Unqualified table names find the schema's tables.</summary>
        public string ConnectionString
        {
            get { return ServerConnectionString + ";Search Path=" + Name; }
        }

        /// <summary>A metadata source limited to the schema, as the PostgreSQL connection control makes it.</summary>
        public IMetadataSource CreateMetadataSource()
        {
            IMetadataSource source = DbGeneratorComponentFactory.GetMetadataSource(DbmsType.PostgreSql, ConnectionString);
            source.Schema = Name;
            return source;
        }

        public void Dispose()
        {
            Execute("DROP SCHEMA " + Name + " CASCADE");
        }

        private static void Execute(string sql)
        {
            using (IConnectionProvider conn = ConnectionProviderFactory.CreateConnectionProvider(DbmsType.PostgreSql, ServerConnectionString))
                DbUtil.ExecuteNonQuery(conn, sql, new DbParameterCollection(), CommandType.Text);
        }
    }
}
