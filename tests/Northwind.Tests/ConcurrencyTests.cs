using System;
using Northwind.BL;
using Northwind.ORM;
using RentaRel.BusinessLayer;
using Xunit;

namespace Northwind.Tests
{
    /// <summary>
    /// Job 4: optimistic concurrency. 017's descriptors name no change-tracking property; an application turns the
    /// check on by naming them in the entity descriptor, here Description for categories. A writer whose copy was read
    /// before another writer's save is no longer current, and OptimisticConcurrencyControl refuses its save.
    /// </summary>
    public class ConcurrencyTests
    {
        static ConcurrencyTests()
        {
            ((DataObjectDescriptor)CategoriesEntityDescriptor.Instance).ChangeTrackingPropertyNames = new[] { "Description" };
        }

        [Fact]
        public void ASaveOverAnotherWritersSaveIsRefused()
        {
            TestActor actor = TestActor.Editor("Categories");
            string name = "Cat " + Guid.NewGuid().ToString("N").Substring(0, 20);
            try
            {
                Categories category = CategoriesFactory.NewBusinessObject(null, null);
                category.Categoryname = name;
                category.Description = "original";
                category.Save(actor, true);
                Categories first = Fetch(actor, category.Categoryid);
                Categories second = Fetch(actor, category.Categoryid);

                second.Description = "second writer";
                second.Save(actor, true);
                Assert.True(second.IsCurrentVersion());
                Assert.False(first.IsCurrentVersion());

                first.Description = "first writer";
                BrokenRuleException refused = Assert.Throws<BrokenRuleException>(() => first.Save(actor, true));
                Assert.Equal(LockUtil.EntityIsNotCurrentRuleKey, Assert.Single(refused.BrokenRules).ErrorCode);
                Assert.Equal("second writer", Fetch(actor, category.Categoryid).Description);
            }
            finally
            {
                NorthwindDb.Execute("DELETE FROM \"CATEGORIES\" WHERE \"CATEGORYNAME\" = {0}", name);
            }
        }

        private static Categories Fetch(IActor actor, int id)
        {
            Categories category = CategoriesFactory.NewBusinessObject(null, null);
            category.Categoryid = id;
            Assert.True(category.Fetch(actor, DataAccessScope.EntityOnly, true));
            return category;
        }
    }
}
