using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders calls of SQL functions.
    /// </summary>
    public interface IFunctionRenderer
    {
        void Render(IDbFunction function, DbmsType dbms, StringBuilder output, DbParameterCollection parameters);
    }
}
