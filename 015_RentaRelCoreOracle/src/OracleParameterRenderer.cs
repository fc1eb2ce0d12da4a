/*
 * Renders Oracle bind names by prefixing a colon, and builds indexed unique names, cutting
 * originals longer than 25 characters.
 */
namespace RentaRel.Core.Oracle
{
    using ProviderComponents;

    internal sealed class OracleParameterRenderer : IParameterRenderer
    {
        const int MaxOriginalNameLen = 25; // Oracle cmd has limitation on name length

        public string RenderParameterName(DbParameter parameter)
        {
            return ":" + parameter.ParameterName;
        }

        public string GetUniqueName(string originalParameterName, int parameterIndexInCollection)
        {
            string result;

            // For example, "customer_reference_number_x" (27 characters) at index 3 becomes
            // "customer_reference_number_3", while "id" at index 0 becomes "id_0".
            bool shouldSubstring = originalParameterName.Length > MaxOriginalNameLen;
            if (shouldSubstring)
            {
                string truncatedName = originalParameterName.Substring(0, MaxOriginalNameLen);
                result = truncatedName + "_" + parameterIndexInCollection;
            }
            else
            {
                result = originalParameterName + "_" + parameterIndexInCollection;
            }

            return result;
        }
    }
}
