/*
 * Builds the search engine for picking employees. It keeps only rows whose Status is Active, adds
 * the read access filter for the requesting actor, and searches and shows a single column. That
 * column is the one named by the entity descriptor's default property, or Lastname when that name
 * is null or empty.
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
    public class EmployeesLookup : SearchEngineBuilderBase<EmployeesMeta>
    {
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return MessageHelper.EnsureInstance; }
        }

        /// <summary>
        /// The access filter restricts which employees an actor can pick.
        /// </summary>
        static public readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        override public ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            SearchEngine engine = new SearchEngine(this.Table);
            // The status condition goes on the engine's filter before the access filter call,
            // which is handed the same engine.
            engine.Filter.And(this.Table.Status, RecordStatus.Active);

            SecurityUtil.ApplyAccessFilterToSearchEngine(EmployeesDescriptor.Instance, this.Table, actorRequestingData, engine, AccessMode.Read, RowLevelSecurityOptions);

            IDbColumn defaultPropertyColumn = string.IsNullOrEmpty(EmployeesEntityDescriptor.Instance.Fields.DefaultPropertyName) ? this.Table.Lastname : this.Table.Columns.GetByPropertyName(EmployeesEntityDescriptor.Instance.Fields.DefaultPropertyName);

            engine.SearchFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
            engine.DisplayFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));

            return engine;
        }
    }

}
