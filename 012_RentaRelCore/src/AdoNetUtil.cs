using System;
using System.Data;

namespace RentaRel.Core
{
    /// <summary>
    /// Helpers for DataRow and DataTable.
    /// </summary>
    public static class AdoNetUtil
    {
        /// <summary>
        /// Returns the value of the named column, or DBNull when the row has no such column.
        /// </summary>
        public static object TryGetColumnValue(this DataRow row, string columnName)
        {
            int index = row.Table.Columns.IndexOf(columnName);
            return (index < 0) ? DBNull.Value : row[index];
        }

        /// <summary>
        /// Returns the value of the column, found by its alias or else by its name.
        /// </summary>
        /// <exception cref="ArgumentException">The row has neither.</exception>
        public static object GetColumnValue(this DataRow row, IDbColumn column)
        {
            int index = row.Table.Columns.IndexOf(column.Alias);
            if (index < 0)
                index = row.Table.Columns.IndexOf(column.ColumnName);
            if (index < 0)
                throw new ArgumentException(Messages.EntityModelBase_TableDoesntContainSpecifiedColumn + ": " + column.ColumnName, "column");
            return row[index];
        }

        /// <summary>
        /// Returns a copy of the table sorted ascending by the column.
        /// </summary>
        public static DataTable SortDataTable(DataTable data, string column)
        {
            return SortDataTable(data, column, true);
        }

        /// <summary>
        /// Returns a copy of the table sorted by the column.
        /// </summary>
        public static DataTable SortDataTable(DataTable data, string column, bool ascending)
        {
            DataView view = new DataView(data);
            view.Sort = "[" + column.Replace("]", "\\]") + "]" + (ascending ? " ASC" : " DESC");
            return view.ToTable();
        }
    }
}
