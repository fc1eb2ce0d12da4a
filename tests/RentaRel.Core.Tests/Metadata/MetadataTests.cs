/*
 * Checks the metadata built from the sealed table classes: column names, keys, relations and
 * parent property paths, aliases after cloning, and rebuilding after binary serialization. It also
 * covers quoted PostgreSQL names and the argument checks of DbRelation, DbColumn and a read-only
 * PropertyCollection. Each test makes its own tables, so no state passes between tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using RentaRel.Core;
using Xunit;

namespace RentaRel.Core.Tests.Metadata
{
    public class MetadataTests
    {
        [Fact]
        public void MetaClassesDescribeColumnsKeysAndRelations()
        {
            var product = new ProductMeta();

            Assert.Equal("PRODUCT", product.TableName);
            // With no alias given, the alias falls back to the table name.
            Assert.Equal("PRODUCT", product.Alias);
            Assert.Equal(new[] { "ID", "CATEGORYID", "NAME" }, product.Columns.Select(c => c.ColumnName));
            Assert.Equal(new[] { "Id", "Categoryid", "Name" }, product.Columns.Select(c => c.PropertyName));
            // Every column points back to the very instance that built it.
            Assert.All(product.Columns, c => Assert.Same(product, c.Table));
            Assert.Same(product.Id, Assert.Single(product.PrimaryKey));
            Assert.Equal(80, product.Name.MaxLengthIfText);
            // The catalog comes from TestCatalog, which always reports PostgreSQL.
            Assert.Equal(DbmsType.PostgreSql, ((IDbTable)product).Catalog.DbmsType);

            DbRelation fk = product.FK_Categoryid;
            // The parent table is created from the relation's first type argument.
            var category = Assert.IsType<CategoryMeta>(fk.Parent);
            Assert.Same(product, fk.Child);
            Assert.Same(category.Id, Assert.Single(fk.ParentPrimaryKey));
            Assert.Same(product.Categoryid, Assert.Single(fk.ChildForeignKey));
            Assert.Equal(new[] { "CategoryParent" }, product.ParentEntityProperties);
            // A parent property path joins the parent entity property and the column's property
            // name: CategoryParent plus Name gives CategoryParent.Name.
            Assert.Equal("CategoryParent.Name", product.GetParentProperty(fk, category.Name));
            // A null column yields the parent entity property alone.
            Assert.Equal("CategoryParent", product.GetCategoryParentProperty(null));
            Assert.Empty(new CategoryMeta().ForeignKeys);

            var employee = new EmployeeMeta();
            DbRelation manager = employee.FK_Managerid;
            Assert.Equal("EMPLOYEE", manager.Parent.TableName);
            Assert.Same(employee, manager.Child);
            Assert.Equal("ID", Assert.Single(manager.ParentPrimaryKey).ColumnName);
            Assert.Same(employee.Managerid, Assert.Single(manager.ChildForeignKey));
            Assert.Equal("EMPLOYEE_SEQ", employee.Id.SequenceName);
            // The self-reference resolves the same way, to EmployeeManager.Id.
            Assert.Equal("EmployeeManager.Id", employee.GetParentProperty(manager, employee.Id));
        }

        [Fact]
        public void CloneWithPrefixRenamesAliasesAndKeepsRelations()
        {
            var product = new ProductMeta();
            // Passing true prefixes every column alias with the new table alias and an underscore.
            var clone = (ProductMeta)product.Clone("p", true);

            Assert.Equal("p", clone.Alias);
            Assert.Equal("PRODUCT", clone.TableName);
            Assert.True(clone.ColumnAliasesArePrefixed);
            Assert.Equal(new[] { "p_ID", "p_CATEGORYID", "p_NAME" }, clone.Columns.Select(c => c.Alias));
            Assert.Same(clone.Name, clone.Columns.GetByAlias("p_NAME"));
            // The original keeps unprefixed aliases. GetPrefixedAlias still builds the prefixed
            // form from the table alias, here PRODUCT plus NAME.
            Assert.Equal("NAME", product.Name.Alias);
            Assert.Equal("PRODUCT_NAME", product.Name.GetPrefixedAlias());
            // The clone resolves the original table's relation to the same parent property.
            Assert.Equal("CategoryParent", clone.GetParentProperty(product.FK_Categoryid, null));

            // With a null child alias, only the parent side is renamed: the child keeps PRODUCT,
            // and the parent becomes parentCategoryid with prefixed column aliases.
            DbRelation joined = product.FK_Categoryid.Clone(null, false, "parentCategoryid", true);
            Assert.Equal("PRODUCT", joined.Child.Alias);
            Assert.Equal("parentCategoryid", joined.Parent.Alias);
            Assert.Equal("parentCategoryid_ID", joined.ParentPrimaryKey[0].Alias);
            Assert.Same(joined.Parent, joined.ParentPrimaryKey[0].Table);
            // Renaming aliases keeps the foreign key fields equal, while EMPLOYEE's relation has
            // other fields.
            Assert.True(joined.HasEqualForeignKeyFieldsAs(product.FK_Categoryid));
            Assert.False(joined.HasEqualForeignKeyFieldsAs(new EmployeeMeta().FK_Managerid));
        }

        [Fact]
        public void TableSurvivesBinarySerializationWithKeysRebuilt()
        {
            // Prefixed aliases are set so the test can see them survive the round trip.
            var original = new ProductMeta("prod", true);
            Assert.NotEmpty(original.PrimaryKey);

            ProductMeta copy;
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, original);
                stream.Position = 0;
                copy = (ProductMeta)formatter.Deserialize(stream);
            }

            Assert.Equal("prod", copy.Alias);
            Assert.Equal("prod_NAME", copy.Name.Alias);
            // After deserializing, keys and relations point at the copy's own columns and table,
            // so they were rebuilt rather than left on the original's.
            Assert.Same(copy.Id, Assert.Single(copy.PrimaryKey));
            Assert.Same(copy, copy.Id.Table);
            Assert.Same(copy.Categoryid, copy.FK_Categoryid.ChildForeignKey[0]);
            Assert.Equal("CATEGORY", copy.FK_Categoryid.Parent.TableName);
            Assert.Equal("CategoryParent", copy.GetParentProperty(original.FK_Categoryid, null));
            Assert.Equal(DbmsType.PostgreSql, ((IDbTable)copy).Catalog.DbmsType);

            // The factory builds a table from its type and alias. HasEqualAliasAndNameAs then
            // tells prod apart from the unaliased PRODUCT.
            var recreated = DbTableFactory.CreateTable(typeof(ProductMeta), "prod");
            Assert.True(recreated.HasEqualAliasAndNameAs(copy));
            Assert.False(recreated.HasEqualAliasAndNameAs(new ProductMeta()));
        }

        [Fact]
        public void PostgreSqlRendersQuotedNames()
        {
            var product = new ProductMeta("p", true);
            var sql = new StringBuilder();

            product.RenderTableName(DbmsType.PostgreSql, sql);
            sql.Append(' ');
            product.RenderAlias(DbmsType.PostgreSql, sql);
            sql.Append(' ');
            product.Name.RenderColumnName(DbmsType.PostgreSql, sql);
            sql.Append(' ');
            product.Name.RenderAlias(DbmsType.PostgreSql, sql);

            // Every name is wrapped in double quotes, and the column alias carries the table alias
            // prefix p_.
            Assert.Equal("\"PRODUCT\" \"p\" \"NAME\" \"p_NAME\"", sql.ToString());
        }

        [Fact]
        public void RelationRejectsMissingKeyColumns()
        {
            var category = new CategoryMeta();
            var product = new ProductMeta();

            // A null key column on either side, or a null inside a column array, throws
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new DbRelation(category, null, product, product.Categoryid));
            Assert.Throws<ArgumentNullException>(() => new DbRelation(category, category.Id, product, null));
            Assert.Throws<ArgumentNullException>(() => new DbRelation(category, new[] { category.Id }, product, new IDbColumn[] { null }, null));
        }

        [Fact]
        public void RelationRejectsUnequalColumnCounts()
        {
            var category = new CategoryMeta();
            var product = new ProductMeta();

            // Two parent key columns cannot pair with one child column.
            Assert.Throws<ArgumentException>(() => new DbRelation(category, new[] { category.Id, category.Name }, product, new[] { product.Categoryid }, null));
        }

        [Fact]
        public void RelationRejectsColumnsOfDifferentTypes()
        {
            var category = new CategoryMeta();
            var product = new ProductMeta();

            // Paired columns must share their type; the message names both, System.String for NAME
            // and System.Int32 for CATEGORYID.
            var error = Assert.Throws<ArgumentException>(() => new DbRelation(category, category.Name, product, product.Categoryid));
            Assert.Contains("System.String", error.Message);
            Assert.Contains("System.Int32", error.Message);
        }

        [Fact]
        public void SequenceRequiresAutoIncrement()
        {
            // A column given the sequence ID_SEQ without being set up for auto-increment throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => new DbColumn("ID", null, null, System.Data.DbType.Int32, typeof(int), false, 0, false, null, 0,
                true, false, false, "Id", null, null, false, "ID_SEQ"));
        }

        [Fact]
        public void ColumnBelongsToOneTable()
        {
            var product = new ProductMeta();

            // A column already owned by PRODUCT cannot be moved to CATEGORY.
            Assert.Throws<InvalidOperationException>(() => product.Name.Table = new CategoryMeta());
        }

        [Fact]
        public void ReadOnlyPropertyCollectionRejectsChanges()
        {
            // Built read-only from the dictionary: a missing key reads as null rather than
            // throwing, while any write throws.
            var properties = new PropertyCollection<string>(true, new System.Collections.Generic.Dictionary<string, string> { { "FullName", "Ann" } });

            Assert.Equal("Ann", properties["FullName"]);
            Assert.Null(properties["Missing"]);
            Assert.Throws<InvalidOperationException>(() => properties["FullName"] = "Bob");
        }
    }
}
