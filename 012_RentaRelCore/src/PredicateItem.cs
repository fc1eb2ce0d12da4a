using System;
using System.Data;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// An operand of a predicate: a column, a parameter or a function.
    /// </summary>
    [Serializable]
    public sealed class PredicateItem : IRenderSql
    {
        private readonly object item;

        /// <summary>
        /// Wraps a column, a parameter or a function.
        /// </summary>
        /// <exception cref="ArgumentException">The item is none of IDbColumn, DbParameter and IDbFunction.</exception>
        public PredicateItem(object item)
        {
            if (!(item is IDbColumn || item is DbParameter || item is IDbFunction))
                throw new ArgumentException(Messages.PredicateItem_UnsupportedItemType, "item");
            this.item = item;
        }

        /// <summary>
        /// Wraps a value in a new input parameter.
        /// </summary>
        /// <param name="value">The value; null is passed as DBNull.</param>
        /// <param name="dbType">The type of the parameter.</param>
        /// <param name="size">The size of the parameter; 0 when it has none.</param>
        /// <param name="parameterName">The name of the parameter, renamed when the command already has it.</param>
        public PredicateItem(object value, DbType dbType, int size, string parameterName)
            : this(new DbParameter(parameterName, dbType, value ?? DBNull.Value, ParameterDirection.Input) { Size = size })
        {
        }

        /// <summary>The column, parameter or function.</summary>
        public object Item
        {
            get { return this.item; }
        }

        /// <summary>
        /// Appends a column as "table alias.column name", a parameter by its name and a function by its call.
        /// </summary>
        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            IDbColumn column = this.item as IDbColumn;
            if (column != null)
                RenderColumn(column, dbms, output);
            else
                ((IRenderSql)this.item).Render(dbms, output, parameters);
        }

        /// <summary>
        /// Appends the column's name, qualified by the alias of its table when it has one.
        /// </summary>
        internal static void RenderColumn(IDbColumn column, DbmsType dbms, StringBuilder output)
        {
            if (column.Table != null)
            {
                column.Table.RenderAlias(dbms, output);
                output.Append(".");
            }
            column.RenderColumnName(dbms, output);
        }

        /// <summary>
        /// Wraps a column, parameter or function as it is, and any other value in a parameter of the column's type;
        /// without a column, the type follows the value.
        /// </summary>
        internal static PredicateItem FromValue(object value, IDbColumn column)
        {
            if (value is IDbColumn || value is DbParameter || value is IDbFunction)
                return new PredicateItem(value);
            if (column == null)
                return new PredicateItem(value, DbTypeOf(value), 0, "p");
            return new PredicateItem(value, column.DbType, column.MaxLengthIfText, column.GetPrefixedAlias());
        }

        private static DbType DbTypeOf(object value)
        {
            switch (Convert.GetTypeCode(value))
            {
                case TypeCode.Boolean: return DbType.Boolean;
                case TypeCode.Int16: return DbType.Int16;
                case TypeCode.Int32: return DbType.Int32;
                case TypeCode.Int64: return DbType.Int64;
                case TypeCode.Decimal: return DbType.Decimal;
                case TypeCode.Double: return DbType.Double;
                case TypeCode.DateTime: return DbType.DateTime;
                case TypeCode.String: return DbType.String;
                default: return DbType.Object;
            }
        }
    }
}
