namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Hands out the DBMS specific implementation of a component interface.
    /// </summary>
    public interface IDbmsComponentProvider
    {
        /// <summary>
        /// Returns the component registered for the interface T, or null when there is none.
        /// </summary>
        T GetComponent<T>();
    }
}
