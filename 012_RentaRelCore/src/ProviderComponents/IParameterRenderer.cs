namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders parameter names as the DBMS expects them in command text.
    /// </summary>
    public interface IParameterRenderer
    {
        /// <summary>Returns the name of the parameter as written in command text, e.g. "@id".</summary>
        string RenderParameterName(DbParameter parameter);

        /// <summary>Returns a name that is unique in a parameter collection.</summary>
        string GetUniqueName(string originalParameterName, int parameterIndexInCollection);
    }
}
