/*
 * Table metadata over whichever configuration it is given, for statement tests and schema creation
 * only: it builds no entities or readers, and a clone keeps the configuration under a new alias.
 */
using System;
using System.Data;
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;

namespace RentaRel.Core.Tests.Statements
{
    /// <summary>
    /// Test data: small tables for the statement tests, each over a configuration of its own:
    /// TAG (CODE, LABEL) without an auto-increment column, and COUNTER (ID, SERIALNO, NAME) with two columns whose
    /// values the database generates.
    /// </summary>
    [Serializable]
    public sealed class TestTable : SealedDbTable
    {
        /// <summary>
        /// TAG is keyed by column 0, CODE, a string of length 10. It has no auto-increment column,
        /// so TestSchema gives every column a plain type.
        /// </summary>
        public static readonly DbTableConfiguration Tag = new DbTableConfiguration(
            "TAG",
            new TestCatalog(),
            new DbColumnConfiguration[]
            {
                new DbColumnConfiguration("CODE", DbType.String, typeof(string), false, 0, false, null, 10, true, false, false, "Code", null, null, false, null),
                new DbColumnConfiguration("LABEL", DbType.String, typeof(string), true, 1, false, null, 40, false, false, false, "Label", null, null, false, null)
            },
            new int[] { 0 },
            new string[0],
            new IDbRelationConfiguration[0],
            false,
            null);

        /// <summary>
        /// COUNTER's ID and SERIALNO carry the auto-increment flag. With only ID in the key,
        /// TestSchema makes ID an identity key and SERIALNO a serial or defaulted column.
        /// </summary>
        public static readonly DbTableConfiguration Counter = new DbTableConfiguration(
            "COUNTER",
            new TestCatalog(),
            new DbColumnConfiguration[]
            {
                new DbColumnConfiguration("ID", DbType.Int32, typeof(int), false, 0, true, null, 0, true, false, false, "Id", null, null, false, null),
                new DbColumnConfiguration("SERIALNO", DbType.Int32, typeof(int), false, 1, true, null, 0, false, false, false, "Serialno", null, null, false, null),
                new DbColumnConfiguration("NAME", DbType.String, typeof(string), false, 2, false, null, 40, false, false, false, "Name", null, null, false, null)
            },
            new int[] { 0 },
            new string[0],
            new IDbRelationConfiguration[0],
            false,
            null);

        /// <summary>
        /// Kept so Clone can build an equal table under another alias.
        /// </summary>
        private readonly DbTableConfiguration configuration;

        public TestTable(DbTableConfiguration configuration, string alias)
            : base(configuration, alias, false)
        {
            this.configuration = configuration;
        }

        public override IEntity NewEntity()
        {
            return null;
        }

        public override IObjectReader NewEntityReader()
        {
            return null;
        }

        public override IDbTable Clone(string cloneAlias)
        {
            return new TestTable(this.configuration, cloneAlias);
        }
    }
}
