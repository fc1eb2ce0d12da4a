/*
 * Builds the search engine for picking additional employee data rows. It applies the read access
 * filter for the requesting actor, and one column is both searched and shown. No status condition
 * is added; the mapped table has only Employeeid and Xmldata.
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
    public class EmployeesadditionaldataLookup : SearchEngineBuilderBase<EmployeesadditionaldataMeta>
    {
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return MessageHelper.EnsureInstance; }
        }

        static public readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        override public ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            SearchEngine engine = new SearchEngine(this.Table);

            SecurityUtil.ApplyAccessFilterToSearchEngine(EmployeesadditionaldataDescriptor.Instance, this.Table, actorRequestingData, engine, AccessMode.Read, RowLevelSecurityOptions);

            // With no default property name configured, Xmldata is used; a non-empty name is
            // looked up among the table's columns by property name.
            IDbColumn defaultPropertyColumn = string.IsNullOrEmpty(EmployeesadditionaldataEntityDescriptor.Instance.Fields.DefaultPropertyName) ? this.Table.Xmldata : this.Table.Columns.GetByPropertyName(EmployeesadditionaldataEntityDescriptor.Instance.Fields.DefaultPropertyName);

            engine.SearchFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
            engine.DisplayFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));

            return engine;
        }
    }

}
