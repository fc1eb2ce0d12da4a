using System;

namespace RentaRel.Core
{
    /// <summary>
    /// A many-to-many relation between two tables: two foreign keys of one junction table.
    /// </summary>
    [Serializable]
    public sealed class ManyToManyRelation
    {
        /// <summary>
        /// Initializes a many-to-many relation.
        /// </summary>
        /// <param name="firstRelation">The foreign key from the junction table to the first table.</param>
        /// <param name="secondRelation">The foreign key from the junction table to the second table.</param>
        /// <exception cref="ArgumentException">The relations have different child (junction) tables.</exception>
        public ManyToManyRelation(DbRelation firstRelation, DbRelation secondRelation)
        {
            if (firstRelation == null)
                throw new ArgumentNullException("firstRelation");
            if (secondRelation == null)
                throw new ArgumentNullException("secondRelation");
            if (firstRelation.Child.TableName != secondRelation.Child.TableName)
                throw new ArgumentException(Messages.ManyToManyRelation_RelationsSpecifyDiffJunctionTables);
            this.FirstRelation = firstRelation;
            this.SecondRelation = secondRelation;
        }

        /// <summary>The foreign key from the junction table to the first table.</summary>
        public DbRelation FirstRelation { get; private set; }

        /// <summary>The foreign key from the junction table to the second table.</summary>
        public DbRelation SecondRelation { get; private set; }
    }
}
