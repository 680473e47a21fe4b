/*
 * Exercises gateway table storage against the shared Azurite server. Each manager is bound to one
 * random organization id and writes gateway records keyed by installation name. The records are
 * read back singly, as a list or through a filter string, and then removed. A second manager with
 * another id shows that records are kept per organization. The second test expects
 * ArgumentNullException for an empty organization id, an empty installation name or null input.
 */
using System;
using System.Linq;
using BrareLin.Clients.Organization;
using BrareLin.Clients.Storage;
using Enterprise.StandIns;
using Enterprise.Tests.Support;
using Xunit;

namespace Enterprise.Tests.BrareLin
{
    /// <summary>
    /// IClassFixture shares one Azurite server across both tests, and each test uses a fresh
    /// organization id, so their rows do not overlap.
    /// </summary>
    public class GatewayStorageTests : IClassFixture<AzuriteServer>
    {
        private readonly AzuriteServer azurite;

        public GatewayStorageTests(AzuriteServer azurite)
        {
            this.azurite = azurite;
        }

        [Fact]
        public void GatewayInfosAreKeptPerOrganizationWithTheirFirstActivity()
        {
            var manager = new GatewayStorageManager(Guid.NewGuid(), azurite.Account);
            var first = new DateTimeOffset(2024, 1, 1, 8, 0, 0, TimeSpan.Zero);
            var later = first.AddDays(3);

            // Primary is written twice. The test expects the second write to replace the machine
            // name and latest time while InitialActivityTime keeps the first value, so Primary
            // reads back GW2, first, first plus three days.
            manager.UpdateGatewayInfo(new GatewayInfo { InstallationName = "Primary", MachineName = "GW1", InitialActivityTime = first, LatestActivityTime = first });
            manager.UpdateGatewayInfo(new GatewayInfo { InstallationName = "Primary", MachineName = "GW2", InitialActivityTime = later, LatestActivityTime = later });
            // The entity overload writes Backup as its own row of the same organization.
            manager.UpdateGatewayInfo(new GatewayInfoEntity { InstallationName = "Backup", MachineName = "GW3", InitialActivityTime = later });
            // This record belongs to another organization, so the list below holds only Backup and
            // Primary.
            new GatewayStorageManager(Guid.NewGuid(), azurite.Account).UpdateGatewayInfo(new GatewayInfo { InstallationName = "Other", MachineName = "GW3" });

            var primary = manager.GetGatewayInfo("Primary");
            Assert.Equal(("GW2", first, later, manager.OrganizationId), (primary.MachineName, primary.InitialActivityTime, primary.LatestActivityTime, primary.OrganizationId));
            // The row key is expected to be the partition key joined to the installation name by a
            // double underscore.
            Assert.Equal(manager.CreatePartitionKey() + "__Primary", primary.RowKey);
            Assert.Equal(new[] { "Backup", "Primary" }, manager.GetGatewayInfos().Select(g => g.InstallationName).OrderBy(n => n));
            // The filter is a table query string; it matches only GW3 of this organization, not
            // the record of the other organization with the same machine name.
            Assert.Equal(new[] { "GW3" }, manager.GetGatewayInfos_Segmented("MachineName eq 'GW3'").Select(g => g.MachineName));

            manager.RemoveGatewayInfo("Backup");
            Assert.Null(manager.GetGatewayInfo("Backup"));
            Assert.Single(manager.GetGatewayInfos());
        }

        [Fact]
        public void EmptyOrganizationOrInstallationNameIsRefused()
        {
            Assert.Throws<ArgumentNullException>(() => new GatewayStorageManager(Guid.Empty, azurite.Account));
            var manager = new GatewayStorageManager(Guid.NewGuid(), azurite.Account);
            // An empty string counts as no installation name, just like null.
            Assert.Throws<ArgumentNullException>(() => manager.GetGatewayInfo(""));
            Assert.Throws<ArgumentNullException>(() => manager.UpdateGatewayInfo(new GatewayInfo()));
            Assert.Throws<ArgumentNullException>(() => manager.UpdateGatewayInfo((GatewayInfoEntity)null));
            Assert.Throws<ArgumentNullException>(() => manager.RemoveGatewayInfo(null));
        }
    }
}
