using System;
using System.Collections.Generic;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// Base of input components: a derived class supplies the children; every filtering overload,
	/// the names and the component variables are done here.
	/// </summary>
	public abstract class TemplateInputComponentBase : ITemplateInputComponent
	{
		ITemplateData currentTemplateData;

		/// <param name="cls">The class the component stands for; may be given without an instance.</param>
		/// <param name="parent">Null for a root component.</param>
		protected TemplateInputComponentBase( string name, Type cls, object instance, ComponentType type, ITemplateInputComponent parent )
		{
			Name = name;
			Class = cls;
			Instance = instance;
			Type = type;
			Parent = parent;
		}

		public string Name { get; private set; }
		public Type Class { get; private set; }
		public object Instance { get; private set; }
		public ComponentType Type { get; private set; }
		public ITemplateInputComponent Parent { get; private set; }

		public ITemplateInputComponent Root
		{
			get { return Parent==null ? this : Parent.Root; }
		}

		/// <summary>
		/// Unless set on this component, the parent's.
		/// </summary>
		public ITemplateData CurrentTemplateData
		{
			get { return currentTemplateData ?? ( Parent==null ? null : Parent.CurrentTemplateData ); }
			set { currentTemplateData = value; }
		}

		/// <summary>
		/// Dot-separated names from the root down; the key of the component's variable values.
		/// </summary>
		public string FullName
		{
			get { return Parent==null ? Name : Parent.FullName + "." + Name; }
		}

		public abstract IEnumerable<ITemplateInputComponent> GetChildren();

		public IEnumerable<ITemplateInputComponent> GetChildren( ComponentType type )
		{
			return GetChildren( type, 0, Int32.MaxValue );
		}

		public IEnumerable<ITemplateInputComponent> GetChildren( ComponentType type, int startAt, int maxCount )
		{
			return GetChildren( type, startAt, maxCount, new Predicate<ITemplateInputComponent>[0] );
		}

		public IEnumerable<ITemplateInputComponent> GetChildren( params Predicate<ITemplateInputComponent>[] criteria )
		{
			return GetChildren( null, 0, Int32.MaxValue, criteria );
		}

		public IEnumerable<ITemplateInputComponent> GetChildren( int startAt, int maxCount, params Predicate<ITemplateInputComponent>[] criteria )
		{
			return GetChildren( null, startAt, maxCount, criteria );
		}

		public IEnumerable<ITemplateInputComponent> GetChildren( ComponentType type, params Predicate<ITemplateInputComponent>[] criteria )
		{
			return GetChildren( type, 0, Int32.MaxValue, criteria );
		}

		/// <summary>
		/// The children of the type (any type for null) that meet every criterion, skipping the
		/// first startAt of them and returning at most maxCount.
		/// </summary>
		public IEnumerable<ITemplateInputComponent> GetChildren( ComponentType type, int startAt, int maxCount, params Predicate<ITemplateInputComponent>[] criteria )
		{
			List<ITemplateInputComponent> result = new List<ITemplateInputComponent>();
			int matched = 0;
			foreach( ITemplateInputComponent child in GetChildren() )
			{
				if ( result.Count>=maxCount ) break;
				if ( type!=null && !type.Equals( child.Type ) ) continue;
				if ( !Array.TrueForAll( criteria, delegate( Predicate<ITemplateInputComponent> criterion ) { return criterion( child ); } ) ) continue;
				if ( matched++>=startAt ) result.Add( child );
			}
			return result;
		}

		public bool ExistsChild()
		{
			return GetChildren( null, 0, 1 ).GetEnumerator().MoveNext();
		}

		public bool ExistsChild( ComponentType type )
		{
			return GetChildren( type, 0, 1 ).GetEnumerator().MoveNext();
		}

		public bool ExistsChild( params Predicate<ITemplateInputComponent>[] criteria )
		{
			return GetChildren( null, 0, 1, criteria ).GetEnumerator().MoveNext();
		}

		public bool ExistsChild( ComponentType type, params Predicate<ITemplateInputComponent>[] criteria )
		{
			return GetChildren( type, 0, 1, criteria ).GetEnumerator().MoveNext();
		}

		public string GetComponentVariable( string componentVariableName )
		{
			return ComponentVariables[ componentVariableName ];
		}

		/// <summary>
		/// Values set for <see cref="FullName"/> in the current template's AllComponentVariables,
		/// over the template's defaults.
		/// </summary>
		public ComponentVariableSet ComponentVariables
		{
			get
			{
				ITemplateData data = CurrentTemplateData;
				IDictionary<string,string> values = null;
				if ( data.AllComponentVariables!=null )
				{
					data.AllComponentVariables.TryGetValue( FullName, out values );
				}
				return new ComponentVariableSet( data.ComponentVariableDefinitions, values );
			}
		}
	}
}
