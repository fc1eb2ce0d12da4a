namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Writes parameters with the "@" prefix that most DBMSs accept.
    /// </summary>
    internal sealed class GenericParameterRenderer : IParameterRenderer
    {
        public string RenderParameterName(DbParameter parameter)
        {
            return "@" + parameter.ParameterName;
        }

        /// <summary>
        /// Appends the index, e.g. "id" at index 2 becomes "id_2".
        /// </summary>
        public string GetUniqueName(string originalParameterName, int parameterIndexInCollection)
        {
            return originalParameterName + "_" + parameterIndexInCollection;
        }
    }
}
