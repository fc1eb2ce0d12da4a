/*
 * Reads table, view, column, constraint and foreign-key metadata from MySQL's INFORMATION_SCHEMA
 * and turns it into Table, TableField and ForeignKey objects. Every query is parameterised and
 * runs through DbUtil with a connection provider built from DBMS and the connection string. Every
 * query is scoped by Catalog, the connection's database; when that is empty, the system schemas
 * are excluded instead. FetchTableMetadata fixes the call order. It loads column rows with
 * placeholder flag columns, loads key constraints, rejects duplicate constraints, writes the
 * constraint flags into the column rows, loads parent relations, builds the fields, and finally
 * builds the foreign keys that mark those fields. An optional regex, matched against
 * "table.column", drops column and relation rows before any objects are built.
 */
namespace RentaRel.Generator.MySql
{
	#region Using directives

	using System;
	using System.Data;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data.SqlTypes;
	using System.Text.RegularExpressions;
	using System.Text;
	using RentaRel.Core;
	using global::MySql.Data.MySqlClient;

	#endregion

	/// <summary>
	/// Reads table, view, column and relation metadata from a MySQL database.
	/// </summary>
	internal sealed class MySqlMetadataSource : IMetadataSource
	{
		#region Internal opject model
		
		/// <summary>
		/// Varijable
		/// </summary>
		private bool isOpen = false;
		/// <summary>
		/// Kept so the ConnectionString property can return it and GetConnectionProvider can build
		/// providers from it.
		/// </summary>
		private string connectionString;
		private MySqlConnection conn;
		/// <summary>
		/// While this is null, RemoveExcludedFieldsData keeps every row.
		/// </summary>
		Regex excludedColumnsCriteria = null;
		/// <summary>
		/// Svojstva
		/// </summary>
		public RentaRel.Core.DbmsType DBMS
		{
			get;
			private set;
		}

		public bool IsOpen
		{
			get { return this.isOpen; }
		}

		/// <summary>
		/// Kod
		/// </summary>
		public MySqlMetadataSource(
			RentaRel.Core.DbmsType dbms, string connectionString)
		{
			this.DBMS = dbms;
			this.connectionString = connectionString;
			// The connection is only created here. OpenConnection opens it later, and Catalog and
			// Server read their values from it.
			this.conn = new MySqlConnection(connectionString);
		}

		public void OpenConnection()
		{
			// The isOpen guard makes a repeated call a no-op. The flag only tracks calls made
			// through OpenConnection and CloseConnection.
			if (! isOpen)
			{
				conn.Open();
				isOpen = true;
			}
		}

		public void CloseConnection()
		{
			if (isOpen)
			{
				this.conn.Close();
				isOpen = false;
			}
		}

		#endregion

		#region IMetadataSource Members

		public string ConnectionString
		{
			get { return connectionString; }
		}

		public string Catalog
		{
			// In MySQL a database is a schema, so this name is what the queries compare with
			// TABLE_SCHEMA. It is empty when the connection string names no database.
			get { return this.conn.Database; }
		}

		public string Server
		{
			get { return this.conn.DataSource; }
		}

		public Regex ExcludedColumnsCriteria
		{
			get
			{
				return this.excludedColumnsCriteria;
			}
			set
			{
				this.excludedColumnsCriteria = value;
			}
		}

		public string Schema
		{
			get; set;
		}

		private IConnectionProvider GetConnectionProvider()
		{
			// A new provider is created for each query. The metadata queries go through it, not
			// through the conn field.
			return ConnectionProviderFactory.CreateConnectionProvider(DBMS, ConnectionString);
		}

