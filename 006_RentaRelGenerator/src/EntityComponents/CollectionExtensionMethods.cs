/*
 * Resolves the table behind an entity-collection template component. It takes the table from a
 * live collection instance when there is one, and otherwise builds it by reflection.
 */
using System;
using RentaRel.Core;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator.EntityComponents
{
	public static class CollectionExtensionMethods
	{
        /// <summary>
        /// Resolves the table associated with the template's input component.
        /// </summary>
        public static IDbTable GetTable(ITemplateInputComponent inputComponent)
        {
            if (inputComponent.Type != BizLayerComponentType.Collection)
                throw new ArgumentException("The provided component is not a collection of entities.");

            IEntityCollection typedCollection = inputComponent.Instance as IEntityCollection;
            if( typedCollection != null )
                return typedCollection.IDbTable;

            // Assumes the component's class is generic with the entity type first, and that the
            // entity has a public Table property whose type has a parameterless constructor.
            Type entityType = inputComponent.Class.GetGenericArguments()[0];
            Type tableType = entityType.GetProperty("Table").PropertyType;
            return (IDbTable)Activator.CreateInstance(tableType);
        }
	}
}
