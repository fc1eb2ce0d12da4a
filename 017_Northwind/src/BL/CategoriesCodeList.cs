/*
 * Builds the Categories code list from active rows, keyed by category id and ordered by a sort
 * column chosen from the descriptor.
 */
using System;

using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.Core;
using Northwind.ORM;

namespace Northwind.BL {
    /// <summary>
    /// Code list for Categories code table.
    /// </summary>
    [Serializable()]
    public class CategoriesCodeList : ICodeListProvider 
    {
        /// <summary>
        /// Loads items for the Categories code list.
        /// </summary>
        [Remoteable() , Cached()] 
        public virtual ICodeList FetchCodeList(IActor actorRequestingData) {
            var meta = new CategoriesMeta();
            // Only rows whose status is Active enter the list.
            SearchCondition filter = new SearchCondition(meta.Status, RecordStatus.Active);
            // A null or empty DefaultPropertyName falls back to Categoryname; otherwise the column
            // is resolved by that property name.
            IDbColumn sortByField = (string.IsNullOrEmpty(CategoriesDescriptor.Instance.Fields.DefaultPropertyName) ? meta.Categoryname : meta.Columns.GetByPropertyName(CategoriesDescriptor.Instance.Fields.DefaultPropertyName));
            return OrmUtil.FetchCodeList(null, meta.Categoryid, sortByField, filter, sortByField);
        }
    }
}
