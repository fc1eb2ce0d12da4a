using System.Globalization;
using Northwind.BL;
using RentaRel.BusinessLayer;
using Xunit;

namespace Northwind.Tests
{
    /// <summary>
    /// Job 7: code lists as value/display pairs: the [Cached] categories list, served from the cache on the second call,
    /// and DbBool's 0/1 list with the texts of Northwind.BL.Messages.
    /// </summary>
    public class CodeListTests
    {
        [Fact]
        public void CodeListsGiveValueDisplayPairsAndTheCachedOneComesFromTheCache()
        {
            TestActor actor = TestActor.Editor("Categories");
            CategoriesCodeList provider = new CategoriesCodeList();
            ICodeList categories = provider.FetchCodeList(actor);
            Assert.Equal("Beverages", categories.GetDisplayValue(1));
            Assert.Same(categories, provider.FetchCodeList(actor));

            ICodeList yesNo = DbBool.GetCodeList(CultureInfo.InvariantCulture);
            Assert.Equal("No", yesNo.GetDisplayValue(DbBool.False));
            Assert.Equal("Yes", yesNo.GetDisplayValue(DbBool.True));
        }
    }
}
