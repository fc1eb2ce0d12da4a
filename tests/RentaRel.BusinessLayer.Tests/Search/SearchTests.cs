/*
 * Tests the item search engine against five shared items: SearchData inserts them under an
 * organisation and tag made for this run, ItemSearch builds the engine with its
 * organisation-limited access filter, and each test sets search fields, runs Search and compares
 * the returned names. Find gives each query a fresh engine, so field settings never carry over.
 * Names strips the tag and sorts ordinally, so the assertions do not depend on row order. Dispose
 * removes the rows by organisation.
 */
using System;
using System.Data;
using System.Linq;
using RentaRel.BusinessLayer.Tests.Items;
using RentaRel.Core;
using Xunit;

namespace RentaRel.BusinessLayer.Tests.Search
{
    /// <summary>
    /// The search engine over rr_bl_item, built by a search engine builder as the program's own builders are: the
    /// search fields' values become the WHERE condition (text, interval, value list, negation, IS NULL, OR, text
    /// search modes), the display fields the columns, and the actor's access filter limits the rows.
    /// </summary>
    public class SearchTests : IClassFixture<SearchData>
    {
        private readonly SearchData data;

        public SearchTests(SearchData data)
        {
            this.data = data;
        }

        [Fact]
        public void SearchReturnsTheMatchingRowsWithTheDisplayFieldsAsColumns()
        {
            SearchEngine engine = data.NewEngine();
            // The expected rows trace as follows: the prefix "a" keeps apple, apricot and avocado,
            // and the interval 5..20 keeps all three, so both ends count as inside. The unit list
            // then drops apricot, whose unit is Org + 3.
            engine.SearchFields["Name"].BeginValue = data.Tag + "a";
            engine.SearchFields["Quantity"].BeginValue = 5;
            engine.SearchFields["Quantity"].EndValue = 20;
            engine.SearchFields["UnitId"].Values = new object[] { data.Unit1, data.Unit2 };

            DataTable found = engine.Search(null);
            // Only Name and Quantity are display fields, yet the test expects ItemId as a third
            // column after them.
            Assert.Equal(new[] { "Name", "Quantity", "ItemId" }, found.Columns.Cast<DataColumn>().Select(col => col.ColumnName));
            Assert.Equal(new[] { "apple", "avocado" }, data.Names(found));

            // After the reset only the status condition and the access filter remain, so all five
            // rows of this run come back.
            engine.SearchFields.ResetAllFields();
            Assert.Equal(new[] { "apple", "apricot", "avocado", "banana", "cherry" }, data.Names(engine.Search(null)));
        }

        [Fact]
        public void NegationIsNullAndIntervalsGiveTheOppositeAndOpenConditions()
        {
            Assert.Equal(new[] { "banana", "cherry" }, Find(se => { se.SearchFields["Name"].BeginValue = data.Tag + "a"; se.SearchFields["Name"].Negate = true; }));
            Assert.Equal(new[] { "cherry" }, Find(se => se.SearchFields["Quantity"].IsNull = true));
            Assert.Equal(new[] { "apple", "apricot", "avocado", "banana" }, Find(se => { se.SearchFields["Quantity"].IsNull = true; se.SearchFields["Quantity"].Negate = true; }));
            // Negating 10..15 drops banana (10) and apricot (15) at the inclusive ends. Cherry's
            // null quantity matches neither the interval nor its negation.
            Assert.Equal(new[] { "apple", "avocado" }, Find(se => { se.SearchFields["Quantity"].BeginValue = 10; se.SearchFields["Quantity"].EndValue = 15; se.SearchFields["Quantity"].Negate = true; }));
            // An end value alone acts as an upper bound: apple 5 and banana 10 pass, and cherry
            // with a null quantity does not.
            Assert.Equal(new[] { "apple", "banana" }, Find(se => se.SearchFields["Quantity"].EndValue = 10));
            Assert.Equal(new[] { "apricot", "avocado", "cherry" }, Find(se => { se.SearchFields["UnitId"].Values = new object[] { data.Unit1 }; se.SearchFields["UnitId"].Negate = true; }));
        }

        [Fact]
        public void FieldsAddedWithOrAndTextSearchModes()
        {
            // The two OR fields form one group that is ANDed with the unit, so (name starts with b
            // or quantity ≥ 20) and unit 2 keeps only avocado. Banana fails the unit, and cherry
            // fails both OR parts.
            Assert.Equal(new[] { "avocado" }, Find(se =>
            {
                se.SearchFields["Name"].BeginValue = data.Tag + "b";
                se.SearchFields["Name"].AddWithOr = true;
                se.SearchFields["Quantity"].BeginValue = 20;
                se.SearchFields["Quantity"].AddWithOr = true;
                se.SearchFields["UnitId"].Values = new object[] { data.Unit2 };
            }));
            Assert.Equal(new[] { "apple", "apricot" }, Find(se => se.SearchFields["Name"].BeginValue = data.Tag + "ap"));
            Assert.Equal(new[] { "banana" }, Find(se => Text(se, TextSearchMode.AnywhereInText, false, "an")));
            // With several values, AnywhereInText matches if any one of them occurs: "pp" in
            // apple, "rr" in cherry.
            Assert.Equal(new[] { "apple", "cherry" }, Find(se => Text(se, TextSearchMode.AnywhereInText, false, "pp", "rr")));
            // ExactMatch compares the whole name, so a prefix shared by apple and apricot matches
            // nothing.
            Assert.Empty(Find(se => Text(se, TextSearchMode.ExactMatch, false, data.Tag + "ap")));
            Assert.Equal(new[] { "apricot", "avocado", "cherry" }, Find(se => Text(se, TextSearchMode.ExactMatch, true, data.Tag + "apple", data.Tag + "banana")));
        }

