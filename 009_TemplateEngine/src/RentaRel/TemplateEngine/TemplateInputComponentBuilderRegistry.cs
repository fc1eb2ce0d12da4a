using System.Collections.Generic;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// The builders that turn the plain objects given to a template into input components.
	/// </summary>
	public static class TemplateInputComponentBuilderRegistry
	{
		static readonly List<ITemplateInputComponentBuilder> builders = new List<ITemplateInputComponentBuilder>();

		/// <summary>
		/// Builders are asked in the order they were registered.
		/// </summary>
		public static void Register( ITemplateInputComponentBuilder builder )
		{
			lock( builders )
			{
				if ( !builders.Contains( builder ) ) builders.Add( builder );
			}
		}

		/// <summary>
		/// An input component is returned as it is; null when no builder takes the object.
		/// </summary>
		public static ITemplateInputComponent Build( object instance )
		{
			ITemplateInputComponent component = instance as ITemplateInputComponent;
			if ( component!=null ) return component;
			lock( builders )
			{
				foreach( ITemplateInputComponentBuilder builder in builders )
				{
					if ( builder.IsCompatibleItem( instance ) ) return builder.Build( instance );
				}
			}
			return null;
		}
	}
}
