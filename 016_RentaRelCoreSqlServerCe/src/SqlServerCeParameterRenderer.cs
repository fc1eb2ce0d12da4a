namespace RentaRel.Core.SqlServerCe
{
    /// <summary>
    /// Parameters are referenced in SQL with an "@" prefix added to their framework name.
    /// </summary>
    internal sealed class SqlServerCeParameterRenderer : ProviderComponents.IParameterRenderer
    {
        /// <summary>Constructs sql parameter name from the passed db parameter</summary>
        /// <param name="parameter">DB parameter</param>
        /// <returns>Parameter name of provider specific format</returns>
        public string RenderParameterName(DbParameter parameter)
        {
            return "@" + parameter.ParameterName;
        }

        public string GetUniqueName(string originalParameterName, int parameterIndexInCollection)
        {
            // Appends the collection index to make names distinct, e.g. "id" at index 3 becomes
            // "id_3".
            return originalParameterName + "_" + parameterIndexInCollection;
        }
    }
}
