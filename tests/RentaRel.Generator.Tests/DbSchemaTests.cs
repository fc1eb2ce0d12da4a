/*
 * Checks that the SQLite and PostgreSQL metadata sources report tables and views, columns,
 * primary, unique and foreign keys, identity columns and sequence names. Read passes the names of
 * the tables being generated, and a foreign key to a table outside that list is dropped.
 * ExcludedColumnsCriteria is a regex over "table.column", and changing it between reads changes
 * the result of the next read.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RentaRel.Core;
using Xunit;

namespace RentaRel.Generator.Tests
{
    public class DbSchemaTests
    {
        private static string Names(System.Collections.Generic.IEnumerable<SqlObjectHeader> headers)
        {
            // Each header is rendered as "name:Type", joined with commas and kept in the source's
            // order, so the assertion also checks ordering.
            return string.Join(",", headers.Select(h => h.Name + ":" + h.Type));
        }

        private static Table Read(IMetadataSource source, string table, params string[] generated)
        {
            // Tables are read with the default naming convention and the first type mapper offered
            // for the source's DBMS.
            return source.FetchTableMetadata(table, generated, new DefaultNamingConvention(), DbGeneratorComponentFactory.GetTypeMappers(source.DBMS).First());
        }

        [Fact]
        public void SQLiteTablesViewsColumnsKeysAndIdentityAreRead()
        {
            // A new database file per run keeps earlier runs from adding tables.
            string cs = "Data Source=" + Path.Combine(Path.GetTempPath(), "rrgen_" + Guid.NewGuid().ToString("N") + ".db");
            using (IConnectionProvider conn = ConnectionProviderFactory.CreateConnectionProvider(DbmsType.SQLite, cs))
            {
                foreach (string ddl in new[] {
                    "CREATE TABLE customer (id integer PRIMARY KEY AUTOINCREMENT, name varchar(50) NOT NULL UNIQUE, secret varchar(20))",
                    "CREATE TABLE orders (id integer PRIMARY KEY AUTOINCREMENT, customer_id integer NOT NULL REFERENCES customer (id), total numeric(10,2))",
                    "CREATE VIEW big_orders AS SELECT * FROM orders WHERE total > 100" })
                    DbUtil.ExecuteNonQuery(conn, ddl, new DbParameterCollection(), CommandType.Text);
            }
            IMetadataSource source = DbGeneratorComponentFactory.GetMetadataSource(DbmsType.SQLite, cs);
            // This pattern hides only customer.secret, so customer reports two fields.
            source.ExcludedColumnsCriteria = new Regex(@"^customer\.secret$");

            // Tables are listed before views, with no sort by name across the two kinds.
            Assert.Equal("customer:Table,orders:Table,big_orders:View", Names(source.FetchTablesAndViews()));
            // The customer table is read with customer and orders as the generated set, so keys
            // between them are kept.
            Table customer = Read(source, "customer", "customer", "orders");
            Assert.Equal(new[] { "id", "name" }, customer.Fields.Select(f => f.ColumnName));
            Assert.True(customer.Fields[0].IsPrimaryKeyPart && customer.Fields[0].AutoIncrement);
            // The SQLite integer primary key maps to long with this type mapper.
            Assert.Equal(typeof(long), customer.Fields[0].DataType);
            Assert.True(customer.Fields[1].IsUniqueConstraintPart);
            // The length comes from varchar(50).
            Assert.Equal(50, customer.Fields[1].MaxLengthIfText);
            Table orders = Read(source, "orders", "customer", "orders");
            ForeignKey fk = orders.ForeignKeys[0];
            Assert.Equal("customer", fk.ParentTableName);
            Assert.Equal(new[] { "customer_id" }, fk.ChildColumns);
            Assert.True(orders.GetFieldByName("customer_id").IsForeignKeyPart);
            // Total is a nullable numeric column, so its C# nullable type is decimal?.
            Assert.Equal("decimal?", orders.GetFieldByName("total").Types.NullableType);
            // An excluded column takes its foreign key with it.
            source.ExcludedColumnsCriteria = new Regex(@"^orders\.customer_id$");
            Assert.Equal(0, Read(source, "orders", "customer", "orders").ForeignKeys.Count);
            // An empty name list gives no stored procedures.
            Assert.Empty(source.FetchStoredProcedures(new string[0]));
        }

        [Fact]
        public void PostgreSqlTablesViewsColumnsKeysAndSequencesAreRead()
        {
            using (PgTestSchema schema = new PgTestSchema())
            {
                IMetadataSource source = schema.CreateMetadataSource();
                source.ExcludedColumnsCriteria = new Regex(@"^customer\.secret$");

                // Tables are reported in alphabetical order, then the view.
                Assert.Equal("customer:Table,order_line:Table,orders:Table,customer_orders:View", Names(source.FetchTablesAndViews()));
                Table customer = Read(source, "customer", "customer", "orders", "order_line");
                Assert.Equal(new[] { "id", "name" }, customer.Fields.Select(f => f.ColumnName));
                Assert.True(customer.Fields[0].AutoIncrement);
                Assert.Equal("customer_id_seq", customer.Fields[0].SequenceName);
                // The table is created after the metadata source exists, and the next read still
                // finds its sequence.
                using (IConnectionProvider conn = ConnectionProviderFactory.CreateConnectionProvider(DbmsType.PostgreSql, schema.ConnectionString))
                    DbUtil.ExecuteNonQuery(conn, "CREATE TABLE entry (id serial PRIMARY KEY)", new DbParameterCollection(), CommandType.Text);
                // A serial column's sequence follows the table_column_seq pattern here,
                // entry_id_seq.
                Assert.Equal("entry_id_seq", Read(source, "entry", "entry").Fields[0].SequenceName);
                Table line = Read(source, "order_line", "customer", "orders", "order_line");
                // The order_line primary key spans two columns.
                Assert.Equal(2, line.NumberOfPrimaryKeyFields);
                Assert.Equal("orders", line.ForeignKeys[0].ParentTableName);
                // A key to a table outside the generated set is left out.
                Assert.Equal(0, Read(source, "orders", "orders").ForeignKeys.Count);
                // An empty name list gives no stored procedures here either.
                Assert.Empty(source.FetchStoredProcedures(new string[0]));
            }
        }
    }
}
