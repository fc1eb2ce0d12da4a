using System;
using System.Linq;
using Northwind.BL;
using RentaRel.BusinessLayer;
using Xunit;

namespace Northwind.Tests
{
    /// <summary>
    /// Jobs 2 and 3: a category's field rules (required, length) come back as broken rules named by the captions of
    /// Northwind.BL.Messages, and an actor without the save permission gets broken rules from GrantSave while Save
    /// refuses; nothing reaches the table. The permission GrantSave asks for is the create permission
    /// for a new object and the update permission for a stored one.
    /// </summary>
    public class ValidationAndPermissionTests
    {
        private readonly string tag = "Val " + Guid.NewGuid().ToString("N").Substring(0, 20);

        [Fact]
        public void MissingAndTooLongNamesBreakRulesAndNothingIsWritten()
        {
            Categories unnamed = NewCategory(null);
            BusinessRule rule = unnamed.Validate(ValidationLevel.AllBusinessRules).Single();
            Assert.Equal("CATEGORIES_FieldError_NullNotAllowed", rule.ErrorCode);
            Assert.Equal("Category name is required.", rule.Description);
            Assert.Equal(new[] { "Categoryname" }, rule.AffectedFields);

            Categories tooLong = NewCategory(new string('x', 31));
            rule = tooLong.Validate(ValidationLevel.AllBusinessRules).Single();
            Assert.Equal("CATEGORIES_FieldError_MaxLengthExceeded", rule.ErrorCode);
            Assert.Equal("Category name is too long.", rule.Description);

            // Save does not validate; the table's NOT NULL refuses the unnamed category.
            Assert.ThrowsAny<Exception>(() => unnamed.Save(TestActor.Editor("Categories"), true));
            Assert.Empty(NorthwindDb.Query("SELECT 1 FROM \"CATEGORIES\" WHERE \"DESCRIPTION\" = {0}", tag).Rows);
        }

        [Fact]
        public void WithoutTheSavePermissionGrantSaveBreaksARuleAndSaveRefuses()
        {
            TestActor reader = new TestActor("Categories_Read", "Categories_ReadAll");
            Categories category = NewCategory("Cat " + tag);

            BusinessRule rule = category.GrantSave(reader).Single();
            Assert.Equal("Categories_Save", rule.ErrorCode);
            BrokenRuleException refused = Assert.Throws<BrokenRuleException>(() => category.Save(reader, true));
            Assert.Equal("Categories_Save", refused.BrokenRules.Single().ErrorCode);
            Assert.Empty(NorthwindDb.Query("SELECT 1 FROM \"CATEGORIES\" WHERE \"DESCRIPTION\" = {0}", tag).Rows);
        }

        [Fact]
        public void CreatingNeedsTheCreatePermissionAndChangingTheUpdatePermission()
        {
            TestActor creator = new TestActor("Categories_Read", "Categories_ReadAll", "Categories_Create");
            TestActor updater = new TestActor("Categories_Read", "Categories_ReadAll", "Categories_Update");
            Categories category = NewCategory("Cat " + tag);
            try
            {
                Assert.False(category.GrantSave(updater).AllRulesAreObeyed);
                category.Save(creator, true);

                category.Description = tag + " changed";
                Assert.False(category.GrantSave(creator).AllRulesAreObeyed);
                Assert.True(category.GrantSave(updater).AllRulesAreObeyed);
                category.Save(updater, true);
            }
            finally
            {
                NorthwindDb.Execute("DELETE FROM \"CATEGORIES\" WHERE \"CATEGORYNAME\" = {0}", "Cat " + tag);
            }
        }

        private Categories NewCategory(string name)
        {
            Categories category = CategoriesFactory.NewBusinessObject(null, null);
            category.Categoryname = name;
            category.Description = tag;
            return category;
        }
    }
}
