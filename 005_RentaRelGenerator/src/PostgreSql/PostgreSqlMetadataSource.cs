/*
 * Reads PostgreSQL information_schema views and turns one table's columns, constraints and foreign
 * keys into a Table for the generator. Each query runs through DbUtil.ExecuteQuery with a
 * connection provider made by a factory call from DBMS and the connection string. The
 * NpgsqlConnection field is used only by OpenConnection, CloseConnection, Catalog and Server.
 * FetchTableMetadata fixes the order: column rows with zeroed flag slots, constraint rows, a
 * duplicate check, constraint flags copied into the column rows, then parent relations, fields and
 * ForeignKey objects. Each query reads Schema and ExcludedColumnsCriteria when it runs.
 */
using System;
using System.Collections;
using System.Data;
using Npgsql;
using System.Text;
using RentaRel.Core;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace RentaRel.Generator.PostgreSql {
	internal sealed class PostgreSqlMetadataSource:IMetadataSource {
		bool isOpen;
		string connectionString;
		NpgsqlConnection conn;
		Regex excludedColumnsCriteria;

		public PostgreSqlMetadataSource(DbmsType dbms, string connectionString) {
			DBMS = dbms;
			this.connectionString = connectionString;

			conn = new NpgsqlConnection(connectionString);
		}

		public void OpenConnection() {
			if(isOpen)
				return;

			conn.Open();
			isOpen = true;
		}

		public void CloseConnection() {
			if(!isOpen)
				return;

			conn.Close();
			isOpen = false;
		}

		public DbmsType DBMS {
			get;
			private set;
		}

		public bool IsOpen {
			get { return isOpen; }
		}

		public string ConnectionString {
			get { return connectionString; }
		}

		public string Catalog {
			get { return conn.Database; }
		}

		public string Server {
			get { return conn.DataSource; }
		}

		public Regex ExcludedColumnsCriteria {
			get { return excludedColumnsCriteria; }
			set { excludedColumnsCriteria = value; }
		}

		/// <summary>
		/// Null or empty means no schema filter; otherwise the value is matched with ILIKE,
		/// case-insensitively, with % and _ acting as wildcards.
		/// </summary>
		public string Schema {
			get;
			set;
		}

		#region Tables and Views

		IConnectionProvider GetConnectionProvider() {
			return ConnectionProviderFactory.CreateConnectionProvider(DBMS, this.ConnectionString);
		}

		/// <summary>
		/// Lists base tables before views, each sorted by name, since 'BASE TABLE' sorts before
		/// 'VIEW'; pg_catalog and information_schema objects are always left out.
		/// </summary>
		public IList<SqlObjectHeader> FetchTablesAndViews() {
			DbParameterCollection parameters = new DbParameterCollection();
			StringBuilder sql = new StringBuilder();
			sql.AppendLine("SELECT TABLE_NAME as ObjectName, CASE TABLE_TYPE WHEN 'BASE TABLE' THEN 0 WHEN 'VIEW' THEN 1 END AS ObjectType ");
			sql.AppendLine("FROM INFORMATION_SCHEMA.TABLES ");
			sql.AppendLine("WHERE TABLE_SCHEMA NOT IN ('pg_catalog', 'information_schema') AND TABLE_TYPE IN ('BASE TABLE', 'VIEW') ");
			if(!string.IsNullOrEmpty(this.Catalog)) {
				sql.AppendLine("AND TABLE_CATALOG ILIKE :catalog ");
				parameters.Add(new DbParameter("catalog", DbType.AnsiString, this.Catalog, ParameterDirection.Input));
			}
			if(!string.IsNullOrEmpty(this.Schema)) {
				sql.AppendLine("AND TABLE_SCHEMA ILIKE :schema ");
				parameters.Add(new DbParameter("schema", DbType.AnsiString, this.Schema, ParameterDirection.Input));
			}
			sql.AppendLine("ORDER BY TABLE_TYPE ASC, TABLE_NAME ASC ");

			DataTable table = DbUtil.ExecuteQuery(GetConnectionProvider(), sql.ToString(), parameters, CommandType.Text);

			List<SqlObjectHeader> tables = new List<SqlObjectHeader>();
			foreach(DataRow dr in table.Rows) {
				// ObjectType is 0 for a table and 1 for a view. Other table types are filtered
				// out by the query.
				tables.Add(new SqlObjectHeader((string)dr["ObjectName"], (SqlObjectType)dr["ObjectType"]));
			}
			return tables;
		}

		public Table FetchTableMetadata(string tableName, ICollection<string> allGeneratedTableNames, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate) {
			DataTable tableFieldsData = FetchColumnData(tableName);
			DataTable constraints = FetchConstraintData(tableName);

			// Runs on the raw constraint rows before any flag is copied, so a conflict throws
			// before any column row is changed.
			EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(tableName, constraints);
			AssignConstraintsToColumns(tableFieldsData, constraints);

			// Parent relations come from a separate query keyed on the child table, and rows for
			// excluded child columns are removed there too.
			DataTable tableParents = FetchParentRelations(tableName);

			Table table = new Table(tableName);
			CreateFields(classItemTemplate, typeTemplate, table, tableFieldsData);
			CreateFKs(table, allGeneratedTableNames, tableParents);
			return table;
		}

		static class ConstraintCols {
			public const string COLUMN_NAME = "COLUMN_NAME";
			public const string CONSTRAINT_TYPE = "CONSTRAINT_TYPE";
		}

		/// <summary>
		/// Values equal the CONSTRAINT_TYPE text of the constraint query and are compared exactly.
		/// </summary>
		static class ConstraintTypes {
			public const string PrimaryKey = "PRIMARY KEY";
			public const string ForeignKey = "FOREIGN KEY";
			public const string UniqueConstraint = "UNIQUE";
		}

		DataTable FetchColumnData(string tableName) {
			DbParameterCollection parameters = new DbParameterCollection();
			StringBuilder sqlGetColumns = new StringBuilder();
			// Flag slots start at 0 so AssignConstraintsToColumns can write 1 into them, and
			// IsComputed stays 0. ColumnLength is an alias of CHARACTER_MAXIMUM_LENGTH, so the
			// length fallback reads the same value.
			sqlGetColumns.AppendLine("SELECT INFORMATION_SCHEMA.COLUMNS.*, 0 AS IsComputed, CHARACTER_MAXIMUM_LENGTH AS ColumnLength, ");
			// position(...) is 1 when the default starts with nextval(, 0 when it does not contain
			// it, and null when there is no default.
			sqlGetColumns.AppendLine("position('nextval(' in column_default) AS IsIdentity, ");
			sqlGetColumns.AppendLine("0 AS IsRowGuidColumn, 0 AS IsPrimaryKey, 0 AS IsForeignKey, 0 AS HasUniqueConstraint, ");
			// Only a default starting with nextval( gets a sequence name. Example:
			// nextval('orders_id_seq'::regclass) loses the nextval(' prefix and the '::regclass)
			// suffix, each with an optional double quote, leaving orders_id_seq; a quoted
			// "Orders_seq" comes out as Orders_seq.
			sqlGetColumns.AppendLine("case position('nextval(' in column_default) when 1 then regexp_replace(regexp_replace(column_default, '^nextval\\(''\"?', ''), '\"?''::regclass\\)$', '') end as SequenceName ");
			sqlGetColumns.AppendLine("FROM INFORMATION_SCHEMA.COLUMNS ");
			// ILIKE matches the table name case-insensitively; without a schema, same-named tables
			// in other schemas add their columns too.
			sqlGetColumns.AppendLine("WHERE TABLE_NAME ILIKE :tableName ");
			parameters.Add(new DbParameter("tableName", DbType.AnsiString, tableName, ParameterDirection.Input));
			if(!string.IsNullOrEmpty(this.Schema)) {
				sqlGetColumns.AppendLine("AND TABLE_SCHEMA ILIKE :schema ");
				parameters.Add(new DbParameter("schema", DbType.AnsiString, this.Schema, ParameterDirection.Input));
			}
			// Ordering by ORDINAL_POSITION makes each field's index follow the table's column
			// order.
			sqlGetColumns.AppendLine("ORDER BY INFORMATION_SCHEMA.COLUMNS.ORDINAL_POSITION ");
			DataTable fieldsData = DbUtil.ExecuteQuery(GetConnectionProvider(), sqlGetColumns.ToString(), parameters, CommandType.Text);

			RemoveExcludedFieldsData(tableName, "COLUMN_NAME", fieldsData);
			return fieldsData;
		}

		/// <summary>
		/// Returns one row per key column and constraint, holding COLUMN_NAME and CONSTRAINT_TYPE;
		/// a column appears once for each key it belongs to.
		/// </summary>
		DataTable FetchConstraintData(string tableName) {
			DbParameterCollection parameters = new DbParameterCollection();
			StringBuilder getConstraints = new StringBuilder();
			getConstraints.AppendLine("SELECT INFORMATION_SCHEMA.KEY_COLUMN_USAGE.COLUMN_NAME, CONSTRAINT_TYPE ");
			getConstraints.AppendLine("FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE ");
			getConstraints.AppendLine("INNER JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS ON  ");
			getConstraints.AppendLine("	INFORMATION_SCHEMA.TABLE_CONSTRAINTS.CONSTRAINT_NAME = INFORMATION_SCHEMA.KEY_COLUMN_USAGE.CONSTRAINT_NAME ");
			// Joining on schema and table name as well as constraint name keeps constraints of the
			// same name on other tables, or on same-named tables of other schemas, out.
			getConstraints.AppendLine(" AND INFORMATION_SCHEMA.TABLE_CONSTRAINTS.TABLE_NAME = INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_NAME ");
			getConstraints.AppendLine(" AND INFORMATION_SCHEMA.TABLE_CONSTRAINTS.TABLE_SCHEMA = INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_SCHEMA ");
			getConstraints.AppendLine("WHERE INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_NAME ILIKE :tableName ");
			parameters.Add(new DbParameter("tableName", DbType.AnsiString, tableName, ParameterDirection.Input));
			if(!string.IsNullOrEmpty(this.Schema)) {
				getConstraints.AppendLine("AND INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_SCHEMA ILIKE :schema ");
				parameters.Add(new DbParameter("schema", DbType.AnsiString, this.Schema, ParameterDirection.Input));
			}

			DataTable fkData = DbUtil.ExecuteQuery(GetConnectionProvider(), getConstraints.ToString(), parameters, CommandType.Text);
			return fkData;
		}

		/// <summary>
		/// Walks from the child table's foreign-key columns through REFERENTIAL_CONSTRAINTS to the
		/// referenced constraint and its key columns, giving one row per child/parent column pair.
		/// </summary>
		DataTable FetchParentRelations(string tableName) {
			DbParameterCollection parameters = new DbParameterCollection();
			StringBuilder sqlGetParentLinks = new StringBuilder();
			sqlGetParentLinks.AppendLine("SELECT foreignKeys.CONSTRAINT_NAME, foreignKeys.COLUMN_NAME AS CHILD_COLUMN, parents.TABLE_NAME AS PARENT_TABLE, primaryKeys.COLUMN_NAME AS PARENT_COLUMN ");
			sqlGetParentLinks.AppendLine("FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE as foreignKeys ");
			sqlGetParentLinks.AppendLine("INNER JOIN INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS as relations ON ");
			sqlGetParentLinks.AppendLine("	foreignKeys.CONSTRAINT_NAME = relations.CONSTRAINT_NAME AND foreignKeys.CONSTRAINT_SCHEMA = relations.CONSTRAINT_SCHEMA ");
			sqlGetParentLinks.AppendLine("INNER JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS as parents ON ");
			sqlGetParentLinks.AppendLine("	relations.UNIQUE_CONSTRAINT_NAME = parents.CONSTRAINT_NAME AND relations.UNIQUE_CONSTRAINT_SCHEMA = parents.CONSTRAINT_SCHEMA ");
			sqlGetParentLinks.AppendLine("INNER JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS primaryKeys ON ");
			sqlGetParentLinks.AppendLine("	primaryKeys.CONSTRAINT_NAME = parents.CONSTRAINT_NAME AND primaryKeys.CONSTRAINT_SCHEMA = parents.CONSTRAINT_SCHEMA ");
			sqlGetParentLinks.AppendLine("WHERE foreignKeys.TABLE_NAME ILIKE :tableName ");
			parameters.Add(new DbParameter("tableName", DbType.AnsiString, tableName, ParameterDirection.Input));
			// Matching ORDINAL_POSITION pairs the nth child column with the nth parent column: for
			// (order_id, line_no) referencing (id, line), order_id pairs with id and line_no with
			// line.
			sqlGetParentLinks.AppendLine("	AND foreignKeys.ORDINAL_POSITION = primaryKeys.ORDINAL_POSITION ");
			if(!string.IsNullOrEmpty(this.Schema)) {
				sqlGetParentLinks.AppendLine("AND foreignKeys.TABLE_SCHEMA ILIKE :schema ");
				parameters.Add(new DbParameter("schema", DbType.AnsiString, this.Schema, ParameterDirection.Input));
			}

			DataTable parentData = DbUtil.ExecuteQuery(GetConnectionProvider(), sqlGetParentLinks.ToString(), parameters, CommandType.Text);

			// Dropping rows with an excluded child column leaves a composite key with only its
			// remaining pairs.
			RemoveExcludedFieldsData(tableName, "CHILD_COLUMN", parentData);
			return parentData;
		}

		static void CreateFields(IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, Table table, DataTable fieldsData) {
			table.Fields = new TableField[fieldsData.Rows.Count];

			for(int i = 0;i < table.Fields.Length;i++) {
				DataRow col = fieldsData.Rows[i];
				table.Fields[i] = CreateTableFieldFromFieldDataRow(table, classItemTemplate, typeTemplate, col, i);
				
				// Counts key-part fields, e.g. 2 for a two-column primary key.
				if(table.Fields[i].IsPrimaryKeyPart) 
					table.NumberOfPrimaryKeyFields++;
			}
		}

		static TableField CreateTableFieldFromFieldDataRow(Table table, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, DataRow col, int indexInParentTable) {
			string columnName = col["COLUMN_NAME"].ToString();
			string dataType = col["DATA_TYPE"].ToString();
			// Precision and scale are 0 when information_schema leaves them null, as for text
			// columns.
			int precision = col["NUMERIC_PRECISION"] != DBNull.Value ? Convert.ToInt32(col["NUMERIC_PRECISION"]) : 0;
			int scale = col["NUMERIC_SCALE"] != DBNull.Value ? Convert.ToInt32(col["NUMERIC_SCALE"]) : 0;
			bool allowsNulls = col["IS_NULLABLE"].ToString().ToLowerInvariant() == "yes";
			int length;
			// Character types take CHARACTER_MAXIMUM_LENGTH, so varchar(40) gives 40; otherwise
			// the ColumnLength alias is null too and length becomes 0, as for integer.
			bool hasCharacterLength = !(col["CHARACTER_MAXIMUM_LENGTH"] == DBNull.Value);
			if(hasCharacterLength) {
				int characterLength = Convert.ToInt32(col["CHARACTER_MAXIMUM_LENGTH"]);
				length = characterLength;
			}
			else {
				length = col["ColumnLength"] != DBNull.Value ? Convert.ToInt32(col["ColumnLength"]) : 0;
			}
			// A null position (no default) means not identity. Any position of 1 or more counts,
			// so a default holding nextval( after its first character is identity but gets no
			// sequence name.
			bool isIdentity = col["IsIdentity"] != DBNull.Value && ((Convert.ToInt32(col["IsIdentity"]) >= 1) ? true : false);
			string defaultValue = col["COLUMN_DEFAULT"].ToString();
			bool isPrimaryKey = Convert.ToInt32(col["IsPrimaryKey"]) == 1;
			bool isForeignKey = false;
			bool hasUniqueConstraint = (Convert.ToInt32(col["HasUniqueConstraint"]) == 1);
			bool isComputed = Convert.ToInt32(col["IsComputed"]) == 1;
			// Computed columns and timestamp or rowversion types are passed as excluded from
			// concurrency; since IsComputed is always 0 from the query, only the type test
			// decides.
			bool isRowVersion = dataType == "timestamp" || dataType == "rowversion";
			bool isExcludedFromConcurrency = isComputed ? true : isRowVersion;
			string sequence = null;
			if(col["SequenceName"] != DBNull.Value)
				sequence = (string)col["SequenceName"];			

			TableField field = new TableField(table, columnName, classItemTemplate, dataType, typeTemplate, precision, scale, allowsNulls, indexInParentTable, isIdentity, defaultValue, length, isPrimaryKey, isForeignKey, hasUniqueConstraint, isExcludedFromConcurrency, sequence);
			return field;
		}

		/// <summary>
		/// Rows sharing CONSTRAINT_NAME add column pairs to one ForeignKey in row order. Keys whose
		/// PARENT_TABLE is not among allGeneratedTableNames are skipped, so their columns keep
		/// IsForeignKeyPart false.
		/// </summary>
		static void CreateFKs(Table childTable, ICollection<string> allGeneratedTableNames, DataTable parentData) {
			foreach(DataRow childTableData in parentData.Rows) {
				string fkName = (string)childTableData["CONSTRAINT_NAME"];
				string parentTableName = (string)childTableData["PARENT_TABLE"];

				if(!allGeneratedTableNames.Contains(parentTableName)) {
					continue;
				}

				ForeignKey foreignKey = childTable.ForeignKeys[fkName];
				if(foreignKey == null) {
					foreignKey = childTable.ForeignKeys.Add(new ForeignKey(childTable, parentTableName, fkName));
				}

				string childColumn = (string)childTableData["CHILD_COLUMN"];
				foreignKey.ChildColumns.Add(childColumn);
				foreignKey.ParentColumns.Add((string)childTableData["PARENT_COLUMN"]);

				foreach(TableField field in childTable.Fields) {
					if(field.ColumnName == childColumn) {
						field.IsForeignKeyPart = true;
						break;
					}
				}
			}
		}

		#endregion

		#region Filter data

		/// <summary>
		/// Builds TABLE.COLUMN text from fieldColumn, which is COLUMN_NAME or CHILD_COLUMN
		/// depending on the caller. It removes matches in reverse index order so that earlier
		/// removals do not shift later indices.
		/// </summary>
		void RemoveExcludedFieldsData(string tableName, string fieldColumn, DataTable fieldData) {
			if(excludedColumnsCriteria == null)
				return;

			ArrayList rowsToDelete = new ArrayList();

			for(int i = 0;i < fieldData.Rows.Count;i++) {
				string tableDotColumn = tableName + "." + fieldData.Rows[i][fieldColumn];
				bool shouldExclude = excludedColumnsCriteria.IsMatch(tableDotColumn);

				if(shouldExclude)
					rowsToDelete.Add(i);
			}

			for(int i = rowsToDelete.Count - 1;i >= 0;i--) {
				fieldData.Rows.RemoveAt((int)rowsToDelete[i]);
			}
		}

		/// <summary>
		/// Tracks each constraint type separately: a column in both the primary key and a foreign
		/// key passes, but customer_id in two FOREIGN KEY rows throws on the second. Other
		/// constraint types are ignored.
		/// </summary>
		static void EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(string tableName, DataTable constraintData) {
			Hashtable primaryKeyConstraintColumns = new Hashtable();
			Hashtable foreignKeyConstraintColumns = new Hashtable();
			Hashtable uniqueConstraintColumns = new Hashtable();

			foreach(DataRow constraint in constraintData.Rows) {
				string constraintType = Convert.ToString(constraint["CONSTRAINT_TYPE"]);

				Hashtable table = null;
				if(constraintType == ConstraintTypes.PrimaryKey)
					table = primaryKeyConstraintColumns;
				else if(constraintType == ConstraintTypes.ForeignKey)
					table = foreignKeyConstraintColumns;
				else if(constraintType == ConstraintTypes.UniqueConstraint)
					table = uniqueConstraintColumns;

				if(table != null) {
					string columnName = Convert.ToString(constraint["COLUMN_NAME"]);
					if(table.ContainsKey(columnName))
						throw new InvalidOperationException(
							"Found multiple constraints of the same type (" + constraintType + ") for column: "
							+ tableName + "." + columnName + ". Remove one of the constraints and retry.");

					table.Add(columnName, constraintType);
				}
			}
		}

		/// <summary>
		/// Copies each constraint row onto its column row as a 1 flag. A name matching no row (an
		/// excluded column) or several rows (same-named tables in other schemas) is skipped.
		/// </summary>
		static void AssignConstraintsToColumns(DataTable fieldData, DataTable constraintData) {
			foreach(DataRow constraint in constraintData.Rows) {
				string columnName = Convert.ToString(constraint["COLUMN_NAME"]);
				DataRow[] fields = fieldData.Select("COLUMN_NAME = '" + columnName + "'");
				if(fields.Length != 1)
					continue;
				
				string constraintType = Convert.ToString(constraint["CONSTRAINT_TYPE"]);
				if(constraintType == ConstraintTypes.PrimaryKey)
					fields[0]["IsPrimaryKey"] = 1;
				else if(constraintType == ConstraintTypes.ForeignKey)
					fields[0]["IsForeignKey"] = 1;
				else if(constraintType == ConstraintTypes.UniqueConstraint)
					fields[0]["HasUniqueConstraint"] = 1;
			}
		}

		#endregion

		#region Programable objects

		/// <summary>
		/// Always returns an empty list, whatever excludedPrefixes holds.
		/// </summary>
		public IList<SqlObjectHeader> FetchStoredProcedures(string[] excludedPrefixes) {
			return new List<SqlObjectHeader>();
		}

		public StoredProcedure FetchStoredProcedureMetaData(string procedureName) {
			throw new NotSupportedException();
		}

		#endregion
	}
}
