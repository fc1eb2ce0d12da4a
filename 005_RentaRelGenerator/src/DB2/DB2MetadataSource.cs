/*
 * Reads DB2 catalog metadata and turns it into Table objects with fields and foreign keys for the
 * generator. FetchTableMetadata drives the flow. It pulls column rows from SYSCAT.COLUMNS with
 * placeholder flag columns, then writes primary and foreign key flags into those rows from the
 * provider's GetSchema collections. It checks that no column sits in two foreign keys, builds one
 * TableField per row, and groups key rows into ForeignKey objects. Every query goes through the
 * single DB2Connection held by the instance, and each query reads Schema and
 * ExcludedColumnsCriteria when it runs.
 */
using System;
using System.Data;
using IBM.Data.DB2;
using System.Text;
using System.Collections;
using RentaRel.Core;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace RentaRel.Generator.DB2 {
	internal sealed class DB2MetadataSource:IMetadataSource {
		bool isOpen;
		string connectionString;
		DB2Connection conn;
		/// <summary>
		/// When set, a column whose "TABLE.COLUMN" text matches is dropped from the column rows
		/// before any field is built; null keeps every column.
		/// </summary>
		Regex excludedColumnsCriteria;

		public DB2MetadataSource(DbmsType dbms, string connectionString) {
			DBMS = dbms;
			this.connectionString = connectionString;

			conn = new DB2Connection(connectionString);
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
		/// Null or empty means every schema except the listed DB2 system schemas; otherwise queries
		/// match TABSCHEMA exactly.
		/// </summary>
		public string Schema {
			get;
			set;
		}

		#region Tables and Views

		/// <summary>
		/// Each row becomes a header from TABNAME and ObjectType (0 for 'T', 1 for 'V'), cast
		/// straight to SqlObjectType.
		/// </summary>
		public IList<SqlObjectHeader> FetchTablesAndViews() {
			string sql = "SELECT TABNAME, CASE TYPE WHEN 'T' THEN 0 WHEN 'V' THEN 1 END AS ObjectType FROM SYSCAT.TABLES ";
			if(string.IsNullOrEmpty(Schema))
				sql += "WHERE TABSCHEMA NOT IN ('SYSCAT', 'SYSFUN', 'SYSIBM', 'SYSIBMADM', 'SYSIBMINTERNAL', 'SYSIBMTS', 'SYSPROC', 'SYSPUBLIC', 'SYSSTAT', 'SYSTOOLS')";
			else
				sql += "WHERE TABSCHEMA = @schema";
			// TYPE 'T' sorts before 'V', so tables come first. Other types are not read.
			sql += " AND TYPE IN ('T', 'V')";
			sql += " ORDER BY TYPE ASC, TABNAME ASC";

			DataTable table = new DataTable();
			using(DB2DataAdapter tableNameDa = new DB2DataAdapter(sql, conn)) {
				if(!string.IsNullOrEmpty(Schema))
					tableNameDa.SelectCommand.Parameters.Add(new DB2Parameter("@schema", DB2Type.VarChar, 250, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, Schema));
				tableNameDa.Fill(table);
				List<SqlObjectHeader> tables = new List<SqlObjectHeader>();
				foreach(DataRow dr in table.Rows) {
					tables.Add(new SqlObjectHeader((string)dr["TABNAME"], (SqlObjectType)dr["ObjectType"]));
				}
				return tables;
			}
		}

		IConnectionProvider GetConnectionProvider() {
			return ConnectionProviderFactory.CreateConnectionProvider(DBMS, this.connectionString);
		}

		/// <summary>
		/// Wraps conn.GetSchema in an open and a close, so the connection is closed when it returns
		/// even if the caller had opened it. Null or empty restrictions fetch the whole collection.
		/// </summary>
		DataTable FetchMeta(string collection, string[] restrictions) {
			OpenConnection();

			try {
				if(restrictions == null || restrictions.Length == 0)
					return conn.GetSchema(collection);
				return conn.GetSchema(collection, restrictions);
			}
			finally {
				CloseConnection();
			}
		}

		public Table FetchTableMetadata(string tableName, ICollection<string> allGeneratedTableNames, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate) {
			DataTable tableFields = FetchColumnData(tableName);

			// Apply primary key info
			string restrictionSchema = string.IsNullOrEmpty(Schema) ? null : Schema;
			// An empty Schema becomes null so that slot does not filter; the schema goes in the
			// second slot and the table in the third.
			DataTable pkData = FetchMeta("PrimaryKeys", new String[] { null, restrictionSchema, tableName });
			foreach(DataRow row in tableFields.Rows) {
				// A column is marked when at least one primary-key row names it, so each column of
				// a composite key gets true.
				row["IsPrimaryKey"] = (0 < pkData.Select(string.Format("COLUMN_NAME = '{0}'", row["COLNAME"])).Length ? true : false);
			}

			// Apply foreign keys info
			DataTable fkData = FetchMeta("ForeignKeys", new String[] { null, null, null, null, restrictionSchema, tableName });

			// Runs before the FK flags and ForeignKey objects are built, so a column in two
			// foreign keys stops the whole table with an exception instead of being merged.
			EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(tableName, fkData);

			// IsForeignKey is already a query column, set here like IsPrimaryKey above.
			foreach(DataRow row in tableFields.Rows) {
				row["IsForeignKey"] = (0 < fkData.Select(string.Format("FKCOLUMN_NAME = '{0}'", row["COLNAME"])).Length ? true : false);
			}

			Table table = new Table(tableName);
			CreateFields(classItemTemplate, typeTemplate, table, tableFields);
			// The TableField constructor got isForeignKey false; IsForeignKeyPart is set here
			// instead, and only for keys whose parent table is among allGeneratedTableNames.
			CreateFKs(table, allGeneratedTableNames, fkData);
			return table;
		}

		DataTable FetchColumnData(string tableName) {
			#region SQL Query with Parameters
			StringBuilder getCols = new StringBuilder();
			// The constant columns give every row slots for flags; IsPrimaryKey and IsForeignKey
			// are overwritten by FetchTableMetadata, the others keep 0.
			getCols.Append("SELECT SYSCAT.COLUMNS.*, 0 AS IsComputed, 0 AS IsRowGuidColumn, 0 AS IsPrimaryKey, 0 AS IsForeignKey, 0 AS HasUniqueConstraint ");
			getCols.Append("FROM SYSCAT.COLUMNS ");
			getCols.Append("WHERE TABNAME = @tableName ");
			// Without a schema, the same TABNAME in two user schemas returns the columns of both.
			if(string.IsNullOrEmpty(Schema))
				getCols.Append("AND TABSCHEMA NOT IN ('SYSCAT', 'SYSFUN', 'SYSIBM', 'SYSIBMADM', 'SYSIBMINTERNAL', 'SYSIBMTS', 'SYSPROC', 'SYSPUBLIC', 'SYSSTAT', 'SYSTOOLS') ");
			else
				getCols.Append("AND TABSCHEMA = @schema ");
			#endregion
			
			using(DB2DataAdapter fieldsDa = new DB2DataAdapter()) {
				DB2Command fieldsDc = new DB2Command(getCols.ToString(), conn);
				fieldsDc.Parameters.Add(new DB2Parameter("@tableName", DB2Type.VarChar, 250, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, tableName));
				if(!string.IsNullOrEmpty(Schema))
					fieldsDc.Parameters.Add(new DB2Parameter("@schema", DB2Type.VarChar, 250, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, Schema));
				fieldsDa.SelectCommand = fieldsDc;

				DataTable fieldsData = new DataTable();
				fieldsDa.Fill(fieldsData);

				RemoveExcludedFieldsData(tableName, "COLNAME", fieldsData);

				return fieldsData;
			}
		}

		static void CreateFields(IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, Table table, DataTable fieldsData) {
			// The row count fixes the field count and row order becomes each field's index;
			// NumberOfPrimaryKeyFields counts key-part fields, e.g. 2 for a two-column key.
			table.Fields = new TableField[fieldsData.Rows.Count];

			for(int i = 0;i < table.Fields.Length;i++) {
				DataRow col = fieldsData.Rows[i];
				table.Fields[i] = CreateTableFieldFromFieldDataRow(table, classItemTemplate, typeTemplate, col, i);
				if(table.Fields[i].IsPrimaryKeyPart) 
					table.NumberOfPrimaryKeyFields++;
			}
		}

		static TableField CreateTableFieldFromFieldDataRow(Table table, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, DataRow col, int indexInParentTable) {
			string columnName = col["COLNAME"].ToString();
			string dataType = col["TYPENAME"].ToString().ToUpperInvariant();
			// For the three decimal types precision comes from LENGTH and scale from SCALE; other
			// types get 0 for both, while length comes from LENGTH for every type.
			bool isDecimal = dataType == "DECFLOAT" || dataType == "DECIMAL" || dataType == "NUMERIC";
			int precision = isDecimal ? Convert.ToInt32(col["LENGTH"]) : 0;
			int scale = isDecimal ? Convert.ToInt32(col["SCALE"]) : 0;
			bool allowsNulls = col["NULLS"].ToString().ToUpperInvariant() == "Y";
			int length = Convert.ToInt32(col["LENGTH"]);
			bool isIdentity = col["IDENTITY"].ToString().ToUpperInvariant() == "Y";
			string defaultValue = col["DEFAULT"].ToString();
			bool isPrimaryKey = Convert.ToInt32(col["IsPrimaryKey"]) > 0;
			bool isForeignKey = false;
			bool hasUniqueConstraint = false; // Not available in DB2
			bool isRowGuidColumn = false; // Not available in DB2
			string sequence = null;

			TableField field = new TableField(table, columnName, classItemTemplate, dataType, typeTemplate, precision, scale, allowsNulls, indexInParentTable, isIdentity, defaultValue, length, isPrimaryKey, isForeignKey, hasUniqueConstraint, isRowGuidColumn, sequence);
			return field;
		}

		/// <summary>
		/// Each row is one child/parent column pair. Rows sharing FK_NAME go into one ForeignKey,
		/// so a two-column key gets two entries in ChildColumns and ParentColumns, paired by
		/// position in row order.
		/// </summary>
		static void CreateFKs(Table childTable, ICollection<string> allGeneratedTableNames, DataTable parentData) {
			foreach(DataRow childTableData in parentData.Rows) {
				string fkName = (string)childTableData["FK_NAME"];
				string parentTableName = (string)childTableData["PKTABLE_NAME"];

				// Keys pointing at tables that are not generated are skipped, so their columns
				// keep IsForeignKeyPart false.
				if(!allGeneratedTableNames.Contains(parentTableName)) {
					continue;
				}

				ForeignKey foreignKey = childTable.ForeignKeys[fkName];
				if(foreignKey == null) {
					foreignKey = childTable.ForeignKeys.Add(new ForeignKey(childTable, parentTableName, fkName));
				}

				string childColumn = (string)childTableData["FKCOLUMN_NAME"];
				foreignKey.ChildColumns.Add(childColumn);
				foreignKey.ParentColumns.Add((string)childTableData["PKCOLUMN_NAME"]);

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
		/// Matches text like ORDERS.AUDIT_USER against the pattern; Regex.IsMatch finds the pattern
		/// anywhere in it unless the pattern is anchored.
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

			// Removes from the highest index down: with rows 1 and 3 marked, removing 1 first
			// would shift the old row 3 to index 2, and RemoveAt(3) would then hit the wrong row
			// or run past the end.
			for(int i = rowsToDelete.Count - 1;i >= 0;i--) {
				fieldData.Rows.RemoveAt((int)rowsToDelete[i]);
			}
		}

		/// <summary>
		/// Only foreign keys are checked here. Example: rows for FK_A and FK_B both naming CUST_ID
		/// add CUST_ID once, then throw on the second row.
		/// </summary>
		static void EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(string tableName, DataTable fkData) {
			Hashtable columns = new Hashtable();
			foreach(DataRow fkRow in fkData.Rows) {
				string columnName = Convert.ToString(fkRow["FKCOLUMN_NAME"]);
				if(columns.ContainsKey(columnName))
					throw new InvalidOperationException(
						"Found multiple foreign key constraints for the same column: "
						+ tableName + "." + columnName + ". Remove one of the constraints and retry.");
				columns.Add(columnName, columnName);
			}
		}

		#endregion

		#region Programable objects

		public IList<SqlObjectHeader> FetchStoredProcedures(string[] excludedPrefixes) {
			return new List<SqlObjectHeader>();
		}

		public StoredProcedure FetchStoredProcedureMetaData(string procedureName) {
			throw new NotSupportedException();
		}

		#endregion
	}
}
