namespace BrareLin.Utils.Storage
{
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.WindowsAzure.Storage;
    using Microsoft.WindowsAzure.Storage.Table;

    /// <summary>
    /// Base of the table storage managers: one table of the account, created when missing, and
    /// the queries and writes the managers build on.
    /// </summary>
    public class TableStorageManager
    {
        public CloudTable Table { get; private set; }

        public TableStorageManager(CloudStorageAccount storageAccount, string tableName)
        {
            Table = storageAccount.CreateCloudTableClient().GetTableReference(tableName);
            Table.CreateIfNotExists();
        }

        public IEnumerable<T> ExecuteTableQuery<T>(TableQuery<T> query) where T : ITableEntity, new()
        {
            return Table.ExecuteQuery(query);
        }

        /// <summary>
        /// Reads the query segment by segment until the continuation token runs out.
        /// </summary>
        public IEnumerable<T> ExecuteQuerySegmented<T>(TableQuery<T> query) where T : ITableEntity, new()
        {
            var result = new List<T>();
            TableContinuationToken token = null;
            do
            {
                var segment = Table.ExecuteQuerySegmented(query, token);
                result.AddRange(segment.Results);
                token = segment.ContinuationToken;
            }
            while (token != null && (query.TakeCount == null || result.Count < query.TakeCount));
            return result;
        }

        public TableQuery<T> GetEntity_Query<T>(string partitionKey, string rowKey) where T : ITableEntity, new()
        {
            return new TableQuery<T>().Where(CombineFilters(
                TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, partitionKey),
                TableOperators.And,
                TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, rowKey)));
        }

        /// <summary>
        /// Entities of every partition; top null means no limit, filter null or empty means no filter.
        /// </summary>
        public TableQuery<T> GetEntities_Query<T>(int? top = null, string filter = null) where T : ITableEntity, new()
        {
            var query = new TableQuery<T>().Take(top);
            return string.IsNullOrEmpty(filter) ? query : query.Where(filter);
        }

        public TableQuery<T> GetPartitionEntities_Query<T>(string partitionKey, int? top = null, string filter = null) where T : ITableEntity, new()
        {
            string partitionFilter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, partitionKey);
            return GetEntities_Query<T>(top, string.IsNullOrEmpty(filter)
                ? partitionFilter
                : CombineFilters(partitionFilter, TableOperators.And, filter));
        }

        public void Delete<T>(string partitionKey, string rowKey) where T : ITableEntity, new()
        {
            var entity = ExecuteTableQuery(GetEntity_Query<T>(partitionKey, rowKey)).FirstOrDefault();
            if (entity != null)
            {
                Table.Execute(TableOperation.Delete(entity));
            }
        }

        public void InsertOrReplace<T>(T entity) where T : ITableEntity
        {
            Table.Execute(TableOperation.InsertOrReplace(entity));
        }

        /// <summary>
        /// Joins two filters, each wrapped in parentheses.
        /// </summary>
        public static string CombineFilters(string filterA, string tableOperator, string filterB)
        {
            return TableQuery.CombineFilters(filterA, tableOperator, filterB);
        }

        /// <summary>
        /// Matches values that start with the prefix: at least the prefix, and below the prefix
        /// whose last character is raised by one.
        /// </summary>
        public static string CreateStartsWithFilter(string propertyName, string prefix)
        {
            string upperBound = prefix.Substring(0, prefix.Length - 1) + (char)(prefix[prefix.Length - 1] + 1);
            return CombineFilters(
                TableQuery.GenerateFilterCondition(propertyName, QueryComparisons.GreaterThanOrEqual, prefix),
                TableOperators.And,
                TableQuery.GenerateFilterCondition(propertyName, QueryComparisons.LessThan, upperBound));
        }
    }
}
