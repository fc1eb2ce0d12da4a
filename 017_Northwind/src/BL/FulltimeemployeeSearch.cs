/*
 * Builds the search engine for full-time employees, joined to the employees table through the
 * employee-id foreign key so that the parent employee can be searched and shown by name next to
 * the Ftedata column. Row-level read filtering for the requesting actor is applied to the engine
 * before any search or display fields are added. The subtype id column is added last, and only
 * when the descriptor defines one.
 */
using System;
using Northwind.ORM;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using PostSharp.Aspects;

namespace Northwind.BL
{
    /// <summary>
    /// This class provides the search definition for the <see cref="Northwind.ORM.FulltimeemployeeEntity"/> entity type.
    /// </summary>
    [global::System.Serializable]
    public class FulltimeemployeeSearch : SearchEngineBuilderBase<FulltimeemployeeMeta>
    {
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        protected override TextSourceInitializer EnsureMessageSource { get { return MessageHelper.EnsureInstance; } }

        /// <summary>
        /// Creates data object search engine using logic.
        /// </summary>
        /// <param name="actorRequestingData">Actor that executes search. May be null.</param>
        /// <returns>Returns the data object search engine.</returns>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            // The alias string here matches the alias given to the cloned relation below, which is
            // what ties the columns of this table object to that join.
            EmployeesMeta parentEmployeeid = new EmployeesMeta(@"parentEmployeeid", true);

            SearchEngine engine = new SearchEngine(Table);
            
            engine.Relations.Add(Table.FK_Employeeid.Clone(null, false, 
                @"parentEmployeeid", true));

            // Restricts rows by read access for the actor, using this class's
            // RowLevelSecurityOptions.
            SecurityUtil.ApplyAccessFilterToSearchEngine
                (FulltimeemployeeDescriptor.Instance, Table, actorRequestingData, engine, AccessMode.Read, RowLevelSecurityOptions);

            engine.SearchFields.Add(Table.Ftedata, GetFieldCaption(Table.Ftedata));
            // Searches on the parent's Lastname but shows the Employeeid caption, and
            // EmployeesLookup supplies the lookup used to pick the value.
            engine.SearchFields.Add(new SearchField(parentEmployeeid.Lastname,
                GetFieldCaption(Table.Employeeid), new EmployeesLookup()));

            engine.DisplayFields.Add(Table.Ftedata, GetFieldCaption(Table.Ftedata));
            // Shows the employees descriptor's default property when one is set, and otherwise
            // falls back to Lastname; either way it keeps the Employeeid caption.
            var defaultField = string.IsNullOrEmpty(((IDataObjectDescriptor)EmployeesDescriptor.Instance).Fields.DefaultPropertyName)
                        ? (IDbColumn)parentEmployeeid.Lastname
                        : parentEmployeeid.Columns.GetByPropertyName(((IDataObjectDescriptor)EmployeesDescriptor.Instance).Fields.DefaultPropertyName);
            engine.DisplayFields.Add(defaultField, GetFieldCaption(Table.Employeeid));


            // Adds the subtype id column with a null caption and a true flag, and only when the
            // descriptor names a subtype id property.
            if (((IDataObjectDescriptor)FulltimeemployeeDescriptor.Instance).Fields.SubtypeIdPropertyName != null)
            {
                var subtypeIdField = Table.Columns.GetByPropertyName(((IDataObjectDescriptor)FulltimeemployeeDescriptor.Instance).Fields.SubtypeIdPropertyName);
                engine.DisplayFields.Add(subtypeIdField, null, true);
            }

            return engine;
        }
    }
}
