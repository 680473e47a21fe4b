// Stand-in for a WCF Data Services server: an in-process service registered for a base Uri,
// holding its entity sets as lists and its service operations as named handlers. The client
// stand-in (DataServiceContext) hands each request to the service registered for its base Uri.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Services.Common;
using System.Linq;
using System.Net;
using System.Reflection;

namespace System.Data.Services
{
    public class InMemoryDataService
    {
        private static readonly ConcurrentDictionary<string, InMemoryDataService> services =
            new ConcurrentDictionary<string, InMemoryDataService>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Entity sets by name; an entity set holds its entities, of the set's type or derived ones.
        /// </summary>
        public IDictionary<string, IList> EntitySets { get; } = new Dictionary<string, IList>();

        /// <summary>
        /// Service operations by name; a handler gets the request's query options, as sent
        /// (quoted and URL-encoded), and gives the entities it answers with.
        /// </summary>
        public IDictionary<string, Func<IDictionary<string, string>, IEnumerable>> Operations { get; } =
            new Dictionary<string, Func<IDictionary<string, string>, IEnumerable>>();

        public static void Register(Uri serviceRoot, InMemoryDataService service)
        {
            services[Normalize(serviceRoot)] = service;
        }

        public static void Unregister(Uri serviceRoot)
        {
            InMemoryDataService removed;
            services.TryRemove(Normalize(serviceRoot), out removed);
        }

        internal static InMemoryDataService Find(Uri serviceRoot)
        {
            InMemoryDataService service;
            if (!services.TryGetValue(Normalize(serviceRoot), out service))
                throw new WebException("No data service answers at " + serviceRoot, WebExceptionStatus.ConnectFailure);
            return service;
        }

        private static string Normalize(Uri uri)
        {
            return uri.AbsoluteUri.TrimEnd('/') + "/";
        }

        /// <summary>
        /// Every request the service was sent, as the client built it.
        /// </summary>
        public List<HttpWebRequest> Requests { get; } = new List<HttpWebRequest>();

        /// <summary>
        /// Called for every request before it is answered; a service refuses it by throwing.
        /// </summary>
        public virtual void CheckRequest(HttpWebRequest request)
        {
        }

        /// <summary>
        /// The headers the service answers a request with.
        /// </summary>
        public virtual IDictionary<string, string> ResponseHeaders(HttpWebRequest request)
        {
            return new Dictionary<string, string>();
        }

        public IList EntitySet(string name)
        {
            IList set;
            if (!EntitySets.TryGetValue(name, out set))
                throw new InvalidOperationException("Resource not found for the segment '" + name + "'.");
            return set;
        }

        internal IEnumerable Query(string name, IDictionary<string, string> options)
        {
            Func<IDictionary<string, string>, IEnumerable> operation;
            if (Operations.TryGetValue(name, out operation))
                return (operation(options) ?? new object[0]).Cast<object>().ToList();
            return EntitySet(name).Cast<object>().ToList();
        }

        /// <summary>
        /// Adds an entity to a set; an empty Guid key is given a new value.
        /// </summary>
        public void Insert(string entitySetName, object entity)
        {
            var set = EntitySet(entitySetName);
            var key = KeyProperty(entity.GetType());
            if (key != null && key.PropertyType == typeof(Guid) && (Guid)key.GetValue(entity) == Guid.Empty)
                key.SetValue(entity, Guid.NewGuid());
            set.Add(entity);
        }

        public static PropertyInfo KeyProperty(Type type)
        {
            var attribute = (DataServiceKeyAttribute)type.GetCustomAttributes(typeof(DataServiceKeyAttribute), true).FirstOrDefault();
            return attribute == null ? null : type.GetProperty(attribute.KeyName);
        }
    }
}
