/*
 * Extends NLog's LogEventInfo with settable context fields: user, organization, partner,
 * application, request, correlation and optional content. One event object then carries everything
 * a log row needs. The fields are plain properties, and nothing here fills them.
 */
using System;
using System.Text;
using NLog;

namespace BrareLin.Utils.Logging
{
    public class ElranexLogEventInfo : LogEventInfo
    {
        public string SessionId { get; set; }
        public string IPAddress { get; set; }
        public string ThreadId { get; set; }
        public string ApplicationName { get; set; }
        public string ApplicationModule { get; set; }
        public string ActivityId { get; set; }
        public string CorrelationId { get; set; }
        public string CorrelationApplication { get; set; }
        /// <summary>
        /// Separate from the inherited TimeStamp and typed as DateTimeOffset, so the offset is kept
        /// with the value.
        /// </summary>
        public DateTimeOffset LogTimestamp { get; set; }
        public string MachineName { get; set; }
        public string OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string UserType { get; set; }
        public string DeviceId { get; set; }
        public string Headers { get; set; }
        public string Certificate { get; set; }
        public string Environtment { get; set; }
        public string PartyType { get; set; }
        public string PartnerName { get; set; }
        public string PartnerId { get; set; }
        public string Action { get; set; }
        public string ActionType { get; set; }
        public string PartitionKey { get; set; }
        public string RowKey { get; set; }
        public StringBuilder Content { get; set; }
        public string ContentType { get; set; }
        public string ContentName { get; set; }


        /// <summary>
        /// Passes the name taken from Logger.NLogger as the event's logger name, so every instance
        /// reports that one logger.
        /// </summary>
        public ElranexLogEventInfo(LogLevel level, string message)
            : base(level, Logger.NLogger.Name ,message)
        { }
    }
}
