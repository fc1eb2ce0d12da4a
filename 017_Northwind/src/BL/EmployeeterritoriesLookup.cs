/*
 * Builds the search engine for picking employee-territory links: only Active rows, narrowed by the
 * read access filter for the requesting actor, with one column both searched and shown.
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
    public class EmployeeterritoriesLookup : SearchEngineBuilderBase<EmployeeterritoriesMeta>
    {
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return MessageHelper.EnsureInstance; }
        }

        static public readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        override public ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            SearchEngine engine = new SearchEngine(this.Table);
            // Inactive links are dropped before the access filter is added to the same engine.
            engine.Filter.And(this.Table.Status, RecordStatus.Active);

            SecurityUtil.ApplyAccessFilterToSearchEngine(EmployeeterritoriesDescriptor.Instance, this.Table, actorRequestingData, engine, AccessMode.Read, RowLevelSecurityOptions);

            // When the descriptor's default property name is null or empty, Status itself is both
            // the searched and the displayed column; otherwise the column with that property name
            // is used.
            IDbColumn defaultPropertyColumn = string.IsNullOrEmpty(EmployeeterritoriesEntityDescriptor.Instance.Fields.DefaultPropertyName) ? this.Table.Status : this.Table.Columns.GetByPropertyName(EmployeeterritoriesEntityDescriptor.Instance.Fields.DefaultPropertyName);

            engine.SearchFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
            engine.DisplayFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));

            return engine;
        }
    }

}
