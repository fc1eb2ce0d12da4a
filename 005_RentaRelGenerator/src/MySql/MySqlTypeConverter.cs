/*
 * Maps MySQL data type names to C# type names, CLR Types, nullable C# type names and DbType names.
 * The static constructor loads TypeMatrix once into four sorted lists, all keyed by the same
 * uppercase MySQL name. The public methods uppercase their input first. DECIMAL or NUMERIC with
 * scale 0 get an integer type chosen from the precision; every other name goes to a dictionary
 * lookup.
 */
namespace RentaRel.Generator.MySql
{
	#region Using directives

	using System;
	using System.Collections.Generic;
	using System.Data;

	#endregion

	/// <summary>
	/// Converts MySQL data types to C# data types.
	/// </summary>
	internal static class MySqlTypeConverter
	{
		#region Static constructor and datatype conversion matrix

		// Datatype conversion matrix: Used by the static constructor.
		private static readonly object[] TypeMatrix =
            {
                new object[] { "BIT"               , "bool"            , typeof(bool)		  , "bool?"    , "Boolean" },
                new object[] { "BLOB"              , "byte[]"          , typeof(byte[])    , "byte[]"   , "Binary" },
				new object[] { "TINYBLOB"          , "byte[]"          , typeof(byte[])    , "byte[]"   , "Binary" },
				new object[] { "MEDIUMBLOB"        , "byte[]"          , typeof(byte[])    , "byte[]"   , "Binary" },
				new object[] { "LONGBLOB"          , "byte[]"          , typeof(byte[])    , "byte[]"   , "Binary" },
				new object[] { "BINARY"            , "byte[]"          , typeof(byte[])    , "byte[]"   , "Binary" },
				new object[] { "VARBINARY"         , "byte[]"          , typeof(byte[])    , "byte[]"   , "Binary" },
				new object[] { "DATE"				, "DateTime"		, typeof(DateTime)  , "DateTime?" , "DateTime" },
                new object[] { "DATETIME"          , "DateTime"        , typeof(DateTime)  , "DateTime?" , "DateTime" },
                new object[] { "TIMESTAMP"          , "DateTime"        , typeof(DateTime)  , "DateTime?" , "DateTime" },
                new object[] { "CHAR"              , "string"          , typeof(string)    , "string"    , "AnsiStringFixedLength" },
				new object[] { "NCHAR"             , "string"          , typeof(string)    , "string"    , "StringFixedLength" },
                new object[] { "VARCHAR"           , "string"          , typeof(string)    , "string"    , "AnsiString" },
				new object[] { "NVARCHAR"          , "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "TINYTEXT"           , "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "TEXT"			 , "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "MEDIUMTEXT"         , "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "LONGTEXT"			, "string"          , typeof(string)    , "string"    , "String" },
				new object[] { "DOUBLE"			, "double"			, typeof(double)    , "double?"  , "Double" },
				new object[] { "FLOAT"		, "float"             , typeof(float)	  , "float?"  , "Single" },
				new object[] { "TINYINT"          , "byte"              , typeof(byte)      , "byte?"   , "Byte" },
				new object[] { "SMALLINT"       , "short"             , typeof(short)     , "short?"  , "Int16" },
				new object[] { "INT"            , "int"               , typeof(int)       , "int?"   , "Int32" },
				new object[] { "MEDIUMINT"            , "int"               , typeof(int)       , "int?"   , "Int32" },
				new object[] { "BIGINT"         , "long"              , typeof(long)      , "long?"   , "Int64" },
				new object[] { "DECIMAL"      , "decimal"           , typeof(decimal)   , "decimal?" , "Decimal" },
				new object[] { "TINY INT"       , "byte"              , typeof(byte)      , "byte?"   , "Byte" }
			};

		// Data driven conversion: Convert from SQL type to C# type
		private static SortedList<string, string> mySqlToCSharp = new SortedList<string, string>();
		/// <summary>
		/// These four lists are parallel: each one holds exactly the TypeMatrix keys, so a name
		/// missing from one is missing from all.
		/// </summary>
		private static SortedList<string, Type> mySqlToType = new SortedList<string, Type>();
		private static SortedList<string, string> mySqlToCSharpNullable = new SortedList<string, string>();
		private static SortedList<string, string> mySqlToDbType = new SortedList<string, string>();

		/// <summary> Static constructor. Initialize the type matrix</summary>
		static MySqlTypeConverter()
		{		
			// Add throws on a duplicate key, so two TypeMatrix rows with the same name would make
			// the type initializer fail on first use of the class.
			foreach (object[] row in TypeMatrix)
			{
				
				String MySqlType = (string)row[0];
				String cSharpType = (string)row[1];
				Type type = (Type)row[2];
				String cSharpTypeNullable = (string)row[3];
				String DbType = (string)row[4];
				
				mySqlToCSharp.Add(MySqlType, cSharpType);
				mySqlToType.Add(MySqlType, type);
				mySqlToCSharpNullable.Add(MySqlType, cSharpTypeNullable);
				mySqlToDbType.Add(MySqlType, DbType);
			}
		}
		#endregion

