/*
 * Reads table, view, column, key and stored procedure metadata from a SQL Server database through
 * INFORMATION_SCHEMA and sysobjects queries, all run on one SqlConnection built in the
 * constructor. FetchTableMetadata chains its steps in a fixed order. It loads the column rows,
 * loads the key constraint rows and rejects duplicate constraints of one type on a column. It then
 * flags the column rows with their constraints, loads the parent relations, builds the fields and
 * finally attaches the foreign keys. The optional exclusion regex removes both column rows and
 * relation rows whose "Table.Column" name matches, so excluded columns produce neither fields nor
 * foreign key columns. Tables, columns and relations are read from the dbo schema only.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text.RegularExpressions;

using RentaRel.Core;

#endregion

namespace RentaRel.Generator.SqlServer
{
    /// <summary>
    /// Resolves a database's metadata for Microsoft SQL Server databases.
    /// </summary>
    internal sealed class SqlServerMetadataSource : IMetadataSource
    {
        /// <summary>
        /// Initializes a new instance of the SqlServerMetadataSource class.
        /// </summary>
        public SqlServerMetadataSource(DbmsType dbms, string connectionString)
        {
            // The connection is created here but not opened; OpenConnection does that, and the
            // isOpen flag tracks only opens and closes made through these two methods.
            DBMS = dbms;
            this.connectionString = connectionString;
            this.conn = new SqlConnection(connectionString);
        }

        /// <summary>
        /// Opens a connection to the underlying database system.
        /// </summary>
        public void OpenConnection()
        {
            // The flag makes repeated calls harmless: a second OpenConnection does not call Open
            // on an already opened connection.
            if (isOpen == false)
            {
                conn.Open();
                isOpen = true;
            }
        }

        /// <summary>
        /// Closes the connection to the underlying database system.
        /// </summary>
        public void CloseConnection()
        {
            if (isOpen)
            {
                conn.Close();
                isOpen = false;
            }
        }

        /// <summary>
        /// Gets type of DBMS server that is the source of metadata.
        /// </summary>
        public DbmsType DBMS { get; private set; }

        private bool isOpen;

        /// <summary>
        /// Gets if connection to the metadata source is open.
        /// </summary>
        public bool IsOpen
        {
            get { return isOpen; }
        }

        /// <summary>
        /// Gets the connection string.
        /// </summary>
        public string ConnectionString
        {
            get { return connectionString; }
        }

        private string connectionString;

        private SqlConnection conn;

        /// <summary>
        /// Gets catalog name from the source connection string.
        /// </summary>
        public string Catalog
        {
            // Reads the connection's current database, which comes from the connection string
            // until the connection is opened.
            get { return conn.Database; }
        }

        /// <summary>
        /// Gets server name from the source connection string.
        /// </summary>
        public string Server
        {
            get { return conn.DataSource; }
        }

        /// <summary>
        /// Null means nothing is excluded; when set, it is tested against names of the form
        /// "Table.Column", for example "Orders.Notes".
        /// </summary>
        private Regex excludedColumnsCriteria;

        /// <summary>
        /// Gets or sets regex of columns that are excluded from the resulting code generation.
        /// Each column is composed of full table.column name.
        /// </summary>
        public Regex ExcludedColumnsCriteria
        {
            get { return excludedColumnsCriteria; }
            set { excludedColumnsCriteria = value; }
        }

        /// <summary>
        /// Fetches metadata for tables and views from the source.
        /// </summary>
        public IList<SqlObjectHeader> FetchTablesAndViews()
        {
            string cat;

            string selTablesCmd;
            DataTable tablesData = new DataTable();
            IList<SqlObjectHeader> resultList;

            cat = conn.Database;

            selTablesCmd = "";
            // The CASE maps the two table types to 0 and 1, and those int values are unboxed into
            // SqlObjectType when the rows are read.
            selTablesCmd += "SELECT TABLE_NAME as ObjectName, CASE TABLE_TYPE WHEN 'BASE TABLE' THEN 0 WHEN 'VIEW' THEN 1 END AS ObjectType FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_CATALOG = ";
            selTablesCmd += "@catalog";
            // Sorting on TABLE_TYPE puts 'BASE TABLE' before 'VIEW', so every table comes before
            // any view, each group in name order.
            selTablesCmd += " AND TABLE_NAME not in ('sysdiagrams', 'dtproperties', 'sysconstraints', 'syssegments', 'sysalternates') AND TABLE_SCHEMA = 'dbo' ORDER BY TABLE_TYPE ASC, TABLE_NAME ASC";

            using (SqlDataAdapter da = new SqlDataAdapter(selTablesCmd, conn))
            {
                // A null database name is sent as an empty string rather than a null parameter
                // value.
                da.SelectCommand.Parameters.AddWithValue("@catalog", cat ?? "");
                da.Fill(tablesData);

                List<SqlObjectHeader> list = new List<SqlObjectHeader>();
                foreach (DataRow rw in tablesData.Rows)
                {
                    list.Add(new SqlObjectHeader((string)rw["ObjectName"], (SqlObjectType)rw["ObjectType"]));
                }
                resultList = list;
            }

            return resultList;
        }

        private static string CreateSelectColInfoWithoutConstraints(string tableName)
        {
            string selFieldsCmd;

            //
            // Note: the query sorts columns in the order they were created, so
            // the autogenerated .cs files look exactly as the table's source database.

            selFieldsCmd = "SELECT INFORMATION_SCHEMA.COLUMNS.*, (SELECT COLUMNPROPERTY(OBJECT_ID(@tableName), INFORMATION_SCHEMA.COLUMNS.COLUMN_NAME, 'IsComputed')) AS IsComputed, (SELECT COL_LENGTH(@tableName, INFORMATION_SCHEMA.COLUMNS.COLUMN_NAME)) AS ColumnLength, (SELECT COLUMNPROPERTY(OBJECT_ID(@tableName), INFORMATION_SCHEMA.COLUMNS.COLUMN_NAME, 'IsIdentity')) AS IsIdentity, (SELECT COLUMNPROPERTY(OBJECT_ID(@tableName), INFORMATION_SCHEMA.COLUMNS.COLUMN_NAME, 'IsRowGuidCol')) AS IsRowGuidColumn, 0 AS IsPrimaryKey, 0 AS IsForeignKey, 0 AS HasUniqueConstraint FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @tableName AND TABLE_SCHEMA='dbo' ORDER BY INFORMATION_SCHEMA.COLUMNS.ORDINAL_POSITION ";

            return selFieldsCmd;
        }

        private static string CreateSelectTableConstraints(string tableName)
        {
            string selConstraintsCmd;

            // Returns one row per column per key constraint, so a two-column primary key yields
            // two PRIMARY KEY rows and a column in both a key and a unique constraint yields two
            // rows.
            selConstraintsCmd = "SELECT INFORMATION_SCHEMA.KEY_COLUMN_USAGE." + ConstraintCols.COLUMN_NAME + ", " 
                + ConstraintCols.CONSTRAINT_TYPE + " FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE INNER JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS ON  "
                + "\tINFORMATION_SCHEMA.TABLE_CONSTRAINTS.CONSTRAINT_CATALOG = INFORMATION_SCHEMA.KEY_COLUMN_USAGE.CONSTRAINT_CATALOG AND "
                + "\tINFORMATION_SCHEMA.TABLE_CONSTRAINTS.CONSTRAINT_SCHEMA = INFORMATION_SCHEMA.KEY_COLUMN_USAGE.CONSTRAINT_SCHEMA AND "
                + "\tINFORMATION_SCHEMA.TABLE_CONSTRAINTS.CONSTRAINT_NAME = INFORMATION_SCHEMA.KEY_COLUMN_USAGE.CONSTRAINT_NAME WHERE " 
                + " \tINFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_NAME=@tableName " 
                + " \tAND INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_SCHEMA='dbo' ";

            return selConstraintsCmd;
        }

        private static string CreateSelectParents(string tableName)
        {
            string selParentsCmd;

            selParentsCmd = "";
            // Follows each foreign key to the unique or primary key constraint it references and
            // that constraint's columns. Matching ORDINAL_POSITION pairs the columns one to one: a
            // key (A, B) referring to (X, Y) yields the rows A→X and B→Y.
            selParentsCmd += " SELECT foreignKeys.CONSTRAINT_NAME, foreignKeys.COLUMN_NAME AS CHILD_COLUMN, parents.TABLE_NAME AS PARENT_TABLE, primaryKeys.COLUMN_NAME AS PARENT_COLUMN";
            selParentsCmd += " FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE as foreignKeys";
            selParentsCmd += " INNER JOIN INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS as relations ON";
            selParentsCmd += " \tforeignKeys.CONSTRAINT_CATALOG = relations.CONSTRAINT_CATALOG";
            selParentsCmd += " \tAND foreignKeys.CONSTRAINT_SCHEMA = relations.CONSTRAINT_SCHEMA";
            selParentsCmd += " \tAND foreignKeys.CONSTRAINT_NAME = relations.CONSTRAINT_NAME";
            selParentsCmd += " INNER JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS as parents ON";
            selParentsCmd += " \trelations.CONSTRAINT_CATALOG = parents.CONSTRAINT_CATALOG";
            selParentsCmd += " \tAND relations.CONSTRAINT_SCHEMA = parents.CONSTRAINT_SCHEMA";
            selParentsCmd += " \tAND relations.UNIQUE_CONSTRAINT_NAME = parents.CONSTRAINT_NAME";
            selParentsCmd += " INNER JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS primaryKeys ON";
            selParentsCmd += " \tprimaryKeys.CONSTRAINT_CATALOG = parents.CONSTRAINT_CATALOG";
            selParentsCmd += " \tAND primaryKeys.CONSTRAINT_SCHEMA = parents.CONSTRAINT_SCHEMA";
            selParentsCmd += " \tAND primaryKeys.CONSTRAINT_NAME = parents.CONSTRAINT_NAME";
            selParentsCmd += " WHERE ";
            selParentsCmd += "\t    foreignKeys.TABLE_NAME = @tableName";
            selParentsCmd += "\t\tAND foreignKeys.TABLE_SCHEMA='dbo'";
            selParentsCmd += "\t\tAND foreignKeys.ORDINAL_POSITION = primaryKeys.ORDINAL_POSITION";

            return selParentsCmd;
        }

        /// <summary>
        /// Fetches metadata for a specific table from the source.
        /// </summary>
        public Table FetchTableMetadata(string tableName, ICollection<string> allGeneratedTableNames, IClassItemNamingConvention classItemTemplate,
            ITypeMapper typeTemplate)
        {
            DataTable fieldData;

            DataTable constraintData;

            DataTable parentData;

            Table table;

            // The order below matters. Constraint flags must be written into the column rows
            // before fields are built from them, and CreateFKs marks fields, so it needs
            // table.Fields already created.
            fieldData = FetchColumnData(tableName);

            constraintData = FetchConstraintData(tableName);

            EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(tableName, constraintData);

            AssignConstraintsToColumns(fieldData, constraintData);

            parentData = FetchParentRelations(tableName);

            table = new Table(tableName);

            CreateFields(classItemTemplate, typeTemplate, table, fieldData);

            CreateFKs(table, allGeneratedTableNames, parentData);
            return table;
        }

        private DataTable FetchColumnData(string tableName)
        {
            string selFieldsCmd;

            selFieldsCmd = CreateSelectColInfoWithoutConstraints(tableName);

            using (SqlDataAdapter da = new SqlDataAdapter())
            {
                SqlCommand cmd = new SqlCommand(selFieldsCmd, conn);
                // The table name goes in as a VarChar parameter of size 250; the other constructor
                // arguments only fill in the parameter's defaults.
                cmd.Parameters.Add(new SqlParameter("@tableName", SqlDbType.VarChar, 250, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, tableName));
                da.SelectCommand = cmd;

                DataTable fieldsData = new DataTable();

                da.Fill(fieldsData);

                // Remove column data corresponding to excluded columns
                RemoveExcludedFieldsData(tableName, "COLUMN_NAME", fieldsData);

                // The returned table has the excluded columns already removed, so row positions
                // here become the field indexes used later.
                return fieldsData;
            }
        }

        private DataTable FetchConstraintData(string tableName)
        {
            string selConstraintsCmd;

            selConstraintsCmd = CreateSelectTableConstraints(tableName);

            using (SqlDataAdapter daCons = new SqlDataAdapter())
            {
                SqlCommand cmd = new SqlCommand(selConstraintsCmd, conn);
                cmd.Parameters.Add(new SqlParameter("@tableName", SqlDbType.VarChar, 250, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, tableName));
                daCons.SelectCommand = cmd;

                DataTable constraintData = new DataTable();

                daCons.Fill(constraintData);

                return constraintData;
            }
        }

        /// <summary>
        /// Relation rows are filtered on CHILD_COLUMN, so a foreign key that contains an excluded
        /// column loses only that column's pairing and keeps the others.
        /// </summary>
        private DataTable FetchParentRelations(string tableName)
        {
            string selParentsCmd;

            selParentsCmd = CreateSelectParents(tableName);

            using (SqlDataAdapter da = new SqlDataAdapter())
            {
                SqlCommand cmd = new SqlCommand(selParentsCmd, conn);
                cmd.Parameters.Add(new SqlParameter("@tableName", SqlDbType.VarChar, 250, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, tableName));

                DataTable parentData = new DataTable();

                da.SelectCommand = cmd;
                da.Fill(parentData);

                // Remove FK data corresponding to excluded columns
                RemoveExcludedFieldsData(tableName, "CHILD_COLUMN", parentData);

                return parentData;
            }
        }

        private static void CreateFields(IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, Table table, DataTable fieldsData)
        {
            // The array size follows the filtered row count, and each row's position is passed on
            // as the field's index in its table.
            table.Fields = new TableField[fieldsData.Rows.Count];
            for (int i = 0; i < table.Fields.Length; i++)
            {
                DataRow col = fieldsData.Rows[i];
                table.Fields[i] = CreateTableFieldFromFieldDataRow(table, classItemTemplate, typeTemplate, col, i);

                // Counting happens while fields are built, so NumberOfPrimaryKeyFields equals the
                // number of column rows flagged by AssignConstraintsToColumns.
                if (table.Fields[i].IsPrimaryKeyPart)
                    table.NumberOfPrimaryKeyFields++;
            }
        }

        private static TableField CreateTableFieldFromFieldDataRow(Table table, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate,
            DataRow col, int indexInParentTable)
        {
            string columnName = col["COLUMN_NAME"].ToString();
            string dataType = col["DATA_TYPE"].ToString();
            // NULL precision or scale, as for non-numeric columns, becomes 0.
            int numericPrecision = col["NUMERIC_PRECISION"] == DBNull.Value ? 0 : Convert.ToInt32(col["NUMERIC_PRECISION"]);
            int numericScale = col["NUMERIC_SCALE"] == DBNull.Value ? 0 : Convert.ToInt32(col["NUMERIC_SCALE"]);
            // IS_NULLABLE holds "YES" or "NO", and is compared without regard to case.
            bool isNullable = col["IS_NULLABLE"].ToString().ToLower(CultureInfo.InvariantCulture) == "yes";

            int length;
            // Character types report their length here, with -1 for max types. Other types fall
            // back to COL_LENGTH in bytes, for example 4 for an int column.
            if (col["CHARACTER_MAXIMUM_LENGTH"] != DBNull.Value)
                length = Convert.ToInt32(col["CHARACTER_MAXIMUM_LENGTH"]);
            else
                length = Convert.ToInt32(col["ColumnLength"]);

            bool isIdentity = Convert.ToInt32(col["IsIdentity"]) == 1;
            string defaultValue = col["COLUMN_DEFAULT"].ToString();
            bool isPrimaryKeyPart = Convert.ToInt32(col["IsPrimaryKey"]) == 1;
            // Starts as false even when the column row carries an IsForeignKey flag. CreateFKs
            // sets it only for columns in relations whose parent table is also generated.
            bool isForeignKeyPart = false;
            bool hasUniqueConstraint = Convert.ToInt32(col["HasUniqueConstraint"]) == 1;
            bool isComputed = Convert.ToInt32(col["IsComputed"]) == 1;
            // Timestamp and rowversion columns are passed on in the same flag as computed columns.
            bool isRowVersion = dataType == "timestamp" || dataType == "rowversion";
            bool isComputedOrRowVersion = isComputed || isRowVersion;

            TableField field = new TableField(table, columnName, classItemTemplate, dataType, typeTemplate, numericPrecision, numericScale, isNullable,
                indexInParentTable, isIdentity, defaultValue, length, isPrimaryKeyPart, isForeignKeyPart, hasUniqueConstraint, isComputedOrRowVersion, null);
            return field;
        }

        /// <summary>
        /// Relation rows arrive one per column pair. Rows sharing a constraint name are gathered
        /// into one ForeignKey, whose child and parent column lists grow in the order the rows come
        /// back.
        /// </summary>
        private static void CreateFKs(Table childTable, ICollection<string> allGeneratedTableNames, DataTable parentData)
        {
            foreach (DataRow rw in parentData.Rows)
            {
                string constraintName = (string)rw["CONSTRAINT_NAME"];
                string parentTableName = (string)rw["PARENT_TABLE"];

                // Only relations to tables that are also generated are rendered.
                if (allGeneratedTableNames.Contains(parentTableName))
                {
                    // A constraint seen for the first time is not yet in the collection, which the
                    // null check relies on before adding it.
                    ForeignKey fk = childTable.ForeignKeys[constraintName];
                    if (fk == null)
                        fk = childTable.ForeignKeys.Add(new ForeignKey(childTable, parentTableName, constraintName));

                    string childColumn = (string)rw["CHILD_COLUMN"];
                    fk.ChildColumns.Add(childColumn);
                    fk.ParentColumns.Add((string)rw["PARENT_COLUMN"]);

                    // Marks only the first field with the child column's name; a column excluded
                    // by the regex has no field and is not marked.
                    foreach (TableField field in childTable.Fields)
                    {
                        if (field.ColumnName == childColumn)
                        {
                            field.IsForeignKeyPart = true;
                            break;
                        }
                    }
                }
            }
        }

        private void RemoveExcludedFieldsData(string tableName, string fieldColumn, DataTable fieldData)
        {
            if (excludedColumnsCriteria == null)
                return;

            // Positions are collected first, because removing rows during the scan would shift the
            // rows not yet checked.
            ArrayList indexesToRemove = new ArrayList();
            for (int i = 0; i < fieldData.Rows.Count; i++)
            {
                string fullColumnName = tableName + "." + fieldData.Rows[i][fieldColumn].ToString();
                bool isExcluded = excludedColumnsCriteria.IsMatch(fullColumnName);
                if (isExcluded)
                    indexesToRemove.Add(i);
            }

            // Remove from the end so that the remaining indexes stay valid.
            for (int i = indexesToRemove.Count - 1; i >= 0; i--)
                fieldData.Rows.RemoveAt((int)indexesToRemove[i]);
        }

        private static void EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(string tableName, DataTable constraintData)
        {
            // One set per constraint type, so a column may be in both a primary key and a unique
            // constraint. The same column in two unique constraints throws, naming the table,
            // column and type.
            Hashtable primaryKeyColumns = new Hashtable();
            Hashtable foreignKeyColumns = new Hashtable();
            Hashtable uniqueColumns = new Hashtable();

            foreach (DataRow rw in constraintData.Rows)
            {
                string constraintType = Convert.ToString(rw[ConstraintCols.CONSTRAINT_TYPE]);
                Hashtable columnsWithConstraint = null;
                if (constraintType == ConstraintTypes.PrimaryKey)
                    columnsWithConstraint = primaryKeyColumns;
                else if (constraintType == ConstraintTypes.ForeignKey)
                    columnsWithConstraint = foreignKeyColumns;
                else if (constraintType == ConstraintTypes.UniqueConstraint)
                    columnsWithConstraint = uniqueColumns;

                // Other constraint types, such as CHECK, are not tracked here.
                if (columnsWithConstraint != null)
                {
                    string columnName = Convert.ToString(rw[ConstraintCols.COLUMN_NAME]);
                    if (columnsWithConstraint.ContainsKey(columnName))
                        throw new InvalidOperationException("Found multiple constraints of the same type (" + constraintType + ") for column: " + tableName + "." + columnName + ". Remove one of the constraints and retry.");

                    columnsWithConstraint.Add(columnName, constraintType);
                }
            }
        }

        private static void AssignConstraintsToColumns(DataTable fieldData, DataTable constraintData)
        {
            foreach (DataRow constraint in constraintData.Rows)
            {
                string columnName = Convert.ToString(constraint[ConstraintCols.COLUMN_NAME]);
                // Single quotes are doubled for the DataTable filter syntax, so O'Brien is
                // searched as 'O''Brien'. A constraint on a column removed by the exclusion regex
                // finds no row and is skipped.
                DataRow[] matchingFields = fieldData.Select("COLUMN_NAME = '" + columnName.Replace("'", "''") + "'");
                if (matchingFields.Length == 1)
                {
                    string constraintType = Convert.ToString(constraint[ConstraintCols.CONSTRAINT_TYPE]);
                    if (constraintType == ConstraintTypes.PrimaryKey)
                        matchingFields[0]["IsPrimaryKey"] = 1;
                    else if (constraintType == ConstraintTypes.ForeignKey)
                        matchingFields[0]["IsForeignKey"] = 1;
                    else if (constraintType == ConstraintTypes.UniqueConstraint)
                        matchingFields[0]["HasUniqueConstraint"] = 1;
                }
            }
        }

        ///<summary>
        ///Gets or sets the table schema property.
        ///</summary>
        ///<value>The table schema property.</value>
        public string Schema
        {
            // Queries here are fixed to the dbo schema, and the setter discards the value it is
            // given.
            get { return "dbo"; }
            set {}
        }

        /// <summary>
        /// Fetches metadata for stored procedures from the source.
        /// </summary>
        public IList<SqlObjectHeader> FetchStoredProcedures(string[] excludedPrefixes)
        {
            string selSprocsCmd;
            IList<SqlObjectHeader> resultList;


            // Every row gets the constant ObjectType 2, read through the same SqlObjectType cast
            // as tables and views.
            selSprocsCmd = "SELECT name as ObjectName, 2 as ObjectType FROM dbo.SysObjects WHERE xtype = 'P' AND Category = 0 ";

            List<SqlParameter> prefixParameters = new List<SqlParameter>();
            // Each prefix gets its own numbered parameter. With prefixes "usp" and "dt", the query
            // adds NOT LIKE @excludedPrefix0 + '%' and NOT LIKE @excludedPrefix1 + '%'; a null
            // prefix is sent as an empty string.
            foreach (string prefix in excludedPrefixes)
            {
                string paramName = "@excludedPrefix" + prefixParameters.Count;
                selSprocsCmd += "AND name NOT LIKE " + paramName + " + '%' ";
                prefixParameters.Add(new SqlParameter(paramName, prefix ?? ""));
            }
            selSprocsCmd += " ORDER BY Name";

            using (DataTable sprocView = new DataTable())
            using (SqlDataAdapter sprocAdapter = new SqlDataAdapter(selSprocsCmd, conn))
            {
                sprocAdapter.SelectCommand.Parameters.AddRange(prefixParameters.ToArray());
                sprocAdapter.Fill(sprocView);
                List<SqlObjectHeader> list = new List<SqlObjectHeader>();
                foreach (DataRow rw in sprocView.Rows)
                {
                    list.Add(new SqlObjectHeader((string)rw["ObjectName"], (SqlObjectType)rw["ObjectType"]));
                }
                resultList = list;

                return resultList;
            }
        }

        /// <summary>
        /// Fetches metadata for a specific stored procedures from the source.
        /// </summary>
        public StoredProcedure FetchStoredProcedureMetaData(string procedureName)
        {
            // Rows come back in parameter order, so the array index built below matches
            // ORDINAL_POSITION order.
            string cmdText = "SELECT SPECIFIC_NAME, ORDINAL_POSITION, PARAMETER_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, " +
                "NUMERIC_PRECISION, NUMERIC_SCALE, PARAMETER_MODE " +
                " FROM INFORMATION_SCHEMA.PARAMETERS " +
                " WHERE SPECIFIC_NAME = @procedureName " +
                " ORDER BY SPECIFIC_NAME, ORDINAL_POSITION ";
            // The adapter is disposed in the finally block below, after both success and failure.
            SqlDataAdapter sproc = new SqlDataAdapter(
                new SqlCommand(cmdText, conn)
                {
                    Parameters = 
                    {
                        new SqlParameter("@procedureName", procedureName)
                    }
                }
            );

            using (DataTable spParams = new DataTable())
            {
                StoredProcedure sp = new StoredProcedure();
                sp.ProcedureName = procedureName;
                try
                {
                    sproc.Fill(spParams);
                    sp.Parameters = new IStoredProcedureParameter[spParams.Rows.Count];
                    for (int i = 0; i < spParams.Rows.Count; i++)
                    {
                        DataRow rw = spParams.Rows[i];
                        string name = rw["PARAMETER_NAME"].ToString();
                        // Every "@" is removed, so "@CustomerId" is stored as "CustomerId".
                        name = name.Replace("@", "");
                        int position = Convert.ToInt32(rw["ORDINAL_POSITION"]);
                        string dataType = rw["DATA_TYPE"].ToString().ToLower();
                        int maxLength = rw["CHARACTER_MAXIMUM_LENGTH"] == DBNull.Value ? 0 : Convert.ToInt32(rw["CHARACTER_MAXIMUM_LENGTH"]);
                        // A reported length of -1 marks a max type and is replaced with
                        // 1073741823; NULL lengths, as for numeric parameters, stay 0.
                        bool isMaxLengthType = maxLength < 0;
                        if (isMaxLengthType)
                            maxLength = 1073741823;
                        int numericPrecision = rw["NUMERIC_PRECISION"] == DBNull.Value ? 0 : Convert.ToInt32(rw["NUMERIC_PRECISION"]);
                        int numericScale = rw["NUMERIC_SCALE"] == DBNull.Value ? 0 : Convert.ToInt32(rw["NUMERIC_SCALE"]);
                        // Upper-casing the mode before comparing maps IN, INOUT and OUT to the
                        // matching ParameterDirection; any other value throws.
                        string direction = rw["PARAMETER_MODE"].ToString().ToUpper();
                        ParameterDirection dir;
                        if (direction == "IN")
                            dir = ParameterDirection.Input;
                        else if (direction == "INOUT")
                            dir = ParameterDirection.InputOutput;
                        else if (direction == "OUT")
                            dir = ParameterDirection.Output;
                        else
                            throw new Exception("SqlServer.FetchStoredProcedureMetaData: Unsupported PARAMETER_MODE '\"" + direction + ".");

                        sp.Parameters[i] = new SqlServerStoredProcedureParameter(name, position, dataType,
                            maxLength, numericPrecision, numericScale, dir);
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, including an unsupported mode, is rethrown with the procedure
                    // name, and the first error is kept as the inner exception.
                    throw new Exception("SqlServer.FetchStoredProcedureMetaData: Cannot fetch metadata for stored procedure " + procedureName + ".", ex);
                }
                finally
                {
                    sproc.Dispose();
                }

                return sp;
            }
        }

        /// <summary>
        /// Constraint type strings compared with the CONSTRAINT_TYPE values returned by the
        /// constraint query.
        /// </summary>
        private class ConstraintTypes
        {
            public const string PrimaryKey = "PRIMARY KEY";
            public const string ForeignKey = "FOREIGN KEY";
            public const string UniqueConstraint = "UNIQUE";
        }

        /// <summary>
        /// Result column names shared by the constraint query text and the code that reads its
        /// rows, so both stay in step.
        /// </summary>
        private class ConstraintCols
        {
            public const string COLUMN_NAME = "COLUMN_NAME";
            public const string CONSTRAINT_TYPE = "CONSTRAINT_TYPE";
        }
    }
}
