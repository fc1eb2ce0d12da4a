using System;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// Kind of an input component (table, field, stored procedure...); two instances with the same
	/// id are the same kind.
	/// </summary>
	public sealed class ComponentType
	{
		readonly Guid id;

		public ComponentType( Guid id )
		{
			this.id = id;
		}

		public override bool Equals( object obj )
		{
			ComponentType other = obj as ComponentType;
			return other!=null && other.id==id;
		}

		public override int GetHashCode()
		{
			return id.GetHashCode();
		}
	}
}
