// Stand-in for the Repository data service (a cloud server that cannot be had here): an
// in-process data service with RepositoryModel's entity sets in memory and its service
// operations. Certificate issuing and e-mailing belong to a sign-in service: the operations create
// or update the entity from their options and issue or send no certificate. Every response
// carries a new token in its Authorization header; a request that sends a token must send one
// this service issued.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Services;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Web;
using EvteTro.Repository;

namespace Enterprise.StandIns
{
    public class RepositoryDataService : InMemoryDataService
    {
        private readonly HashSet<string> issuedTokens = new HashSet<string>();

        public RepositoryDataService()
        {
            foreach (var type in typeof(RepositoryModel).Assembly.GetTypes().Where(t => t.Namespace == "EvteTro.Repository" && t != typeof(RepositoryModel)))
                EntitySets[type.Name] = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));

            Create("CreateOrganization", "Organization", "organizationId");
            Update("UpdateOrganizationCertificate", "Organization", "organizationId");
            Update("EmailOrganizationCertificate", "Organization", "organizationId");
            Create("CreateOrganizationUser", "User", null);
            Update("UpdateUserCertificate", "User", "userId");
            Update("EmailUserCertificate", "User", "userId");
            Create("CreatePartner", "Partner", "partnerId");
            Update("UpdatePartnerCertificate", "Partner", "partnerId");
            Update("EmailPartnerCertificate", "Partner", "partnerId");
            Create("CreatePartnerUser", "PartnerUser", null);
            Update("UpdatePartnerUserCertificate", "PartnerUser", "userId");
            Update("EmailPartnerUserCertificate", "PartnerUser", "userId");
            Create("CreateMasterUser", "MasterUser", null);
            Update("UpdateMasterUserCertificate", "MasterUser", "userId");
            Update("EmailMasterUserCertificate", "MasterUser", "userId");
        }

        public override void CheckRequest(HttpWebRequest request)
        {
            var token = request.Headers["Authorization"];
            if (token != null && !issuedTokens.Contains(token))
                throw new WebException("401 Unauthorized: unknown token", WebExceptionStatus.ProtocolError);
        }

        public override IDictionary<string, string> ResponseHeaders(HttpWebRequest request)
        {
            var token = "Bearer " + Guid.NewGuid().ToString("N");
            issuedTokens.Add(token);
            return new Dictionary<string, string> { ["Authorization"] = token };
        }

        private void Create(string operation, string entitySetName, string keyOption)
        {
            Operations[operation] = options =>
            {
                var set = EntitySet(entitySetName);
                var entity = Activator.CreateInstance(set.GetType().GetGenericArguments()[0]);
                Apply(entity, options, keyOption);
                Insert(entitySetName, entity);
                return new[] { entity };
            };
        }

        private void Update(string operation, string entitySetName, string keyOption)
        {
            Operations[operation] = options =>
            {
                var id = Guid.Parse(Value(options[keyOption]));
                var entity = EntitySet(entitySetName).Cast<object>().FirstOrDefault(e => (Guid)KeyProperty(e.GetType()).GetValue(e) == id);
                if (entity == null)
                    throw new WebException("404 Not Found: " + entitySetName + "(" + id + ")", WebExceptionStatus.ProtocolError);
                Apply(entity, options, keyOption);
                return new object[] { entity };
            };
        }

        /// <summary>
        /// Sets each option on the property of the same name; the key option sets Id. Options with
        /// no property (passwords, keys) are not kept.
        /// </summary>
        private static void Apply(object entity, IDictionary<string, string> options, string keyOption)
        {
            foreach (var option in options)
            {
                var name = option.Key == keyOption ? "Id" : option.Key;
                var property = entity.GetType().GetProperties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                if (property == null)
                    continue;
                var value = Value(option.Value);
                if (property.PropertyType == typeof(Guid))
                    property.SetValue(entity, Guid.Parse(value));
                else if (property.PropertyType == typeof(DateTime))
                    property.SetValue(entity, DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal));
                else if (property.PropertyType == typeof(bool))
                    property.SetValue(entity, value == "1");
                else
                    property.SetValue(entity, value);
            }
        }

        /// <summary>
        /// An option as sent: quoted and URL-encoded.
        /// </summary>
        private static string Value(string option)
        {
            return HttpUtility.UrlDecode(option.Substring(1, option.Length - 2));
        }
    }
}
