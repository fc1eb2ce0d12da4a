/*
 * The tests build business objects from their factories, save and change them as a TestActor, then
 * check the outcome by reading the Northwind tables directly with NorthwindDb.Query rather than
 * trusting the objects. Each test tags its rows with a name that carries part of a new Guid. Its
 * finally block deletes rows by that name, so a failed assertion leaves no rows from its run
 * behind. The Column helper turns a one-column query into an array that Assert.Equal can compare
 * in order.
 */
using System;
using System.Data;
using Northwind.BL;
using Northwind.ORM;
using RentaRel.BusinessLayer;
using Xunit;

namespace Northwind.Tests
{
    /// <summary>
    /// Job 1: business objects created through their factories, saved, fetched by key, changed, saved again and
    /// deactivated, with the 014 aspects (transaction, concurrency control, logging) around Save and Deactivate;
    /// an order's lines, and a customer's demographics, are saved after their parent, with its new key.
    /// </summary>
    public class BusinessObjectTests
    {
        [Fact]
        public void CategoryIsCreatedFetchedChangedAndDeactivated()
        {
            TestActor actor = TestActor.Editor("Categories", "Products");
            // The 32-character N form of the Guid is cut to 20 characters, so each run gets its
            // own name, and finally can find this run's rows by it.
            string name = "Cat " + Guid.NewGuid().ToString("N").Substring(0, 20);
            // LogTransaction's entries are written inline, so that they can be read back here.
            Log.AsyncMode = false;
            try
            {
                Categories category = CategoriesFactory.NewBusinessObject(null, null);
                category.Categoryname = name;
                category.Description = "first";
                category.Save(actor, true);
                // Save puts the new key on the object, and the test expects it to be at least
                // 1000.
                Assert.True(category.Categoryid >= 1000);

                // A second object with only the key set, so the name check proves that the first
                // Save reached the table.
                Categories fetched = CategoriesFactory.NewBusinessObject(null, null);
                fetched.Categoryid = category.Categoryid;
                Assert.True(fetched.Fetch(actor, DataAccessScope.EntityOnly, true));
                Assert.Equal(name, fetched.Categoryname);
                fetched.Description = "second";
                fetched.Save(actor, true);
                fetched.Deactivate(actor, true);

                DataTable row = NorthwindDb.Query("SELECT \"DESCRIPTION\", \"STATUS\" FROM \"CATEGORIES\" WHERE \"CATEGORYID\" = {0}", category.Categoryid);
                Assert.Equal("second", row.Rows[0][0]);
                // STATUS comes back as a decimal, and 0 shows that Deactivate kept the row and
                // only changed its status.
                Assert.Equal(0m, row.Rows[0][1]);
                // LogTransaction wrote one entry for each of the three calls.
                DataTable log = NorthwindDb.Query("SELECT \"Title\" FROM \"AppLog\" WHERE \"ObjectType\" = 'CATEGORIES' AND \"ObjectID\" = {0} AND \"ActorID\" = {1} ORDER BY \"LogID\"",
                    category.Categoryid.ToString(), actor.Id.ToString());
                // Column keeps LogID order, and Assert.Equal compares element by element, so both
                // the count of three and the order must match.
                Assert.Equal(new[] { "Categories.Save", "Categories.Save", "Categories.Deactivate" }, Column(log));

                // A bool on DISCONTINUED's numeric parameter is written as 1/0.
                Products product = ProductsFactory.NewBusinessObject(null, null);
                product.Productname = name;
                product.Categoryid = category.Categoryid;
                product.Discontinued = false;
                product.Save(actor, true);
                product.Discontinued = true;
                product.Save(actor, true);
                Products fetchedProduct = ProductsFactory.NewBusinessObject(null, null);
                fetchedProduct.Productid = product.Productid;
                Assert.True(fetchedProduct.Fetch(actor, DataAccessScope.EntityOnly, true));
                Assert.True(fetchedProduct.Discontinued);
            }
            finally
            {
                // Restored in finally, so the tests that follow find AsyncMode true again even
                // after a failed assertion.
                Log.AsyncMode = true;
                // Products go first, since they point at the category through Categoryid.
                NorthwindDb.Execute("DELETE FROM \"PRODUCTS\" WHERE \"PRODUCTNAME\" = {0}", name);
                NorthwindDb.Execute("DELETE FROM \"CATEGORIES\" WHERE \"CATEGORYNAME\" = {0}", name);
            }
        }

