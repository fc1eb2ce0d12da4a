namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Provides captions of an object's fields.
    /// </summary>
    public interface ICaptionProvider
    {
        /// <summary>Gets the caption of the property.</summary>
        string GetFieldCaption(string propertyName);

        /// <summary>Gets the source of texts.</summary>
        ITextSource MessageSource { get; }
    }
}
