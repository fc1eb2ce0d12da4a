using System;

using RentaRel.Core;
using RentaRel.Core.TypeHelpers;

namespace RentaRel.BusinessLayer
{
	/// <summary>
	/// Adapter for retrieving complex property data used in business objects.
	/// </summary>
	/// 
	/// <remarks>
	/// <para>
	/// The instance of this type is usually set to <see cref="IViewObjectTypeMetadata.ComplexProperties"/>
	/// collection property value. It is used by an <see cref="IDataObjectDescriptor"/> instance 
	/// in <b>Access it if you can</b> technique when retrieving complex properties values.
	/// </para>
	/// 
	/// <para>
	/// For examples that usually demonstrate <b>Access it if you can</b> technique see 
	/// <see cref="IDataObjectDescriptor"/>, <see cref="IViewObjectTypeMetadata"/> and 
	/// <see cref="DataObjectBase.OnInitialize(FieldLogic.IFieldBizLogicInitializer)"/>.
	/// </para>
	/// </remarks>
	/// 
	/// <see cref="IDataObjectDescriptor"/>
	/// <see cref="IViewObjectTypeMetadata"/>
	/// <see cref="DataObjectBase.OnInitialize(FieldLogic.IFieldBizLogicInitializer)"/>
	public sealed class ComplexPropertyAdapter<TParent, TChild> : IComplexPropertyAdapter
		where TParent : IBusinessObject
		where TChild : IDataObject, new()
	{
		Delegates.Function<TChild, TParent> getChild;
		Delegates.Procedure<TParent> fetchChild;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComplexPropertyAdapter&lt;TParent,TChild&gt;"/> 
		/// class with the specified method delegates.
		/// </summary>
		/// <param name="propertyName">
		/// The name of the complex property that this instance works with. 
		/// </param>
		/// <param name="getChild">
		/// The method that is invoked by its <see cref="GetChild"/> method. 
		/// </param>
		/// <param name="fetchChild">
		/// The method that is invoked by its <see cref="FetchChild"/> method. 
		/// </param>
		public ComplexPropertyAdapter(string propertyName,  
			Delegates.Function<TChild,TParent> getChild, Delegates.Procedure<TParent> fetchChild)
		{
			// None of the three arguments is checked. A null delegate only fails later, when
			// GetChild or FetchChild is called.
			PropertyName = propertyName;
			this.getChild = getChild;
			this.fetchChild = fetchChild;
		}

		/// <summary>
		/// Gets the name of the complex property.
		/// </summary>
		/// 
		/// <value>
		/// The name of the complex property that this instance works with.
		/// </value>
		/// 
		/// <remarks>
		/// The value of this property cannot be changed in account of the given value 
		/// of <paramref name="propertyName"/> parameter in <see cref="ComplexPropertyAdapter&lt;TParent,TChild&gt;(String,Function&lt;TChild,TParent&gt;,Procedure&lt;TParent&gt;)"/> constructor.
		/// </remarks>
		/// 
		/// <see cref="ComplexPropertyAdapter&lt;TParent,TChild&gt;(String,Function&lt;TChild,TParent&gt;,Procedure&lt;TParent&gt;)"/>
		public string PropertyName { get; private set; }

		/// <summary>
		/// Retrieves the child instance belonging to the specified instance of 
		/// the parent business object.
		/// </summary>
		/// 
		/// <param name="parentEntity">
		/// Parent business entity to which the child belongs.
		/// </param>
		/// 
		/// <returns>
		/// Child belonging to the specified parent - <paramref name="parentEntity"/>.
		/// </returns>
		/// 
		/// <remarks>
		/// Unless the <paramref name="parentEntity"/> is a null reference coparison, 
		/// the method must return a valid reference.
		/// </remarks>
		public TChild GetChild(TParent parentEntity)
		{
			// Nothing is cached. Each call runs the delegate again, so repeated calls return
			// whatever the delegate yields at that moment.
			return getChild.Invoke(parentEntity);
		}

		/// <summary>
		/// Fetches the child instance belonging to the specified instance of 
		/// the parent business object.
		/// </summary>
		/// 
		/// <param name="parentEntity">
		/// Parent business entity to which the child belongs.
		/// </param>
		/// 
		/// <remarks>
		/// <para>
		/// Fetching a business object's child is an in-memory operation intended to
		/// load the child only when it is necessary, i.e. if <see cref="GetChild"/> 
		/// has been called and the child reference was not valid (was a null reference). 
		/// Fetch refreshes the child instance in order to return valid data and 
		/// even create new child in case the corresponding database data
		/// could not be retrieved in database.
		/// </para>
		/// 
		/// <para>
		/// Unless the <paramref name="parentEntity"/> is a null reference coparison, 
		/// the <see cref="GetChild"/> method must return a valid child instance after 
		/// this method has been called.
		/// </para>
		/// </remarks>
		public void FetchChild(TParent parentEntity)
		{
			// Whether GetChild returns a valid child afterwards depends entirely on what the
			// supplied delegate does.
			fetchChild(parentEntity);
		}

		/// <summary>
		/// Retrieves the child instance belonging to the specified parent business object.
		/// </summary>
		public IDataObject GetChild(IBusinessObject parentEntity)
		{
			// The parent must be a TParent. Any other IBusinessObject throws InvalidCastException
			// here before the delegate runs.
			return getChild((TParent)parentEntity);
		}

		/// <summary>
		/// Fetches the child instance belonging to the specified parent business object.
		/// </summary>
		public void FetchChild(IBusinessObject parentEntity)
		{
			// This has the same cast as the untyped GetChild, so a parent that is not a TParent
			// throws InvalidCastException.
			fetchChild((TParent)parentEntity);
		}

		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		/// 
		/// <returns>
		/// Clone of this instance.
		/// </returns>
		/// 
		/// <remarks>
		/// This method clones this instance but does not clone the child instance
		/// since the specific type of the child is not known when this class is coded.
		/// </remarks>
		public IComplexPropertyAdapter Clone()
		{
			// The copy shares the same delegate instances and property name. Any state captured by
			// those delegates is shared between the original and the clone.
			var copy = new ComplexPropertyAdapter<TParent, TChild>(PropertyName, getChild, fetchChild);
			return copy;
		}
	}
}
