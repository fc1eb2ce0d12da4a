using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using RentaRel.Core;
using DbParameter = RentaRel.Core.DbParameter;
using DbParameterCollection = RentaRel.Core.DbParameterCollection;

namespace RentaRel.Generator.Oracle
{
	/// <summary>
	/// Reads table, view, column, key and stored procedure metadata from the Oracle data dictionary
	/// (ALL_* views) through RentaRel.Core's Oracle provider. Objects are read from the schema set
	/// in Schema, or from the connected user's own schema when none is set.
	/// </summary>
	internal sealed class OracleMetadataSource : IMetadataSource
	{
		string connectionString;
		IConnectionProvider openConnection;

		public OracleMetadataSource(DbmsType dbms, string connectionString)
		{
			DBMS = dbms;
			this.connectionString = connectionString;
		}

		public DbmsType DBMS { get; private set; }

		public string ConnectionString
		{
			get { return connectionString; }
		}

		public bool IsOpen
		{
			get { return openConnection != null; }
		}

		/// <summary>
		/// Oracle has no catalogs; the user of the connection stands for it.
		/// </summary>
		public string Catalog
		{
			get { return GetConnectionStringEntry("User Id"); }
		}

		public string Server
		{
			get { return GetConnectionStringEntry("Data Source"); }
		}

		public Regex ExcludedColumnsCriteria { get; set; }

		public string Schema { get; set; }

		string GetConnectionStringEntry(string key)
		{
			object value;
			return new DbConnectionStringBuilder { ConnectionString = connectionString }.TryGetValue(key, out value) ? (string)value : null;
		}

		public void OpenConnection()
		{
			if (openConnection != null)
				return;
			IConnectionProvider provider = GetConnectionProvider();
			try
			{
				provider.OpenConnection();
			}
			catch
			{
				provider.Dispose();
				throw;
			}
			openConnection = provider;
		}

		public void CloseConnection()
		{
			if (openConnection == null)
				return;
			openConnection.CloseConnection();
			openConnection.Dispose();
			openConnection = null;
		}

		IConnectionProvider GetConnectionProvider()
		{
			return ConnectionProviderFactory.CreateConnectionProvider(DBMS, connectionString);
		}

		/// <summary>
		/// Runs a dictionary query with the owner bound to :owner; NVL(:owner, USER) in the query
		/// falls back to the connected user.
		/// </summary>
		DataTable Query(string sql, params DbParameter[] parameters)
		{
			DbParameterCollection all = new DbParameterCollection();
			all.Add(new DbParameter("owner", DbType.AnsiString, string.IsNullOrEmpty(Schema) ? null : Schema.ToUpperInvariant(), ParameterDirection.Input));
			foreach (DbParameter parameter in parameters)
				all.Add(parameter);
			return DbUtil.ExecuteQuery(GetConnectionProvider(), sql, all, CommandType.Text);
		}

		static DbParameter Text(string name, string value)
		{
			return new DbParameter(name, DbType.AnsiString, value, ParameterDirection.Input);
		}

		#region Tables and views

		public IList<SqlObjectHeader> FetchTablesAndViews()
		{
			// Tables (0) come before views (1), each group in name order.
			DataTable data = Query(
				"SELECT TABLE_NAME AS OBJECT_NAME, 0 AS OBJECT_TYPE FROM ALL_TABLES WHERE OWNER = NVL(:owner, USER) " +
				"UNION ALL SELECT VIEW_NAME, 1 FROM ALL_VIEWS WHERE OWNER = NVL(:owner, USER) ORDER BY 2, 1");
			List<SqlObjectHeader> result = new List<SqlObjectHeader>();
			foreach (DataRow row in data.Rows)
				result.Add(new SqlObjectHeader((string)row["OBJECT_NAME"], (SqlObjectType)Convert.ToInt32(row["OBJECT_TYPE"])));
			return result;
		}

