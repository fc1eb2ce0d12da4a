/*
 * Reads table, view, column, primary-key and foreign-key metadata from a Firebird database and
 * turns it into Table objects for code generation. A static converter alongside maps Firebird type
 * names to C# and DbType names. FirebirdMetadataSource fetches schema collections through
 * GetSchema, opening and closing its own connection on each FetchMeta call. Foreign keys come from
 * a system-table query run through a separate connection provider. FetchTableMetadata filters rows
 * with the ExcludedColumnsCriteria regex, marks key columns and rejects a column under two foreign
 * keys. It then builds fields before foreign keys, because CreateFKs flags fields that must
 * already exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using FirebirdSql.Data.FirebirdClient;
using RentaRel.Core;


namespace RentaRel.Generator.Firebird
{
	/// <summary>
	/// Translates Firebird type names, compared case-insensitively by upper-casing, into C# type
	/// names, CLR types, nullable C# names and DbType names. The three C# and CLR lookups narrow
	/// NUMERIC and DECIMAL with scale 0 to an integer type by precision instead of mapping them to
	/// decimal.
	/// </summary>
	internal static class FirebirdTypeConverter
	{
		// Firebird type, C# type, CLR type, nullable C# type, DbType
		static readonly object[] TypeMatrix = new Object[] {
			new Object[]{ "BIGINT", "long", typeof(Int64), "long?", "Int64" }, 
			new Object[]{ "BLOB", "byte[]", typeof(byte[]), "byte[]", "Binary" }, 
			new Object[]{ "CHAR", "string", typeof(string), "string", "StringFixedLength" }, 
			new Object[]{ "DATE", "DateTime", typeof(DateTime), "DateTime?", "DateTime" }, 
			new Object[]{ "DECIMAL", "decimal", typeof(decimal), "decimal?", "Decimal" }, 
			new Object[]{ "DOUBLE", "double", typeof(double), "double?", "Double" }, 
			new Object[]{ "FLOAT", "float", typeof(float), "float?", "Single" }, 
			new Object[]{ "INTEGER", "int", typeof(int), "int?", "Int32" }, 
			new Object[]{ "NUMERIC", "decimal", typeof(decimal), "decimal?", "Decimal" }, 
			new Object[]{ "SMALLINT", "short", typeof(short), "short?", "Int16" }, 
			new Object[]{ "BLOB SUB_TYPE 1", "string", typeof(string), "string", "String" }, 
			new Object[]{ "TEXT", "string", typeof(string), "string", "String" }, 
			new Object[]{ "TIMESTAMP", "DateTime", typeof(DateTime), "DateTime?", "DateTime" }, 
			new Object[]{ "VARCHAR", "string", typeof(string), "string", "String"}};

		/// <summary>
		/// Each list is keyed by the upper-case Firebird name from the first column of TypeMatrix.
		/// Lookups upper-case their input so they can match these keys, and an unknown name makes
		/// the indexer throw KeyNotFoundException.
		/// </summary>
		static readonly SortedList<string, string> fbToCSharp = new SortedList<string, string>();
		static readonly SortedList<string, Type> fbToType = new SortedList<string, Type>();
		static readonly SortedList<string, string> fbToCSharpNullable = new SortedList<string, string>();
		static readonly SortedList<string, string> fbToDbType = new SortedList<string, string>();

		/// <summary>
		/// Fills the four lookup lists from TypeMatrix once per process. SortedList.Add throws on a
		/// repeated key, so every Firebird name in the matrix must be unique, and names must be
		/// upper case to be found.
		/// </summary>
		static FirebirdTypeConverter()
		{
			foreach (object[] types in TypeMatrix)
			{
				string paramFb = (string)types[0];
				string paramCSharp = (string)types[1];
				Type paramType = (Type)types[2];
				string paramCSharpNullable = (string)types[3];
				string paramDbType = (string)types[4];

				fbToCSharp.Add(paramFb, paramCSharp);
				fbToType.Add(paramFb, paramType);
				fbToCSharpNullable.Add(paramFb, paramCSharpNullable);
				fbToDbType.Add(paramFb, paramDbType);
			}
		}


		/// <summary>
		/// Returns the C# type name. For NUMERIC or DECIMAL with scale 0, precision picks the
		/// width: NUMERIC(4,0) gives short, NUMERIC(9,0) gives int, NUMERIC(18,0) gives long, and a
		/// precision of 0 or less falls back to int. NUMERIC(18,2) has a non-zero scale, so it goes
		/// to the table and yields decimal.
		/// </summary>
		public static string FbToCSharp(string fbType, int precision, int scale)
		{
			fbType = fbType.ToUpperInvariant();
			if (IsFbFixedInteger(fbType, scale))
			{
				if (precision <= 0)
					return "int";
				if (precision < 5)
					return "short";
				if (precision < 10)
					return "int";
				return "long";
			}

			return fbToCSharp[fbType];
		}

		/// <summary>
		/// Uses the same precision rules as FbToCSharp but returns the CLR Type, such as
		/// typeof(short) for NUMERIC(4,0).
		/// </summary>
		public static Type GetType(string fbType, int precision, int scale)
		{
			fbType = fbType.ToUpperInvariant();
			if (IsFbFixedInteger(fbType, scale))
			{
				if (precision <= 0)
					return typeof(int);
				if (precision < 5)
					return typeof(short);
				if (precision < 10)
					return typeof(int);
				return typeof(long);
			}

			return fbToType[fbType];
		}

		/// <summary>
		/// Uses the same precision rules as FbToCSharp but returns the nullable name. Reference
		/// types such as string and byte[] come back unchanged, because the table holds them
		/// without a question mark.
		/// </summary>
		public static string FbToCsharp2Nullable(string fbType, int precision, int scale)
		{
			fbType = fbType.ToUpperInvariant();
			if (IsFbFixedInteger(fbType, scale))
			{
				if (precision <= 0)
					return "int?";
				if (precision < 5)
					return "short?";
				if (precision < 10)
					return "int?";
				return "long?";
			}

			return fbToCSharpNullable[fbType];
		}

		/// <summary>
		/// Does no precision narrowing, so NUMERIC(9,0) still yields Decimal here while FbToCSharp
		/// gives int.
		/// </summary>
		public static string FbToDbType(string fbType)
		{
			return fbToDbType[fbType.ToUpperInvariant()];
		}

		/// <summary>
		/// True only for NUMERIC or DECIMAL with scale 0, the case the type methods map to an
		/// integer type.
		/// </summary>
		private static bool IsFbFixedInteger(string fbType, int scale)
		{
            fbType = fbType.ToUpperInvariant();
			bool ret = (IsFbFixedPoint(fbType) && scale == 0);
			return ret;
		}

		public static bool IsFbFixedPoint(string fbType)
		{
            fbType = fbType.ToUpperInvariant();

            switch (fbType)
			{
				case "NUMERIC":
				case "DECIMAL":
					return true;
			}

			return false;
		}

		/// <summary>
		/// Treats a type as a value type when its nullable C# name ends in a question mark. INTEGER
		/// maps to int? and gives true, while VARCHAR maps to string and gives false. Unknown names
		/// throw from the lookup.
		/// </summary>
		public static bool IsFbValueType(string fbType)
		{
            fbType = fbType.ToUpperInvariant();
            string result = fbToCSharpNullable[fbType];
			return result.EndsWith("?", StringComparison.InvariantCulture);
		}

        /// <summary>
        /// BLOB, BLOB SUB_TYPE 1, VARCHAR and TEXT count as variable length; CHAR and every other
        /// name give false.
        /// </summary>
        public static bool IsFbVariableLengthType(string fbDataType)
        {
            switch (fbDataType.ToUpperInvariant())
            {
                case "BLOB":
                case "BLOB SUB_TYPE 1":
                case "VARCHAR":
                case "TEXT":
                    return true;
            }
            return false;
        }
	}


	/// <summary>
	/// Firebird metadata source
	/// </summary>
	internal sealed class FirebirdMetadataSource : IMetadataSource
	{
		#region Private attributes

		/// <summary>
		/// Tracks whether this object opened conn, so OpenConnection and CloseConnection each act
		/// only on a change of state.
		/// </summary>
		bool isOpen = false;
		string connectionString;
		FbConnection conn;
		private Regex excludedColumnsCriteria = null;

		#endregion


		#region Constructors and destructors

		/// <summary>
		/// Only creates the connection; nothing is opened until a fetch or OpenConnection runs.
		/// </summary>
		public FirebirdMetadataSource(DbmsType dbms, string connectionString)
		{
			this.DBMS = dbms;
			this.connectionString = connectionString;
			this.conn = new FbConnection(connectionString);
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
		/// <summary>
		/// Catalog and Server come from the connection's Database and DataSource. Schema always
		/// reads null and ignores writes.
		/// </summary>
		public string Catalog { get { return conn.Database; } }
		public string Server { get { return conn.DataSource; } }
		public Regex ExcludedColumnsCriteria { get { return excludedColumnsCriteria; } set { excludedColumnsCriteria = value; } }
		public string Schema { get { return null; } set { /* ignore */ } }

		#endregion


		#region Codegen

		/// <summary>
		/// Builds a new provider from the DBMS and connection string for DbUtil queries; it does
		/// not use conn.
		/// </summary>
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
			// Opens if needed and closes in finally, even when GetSchema throws. conn is therefore
			// closed after every call, including one made while the caller had it open.
			OpenConnection();

			try
			{
				// A null or empty restrictions array selects the unrestricted GetSchema overload.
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

            // Of the four restrictions only the fourth, the table type, is set, to TABLE. Views
            // are fetched unrestricted and named by VIEW_NAME.
            data = FetchMeta("Tables", new[] { null, null, null, "TABLE" });
			foreach (DataRow row in data.Rows)
				ret.Add(new SqlObjectHeader((string)row["TABLE_NAME"], SqlObjectType.Table));

			data = FetchMeta("Views", null);
			foreach (DataRow row in data.Rows)
				ret.Add(new SqlObjectHeader((string)row["VIEW_NAME"], SqlObjectType.View));

			return ret;
		}

		/// <summary>
		/// Pairs each column of a foreign key with the referenced column at the same field position
		/// in the constraint it points to, for the one table bound to the positional parameter.
		/// Ordering by constraint name and position lets CreateFKs append child and parent columns
		/// in matching order.
		/// </summary>
		private const string SelectForeignKeys =
            "SELECT co.rdb$constraint_name AS CONSTRAINT_NAME, " +
            "co.rdb$relation_name AS TABLE_NAME, " +
            "coidxseg.rdb$field_name AS COLUMN_NAME, " +
            "refco.rdb$relation_name AS REFERENCED_TABLE_NAME, " +
            "refidxseg.rdb$field_name AS REFERENCED_COLUMN_NAME, " +
            "coidxseg.rdb$field_position AS ORDINAL_POSITION " +
            "FROM rdb$ref_constraints ref " +
            "INNER JOIN rdb$relation_constraints co ON ref.rdb$constraint_name=co.rdb$constraint_name " +
            "INNER JOIN rdb$index_segments coidxseg ON co.rdb$index_name=coidxseg.rdb$index_name " +
            "INNER JOIN rdb$relation_constraints refco ON ref.rdb$const_name_uq=refco.rdb$constraint_name " +
            "INNER JOIN rdb$index_segments refidxseg ON refco.rdb$index_name=refidxseg.rdb$index_name " +
            "AND coidxseg.rdb$field_position=refidxseg.rdb$field_position " +
            "WHERE co.rdb$relation_name=? " +
            "ORDER BY ref.rdb$constraint_name, coidxseg.rdb$field_position";

        public Table FetchTableMetadata(string tableName, ICollection<string> allGeneratedTableNames, IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate)
		{
			// Exclusion runs before the key flags are set, so excluded columns never reach
			// CreateFields.
			DataTable fieldsData = FetchMeta("Columns", new[] { null, null, tableName, null });
            RemoveExcludedFieldsData(tableName, "COLUMN_NAME", fieldsData);
			DataTable primaryKeyColumns = FetchMeta("PrimaryKeys", new[] { null, null, tableName });

		    fieldsData.Columns.Add("IsPrimaryKey", typeof(bool));
			foreach (DataRow row in fieldsData.Rows)
			{
				// A column is a primary-key part when at least one PrimaryKeys row has its name.
				// Single quotes are doubled so the DataTable.Select filter stays valid for names
				// containing them.
				row["IsPrimaryKey"] = (0 < primaryKeyColumns.Select(string.Format("COLUMN_NAME = '{0}'", row["COLUMN_NAME"].ToString().Replace("'", "''"))).Length);
			}

			DataTable fkData = FetchForeignKeysMeta(tableName);
			// Foreign-key rows of excluded columns are dropped before the duplicate check, so a
			// column under two constraints does not throw if the regex excludes it.
			RemoveExcludedFieldsData(tableName, "COLUMN_NAME", fkData);
            EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(tableName, fkData);

            fieldsData.Columns.Add("IsForeignKey", typeof(bool));
			foreach (DataRow row in fieldsData.Rows)
			{
				row["IsForeignKey"] = (0 < fkData.Select(string.Format("COLUMN_NAME = '{0}'", row["COLUMN_NAME"].ToString().Replace("'", "''"))).Length);
			}
            
			// Fields are created before foreign keys because CreateFKs searches table.Fields to
			// flag foreign-key columns.
			Table table = new Table(tableName);
			CreateFields(classItemTemplate, typeTemplate, table, fieldsData);
			CreateFKs(table, allGeneratedTableNames, fkData);

			return table;
		}

		private DataTable FetchForeignKeysMeta(string tableName)
		{
			DbParameterCollection parameters = new DbParameterCollection();
			parameters.Add(new DbParameter("tableName", DbType.AnsiString, tableName, ParameterDirection.Input));
			// Runs through a provider connection rather than conn, so it does not depend on
			// FetchMeta having left conn open.
			DataTable data = DbUtil.ExecuteQuery(GetConnectionProvider(), SelectForeignKeys, parameters, CommandType.Text);

			// Odriadkuj
			foreach (DataRow row in data.Rows)
			{
				// Trimming removes the padding of the fixed-width system columns, so names compare
				// equal to GetSchema column names and to allGeneratedTableNames. The sixth column,
				// the position, is left as it is.
				row[0] = ((string)row[0]).Trim();		//-- Nasledne stlpce su char(31), co je neopakovatelne
				row[1] = ((string)row[1]).Trim();
				row[2] = ((string)row[2]).Trim();
				row[3] = ((string)row[3]).Trim();
				row[4] = ((string)row[4]).Trim();
			}

			return data;
		}

		private static void CreateFields(IClassItemNamingConvention classItemTemplate, ITypeMapper typeTemplate, Table table, DataTable fieldsData)
		{
			// Fields keep the row order of fieldsData after exclusion, and each field's index in
			// its table is its position in that order. NumberOfPrimaryKeyFields counts the fields
			// flagged as primary-key parts.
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
			// GetSchemaTable je v impelemntacii Firebirdu pokazene
			// Normalizuj vlastnosti stlpca
			string columnName = col["COLUMN_NAME"].ToString();
		    string fbFirebirdType = col["COLUMN_DATA_TYPE"].ToString(); // Example: INTEGER
		    // A DBNull precision or scale is read as 0.
		    int precision = col["NUMERIC_PRECISION"] != DBNull.Value ? Convert.ToInt32(col["NUMERIC_PRECISION"]) : 0;
			int scale = col["NUMERIC_SCALE"] != DBNull.Value ? Convert.ToInt32(col["NUMERIC_SCALE"]) : 0;
			bool nullable = Convert.ToBoolean(col["IS_NULLABLE"]);
		    int maxLength = Convert.ToInt32(col["COLUMN_SIZE"]);
		    bool autoIncrement = false;
		    string defaultValue = col["COLUMN_DEFAULT"].ToString();
		    // The primary-key flag comes from the IsPrimaryKey column added in FetchTableMetadata.
		    // The foreign-key flag starts false and is set later by CreateFKs. Auto-increment,
		    // unique and computed are always false for Firebird fields.
		    bool isPrimaryKeyPart = Convert.ToBoolean(col["IsPrimaryKey"]);
		    bool isForeignKeyPart = false;
		    bool unique = false;
            bool isComputed = false;
            string computationFormula = null;

            var fieldFb = new TableField(table, columnName, classItemTemplate, fbFirebirdType, typeTemplate, precision, scale, nullable, indexInParentTable, autoIncrement, defaultValue, maxLength, isPrimaryKeyPart, isForeignKeyPart, unique, isComputed, computationFormula);
            return fieldFb;
		}

		/// <summary>
		/// Groups rows by constraint name into one ForeignKey per constraint, skipping constraints
		/// whose referenced table is not in allGeneratedTableNames. For a two-column key, both rows
		/// find or add the same ForeignKey and append child and parent columns in row order, so the
		/// two lists stay aligned by index.
		/// </summary>
		private static void CreateFKs(Table childTable, ICollection<string> allGeneratedTableNames, DataTable parentData)
		{
			string name, fkTable;
		    ForeignKey fk;
		    string columnName;

		    foreach (DataRow row in parentData.Rows)
		    {
		        name = (string)row["CONSTRAINT_NAME"];
		        fkTable = (string)row["REFERENCED_TABLE_NAME"];
		        if (allGeneratedTableNames.Contains(fkTable))
		        {
		            fk = childTable.ForeignKeys[name];
		            if (fk == null)
                        fk = childTable.ForeignKeys.Add(new ForeignKey(childTable, fkTable, name));
		            columnName = (string) row["COLUMN_NAME"];
		            fk.ChildColumns.Add(columnName);
		            fk.ParentColumns.Add((string) row["REFERENCED_COLUMN_NAME"]);
		            // Flags the first field whose column name matches exactly; the comparison is
		            // case-sensitive.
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
        /// Removes each row whose "Table.Column" text, such as ORDERS.NOTE, matches
        /// ExcludedColumnsCriteria. A null criteria leaves the table unchanged.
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

            // Indices are collected in ascending order and removed from the last back, so each
            // removal leaves the lower indices still valid. With matches at 1 and 3, row 3 goes
            // first, then row 1.
            for (int i = toRemoveIndices.Count - 1; i >= 0 ; i--)
            {
                var index = (int)toRemoveIndices[i];
                fieldData.Rows.RemoveAt(index);
            }
        }
        /// <summary>
        /// Throws InvalidOperationException when a column name appears in more than one foreign-key
        /// row, which happens when two constraints share a column. A composite key lists each of
        /// its columns once and passes.
        /// </summary>
        private static void EnsureNoMultipleConstraintsOfTheSameTypeForASingleColumn(string tableName, DataTable fkData)
        {
            var table = new Hashtable();

            foreach (DataRow row in fkData.Rows)
            {
                var fkColumn = Convert.ToString(row["COLUMN_NAME"]);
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
		/// Returns an empty list without querying the database.
		/// </summary>
		public IList<SqlObjectHeader> FetchStoredProcedures(string[] excludedPrefixes)
		{
			return new List<SqlObjectHeader>();	// not implemented
		}

		/// <summary>
		/// Throws NotSupportedException for any procedure name.
		/// </summary>
		public StoredProcedure FetchStoredProcedureMetaData(string procedureName)
		{
			throw new System.NotSupportedException();
		}

		#endregion
	}
}
