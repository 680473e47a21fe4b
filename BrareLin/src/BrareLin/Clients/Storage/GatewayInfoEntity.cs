/*
 * Defines one stored gateway record per installation, which GatewayStorageManager keys by
 * organization partition and installation row key.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;
using BrareLin.Clients.Organization;

namespace BrareLin.Clients.Storage
{
    public class GatewayInfoEntity : TableEntity
    {
        public string InstallationName { get; set; }

        public string MachineName { get; set; }

        public DateTimeOffset? LatestActivityTime { get; set; }

        public DateTimeOffset? InitialActivityTime { get; set; }

        public Guid OrganizationId { get; set; }
    }
}
