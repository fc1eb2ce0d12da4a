namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Fetches a code list.
    /// </summary>
    public interface ICodeListProvider
    {
        /// <summary>Fetches the code list that the actor may read.</summary>
        ICodeList FetchCodeList(IActor actorRequestingData);
    }
}
