namespace RentaRel.Core
{
    /// <summary>
    /// Database management systems, and their versions, supported by the framework.
    /// </summary>
    public enum DbmsType
    {
        MySql,
        MySqlConnector,
        PostgreSql,
        SQLite,
        SQLiteWithSystemData,
        Firebird,
        Oracle8i,
        Oracle9i,
        Oracle10plus,
        Oracle10plusManaged,
        OracleLite,
        SqlServer2000,
        SqlServer2005,
        SqlServer2008,
        SqlServerAzure,
        SqlServerCe,
        SqlServerCe35,
        DB2
    }
}
