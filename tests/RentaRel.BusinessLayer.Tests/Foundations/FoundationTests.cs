/*
 * Checks the smaller utilities the business objects build on. Covered are code-list lookups over
 * an in-memory list and over rr_bl_item rows, date intervals from a fixed clock, message
 * concatenation and culture formatting, primary-key strings, Croatian identification numbers, and
 * the super user. It ends with business rule collections and EnforceRules, which throws them as
 * one BrokenRuleException. Only the code-list test writes to the database and removes its rows
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RentaRel.BusinessLayer.Tests.Items;
using RentaRel.Core;
using Xunit;

namespace RentaRel.BusinessLayer.Tests.Foundations
{
    /// <summary>
    /// The foundation jobs: code lists, date intervals, formatted messages, primary key strings,
    /// Croatian number checks and the super user, then the rules and broken-rule exceptions the
    /// business objects rest on.
    /// </summary>
    public class FoundationTests
    {
        [Fact]
        public void CodeListsGiveTheDisplayValueOfAKeyOverAListAndOverATable()
        {
            var list = new CodeList(new List<Pair<int, string>> { new Pair<int, string>(1, "one"), new Pair<int, string>(2, "two") }, "First", "Second");
            // Looked up before CreateIndex, with the key passed as an int.
            Assert.Equal("two", list.GetDisplayValue(2));
            list.CreateIndex();
            // After CreateIndex, the string "1" finds the entry whose key is the int 1.
            Assert.Equal("one", list.GetDisplayValue("1"));
            Assert.Null(list.GetDisplayValue(3));

            // An 8-character random prefix lets the LIKE filter and the cleanup match only this
            // test's two rows.
            string prefix = Guid.NewGuid().ToString("N").Substring(0, 8);
            ItemMeta meta = new ItemMeta();
            ItemEntity pen = new ItemEntity { Name = prefix + " pen", Version = 1, Status = 1 };
            ItemEntity cup = new ItemEntity { Name = prefix + " cup", Version = 1, Status = 1 };
            using (IConnectionProvider conn = new TestDb().CreateConnectionProvider())
            {
                new EntityDAO(pen, conn).InsertOne();
                new EntityDAO(cup, conn).InsertOne();
                // The code list takes ItemId as key and Name as display value, filtered to names
                // starting with the prefix.
                ICodeList items = OrmUtil.FetchCodeList(conn, meta.ItemId, meta.Name, PredicateFactory.Like(meta.Name, prefix + "%", false));
                Assert.Equal(2, items.DataSource.Count);
                // Relies on InsertOne having filled cup.ItemId with the key the database assigned.
                Assert.Equal(prefix + " cup", items.GetDisplayValue(cup.ItemId));
                TestDb.Execute("DELETE FROM rr_bl_item WHERE \"Name\" LIKE {0}", prefix + "%");
            }
        }

        [Fact]
        public void DateIntervalsRunFromTheStartOfTheirFirstDayToTheEndOfTheirLastDay()
        {
            // The clock is fixed at Tuesday 10 March 2020, 15:30, so every interval is
            // predictable.
            var builder = new DateIntervalBuilder(() => new DateTime(2020, 3, 10, 15, 30, 0));
            NamedValueSet<DateTime> today = builder.Today("today");
            Assert.Equal(new DateTime(2020, 3, 10), today.BeginValue);
            Assert.Equal(new DateTime(2020, 3, 10, 23, 59, 59), today.EndValue);
            Assert.Equal("today", today.Name);
            // In the hr-HR culture weeks start on Monday, so the week around Tuesday the 10th runs
            // from Monday the 9th to Sunday the 15th.
            NamedValueSet<DateTime> week = builder.CurrentWeek(new CultureInfo("hr-HR"), "week");
            Assert.Equal(new DateTime(2020, 3, 9), week.BeginValue);
            Assert.Equal(new DateTime(2020, 3, 15, 23, 59, 59), week.EndValue);
            NamedValueSet<DateTime> lastMonth = builder.LastMonth("last month");
            Assert.Equal(new DateTime(2020, 2, 1), lastMonth.BeginValue);
            // 2020 is a leap year, so last month ends on 29 February at 23:59:59.
            Assert.Equal(new DateTime(2020, 2, 29, 23, 59, 59), lastMonth.EndValue);
        }

        [Fact]
        public void FormattedMessagesRenumberAppendedValuesAndFormatThemByTheFormattersCulture()
        {
            var formatter = new MessageFormatter(new CultureInfo("hr-HR")) { RealFormat = "n2" };
            // Concatenation renumbers the placeholders of the right-hand message after those of
            // the left. "{0} items" plus ", {0} kn on {1}" gives "{0} items, {1} kn on {2}", and
            // Append then turns " by {0}" into " by {3}".
            FormattedMessage message = new FormattedMessage("{0} items", formatter, 3) + new FormattedMessage(", {0} kn on {1}", 1234.5m, new DateTime(2020, 3, 10));
            message.Append(" by {0}", "Ana");
            Assert.Equal("{0} items, {1} kn on {2} by {3}", message.MessageFormat);
            Assert.Equal("3 items, 1.234,50 kn on 10.3.2020. by Ana", message.ToString());
            // Passing another formatter to ToString reformats the same values, here in the
            // invariant culture with the short date pattern.
            Assert.Equal("3 items, 1,234.50 kn on 03/10/2020 by Ana", message.ToString(new MessageFormatter(CultureInfo.InvariantCulture) { RealFormat = "n2", DateFormat = "d" }));
        }

        [Fact]
        public void APrimaryKeyTurnsIntoAStringAndBack()
        {
            var serializer = new PrimaryKeyConcatenator();
            string key = serializer.Serialize(new ItemEntity { ItemId = 42 });
            Assert.Equal("42", key);
            ItemEntity read = new ItemEntity();
            serializer.Deserialize(read, key);
            Assert.Equal(42, read.ItemId);
            // Both malformed strings are rejected with ArgumentException, so Deserialize does not
            // quietly read part of a key.
            Assert.Throws<ArgumentException>(() => serializer.Deserialize(read, "4#2"));
            Assert.Throws<ArgumentException>(() => serializer.Deserialize(read, "x"));
        }

        [Fact]
        public void CroatianIdentificationNumbersAreCheckedByLengthAndControlDigit()
        {
            // The last digit is a control digit, so changing it from 3 to 4 makes the same first
            // ten digits fail.
            Assert.True(Validator.CheckOib("12345678903", false));
            Assert.False(Validator.CheckOib("12345678904", false));
            // The second argument decides whether a null value passes.
            Assert.False(Validator.CheckOib(null, false));
            Assert.True(Validator.CheckOib(null, true));
            Assert.True(Validator.CheckJmbg("0101990330001", false));
            // Twelve digits instead of thirteen fail the length check.
            Assert.False(Validator.CheckJmbg("010199033000", false));
            Assert.True(Validator.CheckMb("12345678", false));
            Assert.False(Validator.CheckMb("1234567a", false));
        }

        [Fact]
        public void TheSuperUserHoldsEveryPermissionAndUnit()
        {
            IActor root = SuperUser.Instance;
            Assert.True(root.HasPermission("anything"));
            Assert.True(root.IsInUnit(12345));
            Assert.Equal(SuperUser.IdConfiguration, root.Id);
            // Even with an arbitrary function id, the permission check yields no broken rules for
            // the super user.
            Assert.False(SecurityUtil.CheckPermission(root, 999, "key", TestDb.NewTextSource()).HasBrokenRules);
        }

        [Fact]
        public void BrokenRulesAreCollectedCountedFoundByFieldAndThrownAsOneException()
        {
            var rules = new BusinessRuleCollection { new BusinessRule("name", false, "Name is required."), new BusinessRule("ok", true, "fine") };
            // Adding a collection adds its rule to this one, which brings the count to three.
            rules.Add(new BusinessRuleCollection(new BusinessRule("qty", false, "Too many.")));
            foreach (BusinessRule rule in rules)
                rule.AddField(rule.ErrorCode == "qty" ? "Quantity" : "Name");
            Assert.Equal(3, rules.Count);
            Assert.Equal(2, rules.GetBrokenRules().Count);
            Assert.False(rules.AllRulesAreObeyed);
            // Name has two rules but only one is broken, so with true the obeyed "ok" rule is left
            // out.
            Assert.Equal("Name is required.", Assert.Single(rules.GetRulesForField("Name", true)).Description);
            // Excluding Name as a handled field leaves only the broken "qty" rule.
            Assert.Equal("Too many.", Assert.Single(rules.GetUnhandledRules(new[] { "Name" }, true)).Description);

            IActor nobody = new Actor(3, "nobody");
            // The thrown exception carries the same collection instance the delegate returned.
            var thrown = Assert.Throws<BrokenRuleException>(() => SecurityUtil.EnforceRules(true, actor => rules, nobody));
            Assert.Same(rules, thrown.BrokenRules);
            // With enforcement off no exception is thrown, despite the broken rules.
            SecurityUtil.EnforceRules(false, actor => rules, nobody);
            // An empty collection obeys every rule, so enforcement does not throw.
            SecurityUtil.EnforceRules(true, actor => new BusinessRuleCollection(), nobody);
        }
    }
}
