using System;
using RentaRel.BusinessLayer.Tests.Items;
using RentaRel.Core;

namespace RentaRel.BusinessLayer.Tests.BusinessObjects
{
    /// <summary>
    /// Test data for the business object tests: saved items with unique names, and their removal.
    /// </summary>
    internal static class BusinessObjectTestData
    {
        public static string UniqueName()
        {
            return "bo-" + Guid.NewGuid().ToString("N").Substring(0, 20);
        }

        /// <summary>Saves a new item, made by the item factory, with a unique name.</summary>
        public static Item SaveNewItem()
        {
            Item item = new ItemFactory().NewBusinessObject(null, null);
            item.Name = UniqueName();
            item.Quantity = 5;
            item.Save(SuperUser.Instance, false);
            return item;
        }

        public static void DeleteItems(params int[] ids)
        {
            ItemMeta meta = new ItemMeta();
            DeleteStatement delete = new DeleteStatement(meta);
            delete.Where.And(PredicateFactory.In(meta.ItemId, ids));
            using (IConnectionProvider conn = new TestDb().CreateConnectionProvider())
                delete.Execute(conn);
        }
    }
}