		public Table FetchTableMetadata(string tableName, ICollection<string> allGeneratedTableNames, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate)
		{
			DataTable columns = Query(
				"SELECT COLUMN_NAME, DATA_TYPE, DATA_PRECISION, DATA_SCALE, NULLABLE, CHAR_LENGTH, DATA_LENGTH " +
				"FROM ALL_TAB_COLUMNS WHERE OWNER = NVL(:owner, USER) AND TABLE_NAME = :tableName ORDER BY COLUMN_ID",
				Text("tableName", tableName));
			RemoveExcludedRows(tableName, "COLUMN_NAME", columns);
			// One row per key column: P (primary key), U (unique) or R (foreign key, with the
			// parent table and the parent column at the same position).
			DataTable constraints = Query(
				"SELECT c.CONSTRAINT_NAME, c.CONSTRAINT_TYPE, cc.COLUMN_NAME, p.TABLE_NAME AS PARENT_TABLE, pc.COLUMN_NAME AS PARENT_COLUMN " +
				"FROM ALL_CONSTRAINTS c JOIN ALL_CONS_COLUMNS cc ON cc.OWNER = c.OWNER AND cc.CONSTRAINT_NAME = c.CONSTRAINT_NAME " +
				"LEFT JOIN ALL_CONSTRAINTS p ON p.OWNER = c.R_OWNER AND p.CONSTRAINT_NAME = c.R_CONSTRAINT_NAME " +
				"LEFT JOIN ALL_CONS_COLUMNS pc ON pc.OWNER = p.OWNER AND pc.CONSTRAINT_NAME = p.CONSTRAINT_NAME AND pc.POSITION = cc.POSITION " +
				"WHERE c.OWNER = NVL(:owner, USER) AND c.TABLE_NAME = :tableName AND c.CONSTRAINT_TYPE IN ('P', 'U', 'R') " +
				"ORDER BY c.CONSTRAINT_NAME, cc.POSITION",
				Text("tableName", tableName));
			RemoveExcludedRows(tableName, "COLUMN_NAME", constraints);

			Table table = new Table(tableName);
			table.Fields = new TableField[columns.Rows.Count];
			for (int i = 0; i < table.Fields.Length; i++)
			{
				table.Fields[i] = CreateField(table, classItemTemplate, typeTemplate, columns.Rows[i], constraints, i);
				if (table.Fields[i].IsPrimaryKeyPart)
					table.NumberOfPrimaryKeyFields++;
			}
			CreateFKs(table, allGeneratedTableNames, constraints);
			return table;
		}

		static TableField CreateField(Table table, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, DataRow col, DataTable constraints, int index)
		{
			string columnName = (string)col["COLUMN_NAME"];
			string dataType = (string)col["DATA_TYPE"];
			int precision = col["DATA_PRECISION"] != DBNull.Value ? Convert.ToInt32(col["DATA_PRECISION"]) : 0;
			int scale = col["DATA_SCALE"] != DBNull.Value ? Convert.ToInt32(col["DATA_SCALE"]) : 0;
			// Character columns are measured in characters, the others in bytes.
			int length = col["CHAR_LENGTH"] != DBNull.Value && Convert.ToInt32(col["CHAR_LENGTH"]) > 0
				? Convert.ToInt32(col["CHAR_LENGTH"]) : Convert.ToInt32(col["DATA_LENGTH"]);
			bool nullable = (string)col["NULLABLE"] == "Y";
			bool isPrimaryKey = HasConstraint(constraints, columnName, "P");
			bool isUnique = !isPrimaryKey && HasConstraint(constraints, columnName, "U");
			// Oracle 9i/10g have no identity columns; sequences are tied to columns by triggers,
			// which the dictionary does not show, so neither is read.
			return new TableField(table, columnName, classItemTemplate, dataType, typeTemplate, precision, scale, nullable, index,
				false, null, length, isPrimaryKey, false, isUnique, false, null);
		}

		static bool HasConstraint(DataTable constraints, string columnName, string constraintType)
		{
			foreach (DataRow row in constraints.Rows)
			{
				if ((string)row["COLUMN_NAME"] == columnName && (string)row["CONSTRAINT_TYPE"] == constraintType)
					return true;
			}
			return false;
		}

		static void CreateFKs(Table childTable, ICollection<string> allGeneratedTableNames, DataTable constraints)
		{
			foreach (DataRow row in constraints.Rows)
			{
				// Keys to tables outside the generated set are skipped; the rows of a composite
				// key come in position order and extend one ForeignKey.
				if ((string)row["CONSTRAINT_TYPE"] != "R" || !allGeneratedTableNames.Contains((string)row["PARENT_TABLE"]))
					continue;
				string name = (string)row["CONSTRAINT_NAME"];
				ForeignKey fk = childTable.ForeignKeys[name] ?? childTable.ForeignKeys.Add(new ForeignKey(childTable, (string)row["PARENT_TABLE"], name));
				string childColumn = (string)row["COLUMN_NAME"];
				fk.ChildColumns.Add(childColumn);
				fk.ParentColumns.Add((string)row["PARENT_COLUMN"]);
				childTable.GetFieldByName(childColumn).IsForeignKeyPart = true;
			}
		}