        [Fact]
        public void OrderIsSavedWithItsLinesAndFetchedWithThem()
        {
            TestActor actor = TestActor.Editor("Orders");
            string shipName = "Ship " + Guid.NewGuid().ToString("N").Substring(0, 20);
            try
            {
                Orders order = OrdersFactory.NewBusinessObject(null, null);
                order.Shipname = shipName;
                order.Customersid = 1;
                order.Employeeid = 1;
                order.Shipvia = 1;
                order.Orderdate = new DateTime(1997, 5, 1);
                order.Createdby = actor.Name;
                order.Createdon = DateTime.Now;
                OrderDetailsEntity line = order.NewOrderDetailsChild();
                line.Productid = 2;
                line.Unitprice = 19m;
                line.Quantity = 3;
                line.Discount = 0f;
                order.OrderDetailsChildren.Add(line);
                order.Save(actor, true);
                Assert.True(order.Orderid >= 1000);
                Assert.True(line.Id >= 1000);
                // The test never set the line's Orderid, so Save copied the order's new key onto
                // it.
                Assert.Equal(order.Orderid, line.Orderid);

                Orders fetched = OrdersFactory.NewBusinessObject(null, null);
                fetched.Orderid = order.Orderid;
                // Children scope loads the lines with the order, unlike the EntityOnly fetches in
                // the first test.
                Assert.True(fetched.Fetch(actor, DataAccessScope.Children, true));
                Assert.Equal(shipName, fetched.Shipname);
                // The fetched list must hold exactly the one line saved above, no more.
                Assert.Equal(new[] { line.Id }, fetched.OrderDetailsChildren.ConvertAll(child => child.Id).ToArray());
                Assert.Equal(3, fetched.OrderDetailsChildren[0].Quantity);

                // A line taken out of the list is deactivated when the order is saved again.
                fetched.OrderDetailsChildren.Clear();
                fetched.Save(actor, true);
                // The row is still there with STATUS 0, so the removed line was deactivated, not
                // deleted.
                Assert.Equal(0m, NorthwindDb.Query("SELECT \"STATUS\" FROM \"ORDER_DETAILS\" WHERE \"ID\" = {0}", line.Id).Rows[0][0]);
            }
            finally
            {
                // The lines are found through their order's ship name, so they must go before the
                // ORDERS rows that the subquery reads.
                NorthwindDb.Execute("DELETE FROM \"ORDER_DETAILS\" WHERE \"ORDERID\" IN (SELECT \"ORDERID\" FROM \"ORDERS\" WHERE \"SHIPNAME\" = {0})", shipName);
                NorthwindDb.Execute("DELETE FROM \"ORDERS\" WHERE \"SHIPNAME\" = {0}", shipName);
            }
        }

        [Fact]
        public void CustomerComesFromItsFactoryAndItsDescriptorReachesItsChildren()
        {
            TestActor actor = TestActor.Editor("Customers");
            string company = "Company " + Guid.NewGuid().ToString("N").Substring(0, 20);
            try
            {
                Customers customer = CustomersFactory.NewBusinessObject(null, null);
                // A new customer's Id is -1 until Save gives it a key.
                Assert.Equal(-1, customer.Id);
                customer.Companyname = company;
                CustomercustomerdemoEntity demographics = customer.NewCustomercustomerdemoChild();
                demographics.Customerdemographicsid = 1;
                customer.CustomercustomerdemoChildren.Add(demographics);
                customer.Save(actor, true);
                // As with the order's lines, Save copied the parent's new key onto the child.
                Assert.Equal(customer.Id, demographics.Customersid);

                Customers fetched = CustomersFactory.NewBusinessObject(null, null);
                fetched.Id = customer.Id;
                // Assert.Single returns the descriptor's only child adapter and fails if it has
                // none or more than one.
                IChildrenAdapter children = Assert.Single(fetched.GetDescriptor().Children);
                Assert.Equal("CustomercustomerdemoChildren", children.PropertyName);
                // Only the Id is set on fetched, so the adapter loads the children by key without
                // fetching the customer itself.
                children.FetchChildren(fetched);
                Assert.Equal(demographics.Id, ((CustomercustomerdemoEntity)Assert.Single(children.GetChildren(fetched))).Id);
            }
            finally
            {
                // As for the order lines, the demographics are found through the customer's name
                // and must be deleted before the customer.
                NorthwindDb.Execute("DELETE FROM \"CUSTOMERCUSTOMERDEMO\" WHERE \"CUSTOMERSID\" IN (SELECT \"ID\" FROM \"CUSTOMERS\" WHERE \"COMPANYNAME\" = {0})", company);
                NorthwindDb.Execute("DELETE FROM \"CUSTOMERS\" WHERE \"COMPANYNAME\" = {0}", company);
            }
        }

        /// <summary>
        /// Returns the first column of each row in row order; an empty table gives an empty array.
        /// </summary>
        private static object[] Column(DataTable table)
        {
            object[] values = new object[table.Rows.Count];
            for (int i = 0; i < values.Length; i++)
                values[i] = table.Rows[i][0];
            return values;
        }
    }
}
