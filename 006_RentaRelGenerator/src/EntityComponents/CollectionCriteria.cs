using RentaRel.TemplateEngine;

namespace RentaRel.Generator.EntityComponents
{
    /// <summary>
    /// Provides commonly used matching criteria when generating entity
    /// collections.
    /// </summary>
	public static class CollectionCriteria
	{
        /// <summary>
        /// True if the pk field count is one and the pk 
        /// is of integral type, otherwise false.
        /// </summary>
		public static bool HasIntegerPk(ITemplateInputComponent entityCollection)
		{
            // Throws ArgumentException when the component is not a collection.
            var table = CollectionExtensionMethods.GetTable(entityCollection);
            // Both conditions are needed: a composite key gives false even when its first column
            // is an integer.
            bool result =
                table.PrimaryKey.Count == 1 &&
                RentaRel.BusinessLayer.TypeUtil.IsInteger(table.PrimaryKey[0].DataType);

            return result;
		}
        
        /// <summary>
        /// True if the pk field count is one, otherwise false.
        /// </summary>
        public static bool HasSingleFieldPK(ITemplateInputComponent entityCollection)
        {
            var table = CollectionExtensionMethods.GetTable(entityCollection);
            bool result = table.PrimaryKey.Count == 1;

            return result;
        }
	}
}