		/// <summary>
		/// Drops the rows whose "Table.Column" matches ExcludedColumnsCriteria.
		/// </summary>
		void RemoveExcludedRows(string tableName, string columnNameColumn, DataTable data)
		{
			if (ExcludedColumnsCriteria == null)
				return;
			for (int i = data.Rows.Count - 1; i >= 0; i--)
			{
				if (ExcludedColumnsCriteria.IsMatch(tableName + "." + data.Rows[i][columnNameColumn]))
					data.Rows.RemoveAt(i);
			}
		}

		#endregion

		#region Stored procedures

		/// <summary>
		/// Stand-alone procedures and functions of the schema, in name order, without those whose
		/// names start with one of the prefixes.
		/// </summary>
		public IList<SqlObjectHeader> FetchStoredProcedures(string[] excludedPrefixes)
		{
			string sql = "SELECT OBJECT_NAME FROM ALL_OBJECTS WHERE OWNER = NVL(:owner, USER) AND OBJECT_TYPE IN ('PROCEDURE', 'FUNCTION') ";
			List<DbParameter> parameters = new List<DbParameter>();
			foreach (string prefix in excludedPrefixes ?? new string[0])
			{
				string name = "excludedPrefix" + parameters.Count;
				sql += "AND OBJECT_NAME NOT LIKE :" + name + " || '%' ";
				parameters.Add(Text(name, prefix ?? ""));
			}
			DataTable data = Query(sql + "ORDER BY OBJECT_NAME", parameters.ToArray());
			List<SqlObjectHeader> result = new List<SqlObjectHeader>();
			foreach (DataRow row in data.Rows)
				result.Add(new SqlObjectHeader((string)row["OBJECT_NAME"], SqlObjectType.SP));
			return result;
		}

		/// <summary>
		/// The arguments of a stand-alone procedure or function; a function's result (position 0,
		/// no name) is its return value, and a REF CURSOR argument is filled by a data adapter.
		/// </summary>
		public StoredProcedure FetchStoredProcedureMetaData(string procedureName)
		{
			DataTable data = Query(
				"SELECT ARGUMENT_NAME, POSITION, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, IN_OUT FROM ALL_ARGUMENTS " +
				"WHERE OWNER = NVL(:owner, USER) AND OBJECT_NAME = :procedureName AND PACKAGE_NAME IS NULL AND DATA_LEVEL = 0 " +
				"AND DATA_TYPE IS NOT NULL ORDER BY POSITION",
				Text("procedureName", procedureName));
			StoredProcedure sp = new StoredProcedure();
			sp.ProcedureName = procedureName;
			sp.Parameters = new IStoredProcedureParameter[data.Rows.Count];
			for (int i = 0; i < sp.Parameters.Length; i++)
			{
				DataRow row = data.Rows[i];
				int position = Convert.ToInt32(row["POSITION"]);
				string dataType = (string)row["DATA_TYPE"];
				string inOut = (string)row["IN_OUT"];
				ParameterDirection direction = position == 0 ? ParameterDirection.ReturnValue
					: inOut == "OUT" ? ParameterDirection.Output : inOut == "IN/OUT" ? ParameterDirection.InputOutput : ParameterDirection.Input;
				SpArgumentPassMode passMode = OracleTypeConverter.IsCursor(dataType) ? SpArgumentPassMode.DataTableValueFilledByDataAdapter : SpArgumentPassMode.ByValue;
				sp.Parameters[i] = new OracleStoredProcedureParameter(row["ARGUMENT_NAME"] as string ?? "RETURN_VALUE", position, dataType,
					ToInt(row["DATA_LENGTH"]), ToInt(row["DATA_PRECISION"]), ToInt(row["DATA_SCALE"]), direction, passMode);
			}
			return sp;
		}

		static int ToInt(object value)
		{
			return value == DBNull.Value ? 0 : Convert.ToInt32(value);
		}

		#endregion
	}
}