		public IList<SqlObjectHeader> FetchTablesAndViews()
		{					
			DbParameterCollection parameters = new DbParameterCollection();
			StringBuilder sb = new StringBuilder();
			// ObjectType is cast straight to SqlObjectType, so the enum must keep table as 0 and
			// view as 1; any other TABLE_TYPE is left out by the query.
			sb.AppendLine("SELECT TABLE_NAME as ObjectName, CASE TABLE_TYPE WHEN 'BASE TABLE' THEN 0 WHEN 'VIEW' THEN 1 END AS ObjectType ");
			sb.AppendLine("FROM INFORMATION_SCHEMA.TABLES ");
			if (!string.IsNullOrEmpty(this.Catalog))
			{
				sb.AppendLine("WHERE TABLE_SCHEMA = @schema ");
				parameters.Add(new DbParameter("schema", DbType.AnsiString, this.Catalog, ParameterDirection.Input));

			}
			else
            {
				// With no catalog, tables from every user schema are listed. The same table name
				// in two schemas therefore yields two headers.
				sb.AppendLine("WHERE TABLE_SCHEMA NOT IN ('information_schema', 'mysql', 'performance_schema') ");
				
			}
			sb.AppendLine("AND TABLE_TYPE IN ('BASE TABLE', 'VIEW') ");
			// 'BASE TABLE' sorts before 'VIEW', so all tables come first and then all views, each
			// group ordered by name.
			sb.AppendLine("ORDER BY TABLE_TYPE ASC, TABLE_NAME ASC ");
			DataTable queryTable = DbUtil.ExecuteQuery(this.GetConnectionProvider(), sb.ToString(), parameters,
									CommandType.Text, null);

			List<SqlObjectHeader> result = new List<SqlObjectHeader>();

			foreach (DataRow row in queryTable.Rows)
			{
				// Convert.ToInt32 accepts whichever integer type the provider returns for the CASE
				// expression. A direct (int) unbox would only work if that type were exactly
				// Int32.
				result.Add(
						new SqlObjectHeader((string)row["ObjectName"], (SqlObjectType)(Convert.ToInt32(row["ObjectType"]))));
			}

			return result;
		}

		public Table FetchTableMetadata(string tableName, ICollection<string> allGeneratedTableNames, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate)
		{
			DataTable fieldData = FetchColumnData(tableName);
			DataTable constraintData = FetchConstraintData(tableName);

			// Throws before any flags are written, so a table with, say, two UNIQUE constraints on
			// one column produces no Table at all.
			EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(tableName, constraintData);
			// This must run before CreateFields, because the IsPrimaryKey and HasUniqueConstraint
			// columns read there are 0 until this step sets them.
			AssignConstraintsToColumns(fieldData, constraintData);
			DataTable parentRelationData = FetchParentRelations(tableName);

			Table result = new Table(tableName);
			CreateFields(classItemTemplate, typeTemplate, result, fieldData);
			// This must come after CreateFields, because it sets IsForeignKeyPart on the entries
			// in result.Fields.
			CreateFKs(result, allGeneratedTableNames, parentRelationData);

			return result;
		}

