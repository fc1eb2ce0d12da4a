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
    public class FulltimeemployeeLookup : SearchEngineBuilderBase<FulltimeemployeeMeta>
    {
        /// <summary>
        /// None applies no extra row-level options; the access filter below still depends on the
        /// actor.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        protected override TextSourceInitializer EnsureMessageSource { get { return MessageHelper.EnsureInstance; } }

        /// <summary>
        /// Creates data object search engine using logic.
        /// </summary>
        /// <param name="actorRequestingData">Actor that executes search. May be null.</param>
        /// <returns>Returns the data object search engine.</returns>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            SearchEngine engine = new SearchEngine(Table);

            // The filter goes on before any fields are added; the actor may be null.
            SecurityUtil.ApplyAccessFilterToSearchEngine
                (FulltimeemployeeDescriptor.Instance, Table, actorRequestingData, engine, AccessMode.Read, RowLevelSecurityOptions);

            // With no default property configured, FTEDATA is the one field both searched and
            // shown.
            var defaultField = string.IsNullOrEmpty(FulltimeemployeeEntityDescriptor.Instance.Fields.DefaultPropertyName)
                        ? (IDbColumn)Table.Ftedata
                        : Table.Columns.GetByPropertyName(FulltimeemployeeEntityDescriptor.Instance.Fields.DefaultPropertyName);

            engine.SearchFields.Add(defaultField, GetFieldCaption(defaultField));
            engine.DisplayFields.Add(defaultField, GetFieldCaption(defaultField));

            return engine;
        }
    }
}
