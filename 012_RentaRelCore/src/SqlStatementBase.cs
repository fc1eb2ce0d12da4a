using System;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// Base class for an executable statement. This class is abstract. It defines the target table of the statement. By default, it also keeps track of the database connection provider and of the command execution performance.
    /// </summary>
    [Serializable]
    public abstract class SqlStatementBase : DaoBase, IRenderSql
    {
        private string tableAlias;
        private Type dbTableClass;

        [NonSerialized]
        private IDbTable table;

        /// <summary>
        /// In derived classes, returns the SQL string of the statement in the provided DBMS specific dialect.
        /// </summary>
        /// <param name="dbms">The DBMS dialect. For example, 'Transact-SQL' for a Microsoft SQL Server database, 'SQL PL' for an IBM DB2 database, 'PL/SQL' for an Oracle database, 'Oracle SQL' for an Oracle database or 'pgSQL' for PostgreSQL database.</param>
        /// <param name="output">The output StringBuilder where the resulting SQL string is appended.</param>
        /// <param name="parameters">A DbParameterCollection instance where statements parameters are stored.</param>
        public abstract void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters);

        /// <summary>
        /// The table with which the statement performs its operation.
        /// </summary>
        protected IDbTable TargetTable
        {
            get
            {
                // The table is created again lazily from the stored type and alias, because the
                // instance itself is not serialized.
                if (this.table == null)
                    this.table = DbTableFactory.CreateTable(this.dbTableClass, this.tableAlias);
                return this.table;
            }
            set
            {
                this.table = value;
                // The alias is kept only when it differs from the table name, so a table whose
                // alias equals its name is recreated with a null alias, which then falls back to
                // the name.
                this.tableAlias = (value.Alias == value.TableName) ? null : value.Alias;
                this.dbTableClass = value.GetType();
            }
        }

        protected SqlStatementBase(IDbTable targetTable)
            : base(targetTable.Catalog)
        {
            this.TargetTable = targetTable;
        }

        /// <summary>
        /// Returns the SQL string of the statement in the DBMS dialect of the current connection provider.
        /// </summary>
        /// <returns>The SQL string of the statement.</returns>
        public override string ToString()
        {
            // This needs a connection provider to be set first; otherwise there is no DBMS to
            // render for.
            return this.ToString(base.ConnectionProvider.DBMS);
        }

        /// <summary>
        /// Returns the SQL string of the statement.
        /// </summary>
        /// <param name="dbms">The DBMS dialect. For example, 'Transact-SQL' for a Microsoft SQL Server database, 'SQL PL' for an IBM DB2 database, 'PL/SQL' for an Oracle database, 'Oracle SQL' for an Oracle database or 'pgSQL' for PostgreSQL database.</param>
        /// <returns>The SQL string of the statement.</returns>
        public string ToString(DbmsType dbms)
        {
            DbParameterCollection parameters = new DbParameterCollection();
            StringBuilder output = new StringBuilder();
            this.Render(dbms, output, parameters);
            return output.ToString();
        }
     }
}