		private DataTable FetchColumnData(string tableName)
		{
			DbParameterCollection parameters = new DbParameterCollection();
			StringBuilder sb = new StringBuilder();
			// The constant columns are placeholders. AssignConstraintsToColumns later writes 1
			// into IsPrimaryKey, IsForeignKey and HasUniqueConstraint, while IsComputed and
			// IsRowGuidColumn stay 0 and SequenceName stays null. ColumnLength is just a second
			// copy of CHARACTER_MAXIMUM_LENGTH.
			sb.AppendLine("SELECT INFORMATION_SCHEMA.COLUMNS.*, 0 AS IsComputed, CHARACTER_MAXIMUM_LENGTH AS ColumnLength, ");
			// Only an EXTRA value exactly equal to 'auto_increment' yields IsIdentity 1.
			sb.AppendLine("case extra when 'auto_increment' then 1 else 0 end AS IsIdentity, ");
			sb.AppendLine("0 AS IsRowGuidColumn, 0 AS IsPrimaryKey, 0 AS IsForeignKey, 0 AS HasUniqueConstraint, ");
			sb.AppendLine("null as SequenceName ");
			sb.AppendLine("FROM INFORMATION_SCHEMA.COLUMNS ");
			sb.AppendLine("WHERE INFORMATION_SCHEMA.COLUMNS.TABLE_NAME = @tableName ");
			parameters.Add(new DbParameter("tableName", DbType.AnsiString, tableName, ParameterDirection.Input));
			if (!string.IsNullOrEmpty(this.Catalog))
			{
				sb.AppendLine("AND INFORMATION_SCHEMA.COLUMNS.TABLE_SCHEMA = @schema ");
				parameters.Add(new DbParameter("schema", DbType.AnsiString, this.Catalog, ParameterDirection.Input));

			}
			else
			{
				sb.AppendLine("AND INFORMATION_SCHEMA.COLUMNS.TABLE_SCHEMA NOT IN ('information_schema', 'mysql', 'performance_schema') ");

			}
			// Rows come back in column order, and CreateFields uses each row's position as the
			// field's index in the table.
			sb.AppendLine("ORDER BY INFORMATION_SCHEMA.COLUMNS.ORDINAL_POSITION ");
			DataTable queryTable = DbUtil.ExecuteQuery(this.GetConnectionProvider(), sb.ToString(), parameters,
									CommandType.Text, null);
			// Excluded columns are removed here, so no TableField is ever created for them.
			RemoveExcludedFieldsData(tableName, "COLUMN_NAME", queryTable);
			return queryTable;
		}

		/// <summary>
		/// These match the CONSTRAINT_TYPE values of TABLE_CONSTRAINTS exactly. Any other type is
		/// ignored by the two constraint passes.
		/// </summary>
		class ConstraintTypes
		{
			public const string PrimaryKey = "PRIMARY KEY";

			public const string ForeignKey = "FOREIGN KEY";

			public const string UniqueConstraint = "UNIQUE";
		}

		class ConstraintCols
		{
			public const string COLUMN_NAME = "COLUMN_NAME";

			public const string CONSTRAINT_TYPE = "CONSTRAINT_TYPE";
		}

		private DataTable FetchConstraintData(string tableName)
		{
			DbParameterCollection parameters = new DbParameterCollection();
			StringBuilder sb = new StringBuilder();
			// Returns one row per column per key constraint. A composite primary key on (a, b)
			// therefore gives two PRIMARY KEY rows.
			sb.AppendLine("SELECT INFORMATION_SCHEMA.KEY_COLUMN_USAGE.COLUMN_NAME, CONSTRAINT_TYPE ");
			sb.AppendLine("FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE ");
			sb.AppendLine("INNER JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS ON  ");
			sb.AppendLine("	INFORMATION_SCHEMA.TABLE_CONSTRAINTS.CONSTRAINT_NAME = INFORMATION_SCHEMA.KEY_COLUMN_USAGE.CONSTRAINT_NAME ");
			// The join matches on constraint name, table name and schema, since constraint names such
			// as PRIMARY repeat from table to table.
			sb.AppendLine(" AND INFORMATION_SCHEMA.TABLE_CONSTRAINTS.TABLE_NAME = INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_NAME ");
			sb.AppendLine(" AND INFORMATION_SCHEMA.TABLE_CONSTRAINTS.TABLE_SCHEMA = INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_SCHEMA ");
			sb.AppendLine("WHERE INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_NAME = @tableName ");
			parameters.Add(new DbParameter("tableName", DbType.AnsiString, tableName, ParameterDirection.Input));

			if (!string.IsNullOrEmpty(this.Catalog))
			{
				sb.AppendLine("AND INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_SCHEMA = @schema ");
				parameters.Add(new DbParameter("schema", DbType.AnsiString, this.Catalog, ParameterDirection.Input));

			}
			else
			{
				sb.AppendLine("AND INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_SCHEMA NOT IN ('information_schema', 'mysql', 'performance_schema') ");

			}
			// These rows are not filtered by the exclusion regex. Rows for excluded columns find
			// no match in AssignConstraintsToColumns and are skipped there.
			DataTable queryTable = DbUtil.ExecuteQuery(this.GetConnectionProvider(), sb.ToString(), parameters,
									CommandType.Text, null);
			return queryTable;
		}

