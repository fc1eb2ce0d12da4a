using System.Collections.Generic;
using System.Reflection;
using RentaRel.Core;
using RentaRel.Generator.OrmComponents;

namespace RentaRel.Generator
{
    #region IAssemblyMetaDataSource
    /// <summary>
    /// Interface for extracting assembly meta data.
    /// </summary>
    public interface IAssemblyMetaDataSource
    {
        /// <summary>
        /// Gets assembly meta data.
        /// </summary>
        IEnumerable<AssemblyItem> GetItems(Assembly asm, IAssemblyItemCriteria criteria);
    } 
    #endregion IAssemblyMetaDataSource
}
