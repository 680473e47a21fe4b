/*
 * Runs AzureLogStorageManager against an Azurite emulator that all tests in the class share.
 * Entries are written, then read back by row key, by recency, by day and by level range, and
 * content rows are followed through the keys an entry holds. The static helpers for keys and level
 * filters are checked on their own, as are the guard in the factory and NLog logging of an
 * ElranexLogEventInfo. Each test that writes makes its own table, named with a fresh GUID, so rows
 * from other tests or runs never show up in its queries.
 */
using System;
using System.Linq;
using System.Text;
using BrareLin.Utils.Logging;
using Enterprise.StandIns;
using Enterprise.Tests.Support;
using NLog;
using NLog.Targets;
using Xunit;
using Logger = BrareLin.Utils.Logging.Logger;

namespace Enterprise.Tests.Utils
{
    /// <summary>
    /// IClassFixture starts one AzuriteServer for the whole class and passes it to the constructor
    /// of each test instance.
    /// </summary>
    public class LogStorageTests : IClassFixture<AzuriteServer>
    {
        private readonly AzuriteServer azurite;

        public LogStorageTests(AzuriteServer azurite)
        {
            this.azurite = azurite;
        }

        /// <summary>
        /// Builds the keys the way the manager does: the partition comes from the time, the
        /// manager's time format and its prefix, and the row key from the time. An entry then lands
        /// where the manager's queries look for it.
        /// </summary>
        private static AzureLogEntity Entry(AzureLogStorageManager manager, DateTimeOffset time, LogLevel level, string message)
        {
            return new AzureLogEntity
            {
                PartitionKey = AzureLogStorageManager.CreatePartionKey(time, manager.PartionTimeFormat, manager.PartionKeyPrefix),
                RowKey = AzureLogStorageManager.CreateRowKey(time),
                LogTimestamp = time,
                Level = level.Name,
                Message = message,
            };
        }

        [Fact]
        public void LogsAreReadBackByKeyByRecencyByDayAndByLevel()
        {
            var manager = new AzureLogStorageManager(azurite.Account, "Logs" + Guid.NewGuid().ToString("N"), partionKeyPrefix: "app1_");
            // Uses the same table under a different prefix; its Fatal entry from today must never
            // appear in any result of manager, which shows that queries stay within their own
            // prefix.
            var other = new AzureLogStorageManager(azurite.Account, manager.Table.Name, partionKeyPrefix: "app2_");
            var today = DateTimeOffset.UtcNow;
            var yesterday = today.AddDays(-1);
            // Two minutes ago, one minute ago and a day back give distinct row keys and a known
            // newest-first order; the last entry falls in the previous day's partition.
            var info = Entry(manager, today.AddMinutes(-2), LogLevel.Info, "info today");
            var error = Entry(manager, today.AddMinutes(-1), LogLevel.Error, "error today");
            var old = Entry(manager, yesterday, LogLevel.Warn, "warn yesterday");
            // The large body is kept in a row of its own; info stores that row's partition and row
            // keys as its link to it.
            var content = new AzureLogEntity_Content("content", info.RowKey, "body", new StringBuilder("large body"), "text/plain");
            info.ContentPartitionKey = content.PartitionKey;
            info.ContentRowKey = content.RowKey;
            foreach (var entry in new[] { info, error, old })
                manager.InsertOrReplace(entry);
            manager.InsertOrReplace(content);
            other.InsertOrReplace(Entry(other, today, LogLevel.Fatal, "other application"));

            // GetLog finds an entry by its row key alone.
            Assert.Equal("error today", manager.GetLog(error.RowKey).Message);
            // GetRecentLogs sorts newest first across days. top: 1 keeps only the newest entry.
            // minLevel Warn keeps Error and Warn and drops Info.
            Assert.Equal(new[] { "error today", "info today", "warn yesterday" },
                manager.GetRecentLogs().Select(l => l.Message));
            Assert.Equal(new[] { "error today" }, manager.GetRecentLogs(top: 1).Select(l => l.Message));
            Assert.Equal(new[] { "error today", "warn yesterday" },
                manager.GetRecentLogs(minLevel: LogLevel.Warn).Select(l => l.Message));
            // Today, from Info up to Warn: Info passes, Error is above the maximum, and
            // yesterday's Warn is in another day's partition.
            Assert.Equal(new[] { "info today" },
                manager.GetDailyLogs(today, minLevel: LogLevel.Info, maxLevel: LogLevel.Warn).Select(l => l.Message));
            Assert.Equal(new[] { "warn yesterday" }, manager.GetDailyLogs(yesterday).Select(l => l.Message));

            // Content is reached either by following the link in an entry or by its keys directly.
            // An entry without a link, such as error, yields null.
            var stored = manager.GetLogContent(manager.GetLog(info.RowKey));
            Assert.Equal("large body", stored.Content.ToString());
            Assert.Equal("large body", manager.GetLogContent(content.PartitionKey, content.RowKey).Content.ToString());
            Assert.Null(manager.GetLogContent(manager.GetLog(error.RowKey)));
        }

