// Stand-in for the WCF Data Services 5 client context (OData V3, not served for .NET Framework
// here). Requests go in process to the InMemoryDataService registered for the base Uri: every
// request raises SendingRequest2 with an HttpWebRequest built for its Uri (never sent) and
// ReceivingResponse with the headers the service answers. A query is evaluated over the service's
// entities and its answer materialized as copies of them, tracked one instance per service
// entity; adds and links are applied to the service at SaveChanges.
using System.Collections;
using System.Collections.Generic;
using System.Data.Services.Common;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace System.Data.Services.Client
{
    public class DataServiceContext
    {
        private readonly Dictionary<object, object> serverOf = new Dictionary<object, object>(new ReferenceComparer());
        private readonly Dictionary<object, object> clientOf = new Dictionary<object, object>(new ReferenceComparer());
        private readonly List<KeyValuePair<string, object>> added = new List<KeyValuePair<string, object>>();
        private readonly List<Action<Func<object, object>>> links = new List<Action<Func<object, object>>>();

        /// <summary>
        /// The protocol version is ignored here. The library uses it to cap the OData version of
        /// its requests.
        /// </summary>
        public DataServiceContext(Uri serviceRoot, DataServiceProtocolVersion maxProtocolVersion)
        {
            BaseUri = serviceRoot;
        }

        public Uri BaseUri { get; }

        /// <summary>
        /// Request timeout in seconds.
        /// </summary>
        public int Timeout { get; set; }

        public event EventHandler<SendingRequest2EventArgs> SendingRequest2;

        public event EventHandler<ReceivingResponseEventArgs> ReceivingResponse;

        public DataServiceQuery<T> CreateQuery<T>(string entitySetName)
        {
            return new DataServiceQuery<T>(this, entitySetName, new Dictionary<string, string>(), new string[0]);
        }

        public void AddObject(string entitySetName, object entity)
        {
            // The entity is only recorded here. The library's AddObject throws at once if the
            // context already tracks the entity.
            added.Add(new KeyValuePair<string, object>(entitySetName, entity));
        }

        /// <summary>
        /// Records that target joins the source's collection navigation property.
        /// </summary>
        public void AddLink(object source, string sourceProperty, object target)
        {
            // Whether source and target are tracked is checked only when SaveChanges applies the
            // link. The library's AddLink and SetLink throw at the call for an untracked entity.
            var property = NavigationProperty(source, sourceProperty);
            links.Add(server => ((IList)property.GetValue(server(source))).Add(server(target)));
        }

        /// <summary>
        /// Records that the source's reference navigation property points at target (or nothing).
        /// </summary>
        public void SetLink(object source, string sourceProperty, object target)
        {
            var property = NavigationProperty(source, sourceProperty);
            links.Add(server => property.SetValue(server(source), target == null ? null : server(target)));
        }

        /// <summary>
        /// Returns nothing and rejects properties that are not navigation properties. The library's
        /// LoadProperty returns a QueryOperationResponse.
        /// </summary>
        public void LoadProperty(object entity, string propertyName)
        {
            var property = NavigationProperty(entity, propertyName);
            var server = ServerEntity(entity);
            var key = InMemoryDataService.KeyProperty(entity.GetType())?.GetValue(entity);
            object value = Execute(new Uri(BaseUri, $"{entity.GetType().Name}({key})/{propertyName}"),
                service => property.GetValue(server));

            if (IsCollection(property.PropertyType))
            {
                var collection = (IList)property.GetValue(entity);
                if (collection == null)
                {
                    collection = (IList)Activator.CreateInstance(property.PropertyType);
                    property.SetValue(entity, collection);
                }
                foreach (var item in (IEnumerable)value ?? new object[0])
                {
                    var client = Materialize(item);
                    if (!collection.Contains(client))
                        collection.Add(client);
                }
            }
            else
            {
                property.SetValue(entity, Materialize(value));
            }
        }

        /// <summary>
        /// Sends the added entities, then the links, in one request. The service's key of an added
        /// entity is written back into it.
        /// </summary>
        public void SaveChanges()
        {
            // Returns nothing and sends all pending changes as one $batch request. The library's
            // SaveChanges returns a DataServiceResponse and, by default, sends one request per
            // change.
            if (added.Count == 0 && links.Count == 0)
                return;
            var pendingAdds = added.ToList();
            var pendingLinks = links.ToList();
            added.Clear();
            links.Clear();

            Execute<object>(new Uri(BaseUri, "$batch"), service =>
            {
                foreach (var add in pendingAdds)
                {
                    var server = Activator.CreateInstance(add.Value.GetType());
                    CopyScalars(add.Value, server);
                    service.Insert(add.Key, server);
                    CopyScalars(server, add.Value);
                    Track(add.Value, server);
                }
                foreach (var link in pendingLinks)
                    link(ServerEntity);
                return null;
            });
        }

        /// <summary>
        /// The service's own entities of a set or operation, for the query to be evaluated over.
        /// </summary>
        internal List<T> Fetch<T>(string name, IDictionary<string, string> options, Uri requestUri)
        {
            return Execute(requestUri, service => service.Query(name, options)).Cast<T>().ToList();
        }

        /// <summary>
        /// The client copy of a service entity in a query's answer, with the expanded paths loaded.
        /// </summary>
        internal object Materialize(object server, IEnumerable<string> expands)
        {
            var client = Materialize(server);
            if (client != null && IsEntity(client.GetType()))
                foreach (var path in expands)
                    Expand(client, path.Split('/'), 0);
            return client;
        }

        private void Expand(object entity, string[] path, int index)
        {
            if (entity == null || index == path.Length)
                return;
            LoadProperty(entity, path[index]);
            var value = NavigationProperty(entity, path[index]).GetValue(entity);
            foreach (var next in value as IEnumerable ?? new[] { value })
                Expand(next, path, index + 1);
        }

        private TResult Execute<TResult>(Uri requestUri, Func<InMemoryDataService, TResult> answer)
        {
            var request = WebRequest.CreateHttp(requestUri);
            if (Timeout > 0)
                request.Timeout = Timeout * 1000;
            SendingRequest2?.Invoke(this, new SendingRequest2EventArgs(new HttpWebRequestMessage(request)));

            var service = InMemoryDataService.Find(BaseUri);
            service.Requests.Add(request);
            service.CheckRequest(request);
            var result = answer(service);
            ReceivingResponse?.Invoke(this, new ReceivingResponseEventArgs(new HeaderResponseMessage(service.ResponseHeaders(request))));
            return result;
        }

        private object Materialize(object server)
        {
            if (server == null || !IsEntity(server.GetType()))
                return server;
            object client;
            if (clientOf.TryGetValue(server, out client))
                return client;
            client = Activator.CreateInstance(server.GetType());
            CopyScalars(server, client);
            Track(client, server);
            return client;
        }

        private void Track(object client, object server)
        {
            serverOf[client] = server;
            clientOf[server] = client;
        }

        private object ServerEntity(object client)
        {
            object server;
            if (client == null || !serverOf.TryGetValue(client, out server))
                throw new InvalidOperationException("The context is not currently tracking the entity.");
            return server;
        }

        private static PropertyInfo NavigationProperty(object entity, string name)
        {
            var property = entity.GetType().GetProperty(name);
            if (property == null || !(IsCollection(property.PropertyType) || IsEntity(property.PropertyType)))
                throw new InvalidOperationException($"'{name}' is not a navigation property of {entity.GetType().Name}.");
            return property;
        }

        private static void CopyScalars(object from, object to)
        {
            foreach (var property in from.GetType().GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                    && !IsCollection(property.PropertyType) && !IsEntity(property.PropertyType))
                    property.SetValue(to, property.GetValue(from));
            }
        }

        private static bool IsEntity(Type type)
        {
            return type.GetCustomAttributes(typeof(DataServiceKeyAttribute), true).Length > 0;
        }

        private static bool IsCollection(Type type)
        {
            for (; type != null; type = type.BaseType)
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(DataServiceCollection<>))
                    return true;
            return false;
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
