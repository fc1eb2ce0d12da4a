using System;
using System.Collections.Generic;
using System.Globalization;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// Finds the component provider of a DBMS. Each provider lives in its own assembly and is internal there, so it
    /// is loaded by assembly and type name; one instance per DBMS is kept for the life of the AppDomain.
    /// </summary>
    internal static class DbmsComponentFactory
    {
        private static readonly Dictionary<DbmsType, IDbmsComponentProvider> providers = new Dictionary<DbmsType, IDbmsComponentProvider>();
        private static readonly object syncRoot = new object();

        /// <summary>
        /// Returns the component provider of the DBMS.
        /// </summary>
        /// <exception cref="NotSupportedException">No provider serves the DBMS.</exception>
        /// <exception cref="TypeLoadException">The provider's assembly, or the provider in it, cannot be found.</exception>
        public static IDbmsComponentProvider GetComponentProvider(DbmsType dbms)
        {
            lock (syncRoot)
            {
                IDbmsComponentProvider provider;
                if (!providers.TryGetValue(dbms, out provider))
                {
                    string assemblyName;
                    string typeName = GetProviderTypeName(dbms, out assemblyName);
                    Type type = ReflectionUtil.LoadType(assemblyName, typeName);
                    provider = (IDbmsComponentProvider)Activator.CreateInstance(type, true);
                    providers[dbms] = provider;
                }
                return provider;
            }
        }

        /// <summary>
        /// Returns the DBMS's implementation of the component interface T, or null when its provider has none.
        /// </summary>
        public static T GetComponent<T>(DbmsType dbms)
        {
            return GetComponentProvider(dbms).GetComponent<T>();
        }

        private static string GetProviderTypeName(DbmsType dbms, out string assemblyName)
        {
            switch (dbms)
            {
                case DbmsType.MySql:
                case DbmsType.MySqlConnector:
                    assemblyName = "RentaRel.Core.MySql";
                    return "RentaRel.Core.MySql.MySqlComponentProvider";
                case DbmsType.PostgreSql:
                    assemblyName = "RentaRel.Core.PostgreSql";
                    return "RentaRel.Core.PostgreSql.PostgreSqlComponentProvider";
                case DbmsType.SQLite:
                case DbmsType.SQLiteWithSystemData:
                    assemblyName = "RentaRel.Core.SQLite";
                    return "RentaRel.Core.SQLite.SQLiteComponentProvider";
                case DbmsType.Firebird:
                    assemblyName = "RentaRel.Core.Firebird";
                    return "RentaRel.Core.Firebird.FirebirdComponentProvider";
                case DbmsType.Oracle8i:
                case DbmsType.Oracle9i:
                case DbmsType.Oracle10plus:
                case DbmsType.Oracle10plusManaged:
                case DbmsType.OracleLite:
                    assemblyName = "RentaRel.Core.Oracle";
                    return "RentaRel.Core.Oracle.Oracle9And10ComponentProvider";
                case DbmsType.SqlServer2000:
                case DbmsType.SqlServer2005:
                case DbmsType.SqlServer2008:
                case DbmsType.SqlServerAzure:
                    assemblyName = "RentaRel.Core";
                    return "RentaRel.Core.SqlServer.SqlServerComponentProvider";
                case DbmsType.SqlServerCe:
                case DbmsType.SqlServerCe35:
                    assemblyName = "RentaRel.Core.SqlServerCe";
                    return "RentaRel.Core.SqlServerCe.SqlServerCeComponentProvider";
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, Messages.DbmsComponentFactory_DbmsXIsNotSupported, dbms));
            }
        }
    }
}
