using RentaRel.TemplateEngine;

namespace RentaRel.Generator.OrmComponents {

	/// <summary>
	/// Turns a table read from a database into its <see cref="OrmComponent"/>, for the item
	/// templates of a database project.
	/// </summary>
	public sealed class TableComponentBuilder : ITemplateInputComponentBuilder {
		public ITemplateInputComponent Build(object instance) {
			return OrmComponent.ForTable((Table)instance, DbComponentType.Table, null);
		}

		public bool IsCompatibleItem(object instance) {
			return instance is Table;
		}
	}
}
