/*
 * Builds the data the security tests query. Users, units, teams, hierarchy, memberships and
 * privileges are written straight into the VAdm sources with parameterised INSERTs. Six items, one
 * for each way of access, are saved through the business objects and kept in Items by short name.
 * Every id is Base plus a small offset, so Dispose can clear each source with one range delete
 * from Base to Base + 99.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RentaRel.BusinessLayer.Tests.Items;
using RentaRel.Core;

namespace RentaRel.BusinessLayer.Tests.Security
{
    /// <summary>
    /// Test data: two organisations in the VAdm sources, with units, teams, users and privileges, and one item per
    /// way of access, all under ids unique to this run; the rows are deleted again on Dispose.
    /// </summary>
    public sealed class SecurityData : IDisposable
    {
        /// <summary>
        /// A multiple of 100 between 1,000,000,000 and 1,999,999,900, so every offset below stays
        /// under 100 and inside this run's range.
        /// </summary>
        public readonly int Base = 1000000000 + new Random().Next(0, 10000000) * 100;
        public int OrgA { get { return Base + 1; } }
        public int OrgB { get { return Base + 2; } }
        public int UnitA1 { get { return Base + 11; } }
        public int UnitA2 { get { return Base + 12; } }     // child of UnitA1
        public int UnitA3 { get { return Base + 13; } }
        public int UnitB1 { get { return Base + 21; } }
        public int TeamA { get { return Base + 31; } }
        public int Alice { get { return Base + 41; } }      // UnitA1, TeamA member who may write but not delete
        public int Bob { get { return Base + 42; } }        // UnitA2, TeamA member
        public int Carol { get { return Base + 43; } }      // UnitB1
        public string Tag { get { return "s" + Base + "-"; } }
        public readonly Dictionary<string, Item> Items = new Dictionary<string, Item>();

        public SecurityData()
        {
            Insert(new VAdmUserInfoMeta(), Alice, "alice" + Base, "Alice A", OrgA, "Org A", UnitA1, "Unit A1", "en", "en-US");
            Insert(new VAdmUserInfoMeta(), Bob, "bob" + Base, "Bob A", OrgA, "Org A", UnitA2, "Unit A2", "en", "en-US");
            Insert(new VAdmUserInfoMeta(), Carol, "carol" + Base, "Carol B", OrgB, "Org B", UnitB1, "Unit B1", "en", "en-US");
            // Each pair is a unit and its organisation. UnitA3 stays outside the hierarchy, so it
            // is neither Alice's unit nor a child of it.
            foreach (int[] unit in new[] { new[] { UnitA1, OrgA }, new[] { UnitA2, OrgA }, new[] { UnitA3, OrgA }, new[] { UnitB1, OrgB } })
                Insert(new VAdmOrganizationUnitsMeta(), unit[0], unit[1]);
            Insert(new VAdmOrganizationTeamsMeta(), OrgA, TeamA);
            // Makes UnitA2 a child of UnitA1; this link is how the childunit item becomes visible
            // to Alice.
            Insert(new VAdmBusinessUnitHierarchyMeta(), UnitA1, UnitA2);
            Insert(new VAdmTeamMembershipMeta(), OrgA, Alice, TeamA, false, true, false);
            Insert(new VAdmTeamMembershipMeta(), OrgA, Bob, TeamA, false, true, true);
            // Alice gets no Delete privilege, and the tests rely on FetchActorInfo returning her
            // without it.
            foreach (int function in new[] { ItemPermissions.Read, ItemPermissions.ReadUnit, ItemPermissions.ReadChildUnit, ItemPermissions.Update })
                Insert(new VAdmUserPrivilegesMeta(), Alice, function);

            // One item per case: owned in the actor's unit, in a child unit, through a team, in
            // organisation B, with no owner, unit or team, and in a unit outside the hierarchy.
            AddItem("own", Alice, UnitA1, null, OrgA);
            AddItem("childunit", Bob, UnitA2, null, OrgA);
            AddItem("team", Bob, null, TeamA, OrgA);
            AddItem("otherorg", Carol, UnitB1, null, OrgB);
            AddItem("unassigned", null, null, null, OrgA);
            AddItem("otherunit", Bob, UnitA3, null, OrgA);
        }

        /// <summary>An actor of organisation A with the given permissions on items.</summary>
        public Actor Actor(int id, int unit, params int[] permissions)
        {
            // Built in memory rather than read from the VAdm sources, so only the given
            // permissions apply. The organisation is always OrgA, even for Carol's id.
            Actor actor = TestActors.WithPermissions(id, permissions);
            actor.Organization = OrgA;
            actor.PrimaryUnit = unit;
            return actor;
        }

        private void AddItem(string name, int? owner, int? unit, int? team, int org)
        {
            Item item = new ItemFactory().NewBusinessObject(null, null);
            item.Name = Tag + name;
            item.OwnerId = owner;
            item.UnitId = unit;
            item.TeamId = team;
            item.OrganizationId = org;
            item.Save(null, false);
            // Stored under the short name the tests index by; a duplicate name would replace the
            // earlier entry.
            Items[name] = item;
        }

        /// <summary>Inserts one row with parameters; VAdmUserInfoMeta marks UserId auto-increment, as its view would be.</summary>
        private static void Insert(IDbTable table, params object[] values)
        {
            // Values are matched to the table's columns by position, so each call must pass them
            // in column order and may stop before the last column.
            DbParameterCollection parameters = new DbParameterCollection();
            string[] columns = new string[values.Length], names = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Identifiers are quoted so PostgreSQL keeps their case.
                columns[i] = "\"" + table.Columns[i].ColumnName + "\"";
                names[i] = "@p" + i;
                parameters.Add(new DbParameter("p" + i, table.Columns[i].DbType, values[i], ParameterDirection.Input));
            }
            string sql = "INSERT INTO \"" + table.TableName + "\" (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", names) + ")";
            using (IConnectionProvider conn = table.Catalog.CreateConnectionProvider())
                DbUtil.ExecuteNonQuery(conn, sql, parameters, CommandType.Text);
        }

        private void Delete(IDbTable table, int column)
        {
            DeleteStatement delete = new DeleteStatement(table);
            // Between is inclusive, so Base..Base + 99 covers every id this fixture uses. Another
            // run's Base differs by at least 100, so its rows fall outside the range.
            delete.Where.And(PredicateFactory.Between(table.Columns[column], Base, Base + 99));
            using (IConnectionProvider conn = table.Catalog.CreateConnectionProvider())
                delete.Execute(conn);
        }

        public void Dispose()
        {
            // Each source is cleared through the column at the given position, which must hold
            // this run's ids.
            Delete(new ItemMeta(), 6);
            Delete(new VAdmUserInfoMeta(), 0);
            Delete(new VAdmOrganizationUnitsMeta(), 0);
            Delete(new VAdmOrganizationTeamsMeta(), 1);
            Delete(new VAdmBusinessUnitHierarchyMeta(), 0);
            Delete(new VAdmTeamMembershipMeta(), 1);
            Delete(new VAdmUserPrivilegesMeta(), 0);
        }
    }
}
