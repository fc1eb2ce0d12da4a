/*
 * Supplies MySQL parameter naming: an '@' prefix for placeholders, and unique names built by
 * appending the index, so id at index 2 becomes id_2.
 */
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.MySql
{
    internal sealed class MySqlParameterRenderer : IParameterRenderer
    {
        public string RenderParameterName(DbParameter parameter)
        {
            return "@" + parameter.ParameterName;
        }

        public string GetUniqueName(string originalParameterName, int parameterIndexInCollection)
        {
            return originalParameterName + "_" + parameterIndexInCollection;
        }
    }
}
