/*
 * Tests the item factory and the two descriptor wrappers. The first test checks a new item's
 * defaults and the refusal of a subtype id. It then converts an entity read back from a saved row
 * and deletes the row in a finally block. The second test walks the descriptor interfaces by
 * reflection and compares each property the wrappers hand on against the wrapped instances or the
 * ItemPermissions fields.
 */
using System;
using System.Globalization;
using System.Reflection;
using RentaRel.BusinessLayer.Tests.Items;
using RentaRel.Core;
using Xunit;

namespace RentaRel.BusinessLayer.Tests.BusinessObjects
{
    /// <summary>
    /// The tests' ItemFactory (a BusinessObjectFactory behind a BusinessObjectFactoryWrapper, with one builder) and
    /// the descriptor wrappers ItemDescriptor and ItemEntityDescriptor, which hand on each name and permission.
    /// </summary>
    public class BusinessObjectFactoryTests
    {
        [Fact]
        public void TheFactoryMakesNewItemsAndConvertsReadEntities()
        {
            // Any culture serves. The same instance is later checked with Assert.Same to prove it
            // is passed through to the converted item.
            CultureInfo culture = new CultureInfo("hr-HR");
            IBusinessObjectFactory<Item> factory = new ItemFactory();
            Item created = factory.NewBusinessObject(culture, null);
            Assert.True(created.IsNew);
            Assert.Equal(1, created.Version);
            Assert.IsType<ItemMeta>(factory.GetBaseClassTable());
            Assert.Null(factory.SubtypeIdPropertyName);
            // Item defines no subtype id property, so asking for subtype 5 must throw.
            Assert.Throws<ArgumentException>(() => factory.NewBusinessObject(culture, 5));

            Item saved = BusinessObjectTestData.SaveNewItem();
            try
            {
                // The entity is read back from the database rather than reused, so the conversion
                // starts from a freshly read row.
                Item converted = factory.ConvertToBusinessObject(culture, OrmUtil.FetchEntity<ItemEntity>(saved.ItemId));
                Assert.Equal(saved.Name, converted.Name);
                Assert.Equal(EntityState.Synchronized, converted.EntityState);
                Assert.Same(culture, converted.MessageSource.CurrentCulture);
            }
            finally { BusinessObjectTestData.DeleteItems(saved.ItemId); }
        }

        [Fact]
        public void TheDescriptorWrappersHandOnEveryNameAndPermission()
        {
            IBusinessObjectDescriptor wrapper = new ItemDescriptor();
            foreach (PropertyInfo property in typeof(IBusinessObjectDescriptor).GetProperties())
            {
                if (property.Name.EndsWith("Permission"))
                {
                    // The expected value is the ItemPermissions field whose name is the property
                    // name without "Permission". ReadPermission, for example, is compared with
                    // ItemPermissions.Read. A missing field makes GetValue throw and fails the
                    // test.
                    FieldInfo expected = typeof(ItemPermissions).GetField(property.Name.Substring(0, property.Name.Length - "Permission".Length));
                    Assert.Equal(expected.GetValue(null), property.GetValue(wrapper, null));
                }
                else
                    Assert.Equal(property.GetValue(ItemDescriptor.Instance, null), property.GetValue(wrapper, null));
            }

            IDataObjectDescriptor entityWrapper = new ItemEntityDescriptor();
            foreach (PropertyInfo property in typeof(IDataObjectDescriptor).GetProperties())
            {
                Assert.Equal(property.GetValue(ItemEntityDescriptor.Instance, null), property.GetValue(entityWrapper, null));
                // Name properties (string and string[]) must also read the same through the
                // business object wrapper, so both wrappers agree on names.
                if (property.PropertyType == typeof(string) || property.PropertyType == typeof(string[]))
                    Assert.Equal(property.GetValue(ItemEntityDescriptor.Instance, null), property.GetValue(wrapper, null));
            }
            // Pins the actual names, so equal but wrong values in both wrappers still fail.
            Assert.Equal(new[] { "Name", "ItemId", "Status", "OwnerId" },
                new[] { wrapper.DefaultPropertyName, wrapper.OrderByPropertyName, wrapper.StatusPropertyName, wrapper.OwnerIdPropertyName });
        }
    }
}
