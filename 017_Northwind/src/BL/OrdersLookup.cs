using System;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
    /// <summary>
    /// OrdersMeta lookup.
    /// </summary>
    [Serializable]
    public class OrdersLookup: SearchEngineBuilderBase<OrdersMeta>
    {
        /// <summary>
        /// AccessFilterOptions used to control access to this lookup's data.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        #region MessageSource
        /// <summary>
        /// Specifies a method of getting a text source.
        /// </summary>
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return new TextSourceInitializer(MessageHelper.EnsureInstance); }
        }
        #endregion

        /// <summary>
        /// Initializes the search engine.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            #region Search definition
            // Active orders only, then narrowed further by the actor's read rights for orders.
            SearchEngine searchEngine = new SearchEngine(Table);
            //Base table must meet the following criterium:
            searchEngine.Filter.And(Table.Status, RecordStatus.Active);

            SecurityUtil.ApplyAccessFilterToSearchEngine(OrdersDescriptor.Instance, Table, actorRequestingData, searchEngine, AccessMode.Read, RowLevelSecurityOptions);

            
            //Mark searchEngine's search fields (they can be used in filtering).
            IDbColumn searchColumn = (string.IsNullOrEmpty(OrdersEntityDescriptor.Instance.Fields.DefaultPropertyName) ? Table.Orderdate : Table.Columns.GetByPropertyName(OrdersEntityDescriptor.Instance.Fields.DefaultPropertyName));
            searchEngine.SearchFields.Add(searchColumn, GetFieldCaption(searchColumn));
            

            //Mark searchEngine's display fields (they can be shown in results, and are always included in query).
            searchEngine.DisplayFields.Add(searchColumn, GetFieldCaption(searchColumn));
            
            #endregion

            return searchEngine;


        }

    }
}
