using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;
using Northwind.BL;

namespace Northwind.BL
{
    /// <summary>
    /// Provides methods for creating the search engine based on <see cref="EmployeetypeLookup" />.
    /// </summary>
    [Serializable]
    public class EmployeetypeLookup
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

            // Only rows whose Status equals 1 are offered, so inactive employee types never appear
            // in the lookup.
            result.Filter.And(base.Table.Status, RecordStatus.Active);

            IBusinessObjectDescriptor descriptor = EmployeetypeDescriptor.Instance;
            // Row-level security is added after the status filter, so the engine returns only rows
            // that are both active and readable by this actor.
            SecurityUtil.ApplyAccessFilterToSearchEngine(descriptor, base.Table, actorRequestingData, result, AccessMode.Read, RowLevelSecurityOptions);

            //Text: Default sort order is by name.
            IDbColumn sortBy;
            // When the descriptor names no default property, the Name column is used, so the
            // lookup always has one search and display field.
            if (!string.IsNullOrEmpty(EmployeetypeEntityDescriptor.Instance.Fields.DefaultPropertyName))
            {
                sortBy = base.Table.Columns.GetByPropertyName(EmployeetypeEntityDescriptor.Instance.Fields.DefaultPropertyName);
            }
            else
            {
                sortBy = base.Table.Name;
            }


            // The same column is both the only search field and the only display field of the
            // lookup.
            result.SearchFields.Add(sortBy, this.GetFieldCaption(sortBy));
            result.DisplayFields.Add(sortBy, this.GetFieldCaption(sortBy));

            return result;
        }

        /// <summary>
        /// Row level security options applied to the generated lookup search.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
    }
}
