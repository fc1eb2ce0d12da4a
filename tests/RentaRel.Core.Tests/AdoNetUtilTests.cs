/*
 * Tests the AdoNetUtil helpers on a small in-memory table that each test builds fresh, so sorting
 * in one test cannot affect another. It checks that reading an absent column yields DBNull instead
 * of throwing, and that sorting returns a new table in either direction while the source keeps its
 * order.
 */
using System;
using System.Data;
using RentaRel.Core;
using Xunit;

namespace RentaRel.Core.Tests
{
    public class AdoNetUtilTests
    {
        /// <summary>
        /// The rows go in as b, c, a, so both an ascending and a descending sort differ from the
        /// insertion order.
        /// </summary>
        private static DataTable Names()
        {
            DataTable table = new DataTable("Names");
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add("b");
            table.Rows.Add("c");
            table.Rows.Add("a");
            return table;
        }

        [Fact]
        public void AMissingColumnReadsAsDbNull()
        {
            DataRow row = Names().Rows[0];
            Assert.Equal("b", AdoNetUtil.TryGetColumnValue(row, "Name"));
            Assert.Equal(DBNull.Value, AdoNetUtil.TryGetColumnValue(row, "Missing"));
        }

        [Fact]
        public void SortDataTableSortsACopyBothWays()
        {
            DataTable table = Names();
            DataTable descending = AdoNetUtil.SortDataTable(table, "Name", false);
            Assert.Equal(new object[] { "c", "b", "a" }, new[] { descending.Rows[0][0], descending.Rows[1][0], descending.Rows[2][0] });
            // Called without the third argument, the test expects an ascending sort.
            Assert.Equal("a", AdoNetUtil.SortDataTable(table, "Name").Rows[0][0]);
            // The source still has "b" first, so both sorts above returned copies.
            Assert.Equal("b", table.Rows[0][0]);
        }
    }
}
