using System;
using System.Collections.Generic;
using System.Reflection;

namespace RentaRel.Generator
{
    /// <summary>
    /// Allows for getting metadata about an assembly.
    /// </summary>
    public class AssemblyMetaDataSource : IAssemblyMetaDataSource
    {
        /// <summary>
        /// Gets all items from the assembly that match criteria.
        /// </summary>
        /// <param name="asm">Assemlby to be queried.</param>
        /// <param name="criteria">Assembly search criteria.</param>
        /// <returns>Collection of assembly items that match search criteria.</returns>
        public IEnumerable<AssemblyItem> GetItems(Assembly asm, IAssemblyItemCriteria criteria)
        {
            // GetTypes loads every type in the assembly, nested and non-public ones included, and
            // throws if any of them cannot be loaded.
            Type[] types = asm.GetTypes();
            List<AssemblyItem> items = new List<AssemblyItem>();
            foreach (Type t in types)
                if (criteria.IsMatch(t))
                    // Item matches search criteria.
                    items.Add(new AssemblyItem(t));
            // Ordering uses the culture-sensitive string comparison, so results are sorted by full
            // name; a null name would throw here.
            items.Sort((x, y) => x.Name.CompareTo(y.Name));
            return items;
        }
    }
}
