/*
 * Maps SQL Server type names to the type names and CLR types the generator needs for parameters
 * and columns. The static constructor fills every lookup table once, before any public method
 * runs. Each public converter then reads its own table using the T-SQL name as the key. The one
 * exception is decimal or numeric with scale 0: TsqlToCSharp, GetType, TsqlToCsharp2Nullable and
 * TsqlToNullableType skip the table and pick a 16-, 32- or 64-bit integer from the precision. Keys
 * are the lowercase names exactly as added, so a lookup must use the same spelling and case.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RentaRel.Generator.SqlServer
{
    /// <summary>
    /// Converts SQL Server type attributes.
    /// </summary>
    internal static class SqlServerTypeConverter
    {
		/// <summary>
		/// The non-generic SortedList tables hold type names as strings, keyed by T-SQL name; their
		/// indexer returns null for a key that was never added and throws ArgumentNullException for
		/// a null key.
		/// </summary>
		private static SortedList tsqlToSqlTable;
		private static SortedList tsqlToCSharpTable;
		private static SortedList tsqlToNullableTypesTable;
		private static SortedList tsqlToSqlDbTypeTable;
		private static SortedList tsqlToDbTypeTable;
		/// <summary>
		/// Keyed by C# type keyword rather than T-SQL name, so it is meant to be queried with the
		/// output of the C# mapping, not with a database type.
		/// </summary>
		private static SortedList csTypeToConvertMethodTable;
		private static SortedList tsqlToCSharp2NullableTable;
		/// <summary>
		/// The only generic table; its indexer throws KeyNotFoundException for a missing key
		/// instead of returning null, so GetType fails loudly on unknown names.
		/// </summary>
		private static SortedList<string, Type> tsqlToType;

		/// <summary>
		/// Static constructor.
		/// </summary>
		static SqlServerTypeConverter() {
			// The init methods each build an independent table, so their order has no effect. A
			// duplicate key in any of them makes Add throw, which surfaces as
			// TypeInitializationException and leaves the whole class unusable.
			InitTsqlToSqlTable();
			InitTsqlToCSharpTable();
			InitTsqlToNullableTypesTable();
			InitTsqlToSqlDbTypeTable();
			InitTsqlToDbTypeTable();
			InitCsTypeToConvertMethodTable();

			InitTsqlToCSharp2NullableTable();
			InitTsqlToType();
		}
		
		/// <summary>
		/// Fill TSQL TO SQL conversion table.
		/// </summary>
		private static void InitTsqlToSqlTable() {
			// SortedList keeps keys sorted regardless of insertion order, so entries can be added
			// in any order, but each T-SQL name may appear only once.
			tsqlToSqlTable = new SortedList();

			tsqlToSqlTable.Add("bigint", "SqlInt64");
			tsqlToSqlTable.Add("binary", "SqlBinary");
			tsqlToSqlTable.Add("bit", "SqlBoolean");
			tsqlToSqlTable.Add("char", "SqlString");
			tsqlToSqlTable.Add("datetime", "SqlDateTime");
			tsqlToSqlTable.Add("decimal", "SqlDecimal");
			tsqlToSqlTable.Add("float", "SqlDouble");
			tsqlToSqlTable.Add("image", "SqlBinary");
			tsqlToSqlTable.Add("int", "SqlInt32");
			tsqlToSqlTable.Add("money", "SqlMoney");
			tsqlToSqlTable.Add("nchar", "SqlString");
			tsqlToSqlTable.Add("ntext", "SqlString");
			tsqlToSqlTable.Add("nvarchar", "SqlString");
			tsqlToSqlTable.Add("numeric", "SqlDecimal");
			tsqlToSqlTable.Add("real", "SqlSingle");
			tsqlToSqlTable.Add("smalldatetime", "SqlDateTime");
			tsqlToSqlTable.Add("smallint", "SqlInt16");
			tsqlToSqlTable.Add("smallmoney", "SqlMoney");
			// sql_variant has no SqlTypes counterpart here and falls back to Object.
			tsqlToSqlTable.Add("sql_variant", "Object");
			tsqlToSqlTable.Add("sysname", "SqlString");
			tsqlToSqlTable.Add("text", "SqlString");
			tsqlToSqlTable.Add("timestamp", "SqlBinary");
			tsqlToSqlTable.Add("tinyint", "SqlByte");
			tsqlToSqlTable.Add("varbinary", "SqlBinary");
			tsqlToSqlTable.Add("varchar", "SqlString");
			tsqlToSqlTable.Add("uniqueidentifier", "SqlGuid");
		}
		
		/// <summary>
		/// Fill TSQL TO C# conversion table.
		/// </summary>
		private static void InitTsqlToCSharpTable() {
			// Values are C# source text (keywords or type names), not Type objects, because they
			// are written into generated code.
			tsqlToCSharpTable = new SortedList();

			tsqlToCSharpTable.Add("bigint", "long");
			tsqlToCSharpTable.Add("binary", "byte[]");
			tsqlToCSharpTable.Add("bit", "bool");
			tsqlToCSharpTable.Add("char", "string");
			tsqlToCSharpTable.Add("datetime", "DateTime");
			// The decimal and numeric entries are reached only when scale is nonzero; scale 0 is
			// intercepted by TsqlToCSharp.
			tsqlToCSharpTable.Add("decimal", "decimal");
			tsqlToCSharpTable.Add("float", "double");
			tsqlToCSharpTable.Add("image", "byte[]");
			tsqlToCSharpTable.Add("int", "int");
			tsqlToCSharpTable.Add("money", "decimal");
			tsqlToCSharpTable.Add("nchar", "string");
			tsqlToCSharpTable.Add("ntext", "string");
			tsqlToCSharpTable.Add("nvarchar", "string");
			tsqlToCSharpTable.Add("numeric", "decimal");
			tsqlToCSharpTable.Add("real", "float");
			tsqlToCSharpTable.Add("smalldatetime", "DateTime");
			tsqlToCSharpTable.Add("smallint", "short");
			tsqlToCSharpTable.Add("smallmoney", "decimal");
			tsqlToCSharpTable.Add("sql_variant", "object");
			tsqlToCSharpTable.Add("sysname", "string");
			tsqlToCSharpTable.Add("text", "string");
			tsqlToCSharpTable.Add("timestamp", "byte[]");
			tsqlToCSharpTable.Add("tinyint", "byte");
			tsqlToCSharpTable.Add("varbinary", "byte[]");
			tsqlToCSharpTable.Add("varchar", "string");
			tsqlToCSharpTable.Add("uniqueidentifier", "Guid");
			tsqlToCSharpTable.Add("xml", "string");
		}

		/// <summary>
		/// Fills TSQL to type mapping table.
		/// </summary>
		private static void InitTsqlToType() {
			// Holds the CLR Type objects for the same names as the C# string table; typeof(Int64)
			// and typeof(long) are the same type, so the mixed spellings do not change results.
			tsqlToType = new SortedList<string, Type>();

			tsqlToType.Add("bigint", typeof(Int64));
			tsqlToType.Add("binary", typeof(byte[]));
			tsqlToType.Add("bit", typeof(bool));
			tsqlToType.Add("char", typeof(string));
			tsqlToType.Add("datetime", typeof(DateTime));
			tsqlToType.Add("decimal", typeof(decimal));
			tsqlToType.Add("float", typeof(double));
			tsqlToType.Add("image", typeof(byte[]));
			tsqlToType.Add("int", typeof(int));
			tsqlToType.Add("money", typeof(decimal));
			tsqlToType.Add("nchar", typeof(string));
			tsqlToType.Add("ntext", typeof(string));
			tsqlToType.Add("nvarchar", typeof(string));
			tsqlToType.Add("numeric", typeof(decimal));
			tsqlToType.Add("real", typeof(float));
			tsqlToType.Add("smalldatetime", typeof(DateTime));
			tsqlToType.Add("smallint", typeof(Int16));
			tsqlToType.Add("smallmoney", typeof(decimal));
			tsqlToType.Add("sql_variant", typeof(object));
			tsqlToType.Add("sysname", typeof(string));
			tsqlToType.Add("text", typeof(string));
			tsqlToType.Add("timestamp", typeof(byte[]));
			tsqlToType.Add("tinyint", typeof(byte));
			tsqlToType.Add("varbinary", typeof(byte[]));
			tsqlToType.Add("varchar", typeof(string));
			tsqlToType.Add("uniqueidentifier", typeof(Guid));
			tsqlToType.Add("xml", typeof(string));
		}

		/// <summary>
		/// Fill TSQL to C# nullable conversion table.
		/// </summary>
		private static void InitTsqlToCSharp2NullableTable() {
			// Value types get a trailing "?" to make them Nullable<T>, while string, byte[] and
			// object stay unchanged because they can already hold null.
			tsqlToCSharp2NullableTable = new SortedList();

			tsqlToCSharp2NullableTable.Add("bigint", "long?");
			tsqlToCSharp2NullableTable.Add("binary", "byte[]");
			tsqlToCSharp2NullableTable.Add("bit", "bool?");
			tsqlToCSharp2NullableTable.Add("char", "string");
			tsqlToCSharp2NullableTable.Add("datetime", "DateTime?");
			tsqlToCSharp2NullableTable.Add("decimal", "decimal?");
			tsqlToCSharp2NullableTable.Add("float", "double?");
			tsqlToCSharp2NullableTable.Add("image", "byte[]");
			tsqlToCSharp2NullableTable.Add("int", "int?");
			tsqlToCSharp2NullableTable.Add("money", "decimal?");
			tsqlToCSharp2NullableTable.Add("nchar", "string");
			tsqlToCSharp2NullableTable.Add("ntext", "string");
			tsqlToCSharp2NullableTable.Add("nvarchar", "string");
			tsqlToCSharp2NullableTable.Add("numeric", "decimal?");
			tsqlToCSharp2NullableTable.Add("real", "float?");
			tsqlToCSharp2NullableTable.Add("smalldatetime", "DateTime?");
			tsqlToCSharp2NullableTable.Add("smallint", "short?");
			tsqlToCSharp2NullableTable.Add("smallmoney", "decimal?");
			tsqlToCSharp2NullableTable.Add("sql_variant", "object");
			tsqlToCSharp2NullableTable.Add("sysname", "string");
			tsqlToCSharp2NullableTable.Add("text", "string");
			tsqlToCSharp2NullableTable.Add("timestamp", "byte[]");
			tsqlToCSharp2NullableTable.Add("tinyint", "byte?");
			tsqlToCSharp2NullableTable.Add("varbinary", "byte[]");
			tsqlToCSharp2NullableTable.Add("varchar", "string");
			tsqlToCSharp2NullableTable.Add("uniqueidentifier", "Guid?");
			tsqlToCSharp2NullableTable.Add("xml", "string");
		}


		/// <summary>
		/// Fill TSQL TO C# nullable types conversion table.
		/// </summary>
		private static void InitTsqlToNullableTypesTable() {
			// Value types map to names with a Nullable prefix, while reference types keep the same
			// name as in the C# table; uniqueidentifier maps to SqlGuid.
			tsqlToNullableTypesTable = new SortedList();

			tsqlToNullableTypesTable.Add("bigint", "NullableInt64");
			tsqlToNullableTypesTable.Add("binary", "byte[]");
			tsqlToNullableTypesTable.Add("bit", "NullableBoolean");
			tsqlToNullableTypesTable.Add("char", "string");
			tsqlToNullableTypesTable.Add("datetime", "NullableDateTime");
			tsqlToNullableTypesTable.Add("decimal", "NullableDecimal");
			tsqlToNullableTypesTable.Add("float", "NullableDouble");
			tsqlToNullableTypesTable.Add("image", "byte[]");
			tsqlToNullableTypesTable.Add("int", "NullableInt32");
			tsqlToNullableTypesTable.Add("money", "NullableDecimal");
			tsqlToNullableTypesTable.Add("nchar", "string");
			tsqlToNullableTypesTable.Add("ntext", "string");
			tsqlToNullableTypesTable.Add("nvarchar", "string");
			tsqlToNullableTypesTable.Add("numeric", "NullableDecimal");
			tsqlToNullableTypesTable.Add("real", "NullableSingle");
			tsqlToNullableTypesTable.Add("smalldatetime", "NullableDateTime");
			tsqlToNullableTypesTable.Add("smallint", "NullableInt16");
			tsqlToNullableTypesTable.Add("smallmoney", "NullableDecimal");
			tsqlToNullableTypesTable.Add("sql_variant", "object");
			tsqlToNullableTypesTable.Add("sysname", "string");
			tsqlToNullableTypesTable.Add("text", "string");
			tsqlToNullableTypesTable.Add("timestamp", "byte[]");
			tsqlToNullableTypesTable.Add("tinyint", "NullableByte");
			tsqlToNullableTypesTable.Add("varbinary", "byte[]");
			tsqlToNullableTypesTable.Add("varchar", "string");
			tsqlToNullableTypesTable.Add("xml", "string");
			tsqlToNullableTypesTable.Add("uniqueidentifier", "SqlGuid");
		}

        /// <summary>
		/// Fill TSQL TO SqlDbType conversion table.
        /// </summary>
		private static void InitTsqlToSqlDbTypeTable() {
			// Values are SqlDbType member names as text, for emitting into generated parameter
			// code.
			tsqlToSqlDbTypeTable = new SortedList();

			tsqlToSqlDbTypeTable.Add("bigint", "BigInt");
			tsqlToSqlDbTypeTable.Add("binary", "Binary");
			tsqlToSqlDbTypeTable.Add("bit", "Bit");
			tsqlToSqlDbTypeTable.Add("char", "Char");
			tsqlToSqlDbTypeTable.Add("datetime", "DateTime");
			tsqlToSqlDbTypeTable.Add("decimal", "Decimal");
			tsqlToSqlDbTypeTable.Add("float", "Float");
			tsqlToSqlDbTypeTable.Add("image", "Image");
			tsqlToSqlDbTypeTable.Add("int", "Int");
			tsqlToSqlDbTypeTable.Add("money", "Money");
			tsqlToSqlDbTypeTable.Add("nchar", "NChar");
			tsqlToSqlDbTypeTable.Add("ntext", "NText");
			tsqlToSqlDbTypeTable.Add("nvarchar", "NVarChar");
			// numeric shares Decimal with decimal, and sysname below is emitted as VarChar.
			tsqlToSqlDbTypeTable.Add("numeric", "Decimal");
			tsqlToSqlDbTypeTable.Add("real", "Real");
			tsqlToSqlDbTypeTable.Add("smalldatetime", "SmallDateTime");
			tsqlToSqlDbTypeTable.Add("smallint", "SmallInt");
			tsqlToSqlDbTypeTable.Add("smallmoney", "SmallMoney");
			tsqlToSqlDbTypeTable.Add("sql_variant", "Variant");
			tsqlToSqlDbTypeTable.Add("sysname", "VarChar");
			tsqlToSqlDbTypeTable.Add("text", "Text");
			tsqlToSqlDbTypeTable.Add("timestamp", "Timestamp");
			tsqlToSqlDbTypeTable.Add("tinyint", "TinyInt");
			tsqlToSqlDbTypeTable.Add("varbinary", "VarBinary");
			tsqlToSqlDbTypeTable.Add("varchar", "VarChar");
			tsqlToSqlDbTypeTable.Add("uniqueidentifier", "UniqueIdentifier");
			tsqlToSqlDbTypeTable.Add("xml", "Xml");
        }

        /// <summary>
		/// Fill TSQL TO DbType conversion table.
        /// </summary>
        private static void InitTsqlToDbTypeTable()
        {
			// Values are System.Data.DbType member names as text for provider-neutral parameters.
			tsqlToDbTypeTable = new SortedList();

			tsqlToDbTypeTable.Add("bigint", "Int64");
			tsqlToDbTypeTable.Add("binary", "Binary");
			tsqlToDbTypeTable.Add("bit", "Boolean");
			// char maps to AnsiStringFixedLength and nchar to StringFixedLength; the N prefix
			// selects the Unicode DbType variants, and the same holds for varchar/nvarchar below.
			tsqlToDbTypeTable.Add("char", "AnsiStringFixedLength");
			tsqlToDbTypeTable.Add("datetime", "DateTime");
			tsqlToDbTypeTable.Add("decimal", "Decimal");
			tsqlToDbTypeTable.Add("float", "Double");
			tsqlToDbTypeTable.Add("image", "Binary");
			tsqlToDbTypeTable.Add("int", "Int32");
			tsqlToDbTypeTable.Add("money", "Currency");
			tsqlToDbTypeTable.Add("nchar", "StringFixedLength");
			tsqlToDbTypeTable.Add("ntext", "String");
			tsqlToDbTypeTable.Add("nvarchar", "String");
			tsqlToDbTypeTable.Add("numeric", "Decimal");
			tsqlToDbTypeTable.Add("real", "Single");
			tsqlToDbTypeTable.Add("smalldatetime", "DateTime");
			tsqlToDbTypeTable.Add("smallint", "Int16");
			tsqlToDbTypeTable.Add("smallmoney", "Currency");
			tsqlToDbTypeTable.Add("sql_variant", "Object");
			tsqlToDbTypeTable.Add("sysname", "AnsiString");
			tsqlToDbTypeTable.Add("text", "AnsiString");
			tsqlToDbTypeTable.Add("timestamp", "Binary");
			tsqlToDbTypeTable.Add("tinyint", "Byte");
			tsqlToDbTypeTable.Add("varbinary", "Binary");
			tsqlToDbTypeTable.Add("varchar", "AnsiString");
			tsqlToDbTypeTable.Add("uniqueidentifier", "Guid");
			tsqlToDbTypeTable.Add("xml", "Xml");
        }

        /// <summary>
        /// Fill C#Type to convert method conversion table.
        /// </summary>
        private static void InitCsTypeToConvertMethodTable()
        {
            // Values are System.Convert method names. For example, TsqlToCSharp("int", 10, 0)
            // yields "int", which maps to "ToInt32". C# names with no entry, such as "byte[]",
            // "Guid" or "object", have no Convert method listed and yield null.
            csTypeToConvertMethodTable = new System.Collections.SortedList();

            csTypeToConvertMethodTable.Add("bool", "ToBoolean");
            csTypeToConvertMethodTable.Add("byte", "ToByte");
            csTypeToConvertMethodTable.Add("char", "ToChar");
            csTypeToConvertMethodTable.Add("DateTime", "ToDateTime");
            csTypeToConvertMethodTable.Add("decimal", "ToDecimal");
            csTypeToConvertMethodTable.Add("double", "ToDouble");
            csTypeToConvertMethodTable.Add("short", "ToInt16");
            csTypeToConvertMethodTable.Add("int", "ToInt32");
            csTypeToConvertMethodTable.Add("long", "ToInt64");
            csTypeToConvertMethodTable.Add("sbyte", "ToSByte");
            csTypeToConvertMethodTable.Add("float", "ToSingle");
            csTypeToConvertMethodTable.Add("string", "ToString");
            csTypeToConvertMethodTable.Add("ushort", "ToUInt16");
            csTypeToConvertMethodTable.Add("uint", "ToUInt32");
            csTypeToConvertMethodTable.Add("ulong", "ToUInt64");
        }

        /// <summary>
		/// Convert TSQL type to SQL type.
        /// </summary>
		/// <param name="tsqlType">TSQL type.</param>
		/// <returns>SQL type.</returns>
		public static string TsqlToSql(string tsqlType) {
			// An unknown name returns null rather than throwing, so callers must handle a null
			// result.
			string toReturn = (string)tsqlToSqlTable[tsqlType];
			return toReturn;
		}

        /// <summary>
		/// Returns C#-like string that represents the TSQL type.
        /// </summary>
        /// <param name="tsqlType">TSQL type.</param>
        /// <param name="precision">Type precision.</param>
        /// <param name="scale">Type scale.</param>
        /// <returns>String that represents the TSQL type.</returns>
        public static string TsqlToCSharp(string tsqlType, int precision, int scale) {

			// Fixed-point number with scale = 0.
			if (IsTsqlFixedInteger(tsqlType, scale)) {
				// The precision bounds the largest value. With precision 4 the maximum is 9999,
				// which fits in a short (max 32767). With precision 9 the maximum is 999,999,999,
				// which fits in an int. Precision 10 and above needs long. So decimal(4,0) gives
				// "short", numeric(9,0) gives "int" and decimal(18,0) gives "long".
				if (precision < 5)
					return "short";
				else if (precision < 10)
					return "int";
				return "long";
			}

			// Every other case, including decimal(10,2), goes to the table; decimal(10,2) yields
			// "decimal". Unknown names yield null.
			return (string)tsqlToCSharpTable[tsqlType];
		}

        /// <summary>
		/// Returns the CLR type that represents the SQL Server type.
        /// </summary>
		/// <param name="tsqlType">TSQL type.</param>
		/// <param name="precision">Type precision.</param>
		/// <param name="scale">Type scale.</param>
		/// <returns>Type that represents the TSQL type.</returns>
        public static Type GetType(string tsqlType, int precision, int scale) {
            // Fixed-point number with scale = 0.
            if (IsTsqlFixedInteger(tsqlType, scale))
            {
                // Same precision bounds as TsqlToCSharp, returning Type objects: decimal(4,0)
                // gives Int16 and decimal(12,0) gives Int64.
                if (precision < 5) return typeof(Int16);
                else if (precision < 10)
                    return typeof(Int32);
                return typeof(Int64);
            }
            // Unlike the string lookups, a name missing from this table throws
            // KeyNotFoundException.
            return tsqlToType[tsqlType];
        }

        /// <summary>
		/// Returns C# base type string.
        /// </summary>
        /// <param name="tsqlType">TSQL type.</param>
        /// <param name="precision">Type precision.</param>
        /// <param name="scale">Type scale.</param>
        /// <returns>C# base type string.</returns>
        public static string TsqlToCsharp2Nullable(string tsqlType, int precision, int scale) {
            // Fixed-point number with scale = 0.
			if (IsTsqlFixedInteger(tsqlType, scale))
            {
                // Same precision bounds as TsqlToCSharp, with the nullable suffix: numeric(7,0)
                // gives "int?".
                if (precision < 5)
                    return "short?";
                else if (precision < 10)
                    return "int?";
                return "long?";
            }
            // Reference mappings come back without "?": "nvarchar" gives "string" and "int" gives
            // "int?".
            return (string)tsqlToCSharp2NullableTable[tsqlType];
        }

        /// <summary>
		/// Returns C#-like string that represents the TSQL type and is nullable.
        /// </summary>
        /// <param name="tsqlType">TSQL type.</param>
        /// <param name="precision">Type precision.</param>
        /// <param name="scale">Type scale.</param>
        /// <returns>String that represents the TSQL type.</returns>
        public static string TsqlToNullableType(string tsqlType, int precision, int scale)
        {

            // Fixed-point number with scale = 0.
			if (IsTsqlFixedInteger(tsqlType, scale)) {
				// Same precision bounds, returning the Nullable-prefixed names: decimal(3,0) gives
				// "NullableInt16".
				if (precision < 5)
                    return "NullableInt16";
                else if (precision < 10)
                    return "NullableInt32";
                return "NullableInt64";
            }
            // Unknown names yield null.
            return (string)tsqlToNullableTypesTable[tsqlType];
        }


        /// <summary>
		/// Returns SqlDbType string that represents the TSQL type.
        /// </summary>
		/// <param name="tsqlType">TSQL type.</param>
		/// <returns>String that represents the SqlDbType.</returns>
		public static string TsqlToSqlDbType(string tsqlType) {
			// Unknown names yield null; numeric and decimal both give "Decimal" whatever their
			// scale, because this lookup takes no precision or scale.
			string toReturn = (string)tsqlToSqlDbTypeTable[tsqlType];
			return toReturn;
		}

        /// <summary>
        /// Returns TSQL-to-DbType table.
        /// </summary>
        /// <param name="tsqlType">TSQL type.</param>
        /// <returns>String that represents the DbType.</returns>
        public static string TsqlToDbType(string tsqlType)
        {
            // Like the other string lookups, an unknown name yields null instead of throwing.
            return (string)tsqlToDbTypeTable[tsqlType];
        }

		/// <summary>
		/// Returns true if type is value type.
		/// </summary>
		/// <param name="tsqlType">TSQL type.</param>
		/// <returns>True if type is value type.</returns>
		public static bool IsTsqlValueType(string tsqlType) {
			// Lists exactly the names whose C# mapping is string, byte[] or object. Every other
			// input, including an unknown name or null (which matches no case), falls through to
			// true.
			switch (tsqlType) {
				case "binary":
				case "char":
				case "image":
				case "nchar":
				case "ntext":
				case "nvarchar":
				case "sql_variant":
				case "sysname":
				case "text":
				case "timestamp":
				case "varbinary":
				case "varchar":
				case "xml":
					return false;
			}
			return true;
		}

        /// <summary>
        /// Returns convert method name for given C# type.
        /// </summary>
        /// <param name="csType">C# type.</param>
        /// <returns>Convert method name.</returns>
        public static string GetConvertMethodByCSharpType(string csType)
        {
            // The as cast turns a missing key into null rather than throwing.
            return csTypeToConvertMethodTable[csType] as string;
        }

		/// <summary>
		/// Returns true if TSQL type is fixed-point.
		/// </summary>
		/// <param name="tsqlType">TSQL type.</param>
		/// <returns>True if TSQL type is fixed-point.</returns>
		private static bool IsTsqlFixedPoint(string tsqlType) {
			// Only decimal and numeric count here; money and smallmoney are also exact numerics
			// but always go through the tables.
			switch (tsqlType) {
				case "decimal":
				case "numeric":
					return true;
				default:
					return false;
			}
		}
		
		/// <summary>
		/// HelperFunction that determines if an attribute is fixed-point and scale = 0.
		/// </summary>
		/// <param name="tsqlType">TSQL type.</param>
		/// <param name="scale">Attribute scale.</param>
		/// <returns>True if TSQL type is fixed-point.</returns>
		private static bool IsTsqlFixedInteger(string tsqlType, int scale) {
			// Both conditions must hold. numeric(5,0) qualifies, numeric(5,2) fails on scale, and
			// int fails on type, so int keeps its table mapping whatever precision is passed.
			bool toReturn = (IsTsqlFixedPoint(tsqlType) && scale == 0);
			return toReturn;
		}
    }
}
