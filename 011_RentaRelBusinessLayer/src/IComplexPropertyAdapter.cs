namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Reaches a dependent object that a business object holds in one of its properties.
    /// </summary>
    public interface IComplexPropertyAdapter
    {
        /// <summary>Gets the name of the property that holds the dependent object.</summary>
        string PropertyName { get; }

        /// <summary>Gets the dependent object of the parent.</summary>
        IDataObject GetChild(IBusinessObject parentEntity);

        /// <summary>Fetches the dependent object of the parent.</summary>
        void FetchChild(IBusinessObject parentEntity);

        /// <summary>Creates a copy of the adapter.</summary>
        IComplexPropertyAdapter Clone();
    }
}
