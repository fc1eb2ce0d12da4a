using System;

namespace RentaRel.Core.Tests.Entities
{
    /// <summary>
    /// Test data: the names of the entity test tables, unique to the test process (several processes may share one
    /// PostgreSQL database), as the generated Meta classes take them from a table name override.
    /// </summary>
    internal static class EntityTestNames
    {
        private static readonly string Suffix = Guid.NewGuid().ToString("N").Substring(0, 10);

        public static readonly string Team = "rr_team_" + Suffix;

        public static readonly string Member = "rr_member_" + Suffix;
    }
}
