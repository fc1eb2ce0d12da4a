namespace RentaRel.Generator.SQLite
{
	#region Using directives

	using System;
	using System.Collections.Generic;

	#endregion

	/// <summary>
	/// Converts SQLite declared column types to C# data types.
	/// </summary>
	internal static class SQLiteTypeConverter
	{
		#region Static constructor and datatype conversion matrix

		// Datatype conversion matrix: declared type, C# type, CLR type, nullable C# type, DbType.
		// SQLite stores integers in 64 bits, so INTEGER is a long.
		private static readonly object[] TypeMatrix =
			{
				new object[] { "integer"           , "long"            , typeof(long)      , "long?"     , "Int64" },
				new object[] { "int"               , "int"             , typeof(int)       , "int?"      , "Int32" },
				new object[] { "tinyint"           , "byte"            , typeof(byte)      , "byte?"     , "Byte" },
				new object[] { "smallint"          , "short"           , typeof(short)     , "short?"    , "Int16" },
				new object[] { "mediumint"         , "int"             , typeof(int)       , "int?"      , "Int32" },
				new object[] { "bigint"            , "long"            , typeof(long)      , "long?"     , "Int64" },
				new object[] { "char"              , "string"          , typeof(string)    , "string"    , "StringFixedLength" },
				new object[] { "nchar"             , "string"          , typeof(string)    , "string"    , "StringFixedLength" },
				new object[] { "varchar"           , "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "nvarchar"          , "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "text"              , "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "clob"              , "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "blob"              , "byte[]"          , typeof(byte[])    , "byte[]"    , "Binary" },
				new object[] { "real"              , "double"          , typeof(double)    , "double?"   , "Double" },
				new object[] { "double"            , "double"          , typeof(double)    , "double?"   , "Double" },
				new object[] { "float"             , "double"          , typeof(double)    , "double?"   , "Double" },
				new object[] { "numeric"           , "decimal"         , typeof(decimal)   , "decimal?"  , "Decimal" },
				new object[] { "decimal"           , "decimal"         , typeof(decimal)   , "decimal?"  , "Decimal" },
				new object[] { "boolean"           , "bool"            , typeof(bool)      , "bool?"     , "Boolean" },
				new object[] { "bit"               , "bool"            , typeof(bool)      , "bool?"     , "Boolean" },
				new object[] { "date"              , "DateTime"        , typeof(DateTime)  , "DateTime?" , "DateTime" },
				new object[] { "datetime"          , "DateTime"        , typeof(DateTime)  , "DateTime?" , "DateTime" },
				new object[] { "timestamp"         , "DateTime"        , typeof(DateTime)  , "DateTime?" , "DateTime" },
				new object[] { "guid"              , "Guid"            , typeof(Guid)      , "Guid?"     , "Guid" },
				new object[] { "uniqueidentifier"  , "Guid"            , typeof(Guid)      , "Guid?"     , "Guid" }
			};

		private static SortedList<string, string> sqliteToCSharp = new SortedList<string, string>();
		private static SortedList<string, Type> sqliteToType = new SortedList<string, Type>();
		private static SortedList<string, string> sqliteToCSharpNullable = new SortedList<string, string>();
		private static SortedList<string, string> sqliteToDbType = new SortedList<string, string>();

		/// <summary> Static constructor. Initialize the type matrix</summary>
		static SQLiteTypeConverter()
		{
			foreach (object[] row in TypeMatrix)
			{
				string sqliteType = (string)row[0];
				sqliteToCSharp.Add(sqliteType, (string)row[1]);
				sqliteToType.Add(sqliteType, (Type)row[2]);
				sqliteToCSharpNullable.Add(sqliteType, (string)row[3]);
				sqliteToDbType.Add(sqliteType, (string)row[4]);
			}
		}
		#endregion

		#region Common methods

		/// <summary>
		/// The matrix key for a declared type. A type the matrix lacks is read by SQLite's own
		/// affinity rules: a name containing INT is an integer, CHAR, CLOB or TEXT a text, BLOB or
		/// no name a blob, REAL, FLOA or DOUB a real, anything else numeric. For example
		/// "UNSIGNED BIG INT" gives "integer" and "VARYING CHARACTER" gives "text".
		/// </summary>
		private static string GetKey(string sqliteType)
		{
			string key = (sqliteType ?? "").Trim().ToLowerInvariant();
			if (sqliteToCSharp.ContainsKey(key))
				return key;
			if (key.Contains("int"))
				return "integer";
			if (key.Contains("char") || key.Contains("clob") || key.Contains("text"))
				return "text";
			if (key.Length == 0 || key.Contains("blob"))
				return "blob";
			if (key.Contains("real") || key.Contains("floa") || key.Contains("doub"))
				return "real";
			return "numeric";
		}

		/// <summary>Converts a SQLite declared type to a C# data type.</summary>
		public static string SQLiteToCSharp(string sqliteType, int precision, int scale)
		{
			// NUMERIC/DECIMAL with scale 0 is sized by precision, as for MySQL: up to 4 digits give
			// short, up to 9 int, more long; no precision gives int.
			if (IsSQLiteFixedInteger(sqliteType, scale))
				return precision <= 0 ? "int" : precision < 5 ? "short" : precision < 10 ? "int" : "long";
			return sqliteToCSharp[GetKey(sqliteType)];
		}

		/// <summary>
		/// Uses the same precision bands as SQLiteToCSharp; the two must change together.
		/// </summary>
		public static Type GetType(string sqliteType, int precision, int scale)
		{
			if (IsSQLiteFixedInteger(sqliteType, scale))
				return precision <= 0 ? typeof(int) : precision < 5 ? typeof(short) : precision < 10 ? typeof(int) : typeof(long);
			return sqliteToType[GetKey(sqliteType)];
		}

		/// <summary>Converts a SQLite declared type to a nullable C# data type.</summary>
		public static string SQLiteToCsharp2Nullable(string sqliteType, int precision, int scale)
		{
			if (IsSQLiteFixedInteger(sqliteType, scale))
				return SQLiteToCSharp(sqliteType, precision, scale) + "?";
			return sqliteToCSharpNullable[GetKey(sqliteType)];
		}

		public static string SQLiteToDbType(string sqliteType)
		{
			return sqliteToDbType[GetKey(sqliteType)];
		}

		private static bool IsSQLiteFixedInteger(string sqliteType, int scale)
		{
			// Only a fixed-point type with scale 0 counts as an integer; NUMERIC(10,2) stays
			// decimal.
			return IsSQLiteFixedPoint(sqliteType) && scale == 0;
		}

		public static bool IsSQLiteFixedPoint(string sqliteType)
		{
			string key = GetKey(sqliteType);
			return key == "numeric" || key == "decimal";
		}

		public static bool IsSQLiteValueType(string sqliteType)
		{
			// A type counts as a value type when its nullable C# name ends in "?".
			return sqliteToCSharpNullable[GetKey(sqliteType)].EndsWith("?", StringComparison.InvariantCulture);
		}

		public static bool IsSQLiteVariableLengthType(string sqliteDataType)
		{
			switch (GetKey(sqliteDataType))
			{
				case "varchar":
				case "nvarchar":
				case "text":
				case "clob":
				case "blob":
					return true;
				default:			// all other SQLite types are fixed length or are not relevant to our type conversion matrix
					return false;
			}
		}
		#endregion
	}
}
