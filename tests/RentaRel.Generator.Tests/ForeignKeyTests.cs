/*
 * Unit-tests the foreign-key model without a database. The constructor builds a customer table, an
 * orders table and a key from orders.customer_id to customer.id, and marks both tables as the
 * generated set. xUnit builds a new instance for each test, so a test that changes the key or the
 * generated set leaves the others untouched. The tests cover turning the key into a relation, the
 * failures when the parent or column cannot be resolved, the component tree a template sees, and
 * validation messages.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using RentaRel.Core;
using RentaRel.Generator.OrmComponents;
using RentaRel.Generator.SQLite;
using RentaRel.TemplateEngine;
using Xunit;

namespace RentaRel.Generator.Tests
{
    public class ForeignKeyTests
    {
        private readonly Table customer = new Table("customer");
        private readonly Table orders = new Table("orders");
        private readonly ForeignKey fk;

        public ForeignKeyTests()
        {
            customer.Fields = new[] { Field(customer, "id", 0, true) };
            orders.Fields = new[] { Field(orders, "id", 0, true), Field(orders, "customer_id", 1, false) };
            // Add returns the key it was given, so fk and the collection entry are the same
            // object.
            fk = orders.ForeignKeys.Add(new ForeignKey(orders, "customer", "fk_orders_customer"));
            fk.ChildColumns.Add("customer_id");
            fk.ParentColumns.Add("id");
            // Both tables share one generated set, which lets the key resolve its parent and lets
            // customer find its child tables.
            customer.GeneratedTables = orders.GeneratedTables = new[] { customer, orders };
        }

        private static TableField Field(Table table, string name, int index, bool isPrimaryKey)
        {
            // Each field uses the integer type with the SQLite mapper. The flag after isPrimaryKey
            // receives its negation.
            return new TableField(table, name, new DefaultNamingConvention(), "integer", new SQLiteToCSharp2TypeMapper(),
                0, 0, false, index, false, null, 0, isPrimaryKey, !isPrimaryKey, false, false, null);
        }

        [Fact]
        public void KeyBecomesARelationToItsGeneratedParent()
        {
            DbRelation relation = fk.ToDbRelation();

            Assert.Same(customer, relation.Parent);
            Assert.Same(orders, relation.Child);
            Assert.Equal("customer_id", relation.ChildForeignKey.Single().ColumnName);
            // The indexer finds a key by constraint name and returns null for an unknown name
            // instead of throwing.
            Assert.Same(fk, orders.ForeignKeys["fk_orders_customer"]);
            Assert.Null(orders.ForeignKeys["fk_other"]);
            Assert.Equal(new[] { orders }, customer.GetChildTables());
        }

        [Fact]
        public void KeyToATableNotGeneratedOrToAMissingColumnCannotBecomeARelation()
        {
            // With customer outside the generated set, the parent cannot be resolved.
            orders.GeneratedTables = new[] { orders };
            Assert.Throws<InvalidOperationException>(() => fk.ToDbRelation());
            // After the child column is renamed to one that orders lacks, looking up the key's
            // fields throws.
            fk.ChildColumns[0] = "client_id";
            Assert.Throws<InvalidOperationException>(() => fk.GetChildFkFields());
        }

        [Fact]
        public void TableComponentListsFieldsKeysWithTheirColumnsAndChildTables()
        {
            ITemplateInputComponent component = new TableComponentBuilder().Build(customer);
            // The customer component has one child table, and that table exposes the key that
            // links it.
            ITemplateInputComponent child = component.GetChildren(DbComponentType.ChildTable).Single();
            ITemplateInputComponent key = child.GetChildren(DbComponentType.FK).Single();

            // A child table's full name is the parent name and child name joined by a dot.
            Assert.Equal("customer.orders", child.FullName);
            Assert.Equal("fk_orders_customer", component.GetChildren(DbComponentType.ChildRelation).Single().Name);
            Assert.Equal("customer_id", key.GetChildren(DbComponentType.FkColumnName).Single().Name);
            // Only customer's own field is listed.
            Assert.Equal(new[] { "id" }, component.GetChildren(DbComponentType.Field).Select(f => f.Name));
        }

        [Fact]
        public void ValidationListsEveryMissingProperty()
        {
            // A template list with a single null entry counts as having no template, and five
            // messages come back in a fixed order.
            string[] errors = new DbProjectGeneratorProperties { ItemTemplates = new ITemplate[] { null } }.Validate();

            Assert.Equal(new[] {
                Messages.DbProjectGeneratorProperties_MetaDataSourceRequired,
                Messages.DbProjectGeneratorProperties_ListOfSelectedTablesIsEmpty,
                Messages.DbProjectGeneratorProperties_ItemTemplates_AtLeastOneRequired,
                Messages.DbProjectGeneratorProperties_OutputFolderMustBeDefined,
                Messages.DbProjectGeneratorProperties_TypeMapperRequired }, errors);
        }
    }
}
