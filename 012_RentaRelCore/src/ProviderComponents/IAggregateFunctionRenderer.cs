using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders aggregate functions (COUNT, SUM, MIN, MAX).
    /// </summary>
    public interface IAggregateFunctionRenderer
    {
        void Render(IDbAggregateFunction function, DbmsType dbms, StringBuilder output, DbParameterCollection parameters);
    }
}
