/*
 * Checks the services end to end through the HostFixture's WebHost process, whose SOAP receivers
 * run [Remoteable] methods and write log entries to the PostgreSQL AppLog table. Remote calls go
 * through RemoteCounter's marked methods. The log checks then read AppLog directly over Npgsql.
 * Tests that write to AppLog tag their rows with a new GUID and delete them in finally, so rows
 * left from other runs do not match.
 */
using System;
using System.Data;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Services.Protocols;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Npgsql;
using RentaRel.BusinessLayer;
using Xunit;

namespace RentaRel.Services.Tests
{
    /// <summary>
    /// 008's services over real SOAP to WebHost serving its site, with PostgreSQL behind it: [Remoteable] methods run
    /// in the host through RpcHelper, WsMethodRemoter and WsMethodReceiver, which runs no other method and takes no object
    /// of a framework type that is no plain value (job 1), a failing call reaches the client
    /// and the AppLog table (job 2), and a log entry sent to WsLogReceiver lands in the AppLog table (job 3).
    /// </summary>
    public class ServicesTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture host;

        public ServicesTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void CallsRunInTheHostAndBringBackTheResultAndTheChangedObject()
        {
            // A static marked method runs in the host, so it returns the host's process id rather
            // than the test process's.
            Assert.Equal(host.ProcessId, RemoteCounter.CurrentProcessId());

            // The instance method travels with its object: the host adds 2 to a Count of 1, and
            // the client's counter comes back with Count 3 and the host's process id.
            RemoteCounter counter = new RemoteCounter();
            counter.Count = 1;
            Assert.Equal(3, counter.Add(2));
            Assert.Equal(3, counter.Count);
            Assert.Equal(host.ProcessId, counter.LastProcessId);
        }

        [Fact]
        public void OnlyMarkedMethodsRunAndOnlyApplicationTypesAndPlainValuesAreTaken()
        {
            Assert.Equal("4", RemoteCounter.Describe(4));
            // An int is a plain value and is taken, but a StringBuilder is a framework type that
            // is no plain value, so that call fails with a SoapException.
            Assert.Throws<SoapException>(() => RemoteCounter.Describe(new StringBuilder("text")));
            // Neither Math.Max nor Array.IndexOf is marked [Remoteable], so the host refuses both,
            // on the generic path as well as on the plain one.
            Assert.Throws<SoapException>(() => RpcHelper.InvokeStaticMethod(typeof(Math), "Max", new object[] { 1, 2 }));
            Assert.Throws<SoapException>(() => RpcHelper.InvokeGenericStaticMethod(typeof(Array), "IndexOf", new object[] { new[] { 1, 2 }, 2 }));
        }

        [Fact]
        public void AFailingCallReachesTheClientAndIsLogged()
        {
            // A fresh tag makes the message unique, so ReadAppLog finds only this test's row and
            // the cleanup removes only that row.
            string tag = Guid.NewGuid().ToString("N");
            try
            {
                SoapException error = Assert.Throws<SoapException>(() => RemoteCounter.Fail("failed " + tag));
                Assert.Contains("failed " + tag, error.Message);

                DataRow row = ReadAppLog("Message", "%failed " + tag + "%");
                // The logged title is the exception's type name.
                Assert.Equal("InvalidOperationException", row["Title"]);
            }
            finally
            {
                // Runs even when an assert fails, so no tagged row stays behind for later runs.
                Execute("DELETE FROM \"AppLog\" WHERE \"Message\" LIKE @p", "%" + tag + "%");
            }
        }

        [Fact]
        public void ALogEntrySentToTheServiceLandsInTheAppLog()
        {
            string title = "sent " + Guid.NewGuid().ToString("N");
            LogEntry entry = new LogEntry();
            entry.Title = title;
            entry.Message = "from a client";
            entry.Categories.Add("AppInfo");
            entry.ExtendedProperties["ActorID"] = "4711";
            try
            {
                // The SOAP request is written by hand: the entry is binary-serialized and sent as
                // base64 inside serializedLogEntry.
                string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                    + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + "<WriteLogEntry xmlns=\"http://ElementsFx/RentaRel.Services/WsLogReceiver/\"><serializedLogEntry>"
                    + Convert.ToBase64String(Serializer.SerializeWithBinaryFormater(entry))
                    + "</serializedLogEntry></WriteLogEntry></soap:Body></soap:Envelope>";
                using (WebClient client = new WebClient())
                {
                    client.Headers["Content-Type"] = "text/xml; charset=utf-8";
                    client.Headers["SOAPAction"] = "\"http://ElementsFx/RentaRel.Services/WsLogReceiver/WriteLogEntry\"";
                    client.UploadData(host.BaseUrl + "WsLogReceiver.asmx", Encoding.UTF8.GetBytes(envelope));
                }

                DataRow row = ReadAppLog("Title", title);
                Assert.Equal("from a client", row["Message"]);
                // The ActorID extended property ends up in a column of its own.
                Assert.Equal("4711", row["ActorID"]);
            }
            finally
            {
                Execute("DELETE FROM \"AppLog\" WHERE \"Title\" = @p", title);
            }
        }

        private static string ConnectionString
        {
            get { return Environment.GetEnvironmentVariable("RENTAREL_PG") ?? "Host=localhost;Username=rentarel;Password=rentarel;Database=rentarel"; }
        }

        /// <summary>The one AppLog row whose column is LIKE the pattern, waiting up to 10 s for the host's background write.</summary>
        private static DataRow ReadAppLog(string column, string pattern)
        {
            // Tries up to 101 times with 100 ms between tries.
            for (int i = 0; ; i++)
            {
                DataTable rows = new DataTable();
                // The column name goes into the SQL text, while the pattern is passed as parameter
                // p.
                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter("SELECT * FROM \"AppLog\" WHERE \"" + column + "\" LIKE @p", ConnectionString))
                {
                    adapter.SelectCommand.Parameters.AddWithValue("p", pattern);
                    adapter.Fill(rows);
                }
                // Stops at the first non-empty result or at the last try, where an empty result
                // fails Assert.Single, as two or more rows would.
                if (rows.Rows.Count > 0 || i >= 100)
                {
                    Assert.Single(rows.Rows);
                    return rows.Rows[0];
                }
                Thread.Sleep(100);
            }
        }

        private static void Execute(string sql, string value)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("p", value);
                command.ExecuteNonQuery();
            }
        }
    }
}
