namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Creates business objects.
    /// </summary>
    public interface IBusinessObjectFactory
    {
        /// <summary>Gets the property that tells the subtype of an object, or null.</summary>
        string SubtypeIdPropertyName { get; }
    }
}
