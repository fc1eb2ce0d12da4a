/*
 * Tests the aspects woven around a Gadget business object on PostgreSQL: per-actor caching and its
 * invalidation on save, transactions around the method body, transaction log rows, optimistic
 * concurrency on a version column, remoting through a replaceable remoter, and the order in which
 * these aspects nest. Each test instance gets its own name prefix and a random actor. The
 * constructor switches logging to synchronous mode. Dispose restores the remoter and the log mode,
 * then deletes the gadget and log rows that carry the prefix.
 */
using System;
using System.Data;
using RentaRel.BusinessLayer.Aspects.Tests.Gadgets;
using RentaRel.BusinessLayer.Tests;
using Xunit;

// RpcHelper.MethodRemoter and Log.AsyncMode are process-wide: the tests of this assembly run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RentaRel.BusinessLayer.Aspects.Tests
{
    /// <summary>
    /// The aspects of 014 running around the methods of a woven business object (Gadget, in the pattern of 017's
    /// Categories) on PostgreSQL: caching and its invalidation, transactions, the transaction log, optimistic
    /// concurrency and remoting; then their priority order and the FlowBehavior.Return path.
    /// </summary>
    public class AspectTests : IDisposable
    {
        /// <summary>
        /// Every gadget row and log row a test writes carries this prefix, which Dispose uses to
        /// clean up.
        /// </summary>
        private readonly string name = "aop-" + Guid.NewGuid().ToString("N").Substring(0, 20);
        private readonly Actor actor;
        /// <summary>
        /// Captured per instance so that Dispose can put back the process-wide remoter a test
        /// replaces.
        /// </summary>
        private readonly IMethodRemoter defaultRemoter = RpcHelper.MethodRemoter;
        private readonly bool asyncMode = Log.AsyncMode;

        public AspectTests()
        {
            actor = new Actor(new Random().Next(100000, 999999), name);
            Log.AsyncMode = false;
        }

        public void Dispose()
        {
            RpcHelper.MethodRemoter = defaultRemoter;
            Log.AsyncMode = asyncMode;
            // LIKE on the prefix also removes the "-failed", "-mine" and "-remote" rows.
            TestDb.Execute("DELETE FROM rr_aop_gadget WHERE \"Name\" LIKE {0}", name + "%");
            TestDb.Execute("DELETE FROM \"AppLog\" WHERE \"ActorName\" = {0}", name);
        }

        private Gadget SaveNew(string gadgetName)
        {
            Gadget gadget = new Gadget { Name = gadgetName };
            gadget.Save(actor, false);
            return gadget;
        }

        private static Gadget Fetch(int id)
        {
            Gadget gadget = new Gadget { GadgetId = id };
            Assert.True(gadget.Fetch(SuperUser.Instance, DataAccessScope.EntityOnly, false));
            return gadget;
        }

        private static DataTable Rows(string gadgetName)
        {
            return TestDb.Query("SELECT * FROM rr_aop_gadget WHERE \"Name\" = {0}", gadgetName);
        }

        private DataTable LogRows()
        {
            return TestDb.Query("SELECT * FROM \"AppLog\" WHERE \"ActorName\" = {0} ORDER BY \"LogID\"", name);
        }

        private void InsertBehindTheCache()
        {
            // A raw INSERT bypasses Gadget.Save, so nothing invalidates the cache and cached
            // counts go stale.
            TestDb.Execute("INSERT INTO rr_aop_gadget (\"Name\", \"Version\", \"Status\") VALUES ({0}, 1, 1)", name);
        }

        [Fact]
        public void CachedReturnsTheStoredResultPerActorUntilASaveInvalidatesTheTable()
        {
            Gadget probe = new Gadget();
            Actor other = new Actor(actor.Id + "-other", "other");
            SaveNew(name);
            Assert.Equal(1, probe.CountNamed(actor, name));

            InsertBehindTheCache();
            // Two rows exist now, but the actor's earlier answer of 1 is served from the cache.
            Assert.Equal(1, probe.CountNamed(actor, name));
            // The other actor and the null actor call for the first time, so both see both rows.
            Assert.Equal(2, probe.CountNamed(other, name));
            Assert.Equal(2, probe.CountNamed(null, name));

            InsertBehindTheCache();
            // The null actor's answer of 2 is now cached, so the third row stays unseen.
            Assert.Equal(2, probe.CountNamed(null, name));
            SaveNew(name);
            // The save invalidates the table, so every caller now sees 4: two saves plus two raw
            // inserts.
            Assert.Equal(4, probe.CountNamed(actor, name));
            Assert.Equal(4, probe.CountNamed(other, name));
            Assert.Equal(4, probe.CountNamed(null, name));
        }

        [Fact]
        public void TransactionRequiredCommitsAfterTheBodyAndWritesNothingWhenTheBodyThrows()
        {
            Gadget saved = SaveNew(name);
            Assert.False(saved.Connection.IsTransactionPending);
            Assert.Equal(1, Rows(name).Rows.Count);

            Gadget failing = new Gadget { Name = name + "-failed" };
            // The body throws after writing, and the transaction is rolled back, so no "-failed"
            // row remains.
            Assert.Throws<InvalidOperationException>(() => failing.SaveAndFail(actor));
            Assert.False(failing.Connection.IsTransactionPending);
            Assert.Equal(0, Rows(name + "-failed").Rows.Count);
        }

        [Fact]
        public void TransactionRequiredLeavesAPendingTransactionToItsOwner()
        {
            Gadget gadget = new Gadget { Name = name };
            // A transaction opened by the caller stays the caller's: the aspect leaves it pending,
            // and the rollback here discards the row.
            gadget.Connection.BeginTransaction();
            gadget.Save(actor, false);
            Assert.True(gadget.Connection.IsTransactionPending);
            gadget.Connection.RollbackTransaction();
            gadget.Connection.CloseConnection();
            Assert.Equal(0, Rows(name).Rows.Count);
        }

        [Fact]
        public void LogTransactionWritesTheActorTableAndKeyOfEachCall()
        {
            Gadget saved = SaveNew(name);
            Gadget failed = new Gadget { Name = name + "-failed" };
            Assert.Throws<InvalidOperationException>(() => failed.SaveAndFail(actor));

            DataTable rows = LogRows();
            // There is one row per call, the failed one included, in LogID order.
            Assert.Equal(2, rows.Rows.Count);
            DataRow tran = rows.Rows[0];
            Assert.Equal("Gadget.Save", tran["Title"]);
            Assert.Equal("Transaction", tran["Category"]);
            Assert.Equal(actor.Id.ToString(), tran["ActorID"]);
            Assert.Equal(GadgetMeta.GadgetTableName, tran["ObjectType"]);
            Assert.Equal(saved.GadgetId.ToString(), tran["ObjectID"]);
            Assert.Equal("Gadget.SaveAndFail", rows.Rows[1]["Title"]);
            Assert.Equal("Transaction", rows.Rows[1]["Category"]);
            Assert.Equal(failed.GadgetId.ToString(), rows.Rows[1]["ObjectID"]);
        }

        [Fact]
        public void OptimisticConcurrencyControlRefusesASaveOverAnotherWritersChange()
        {
            int id = SaveNew(name).GadgetId;
            Gadget mine = Fetch(id);
            Gadget theirs = Fetch(id);
            // The stored Version becomes 2, while mine still holds the value read before, so its
            // save is refused.
            theirs.Version = theirs.Version + 1;
            theirs.Save(actor, false);

            mine.Name = name + "-mine";
            Assert.Throws<BrokenRuleException>(() => mine.Save(actor, false));
            Assert.Equal(2, Rows(name).Rows[0]["Version"]);
            Assert.Equal(0, Rows(name + "-mine").Rows.Count);
        }

        [Fact]
        public void RemoteableRunsTheBodyHereWithoutARemoterAndHandsTheCallToOne()
        {
            TestRemoter remoter = new TestRemoter();
            SaveNew(name);
            Assert.Equal(1, Rows(name).Rows.Count);

            RpcHelper.MethodRemoter = remoter;
            Gadget remote = SaveNew(name + "-remote");
            // The remoter records the name of each method handed to it. Save went through it once,
            // and the gadget came back with a key and no longer new.
            Assert.Equal(new[] { "Save" }, remoter.Calls);
            Assert.Equal(remote.GadgetId, Rows(name + "-remote").Rows[0]["GadgetId"]);
            Assert.False(remote.IsNew);
        }

        [Fact]
        public void AspectsRunInPriorityOrderAndAReturningAspectSkipsTheInnerOnes()
        {
            TestRemoter remoter = new TestRemoter();
            RpcHelper.MethodRemoter = remoter;
            Gadget probe = new Gadget();

            // Cached (1) wraps Remoteable (10): the second call is answered from the cache here.
            Assert.Equal(0, probe.CountNamed(actor, name));
            Assert.Equal(0, probe.CountNamed(actor, name));
            Assert.Equal(new[] { "CountNamed" }, remoter.Calls);

            // Remoteable (10) returns before the concurrency, transaction and log aspects, which run once, on the
            // server; InvalidatesCache (1) wraps it all and empties the table's category here.
            SaveNew(name);
            Assert.Equal(1, LogRows().Rows.Count);
            // A count of 1 shows the save emptied the cache here, which forced a second remoted
            // CountNamed.
            Assert.Equal(1, probe.CountNamed(actor, name));
            Assert.Equal(new[] { "CountNamed", "Save", "CountNamed" }, remoter.Calls);
        }
    }
}
