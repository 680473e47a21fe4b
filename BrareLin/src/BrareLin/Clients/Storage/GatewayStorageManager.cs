/*
 * Reads, lists, deletes and upserts gateway records in the GatewayInfo table, with every key
 * derived from the organization id fixed at construction. Each operation builds its partition key
 * from that id, so one manager only touches its own organization's rows. Both upsert overloads
 * read the existing row first so that the recorded first activity time survives later updates. The
 * table access itself comes from TableStorageManager.
 */
using BrareLin.Clients.Organization;
using BrareLin.Utils.Storage;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrareLin.Clients.Storage
{
    public class GatewayStorageManager : TableStorageManager
    {
        public const string TABLE_NAME = "GatewayInfo";

        public Guid OrganizationId { get; private set; }

        public GatewayStorageManager(Guid organizationId, CloudStorageAccount storageAccount)
            : base(storageAccount, TABLE_NAME)
        {
            // The id becomes the partition key for every operation, so an empty Guid is rejected
            // before any key can be built from it.
            if (organizationId == Guid.Empty)
                throw new ArgumentNullException("organizationId", "organizationId is required");

            OrganizationId = organizationId;
        }

        /// <summary>
        /// The trailing true makes the account use HTTPS endpoints.
        /// </summary>
        public GatewayStorageManager(Guid organizationId, string storageAccountName, string storageAccountKey)
            : this(organizationId, new CloudStorageAccount(new Microsoft.WindowsAzure.Storage.Auth.StorageCredentials(storageAccountName, storageAccountKey), true))
        {
        }

        public GatewayInfoEntity GetGatewayInfo(string installationName)
        {
            if (string.IsNullOrEmpty(installationName))
                throw new ArgumentNullException("installationName", "installationName is required");

            GatewayInfoEntity result = null;
            string partitionKey = CreatePartitionKey();
            string rowKey = CreateRowKey(installationName);
            if (!string.IsNullOrEmpty(partitionKey))
            {
                // FirstOrDefault turns a missing row into a null result rather than an exception.
                result = ExecuteTableQuery<GatewayInfoEntity>(GetEntity_Query<GatewayInfoEntity>(partitionKey, rowKey)).FirstOrDefault();
            }

            return result;
        }

        public IEnumerable<GatewayInfoEntity> GetGatewayInfos(string filter = null)
        {
            // Scoped to this organization's partition; the filter narrows it further.
            return ExecuteTableQuery<GatewayInfoEntity>(GetPartitionEntities_Query<GatewayInfoEntity>(CreatePartitionKey(), null, filter));
        }

        public IEnumerable<GatewayInfoEntity> GetGatewayInfos_Segmented(string filter = null)
        {
            // Same partition scope and filter as GetGatewayInfos, but run through the base class's
            // segmented query.
            return ExecuteQuerySegmented<GatewayInfoEntity>(GetPartitionEntities_Query<GatewayInfoEntity>(CreatePartitionKey(), null, filter));
        }

        public void RemoveGatewayInfo(string installationName)
        {
            if (string.IsNullOrEmpty(installationName))
                throw new ArgumentNullException("installationName", "installationName is required");

            var partitionKey = CreatePartitionKey();
            var rowKey = CreateRowKey(installationName);
            Delete<GatewayInfoEntity>(partitionKey, rowKey);
        }

        public void UpdateGatewayInfo(GatewayInfo gatewayInfo)
        {
            if (string.IsNullOrEmpty(gatewayInfo?.InstallationName))
                throw new ArgumentNullException("gatewayInfo.InstallationName", "installationName is required");

            // This read comes before the write so that an earlier InitialActivityTime can be
            // carried over.
            var existingEntity = GetGatewayInfo(gatewayInfo.InstallationName);

            var partitionKey = CreatePartitionKey();
            var rowKey = CreateRowKey(gatewayInfo.InstallationName);
            var entity = new GatewayInfoEntity
            {
                PartitionKey = partitionKey,
                RowKey = rowKey,

                OrganizationId = this.OrganizationId,
                InstallationName = gatewayInfo.InstallationName,
                MachineName = gatewayInfo.MachineName,
                InitialActivityTime = existingEntity?.InitialActivityTime ?? gatewayInfo.InitialActivityTime,
                LatestActivityTime = gatewayInfo.LatestActivityTime,
            };

            InsertOrReplace(entity);
        }

        public void UpdateGatewayInfo(GatewayInfoEntity entity)
        {
            if (string.IsNullOrEmpty(entity?.InstallationName))
                throw new ArgumentNullException("gatewayInfo.InstallationName", "installationName is required");

            var existingEntity = GetGatewayInfo(entity.InstallationName);

            if (existingEntity != null)
            {
                // This changes the caller's own entity object, not a copy.
                entity.InitialActivityTime = existingEntity.InitialActivityTime ?? entity.InitialActivityTime;
            }

            // Any keys the caller set are overwritten, so the stored row always lands under this
            // manager's organization.
            entity.PartitionKey = CreatePartitionKey();
            entity.RowKey = CreateRowKey(entity.InstallationName);

            InsertOrReplace(entity);
        }

        public string CreatePartitionKey()
        {
            // Lowercasing keeps the key text the same for every call, so reads find the rows that
            // writes created.
            return this.OrganizationId.ToString().ToLower();
        }

        public string CreateRowKey(string installationName)
        {
            // With partition key "p" and installation "gw1", the row key is "p__gw1". Installation
            // names must be unique within an organization, because a repeated name maps to the
            // same row.
            return CreatePartitionKey() + "__" + installationName;
        }
    }
}
