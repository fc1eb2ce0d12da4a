/*
 * Reads table, view, column and foreign-key metadata from a SQLite database through the provider's
 * GetSchema collections and turns it into Table objects for code generation. Each FetchMeta call
 * opens the connection and closes it again in a finally block. FetchTableMetadata takes
 * primary-key, unique and auto-increment flags from the Columns collection itself. It drops rows
 * matched by ExcludedColumnsCriteria and rejects a column under two foreign keys. It then builds
 * fields before foreign keys, because CreateFKs flags fields that must already exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Text.RegularExpressions;
using RentaRel.Core;


namespace RentaRel.Generator.SQLite
{
	/// <summary>
	/// SQLite metadata source
	/// </summary>
	internal sealed class SQLiteMetadataSource : IMetadataSource
	{
		#region Private attributes

		/// <summary>
		/// Tracks whether this object opened conn, so the open and close methods act only on a
		/// change of state.
		/// </summary>
		bool isOpen = false;
		string connectionString;
		SQLiteConnection conn;
		private Regex excludedColumnsCriteria = null;

		#endregion


		#region Constructors and destructors

		public SQLiteMetadataSource(DbmsType dbms, string connectionString)
		{
			this.DBMS = dbms;
			this.connectionString = connectionString;
			this.conn = new SQLiteConnection(connectionString);
		}

		#endregion


		#region Public members

		public void OpenConnection()
		{
			if (!isOpen)
			{
				conn.Open();
				isOpen = true;
			}
		}

		public void CloseConnection()
		{
			if (isOpen)
			{
				conn.Close();
				isOpen = false;
			}
		}

		public DbmsType DBMS { get; private set; }
		public bool IsOpen { get { return isOpen; } }
		public string ConnectionString { get { return connectionString; } }
		public string Catalog { get { return conn.Database; } }
		public string Server { get { return conn.DataSource; } }
		public Regex ExcludedColumnsCriteria { get { return excludedColumnsCriteria; } set { excludedColumnsCriteria = value; } }
		public string Schema { get { return null; } set { /* ignore */ } }

		#endregion


		#region Codegen

		IConnectionProvider GetConnectionProvider()
		{
			return ConnectionProviderFactory.CreateConnectionProvider(DBMS, connectionString);
		}

		/// <summary>
		/// Pomocna funkcia na vycitanie metadata popisujuceho procedurali, tabulkove odvodene funkcie a udaje o parametroch alebo stlpcoch.
		/// </summary>
		/// <param name="collection">collection</param>
		/// <param name="restrictions">restrictions</param>
		/// <returns>Tabulka metadata</returns>
		private DataTable FetchMeta(string collection, string[] restrictions)
		{
			// Closes conn in finally even when GetSchema throws, and even when the caller had
			// opened it beforehand. A null or empty restrictions array uses the unrestricted
			// overload.
			OpenConnection();

			try
			{
				if (restrictions == null || restrictions.Length == 0)
					return conn.GetSchema(collection);
				else
					return conn.GetSchema(collection, restrictions);
			}
			finally
			{
				CloseConnection();
			}
		}

		public IList<SqlObjectHeader> FetchTablesAndViews()
		{
			var ret = new List<SqlObjectHeader>();
            DataTable data;

            // Only the fourth restriction, the table type, is set. Views are fetched unrestricted,
            // and both collections name the object in TABLE_NAME.
            data = FetchMeta("Tables", new[] { null, null, null, "TABLE" });
			foreach (DataRow row in data.Rows)
				ret.Add(new SqlObjectHeader((string)row["TABLE_NAME"], SqlObjectType.Table));

			data = FetchMeta("Views", null);
			foreach (DataRow row in data.Rows)
				ret.Add(new SqlObjectHeader((string)row["TABLE_NAME"], SqlObjectType.View));

			return ret;
		}

		public Table FetchTableMetadata(string tableName, ICollection<string> allGeneratedTableNames, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate)
		{
			DataTable fieldsData = FetchMeta("Columns", new[] { null, null, tableName, null });
			// Columns are filtered by COLUMN_NAME and foreign-key rows by FKEY_FROM_COLUMN. Both
			// run before the duplicate check, so an excluded column under two constraints does not
			// throw.
			RemoveExcludedFieldsData(tableName, "COLUMN_NAME", fieldsData);
			DataTable fkData = FetchMeta("ForeignKeys", new[] { null, null, tableName, null });
			RemoveExcludedFieldsData(tableName, "FKEY_FROM_COLUMN", fkData);
			EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(tableName, fkData);

			fieldsData.Columns.Add("IsForeignKey", typeof(bool));

			foreach (DataRow row in fieldsData.Rows)
			{
			    // A column is marked when a ForeignKeys row names it as FKEY_FROM_COLUMN. Single
			    // quotes are doubled to keep the Select filter valid.
			    row["IsForeignKey"] = (0 < fkData.Select(string.Format("FKEY_FROM_COLUMN = '{0}'", row["COLUMN_NAME"].ToString().Replace("'", "''"))).Length);
			}

			// Fields are created first because CreateFKs looks them up in table.Fields.
			Table table = new Table(tableName);
			CreateFields(classItemTemplate, typeTemplate, table, fieldsData);
			CreateFKs(table, allGeneratedTableNames, fkData);

			return table;
		}

		private static void CreateFields(IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, Table table, DataTable fieldsData)
		{
			// Field indexes follow the row order of fieldsData after exclusion.
			// NumberOfPrimaryKeyFields counts the flagged fields.
			table.Fields = new TableField[fieldsData.Rows.Count];
			for (int i = 0; i < table.Fields.Length; i++)
			{
				var row = fieldsData.Rows[i];
				table.Fields[i] = CreateTableFieldFromFieldDataRow(table, classItemTemplate, typeTemplate, row, i);
				if (table.Fields[i].IsPrimaryKeyPart)
					table.NumberOfPrimaryKeyFields++;
			}
		}

		private static TableField CreateTableFieldFromFieldDataRow(Table table, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, DataRow col, int indexInParentTable)
		{
			string columnName = col["COLUMN_NAME"].ToString();
		    string sqliteType = col["DATA_TYPE"].ToString(); // Example: INTEGER
		    // A DBNull precision or scale is read as 0.
		    int precision = col["NUMERIC_PRECISION"] != DBNull.Value ? Convert.ToInt32(col["NUMERIC_PRECISION"]) : 0;
			int scale = col["NUMERIC_SCALE"] != DBNull.Value ? Convert.ToInt32(col["NUMERIC_SCALE"]) : 0;
			bool nullable = Convert.ToBoolean(col["IS_NULLABLE"]);
            // A DBNull length is mapped to 0, so a column without a length gets a length of 0.
            int maxLength = col["CHARACTER_MAXIMUM_LENGTH"] != DBNull.Value ? Convert.ToInt32(col["CHARACTER_MAXIMUM_LENGTH"]) : 0;
            bool autoIncrement = Convert.ToBoolean(col["AUTOINCREMENT"]);
            string defaultValue = col["COLUMN_DEFAULT"].ToString();
            // Unlike the Firebird source, the primary-key, auto-increment and unique flags come
            // straight from the Columns row.
            bool isPrimaryKeyPart = Convert.ToBoolean(col["PRIMARY_KEY"]);
		    bool isForeignKeyPart = false;
            // A primary-key column is never marked unique. A column with PRIMARY_KEY true and
            // UNIQUE true gets unique false, while a non-key column keeps its UNIQUE value.
            bool unique = !isPrimaryKeyPart && Convert.ToBoolean(col["UNIQUE"]);
            bool isComputed = false;
		    string computationFormula = null;

            var fieldFn = new TableField(table, columnName, classItemTemplate, sqliteType, typeTemplate, precision, scale, nullable, indexInParentTable, autoIncrement, defaultValue, maxLength, isPrimaryKeyPart, isForeignKeyPart, unique, isComputed, computationFormula);
            return fieldFn;
		}

		/// <summary>
		/// Merges rows with the same constraint name into one ForeignKey, appending
		/// FKEY_FROM_COLUMN and FKEY_TO_COLUMN in row order so child and parent columns pair by
		/// index. Constraints pointing at tables outside allGeneratedTableNames are skipped. The
		/// first field with an exactly equal column name is flagged as a foreign-key part.
		/// </summary>
		private static void CreateFKs(Table childTable, ICollection<string> allGeneratedTableNames, DataTable parentData)
		{
			string name, fkTable;
		    ForeignKey fk;
		    string columnName;

		    foreach (DataRow row in parentData.Rows)
		    {
		        name = (string)row["CONSTRAINT_NAME"];
		        fkTable = (string)row["FKEY_TO_TABLE"];
		        if (allGeneratedTableNames.Contains(fkTable))
		        {
		            fk = childTable.ForeignKeys[name];
		            if (fk == null)
                        fk = childTable.ForeignKeys.Add(new ForeignKey(childTable, fkTable, name));
		            columnName = (string) row["FKEY_FROM_COLUMN"];
		            fk.ChildColumns.Add(columnName);
		            fk.ParentColumns.Add((string) row["FKEY_TO_COLUMN"]);
		            foreach (var tableField in childTable.Fields)
		            {
		                if (tableField.ColumnName == columnName)
		                {
		                    tableField.IsForeignKeyPart = true;
                            break;
		                }
		            }
		        }
		    }
		}

        /// <summary>
        /// Removes rows whose "Table.Column" text matches ExcludedColumnsCriteria, deleting from
        /// the highest collected index down so lower indices stay valid. With matches at 0 and 2,
        /// row 2 is removed first.
        /// </summary>
        private void RemoveExcludedFieldsData(string tableName, string fieldColumn, DataTable fieldData)
        {
            if (excludedColumnsCriteria == null)
            {
                // No exclusion criteria specified
                return;
            }

            var toRemoveIndices = new ArrayList();

            for (int i = 0; i < fieldData.Rows.Count; i++)
            {
                var tableFieldPair = tableName + "." + fieldData.Rows[i][fieldColumn];
                bool matchesCriteria = excludedColumnsCriteria.IsMatch(tableFieldPair);
                if (matchesCriteria)
                {
                    toRemoveIndices.Add(i);
                }
            }

            for (int i = toRemoveIndices.Count - 1; i >= 0 ; i--)
            {
                var index = (int)toRemoveIndices[i];
                fieldData.Rows.RemoveAt(index);
            }
        }
        /// <summary>
        /// Throws InvalidOperationException when an FKEY_FROM_COLUMN value repeats across the
        /// foreign-key rows, meaning two constraints share a column.
        /// </summary>
        private static void EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(string tableName, DataTable fkData)
        {
            var table = new Hashtable();

            foreach (DataRow row in fkData.Rows)
            {
                var fkColumn = Convert.ToString(row["FKEY_FROM_COLUMN"]);
                if (table.ContainsKey(fkColumn))
                {
                    throw new InvalidOperationException(
                        "Found multiple foreign key constraints for the same column: " + tableName + "." + fkColumn +
                        ". Remove one of the constraints and retry.");
                }
                table.Add(fkColumn, fkColumn);
            }
        }
		#endregion


		#region Stored procedures

		/// <summary>
		/// Stored procedures are not read: this list is always empty, and fetching one procedure
		/// throws NotSupportedException.
		/// </summary>
		public IList<SqlObjectHeader> FetchStoredProcedures(string[] excludedPrefixes)
		{
			return new List<SqlObjectHeader>();	// not implemented
		}

		public StoredProcedure FetchStoredProcedureMetaData(string procedureName)
		{
			throw new System.NotSupportedException();
		}

		#endregion
	}
}
