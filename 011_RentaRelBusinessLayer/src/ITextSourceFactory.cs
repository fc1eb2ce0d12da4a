namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Creates text sources.
    /// </summary>
    public interface ITextSourceFactory
    {
        /// <summary>Creates a new text source.</summary>
        ITextSource CreateTextSource();
    }
}