		private DataTable FetchParentRelations(string tableName)
		{
			DbParameterCollection parameters = new DbParameterCollection();
			StringBuilder sb = new StringBuilder();
            // Returns one row per column of each foreign key on this table. The
            // REFERENCED_TABLE_NAME filter keeps primary and unique key usages out.
            sb.AppendLine("SELECT fk.CONSTRAINT_NAME, fk.COLUMN_NAME AS CHILD_COLUMN, fk.REFERENCED_TABLE_NAME AS PARENT_TABLE, fk.REFERENCED_COLUMN_NAME AS PARENT_COLUMN ");
            sb.AppendLine("FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE as fk  ");
            sb.AppendLine("WHERE fk.REFERENCED_TABLE_NAME is not null ");
            sb.AppendLine("  AND fk.TABLE_NAME = @tableName ");
			parameters.Add(new DbParameter("tableName", DbType.AnsiString, tableName, ParameterDirection.Input));
			if (!string.IsNullOrEmpty(this.Catalog))
			{
				sb.AppendLine("  AND fk.TABLE_SCHEMA = @schema ");
				parameters.Add(new DbParameter("schema", DbType.AnsiString, this.Catalog, ParameterDirection.Input));

			}
			else
			{
				sb.AppendLine("AND fk.TABLE_SCHEMA NOT IN ('information_schema', 'mysql', 'performance_schema') ");

			}
			DataTable queryTable = DbUtil.ExecuteQuery(this.GetConnectionProvider(), sb.ToString(), parameters,
									CommandType.Text, null);
			// Filtered on the child column, so a foreign key keeps only its non-excluded column
			// pairs.
			RemoveExcludedFieldsData(tableName, "CHILD_COLUMN", queryTable);
			return queryTable;
		}

		private static void CreateFields(IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, Table table, DataTable fieldsData)
		{
			// Sized from the rows left after exclusion.
			table.Fields = new TableField[fieldsData.Rows.Count];

			for (int i = 0; i < table.Fields.Length; i++)
			{
				DataRow col = fieldsData.Rows[i];

				table.Fields[i] = CreateTableFieldFromFieldDataRow(table, classItemTemplate, typeTemplate, col, i);
				if (table.Fields[i].IsPrimaryKeyPart)
				{
					// Counts primary key columns, so a two-column composite key adds 2.
					table.NumberOfPrimaryKeyFields += 1;
				}
			}
		}

