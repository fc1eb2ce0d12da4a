/*
 * Contract for the DBMS-specific component that writes a DeleteStatement as SQL text into a
 * StringBuilder.
 */
using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders DELETE statements.
    /// </summary>
    public interface IDeleteRenderer
    {
        void Render(DeleteStatement delete, DbmsType dbms, StringBuilder output, DbParameterCollection parameters);
    }
}
