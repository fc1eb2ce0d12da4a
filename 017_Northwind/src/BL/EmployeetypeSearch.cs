/*
 * Builds two read-only views of the employee type table. The search engine starts from active rows
 * and narrows them by the caller's read access. It then uses Name as the search field and shows
 * Name and Status, plus Id for permitted callers. The code list fetches active rows and orders
 * them by the descriptor's default property, or by Name when none is set.
 */
using System;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.Core;
using Northwind.ORM;
using Northwind.BL;

namespace Northwind.BL
{
    /// <summary>
    /// Provides methods for creating the search engine based on <see cref="EmployeetypeSearch" />.
    /// </summary>
    [Serializable]
    public class EmployeetypeSearch
         : SearchEngineBuilderBase<EmployeetypeMeta>
    {
        /// <summary>
        /// Gets the instance of <see cref="EnsureMessageSource" /> delegate used for initializing <see cref="IMessageSource" /> in the search engine.
        /// </summary>
        /// <inheritdoc path="/remarks" />
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return MessageHelper.EnsureInstance; }
        }

        /// <inheritdoc cref="SearchEngineBuilderBase{TTable}.CreateSearchEngine" />
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            SearchEngine result = new SearchEngine(base.Table);

            // Only rows whose status equals RecordStatus.Active are returned; the access filter
            // below narrows this set further.
            result.Filter.And(base.Table.Status, RecordStatus.Active);

            IBusinessObjectDescriptor descriptor = EmployeetypeDescriptor.Instance;
            SecurityUtil.ApplyAccessFilterToSearchEngine(descriptor, base.Table, actorRequestingData, result, AccessMode.Read, RowLevelSecurityOptions);


            result.SearchFields.Add(base.Table.Name, this.GetFieldCaption(base.Table.Name));

            // Id is shown only to actors holding the "Employeetype_SearchByPk" permission; others
            // see only Name and Status.
            if (actorRequestingData.HasPermission("Employeetype_SearchByPk")) { result.DisplayFields.Add(base.Table.Id, this.GetFieldCaption(base.Table.Id)); }
            result.DisplayFields.Add(base.Table.Name, this.GetFieldCaption(base.Table.Name));
            result.DisplayFields.Add(base.Table.Status, this.GetFieldCaption(base.Table.Status));

            // When the descriptor names no subtype property, no extra column is added.
            if (((IDataObjectDescriptor)EmployeetypeDescriptor.Instance).Fields.SubtypeIdPropertyName != null)
            {
                IDbColumn TypeId = base.Table.Columns.GetByPropertyName(((IDataObjectDescriptor)EmployeetypeDescriptor.Instance).Fields.SubtypeIdPropertyName);
                // Note: this is useful for data object polymophism.
                result.DisplayFields.Add(TypeId,  null, true);
            }

            return result;
        }

        /// <summary>
        /// Row level security options applied to the generated search.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
    }

    [Serializable]
    public class EmployeetypeCodeList
         : ICodeListProvider
    {

      #region ICodeList Members

      [Cached]
      [Remoteable]
      public virtual ICodeList FetchCodeList(IActor actorRequestingData)
      {
        // A fresh table object is built on each call rather than using the shared
        // EmployeetypeMeta.Instance.
        EmployeetypeMeta table = new EmployeetypeMeta();

        SearchCondition filter = new SearchCondition(table.Status, RecordStatus.Active);

        //Text: Default sort order is by name.		
        IDbColumn sortBy;
        // An empty or null default property name falls back to the Name column.
        if (!string.IsNullOrEmpty(((IDataObjectDescriptor)EmployeetypeDescriptor.Instance).Fields.DefaultPropertyName))
        {
          sortBy = table.Columns.GetByPropertyName(((IDataObjectDescriptor)EmployeetypeDescriptor.Instance).Fields.DefaultPropertyName);
        }
        else
        {
          sortBy = table.Name;
        }

        // The chosen column is passed twice, together with Id and the active-status filter.
        return OrmUtil.FetchCodeList(null, table.Id, sortBy, filter, sortBy);
      }

      #endregion
    }
}
