/*
 * Holds the PostgreSQL type table and answers lookups on it for the type mapper. The static
 * constructor splits each row of TypeMatrix into four sorted lists keyed by PostgreSQL type name:
 * C# type name, runtime type, nullable C# type name and DbType member name. Public lookups
 * lower-case their argument first, so keys match whatever casing callers use. numeric and decimal
 * with scale 0 bypass the table and get an integer type sized by precision; with any other scale
 * they use the decimal row.
 */
using RentaRel.Generator.SqlServer;
using System;
using System.Collections.Generic;

namespace RentaRel.Generator.PostgreSql
{
    static class PostgreSqlTypeConverter
    {
        /// <summary>
        /// Row layout: PostgreSQL name, C# type name, runtime type, nullable C# name, DbType member
        /// name. Names must be lower case and unique, because lookups lower-case input and
        /// SortedList.Add throws on a duplicate key, failing the type initializer. The
        /// double-quoted names are separate keys that match only input still carrying its quotes. A
        /// nullable name ending in ? is what marks a value type.
        /// </summary>
        private static readonly object[] TypeMatrix =
        {
            new object[] { @"""any""", "object", typeof(object), "object", @"Object" },
            new object[] { @"any", "object", typeof(object), "object", @"Object" },
            new object[] { @"bigint", "long", typeof(long), "long?", @"Int64" },
            new object[] { @"bigserial", "long", typeof(long), "long?", @"Int64" },
            new object[] { @"bit", "bool", typeof(bool), "bool?", @"Boolean" },
            new object[] { @"bool", "bool", typeof(bool), "bool?", @"Boolean" },
            new object[] { @"boolean", "bool", typeof(bool), "bool?", @"Boolean" },
            new object[] { @"bytea", "byte[]", typeof(byte[]), "byte[]", @"Binary" },
            new object[] { @"""char""", "string", typeof(string), "string", @"StringFixedLength" },
            new object[] { @"char", "string", typeof(string), "string", @"StringFixedLength" },
            new object[] { @"character varying", "string", typeof(string), "string", @"String" },
            new object[] { @"character", "string", typeof(string), "string", @"StringFixedLength" },
            new object[] { @"date", "DateTime", typeof(DateTime), "DateTime?", @"DateTime" },
            new object[] { @"decimal", "decimal", typeof(decimal), "decimal?", @"Decimal" },
            new object[] { @"double precision", "double", typeof(double), "double?", @"Double" },
            new object[] { @"float4", "float", typeof(float), "float?", @"Single" },
            new object[] { @"float8", "double", typeof(double), "double?", @"Double" },
            new object[] { @"int", "int", typeof(int), "int?", @"Int32" },
            new object[] { @"int2", "short", typeof(short), "short?", @"Int16" },
            new object[] { @"int4", "int", typeof(int), "int?", @"Int32" },
            new object[] { @"int8", "long", typeof(long), "long?", @"Int64" },
            new object[] { @"integer", "int", typeof(int), "int?", @"Int32" },
            new object[] { @"numeric", "decimal", typeof(decimal), "decimal?", @"Decimal" },
            new object[] { @"real", "float", typeof(float), "float?", @"Single" },
            new object[] { @"refcursor", "object", typeof(object), "object", @"Object" },
            new object[] { @"serial", "int", typeof(int), "int?", @"Int32" },
            new object[] { @"serial4", "int", typeof(int), "int?", @"Int32" },
            new object[] { @"serial8", "long", typeof(long), "long?", @"Int64" },
            new object[] { @"smallint", "short", typeof(short), "short?", @"Int16" },
            new object[] { @"text", "string", typeof(string), "string", @"String" },
            new object[] { @"timestamp", "DateTime", typeof(DateTime), "DateTime?", @"DateTime" },
            new object[] { @"timestamp without time zone", "DateTime", typeof(DateTime), "DateTime?", @"DateTime" },
            new object[] { @"timestamptz", "DateTime", typeof(DateTime), "DateTime?", @"DateTimeOffset" },
            new object[] { @"timestamp with time zone", "DateTime", typeof(DateTime), "DateTime?", @"DateTimeOffset" },
            new object[] { @"unknown", "object", typeof(object), "object", @"Object" },
            new object[] { @"uuid", "Guid", typeof(Guid), "Guid?", @"Guid" },
            new object[] { @"varchar", "string", typeof(string), "string", @"String" },
            new object[] { @"xml", "string", typeof(string), "string", @"Xml" },
        };

