using Xunit;

namespace RentaRel.Web.Tests
{
    /// <summary>
    /// Test data: the test classes that drive the example site share one WebHost over it and run one after another
    /// (two hosts over one site folder would restart each other's application).
    /// </summary>
    [CollectionDefinition(Name)]
    public class ExampleSite : ICollectionFixture<HostFixture>
    {
        public const string Name = "Example site";
    }
}
