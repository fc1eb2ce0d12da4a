/*
 * Builds EMPLOYEE's metadata so that its one relation leads back to the same table. The key column
 * carries the sequence name EMPLOYEE_SEQ, which the Oracle insert test sees rendered as
 * EMPLOYEE_SEQ.nextval. EmployeeManager names the parent property that paths such as
 * EmployeeManager.Id start with.
 */
using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.Core.Tests.Metadata
{
    /// <summary>
    /// Test data: the self-referencing table EMPLOYEE (ID, NAME, MANAGERID), whose MANAGERID references EMPLOYEE.
    /// </summary>
    [Serializable]
    public sealed class EmployeeMeta : SealedDbTable
    {
        /// <summary>
        /// The relation's first type argument is the parent and the second the child, as
        /// ProductMeta's test bears out. Naming EmployeeMeta twice makes both sides EMPLOYEE,
        /// joined from MANAGERID to ID.
        /// </summary>
        private static readonly DbTableConfiguration ImmutableTableProperties = new DbTableConfiguration(
            "EMPLOYEE",
            new TestCatalog(),
            new DbColumnConfiguration[]
            {
                new DbColumnConfiguration("ID", DbType.Int64, typeof(long), false, 0, true, null, 0, true, false, false, "Id", long.MinValue, long.MaxValue, false, "EMPLOYEE_SEQ"),
                new DbColumnConfiguration("NAME", DbType.String, typeof(string), false, 1, false, null, 80, false, false, false, "Name", null, null, false, null),
                new DbColumnConfiguration("MANAGERID", DbType.Int64, typeof(long), true, 2, false, null, 0, false, true, false, "Managerid", long.MinValue, long.MaxValue, false, null)
            },
            new int[] { 0 },
            new string[] { "EmployeeManager" },
            new IDbRelationConfiguration[]
            {
                new DbRelationConfiguration<EmployeeMeta, EmployeeMeta>(new string[] { "ID" }, new string[] { "MANAGERID" })
            },
            false,
            null);

        public EmployeeMeta() : base(ImmutableTableProperties, null, false)
        {
        }

        public EmployeeMeta(string alias) : base(ImmutableTableProperties, alias, false)
        {
        }

        public EmployeeMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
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
            // The clone keeps the same configuration under a new alias.
            return new EmployeeMeta(cloneAlias);
        }

        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new EmployeeMeta(cloneAlias, setPrefixedAliases);
        }

        public IDbColumn Id { get { return Columns[0]; } }

        public IDbColumn Name { get { return Columns[1]; } }

        public IDbColumn Managerid { get { return Columns[2]; } }

        /// <summary>
        /// Index 0 is the only relation built from the configuration.
        /// </summary>
        public DbRelation FK_Managerid { get { return ForeignKeys[0]; } }
    }
}
