namespace RentaRel.Web
{
    /// <summary>
    /// A lookup control (key and text chosen in a search provider) that can be bound to a field of
    /// a business object.
    /// </summary>
    public interface IBoundLookupControl : IBoundControl, ILookupControl
    {
    }
}
