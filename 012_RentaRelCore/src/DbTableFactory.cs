using System;

namespace RentaRel.Core
{
    /// <summary>
    /// Creates table metadata objects by type, for example after deserialization.
    /// </summary>
    public static class DbTableFactory
    {
        /// <summary>
        /// Creates an instance of the given table class with the given alias.
        /// </summary>
        /// <param name="dbTableClass">A class that implements IDbTable and has a public constructor that takes an alias (or, for a null alias, a default constructor).</param>
        /// <param name="alias">The table alias; null for the table name.</param>
        public static IDbTable CreateTable(Type dbTableClass, string alias)
        {
            if (dbTableClass == null)
                throw new ArgumentNullException("dbTableClass");
            object table = (alias == null) ? Activator.CreateInstance(dbTableClass) : Activator.CreateInstance(dbTableClass, alias);
            return (IDbTable)table;
        }
    }
}
