/*
 * Writes one entry of each Log kind with a unique tag in its title and reads the AppLog rows back
 * by title. It checks the actor, object and category columns of a transaction entry written
 * synchronously, then an activity entry written in async mode, polling until it appears. The
 * AsyncMode setting is shared, so it is saved first and restored in finally, and the tagged rows
 * are deleted there too.
 */
using System;
using System.Data;
using System.Threading;
using Xunit;

namespace RentaRel.BusinessLayer.Tests.Foundations
{
    /// <summary>
    /// The application log: Log's entries reach the AppLog table through the AppLogTableTraceListener that
    /// App.config names for the Enterprise Library stand-in's Logger, inline and in async mode.
    /// </summary>
    public class LogTests
    {
        [Fact]
        public void EntriesReachTheAppLogTableInlineAndInAsyncMode()
        {
            // Each title ends with a space and this tag, which is what the cleanup's "% tag"
            // pattern matches.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 12);
            IActor actor = new Actor(4711, "log tester");
            // Remembers the shared mode so later tests see it unchanged.
            bool asyncMode = Log.AsyncMode;
            try
            {
                Log.AsyncMode = false;
                Log.Transaction("tran " + tag, "saved", actor, "Order", new object[] { 3, 7 }, (object)null);
                Log.AppError("error " + tag, "went wrong", null);
                Log.AppWarning("warning " + tag, "look", null);
                Log.AppInfo("info " + tag, "fyi", null);

                DataRow tran = Read("tran " + tag, 0);
                Assert.Equal("4711", tran["ActorID"]);
                Assert.Equal("log tester", tran["ActorName"]);
                Assert.Equal("Order", tran["ObjectType"]);
                // The two key values 3 and 7 are stored as one comma-separated string.
                Assert.Equal("3,7", tran["ObjectID"]);
                Assert.Equal("Transaction", tran["Category"]);
                Assert.Equal("saved", tran["Message"]);
                Assert.Equal("went wrong", Read("error " + tag, 0)["Message"]);
                Assert.NotNull(Read("warning " + tag, 0));
                Assert.NotNull(Read("info " + tag, 0));

                // In async mode the row may be written after Activity returns, so the read below
                // polls up to 100 times.
                Log.AsyncMode = true;
                Log.Activity("activity " + tag, "opened", actor);
                DataRow activity = Read("activity " + tag, 100);
                Assert.Equal("Activity", activity["Category"]);
                Assert.Equal("4711", activity["ActorID"]);
            }
            finally
            {
                Log.AsyncMode = asyncMode;
                TestDb.Execute("DELETE FROM \"AppLog\" WHERE \"Title\" LIKE {0}", "% " + tag);
            }
        }

        /// <summary>Reads the row of the title, waiting up to tries times 100 ms for a background write.</summary>
        private static DataRow Read(string title, int tries)
        {
            // With tries 0 the query runs once. Otherwise it repeats every 100 ms until a row
            // appears or tries is reached, for example up to about 10 seconds for 100.
            for (int i = 0; ; i++)
            {
                DataTable rows = TestDb.Query("SELECT * FROM \"AppLog\" WHERE \"Title\" = {0}", title);
                if (rows.Rows.Count > 0 || i >= tries)
                {
                    // Exactly one row is required, so a missing entry or a duplicate title fails
                    // the test.
                    Assert.Equal(1, rows.Rows.Count);
                    return rows.Rows[0];
                }
                Thread.Sleep(100);
            }
        }
    }
}
