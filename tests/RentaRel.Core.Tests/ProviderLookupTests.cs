/*
 * Checks the messages ConnectionProviderFactory gives when a DBMS has no provider, and when the
 * provider assembly is missing from the application folder. The second case runs the factory in a
 * separate AppDomain whose base folder holds only two copied assemblies, and a probe there reports
 * what was thrown.
 */
using System;
using System.IO;
using RentaRel.Core;
using Xunit;

namespace RentaRel.Core.Tests
{
    public class ProviderLookupTests
    {
        [Fact]
        public void UnknownDbmsFailsWithCoresMessage()
        {
            DbmsType dbms = DbmsType.DB2;
            NotSupportedException e = Assert.Throws<NotSupportedException>(() => ConnectionProviderFactory.CreateConnectionProvider(dbms, "x"));
            Assert.Equal("DBMS " + dbms + " is not supported by this component provider.", e.Message);
        }

        [Fact]
        public void AbsentProviderAssemblyFailsWithCoresMessage()
        {
            // An application folder that holds RentaRel.Core but not the PostgreSQL provider.
            string folder = Path.Combine(Path.GetTempPath(), "rentarel_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Copies the core assembly and the test assembly that holds the probe, so the new
            // domain can load both but not the PostgreSQL provider.
            foreach (Type type in new[] { typeof(DbmsType), typeof(ProviderLookupTests) })
                File.Copy(type.Assembly.Location, Path.Combine(folder, Path.GetFileName(type.Assembly.Location)));
            AppDomain domain = AppDomain.CreateDomain("without providers", null, new AppDomainSetup { ApplicationBase = folder });
            try
            {
                // The probe is created inside the new domain and reached through a proxy, as it
                // derives from MarshalByRefObject.
                AbsentProviderProbe probe = (AbsentProviderProbe)domain.CreateInstanceAndUnwrap(typeof(AbsentProviderProbe).Assembly.FullName, typeof(AbsentProviderProbe).FullName);
                Assert.Equal("TypeLoadException: Can't find type \"RentaRel.Core.PostgreSql.PostgreSqlComponentProvider\" in assembly \"RentaRel.Core.PostgreSql\".",
                    probe.Connect(DbmsType.PostgreSql));
            }
            finally
            {
                // The domain is unloaded before the folder is deleted, because it holds the
                // assemblies it loaded from there.
                AppDomain.Unload(domain);
                Directory.Delete(folder, true);
            }
        }
    }

    /// <summary>Runs in an application domain of its own and tells how connecting failed.</summary>
    public sealed class AbsentProviderProbe : MarshalByRefObject
    {
        public string Connect(DbmsType dbms)
        {
            try
            {
                ConnectionProviderFactory.CreateConnectionProvider(dbms, "x");
                return "connected";
            }
            catch (Exception e)
            {
                // Any exception is turned into its type name and message, so only a string crosses
                // back to the calling domain.
                return e.GetType().Name + ": " + e.Message;
            }
        }
    }
}
