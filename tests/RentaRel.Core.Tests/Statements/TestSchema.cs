/*
 * Gives one test a database space of its own and removes it again on Dispose. The constructor
 * creates the space through a short-lived admin connection, builds Conn pointing into it, then
 * creates the four tables by rendering CREATE TABLE from their metadata. InsertSampleData is
 * optional, and Dispose closes Conn before dropping the space. The name is fixed per instance, so
 * the file paths and connection strings computed on demand always point at the same place.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;

namespace RentaRel.Core.Tests.Statements
{
    /// <summary>
    /// A database of one test's own, holding the tables CATEGORY, PRODUCT, TAG and COUNTER: on PostgreSQL a new schema
    /// that the connection's search path points at, on MariaDB a new database, on Firebird a new database file beside
    /// the test database, on SQLite a new temporary file. The tables are created from their
    /// metadata, with names quoted by the DBMS's own renderers.
    /// </summary>
    internal sealed class TestSchema : IDisposable
    {
        /// <summary>
        /// Lowercase hex digits after rr_, so the name works unquoted as a schema, database or file
        /// name.
        /// </summary>
        private readonly string name = "rr_" + Guid.NewGuid().ToString("N").Substring(0, 16);
        private readonly DbmsType dbms;

        public TestSchema(DbmsType dbms)
        {
            this.dbms = dbms;
            string connectionString;
            if (dbms == DbmsType.PostgreSql)
            {
                using (IConnectionProvider admin = TestDatabases.Connect(dbms))
                    Execute(admin, "CREATE SCHEMA " + this.name);
                // Search Path makes unqualified table names resolve into the new schema.
                connectionString = TestDatabases.PostgreSqlConnectionString + ";Search Path=" + this.name;
            }
            else if (dbms == DbmsType.MySql)
            {
                using (IConnectionProvider admin = TestDatabases.Connect(dbms))
                    Execute(admin, "CREATE DATABASE " + this.name);
                connectionString = TestDatabases.MySqlConnectionString + ";Database=" + this.name;
            }
            else if (dbms == DbmsType.Firebird)
            {
                connectionString = this.FirebirdConnectionString;
                // Creates the file with page size 4096 and forced writes off, without overwriting
                // an existing file.
                FbConnection.CreateDatabase(connectionString, 4096, false, false);
            }
            else
            {
                connectionString = "Data Source=" + this.FilePath;
            }
            this.Conn = ConnectionProviderFactory.CreateConnectionProvider(dbms, connectionString);

            foreach (IDbTable table in new IDbTable[] { new CategoryMeta(), new ProductMeta(), new TestTable(TestTable.Tag, null), new TestTable(TestTable.Counter, null) })
                this.Create(table);
        }

        public IConnectionProvider Conn { get; private set; }

        private string FilePath
        {
            get { return Path.Combine(Path.GetTempPath(), this.name + ".db"); }
        }

        private string FirebirdConnectionString
        {
            get
            {
                FbConnectionStringBuilder builder = new FbConnectionStringBuilder(TestDatabases.FirebirdConnectionString);
                // Keeps the directory of the configured database and swaps in this instance's file
                // name, giving a sibling file in the same directory.
                builder.Database = Path.GetDirectoryName(builder.Database) + "/" + this.name + ".fdb";
                return builder.ConnectionString;
            }
        }

        /// <summary>
        /// Inserts the categories Beverages, Condiments and Seafood (keys 1 to 3) and six products (keys 1 to 6): two
        /// of Beverages, three of Condiments and one without a category.
        /// </summary>
        public void InsertSampleData()
        {
            // The keys 1 to 3 and 1 to 6 are generated by the database, so they hold only because
            // the tables are new.
            CategoryMeta category = new CategoryMeta();
            foreach (string categoryName in new[] { "Beverages", "Condiments", "Seafood" })
            {
                InsertStatement insert = new InsertStatement(category);
                insert.AddExpression(category.Name, categoryName);
                insert.Execute(this.Conn);
            }

            ProductMeta product = new ProductMeta();
            // Category ids 1 and 2 rely on those generated keys; the null row yields the product
            // without a category, and Seafood (3) gets no products.
            object[,] products = { { 1, "Chai" }, { 1, "Chang" }, { 2, "Aniseed Syrup" }, { 2, "Chef Anton's Cajun Seasoning" }, { 2, "Grandma's Boysenberry Spread" }, { null, "Orphan" } };
            for (int i = 0; i < products.GetLength(0); i++)
            {
                InsertStatement insert = new InsertStatement(product);
                insert.AddExpression(product.Categoryid, products[i, 0]);
                insert.AddExpression(product.Name, products[i, 1]);
                insert.Execute(this.Conn);
            }
        }

        public void Dispose()
        {
            // Conn is closed first so no connection of this instance is still inside what gets
            // dropped.
            this.Conn.Dispose();
            if (this.dbms == DbmsType.PostgreSql)
            {
                using (IConnectionProvider admin = TestDatabases.Connect(this.dbms))
                    Execute(admin, "DROP SCHEMA " + this.name + " CASCADE");
            }
            else if (this.dbms == DbmsType.MySql)
            {
                using (IConnectionProvider admin = TestDatabases.Connect(this.dbms))
                    Execute(admin, "DROP DATABASE " + this.name);
            }
            else if (this.dbms == DbmsType.Firebird)
            {
                // Pooled connections stay attached to the file after Dispose, so the pools are
                // cleared before DropDatabase.
                FbConnection.ClearAllPools();
                FbConnection.DropDatabase(this.FirebirdConnectionString);
            }
            else
            {
                File.Delete(this.FilePath);
            }
        }

        private void Create(IDbTable table)
        {
            StringBuilder sql = new StringBuilder("CREATE TABLE ");
            table.RenderTableName(this.dbms, sql);
            sql.Append(" (");
            foreach (IDbColumn column in table.Columns)
            {
                // A comma goes before every column except the table's first, compared by
                // reference.
                if (column.Table.Columns[0] != column)
                    sql.Append(", ");
                column.RenderColumnName(this.dbms, sql);
                // Auto-increment key columns get each DBMS's identity syntax. An auto-increment
                // column outside the key, such as COUNTER's SERIALNO, is serial on PostgreSQL and
                // an integer defaulting to 7 elsewhere.
                if (column.AutoIncrement && column.IsPrimaryKeyPart)
                    sql.Append(this.dbms == DbmsType.PostgreSql ? " serial PRIMARY KEY"
                        : this.dbms == DbmsType.MySql ? " integer AUTO_INCREMENT PRIMARY KEY"
                        : this.dbms == DbmsType.Firebird ? " integer GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY"
                        : " integer PRIMARY KEY AUTOINCREMENT");
                else if (column.AutoIncrement)
                    sql.Append(this.dbms == DbmsType.PostgreSql ? " serial" : " integer DEFAULT 7");
                else
                    sql.Append(column.DataType == typeof(string) ? " varchar(" + column.MaxLengthIfText + ")" : " integer")
                        .Append(column.IsPrimaryKeyPart ? " PRIMARY KEY" : "");
            }
            sql.Append(")");
            Execute(this.Conn, sql.ToString());
        }

        private static void Execute(IConnectionProvider conn, string sql)
        {
            DbUtil.ExecuteNonQuery(conn, sql, new DbParameterCollection(), CommandType.Text);
        }
    }
}
