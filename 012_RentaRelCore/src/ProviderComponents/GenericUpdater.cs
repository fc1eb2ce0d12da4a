using System;
using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders "UPDATE table SET column = value, ... WHERE condition"; an alias that differs from the table name is
    /// written as "AS alias".
    /// </summary>
    internal sealed class GenericUpdater : IUpdater
    {
        /// <exception cref="InvalidOperationException">The update list is empty.</exception>
        public void Render(UpdateStatement update, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            if (update.UpdateList == null || update.UpdateList.Count == 0)
                throw new InvalidOperationException(Messages.GenericUpdater_SetListIsEmpty);

            output.Append("UPDATE ");
            GenericDeleteRenderer.RenderTable(update.Table, dbms, output);
            output.Append(" SET ");
            bool first = true;
            foreach (UpdateExpression expression in update.UpdateList)
            {
                if (!first)
                    output.Append(", ");
                first = false;
                expression.Render(dbms, output, parameters);
            }
            if (!SearchCondition.IsNullOrEmpty(update.Where))
            {
                output.Append(" WHERE ");
                update.Where.Render(dbms, output, parameters);
            }
        }
    }
}
