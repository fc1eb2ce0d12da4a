namespace RentaRel.Generator.DB2
{
	#region Using directives

	using System;
	using System.Collections.Generic;

	#endregion

	/// <summary>
	/// Converts DB2 data types (SYSCAT.COLUMNS.TYPENAME) to C# data types.
	/// </summary>
	internal static class DB2TypeConverter
	{
		#region Static constructor and datatype conversion matrix

		// Datatype conversion matrix: DB2 type, C# type, CLR type, nullable C# type, DbType.
		private static readonly object[] TypeMatrix =
			{
				new object[] { "SMALLINT"          , "short"           , typeof(short)     , "short?"    , "Int16" },
				new object[] { "INTEGER"           , "int"             , typeof(int)       , "int?"      , "Int32" },
				new object[] { "BIGINT"            , "long"            , typeof(long)      , "long?"     , "Int64" },
				new object[] { "DECIMAL"           , "decimal"         , typeof(decimal)   , "decimal?"  , "Decimal" },
				new object[] { "NUMERIC"           , "decimal"         , typeof(decimal)   , "decimal?"  , "Decimal" },
				new object[] { "DECFLOAT"          , "decimal"         , typeof(decimal)   , "decimal?"  , "Decimal" },
				new object[] { "REAL"              , "float"           , typeof(float)     , "float?"    , "Single" },
				new object[] { "DOUBLE"            , "double"          , typeof(double)    , "double?"   , "Double" },
				new object[] { "CHARACTER"         , "string"          , typeof(string)    , "string"    , "AnsiStringFixedLength" },
				new object[] { "VARCHAR"           , "string"          , typeof(string)    , "string"    , "AnsiString" },
				new object[] { "LONG VARCHAR"      , "string"          , typeof(string)    , "string"    , "AnsiString" },
				new object[] { "CLOB"              , "string"          , typeof(string)    , "string"    , "AnsiString" },
				new object[] { "GRAPHIC"           , "string"          , typeof(string)    , "string"    , "StringFixedLength" },
				new object[] { "VARGRAPHIC"        , "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "LONG VARGRAPHIC"   , "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "DBCLOB"            , "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "XML"               , "string"          , typeof(string)    , "string"    , "Xml" },
				new object[] { "BLOB"              , "byte[]"          , typeof(byte[])    , "byte[]"    , "Binary" },
				new object[] { "BINARY"            , "byte[]"          , typeof(byte[])    , "byte[]"    , "Binary" },
				new object[] { "VARBINARY"         , "byte[]"          , typeof(byte[])    , "byte[]"    , "Binary" },
				new object[] { "DATE"              , "DateTime"        , typeof(DateTime)  , "DateTime?" , "Date" },
				new object[] { "TIME"              , "TimeSpan"        , typeof(TimeSpan)  , "TimeSpan?" , "Time" },
				new object[] { "TIMESTAMP"         , "DateTime"        , typeof(DateTime)  , "DateTime?" , "DateTime" },
				new object[] { "BOOLEAN"           , "bool"            , typeof(bool)      , "bool?"     , "Boolean" }
			};

		private static SortedList<string, string> db2ToCSharp = new SortedList<string, string>();
		private static SortedList<string, Type> db2ToType = new SortedList<string, Type>();
		private static SortedList<string, string> db2ToCSharpNullable = new SortedList<string, string>();
		private static SortedList<string, string> db2ToDbType = new SortedList<string, string>();

		/// <summary> Static constructor. Initialize the type matrix</summary>
		static DB2TypeConverter()
		{
			foreach (object[] row in TypeMatrix)
			{
				string db2Type = (string)row[0];
				db2ToCSharp.Add(db2Type, (string)row[1]);
				db2ToType.Add(db2Type, (Type)row[2]);
				db2ToCSharpNullable.Add(db2Type, (string)row[3]);
				db2ToDbType.Add(db2Type, (string)row[4]);
			}
		}
		#endregion

		#region Common methods

		/// <summary>Converts a DB2 type to a C# data type; an unknown type throws KeyNotFoundException.</summary>
		public static string DB2ToCSharp(string db2Type, int precision, int scale)
		{
			db2Type = db2Type.ToUpperInvariant();
			// DECIMAL/NUMERIC with scale 0 is sized by precision: up to 4 digits give short, up to
			// 9 int, more long; no precision gives int. For example DECIMAL(12,0) gives long.
			if (IsDB2FixedInteger(db2Type, scale))
				return precision <= 0 ? "int" : precision < 5 ? "short" : precision < 10 ? "int" : "long";
			return db2ToCSharp[db2Type];
		}

		/// <summary>
		/// Uses the same precision bands as DB2ToCSharp; the two must change together.
		/// </summary>
		public static Type GetType(string db2Type, int precision, int scale)
		{
			db2Type = db2Type.ToUpperInvariant();
			if (IsDB2FixedInteger(db2Type, scale))
				return precision <= 0 ? typeof(int) : precision < 5 ? typeof(short) : precision < 10 ? typeof(int) : typeof(long);
			return db2ToType[db2Type];
		}

		/// <summary>Converts a DB2 type to a nullable C# data type.</summary>
		public static string DB2ToCsharp2Nullable(string db2Type, int precision, int scale)
		{
			db2Type = db2Type.ToUpperInvariant();
			if (IsDB2FixedInteger(db2Type, scale))
				return DB2ToCSharp(db2Type, precision, scale) + "?";
			return db2ToCSharpNullable[db2Type];
		}

		public static string DB2ToDbType(string db2Type)
		{
			return db2ToDbType[db2Type.ToUpperInvariant()];
		}

		private static bool IsDB2FixedInteger(string db2Type, int scale)
		{
			// DECFLOAT is floating, so only DECIMAL and NUMERIC with scale 0 count as integers.
			return IsDB2FixedPoint(db2Type) && scale == 0;
		}

		public static bool IsDB2FixedPoint(string db2Type)
		{
			switch (db2Type.ToUpperInvariant())
			{
				case "DECIMAL":
				case "NUMERIC":
					return true;
				default:
					return false;
			}
		}

		public static bool IsDB2ValueType(string db2Type)
		{
			// A type counts as a value type when its nullable C# name ends in "?".
			return db2ToCSharpNullable[db2Type.ToUpperInvariant()].EndsWith("?", StringComparison.InvariantCulture);
		}

		/// <summary>
		/// Types declared with a length, such as VARCHAR(50) or CHARACTER(10).
		/// </summary>
		public static bool IsDB2VariableLengthType(string db2DataType)
		{
			switch (db2DataType.ToUpperInvariant())
			{
				case "CHARACTER":
				case "VARCHAR":
				case "CLOB":
				case "GRAPHIC":
				case "VARGRAPHIC":
				case "DBCLOB":
				case "BLOB":
				case "BINARY":
				case "VARBINARY":
					return true;
				default:
					return false;
			}
		}
		#endregion
	}
}
