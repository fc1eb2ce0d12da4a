using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders SELECT statements in the dialect of a DBMS.
    /// </summary>
    public interface ISelectRenderer
    {
        void Render(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters);
    }
}
