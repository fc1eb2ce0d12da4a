/*
 * Tests parent and child loading on Northwind's business objects against the database. The first
 * test fetches product 1 with only its own row, sees that no parent is set, then loads the
 * category parent through its foreign key alone and afterwards every parent. The second test
 * fetches a continent with its countries and checks that each child points back at that same
 * instance. It then saves a new continent with one country, fetches it again, empties the list,
 * saves once more and reads the country's STATUS column straight from the table.
 */
using System;
using System.Linq;
using Northwind.BL;
using Northwind.ORM;
using RentaRel.BusinessLayer;
using Xunit;

namespace Northwind.Tests
{
    /// <summary>
    /// Job 5: a product's parents loaded on demand, and a continent's country children fetched with it, saved after
    /// it with its key, and deactivated when taken out of the list.
    /// </summary>
    public class ParentAndChildTests
    {
        [Fact]
        public void EnsureParentsLoadsTheNamedParentsOfAProduct()
        {
            TestActor actor = TestActor.Editor("Products");
            Products chai = ProductsFactory.NewBusinessObject(null, null);
            chai.Productid = 1;
            Assert.True(chai.Fetch(actor, DataAccessScope.EntityOnly, true));
            // EntityOnly scope leaves the parent references unset until they are asked for.
            Assert.Null(chai.CategoriesParent);

            // Naming only the category foreign key loads that parent alone, so the supplier stays
            // null until EnsureAllParents.
            chai.EnsureParents(chai.Table.FK_Categoryid);
            Assert.Equal("Beverages", chai.CategoriesParent.Categoryname);
            Assert.Null(chai.SuppliersParent);

            chai.EnsureAllParents();
            Assert.Equal("Exotic Liquids", chai.SuppliersParent.Companyname);
        }

        [Fact]
        public void AContinentsCountriesAreFetchedWithItAndSavedAfterIt()
        {
            TestActor actor = TestActor.Editor("Continent");
            Continent europe = ContinentFactory.NewBusinessObject(null, null);
            europe.Id = "EUR";
            // Children scope brings the country list along with the continent in the same fetch.
            Assert.True(europe.Fetch(actor, DataAccessScope.Children, true));
            Assert.Contains("Germany", europe.CountryChildren.Select(country => country.Name));
            Assert.All(europe.CountryChildren, country => Assert.Same(europe, country.ContinentParent));

            // "Z" plus two upper-cased hex characters gives a three-character id, such as "Z4F",
            // the same length as "EUR".
            string id = "Z" + Guid.NewGuid().ToString("N").Substring(0, 2).ToUpperInvariant();
            try
            {
                Continent continent = ContinentFactory.NewBusinessObject(null, null);
                continent.Id = id;
                continent.Name = "Test continent";
                CountryEntity country = continent.NewCountryChild();
                country.Name = "Test country";
                // The child is added to CountryChildren by hand; saving the continent then writes
                // it after the continent, with the continent's id as its Continentid.
                continent.CountryChildren.Add(country);
                continent.Save(actor, true);
                Assert.True(country.Id >= 1000);
                Assert.Equal(id, country.Continentid);

                Continent fetched = ContinentFactory.NewBusinessObject(null, null);
                fetched.Id = id;
                fetched.Fetch(actor, DataAccessScope.Children, true);
                Assert.Equal(new[] { country.Id }, fetched.CountryChildren.Select(child => child.Id));
                // Taking the country out of the list and saving deactivates its row instead of
                // deleting it, so STATUS reads back as 0.
                fetched.CountryChildren.Clear();
                fetched.Save(actor, true);
                // The (int) cast makes NorthwindDb bind the id as a Decimal parameter; any value
                // that is not an int is bound as a String.
                Assert.Equal(0m, NorthwindDb.Query("SELECT \"STATUS\" FROM \"COUNTRY\" WHERE \"ID\" = {0}", (int)country.Id).Rows[0][0]);
            }
            finally
            {
                // Countries go before their continent and are matched by continent id, so cleanup
                // also runs when an assertion fails.
                NorthwindDb.Execute("DELETE FROM \"COUNTRY\" WHERE \"CONTINENTID\" = {0}", id);
                NorthwindDb.Execute("DELETE FROM \"CONTINENT\" WHERE \"ID\" = {0}", id);
            }
        }
    }
}
