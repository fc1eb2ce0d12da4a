/*
 * Contract for the DBMS-specific component that writes an UpdateStatement as SQL text, gathering
 * its parameters.
 */
using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders UPDATE statements.
    /// </summary>
    public interface IUpdater
    {
        void Render(UpdateStatement update, DbmsType dbms, StringBuilder output, DbParameterCollection parameters);
    }
}