		private static TableField CreateTableFieldFromFieldDataRow(Table table, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, DataRow col,
			int indexInParentTable)
		{
			string columnName = col["COLUMN_NAME"].ToString();
			string mysqlColType = col["DATA_TYPE"].ToString();

			// NULL precision or scale, as on string and date columns, becomes 0.
			int precision = (col["NUMERIC_PRECISION"] != DBNull.Value) ? Convert.ToInt32(col["NUMERIC_PRECISION"]) : 0;
			int scale = (col["NUMERIC_SCALE"] != DBNull.Value) ? Convert.ToInt32(col["NUMERIC_SCALE"]) : 0;

			// IS_NULLABLE holds YES or NO. Lowercasing makes the comparison independent of case.
			bool isNullable = col["IS_NULLABLE"].ToString().ToLowerInvariant() == "yes";
			int fieldLength;
			// A non-null character length marks a string or binary column. LONGTEXT reports
			// 4294967295, which does not fit in an int, so it is clamped to int.MaxValue.
			bool isCharOrStringType = (col["CHARACTER_MAXIMUM_LENGTH"] != DBNull.Value);
			if (isCharOrStringType)
			{
				long lengthInChars = Convert.ToInt64(col["CHARACTER_MAXIMUM_LENGTH"]);
				if (lengthInChars > int.MaxValue)
				{
					fieldLength = int.MaxValue;
				}
				else
				{
					fieldLength = (int)lengthInChars;
				}


			}
			else
			{
				// ColumnLength is an alias of the same column, so in this branch it is also NULL
				// and fieldLength becomes 0.
				fieldLength = (col["ColumnLength"] != DBNull.Value) ? Convert.ToInt32(col["ColumnLength"]) : 0;
			}

			bool isIdentity = (col["IsIdentity"] != DBNull.Value) && Convert.ToInt32(col["IsIdentity"]) >= 1;
			// A NULL default becomes an empty string through DBNull.ToString.
			string defaultValue = col["COLUMN_DEFAULT"].ToString();

			bool isPrimaryKey = Convert.ToInt32(col["IsPrimaryKey"]) == 1;
			bool isForeignKey = false; // NOTE: foreign keys are set separately after the call to this method.
			bool hasUniqueConstraint = Convert.ToInt32(col["HasUniqueConstraint"]) == 1;

			bool isComputed = Convert.ToInt32(col["IsComputed"]) == 1;
			// DATA_TYPE is compared in lowercase. Because IsComputed is always 0 from the query,
			// timestamp columns are the ones flagged as server generated.
			bool isRowVersion = (mysqlColType == "timestamp") || (mysqlColType == "rowversion");
			bool isServerGenerated = isComputed || isRowVersion; // See TableField.IsAutoGenerated remarks for an explanation of why this flag is dynamically calculated.

			// The query always selects NULL here, so sequenceName ends up null.
			string sequenceName = col["SequenceName"] != DBNull.Value ? (string)col["SequenceName"] : null;

			TableField field = new TableField(table, columnName, classItemTemplate,
					mysqlColType, typeTemplate, precision, scale, isNullable,
					indexInParentTable, isIdentity, defaultValue, fieldLength, isPrimaryKey, isForeignKey,
					hasUniqueConstraint, isServerGenerated, sequenceName);
			return field;
		}

		private static void CreateFKs(Table childTable, ICollection<string> allGeneratedTableNames, DataTable parentData)
		{
			foreach (DataRow row in parentData.Rows)
			{
				// Rows are grouped by constraint name. The first row creates the ForeignKey and
				// later rows append column pairs, so ChildColumns[i] pairs with ParentColumns[i].
				// For example, rows (x→p1) and (y→p2) give [x, y] and [p1, p2]. A key whose parent
				// table is not being generated is skipped entirely.
				string fkName = (string)row["CONSTRAINT_NAME"];
				string parentTableName = (string)row["PARENT_TABLE"];
				if (allGeneratedTableNames.Contains(parentTableName))
				{
					ForeignKey fk = childTable.ForeignKeys[fkName];
					if (fk == null)
					{
						// Add includes handling of the case that the parent table is da same as the child table (self-ref. FK).
						fk = childTable.ForeignKeys.Add(new ForeignKey(childTable, parentTableName, fkName));
					}

					string childColumnName = (string)row["CHILD_COLUMN"];
					fk.ChildColumns.Add(childColumnName);
					fk.ParentColumns.Add((string)row["PARENT_COLUMN"]);
					// Mark the column as a part of the FK. This will be useful when generating default values for use during insert.
					foreach (TableField col in childTable.Fields)
					{
						// The match is an exact, case-sensitive comparison of the column name.
						if (col.ColumnName == childColumnName)
						{
							col.IsForeignKeyPart = true;
							break;
						}
					}
				}				
			}
		}

