namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Ensures that a text source exists and that it is set to the given culture.
    /// </summary>
    /// <param name="textSource">The text source; created when null.</param>
    /// <param name="cultureName">The culture name; set to the culture of the text source when null.</param>
    public delegate void TextSourceInitializer(ref ITextSource textSource, ref string cultureName);
}
