/*
 * Builds the full search screen for employee-territory links, joining each link to its employee
 * and its territory. Only Active rows are returned, narrowed by the read access filter for the
 * requesting actor. Searchable and displayed fields are Status, the primary key for actors holding
 * the Employeeterritories_SearchByPk permission, and one column from each parent, captioned with
 * the link's own foreign-key captions. A subtype column is appended to the display when the
 * descriptor names one.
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
    public class EmployeeterritoriesSearch : SearchEngineBuilderBase<EmployeeterritoriesMeta>
    {
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return MessageHelper.EnsureInstance; }
        }

        static public readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        override public ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            // Both aliases must equal the aliases passed to the relation clones below; otherwise
            // the parent columns would not refer to the joined tables.
            EmployeesMeta employeesTable = new EmployeesMeta("parentEmployeeid", true);
            TerritoriesMeta territoriesTable = new TerritoriesMeta("parentTerritoriesid", true);

            SearchEngine engine = new SearchEngine(this.Table);
            engine.Relations.Add(this.Table.FK_Employeeid.Clone(null, false, "parentEmployeeid", true));
            engine.Relations.Add(this.Table.FK_Territoriesid.Clone(null, false, "parentTerritoriesid", true));
            engine.Filter.And(this.Table.Status, RecordStatus.Active);

            SecurityUtil.ApplyAccessFilterToSearchEngine(EmployeeterritoriesDescriptor.Instance, this.Table, actorRequestingData, engine, AccessMode.Read, RowLevelSecurityOptions);

            engine.SearchFields.Add(this.Table.Status, GetFieldCaption(this.Table.Status));
            // The same permission gates Id in the display list below, so an actor gets Id in both
            // lists or in neither.
            if (actorRequestingData.HasPermission("Employeeterritories_SearchByPk"))
                engine.SearchFields.Add(this.Table.Id, GetFieldCaption(this.Table.Id));
            engine.SearchFields.Add(new SearchField(employeesTable.Lastname, GetFieldCaption(this.Table.Employeeid), new EmployeesLookup()));
            // Territory search uses Territorydescription, with TerritoriesLookup as its picker.
            engine.SearchFields.Add(new SearchField(territoriesTable.Territorydescription, GetFieldCaption(this.Table.Territoriesid), new TerritoriesLookup()));

            engine.DisplayFields.Add(this.Table.Status, GetFieldCaption(this.Table.Status));
            if (actorRequestingData.HasPermission("Employeeterritories_SearchByPk"))
                engine.DisplayFields.Add(this.Table.Id, GetFieldCaption(this.Table.Id));
            // Displays the employee's default property column, falling back to Lastname when the
            // Employees descriptor names none; the territory column below follows the same rule
            // with Territorydescription.
            IDbColumn parentEmployeesDefaultColumn = string.IsNullOrEmpty(((IDataObjectDescriptor)EmployeesDescriptor.Instance).Fields.DefaultPropertyName) ? employeesTable.Lastname : employeesTable.Columns.GetByPropertyName(((IDataObjectDescriptor)EmployeesDescriptor.Instance).Fields.DefaultPropertyName);
            engine.DisplayFields.Add(parentEmployeesDefaultColumn, GetFieldCaption(this.Table.Employeeid));
            IDbColumn parentTerritoriesDefaultColumn = string.IsNullOrEmpty(((IDataObjectDescriptor)TerritoriesDescriptor.Instance).Fields.DefaultPropertyName) ? territoriesTable.Territorydescription : territoriesTable.Columns.GetByPropertyName(((IDataObjectDescriptor)TerritoriesDescriptor.Instance).Fields.DefaultPropertyName);
            engine.DisplayFields.Add(parentTerritoriesDefaultColumn, GetFieldCaption(this.Table.Territoriesid));

            if (((IDataObjectDescriptor)EmployeeterritoriesDescriptor.Instance).Fields.SubtypeIdPropertyName != null)
            {
                IDbColumn subtypeColumn = this.Table.Columns.GetByPropertyName(((IDataObjectDescriptor)EmployeeterritoriesDescriptor.Instance).Fields.SubtypeIdPropertyName);
                engine.DisplayFields.Add(subtypeColumn, null, true);
            }

            return engine;
        }
    }

}
