using System;
using System.Data;
using System.Resources;
using System.Text;
using RentaRel.Core;

namespace RentaRel.BusinessLayer.Aspects.Tests
{
    /// <summary>
    /// Test data (as in the business layer tests): the PostgreSQL database that .ci/run starts, with the business
    /// layer's tables from 011's script, as the catalog of the tests' own tables.
    /// </summary>
    [Serializable]
    public sealed class TestDb : ICatalog
    {
        public DbmsType DbmsType
        {
            get { return DbmsType.PostgreSql; }
        }

        public string ConnectionString
        {
            get { return Environment.GetEnvironmentVariable("RENTAREL_PG") ?? "Host=localhost;Username=rentarel;Password=rentarel;Database=rentarel"; }
        }

        public IConnectionProvider CreateConnectionProvider()
        {
            return ConnectionProviderFactory.CreateConnectionProvider(this.DbmsType, this.ConnectionString);
        }

        /// <summary>Runs a statement; each {n} in the text stands for the parameter of values[n].</summary>
        public static int Execute(string sqlFormat, params object[] values)
        {
            using (IConnectionProvider conn = new TestDb().CreateConnectionProvider())
            {
                DbParameterCollection parameters = new DbParameterCollection();
                return DbUtil.ExecuteNonQuery(conn, Render(conn, sqlFormat, values, parameters), parameters, CommandType.Text);
            }
        }

        /// <summary>Runs a query; each {n} in the text stands for the parameter of values[n].</summary>
        public static DataTable Query(string sqlFormat, params object[] values)
        {
            using (IConnectionProvider conn = new TestDb().CreateConnectionProvider())
            {
                DbParameterCollection parameters = new DbParameterCollection();
                return DbUtil.ExecuteQuery(conn, Render(conn, sqlFormat, values, parameters), parameters, CommandType.Text);
            }
        }

        private static string Render(IConnectionProvider conn, string sqlFormat, object[] values, DbParameterCollection parameters)
        {
            if (values.Length == 0)
                return sqlFormat;
            object[] placeholders = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                StringBuilder placeholder = new StringBuilder();
                DbType type = values[i] is int ? DbType.Int32 : values[i] is bool ? DbType.Boolean : DbType.String;
                new DbParameter("p" + i, type, values[i], ParameterDirection.Input).Render(conn.DBMS, placeholder, parameters);
                placeholders[i] = placeholder.ToString();
            }
            return string.Format(sqlFormat, placeholders);
        }

        /// <summary>A text source over the business layer's messages, for the tests' objects.</summary>
        public static void EnsureMessageSource(ref ITextSource messageSource, ref string cultureName)
        {
            if (messageSource == null)
                messageSource = NewTextSource();
        }

        public static ITextSource NewTextSource()
        {
            return new TextResource(new ResourceManager("RentaRel.BusinessLayer.Messages", typeof(IActor).Assembly));
        }
    }
}
