/*
 * Tests for the per-DBMS mappers that turn column types into C# type names, value bounds and null
 * checks, and for the factory that chooses them. Each case pins the mapper's output for a given
 * declared type, precision and scale.
 */
using System.Linq;
using RentaRel.Core;
using RentaRel.Generator.DB2;
using RentaRel.Generator.Firebird;
using RentaRel.Generator.SQLite;
using RentaRel.Generator.SqlServer;
using Xunit;

namespace RentaRel.Generator.Tests
{
    public class TypeMappingTests
    {
        /// <summary>
        /// SQLite's affinity rules, traced: "integer" and "UNSIGNED BIG INT" contain INT, so long;
        /// "varying character" contains CHAR, so string; an empty type has BLOB affinity, so
        /// byte[]; "double precision" contains DOUB, so double. "money" and "numeric" fall to
        /// NUMERIC and are sized by precision: 4 gives short, 12 gives long.
        /// </summary>
        [Theory]
        [InlineData("integer", 0, "long")]
        [InlineData("UNSIGNED BIG INT", 0, "long")]
        [InlineData("varying character", 0, "string")]
        [InlineData("", 0, "byte[]")]
        [InlineData("double precision", 0, "double")]
        [InlineData("money", 4, "short")]
        [InlineData("numeric", 12, "long")]
        public void SQLiteTypesMissingFromTheMatrixFollowTheAffinityRules(string declaredType, int precision, string csharpType)
        {
            Assert.Equal(csharpType, new SQLiteToCSharp2TypeMapper().Type(declaredType, precision, 0));
        }

        [Fact]
        public void FixedPointTypesWithoutScaleAreSizedByPrecision()
        {
            // With scale 0, DECIMAL(9,0) holds at most 999999999, which fits an int. With scale 2
            // it needs decimal.
            Assert.Equal("int?", DB2TypeConverter.DB2ToCsharp2Nullable("DECIMAL", 9, 0));
            Assert.Equal("decimal?", DB2TypeConverter.DB2ToCsharp2Nullable("DECIMAL", 9, 2));
            Assert.Equal("long", new FirebirdToCsharp2TypeMapper().Type("NUMERIC", 18, 0));
            // The bound is as many nines as the precision, 18 here, with a minus sign.
            Assert.Equal("-999999999999999999", new FirebirdToCsharp2TypeMapper().MinNativeValue("NUMERIC", 18, 0));
            // Precision 5 with scale 2 leaves three digits before the point and two after it,
            // giving 999.99.
            Assert.Equal("999.99", new TsqlToCsharp2TypeMapper().MaxNativeValue("decimal", 5, 2));
        }

        [Fact]
        public void TsqlLengthsAndBoundsFollowSqlServer()
        {
            TsqlToCsharp2TypeMapper mapper = new TsqlToCsharp2TypeMapper();
            // A length of -1 is written as max.
            Assert.Equal("nvarchar(max)", mapper.NativeDbTypeWithLength("nvarchar", -1, 0, 0));
            Assert.Equal("char(10)", mapper.NativeDbTypeWithLength("char", 10, 0, 0));
            // SQL Server's datetime has a later lower bound than DateTime.MinValue, so the bound
            // is written as a constructor call.
            Assert.Equal("new DateTime(1753, 1, 1)", mapper.MinNativeValue("datetime", 0, 0));
            // The type name matches in any case: upper-case TINYINT still maps to byte.
            Assert.Equal("byte.MaxValue", mapper.MaxNativeValue("TINYINT", 0, 0));
        }

        [Fact]
        public void NullableTypesMapperUsesTheLibraryStructsForValueColumnsOnly()
        {
            TsqlToCsharpNullableTypesMapper mapper = new TsqlToCsharpNullableTypesMapper();
            // Value columns such as int use the library's nullable struct, its Null value and its
            // IsNull property. Reference columns such as varchar are compared with null.
            Assert.Equal("NullableInt32", mapper.NullableType("int", 0, 0));
            Assert.Equal("NullableInt32.Null", mapper.NullValue("int", 0, 0));
            Assert.Equal("x.IsNull", mapper.IsNullExpression("int", "x"));
            Assert.Equal("x == null", mapper.IsNullExpression("varchar", "x"));
            // For value columns, inequality is written as a negated Equals call.
            Assert.Equal("!a.Equals(b)", mapper.NotEqualsExpression("int", "a", true, "b", true));
        }

        [Fact]
        public void EachDbmsHasItsMappers()
        {
            // SQL Server 2008 gets two mappers, in this order. SQL Server CE and Firebird each get
            // exactly one, which Single checks.
            Assert.Equal(new[] { typeof(TsqlToCsharp2TypeMapper), typeof(TsqlToCsharpNullableTypesMapper) },
                DbGeneratorComponentFactory.GetTypeMappers(DbmsType.SqlServer2008).Select(m => m.GetType()));
            Assert.IsType<TsqlToCsharp2TypeMapper>(DbGeneratorComponentFactory.GetTypeMappers(DbmsType.SqlServerCe).Single());
            Assert.IsType<FirebirdToCsharp2TypeMapper>(DbGeneratorComponentFactory.GetTypeMappers(DbmsType.Firebird).Single());
        }
    }
}