        [Fact]
        public void UnknownColumnsAreKeptAsExtraFields()
        {
            var manager = new AzureLogStorageManager(azurite.Account, "Extra" + Guid.NewGuid().ToString("N"));
            var entry = Entry(manager, DateTimeOffset.UtcNow, LogLevel.Debug, "with extra");
            // A value with no matching property is stored as its own column named by its key, and
            // reading the entry back puts it into ExtraFields again.
            entry.ExtraFields = new System.Collections.Generic.Dictionary<string, Microsoft.WindowsAzure.Storage.Table.EntityProperty>
            {
                ["Tenant"] = new Microsoft.WindowsAzure.Storage.Table.EntityProperty("north"),
            };
            manager.InsertOrReplace(entry);

            Assert.Equal("north", manager.GetLog(entry.RowKey).ExtraFields["Tenant"].StringValue);
        }

        [Fact]
        public void LevelFilterCoversTheRangeFromMinimumToMaximum()
        {
            // A null maximum runs up to Fatal, with one parenthesized eq clause per level joined
            // by or. A minimum above the maximum, such as Error with Debug, gives only the clause
            // for the minimum, without parentheses. A null minimum gives an empty filter.
            Assert.Equal("(Level eq 'Warn') or (Level eq 'Error') or (Level eq 'Fatal')",
                AzureLogStorageManager.CreateLogLevelFilter(LogLevel.Warn, null));
            Assert.Equal("Level eq 'Error'", AzureLogStorageManager.CreateLogLevelFilter(LogLevel.Error, LogLevel.Debug));
            Assert.Equal("", AzureLogStorageManager.CreateLogLevelFilter(null, LogLevel.Debug));
        }

        [Fact]
        public void RowAndPartitionKeysRoundTripAndSortNewestFirst()
        {
            // A fixed UTC time, so the parsed key can be compared with it exactly.
            var time = new DateTimeOffset(2024, 5, 6, 7, 8, 9, TimeSpan.Zero);
            string first = AzureLogStorageManager.CreateRowKey(time);
            string second = AzureLogStorageManager.CreateRowKey(time);
            string later = AzureLogStorageManager.CreateRowKey(time.AddSeconds(1));

            // Two keys from the same instant still differ, and the later key sorts first, so
            // ordinal order is newest first. A key one second later sorts before both.
            Assert.True(string.CompareOrdinal(second, first) < 0);
            Assert.True(string.CompareOrdinal(later, second) < 0);
            // A row key parses back to its exact time; text that is not a key yields null.
            Assert.Equal(time, AzureLogStorageManager.RowkeyToDateTime(first));
            Assert.Null(AzureLogStorageManager.RowkeyToDateTime("not_a_key_at_all"));

            string partition = AzureLogStorageManager.CreatePartionKey(time);
            // A partition key keeps only the day, so it parses back to midnight of the same day.
            // ExtractPartitionkey rebuilds the partition from a row key and puts the prefix in
            // front; text that is not a key gives an empty string.
            Assert.Equal(new DateTimeOffset(2024, 5, 6, 0, 0, 0, TimeSpan.Zero), AzureLogStorageManager.PartitionkeyToDateTime(partition));
            Assert.Equal("p_" + partition, AzureLogStorageManager.ExtractPartitionkey(first, partionKeyPrefix: "p_"));
            Assert.Equal("", AzureLogStorageManager.ExtractPartitionkey("garbage"));
        }

        [Fact]
        public void ManagerIsOnlyCreatedWithTableAccountAndCredentials()
        {
            // With the credential or the table name missing, the factory returns null instead of
            // throwing.
            Assert.Null(AzureLogStorageManager.CreateLogStorageManager("Logs", "account", null));
            Assert.Null(AzureLogStorageManager.CreateLogStorageManager(null, "account", "a2V5"));
        }

        [Fact]
        public void EventInfoIsLoggedUnderTheLibraryLoggerName()
        {
            // The item "none" is never set on the event, so the last field renders empty and the
            // line ends with a bare separator.
            var target = new MemoryTarget("memory") { Layout = "${logger}|${level}|${message}|${event-properties:item=none}" };
            var config = new NLog.Config.LoggingConfiguration();
            config.AddRuleForAllLevels(target);
            // Replacing LogManager.Configuration changes the targets of every NLog logger in the
            // process, including the library's own NLogger.
            LogManager.Configuration = config;

            var logEvent = new ElranexLogEventInfo(LogLevel.Warn, "disk almost full") { SessionId = "s1", Content = new StringBuilder("x") };
            Logger.NLogger.Log(logEvent);
            LogManager.Flush();

            // Single requires that exactly one event was written; it carries the library logger's
            // name and the plain message, and neither SessionId nor Content appears in it.
            Assert.Equal(Logger.NLogger.Name + "|Warn|disk almost full|", target.Logs.Single());
            // PartitionKey stays null when it is not set.
            Assert.Null(new ElranexLogEventInfo(LogLevel.Info, "m").PartitionKey);
        }
    }
}
