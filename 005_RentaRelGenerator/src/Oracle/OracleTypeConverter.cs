/*
 * Maps Oracle type names to four target forms: C# type keywords, nullable C# type keywords, DbType
 * member names held as text, and System.Type objects. The static constructor builds one SortedList
 * per form, keyed by upper-case Oracle names, before any member is used. The three precision-aware
 * lookups first upper-case the name. They then send NUMBER, DECIMAL, DEC and NUMERIC with scale 0
 * through a precision ladder that picks a short, int or long form. Every other name goes to that
 * lookup's table, as do those four with nonzero scale, and the indexer throws KeyNotFoundException
 * for any name the table lacks. The remaining predicates classify a name as value type,
 * variable-length or cursor using fixed switch lists.
 */
using System;
using System.Collections.Generic;

namespace RentaRel.Generator.Oracle
{
	/// <summary>
	/// Performs conversion from Oracle types to CSharp and DataSet types.
	/// 
	/// http://download-uk.oracle.com/docs/cd/B28359_01/win.111/b28375/featOraCommand.htm
	/// </summary>
	static class OracleTypeConverter {
		/// <summary>
		/// Holds keyword-form C# types such as "int", "byte[]" and "DateTime". It cannot be
		/// readonly because it is assigned inside InitOraToCSharpTable, and C# only allows a static
		/// readonly field to be assigned in the static constructor or its initializer.
		/// </summary>
		private static SortedList<string, string> oraToCSharpTable;
		/// <summary>
		/// Holds runtime Type objects for the same keys. Because the field is readonly, the static
		/// constructor assigns it from CreateOraToType's return value instead of letting that
		/// method set the field.
		/// </summary>
		private static readonly SortedList<string, Type> oraToType;

		/// <summary>
		/// Initializes the type converter table.
		/// </summary>
		static OracleTypeConverter() {
			// Runs once, before the first access to any member, so every lookup sees all four
			// tables fully built. The tables do not depend on each other, so the order of these
			// calls does not matter. A duplicate key in any table makes construction throw, and
			// each later use of the class then fails with TypeInitializationException.
			oraToType = CreateOraToType();
			InitOraToCSharpTable();
			InitOraToCSharp2NullableTable();
			InitOraToDbTypeTable();
		}

