using System;
using RentaRel.Core;
using RentaRel.Generator.OrmComponents;

namespace RentaRel.Generator
{
    /// <summary>
    /// Base interface used as a filter criteria while extracting assembly meta data.
    /// </summary>
    public interface IAssemblyItemCriteria
    {
        /// <summary>
        /// Assembly item matches the criteria or not.
        /// </summary>
        bool IsMatch(Type assemblyItem);
    }
}
