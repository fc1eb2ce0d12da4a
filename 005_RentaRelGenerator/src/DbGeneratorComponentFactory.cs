/*
 * Turns a DbmsType value into the components the generator needs for that database: a metadata
 * source built from a connection string, and a set of type mappers. The Is* predicates group the
 * enum values into database families. GetMetadataSource and GetTypeMappers test those families in
 * the same order and return on the first match. A value outside every family makes both methods
 * throw ArgumentOutOfRangeException, so a new DbmsType member must be added to a predicate and to
 * both methods.
 */
using System;
using System.Collections.Generic;
using RentaRel.Core;
using RentaRel.Generator.SqlServer;
using RentaRel.Generator.Oracle;
using RentaRel.Generator.SqlServerCe;
using RentaRel.Generator.PostgreSql;
using RentaRel.Generator.MySql;
using RentaRel.Generator.Firebird;
using RentaRel.Generator.SQLite;
using RentaRel.Generator.DB2;

namespace RentaRel.Generator
{
	public static class DbGeneratorComponentFactory
	{
		/// <summary>
		/// Three enum values count as Oracle here, so every Oracle variant gets the same metadata
		/// source and mapper.
		/// </summary>
		public static bool IsOracle(DbmsType dbms)
		{
			switch (dbms)
			{
				case DbmsType.Oracle9i: case DbmsType.Oracle10plus: case DbmsType.Oracle10plusManaged:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Four values count as SQL Server, including the Azure variant; SqlServerCe is not one of
		/// them and is matched separately by IsSqlCe.
		/// </summary>
		public static bool IsSqlServer(DbmsType dbms)
		{
			switch (dbms)
			{
				case DbmsType.SqlServer2000: case DbmsType.SqlServer2005: case DbmsType.SqlServer2008: case DbmsType.SqlServerAzure:
					return true;
			}
			return false;
		}

		public static bool IsSqlCe(DbmsType dbms)
		{
			return dbms == DbmsType.SqlServerCe;
		}

		public static bool IsPostgreSql(DbmsType dbms)
		{
			return dbms == DbmsType.PostgreSql;
		}

		public static bool IsMySql(DbmsType dbms)
		{
			return dbms == DbmsType.MySql;
		}

		public static bool IsFirebird(DbmsType dbms)
		{
			return dbms == DbmsType.Firebird;
		}

		public static bool IsSQLite(DbmsType dbms)
		{
			return dbms == DbmsType.SQLite;
		}

		public static bool IsDB2(DbmsType dbms)
		{
			return dbms == DbmsType.DB2;
		}

		/// <summary>
		/// The connection string is passed through unchanged, together with the DbmsType, so one
		/// metadata source class can serve every variant of its family.
		/// </summary>
		public static IMetadataSource GetMetadataSource(DbmsType dbms, string connString)
		{
			if (IsSqlServer(dbms))
			{
				return new SqlServerMetadataSource(dbms, connString);
			}

			if (IsOracle(dbms))
			{
				return new OracleMetadataSource(dbms, connString);
			}

			if (IsSqlCe(dbms))
			{
				return new SqlServerCeMetadataSource(dbms, connString);
			}

			if (IsPostgreSql(dbms))
			{
				return new PostgreSqlMetadataSource(dbms, connString);
			}

			if (IsMySql(dbms))
			{
				return new MySqlMetadataSource(dbms, connString);
			}

			if (IsFirebird(dbms))
			{
				return new FirebirdMetadataSource(dbms, connString);
			}

			if (IsSQLite(dbms))
			{
				return new SQLiteMetadataSource(dbms, connString);
			}

			if (IsDB2(dbms))
			{
				return new DB2MetadataSource(dbms, connString);
			}

			// This is reached only when no family predicate matched, for example a DbmsType member
			// that has not been added to any Is* method.
			throw new ArgumentOutOfRangeException("dbms", "Unsupported DBMS type: " + dbms.ToString());
		}



		/// <summary>
		/// Returns a new array on each call. SQL Server is the only family that gets two mappers,
		/// the C# 2 one first and then the nullable-types one. SQL Server CE reuses the T-SQL
		/// mapper.
		/// </summary>
		public static IEnumerable<ITypeMapper> GetTypeMappers(DbmsType dbms)
		{
			if (IsSqlServer(dbms))
			{
				return new ITypeMapper[] {
					new TsqlToCsharp2TypeMapper(),
					new TsqlToCsharpNullableTypesMapper()
				};
			}

			if (IsOracle(dbms))
			{
				return new ITypeMapper[] {
					new OracleToCsharp2TypeMapper()
				};
			}

			if (IsSqlCe(dbms))
			{
				return new ITypeMapper[] {
					new TsqlToCsharp2TypeMapper()
				};
			}

			if (IsPostgreSql(dbms))
			{
				return new ITypeMapper[] {
					new PostgreSqlToCsharp2TypeMapper()
				};
			}

			if (IsMySql(dbms))
			{
				return new ITypeMapper[] {
					new MySqlToCsharp2TypeMapper()
				};
			}

			if (IsFirebird(dbms))
			{
				return new ITypeMapper[] {
					new FirebirdToCsharp2TypeMapper()
				};
			}

			if (IsSQLite(dbms))
			{
				return new ITypeMapper[] {
					new SQLiteToCSharp2TypeMapper()
				};
			}

			if (IsDB2(dbms))
			{
				return new ITypeMapper[] {
					new DB2ToCsharp2TypeMapper()
				};
			}

			// This mirrors the throw in GetMetadataSource, so an unknown DBMS fails the same way
			// in both methods.
			throw new ArgumentOutOfRangeException("dbms", "Unsupported DBMS type: " + dbms.ToString());
		}
	}
}