		#region Common metods

		/// <summary>Converts MySql sql type to C# data type.</summary>
		public static string MySqlToCSharp(string mySqlType, int precision, int scale)
		{
			// The metadata reader passes DATA_TYPE in lowercase, such as "varchar", and
			// uppercasing lets it match the matrix keys.
			mySqlType = mySqlType.ToUpperInvariant();
			// Picks the narrowest type that fits the digits: precision 0 or less gives int, 1–4
			// give short, 5–9 give int and 10 or more give long. For example, DECIMAL(4,0) gives
			// short and DECIMAL(12,0) gives long.
			if (IsMySqlFixedInteger(mySqlType, scale))
			{
				// IMPLEMENTATION NOTE: sbyte is intentionally not used, since it is not cls compliant data type
				if (precision <= 0)
				{
					return "int";
				}
				if (precision < 5)
				{
					return "short";
				}
				if (precision < 10)
				{
					return "int";
				}
				return "long";
			}
					
			// The SortedList indexer throws KeyNotFoundException for a type name not in the
			// matrix.
			return mySqlToCSharp[mySqlType];
		}

		public static Type GetType(string mySqlType, int precision, int scale)
		{
			mySqlType = mySqlType.ToUpperInvariant();
			// Uses the same precision thresholds as MySqlToCSharp, so the Type returned here
			// agrees with the type name returned there. A change to one needs the same change in
			// the other.
			if (IsMySqlFixedInteger(mySqlType, scale))
			{
				// IMPLEMENTATION NOTE: sbyte is intentionally not used, since it is not cls compliant data type
				if (precision <= 0)
				{
					return typeof(int);
				}
				if (precision < 5)
				{
					return typeof(short) ;
				}
				if (precision < 10)
				{
					return typeof(int);
				}
				return typeof(long);
			}

			return mySqlToType[mySqlType];
		}

		/// <summary>Converts MySql sql type to nullable C# data type.</summary>
		public static string MySqlToCsharp2Nullable(string mySqlType, int precision, int scale)
		{
			mySqlType = mySqlType.ToUpperInvariant();			
			// Applies the same thresholds again, so the nullable name matches MySqlToCSharp with a
			// "?" added.
			if (IsMySqlFixedInteger(mySqlType, scale))
			{
				// IMPLEMENTATION NOTE: sbyte is intentionally not used, since it is not cls compliant data type
				if (precision <= 0)
				{
					return "int?";
				}

				if (precision < 5)
				{
					return "short?";
				}

				if (precision < 10)
				{
					return "int?";
				}

				return "long?";
			}

			return mySqlToCSharpNullable[mySqlType];
		}

		public static string MySqlToDbType(string mySqlType)
		{
			mySqlType = mySqlType.ToUpperInvariant();
			// Has no integer narrowing branch, so DECIMAL(4,0) still yields "Decimal". The strings
			// are System.Data.DbType member names.
			return mySqlToDbType[mySqlType];
		}

		private static bool IsMySqlFixedInteger(string mySqlType, int scale)
		{
			mySqlType = mySqlType.ToUpperInvariant();
			// Only DECIMAL or NUMERIC with scale 0 counts as an integer. DECIMAL(10,2) falls
			// through to the lookup and maps to decimal.
			bool result = IsMySqlFixedPoint(mySqlType) && (scale == 0);
			return result;
		}

		public static bool IsMySqlFixedPoint(string mySqlType)
		{
			mySqlType = mySqlType.ToUpperInvariant();
			switch (mySqlType)
			{
				case "NUMERIC":
				case "DECIMAL":
					return true;
				default:
					return false;
			}
		}

		public static bool IsMySqlValueType(string mySqlType)
		{
			mySqlType = mySqlType.ToUpperInvariant();
			// A nullable name ending in "?" marks a value type: "int?" gives true, while "string"
			// and "byte[]" give false.
			String cSharpNullableType = mySqlToCSharpNullable[mySqlType];
			return cSharpNullableType.EndsWith("?", StringComparison.InvariantCulture);
		}

		public static bool IsMySqlVariableLengthType(string mySqlDataType)
		{
			// Lists the string and binary types that carry a length. Every other name, including
			// DECIMAL, returns false.
			switch (mySqlDataType.ToUpperInvariant())
			{
				case "BLOB":
				case "TINYBLOB":
				case "MEDIUMBLOB":
				case "LONGBLOB":
				case "BINARY":
				case "VARBINARY":
				case "CHAR":
				case "NCHAR":
				case "VARCHAR":
				case "NVARCHAR":
				case "TINYTEXT":
				case "TEXT":
				case "MEDIUMTEXT":
				case "LONGTEXT":
					return true;
				default:			// all other MySql types are fixed length or are not relevant to our type conversion matrix
					return false;
			}
		}
		#endregion
	}
}
