/*
 * Reads NLog log entries from an Azure table whose keys hold time in reverse, so newer entries
 * sort first. Partition keys hold the reversed ticks of a UTC day and row keys the reversed ticks
 * of the event plus a counter. The static helpers build and parse these keys and an OData level
 * filter. The instance queries join that filter with an optional partition-key prefix and pass it
 * to query builders on the base class. A log row can point at a separate content row through its
 * content keys, which GetLogContent follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.RetryPolicies;
using NLog;
using LogLevel = NLog.LogLevel;
using BrareLin.Utils.Storage;
using Microsoft.WindowsAzure.Storage.Table;

namespace BrareLin.Utils.Logging
{
    public class AzureLogStorageManager :  TableStorageManager
    {
        /// <summary>
        /// Format that cuts a timestamp down before it becomes a partition key; the default
        /// "yyyyMMdd" gives one partition per UTC day.
        /// </summary>
        public string PartionTimeFormat { get; set; }
        /// <summary>
        /// Put verbatim in front of every partition key built here, and used as a starts-with
        /// filter when listing logs.
        /// </summary>
        public string PartionKeyPrefix { get; set; }

        public AzureLogStorageManager(CloudStorageAccount storageAccount, string tableName, 
            string partionTimeFormat = "yyyyMMdd",
            string partionKeyPrefix = null) :
            base(storageAccount, tableName)
        {
            PartionTimeFormat = partionTimeFormat;
            PartionKeyPrefix = partionKeyPrefix;
        }
        /// <summary>
        /// Works out the partition from the time encoded in the row key, so callers need only the
        /// row key; returns null when nothing matches.
        /// </summary>
        public AzureLogEntity GetLog(string rowKey)
        {
            if (string.IsNullOrEmpty(rowKey))
            {
                throw new ArgumentNullException("rowKey", "RowKey is required");
            }
            AzureLogEntity log = null;
            // A row key that can't be parsed yields just the prefix, or an empty string without
            // one; only the empty case skips the query.
            string partitionKey = ExtractPartitionkey(rowKey, PartionTimeFormat, PartionKeyPrefix);
            if (!string.IsNullOrEmpty(partitionKey))
            {
                var logs = ExecuteTableQuery(GetEntity_Query<AzureLogEntity>(partitionKey, rowKey));
                log = logs.FirstOrDefault();
            }
            return log;
        }
        /// <summary>
        /// The level filter is added only when minLevel is set, so maxLevel alone has no effect.
        /// The prefix condition is ANDed in front, so with a prefix and minLevel Error the query is
        /// the starts-with test AND the Error/Fatal chain.
        /// </summary>
        public IEnumerable<AzureLogEntity> GetRecentLogs(int top = 50, string filter = null, LogLevel minLevel = null, LogLevel maxLevel = null)
        {
            if (minLevel != null)
            {
                if (string.IsNullOrEmpty(filter))
                {
                    filter = CreateLogLevelFilter(minLevel, maxLevel);
                }
                else
                {
                    filter = CombineFilters(filter, TableOperators.And, CreateLogLevelFilter(minLevel, maxLevel));
                }
            }

            if (!string.IsNullOrEmpty(PartionKeyPrefix))
            {
                string prefixFilter = CreateStartsWithFilter("PartitionKey", PartionKeyPrefix);
                if (string.IsNullOrEmpty(filter))
                {
                    filter = prefixFilter;
                }
                else
                {
                    filter = CombineFilters(prefixFilter, TableOperators.And, filter);
                }
            }

            return ExecuteTableQuery<AzureLogEntity>(GetEntities_Query<AzureLogEntity>(top, filter));
        }
        /// <summary>
        /// Limits the query to the single partition for the day of date, built with the same format
        /// and prefix as written keys. It then adds the same level and prefix conditions as
        /// GetRecentLogs.
        /// </summary>
        public IEnumerable<AzureLogEntity> GetDailyLogs(DateTimeOffset date , int? top = null, string filter = null, LogLevel minLevel = null, LogLevel maxLevel = null)
        {
            string partitionKey = CreatePartionKey(date, PartionTimeFormat, PartionKeyPrefix);

            if (minLevel != null)
            {
                if (string.IsNullOrEmpty(filter))
                {
                    filter = CreateLogLevelFilter(minLevel, maxLevel);
                }
                else
                {
                    filter = CombineFilters(filter, TableOperators.And, CreateLogLevelFilter(minLevel, maxLevel));
                }
            }

            if (!string.IsNullOrEmpty(PartionKeyPrefix))
            {
                string prefixFilter = CreateStartsWithFilter("PartitionKey", PartionKeyPrefix);
                if (string.IsNullOrEmpty(filter))
                {
                    filter = prefixFilter;
                }
                else
                {
                    filter = CombineFilters(prefixFilter, TableOperators.And, filter);
                }
            }

            return ExecuteTableQuery<AzureLogEntity>(GetPartitionEntities_Query<AzureLogEntity>(partitionKey, top, filter));
        }
        /// <summary>
        /// A null log, or either content key missing, returns null without querying.
        /// </summary>
        public AzureLogEntity_Content GetLogContent(AzureLogEntity log) 
        {
            AzureLogEntity_Content content = null;

            if (!string.IsNullOrEmpty(log?.ContentPartitionKey))
            {
                if (!string.IsNullOrEmpty(log?.ContentRowKey))
                {
                    var contents = ExecuteTableQuery(GetEntity_Query<AzureLogEntity_Content>(
                        log.ContentPartitionKey, log.ContentRowKey));
                    content = contents.FirstOrDefault();
                }
            }
            return content;
        }
        public AzureLogEntity_Content GetLogContent(string partitionKey, string rowKey)
        {
            AzureLogEntity_Content content = null;
            if (!string.IsNullOrEmpty(partitionKey) && !string.IsNullOrEmpty(rowKey))
            {
                var contents = ExecuteTableQuery(GetEntity_Query<AzureLogEntity_Content>(partitionKey, rowKey));
                content = contents.FirstOrDefault();
            }
            return content;
        }

        #region Static methods

        /// <summary>
        /// Returns null unless a table name, an account name and either an account key or a SAS
        /// token are given. When both are given, the SAS token wins. Both accounts use HTTPS, and
        /// an empty time format falls back to "yyyyMMdd".
        /// </summary>
        public static AzureLogStorageManager CreateLogStorageManager(string tableName, string storageAccountName, string storageAccountKey, 
            string storageAccountSASToken = null, 
            string partionTimeFormat = "yyyyMMdd",
            string partionKeyPrefix = null)
        {
            AzureLogStorageManager storageManager = null;
            if (!string.IsNullOrEmpty(tableName) &&
                !string.IsNullOrEmpty(storageAccountName) &&
                (!string.IsNullOrEmpty(storageAccountKey) || !string.IsNullOrEmpty(storageAccountSASToken)))
            {
                CloudStorageAccount storageAccount ;
                if (string.IsNullOrEmpty(storageAccountSASToken))
                {
                    storageAccount = new CloudStorageAccount(
                        new StorageCredentials(storageAccountName, storageAccountKey), true);
                }
                else
                {
                    storageAccount = new CloudStorageAccount(
                        new StorageCredentials(storageAccountSASToken), storageAccountName, null, true);
                }
                storageManager = new AzureLogStorageManager(storageAccount, tableName, 
                    !string.IsNullOrEmpty(partionTimeFormat) ? partionTimeFormat : "yyyyMMdd",
                    partionKeyPrefix);
            }
            return storageManager;
        }
        /// <summary>
        /// Builds an OR chain of equality tests on the Level column for each NLog level from
        /// minLevel up to maxLevel, with Fatal when maxLevel is null. Warn with null gives (Level
        /// eq 'Warn') or (Level eq 'Error') or (Level eq 'Fatal'). If maxLevel is not above
        /// minLevel, only minLevel is matched, and a null minLevel gives an empty string.
        /// </summary>
        public static string CreateLogLevelFilter(LogLevel minLevel, LogLevel maxLevel)
        {
            StringBuilder filterBuilder = new StringBuilder();
            if (minLevel != null)
            {
                if (maxLevel == null)
                {
                    maxLevel = LogLevel.Fatal;
                }
                if (maxLevel.Ordinal > minLevel.Ordinal)
                {
                    filterBuilder.Append("(");
                    filterBuilder.Append(TableQuery.GenerateFilterCondition("Level", QueryComparisons.Equal, minLevel.Name));
                    filterBuilder.Append(")");
                }
                else
                {
                    filterBuilder.Append(TableQuery.GenerateFilterCondition("Level", QueryComparisons.Equal, minLevel.Name));
                }
                for (int ordinal = minLevel.Ordinal + 1; ordinal <= maxLevel.Ordinal; ordinal++)
                {
                    filterBuilder.Append(" or (");
                    filterBuilder.Append(TableQuery.GenerateFilterCondition("Level", QueryComparisons.Equal, LogLevel.FromOrdinal(ordinal).Name));
                    filterBuilder.Append(")");
                }                
            }
            return filterBuilder.ToString();
        }


        /// <summary>
        /// Shared under the lock by every caller: the reversed ticks of the last row key issued and
        /// the suffix handed out for it.
        /// </summary>
        private static object rowIdSyncObject = new object();
        private static long currentIdTime = 0;
        private static long currentIdTimeIndexer = 100;

        /// <summary>
        /// Subtracting from DateTime.MaxValue ticks makes later times smaller, and padding to 19
        /// digits keeps string order equal to numeric order, so the newest rows sort first. Calls
        /// in a row for the same tick get suffixes 100, 099, 098 and so on, which still sorts
        /// newest first. A different tick resets the suffix to 100.
        /// </summary>
        public static string CreateRowKey(DateTimeOffset dateTimeOffset)
        {
            lock (rowIdSyncObject)
            {
                long currentTicks = DateTime.MaxValue.Ticks - dateTimeOffset.UtcTicks;
                if (currentIdTime == currentTicks)
                {
                    currentIdTimeIndexer--;
                }
                else
                {
                    currentIdTimeIndexer = 100;
                }
                currentIdTime = currentTicks;
                return $"{currentTicks:d19}_{currentIdTimeIndexer:d3}";
            }
        }
        /// <summary>
        /// The format round trip drops whatever the format leaves out, such as the time of day for
        /// "yyyyMMdd". The result is the prefix followed by the 19-digit reversed ticks of that
        /// date.
        /// </summary>
        public static string CreatePartionKey(DateTimeOffset dateTimeOffset, string timeFormat = "yyyyMMdd", string partionKeyPrefix = null)
        {
            DateTime utcDateTime = dateTimeOffset.UtcDateTime;
            utcDateTime = DateTime.ParseExact(utcDateTime.ToString(timeFormat), timeFormat, null);
            // ParseExact returns a value of unspecified kind, which ToLocalTime treats as UTC;
            // UtcDateTime on the next line turns it back, so the day is taken in UTC.
            DateTimeOffset dateUtilized = utcDateTime.ToLocalTime();
            long partitionTick = DateTime.MaxValue.Ticks - dateUtilized.UtcDateTime.Date.Ticks;
            return $"{partionKeyPrefix}{partitionTick:d19}";
        }

        /// <summary>
        /// Rebuilds the partition key from the row key's time, adding the prefix here rather than
        /// inside CreatePartionKey.
        /// </summary>
        public static string ExtractPartitionkey(string rowKey, string timeFormat = "yyyyMMdd", string partionKeyPrefix = null)
        {
            string partitionKey = null;
            DateTimeOffset? rowTime = RowkeyToDateTime(rowKey);
            if (rowTime != null)
            {
                partitionKey = CreatePartionKey(rowTime.Value, timeFormat);
            }
            return $"{partionKeyPrefix}{partitionKey}";
        }

        /// <summary>
        /// Expects exactly two underscore-separated parts with a numeric first part, as
        /// CreateRowKey writes them, and otherwise returns null. rowKey must not be null. The
        /// suffix is ignored, and the time comes back as local time.
        /// </summary>
        public static DateTimeOffset? RowkeyToDateTime(string rowKey)
        {
            DateTimeOffset? date = null;
            string[] parsedRowKey = rowKey.Split('_');
            long currentTicks;
            if (parsedRowKey != null && parsedRowKey.Length == 2 && long.TryParse(parsedRowKey[0], out currentTicks))
            {
                long utcTicks = DateTime.MaxValue.Ticks - currentTicks;
                date = (new DateTime(utcTicks, DateTimeKind.Utc)).ToLocalTime();
            }
            return date;
        }

        /// <summary>
        /// Reverses the subtraction used for partition keys. The whole string must parse as a
        /// number, so the key must be passed without its prefix.
        /// </summary>
        public static DateTimeOffset PartitionkeyToDateTime(string partitionKey, string timeFormat = "yyyyMMdd", string partionKeyPrefix = null)
        {
            long partitionTick = Convert.ToInt64(partitionKey);
            DateTime date = DateTime.MaxValue;
            date = new DateTime(date.Ticks - partitionTick, DateTimeKind.Utc);
            return date.ToLocalTime();
        }
        #endregion

    }
}
