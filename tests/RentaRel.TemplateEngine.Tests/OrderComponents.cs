/*
 * Test input components for the template engine. An order becomes a component whose children are
 * line components, one for each order line. The builder is registered with the engine's registry,
 * which uses it to wrap Order instances passed to a template.
 */
using System;
using System.Collections.Generic;

namespace RentaRel.TemplateEngine.Tests
{
	public static class TestComponentType
	{
		/// <summary>
		/// A new GUID on each run, so these types are unique for the life of the process.
		/// </summary>
		public static readonly ComponentType Order = new ComponentType( Guid.NewGuid() );
		public static readonly ComponentType Line = new ComponentType( Guid.NewGuid() );
	}

	/// <summary>
	/// An order as input component: its children are its lines.
	/// </summary>
	public sealed class OrderComponent : TemplateInputComponentBase
	{
		/// <summary>
		/// Passes the order's number, its type, the order itself and this component type to the
		/// base, with no parent.
		/// </summary>
		public OrderComponent( Order order )
			: base( order.Number, typeof( Order ), order, TestComponentType.Order, null )
		{
		}

		public override IEnumerable<ITemplateInputComponent> GetChildren()
		{
			// Lazy: each enumeration makes new line components, with this order as their parent.
			foreach( OrderLine line in ( (Order)Instance ).Lines )
			{
				yield return new LineComponent( line, this );
			}
		}
	}

	public sealed class LineComponent : TemplateInputComponentBase
	{
		public LineComponent( OrderLine line, ITemplateInputComponent parent )
			: base( line.Product, typeof( OrderLine ), line, TestComponentType.Line, parent )
		{
		}

		public override IEnumerable<ITemplateInputComponent> GetChildren()
		{
			// Lines are leaves: an empty array, never null.
			return new ITemplateInputComponent[0];
		}
	}

	public sealed class OrderComponentBuilder : ITemplateInputComponentBuilder
	{
		/// <summary>
		/// One shared instance, which the tests register.
		/// </summary>
		public static readonly OrderComponentBuilder Instance = new OrderComponentBuilder();

		public ITemplateInputComponent Build( object instance )
		{
			// Build casts with no check. IsCompatibleItem must be true for the instance first, or
			// the cast throws.
			return new OrderComponent( (Order)instance );
		}

		public bool IsCompatibleItem( object instance )
		{
			return instance is Order;
		}
	}
}
