/*
 * Builds the search engine for picking order detail rows: only Active rows, narrowed by the read
 * access filter for the requesting actor, with one column both searched and shown.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Northwind.ORM;
using RentaRel;
using RentaRel.Core;
using RentaRel.BusinessLayer;

namespace Northwind.BL
{
    [Serializable]
    public class OrderDetailsLookup : SearchEngineBuilderBase<OrderDetailsMeta>
    {
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return MessageHelper.EnsureInstance; }
        }

        static public readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        override public ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            SearchEngine engine = new SearchEngine(this.Table);
            // The Active-status condition is set before the access filter call, which works on the
            // same engine.
            engine.Filter.And(this.Table.Status, RecordStatus.Active);

            SecurityUtil.ApplyAccessFilterToSearchEngine(OrderDetailsDescriptor.Instance, this.Table, actorRequestingData, engine, AccessMode.Read, RowLevelSecurityOptions);

            // Unitprice is the fallback when the descriptor's default property name is null or
            // empty; otherwise the column carrying that property name is searched and shown.
            IDbColumn defaultPropertyColumn = string.IsNullOrEmpty(OrderDetailsEntityDescriptor.Instance.Fields.DefaultPropertyName) ? this.Table.Unitprice : this.Table.Columns.GetByPropertyName(OrderDetailsEntityDescriptor.Instance.Fields.DefaultPropertyName);

            engine.SearchFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
            engine.DisplayFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));

            return engine;
        }
    }

}
