/*
 * Runs SettingsUtil against the AppSettings table. The first test saves global and user values for
 * the nested Module type and checks that SetupModule writes them into a new instance by member
 * path. The second checks which rows the context, actor and component filters return, and that
 * saving the same key twice updates a single row. Both tests remove their module's rows through
 * DeleteSettings, which goes through Rows so that the module name is always bound as a parameter.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RentaRel.Core;
using Xunit;

namespace RentaRel.BusinessLayer.Tests.BusinessObjects
{
    /// <summary>
    /// SettingsUtil on PostgreSQL's AppSettings table: user and global settings are saved, found (global ones first)
    /// and applied to a module's members by path. The actor getter that SettingsUtil binds by name lives in
    /// RentaRel.Web (010, not built); the tests' App.config names TestActors.GetCurrentActor (actor 7001) instead.
    /// </summary>
    public class SettingsUtilTests
    {
        public class Module
        {
            public int PageSize;
            /// <summary>
            /// Grid is created with the object, so the assertion can read module.Grid.Caption
            /// without a null check.
            /// </summary>
            public Grid Grid = new Grid();
        }

        public class Grid
        {
            public string Caption { get; set; }
        }

        private static DataTable Rows(string sql, string module)
        {
            DbParameterCollection parameters = new DbParameterCollection();
            parameters.Add(new DbParameter("module", DbType.String, module, ParameterDirection.Input));
            using (IConnectionProvider conn = new TestDb().CreateConnectionProvider())
                return DbUtil.ExecuteQuery(conn, sql.Replace("{0}", "\"Module\" = @module"), parameters, CommandType.Text);
        }

        private static void DeleteSettings(string module)
        {
            Rows("DELETE FROM \"AppSettings\" WHERE {0}", module);
        }

        [Fact]
        public void SavedSettingsAreAppliedByPathAndTheUsersOwnValueWins()
        {
            // ToString of a nested type gives its full name with a plus sign,
            // "RentaRel.BusinessLayer.Tests.BusinessObjects.SettingsUtilTests+Module", and that is
            // the module key the rows are saved and deleted under.
            string moduleName = typeof(Module).ToString();
            string caption = BusinessObjectTestData.UniqueName();
            // Clears rows left by an earlier run that failed before its finally block.
            DeleteSettings(moduleName);
            try
            {
                SettingsUtil.SaveGlobalSetting(typeof(Module), null, "Grid", "Caption", caption);
                // The user value 20 is saved before the global 50. Expecting 20 afterwards shows
                // that the user's value overrides the global one whatever order they were saved
                // in.
                SettingsUtil.SaveUserSetting(typeof(Module), null, "PageSize", null, 20);
                SettingsUtil.SaveGlobalSetting(typeof(Module), null, "PageSize", null, 50);

                Module module = new Module();
                SettingsUtil.SetupModule(module, null);
                Assert.Equal(20, module.PageSize);
                Assert.Equal(caption, module.Grid.Caption);
            }
            finally { DeleteSettings(moduleName); }
        }

        [Fact]
        public void FiltersSelectByContextAndActorAndASecondSaveUpdatesTheValue()
        {
            string module = BusinessObjectTestData.UniqueName();
            try
            {
                // This row belongs to actor 9999, not the current actor, and its Context is never
                // set. It must not show up in the filtered reads below, but it still counts in the
                // table.
                IAppSetting others = SettingsUtil.Manager.NewSetting();
                others.ActorId = 9999;
                others.Application = SettingsUtil.CurrentApplication;
                others.Module = module;
                others.Component = "Other";
                SettingsUtil.Manager.Save(others);
                SettingsUtil.SaveUserSetting(module, "ctxA", "A", null, 1);
                SettingsUtil.SaveUserSetting(module, "ctxB", "B", null, 2);
                SettingsUtil.SaveGlobalSetting(module, null, "Free", null, 3);
                // Same module, context and component as the first save, so this should change that
                // row's value from 1 to 4 rather than add a new row.
                SettingsUtil.SaveUserSetting(module, "ctxA", "A", null, 4);

                // For ctxA the result holds the global "Free" row and the user's "A" row with its
                // updated value 4. B (context ctxB) and the other actor's row are left out.
                Assert.Equal(new[] { "Free:3", "A:4" }, SettingsUtil.GetModuleSettings(module, "ctxA").Select(s => s.Component + ":" + s.Value));
                Assert.Equal(new[] { "Free" }, SettingsUtil.GetModuleSettings(module, null).Select(s => s.Component));
                Assert.Equal(new[] { "B" }, SettingsUtil.GetComponentSettings(module, "ctxB", "B").Select(s => s.Component));
                // The contexts are distinct and include one null, shared by the "Free" row and the
                // other actor's row.
                Assert.Equal(new[] { null, "ctxA", "ctxB" }, SettingsUtil.GetModuleContexts(module));
                // Four rows are expected (other actor, A, B, Free), which shows the second save of
                // A updated the row in place.
                Assert.Equal(4, Rows("SELECT * FROM \"AppSettings\" WHERE {0}", module).Rows.Count);
            }
            finally { DeleteSettings(module); }
        }
    }
}
