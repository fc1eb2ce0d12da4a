using System;
using System.Data;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// Base class of the objects that work on a database: it keeps the connection provider and the statistics of the
    /// last executed command.
    /// </summary>
    [Serializable]
    public abstract class DaoBase
    {
        private readonly ICatalog catalog;

        [NonSerialized]
        private IConnectionProvider connectionProvider;

        [NonSerialized]
        private CommandExecutionStatistics lastExecutedCommandInfo;

        /// <summary>
        /// Initializes the object for a catalog, whose connection provider is used until another one is set.
        /// </summary>
        protected DaoBase(ICatalog catalog)
        {
            this.catalog = catalog;
        }

        /// <summary>
        /// The connection provider that commands run on. When none was set, the catalog creates one on first use.
        /// </summary>
        public IConnectionProvider ConnectionProvider
        {
            get
            {
                if (this.connectionProvider == null && this.catalog != null)
                    this.connectionProvider = this.catalog.CreateConnectionProvider();
                return this.connectionProvider;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value", Messages.DaoBase_ConnectionProviderMayNotBeNull);
                this.connectionProvider = value;
            }
        }

        /// <summary>
        /// The text and duration of the last command that the object executed.
        /// </summary>
        public CommandExecutionStatistics LastExecutedCommandInfo
        {
            get { return this.lastExecutedCommandInfo; }
            set { this.lastExecutedCommandInfo = value; }
        }

        /// <summary>
        /// Renders the statement for the DBMS of the connection provider and runs it as a query.
        /// </summary>
        internal DataTable ExecuteQuery(IRenderSql statement, string tableName)
        {
            DbParameterCollection parameters = new DbParameterCollection();
            string sql = this.RenderCommand(statement, parameters);
            DataTable result = DbUtil.ExecuteQuery(this.ConnectionProvider, sql, parameters, CommandType.Text, tableName);
            this.lastExecutedCommandInfo.StopTime();
            return result;
        }

        /// <summary>
        /// Renders the statement for the DBMS of the connection provider and runs it; returns the number of rows affected.
        /// </summary>
        internal int ExecuteNonQuery(IRenderSql statement)
        {
            DbParameterCollection parameters = new DbParameterCollection();
            string sql = this.RenderCommand(statement, parameters);
            int rowsAffected = DbUtil.ExecuteNonQuery(this.ConnectionProvider, sql, parameters, CommandType.Text);
            this.lastExecutedCommandInfo.StopTime();
            return rowsAffected;
        }

        private string RenderCommand(IRenderSql statement, DbParameterCollection parameters)
        {
            StringBuilder output = new StringBuilder();
            statement.Render(this.ConnectionProvider.DBMS, output, parameters);
            string sql = output.ToString();
            this.lastExecutedCommandInfo = new CommandExecutionStatistics(sql);
            return sql;
        }
    }
}
