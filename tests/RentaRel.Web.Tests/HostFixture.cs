using RentaRel.Tests;

namespace RentaRel.Web.Tests
{
    /// <summary>
    /// Test data: WebHost serving 010's example site (010_RentaRelWeb/example, whose bin folder the example's build
    /// fills).
    /// </summary>
    public sealed class HostFixture : WebHostProcess
    {
        public HostFixture()
            : base(FindSite("010_RentaRelWeb/example"), "Default.aspx")
        {
        }
    }
}
