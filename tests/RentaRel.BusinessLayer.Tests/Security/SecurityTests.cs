/*
 * Checks row-level security against the rows of SecurityData. Actors come either from
 * FetchActorInfo, which reads Alice's user and privilege rows, or from SecurityData.Actor with
 * chosen permissions. Each test compares what the access filter, the Can* checks or the Check*
 * rules allow with the expected outcome. Visible runs a select limited to this run's tag through
 * ApplyAccessFilterToQuery and returns sorted short names. The single-tenant test repeats two of
 * these queries in a second AppDomain, which loads a copied config with the single-tenant setting
 * and sends its results back through AppDomain data.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RentaRel.BusinessLayer.Tests.Items;
using RentaRel.Core;
using Xunit;

namespace RentaRel.BusinessLayer.Tests.Security
{
    /// <summary>
    /// Row-level security on PostgreSQL with the VAdm sources: the actor read from the database, the access filter
    /// on queries and search engines, the per-row Can* answers, permission checks behind the lock check, and the
    /// assignment rules; the database is multi-tenant by the tests' App.config, single-tenant in a second AppDomain.
    /// </summary>
    public class SecurityTests : IClassFixture<SecurityData>
    {
        private readonly SecurityData data;

        public SecurityTests(SecurityData data)
        {
            this.data = data;
        }

        [Fact]
        public void FetchActorInfoReadsTheUserFromTheVAdmSources()
        {
            // Id, organisation and primary unit must come from the user info row, and permissions
            // from the privilege rows. A login with no row gives null.
            IActor alice = SecurityUtil.FetchActorInfo("alice" + data.Base);

            Assert.Equal(data.Alice, alice.Id);
            Assert.Equal(data.OrgA, alice.Organization);
            Assert.Equal(data.UnitA1, alice.PrimaryUnit);
            Assert.True(alice.HasPermission(ItemPermissions.ReadChildUnit) && alice.HasPermission(ItemPermissions.Update));
            Assert.False(alice.HasPermission(ItemPermissions.Delete));
            Assert.Equal("Alice A", alice.ExtendedProperties["FullName"]);
            Assert.Null(SecurityUtil.FetchActorInfo("nobody" + data.Base));
        }

        [Fact]
        public void AccessFilterLetsTheActorSeeOnlyItsOwnUnitTeamAndChildUnitRows()
        {
            IActor alice = SecurityUtil.FetchActorInfo("alice" + data.Base);
            // Alice sees her own row, the child unit's row through the UnitA1 to UnitA2 link, and
            // the team row. Otherunit, unassigned and otherorg stay hidden.
            string[] expected = { "childunit", "own", "team" };

            Assert.Equal(expected, Visible(alice, data.Tag, AccessFilterOptions.None));
            // The subquery option must yield the same rows as the default filter.
            Assert.Equal(expected, Visible(alice, data.Tag, AccessFilterOptions.PreferInPredicateWithSubquery));

            ItemMeta meta = new ItemMeta();
            SearchEngine engine = new SearchEngine(meta);
            engine.Filter.And(PredicateFactory.Like(meta.Name, data.Tag + "%", false));
            engine.DisplayFields.Add(meta.Name, "Name");
            // The same filter applied to a search engine must give the same three rows.
            SecurityUtil.ApplyAccessFilterToSearchEngine(ItemDescriptor.Instance, meta, alice, engine, AccessMode.Read, AccessFilterOptions.None);
            Assert.Equal(expected, Names(engine.Search(null), data.Tag));

            // ReadAll still stops at the organisation in a multi-tenant database; without Read nothing passes.
            Assert.Equal(new[] { "childunit", "otherunit", "own", "team", "unassigned" },
                Visible(data.Actor(data.Alice, data.UnitA1, ItemPermissions.Read, ItemPermissions.ReadAll), data.Tag, AccessFilterOptions.None));
            // Carol's actor is built with OrgA as its organisation, so ReadUnassigned shows
            // organisation A's row with no owner, unit or team. Her own unit B1 row stays hidden.
            Assert.Equal(new[] { "unassigned" },
                Visible(data.Actor(data.Carol, data.UnitB1, ItemPermissions.Read, ItemPermissions.ReadUnassigned), data.Tag, AccessFilterOptions.None));
            Assert.Empty(Visible(data.Actor(data.Alice, data.UnitA1, ItemPermissions.ReadAll), data.Tag, AccessFilterOptions.None));
        }

        [Theory]
        [InlineData("own", true, true, true)]
        [InlineData("childunit", true, true, true)]
        [InlineData("team", true, true, false)]         // the team membership may write but not delete
        [InlineData("otherorg", false, false, false)]
        [InlineData("unassigned", false, false, false)]
        [InlineData("otherunit", false, false, false)]
        public void CanReadSaveDeleteAnswerPerRow(string item, bool read, bool save, bool delete)
        {
            IActor alice = SecurityUtil.FetchActorInfo("alice" + data.Base);
            // Same id and unit as Alice but built in memory with Delete added. The Alice read from
            // the database lacks Delete, so her delete answer is false on every row.
            Actor deleter = data.Actor(data.Alice, data.UnitA1, ItemPermissions.Read, ItemPermissions.ReadUnit,
                ItemPermissions.ReadChildUnit, ItemPermissions.Update, ItemPermissions.Delete);
            Item row = data.Items[item];

            Assert.Equal(read, SecurityUtil.CanReadEntity(alice, row));
            Assert.Equal(save, SecurityUtil.CanSaveEntity(alice, row));
            Assert.False(SecurityUtil.CanDeleteEntity(alice, row));
            Assert.Equal(delete, SecurityUtil.CanDeleteEntity(deleter, row));
        }

        [Fact]
        public void ReadAllReadsAndDeletesNoRowOfAnotherOrganisationInAMultiTenantDatabase()
        {
            // ReadAll with Delete allows deleting otherunit, which the unit rules alone refuse,
            // but still refuses the organisation B row.
            Actor readAll = data.Actor(data.Alice, data.UnitA1, ItemPermissions.Read, ItemPermissions.ReadAll, ItemPermissions.Delete);
            Assert.True(SecurityUtil.CanDeleteEntity(readAll, data.Items["otherunit"]));
            Assert.False(SecurityUtil.CanReadEntity(readAll, data.Items["otherorg"]));
            Assert.False(SecurityUtil.CanDeleteEntity(readAll, data.Items["otherorg"]));
        }

        [Theory]
        [InlineData(11, 0, 41, true, ItemPermissions.Create)]                 // own unit, owned by the actor
        [InlineData(11, 0, 41, false)]                                        // no create permission
        [InlineData(21, 0, 0, false, ItemPermissions.Create, ItemPermissions.AssignAnyUnit)]   // unit of another organisation
        [InlineData(13, 0, 0, false, ItemPermissions.Create)]                 // another unit
        [InlineData(12, 0, 0, true, ItemPermissions.Create, ItemPermissions.AssignChildUnit)]
        [InlineData(12, 0, 42, false, ItemPermissions.Create, ItemPermissions.AssignChildUnit)] // another owner
        [InlineData(12, 0, 42, true, ItemPermissions.Create, ItemPermissions.AssignChildUnit, ItemPermissions.AssignOwner)]
        [InlineData(11, 0, 42, false, ItemPermissions.Create, ItemPermissions.AssignOwner)]     // owner not in the unit
        [InlineData(0, 31, 0, true, ItemPermissions.Create)]                  // a team the actor may write in
        public void CreatingNeedsTheCreatePermissionAndAssignableOwnership(int unit, int team, int owner, bool allowed, params int[] permissions)
        {
            // Offsets are added to Base, with 0 meaning none: 11, 12 and 13 are units A1, A2 and
            // A3, 21 is B1, 31 is TeamA, 41 is Alice and 42 is Bob. So (12, 0, 42) asks to create
            // a UnitA2 row owned by Bob.
            Item item = new ItemFactory().NewBusinessObject(null, null);
            item.Name = data.Tag + "new";
            item.OrganizationId = data.OrgA;
            item.UnitId = unit == 0 ? (int?)null : data.Base + unit;
            item.TeamId = team == 0 ? (int?)null : data.Base + team;
            item.OwnerId = owner == 0 ? (int?)null : data.Base + owner;

            // The actor is always Alice in UnitA1, holding only the permissions of the case.
            Assert.Equal(allowed, SecurityUtil.CanSaveEntity(data.Actor(data.Alice, data.UnitA1, permissions), item));
        }

        [Fact]
        public void UpdateRefusesMovingARowToAnotherOrganisation()
        {
            IActor alice = SecurityUtil.FetchActorInfo("alice" + data.Base);
            // A fresh copy is fetched, so changing its organisation below leaves the shared Items
            // entry untouched for the other tests.
            Item own = new ItemFactory().ConvertToBusinessObject(null, OrmUtil.FetchEntity<ItemEntity>(data.Items["own"].ItemId));
            Assert.True(SecurityUtil.GetProvider(own).CanAssignEntity(alice, own));

            own.OrganizationId = data.OrgB;
            // Moving the row to OrgB must fail both the save check and the assignment check.
            Assert.False(SecurityUtil.CanSaveEntity(alice, own));
            Assert.False(SecurityUtil.GetProvider(own).CanAssignEntity(alice, own));
        }

        [Fact]
        public void CheckPermissionGivesABrokenRuleForAMissingPermissionAndEnforceRulesThrowsIt()
        {
            Actor reader = TestActors.WithPermissions(data.Alice, ItemPermissions.Read);
            ITextSource texts = data.Items["own"].MessageSource;

            // The reader holds only Read, so asking for Delete yields one broken rule carrying the
            // given code and the standard denied text.
            BusinessRule rule = Assert.Single(SecurityUtil.CheckPermission(reader, ItemPermissions.Delete, "Item_Delete", texts));
            Assert.Equal("Item_Delete", rule.ErrorCode);
            Assert.Equal(SecurityUtil.GetPermissionDeniedDescription(texts), rule.Description);
            Assert.Empty(SecurityUtil.CheckPermission(reader, ItemPermissions.Read, "Item_Read", texts));
            // CheckAnyPermission passes once any listed permission is held. Update or Delete,
            // neither held, gives one rule; Delete or Read gives none.
            Assert.Single(SecurityUtil.CheckAnyPermission(reader, "Item_Write", texts, ItemPermissions.Update, ItemPermissions.Delete));
            Assert.Empty(SecurityUtil.CheckAnyPermission(reader, "Item_Write", texts, ItemPermissions.Delete, ItemPermissions.Read));

            // With true, EnforceRules runs the check and throws the rules it returns. With false,
            // the call below returns even though the check is null.
            BrokenRuleException thrown = Assert.Throws<BrokenRuleException>(() => SecurityUtil.EnforceRules(true,
                actor => SecurityUtil.CheckPermission(actor, ItemPermissions.Delete, "Item_Delete", texts), reader));
            Assert.Equal("Item_Delete", Assert.Single(thrown.BrokenRules).ErrorCode);
            SecurityUtil.EnforceRules(false, null, reader);
        }

        [Fact]
        public void CheckPermissionsRunTheLockCheckFirstAndDeleteNeedsTheDeletePermission()
        {
            IActor alice = SecurityUtil.FetchActorInfo("alice" + data.Base);
            Item own = data.Items["own"];
            // Without a lock Alice may save her own row, but she lacks Delete, so deleting yields
            // one rule with the given code.
            Assert.Empty(SecurityUtil.CheckSavePermission(alice, own, "Item_Save"));
            Assert.Equal("Item_Deactivate", Assert.Single(SecurityUtil.CheckDeletePermission(alice, own, "Item_Deactivate")).ErrorCode);

            IActor bob = data.Actor(data.Bob, data.UnitA2);
            // While Bob holds the lock, the lock rule comes before the permission rule. Deleting
            // reports the exclusive-lock key instead of Item_Deactivate, and reading reports the
            // plain lock key.
            Assert.True(LockUtil.AcquireLock(bob, own.Table.TableName, own.ItemId));
            try
            {
                Assert.Equal(LockUtil.EntityIsLockedRuleKey, Assert.Single(SecurityUtil.CheckReadPermission(alice, own, "Item_Read")).ErrorCode);
                Assert.Equal(LockUtil.EntityIsExclusivelyLockedRuleKey, Assert.Single(SecurityUtil.CheckSavePermission(alice, own, "Item_Save")).ErrorCode);
                Assert.Equal(LockUtil.EntityIsExclusivelyLockedRuleKey, Assert.Single(SecurityUtil.CheckDeletePermission(alice, own, "Item_Deactivate")).ErrorCode);
                // Fetching the row for Alice must throw while Bob holds the lock.
                Assert.Throws<BrokenRuleException>(() => own.Fetch(alice, DataAccessScope.EntityOnly, true));
            }
            finally
            {
                // Released in finally, so a failed assertion does not leave the row locked for the
                // other tests.
                LockUtil.ReleaseLock(bob, own.Table.TableName, own.ItemId);
            }
            // Once the lock is released, the read check passes again.
            Assert.Empty(SecurityUtil.CheckReadPermission(alice, own, "Item_Read"));
        }

        [Fact]
        public void SingleTenantDatabaseDropsTheOrganisationFilter()
        {
            // A copy of this domain's config with the single-tenant setting added; the file name
            // carries Base so concurrent runs do not share it.
            string config = Path.Combine(Path.GetTempPath(), "rr-single-tenant-" + data.Base + ".config");
            XDocument doc = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            doc.Root.Element("appSettings").Add(new XElement("add",
                new XAttribute("key", "RentaRel.BusinessLayer.EntitySecurityProvider.IsSingleTenantDatabase"), new XAttribute("value", "true")));
            doc.Save(config);
            // A new AppDomain reads its own config file and has its own static state, so the
            // setting takes effect there without touching this domain.
            AppDomain domain = AppDomain.CreateDomain("single tenant", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase,
                ConfigurationFile = config
            });
            try
            {
                // Only simple values cross the domain boundary: Base goes in, and the callback
                // sends back a flag and comma-joined names.
                domain.SetData("base", data.Base);
                domain.DoCallBack(FilterInSingleTenantDatabase);
                Assert.True((bool)domain.GetData("single"));
                Assert.Equal("childunit,own,team", domain.GetData("alice"));
                // Without the organisation limit, ReadAll also sees otherorg. Alice's unit and
                // team rules give the same three rows as before.
                Assert.Equal("childunit,otherorg,otherunit,own,team,unassigned", domain.GetData("readAll"));
            }
            finally
            {
                // The domain is unloaded before its config file is deleted, inside finally so a
                // failed assertion leaves neither behind.
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        /// <summary>
        /// Runs inside the second domain, so it rebuilds the tag and ids from Base itself: b + 41
        /// is Alice and b + 1 is OrgA, matching SecurityData.
        /// </summary>
        private static void FilterInSingleTenantDatabase()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            int b = (int)domain.GetData("base");
            string tag = "s" + b + "-";
            domain.SetData("single", EntitySecurityProvider.IsSingleTenantDatabase);
            domain.SetData("alice", string.Join(",", Visible(SecurityUtil.FetchActorInfo("alice" + b), tag, AccessFilterOptions.None)));
            Actor readAll = TestActors.WithPermissions(b + 41, ItemPermissions.Read, ItemPermissions.ReadAll);
            readAll.Organization = b + 1;
            domain.SetData("readAll", string.Join(",", Visible(readAll, tag, AccessFilterOptions.None)));
        }

        private static string[] Visible(IActor actor, string tag, AccessFilterOptions options)
        {
            ItemMeta meta = new ItemMeta();
            SelectStatement select = new SelectStatement(meta, meta.Name);
            // The tag limits the query to this run's rows before the access filter adds its own
            // conditions.
            select.Where.And(PredicateFactory.Like(meta.Name, tag + "%", false));
            SecurityUtil.ApplyAccessFilterToQuery(ItemDescriptor.Instance, meta, actor, select, AccessMode.Read, options);
            return Names(select.Execute(), tag);
        }

        private static string[] Names(DataTable rows, string tag)
        {
            // Strips the tag and sorts ordinally, so the expectations do not depend on the
            // database's row order.
            return rows.Rows.Cast<DataRow>().Select(row => ((string)row["Name"]).Substring(tag.Length)).OrderBy(name => name, StringComparer.Ordinal).ToArray();
        }
    }
}
