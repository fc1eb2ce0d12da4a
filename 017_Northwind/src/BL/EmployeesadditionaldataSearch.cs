/*
 * Builds the full search screen for additional employee data, joined to the parent employee.
 * Xmldata and the parent's Lastname are searchable. Xmldata and the parent's default column are
 * displayed, and both parent columns use the Employeeid caption. When the descriptor names a
 * subtype property, that column is added to the display as well.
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
    public class EmployeesadditionaldataSearch : SearchEngineBuilderBase<EmployeesadditionaldataMeta>
    {
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return MessageHelper.EnsureInstance; }
        }

        static public readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        override public ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            // The alias given here must match the one the cloned relation uses below, so the
            // columns taken from employeesTable point at the joined employee rows.
            EmployeesMeta employeesTable = new EmployeesMeta("parentEmployeeid", true);

            SearchEngine engine = new SearchEngine(this.Table);
            engine.Relations.Add(this.Table.FK_Employeeid.Clone(null, false, "parentEmployeeid", true));

            SecurityUtil.ApplyAccessFilterToSearchEngine(EmployeesadditionaldataDescriptor.Instance, this.Table, actorRequestingData, engine, AccessMode.Read, RowLevelSecurityOptions);

            engine.SearchFields.Add(this.Table.Xmldata, GetFieldCaption(this.Table.Xmldata));
            // Searching happens on the employee's Lastname, and EmployeesLookup supplies the
            // engine for choosing a value.
            engine.SearchFields.Add(new SearchField(employeesTable.Lastname, GetFieldCaption(this.Table.Employeeid), new EmployeesLookup()));

            engine.DisplayFields.Add(this.Table.Xmldata, GetFieldCaption(this.Table.Xmldata));
            IDbColumn parentEmployeesDefaultColumn = string.IsNullOrEmpty(((IDataObjectDescriptor)EmployeesDescriptor.Instance).Fields.DefaultPropertyName) ? employeesTable.Lastname : employeesTable.Columns.GetByPropertyName(((IDataObjectDescriptor)EmployeesDescriptor.Instance).Fields.DefaultPropertyName);
            engine.DisplayFields.Add(parentEmployeesDefaultColumn, GetFieldCaption(this.Table.Employeeid));

            if (((IDataObjectDescriptor)EmployeesadditionaldataDescriptor.Instance).Fields.SubtypeIdPropertyName != null)
            {
                IDbColumn subtypeColumn = this.Table.Columns.GetByPropertyName(((IDataObjectDescriptor)EmployeesadditionaldataDescriptor.Instance).Fields.SubtypeIdPropertyName);
                // Added with a null caption and the extra true flag, unlike the captioned fields
                // above.
                engine.DisplayFields.Add(subtypeColumn, null, true);
            }

            return engine;
        }
    }

}
