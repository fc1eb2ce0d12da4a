using System;
using RentaRel.Core;

namespace RentaRel.Generator.DbMetaData
{
    /// <summary>
    /// The DBMSs that have a connection control, and the control for each.
    /// </summary>
    internal static class MetaDataSourceUiFactory
    {
        /// <summary>
        /// DBMSs offered to the user, in the order shown.
        /// </summary>
        public static readonly DbmsType[] SupportedDbms = new DbmsType[] {
            DbmsType.SqlServer2008, DbmsType.SqlServer2005, DbmsType.SqlServer2000, DbmsType.SqlServerAzure,
            DbmsType.SqlServerCe, DbmsType.Oracle10plus, DbmsType.Oracle10plusManaged, DbmsType.Oracle9i,
            DbmsType.PostgreSql, DbmsType.MySql, DbmsType.Firebird, DbmsType.SQLite, DbmsType.DB2
        };

        /// <summary>
        /// A new connection control set to the given DBMS.
        /// </summary>
        public static IMetaDataSourceUi CreateUi(DbmsType dbms)
        {
            IMetaDataSourceUi ui;
            if (DbGeneratorComponentFactory.IsSqlServer(dbms) || DbGeneratorComponentFactory.IsSqlCe(dbms))
                ui = new SqlServerConnCtl();
            else if (DbGeneratorComponentFactory.IsOracle(dbms))
                ui = new OracleConnCtl();
            else if (DbGeneratorComponentFactory.IsPostgreSql(dbms))
                ui = new PostgreSqlConnCtl();
            else if (DbGeneratorComponentFactory.IsFirebird(dbms))
                ui = new FirebirdConnCtl();
            else if (DbGeneratorComponentFactory.IsMySql(dbms))
                ui = new MySqlConnCtl();
            else if (DbGeneratorComponentFactory.IsSQLite(dbms))
                ui = new SQLiteConnCtl();
            else if (DbGeneratorComponentFactory.IsDB2(dbms))
                ui = new DB2ConnCtl();
            else
                throw new ArgumentOutOfRangeException("dbms", "No connection control for DBMS type: " + dbms.ToString());
            ui.Dbms = dbms;
            return ui;
        }
    }
}