		/// <summary>
		/// Initializes the Oracle type to CSharp type converter table.
		/// </summary>
		private static void InitOraToCSharpTable() {
			// Keys are exact upper-case strings, including the digit forms TIMESTAMP(0) to
			// TIMESTAMP(9) with and without the time zone suffixes. A name spaced or formatted
			// differently, such as "TIMESTAMP (6)", is not found.
			oraToCSharpTable = new SortedList<string, string>();
			oraToCSharpTable.Add("BFILE", "byte[]");
			oraToCSharpTable.Add("BINARY_DOUBLE", "double");
			oraToCSharpTable.Add("BINARY_FLOAT", "float");
			oraToCSharpTable.Add("BINARY_INTEGER", "int");
			oraToCSharpTable.Add("BLOB", "byte[]");
			oraToCSharpTable.Add("CHAR", "string");
			oraToCSharpTable.Add("CLOB", "string");
			oraToCSharpTable.Add("DATE", "DateTime");
			oraToCSharpTable.Add("DEC", "decimal");
			oraToCSharpTable.Add("DECIMAL", "decimal");
			oraToCSharpTable.Add("DOUBLE PRECISION", "double");
			oraToCSharpTable.Add("FLOAT", "float");
			oraToCSharpTable.Add("INT", "int");
			oraToCSharpTable.Add("INTEGER", "int");
			oraToCSharpTable.Add("LONG", "string");
			oraToCSharpTable.Add("LONG RAW", "byte[]");
			oraToCSharpTable.Add("NCHAR", "string");
			oraToCSharpTable.Add("NCLOB", "string");
			// Plain NUMBER reaches this entry only with nonzero scale, because every lookup sends
			// scale-0 NUMBER through the integer ladder before reading the table.
			oraToCSharpTable.Add("NUMBER", "decimal");
			oraToCSharpTable.Add("NUMERIC", "decimal");
			oraToCSharpTable.Add("NVARCHAR2", "string");
			oraToCSharpTable.Add("PLS_INTEGER", "int");
			oraToCSharpTable.Add("RAW", "byte[]");
			oraToCSharpTable.Add("ROWID", "string");
			// SMALLINT, INT and INTEGER are outside the decimal family checked by IsOraFixedPoint,
			// so they always map through the table whatever precision is passed.
			oraToCSharpTable.Add("SMALLINT", "short");
			oraToCSharpTable.Add("TIMESTAMP", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(0)", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(1)", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(2)", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(3)", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(4)", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(5)", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(6)", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(7)", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(8)", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(9)", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP WITH TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(0) WITH TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(1) WITH TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(2) WITH TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(3) WITH TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(4) WITH TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(5) WITH TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(6) WITH TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(7) WITH TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(8) WITH TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(9) WITH TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP WITH LOCAL TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(0) WITH LOCAL TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(1) WITH LOCAL TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(2) WITH LOCAL TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(3) WITH LOCAL TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(4) WITH LOCAL TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(5) WITH LOCAL TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(6) WITH LOCAL TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(7) WITH LOCAL TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(8) WITH LOCAL TIME ZONE", "DateTime");
			oraToCSharpTable.Add("TIMESTAMP(9) WITH LOCAL TIME ZONE", "DateTime");
			oraToCSharpTable.Add("UNDEFINED", "object");
			oraToCSharpTable.Add("VARCHAR", "string");
			oraToCSharpTable.Add("VARCHAR2", "string");
			oraToCSharpTable.Add("XMLTYPE", "string");
			oraToCSharpTable.Add("PL/SQL BOOLEAN", "bool");
			oraToCSharpTable.Add("BOOLEAN", "bool");
			oraToCSharpTable.Add("STRING", "string");
		}

		/// <summary>
		/// Converts Oracle type to CSharp type.
		/// </summary>
		public static string OraToCSharp(string oraType, int precision, int scale) {
			// Upper-casing lets callers pass names in any case. A null oraType throws
			// NullReferenceException here.
			oraType = oraType.ToUpper();
			// Integer-valued decimal types get a sized integer instead of decimal. With scale 0,
			// precision 3 gives "short", 8 gives "int", 12 gives "long", and precision 0 or below
			// gives "int".
			if (IsOraFixedInteger(oraType, scale)) {
				if (precision <= 0)
					return "int";
				else if (precision < 5)
					return "short";
				else if (precision < 10)
					return "int";
				else
					return "long";
			}
			// Reached for non-decimal names and for decimal names with nonzero scale; for example,
			// NUMBER with precision 10 and scale 2 gives "decimal". Names missing from the table
			// throw KeyNotFoundException.
			return oraToCSharpTable[oraType];
		}

		/// <summary>
		/// Initializes dictionary for conversion from Oracle type to Dataset type.
		/// </summary>
		private static SortedList<string, Type> CreateOraToType() {
			// The collection initializer calls Add for each pair, so a duplicate key throws here
			// just as in the Init methods. Each entry pairs with oraToCSharpTable: float there is
			// Single here, short is Int16, and int is Int32.
			return new SortedList<string, Type>{
			  {"BFILE", typeof(byte[])},
              {"BINARY_DOUBLE", typeof(Double)},
              {"BINARY_FLOAT", typeof(Single)},
              {"BINARY_INTEGER", typeof(System.Int32)},
              {"BLOB", typeof(byte[])},
              {"CHAR", typeof(string)},
              {"CLOB", typeof(string)},
              {"DATE", typeof(DateTime)},
              {"DEC", typeof(Decimal)},
              {"DECIMAL", typeof(Decimal)},
              {"DOUBLE PRECISION", typeof(Double)},
              {"FLOAT", typeof(Single)},
              {"INT", typeof(System.Int32)},
              {"INTEGER", typeof(System.Int32)},
              {"LONG", typeof(string)},
              {"LONG RAW", typeof(byte[])},
              {"NCHAR", typeof(string)},
              {"NCLOB", typeof(string)},
              {"NUMBER", typeof(Decimal)},
              {"NUMERIC", typeof(Decimal)},
              {"NVARCHAR2", typeof(string)},
              {"PLS_INTEGER", typeof(System.Int32)},
              {"RAW", typeof(byte[])},
              {"ROWID", typeof(string)},
              {"SMALLINT", typeof(System.Int16)},
              {"TIMESTAMP", typeof(DateTime)},
              {"TIMESTAMP(0)", typeof(DateTime)},
              {"TIMESTAMP(1)", typeof(DateTime)},
              {"TIMESTAMP(2)", typeof(DateTime)},
              {"TIMESTAMP(3)", typeof(DateTime)},
              {"TIMESTAMP(4)", typeof(DateTime)},
              {"TIMESTAMP(5)", typeof(DateTime)},
              {"TIMESTAMP(6)", typeof(DateTime)},
              {"TIMESTAMP(7)", typeof(DateTime)},
              {"TIMESTAMP(8)", typeof(DateTime)},
              {"TIMESTAMP(9)", typeof(DateTime)},
              {"TIMESTAMP WITH TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(0) WITH TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(1) WITH TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(2) WITH TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(3) WITH TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(4) WITH TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(5) WITH TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(6) WITH TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(7) WITH TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(8) WITH TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(9) WITH TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP WITH LOCAL TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(0) WITH LOCAL TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(1) WITH LOCAL TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(2) WITH LOCAL TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(3) WITH LOCAL TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(4) WITH LOCAL TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(5) WITH LOCAL TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(6) WITH LOCAL TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(7) WITH LOCAL TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(8) WITH LOCAL TIME ZONE", typeof(DateTime)},
              {"TIMESTAMP(9) WITH LOCAL TIME ZONE", typeof(DateTime)},
              {"UNDEFINED", typeof(object)},
              {"VARCHAR", typeof(string)},
              {"VARCHAR2", typeof(string)},
              {"XMLTYPE", typeof(string)},
              {"PL/SQL BOOLEAN", typeof(bool)},
              {"BOOLEAN", typeof(bool)},
              {"STRING", typeof(string)}
          };
		}

		/// <summary>
		/// Converts Oracle type to Dataset type.
		/// </summary>
		public static Type GetType(string oraType, int precision, int scale) {
			// Upper-cases with the invariant culture before the ladder and the table lookup.
			oraType = oraType.ToUpperInvariant();

			// Uses the same ladder as OraToCSharp, returning Int16, Int32 or Int64. Keeping the
			// thresholds 5 and 10 equal across the three lookups keeps the generated keyword and
			// the returned Type matching for the same column.
			if (IsOraFixedInteger(oraType, scale)) {
				if (precision <= 0)
					return typeof(System.Int32);
				else if (precision < 5)
					return typeof(System.Int16);
				else if (precision < 10)
					return typeof(System.Int32);
				else
					return typeof(System.Int64);
			}
			return oraToType[oraType];
		}

		/// <summary>
		/// Initializes the Oracle type to CSharp type converter table for nullable reference types.
		/// </summary>
		private static void InitOraToCSharp2NullableTable() {
			// Value types become nullable forms with a trailing "?", while byte[], string and
			// object stay unchanged because those types already accept null.
			oraToCSharp2NullableTable = new SortedList<string, string>();
			oraToCSharp2NullableTable.Add("BFILE", "byte[]");
			oraToCSharp2NullableTable.Add("BINARY_DOUBLE", "double?");
			oraToCSharp2NullableTable.Add("BINARY_FLOAT", "float?");
			oraToCSharp2NullableTable.Add("BINARY_INTEGER", "int?");
			oraToCSharp2NullableTable.Add("BLOB", "byte[]");
			oraToCSharp2NullableTable.Add("CHAR", "string");
			oraToCSharp2NullableTable.Add("CLOB", "string");
			oraToCSharp2NullableTable.Add("DATE", "DateTime?");
			oraToCSharp2NullableTable.Add("DEC", "decimal?");
			oraToCSharp2NullableTable.Add("DECIMAL", "decimal?");
			oraToCSharp2NullableTable.Add("DOUBLE PRECISION", "double?");
			oraToCSharp2NullableTable.Add("FLOAT", "float?");
			oraToCSharp2NullableTable.Add("INT", "int?");
			oraToCSharp2NullableTable.Add("INTEGER", "int?");
			oraToCSharp2NullableTable.Add("LONG", "string");
			oraToCSharp2NullableTable.Add("LONG RAW", "byte[]");
			oraToCSharp2NullableTable.Add("NCHAR", "string");
			oraToCSharp2NullableTable.Add("NCLOB", "string");
			oraToCSharp2NullableTable.Add("NUMBER", "decimal?");
			oraToCSharp2NullableTable.Add("NUMERIC", "decimal?");
			oraToCSharp2NullableTable.Add("NVARCHAR2", "string");
			oraToCSharp2NullableTable.Add("PLS_INTEGER", "int?");
			oraToCSharp2NullableTable.Add("RAW", "byte[]");
			oraToCSharp2NullableTable.Add("ROWID", "string");
			oraToCSharp2NullableTable.Add("SMALLINT", "short?");
			oraToCSharp2NullableTable.Add("TIMESTAMP", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(0)", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(1)", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(2)", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(3)", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(4)", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(5)", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(6)", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(7)", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(8)", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(9)", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP WITH TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(0) WITH TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(1) WITH TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(2) WITH TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(3) WITH TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(4) WITH TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(5) WITH TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(6) WITH TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(7) WITH TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(8) WITH TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(9) WITH TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP WITH LOCAL TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(0) WITH LOCAL TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(1) WITH LOCAL TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(2) WITH LOCAL TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(3) WITH LOCAL TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(4) WITH LOCAL TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(5) WITH LOCAL TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(6) WITH LOCAL TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(7) WITH LOCAL TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(8) WITH LOCAL TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("TIMESTAMP(9) WITH LOCAL TIME ZONE", "DateTime?");
			oraToCSharp2NullableTable.Add("UNDEFINED", "object");
			oraToCSharp2NullableTable.Add("VARCHAR", "string");
			oraToCSharp2NullableTable.Add("VARCHAR2", "string");
			oraToCSharp2NullableTable.Add("XMLTYPE", "string");
			oraToCSharp2NullableTable.Add("PL/SQL BOOLEAN", "bool?");
			oraToCSharp2NullableTable.Add("BOOLEAN", "bool?");
			oraToCSharp2NullableTable.Add("STRING", "string");
		}

		/// <summary>
		/// The field is declared after its init method, which has no effect, since the static
		/// constructor assigns it before any read.
		/// </summary>
		private static SortedList<string, string> oraToCSharp2NullableTable;

		/// <summary>
		/// Converts Oracle type to CSharp2 nullable reference type.
		/// </summary>
		public static string OraToCsharp2Nullable(string oraType, int precision, int scale) {
			// Same upper-casing and ladder as OraToCSharp, with "?" appended: scale 0 with
			// precision 4 gives "short?", and with precision 18 gives "long?".
			oraType = oraType.ToUpper();
			if (IsOraFixedInteger(oraType, scale)) {
				if (precision <= 0)
					return "int?";
				else if (precision < 5)
					return "short?";
				else if (precision < 10)
					return "int?";
				else
					return "long?";
			}
			// Decimal-family names with nonzero scale map to "decimal?". Unlisted names throw
			// KeyNotFoundException.
			return oraToCSharp2NullableTable[oraType];
		}

		/// <summary>
		/// Initializes conversion table for converting of Oracle types to DbType types.
		/// </summary>
		private static void InitOraToDbTypeTable() {
			// Values are DbType member names as text, not enum values. CHAR and NCHAR map to
			// fixed-length variants; CHAR, VARCHAR, VARCHAR2, CLOB, LONG and ROWID map to Ansi
			// variants; NCLOB, NVARCHAR2 and XMLTYPE map to String.
			oraToDbTypeTable = new SortedList<string, string>();
			oraToDbTypeTable.Add("BFILE", "Binary");
			oraToDbTypeTable.Add("BINARY_DOUBLE", "Double");
			oraToDbTypeTable.Add("BINARY_FLOAT", "Single");
			oraToDbTypeTable.Add("BINARY_INTEGER", "Int32");
			oraToDbTypeTable.Add("BLOB", "Binary");
			oraToDbTypeTable.Add("CHAR", "AnsiStringFixedLength");
			oraToDbTypeTable.Add("CLOB", "AnsiString");
			oraToDbTypeTable.Add("DATE", "DateTime");
			oraToDbTypeTable.Add("DEC", "Decimal");
			oraToDbTypeTable.Add("DECIMAL", "Decimal");
			oraToDbTypeTable.Add("DOUBLE PRECISION", "Double");
			oraToDbTypeTable.Add("FLOAT", "Single");
			oraToDbTypeTable.Add("INT", "Int32");
			oraToDbTypeTable.Add("INTEGER", "Int32");
			oraToDbTypeTable.Add("LONG", "AnsiString");
			oraToDbTypeTable.Add("LONG RAW", "Binary");
			oraToDbTypeTable.Add("NCHAR", "StringFixedLength");
			oraToDbTypeTable.Add("NCLOB", "String");
			oraToDbTypeTable.Add("NUMBER", "Decimal");
			oraToDbTypeTable.Add("NUMERIC", "Decimal");
			oraToDbTypeTable.Add("NVARCHAR2", "String");
			oraToDbTypeTable.Add("PLS_INTEGER", "Int32");
			oraToDbTypeTable.Add("RAW", "Binary");
			oraToDbTypeTable.Add("ROWID", "AnsiString");
			oraToDbTypeTable.Add("SMALLINT", "Int16");
			oraToDbTypeTable.Add("TIMESTAMP", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(0)", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(1)", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(2)", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(3)", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(4)", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(5)", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(6)", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(7)", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(8)", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(9)", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP WITH TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(0) WITH TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(1) WITH TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(2) WITH TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(3) WITH TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(4) WITH TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(5) WITH TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(6) WITH TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(7) WITH TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(8) WITH TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(9) WITH TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP WITH LOCAL TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(0) WITH LOCAL TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(1) WITH LOCAL TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(2) WITH LOCAL TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(3) WITH LOCAL TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(4) WITH LOCAL TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(5) WITH LOCAL TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(6) WITH LOCAL TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(7) WITH LOCAL TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(8) WITH LOCAL TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("TIMESTAMP(9) WITH LOCAL TIME ZONE", "DateTime");
			oraToDbTypeTable.Add("UNDEFINED", "Object");
			oraToDbTypeTable.Add("VARCHAR", "AnsiString");
			oraToDbTypeTable.Add("VARCHAR2", "AnsiString");
			oraToDbTypeTable.Add("XMLTYPE", "String");
			oraToDbTypeTable.Add("PL/SQL BOOLEAN", "Boolean");
			oraToDbTypeTable.Add("BOOLEAN", "Boolean");
			oraToDbTypeTable.Add("STRING", "String");
			// The two cursor names appear only in this table. OraToDbType therefore resolves them,
			// while OraToCSharp, OraToCsharp2Nullable and GetType throw KeyNotFoundException for
			// them. IsCursor recognizes the same two names.
			oraToDbTypeTable.Add("REF CURSOR", "Object");
			oraToDbTypeTable.Add("SYS_REFCURSOR", "Object");
		}

		/// <summary>
		/// As with the nullable table, the field's position after its init method does not affect
		/// when it is filled.
		/// </summary>
		private static SortedList<string, string> oraToDbTypeTable;

		/// <summary>
		/// Looks up the name exactly as given, with no upper-casing and no precision or scale
		/// handling, so the caller must pass the upper-case key. NUMBER gives "Decimal" whatever
		/// its scale, unlike the C# and Type lookups.
		/// </summary>
		public static string OraToDbType(string oraType) {
			return oraToDbTypeTable[oraType];
		}


		/// <summary>
		/// Returns true if the Oracle type represents an integer with no decimals.
		/// </summary>
		private static bool IsOraFixedInteger(string oraType, int scale) {
			// Returns true only for the four decimal-family names with scale exactly 0. NUMBER
			// with scale 2 returns false, and so does BINARY_INTEGER with scale 0.
			oraType = oraType.ToUpper();
			return IsOraFixedPoint(oraType) && scale == 0;
		}

		/// <summary>
		/// Returns true if the Oracle type represents a number with decimals.
		/// </summary>
		private static bool IsOraFixedPoint(string oraType) {
			// The result depends only on the name; scale is tested by the caller,
			// IsOraFixedInteger.
			oraType = oraType.ToUpper();
			switch (oraType) {
				case "NUMBER":
				case "DECIMAL":
				case "DEC":
				case "NUMERIC":
					return true;
			}
			// Every other name, including the integer and floating types, is outside this family.
			return false;
		}

		/// <summary>
		/// Returns true if the Oracle type represents a primitive type.
		/// </summary>
		public static bool IsOraValueType(string oraType) {
			// Returns false for the listed character, binary, LOB, XMLTYPE, UNDEFINED and ROWID
			// names, whose C# forms are string, byte[] or object. Every other name returns true,
			// including unknown names and the two cursor names.
			oraType = oraType.ToUpper();

			switch (oraType) {
				case "BFILE":
				case "BLOB":
				case "CHAR":
				case "CLOB":
				case "LONG RAW":
				case "LONG":
				case "NCHAR":
				case "NCLOB":
				case "NVARCHAR2":
				case "RAW":
				case "STRING":
				case "VARCHAR":
				case "VARCHAR2":
				case "XMLTYPE":
				case "UNDEFINED":
				case "ROWID":
					return false;
			}
			return true;
		}

		/// <summary>
		/// Its case list matches IsOraValueType's exactly with the results swapped, so for any name
		/// it returns the opposite of IsOraValueType. Keeping that relation means editing both
		/// lists together.
		/// </summary>
		public static bool IsOraVariableLengthType(string oraDataType) {

			// Upper-cases inline so mixed-case names match. A null argument throws
			// NullReferenceException.
			switch (oraDataType.ToUpper()) {
				case "BFILE":
				case "BLOB":
				case "CHAR":
				case "CLOB":
				case "LONG RAW":
				case "LONG":
				case "NCHAR":
				case "NCLOB":
				case "NVARCHAR2":
				case "RAW":
				case "STRING":
				case "VARCHAR":
				case "VARCHAR2":
				case "XMLTYPE":
				case "UNDEFINED":
				case "ROWID":
					return true;
			}

			// Numeric, date, timestamp, boolean, cursor and unknown names all return false here.
			return false;
		}

		/// <summary>
		/// Returns true if the Oracle type is a cursor.
		/// </summary>
		public static bool IsCursor(string oraType) {
			// Matches the two cursor names in any letter case; every other name returns false.
			switch (oraType.ToUpper()) {
				case "REF CURSOR":
				case "SYS_REFCURSOR":
					return true;
			}
			return false;
		}

	}
}
