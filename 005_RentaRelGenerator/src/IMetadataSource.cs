/*
 * Declares a database metadata reader: connection details and open state, schema and
 * column-exclusion settings, and calls that list tables, views and stored procedures and fetch one
 * object's full metadata. Table metadata is built with a naming convention and type mapper that
 * the caller passes in.
 */
using System.Data.Common;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using RentaRel.Core;

namespace RentaRel.Generator
{
    public interface IMetadataSource
    {
        string Catalog { get; }

        string Server { get; }

        string ConnectionString { get; }

        DbmsType DBMS { get; }

        Regex ExcludedColumnsCriteria { get; set; }

        bool IsOpen { get; }

        string Schema { get; set; }

        IList<SqlObjectHeader> FetchTablesAndViews();

        Table FetchTableMetadata(string tableName, ICollection<string> allGeneratedTableNames, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate);

        IList<SqlObjectHeader> FetchStoredProcedures(string[] excludedPrefixes);

        StoredProcedure FetchStoredProcedureMetaData(string procedureName);

        void OpenConnection();

        void CloseConnection();
    }
}
