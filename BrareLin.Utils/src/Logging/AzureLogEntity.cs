/*
 * Defines two Azure table entities for log data: a log row whose known columns map to its
 * properties, and a content row whose text body is stored compressed. AzureLogEntity_Content turns
 * its StringBuilder Content into a base64 string of compressed UTF-8 bytes on write, and reverses
 * those steps on read, so the body fits in one string column. AzureLogEntity keeps every stored
 * column that has no matching property in ExtraFields when read, and writes those columns back on
 * save.
 */
namespace BrareLin.Utils.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using Microsoft.WindowsAzure.Storage;
    using Microsoft.WindowsAzure.Storage.Table;

    public class AzureLogEntity_Content : TableEntity
    {
        public string Name { get; set; }
        public StringBuilder Content { get; set; }
        public string ContentType { get; set; }

        private readonly object _syncRoot = new object();

        public AzureLogEntity_Content()
        {

        }
        public AzureLogEntity_Content(string partitionKey, string rowId, string name, StringBuilder content, string contentType = "")
        {
            lock (_syncRoot)
            {
                this.PartitionKey = partitionKey;
                this.RowKey = rowId;
                Name = name;
                Content = content;
                ContentType = contentType;
            }
        }

        /// <summary>
        /// The base call produces the reflected columns. A Content entry is added if it is absent
        /// and then overwritten with the encoded text, so the stored column is a string. Null or
        /// empty content is written as a null string value.
        /// </summary>
        public override IDictionary<string, EntityProperty> WriteEntity(OperationContext operationContext)
        {
            var result = base.WriteEntity(operationContext);

            if (!result.ContainsKey("Content"))
            {
                result.Add("Content", new EntityProperty(""));
            }
            result["Content"].StringValue = CompressContent(this.Content);
            return result;
        }

        /// <summary>
        /// Content is decoded first and then removed from the dictionary, so the base mapping never
        /// sees it. This removes the entry from the caller's dictionary too. When the column is
        /// absent, Content keeps its current value.
        /// </summary>
        public override void ReadEntity(IDictionary<string, EntityProperty> properties, OperationContext operationContext)
        {
            if (properties.ContainsKey("Content"))
            {
                this.Content = DecompressContent(properties["Content"].StringValue);
                properties.Remove("Content");
            }
            base.ReadEntity(properties, operationContext);

        }

        /// <summary>
        /// Returns null for null or empty input. Otherwise it returns base64 of the compressed
        /// UTF-8 bytes, and DecompressContent undoes the three steps in reverse order.
        /// </summary>
        public static string CompressContent(StringBuilder content)
        {
            string compressedContent = null;
            if (content?.Length > 0)
            {
                compressedContent = Convert.ToBase64String(CompressionUtil.Compress(Encoding.UTF8.GetBytes(content.ToString())));
            }
            return compressedContent;
        }

        /// <summary>
        /// Always returns a new builder, which is empty when the input is null or empty. This way a
        /// present Content column never yields a null Content.
        /// </summary>
        public static StringBuilder DecompressContent(string base64Content)
        {
            var result = new StringBuilder();

            if (!string.IsNullOrEmpty(base64Content))
            {
                var decompressedArray = CompressionUtil.Decompress(Convert.FromBase64String(base64Content));
                result.Append(Encoding.UTF8.GetString(decompressedArray));
            }

            return result;
        }

    }

    public class AzureLogEntity : TableEntity
    {
        /// <summary>
        /// Built once from all public properties, including those inherited from TableEntity and
        /// ExtraFields itself. ReadEntity uses these names to tell known columns from extra ones.
        /// </summary>
        private static Dictionary<string, PropertyInfo> ThisProperties = typeof(AzureLogEntity)
            .GetProperties()
            .ToDictionary(p => p.Name);

        public string SessionId { get; set; }
        public string IPAddress { get; set; }
        public string ThreadId { get; set; }
        public string ApplicationName { get; set; }
        public string ApplicationModule { get; set; }
        public string ActivityId { get; set; }
        public string CorrelationId { get; set; }
        public string CorrelationApplication { get; set; }
        public DateTimeOffset LogTimestamp { get; set; }
        public string Level { get; set; }
        public string MachineName { get; set; }
        public string ActionType { get; set; }
        public string Action { get; set; }
        public string Message { get; set; }
        public string Exception { get; set; }
        public string InnerException { get; set; }
        public string ExceptionData { get; set; }
        public string StackTrace { get; set; }
        public string OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string UserType { get; set; }
        public string Certificate { get; set; }
        public string Environtment { get; set; }
        public string PartyType { get; set; }
        public string PartnerName { get; set; }
        public string PartnerId { get; set; }

        public IDictionary<string, EntityProperty> ExtraFields { get; set; }

        public string ContentPartitionKey { get; set; }
        public string ContentRowKey { get; set; }

        public string CallerClassName { get; set; }
        public string CallerMemberName { get; set; }
        public string CallerFilePath { get; set; }
        public int CallerLineNumber { get; set; }

        public string LoggerName { get; set; }

        public string DetailedMessage { get; set; }

        public string DeviceId { get; set; }

        public string Headers { get; set; }

        private readonly object _syncRoot = new object();

        public AzureLogEntity()
        {
        }

        /// <summary>
        /// ExtraFields is replaced on every read. For example, stored columns Level and Region put
        /// Level into its property and only Region into ExtraFields.
        /// </summary>
        public override void ReadEntity(IDictionary<string, EntityProperty> properties, OperationContext operationContext)
        {
            base.ReadEntity(properties, operationContext);

            // Date is saved in UTC so reading should be done in local timezone
            this.LogTimestamp = this.LogTimestamp.ToLocalTime();

            ExtraFields = new Dictionary<string, EntityProperty>();
            foreach (var p in properties.Where(p => !ThisProperties.ContainsKey(p.Key)))
            {
                this.ExtraFields.Add(p);
            }
        }

        /// <summary>
        /// Each extra field is added to the reflected columns. An extra field that shares a
        /// property's name replaces that property's value in the output, so ExtraFields wins over
        /// the typed property.
        /// </summary>
        public override IDictionary<string, EntityProperty> WriteEntity(OperationContext operationContext)
        {
            var result = base.WriteEntity(operationContext);

            if (ExtraFields?.Count > 0)
            {
                foreach (var p in this.ExtraFields)
                {
                    if (!result.ContainsKey(p.Key))
                    {
                        result.Add(p.Key, p.Value);
                    }
                    else
                    {
                        result[p.Key] = p.Value;
                    }
                }
            }

            return result;
        }

    }
}
