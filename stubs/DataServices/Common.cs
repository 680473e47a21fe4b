// Stand-in for the WCF Data Services 5 client (OData V3), which is not served for .NET Framework
// here: the attributes, enums and message types the project's data models name.
using System;
using System.Collections.Generic;
using System.Net;

namespace System.Data.Services.Common
{
    public enum DataServiceProtocolVersion
    {
        V1,
        V2,
        V3
    }

    /// <summary>
    /// Names the key property of an entity type; entity types are the classes that carry it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class DataServiceKeyAttribute : Attribute
    {
        /// <summary>
        /// Takes only one key name, unlike the library's attribute, which also accepts several key
        /// names and exposes them as KeyNames.
        /// </summary>
        public DataServiceKeyAttribute(string keyName)
        {
            KeyName = keyName;
        }

        public string KeyName { get; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class EntitySetAttribute : Attribute
    {
        public EntitySetAttribute(string entitySet)
        {
            EntitySet = entitySet;
        }

        public string EntitySet { get; }
    }
}

namespace Microsoft.Data.OData
{
    /// <summary>
    /// Only header access is declared here, while the library's interface also has Headers, Url,
    /// Method and GetStream.
    /// </summary>
    public interface IODataRequestMessage
    {
        string GetHeader(string headerName);

        void SetHeader(string headerName, string headerValue);
    }

    /// <summary>
    /// Only GetHeader is declared here, while the library's interface also has Headers, StatusCode,
    /// SetHeader and GetStream.
    /// </summary>
    public interface IODataResponseMessage
    {
        string GetHeader(string headerName);
    }
}

namespace System.Data.Services.Client
{
    using Microsoft.Data.OData;

    public enum TrackingMode
    {
        None,
        AutoChangeTracking
    }

    /// <summary>
    /// A navigation collection of entities.
    /// </summary>
    public class DataServiceCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        public DataServiceCollection()
        {
        }

        /// <summary>
        /// The tracking mode is ignored, so the items are just copied in. With AutoChangeTracking,
        /// the library's collection instead has a context track the collection and its items.
        /// </summary>
        public DataServiceCollection(IEnumerable<T> items, TrackingMode trackingMode)
            : base(items ?? new T[0])
        {
        }
    }

    /// <summary>
    /// The request about to be sent, around the HttpWebRequest built for its Uri.
    /// </summary>
    public class HttpWebRequestMessage : IODataRequestMessage
    {
        public HttpWebRequestMessage(HttpWebRequest httpWebRequest)
        {
            HttpWebRequest = httpWebRequest;
        }

        public HttpWebRequest HttpWebRequest { get; }

        public string GetHeader(string headerName)
        {
            return HttpWebRequest.Headers[headerName];
        }

        public void SetHeader(string headerName, string headerValue)
        {
            if (headerValue == null)
                HttpWebRequest.Headers.Remove(headerName);
            else
                HttpWebRequest.Headers[headerName] = headerValue;
        }
    }

    internal class HeaderResponseMessage : IODataResponseMessage
    {
        private readonly IDictionary<string, string> headers;

        public HeaderResponseMessage(IDictionary<string, string> headers)
        {
            this.headers = headers ?? new Dictionary<string, string>();
        }

        public string GetHeader(string headerName)
        {
            string value;
            return headers.TryGetValue(headerName, out value) ? value : null;
        }
    }

    public class SendingRequest2EventArgs : EventArgs
    {
        public SendingRequest2EventArgs(IODataRequestMessage requestMessage)
        {
            RequestMessage = requestMessage;
        }

        public IODataRequestMessage RequestMessage { get; }
    }

    public class ReceivingResponseEventArgs : EventArgs
    {
        public ReceivingResponseEventArgs(IODataResponseMessage responseMessage)
        {
            ResponseMessage = responseMessage;
        }

        public IODataResponseMessage ResponseMessage { get; }
    }
}