        /// <summary>
        /// Filled once by the static constructor and only read afterwards.
        /// </summary>
        private static readonly SortedList<string, string> pgToCSharp = new SortedList<string, string>();
        private static readonly SortedList<string, Type> pgToType = new SortedList<string, Type>();
        private static readonly SortedList<string, string> pgToCSharpNullable = new SortedList<string, string>();
        private static readonly SortedList<string, string> pgToDbType = new SortedList<string, string>();

        /// <summary>
        /// Static field initializers run before this body, so the lists already exist when rows are
        /// added.
        /// </summary>
        static PostgreSqlTypeConverter()
        {
            foreach (object[] item in TypeMatrix)
            {
                string pgType = (string)item[0];
                string cSharpType = (string)item[1];
                Type clrType = (Type)item[2];
                string cSharpNullableType = (string)item[3];
                string dbTypeName = (string)item[4];

                pgToCSharp.Add(pgType, cSharpType);
                pgToType.Add(pgType, clrType);
                pgToCSharpNullable.Add(pgType, cSharpNullableType);
                pgToDbType.Add(pgType, dbTypeName);
            }
        }

        /// <summary>
        /// Scale-0 fixed-point sizing: precision 0 or less gives int, 1 to 4 short, 5 to 9 int, 10
        /// or more long; numeric(4,0) gives short, numeric(12,0) long. Other types come from the
        /// table, so numeric(10,2) gives decimal and an unknown name throws KeyNotFoundException.
        /// </summary>
        public static string PgToCSharp(string pgType, int precision, int scale)
        {
            pgType = pgType.ToLowerInvariant();
            if (IsPgFixedInteger(pgType, scale))
            {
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
            return pgToCSharp[pgType];
        }

        /// <summary>
        /// Runtime-type twin of PgToCSharp with the same thresholds; change both together so names
        /// and types agree.
        /// </summary>
        public static Type GetType(string pgType, int precision, int scale)
        {
            pgType = pgType.ToLowerInvariant();
            if (IsPgFixedInteger(pgType, scale))
            {
                if (precision <= 0)
                {
                    return typeof(int);
                }

                if (precision < 5)
                {
                    return typeof(short);
                }

                if (precision < 10)
                {
                    return typeof(int);
                }

                return typeof(long);
            }
            return pgToType[pgType];
        }

        /// <summary>
        /// Nullable twin with the same thresholds, e.g. numeric(9,0) gives int?.
        /// </summary>
        public static string PgToCsharp2Nullable(string pgType, int precision, int scale)
        {
            pgType = pgType.ToLowerInvariant();
            if (IsPgFixedInteger(pgType, scale))
            {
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
            return pgToCSharpNullable[pgType];
        }

        /// <summary>
        /// No precision rule: numeric and decimal always give Decimal, even when PgToCSharp picks
        /// an integer type.
        /// </summary>
        public static string PgToDbType(string pgType)
        {
            pgType = pgType.ToLowerInvariant();
            return pgToDbType[pgType];
        }

        /// <summary>
        /// True only for numeric or decimal with scale exactly 0.
        /// </summary>
        private static bool IsPgFixedInteger(string pgType, int scale)
        {
            pgType = pgType.ToLowerInvariant();
            bool result = IsPgFixedPoint(pgType) && (scale == 0);
            return result;
        }

        public static bool IsPgFixedPoint(string pgType)
        {
            pgType = pgType.ToLowerInvariant();
            switch (pgType)
            {
                case @"numeric":
                case @"decimal":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the table's nullable name, not the precision rules: numeric gives decimal?, so
        /// true; text gives string, so false; unknown names throw.
        /// </summary>
        public static bool IsPgValueType(string pgType)
        {
            pgType = pgType.ToLowerInvariant();
            string csharpType = pgToCSharpNullable[pgType];
            return csharpType.EndsWith("?", StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Types whose declaration takes a length, which the mapper appends in parentheses.
        /// </summary>
        public static bool IsPgVariableLengthType(string pgDataType)
        {
            switch (pgDataType.ToLowerInvariant())
            {
                case "bytea":
                case "character varying":
                case "text":
                case "varchar":
                case "xml":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True only for refcursor, in any letter case.
        /// </summary>
        public static bool IsCursor(string pgType)
        {
            return pgType.ToLowerInvariant() == @"refcursor";
        }
    }
}
