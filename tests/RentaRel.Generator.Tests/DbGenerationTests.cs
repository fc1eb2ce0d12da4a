/*
 * Tests the database code generator end to end. It reads metadata from a live schema, renders the
 * shipped entity and catalog templates into a temporary folder, and compiles the output in memory
 * with CodeDOM against the RentaRel.Core assembly. The compiled types are then used through
 * reflection to save and load rows with EntityDAO, which shows the generated code works against
 * the same database. LoadCatalog fills the catalog template's variables from the metadata source
 * before generation. NewEntity and Get hide the reflection needed because the generated types are
 * unknown at compile time.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.CSharp;
using RentaRel.Core;
using RentaRel.TemplateEngine;
using Xunit;

namespace RentaRel.Generator.Tests
{
    public class DbGenerationTests
    {
        /// <summary>The generated files compiled in memory against RentaRel.Core.</summary>
        private static Assembly Compile(string folder)
        {
            CompilerParameters parameters = new CompilerParameters { GenerateInMemory = true };
            // The references cover the framework assemblies the generated code needs, plus the
            // assembly that defines IEntity, found through its location on disk.
            parameters.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Data.dll", "System.Configuration.dll", typeof(IEntity).Assembly.Location });
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromFile(parameters, Directory.GetFiles(folder, "*.cs"));
            // The assertion message joins every compiler error, so a failing template shows all
            // its problems at once.
            Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>().Select(e => e.ToString())));
            return results.CompiledAssembly;
        }

        private static IEntity NewEntity(Assembly asm, string className, params object[] propertiesAndValues)
        {
            // The generated classes are looked up in the MyApp.ORM namespace. If the name is
            // wrong, GetType returns null and CreateInstance throws.
            IEntity entity = (IEntity)Activator.CreateInstance(asm.GetType("MyApp.ORM." + className));
            // The arguments alternate property name and value, so an odd count fails on the
            // missing value at i + 1.
            for (int i = 0; i < propertiesAndValues.Length; i += 2)
                entity.GetType().GetProperty((string)propertiesAndValues[i]).SetValue(entity, propertiesAndValues[i + 1]);
            return entity;
        }

        private static object Get(object entity, string property)
        {
            return entity.GetType().GetProperty(property).GetValue(entity);
        }

        /// <summary>The shipped catalog template with the values the project pulls from the connected source, as Code Options takes them.</summary>
        private static ITemplate LoadCatalog(IMetadataSource source)
        {
            ITemplate catalog = TestUtil.LoadShippedTemplate("Catalog.eltemplate");
            foreach (TemplateVariableInfo variable in catalog.Variables.Values)
                variable.Value = DbProjectCtl.GetVariableValue(source, variable.Name) ?? variable.Value;
            return catalog;
        }

        [Fact]
        public void GeneratesAFilePerTableAndTheCatalogWhichCompileAndSaveAndReadAnEntity()
        {
            using (PgTestSchema schema = new PgTestSchema())
            {
                string output = TestUtil.NewTempFolder();
                IMetadataSource source = schema.CreateMetadataSource();
                ITemplate catalog = LoadCatalog(source);
                // Only the first item template is set and the second slot is null. The
                // excluded-column pattern is matched against "table.column".
                DbProjectGeneratorProperties properties = new DbProjectGeneratorProperties
                {
                    MetaDataSource = source,
                    SelectedItems = new[] { "customer", "customer_orders", "order_line", "orders" },
                    SelectedViews = new[] { "customer_orders" },
                    ExcludedColumnsRegex = new Regex(@"^customer\.secret$"),
                    ItemTemplates = new ITemplate[] { TestUtil.LoadShippedTemplate("OrmEntity.eltemplate"), null },
                    SpAndCatalogTemplate = catalog,
                    OutputFolder = output,
                    TypeMapper = DbGeneratorComponentFactory.GetTypeMappers(DbmsType.PostgreSql).First(),
                };
                // Validate returns an array of error messages, and an empty array means the
                // properties are complete.
                Assert.Empty(properties.Validate());
                List<GenerationTraceItem> trace = new List<GenerationTraceItem>();
                DbProjectGenerator generator = new DbProjectGenerator(properties);
                generator.ItemGenerated += (s, e) => trace.Add(e.Item);
                // ItemGenerated fires while generation runs, so the trace list is filled when
                // GenerateCode returns.
                generator.GenerateCode();

                // Generation writes one entity file per selected table or view, plus Catalog.cs.
                // The ordinal sort makes the comparison independent of directory order.
                Assert.Equal(new[] { "Catalog.cs", "CustomerEntity.cs", "CustomerOrdersEntity.cs", "OrderLineEntity.cs", "OrdersEntity.cs" },
                    Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
                Assert.DoesNotContain("secret", File.ReadAllText(Path.Combine(output, "CustomerEntity.cs")));
                // The progress values must already be in ascending order, so progress never goes
                // backwards.
                Assert.Equal(trace.Select(t => t.ProgressPercentage).OrderBy(p => p), trace.Select(t => t.ProgressPercentage));
                Assert.Equal(100, trace.Last().ProgressPercentage);

                Assembly asm = Compile(output);
                IEntity ann = NewEntity(asm, "CustomerEntity", "Name", "Ann");
                new EntityDAO(ann).Save();
                // Save has filled Ann's generated Id, which becomes the order's foreign key value.
                IEntity order = NewEntity(asm, "OrdersEntity", "CustomerId", Get(ann, "Id"), "Total", 12.5m, "Placed", new DateTime(2024, 5, 1));
                new EntityDAO(order).Save();

                // A fresh entity carrying only the key is filled by SelectOne, which returns true
                // when the row was found.
                IEntity loaded = NewEntity(asm, "OrdersEntity", "Id", Get(order, "Id"));
                Assert.True(new EntityDAO(loaded).SelectOne(true));
                Assert.Equal(12.5m, Get(loaded, "Total"));
                Assert.Equal(new DateTime(2024, 5, 1), Get(loaded, "Placed"));
                // The generated parent property leads from the loaded order to the customer row
                // saved above.
                Assert.Equal("Ann", Get(Get(loaded, "CustomerIdParent"), "Name"));
                Assert.Equal(DbmsType.PostgreSql, ((ICatalog)Activator.CreateInstance(asm.GetType("MyApp.ORM.Catalog"))).DbmsType);
            }
        }

        [Fact]
        public void CatalogGeneratedFromSQLiteWithDefaultVariablesNamesSQLite()
        {
            // A unique file name under the temp path gives each run its own empty SQLite database.
            string cs = "Data Source=" + Path.Combine(Path.GetTempPath(), "rrgen_" + Guid.NewGuid().ToString("N") + ".db");
            // The using block disposes the connection once the table exists. The generator opens
            // its own connection from the same string.
            using (IConnectionProvider conn = ConnectionProviderFactory.CreateConnectionProvider(DbmsType.SQLite, cs))
                DbUtil.ExecuteNonQuery(conn, "CREATE TABLE customer (id integer PRIMARY KEY AUTOINCREMENT, name varchar(50) NOT NULL)",
                    new DbParameterCollection(), System.Data.CommandType.Text);
            IMetadataSource source = DbGeneratorComponentFactory.GetMetadataSource(DbmsType.SQLite, cs);
            string output = TestUtil.NewTempFolder();
            DbProjectGeneratorProperties properties = new DbProjectGeneratorProperties
            {
                MetaDataSource = source,
                SelectedItems = new[] { "customer" },
                SelectedViews = new string[0],
                ItemTemplates = new ITemplate[] { TestUtil.LoadShippedTemplate("OrmEntity.eltemplate"), null },
                SpAndCatalogTemplate = LoadCatalog(source),
                OutputFolder = output,
                TypeMapper = DbGeneratorComponentFactory.GetTypeMappers(DbmsType.SQLite).First(),
            };
            Assert.Empty(properties.Validate());
            new DbProjectGenerator(properties).GenerateCode();

            // The generated catalog falls back to the literal "SQLite" through ??. Compiling it
            // and reading DbmsType confirms that the fallback is used.
            Assert.Contains("?? @\"SQLite\"", File.ReadAllText(Path.Combine(output, "Catalog.cs")));
            Assembly asm = Compile(output);
            Assert.Equal(DbmsType.SQLite, ((ICatalog)Activator.CreateInstance(asm.GetType("MyApp.ORM.Catalog"))).DbmsType);
            IEntity ann = NewEntity(asm, "CustomerEntity", "Name", "Ann");
            new EntityDAO(ann).Save();
            // Only the key is set on the second entity, so Name can come only from the database
            // row.
            IEntity loaded = NewEntity(asm, "CustomerEntity", "Id", Get(ann, "Id"));
            Assert.True(new EntityDAO(loaded).SelectOne(true));
            Assert.Equal("Ann", Get(loaded, "Name"));
        }
    }
}
