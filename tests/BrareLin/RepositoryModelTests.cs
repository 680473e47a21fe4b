/*
 * Tests the repository data-service client against an in-memory data service registered under a
 * unique URL. It covers entity-set queries, added objects saved with SaveChanges, service
 * operations that take their arguments in the query string, and the headers and token each request
 * carries. xUnit builds a new instance for each test, so the constructor registers the service and
 * creates the client for that test alone, with a test certificate, trace id and source
 * application. Dispose unregisters the URL, so Requests holds only the current test's calls.
 */
using System;
using System.Linq;
using System.Net;
using BrareLin.Clients;
using Enterprise.StandIns;
using Enterprise.Tests.Support;
using EvteTro.Repository;
using Xunit;

namespace Enterprise.Tests.BrareLin
{
    public class RepositoryModelTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps the URLs of successive tests apart.
        /// </summary>
        private readonly Uri url = new Uri("http://127.0.0.1/repository-" + Guid.NewGuid().ToString("N") + "/");
        private readonly RepositoryDataService service = new RepositoryDataService();
        private readonly RepositoryModel model;

        public RepositoryModelTests()
        {
            System.Data.Services.InMemoryDataService.Register(url, service);
            model = WcfUtility.CreateRepositoryServiceClient(TestCertificate.Create(), url.ToString(), "trace-1", "tests");
        }

        public void Dispose()
        {
            System.Data.Services.InMemoryDataService.Unregister(url);
        }

        [Fact]
        public void EntitySetsAreQueriedAndAddedObjectsSaved()
        {
            var existing = new Organization { Id = Guid.NewGuid(), OrganizationName = "North" };
            service.EntitySet("Organization").Add(existing);

            // The Where is sent to the service as a filter, and Single requires exactly one match.
            Assert.Equal("North", model.Organization.Where(o => o.Id == existing.Id).Single().OrganizationName);

            var master = new MasterUser { Name = "Admin" };
            model.AddToMasterUser(master);
            model.SaveChanges();

            // SaveChanges is expected to write the key assigned by the service back into the
            // tracked object.
            Assert.NotEqual(Guid.Empty, master.Id);
            Assert.Equal("Admin", service.EntitySet("MasterUser").Cast<MasterUser>().Single(m => m.Id == master.Id).Name);
        }

        [Fact]
        public void ServiceOperationsSendTheirOptionsAndChangeTheEntity()
        {
            var organizationId = Guid.NewGuid();
            var validFrom = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var query = model.CreateOrganization(organizationId, "North & Co", "it@north.example", "pfx", validFrom, validFrom.AddYears(1), "acc", "key", "bus", "buskey");

            // The name travels form-encoded, with spaces as + and & as %26, so the ampersand
            // cannot split the query string.
            Assert.Contains("organizationName='North+%26+Co'", query.RequestUri.ToString());
            // The operation runs only when the query is enumerated; FirstOrDefault triggers it.
            var organization = query.FirstOrDefault();
            Assert.Equal((organizationId, "North & Co", "it@north.example", validFrom), (organization.Id, organization.OrganizationName, organization.Email, organization.ValidFrom));

            // ToList forces the call. The stored ValidTo then moves from one to three years after
            // validFrom.
            model.UpdateOrganizationCertificate(organizationId, "pfx", validFrom, validFrom.AddYears(3)).ToList();
            Assert.Equal(validFrom.AddYears(3), service.EntitySet("Organization").Cast<Organization>().Single().ValidTo);

            var user = model.CreateOrganizationUser(organizationId, "Ann", "ann@north.example", "pfx", "app", "u1", "E7", validFrom, validFrom.AddYears(1), isAdmin: true).Single();
            Assert.Equal((organizationId, "Ann", true), (user.OrganizationId, user.Name, user.IsAdmin));
            Assert.Equal(user.Id, model.EmailUserCertificate(organizationId, user.Id).Single().Id);

            // An organization the service does not know makes the call fail with a WebException
            // instead of returning an empty result.
            Assert.Throws<WebException>(() => model.EmailOrganizationCertificate(Guid.NewGuid()).ToList());
        }

        [Fact]
        public void RequestsCarryCertificateTraceHeadersAndTheLastToken()
        {
            // Two requests, so that the token received with the first can be checked on the
            // second.
            model.Organization.ToList();
            model.Partner.ToList();

            var first = service.Requests[0];
            var second = service.Requests[1];
            Assert.Equal("CN=localhost", first.ClientCertificates.Cast<System.Security.Cryptography.X509Certificates.X509Certificate>().Single().Subject);
            Assert.Equal("trace-1", first.Headers["TraceCorrelationId"]);
            Assert.Equal("tests", first.Headers["TraceSourceApplication"]);
            // The first request has no Authorization header. The second sends the Bearer token
            // from the first response, and the client then holds a different token than the one it
            // sent, so each response replaces JwtSecurityToken.
            Assert.Null(first.Headers["Authorization"]);
            Assert.StartsWith("Bearer ", second.Headers["Authorization"]);
            Assert.StartsWith("Bearer ", model.JwtSecurityToken);
            Assert.NotEqual(second.Headers["Authorization"], model.JwtSecurityToken);

            // A token the service never issued makes the next request fail.
            model.JwtSecurityToken = "Bearer forged";
            Assert.Throws<WebException>(() => model.User.ToList());
        }

        [Fact]
        public void WithoutCertificateNoHeadersAreAdded()
        {
            // Built straight from the URL without the factory. The trace id set here is not sent,
            // and no client certificate is attached.
            var plain = new RepositoryModel(url) { TraceCorrelationId = "trace-2" };
            plain.Organization.ToList();

            Assert.Null(service.Requests.Single().Headers["TraceCorrelationId"]);
            Assert.Empty(service.Requests.Single().ClientCertificates);
        }
    }
}