        /// <summary>
        /// Sets the Name field's text search mode and negation. A single value goes to BeginValue,
        /// several go to the value list.
        /// </summary>
        private void Text(SearchEngine engine, TextSearchMode mode, bool negate, params object[] values)
        {
            SearchField name = engine.SearchFields["Name"];
            name.SelectedTextSearchMode = mode;
            name.Negate = negate;
            if (values.Length == 1)
                name.BeginValue = values[0];
            else
                name.Values = values;
        }

        private string[] Find(Action<SearchEngine> setFields)
        {
            SearchEngine engine = data.NewEngine();
            setFields(engine);
            return data.Names(engine.Search(null));
        }
    }

    /// <summary>Test data: the search engine builder of items, as 017's builders are.</summary>
    [Serializable]
    public class ItemSearch : SearchEngineBuilderBase<ItemMeta>
    {
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return TestDb.EnsureMessageSource; }
        }

        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            SearchEngine searchEngine = new SearchEngine(Table);
            // The engine gets the status = 1 condition and the Read access filter before any field
            // is added, so every search carries both conditions.
            searchEngine.Filter.And(Table.Status, 1);
            SecurityUtil.ApplyAccessFilterToSearchEngine(ItemDescriptor.Instance, Table, actorRequestingData, searchEngine,
                AccessMode.Read, AccessFilterOptions.None);
            searchEngine.SearchFields.Add(Table.Name, GetFieldCaption(Table.Name));
            searchEngine.SearchFields.Add(Table.Quantity, GetFieldCaption(Table.Quantity));
            searchEngine.SearchFields.Add(Table.UnitId, GetFieldCaption(Table.UnitId));
            // The tests expect the display columns in the order Name, then Quantity.
            searchEngine.DisplayFields.Add(Table.Name, GetFieldCaption(Table.Name));
            searchEngine.DisplayFields.Add(Table.Quantity, GetFieldCaption(Table.Quantity));
            return searchEngine;
        }
    }

    /// <summary>
    /// Test data: five items of an organisation unique to this run, searched by an actor who may read all of that
    /// organisation's rows; the rows are deleted again on Dispose.
    /// </summary>
    public sealed class SearchData : IDisposable
    {
        /// <summary>
        /// Next gives 0..9,999,999, so Org runs from 1,000,000,000 to 1,999,999,900 in steps of 100
        /// and fits an int. The steps of 100 leave Org + 1 to Org + 99 to this run's units.
        /// </summary>
        public readonly int Org = 1000000000 + new Random().Next(0, 10000000) * 100;
        public int Unit1 { get { return Org + 1; } }
        public int Unit2 { get { return Org + 2; } }
        /// <summary>
        /// Every item name starts with this tag, and Names cuts it off again.
        /// </summary>
        public string Tag { get { return "f" + Org + "-"; } }

        public SearchData()
        {
            Add("apple", 5, Unit1);
            Add("apricot", 15, Org + 3);
            Add("avocado", 20, Unit2);
            Add("banana", 10, Unit1);
            Add("cherry", null, Unit2);
        }

        public SearchEngine NewEngine()
        {
            // The actor's id and organisation are both Org. With Read and ReadAll the tests expect
            // exactly the five inserted rows.
            Actor actor = TestActors.WithPermissions(Org, ItemPermissions.Read, ItemPermissions.ReadAll);
            actor.Organization = Org;
            // The tests use SearchEngine's members, so the result is cast.
            return (SearchEngine)new ItemSearch().CreateSearchEngine(actor);
        }

        public string[] Names(DataTable rows)
        {
            return rows.Rows.Cast<DataRow>().Select(row => ((string)row["Name"]).Substring(Tag.Length)).OrderBy(name => name, StringComparer.Ordinal).ToArray();
        }

        private void Add(string name, int? quantity, int unit)
        {
            Item item = new ItemFactory().NewBusinessObject(null, null);
            item.Name = Tag + name;
            item.Quantity = quantity;
            item.UnitId = unit;
            item.OrganizationId = Org;
            item.Save(null, false);
        }

        public void Dispose()
        {
            ItemMeta meta = new ItemMeta();
            DeleteStatement delete = new DeleteStatement(meta);
            // Every row of this run shares the organisation, so one condition removes all five
            // items.
            delete.Where.And(meta.OrganizationId, Org);
            using (IConnectionProvider conn = new TestDb().CreateConnectionProvider())
                delete.Execute(conn);
        }
    }
}