		/// <summary>
		/// Matches the regex against "table.column", for example "orders.created_by". Indexes are
		/// collected first and removed from last to first, so each removal leaves the earlier
		/// indexes valid. Matches at 1 and 3 remove row 3, then row 1.
		/// </summary>
		private void RemoveExcludedFieldsData(string tableName, string fieldColumn, DataTable fieldData)
		{
			if (this.excludedColumnsCriteria == null)
			{
				return;
			}

			ArrayList indexesOfDataRowsToBeRemoved = new ArrayList();
			for (int rowIndex = 0; rowIndex < fieldData.Rows.Count; rowIndex++)
			{
				string fieldName = tableName + "." + fieldData.Rows[rowIndex][fieldColumn].ToString();
				bool exludeField = excludedColumnsCriteria.IsMatch(fieldName);
				if (exludeField)
				{
					indexesOfDataRowsToBeRemoved.Add(rowIndex);
				}
			}
			for (int i = indexesOfDataRowsToBeRemoved.Count - 1; i >= 0; i--)
			{
				fieldData.Rows.RemoveAt((int)indexesOfDataRowsToBeRemoved[i]);
			}
		}

		/// <summary>
		/// Keeps one set of column names per constraint type. A column seen twice under the same
		/// type, such as in two foreign keys, raises InvalidOperationException, while one column
		/// under different types is allowed.
		/// </summary>
		private static void EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(string tableName, DataTable constraintData)
		{
			Hashtable primaryKeyColumns = new Hashtable();
			Hashtable foreignKeyColumns = new Hashtable();
			Hashtable uniqueColumns = new Hashtable();

			foreach (DataRow constraint in constraintData.Rows)
			{
				string constraintType = Convert.ToString(constraint[ConstraintCols.CONSTRAINT_TYPE]);
				Hashtable constraintPerColumns = null;
				if (constraintType == ConstraintTypes.PrimaryKey)
				{
					constraintPerColumns = primaryKeyColumns;
				}
				else if (constraintType == ConstraintTypes.ForeignKey)
				{
					constraintPerColumns = foreignKeyColumns;
				}
				else if (constraintType == ConstraintTypes.UniqueConstraint)
				{
					constraintPerColumns = uniqueColumns;
				}

				if (constraintPerColumns != null)
				{
					string columnName = Convert.ToString(constraint[ConstraintCols.COLUMN_NAME]);
					if (constraintPerColumns.ContainsKey(columnName))
					{
						throw new InvalidOperationException(
							"Found multiple constraints of the same type (" + constraintType + ") for column: " +
							tableName + "." + columnName + ". Remove one of the constraints and retry.");
					}
					constraintPerColumns.Add(columnName, constraintType);
				}
			}
		}

		private static void AssignConstraintsToColumns(DataTable fieldData, DataTable constraintData)
		{
			foreach (DataRow constraint in constraintData.Rows)
			{
				// Lookup column: 
				string columnName = Convert.ToString(constraint[ConstraintCols.COLUMN_NAME]);
				// Doubling apostrophes keeps a name like o'id valid inside the Select filter
				// expression. When there is no match, such as for an excluded column, the row is
				// skipped.
				DataRow[] columnRows = fieldData.Select("COLUMN_NAME = '" + columnName.Replace("'", "''") + "'");
				if (columnRows.Length == 1)
				{
					string constraintType = Convert.ToString(constraint[ConstraintCols.CONSTRAINT_TYPE]);
					if (constraintType == ConstraintTypes.PrimaryKey)
					{
						columnRows[0]["IsPrimaryKey"] = 1;
					}
					else if (constraintType == ConstraintTypes.ForeignKey)
					{
						columnRows[0]["IsForeignKey"] = 1;
					}
					else if (constraintType == ConstraintTypes.UniqueConstraint)
					{
						columnRows[0]["HasUniqueConstraint"] = 1;
					}
				}
			}
		}		

		/// <summary>
		/// Returns an empty list, so callers get no procedures from a MySQL source.
		/// </summary>
		public IList<SqlObjectHeader> FetchStoredProcedures(string[] excludedPrefixes)
		{
			// Stored procedures are not supported for MySQL.
			List<SqlObjectHeader> result = new List<SqlObjectHeader>();

			return result;
		}

		public StoredProcedure FetchStoredProcedureMetaData(string procedureName)
		{
			// not supported from within stored procedures
			throw new NotImplementedException();
		}

		#endregion
	}
}
