/*
 * Reads table, column, constraint and foreign-key metadata from a SQL Server Compact database
 * through INFORMATION_SCHEMA queries and turns it into Table objects for code generation. A single
 * SqlCeConnection is created in the constructor and serves every query; an open flag makes
 * repeated OpenConnection and CloseConnection calls no-ops. FetchTableMetadata runs a fixed
 * sequence: column query, constraint query, duplicate-constraint check, merging constraint flags
 * into the column rows, parent-relation query, field creation, then foreign-key creation. An
 * optional regex drops columns and foreign-key child columns whose "table.column" name matches it.
 * Stored procedures are not supported: listing them yields an empty list and fetching one throws.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections;


using  System.Globalization;
using System.Text.RegularExpressions;


using RentaRel.Core;



namespace RentaRel.Generator.SqlServerCe
{
    internal sealed class SqlServerCeMetadataSource : IMetadataSource
    {
        #region Constructors

        /// <summary>
        /// Initialises new MetadataSource instance using the supplied connection string. 
        /// </summary>
        public SqlServerCeMetadataSource(DbmsType dbms, string connectionString)
        {
            DBMS = dbms;
            this.connectionString = connectionString;
            // The connection is only constructed here, not opened.
            conn = new SqlCeConnection(connectionString);
        }

        #endregion

        #region IMetadataSource Members

        public void OpenConnection()
        {
            // The flag reflects only calls made through this class, not the connection's own
            // State, so a second call does nothing.
            if (!isOpen)
            {
                conn.Open();
                isOpen=true;
            }
        }

	    public void CloseConnection()
	    {
            // Closing is skipped unless OpenConnection set the flag, so calling this twice or
            // before opening does nothing.
            if (isOpen)
            {
                conn.Close();
                isOpen=false;
            }
	    }

		
		/// <summary>
		/// Assigned once in the constructor; the private setter keeps it fixed afterwards.
		/// </summary>
		public DbmsType DBMS
		{
			get;
		    private set;
		}

	    public bool IsOpen
        {
            get
            {
                return isOpen;
            }
        }

        public string ConnectionString
        {
            get
            {
                return connectionString;
            }
        }

        public string Catalog
        {
            get
            {
                // Taken straight from the connection, so it reflects whatever the connection
                // string names.
                return conn.Database;
            }
        }

        public string Server
        {
            get
            {
                return conn.DataSource;
            }
        }

        public Regex ExcludedColumnsCriteria
        {
            get
            {
                return excludedColumnsCriteria;
            }
            set
            {
                excludedColumnsCriteria = value;
            }
        }

        /// <summary>
        /// The setter discards any value, so the getter returns null regardless of what callers
        /// assign.
        /// </summary>
        public string Schema
        {
            get
            {
                return null;
            }
            set {}
        }


        public IList<SqlObjectHeader> FetchTablesAndViews()
	    {
            // Every row gets the constant 0 as ObjectType, because the query reads only
            // INFORMATION_SCHEMA.TABLES; the value is cast to SqlObjectType below.
            string selectTablesAndViews="SELECT TABLE_NAME as ObjectName, 0 AS ObjectType FROM INFORMATION_SCHEMA.TABLES ORDER BY TABLE_NAME ASC";
        
            DataTable tablesSqlServerWasAbleToGive = new DataTable();
            using (SqlCeDataAdapter adapter = new SqlCeDataAdapter(selectTablesAndViews, conn))
            {
                adapter.Fill(tablesSqlServerWasAbleToGive);
                List<SqlObjectHeader> results = new List<SqlObjectHeader>();

                foreach (DataRow row in tablesSqlServerWasAbleToGive.Rows)
                {
                    results.Add(new SqlObjectHeader((string)row["ObjectName"], (SqlObjectType)row["ObjectType"]));
                }
                return results;
            }
	    }


        private static string CreateSelectColInfoWithoutConstraints(string tableName)
        {
            
            string queryPart2 = @"SELECT INFORMATION_SCHEMA.COLUMNS.*, 0 AS IsComputed, CHARACTER_MAXIMUM_LENGTH AS ColumnLength, AUTOINC_INCREMENT AS IsIdentity, 0 AS IsRowGuidColumn, 0 AS IsPrimaryKey, 0 AS IsForeignKey, 0 AS HasUniqueConstraint FROM INFORMATION_SCHEMA.COLUMNS " + 
                                  @"WHERE TABLE_NAME = @tableName ORDER BY INFORMATION_SCHEMA.COLUMNS.ORDINAL_POSITION ";

            return queryPart2;
        }


        private static string CreateSelectTableConstraints(string tableName)
        {
            string constraintInfoSQL = "SELECT INFORMATION_SCHEMA.KEY_COLUMN_USAGE.COLUMN_NAME, CONSTRAINT_TYPE "+
                                        "FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE INNER JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS ON "+
                                        " \tINFORMATION_SCHEMA.TABLE_CONSTRAINTS.CONSTRAINT_NAME = INFORMATION_SCHEMA.KEY_COLUMN_USAGE.CONSTRAINT_NAME " +
                                        " AND INFORMATION_SCHEMA.TABLE_CONSTRAINTS.TABLE_NAME = INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_NAME "+
                                        "WHERE "+
                                        " \tINFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_NAME=@tableName  ";

            return constraintInfoSQL;
        }


        /// <summary>
        /// Produces one row per child-to-parent column pair of every foreign key on the table. It
        /// follows the referential constraint to the parent's unique or primary constraint and its
        /// key columns. Matching ORDINAL_POSITION pairs the nth child column with the nth parent
        /// column, so a key (A,B) referencing (X,Y) yields rows A-X and B-Y instead of all four
        /// combinations.
        /// </summary>
        private static string CreateSelectParents(string tableName)
        {
            string parentsSQL="";

            parentsSQL+=" SELECT foreignKeys.CONSTRAINT_NAME, foreignKeys.COLUMN_NAME AS CHILD_COLUMN, parents.TABLE_NAME AS PARENT_TABLE, primaryKeys.COLUMN_NAME AS PARENT_COLUMN";
            parentsSQL+=" FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE as foreignKeys";
            parentsSQL+=" INNER JOIN INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS as relations ON";
            parentsSQL+=" \tforeignKeys.CONSTRAINT_NAME = relations.CONSTRAINT_NAME";
            parentsSQL+=" INNER JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS as parents ON";
            parentsSQL+=" \trelations.UNIQUE_CONSTRAINT_NAME = parents.CONSTRAINT_NAME";
            parentsSQL+=" INNER JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS primaryKeys ON";
            parentsSQL+=" \tprimaryKeys.CONSTRAINT_NAME = parents.CONSTRAINT_NAME";
            parentsSQL+=" WHERE ";
            parentsSQL+="\t    foreignKeys.TABLE_NAME = @tableName";
            parentsSQL+="\t\tAND foreignKeys.ORDINAL_POSITION = primaryKeys.ORDINAL_POSITION";

            return parentsSQL;
        }


        public Table FetchTableMetadata(string tableName, ICollection<string> allGeneratedTableNames, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate)
        {
           
            // get the columns and constraints and structure them correctly
            DataTable columnInfoData = this.FetchColumnData(tableName);
            DataTable constraintData = this.FetchConstraintData(tableName);
            // Runs before anything is built, so a duplicate constraint aborts the whole table with
            // an exception.
            EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(tableName, constraintData);
            // Must run before CreateFields, because fields read the IsPrimaryKey and
            // HasUniqueConstraint values this step writes into the column rows.
            AssignConstraintsToColumns(columnInfoData, constraintData);

            // get the embedded fks
            DataTable parentDataTable = this.FetchParentRelations(tableName);

            // create a table with fields populated
            Table table = new Table(tableName);
            // Fields must exist before the foreign keys are created, because CreateFKs marks
            // existing fields as foreign-key parts.
            CreateFields(classItemTemplate, typeTemplate, table, columnInfoData);

            // create fks and assign to table
            CreateFKs(table, allGeneratedTableNames, parentDataTable);

            // return the result
            return table;
        }


        private DataTable FetchColumnData(string tableName)
        {
            string commandSql = CreateSelectColInfoWithoutConstraints(tableName);
            using (SqlCeDataAdapter dataAdapterColumnInfo = new SqlCeDataAdapter())
            {
                SqlCeCommand colInfoCommand = new SqlCeCommand(commandSql, conn);
                // The table name is bound as an NVarChar input parameter of size 250; the last
                // argument supplies its value.
                colInfoCommand.Parameters.Add(new SqlCeParameter("@tableName", SqlDbType.NVarChar, 250,
                                                                 ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, tableName));

                dataAdapterColumnInfo.SelectCommand = colInfoCommand;

                DataTable columnInfoData = new DataTable();
                dataAdapterColumnInfo.Fill(columnInfoData);
                // Excluded columns never become fields. Their constraint rows stay in the
                // constraint data, but AssignConstraintsToColumns finds no matching column row and
                // skips them.
                RemoveExcludedFieldsData(tableName, "COLUMN_NAME", columnInfoData);
                return columnInfoData;
            }
        }

        private DataTable FetchConstraintData(string tableName)
        {
            string commandSql = CreateSelectTableConstraints(tableName);
            using (SqlCeDataAdapter dataAdapter = new SqlCeDataAdapter())
            {
                SqlCeCommand command = new SqlCeCommand(commandSql, conn);
                command.Parameters.Add(new SqlCeParameter("@tableName", SqlDbType.NVarChar, 250,
                                                          ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, tableName));

                dataAdapter.SelectCommand = command;

                DataTable constraintData = new DataTable();
                // No exclusion filter is applied here, so the duplicate check still sees
                // constraints on excluded columns.
                dataAdapter.Fill(constraintData);
                return constraintData;
            }
        }

        private DataTable FetchParentRelations(string tableName)
        {
            string commandSql = CreateSelectParents(tableName);

            using (SqlCeDataAdapter dataAdapter = new SqlCeDataAdapter())
            {
                SqlCeCommand parentsCommand = new SqlCeCommand(commandSql, conn);
                parentsCommand.Parameters.Add(new SqlCeParameter("@tableName", SqlDbType.NVarChar, 250,
                                                                 ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, tableName));

                DataTable parentDataTable = new DataTable();
                dataAdapter.SelectCommand = parentsCommand;
                dataAdapter.Fill(parentDataTable);
                // Filtering by child column drops only the excluded pairs, so a composite foreign
                // key can end up holding just its remaining columns.
                RemoveExcludedFieldsData(tableName, "CHILD_COLUMN", parentDataTable);
                return parentDataTable;
            }
        }

        private static void CreateFields(IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, Table table, DataTable fieldsData)
        {
            // The array is sized after exclusion, and each row's position becomes the field's
            // index in the table.
            table.Fields = new TableField[fieldsData.Rows.Count];
            for (int i = 0; i < table.Fields.Length; i++)
            {
                DataRow row = fieldsData.Rows[i];
                table.Fields[i] = CreateTableFieldFromFieldDataRow(table, classItemTemplate, typeTemplate, row, i);
                if (table.Fields[i].IsPrimaryKeyPart)
                {
                    // Incremented once for each field flagged as a primary-key part.
                    table.NumberOfPrimaryKeyFields++;
                }
            }
        }

        private static TableField CreateTableFieldFromFieldDataRow(Table table, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, DataRow col, int indexInParentTable)
        {
            string columnName = col["COLUMN_NAME"].ToString();
            string sqlDataType = col["DATA_TYPE"].ToString();
            // Precision and scale fall back to 0 when the column reports no numeric metadata.
            int precision = col["NUMERIC_PRECISION"] != DBNull.Value ? Convert.ToInt32(col["NUMERIC_PRECISION"]) : 0;
            int scale = col["NUMERIC_SCALE"] != DBNull.Value ? Convert.ToInt32(col["NUMERIC_SCALE"]) : 0;
            // The comparison ignores case; any value other than "yes", including an empty one,
            // means not nullable.
            bool isNullable = col["IS_NULLABLE"].ToString().ToLower(CultureInfo.InvariantCulture) == "yes";
            // Length is taken from CHARACTER_MAXIMUM_LENGTH, then from its ColumnLength alias, and
            // is otherwise 0. Since both come from the same source column, a non-character column
            // ends up at 0.
            int length = col["CHARACTER_MAXIMUM_LENGTH"] != DBNull.Value ? Convert.ToInt32(col["CHARACTER_MAXIMUM_LENGTH"]) : col["ColumnLength"] != DBNull.Value ? Convert.ToInt32(col["ColumnLength"]) : 0;
            
            // IsIdentity holds AUTOINC_INCREMENT: an increment of 1 or more marks an identity
            // column, while null, 0 or a negative value does not.
            bool isIdentity = col["IsIdentity"] != DBNull.Value && Convert.ToInt32(col["IsIdentity"]) >= 1;
            string defaultDef = col["COLUMN_DEFAULT"].ToString();

            // These read either the 0 placeholder from the query or the 1 written by
            // AssignConstraintsToColumns.
            bool hasPrimaryKey = Convert.ToInt32(col["IsPrimaryKey"]) == 1;
            // Foreign-key membership is set afterwards by CreateFKs through IsForeignKeyPart.
            bool hasForeignKey = false;
            bool hasUniqueConstraint = Convert.ToInt32(col["HasUniqueConstraint"]) == 1;
            bool isCaclulated = Convert.ToInt32(col["IsComputed"]) == 1;
            // The match is case-sensitive against the lowercase names and is passed to the
            // constructor combined with the computed flag in one argument.
            bool hasTimestampLikeProduciblePropertyValue = sqlDataType=="timestamp" || sqlDataType=="rowversion";

            TableField field = new TableField(table, columnName, classItemTemplate, sqlDataType, typeTemplate, 
                                              precision, scale, isNullable, indexInParentTable,isIdentity,defaultDef, length,
                                              hasPrimaryKey, 
                                              hasForeignKey, 
                                              hasUniqueConstraint, 
                                              isCaclulated || hasTimestampLikeProduciblePropertyValue,
                                              null);
		    
            return field;
        }

        private static void CreateFKs(Table childTable, ICollection<string> allGeneratedTableNames, DataTable parentData)
        {
            // Each row is one column pair; rows that share a constraint name accumulate into the
            // same ForeignKey.
            foreach (DataRow singleRow in parentData.Rows)
            {
                string foreignKeyName = (string)singleRow["CONSTRAINT_NAME"];
                string parentTableName = (string)singleRow["PARENT_TABLE"];
                // Foreign keys pointing at tables outside the generated set are skipped entirely.
                if (allGeneratedTableNames.Contains(parentTableName))
                {
                    // A null result means this constraint hasn't been seen yet; Add returns the
                    // key it stored, which then gets the columns.
                    ForeignKey fk = childTable.ForeignKeys[foreignKeyName];
                    if (fk == null)
                    {
                        fk = childTable.ForeignKeys.Add(new ForeignKey(childTable, parentTableName, foreignKeyName));
                    }
                    string childColumn = (string)singleRow["CHILD_COLUMN"];
                    // Child and parent columns are appended together, so index n in both lists
                    // forms one pair.
                    fk.ChildColumns.Add(childColumn);
                    fk.ParentColumns.Add((string)singleRow["PARENT_COLUMN"]);
                    // The search matches names exactly and marks only the first field found; a
                    // child column with no field is left unmarked.
                    foreach(TableField field in childTable.Fields)
                    {
                        if(field.ColumnName==childColumn)
                        {
                            field.IsForeignKeyPart=true;
                            break;
                        }
                    }
                }
            }
        }

        private void RemoveExcludedFieldsData(string tableName, string fieldColumn, DataTable fieldData)
        {
           // With no regex set, nothing is filtered.
           if (excludedColumnsCriteria == null)
            {
                return;
            }

            ArrayList removedRows = new ArrayList();
            for (int idx = 0; idx < fieldData.Rows.Count; idx++)
            {
                // The pattern is matched against the qualified name, e.g. "Orders.RowVersion" for
                // column RowVersion of table Orders.
                string fullColumnName = tableName + '.' + fieldData.Rows[idx][fieldColumn].ToString();
                bool removeThisRow = excludedColumnsCriteria.IsMatch(fullColumnName);
                if (removeThisRow == true)
                {
                    removedRows.Add(idx);
                }
            }

            // Rows are removed from the highest index down so earlier indices stay valid. For
            // example, removing rows 1 and 3 front-to-back would shift row 3 to 2 after the first
            // removal.
            for (int rmvIdx = removedRows.Count - 1; rmvIdx >= 0; rmvIdx--)
            {
                fieldData.Rows.RemoveAt((int)removedRows[rmvIdx]);
            }
        }

        /// <summary>
        /// These strings must equal the CONSTRAINT_TYPE values exactly; any other type is ignored
        /// by both constraint methods.
        /// </summary>
        private class ConstraintTypes
        {
            public const string PrimaryKey="PRIMARY KEY";
            public const string ForeignKey="FOREIGN KEY";
            public const string UniqueConstraint="UNIQUE";
        }

        private class ConstraintCols
        {
            public const string COLUMN_NAME="COLUMN_NAME";
            public const string CONSTRAINT_TYPE="CONSTRAINT_TYPE";
        }


        /// <summary>
        /// Each constraint type keeps its own set of column names. A column listed twice under the
        /// same type, such as two UNIQUE constraints on one column, raises
        /// InvalidOperationException. A primary key and a unique constraint on the same column are
        /// allowed.
        /// </summary>
        private  static void EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(String tableName, DataTable constraintData)
        {
            Hashtable primaryKeys=new Hashtable();
            Hashtable foreignKeys=new Hashtable();
            Hashtable uniqueConstraints=new Hashtable();
            foreach(DataRow row in constraintData.Rows)
            {
                string constraintType=Convert.ToString(row[ConstraintCols.CONSTRAINT_TYPE]);
                Hashtable constraintTypeHash=null;
                if(constraintType==ConstraintTypes.PrimaryKey)
                {
                    constraintTypeHash=primaryKeys;
                }else if(constraintType==ConstraintTypes.ForeignKey)
                {
                    constraintTypeHash=foreignKeys;
                }else if(constraintType==ConstraintTypes.UniqueConstraint)
                {
                    constraintTypeHash=uniqueConstraints;
                }
                if(constraintTypeHash!=null)
                {
                    string colName=Convert.ToString(row[ConstraintCols.COLUMN_NAME]);
                    if(constraintTypeHash.ContainsKey(colName))
                    {
                        throw new InvalidOperationException("Found multiple constraints of the same type ("+constraintType+") for column: "+tableName+"."+colName+". Remove one of the constraints and retry.");
                    }else
                    {
                        constraintTypeHash.Add(colName,constraintType);
                    }
                }
            }
        }

        /// <summary>
        /// Each constraint row sets the matching 0 placeholder in its column row to 1. Constraint
        /// rows whose column was excluded, or that match no single column row, change nothing.
        /// </summary>
        private  static void AssignConstraintsToColumns(DataTable fieldData, DataTable constraintData)
        {
             
            foreach(DataRow row in constraintData.Rows)
            {
                string colName=Convert.ToString(row[ConstraintCols.COLUMN_NAME]);
                // Single quotes are doubled for the DataTable filter syntax, so a column named
                // O'Brien becomes the literal 'O''Brien'.
                DataRow[] infoRows=fieldData.Select("COLUMN_NAME = '"+colName.Replace("'", "''")+"'");
                if(infoRows.Length==1)
                {
                    string constraintType=Convert.ToString(row[ConstraintCols.CONSTRAINT_TYPE]);
                    if(constraintType==ConstraintTypes.PrimaryKey)
                    {
                        infoRows[0]["IsPrimaryKey"]=1;
                    }else if(constraintType==ConstraintTypes.ForeignKey)
                    {
                        infoRows[0]["IsForeignKey"]=1;
                    }else if(constraintType==ConstraintTypes.UniqueConstraint)
                    {
                        infoRows[0]["HasUniqueConstraint"]=1;
                    }
                }
            }
        }

        public IList<SqlObjectHeader> FetchStoredProcedures(string[] excludedPrefixes)
        {
            // Always empty, whatever prefixes are passed, because SQL Server CE has no stored
            // procedures to list.
            return new List<SqlObjectHeader>();
        }

        public StoredProcedure FetchStoredProcedureMetaData(string procedureName)
        {
            throw new NotSupportedException("Stored procedures are not supported by SQL Server CE.");
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Tracks only opens and closes made through this class.
        /// </summary>
        private bool isOpen=false;
        private string connectionString;
        private SqlCeConnection conn;
        
        /// <summary>
        /// Stays null unless a caller sets it, which disables column exclusion.
        /// </summary>
        private Regex excludedColumnsCriteria = null;
        #endregion

    }
}
