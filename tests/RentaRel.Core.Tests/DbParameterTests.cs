/*
 * Checks how DbParameter.Render writes a SQLite placeholder into SQL text and registers the
 * parameter in a shared collection, keeping placeholder names unique per parameter object.
 */
using System.Data;
using System.Text;
using RentaRel.Core;
using Xunit;

namespace RentaRel.Core.Tests
{
    public class DbParameterTests
    {
        [Fact]
        public void RenderingKeepsParameterNamesUnique()
        {
            DbParameterCollection parameters = new DbParameterCollection();
            StringBuilder sql = new StringBuilder();
            DbParameter first = new DbParameter("id", DbType.Int32, 1, ParameterDirection.Input);
            DbParameter second = new DbParameter("id", DbType.Int32, 2, ParameterDirection.Input);

            first.Render(DbmsType.SQLite, sql, parameters);
            sql.Append(",");
            second.Render(DbmsType.SQLite, sql, parameters);
            sql.Append(",");
            // Trace: first gets "@id". Second is a different object with the same name, so it gets
            // "@id_1". Rendering first again reuses "@id" and adds nothing, so the collection
            // holds 2 entries and second sits at index 1.
            first.Render(DbmsType.SQLite, sql, parameters);

            Assert.Equal("@id,@id_1,@id", sql.ToString());
            Assert.Equal(2, parameters.Count);
            Assert.Same(second, parameters[1]);
        }
    }
}
