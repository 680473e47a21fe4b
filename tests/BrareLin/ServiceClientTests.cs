/*
 * Runs the token, organization, app-manage and gateway clients over HTTPS against local services
 * started by a shared fixture. The fixture binds a test certificate to three free ports: one for
 * the identity server, one shared by the organization and app-manage services, and one for the
 * relay. Under the relay it hosts the SQL, print and file services, which accept only tokens the
 * identity server reports as issued. Tests get a token, call through the WcfUtility factories, and
 * check what each service recorded, including the ordered headers of the last call.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using BrareLin.Clients;
using BrareLin.Clients.GatewayFiles;
using BrareLin.Clients.GatewayPrint;
using BrareLin.Clients.GatewaySql;
using BrareLin.Clients.Organization;
using BrareLin.Utils;
using Enterprise.StandIns;
using Enterprise.Tests.Support;
using Xunit;

namespace Enterprise.Tests.BrareLin
{
    /// <summary>
    /// The identity, cloud and gateway stand-ins over https on 127.0.0.1. The gateway clients
    /// build their address from the service bus namespace, so the tests pass one that names this
    /// machine: "127.0.0.1:port/relay" gives https://127.0.0.1:port/relay.servicebus.windows.net/...
    /// </summary>
    public class CloudServices : IDisposable
    {
        /// <summary>
        /// The five hosted services; Dispose closes them before disposing the identity server.
        /// </summary>
        private readonly ServiceHost[] hosts;

        public CloudServices()
        {
            // Three ports, because the organization and app-manage services differ only by path on
            // cloudPort.
            int identityPort = LocalServer.FreePort(), cloudPort = LocalServer.FreePort(), relayPort = LocalServer.FreePort();
            foreach (var port in new[] { identityPort, cloudPort, relayPort })
                TestCertificate.BindHttps(port);
            IdentityUrl = "https://127.0.0.1:" + identityPort + "/";
            Identity = new IdentityServerStandIn(IdentityUrl);
            OrganizationUrl = "https://127.0.0.1:" + cloudPort + "/Services/OrganizationService.svc/";
            AppManageUrl = "https://127.0.0.1:" + cloudPort + "/Services/AppManageService.svc/";
            Servicebus = "127.0.0.1:" + relayPort + "/relay";
            // This is the same base the gateway clients derive from Servicebus, with installation
            // Primary; SqlService, PrintService and FileService are appended per host.
            var gateway = "https://" + Servicebus + ".servicebus.windows.net/gateway/Primary/";
            // Identity.IsIssued lets each gateway service check an incoming token against what
            // this identity server handed out.
            Sql = new SqlServiceStandIn(Identity.IsIssued);
            Print = new PrintServiceStandIn(Identity.IsIssued);
            Files = new FileServiceStandIn(Identity.IsIssued);
            hosts = new[]
            {
                GatewayServiceStandIn.Host(Organization, typeof(IOrganizationService), OrganizationUrl),
                GatewayServiceStandIn.Host(AppManage, typeof(global::BrareLin.Clients.AppManage.IAppManageService), AppManageUrl),
                GatewayServiceStandIn.Host(Sql, typeof(ISqlService), gateway + "SqlService"),
                GatewayServiceStandIn.Host(Print, typeof(IPrintService), gateway + "PrintService"),
                GatewayServiceStandIn.Host(Files, typeof(IFileService), gateway + "FileService"),
            };
        }

        public string IdentityUrl { get; }
        public string OrganizationUrl { get; }
        public string AppManageUrl { get; }
        public string Servicebus { get; }
        public IdentityServerStandIn Identity { get; }
        /// <summary>
        /// Property initializers run before the constructor body, so these two instances already
        /// exist when the hosts array is built.
        /// </summary>
        public OrganizationServiceStandIn Organization { get; } = new OrganizationServiceStandIn();
        public AppManageServiceStandIn AppManage { get; } = new AppManageServiceStandIn();
        public SqlServiceStandIn Sql { get; }
        public PrintServiceStandIn Print { get; }
        public FileServiceStandIn Files { get; }

        public void Dispose()
        {
            foreach (var host in hosts)
                GatewayServiceStandIn.Close(host);
            Identity.Dispose();
        }
    }

    public class ServiceClientTests : IClassFixture<CloudServices>
    {
        /// <summary>
        /// Every test in the class shares this fixture, so Settings, Gateways, CallHeaders and the
        /// other recorded lists keep entries from earlier tests. The assertions read the last entry
        /// or data the same test added.
        /// </summary>
        private readonly CloudServices services;

        public ServiceClientTests(CloudServices services)
        {
            this.services = services;
        }

        /// <summary>
        /// Gets a fresh access token for the client certificate; used by the gateway test.
        /// </summary>
        private string Token() => new TokenClient(services.IdentityUrl).GetToken(TestCertificate.Create()).access_token;

        [Fact]
        public void TokenIsIssuedForTheClientCertificate()
        {
            // This client carries an id and secret. The second request below uses the overload
            // without a scope.
            var client = new TokenClient(services.IdentityUrl, "client", "secret");
            var token = client.GetToken(TestCertificate.Create(), "gateway");
            var other = client.GetTokenAsync(TestCertificate.Create()).Result;

            // A Bearer token valid for 3600 seconds.
            Assert.Equal(("Bearer", 3600), (token.token_type, token.expires_in));
            Assert.True(services.Identity.IsIssued(token.access_token));
            // Two requests receive different tokens.
            Assert.NotEqual(token.access_token, other.access_token);
            // A form post with only grant_type and no certificate or credentials is answered 400,
            // and WebClient raises that as a WebException carrying the response.
            var refused = Assert.Throws<WebException>(() => new WebClient().UploadValues(services.IdentityUrl + "connect/token",
                new NameValueCollection { ["grant_type"] = "client_credentials" }));
            Assert.Equal(HttpStatusCode.BadRequest, ((HttpWebResponse)refused.Response).StatusCode);
        }

        [Fact]
        public void OrganizationServiceKeepsUsersSettingsAndSeesTheHeaders()
        {
            var organizationId = Guid.NewGuid();
            services.Organization.Settings["Currency"] = "EUR";
            services.Organization.StorageAccount = new StorageAccountInfo { AccountName = "acc" };
            services.Organization.Gateways.Add(new GatewayInfo { InstallationName = "Primary", MachineName = "GW1" });
            var client = WcfUtility.CreateOrganizationServiceClient(TestCertificate.Create(), services.OrganizationUrl, organizationId, "trace-1", "tests");

            var user = client.CreateUser("app", "u1", "Ann", "Sales", "ann@example.org", "E1", "ann", "pw", "pfx", DateTime.UtcNow, DateTime.UtcNow.AddYears(1), true);
            // The update changes both the name and the user name, so the lookup by global id and
            // the lookup by annb both find the changed user.
            client.UpdateUser(user.Id, "Ann B", "Sales", "ann@example.org", "E1", "annb", "pw");
            Assert.Equal("Ann B", client.GetUserByGlobalId(user.Id).Name);
            Assert.Equal(user.Id, client.GetUserByUsername("annb").Id);
            client.DeleteUser(user.Id);
            Assert.Null(client.GetUserByGlobalId(user.Id));
            // A second delete of the same user is reported as a FaultException, not ignored.
            Assert.Throws<FaultException>(() => client.DeleteUser(user.Id));
            Assert.Equal("EUR", client.GetOrganizationSetting("Currency"));
            Assert.Equal("acc", client.GetStorageAccount().AccountName);
            Assert.Equal("GW1", client.GetGatewayInfos().Single().MachineName);
            // CallHeaders holds, per call, name=value strings in the order the headers were sent:
            // OrganizationId, then the two trace values.
            Assert.Equal(new[] { "OrganizationId=" + organizationId, "TraceCorrelationId=trace-1", "TraceSourceApplication=tests" }, services.Organization.CallHeaders.Last());

            // After ChangeTraceId, the correlation header comes last with its new value. The
            // comparison is ordered, so this order is part of what is checked.
            client.ChangeTraceId("trace-2");
            client.GetUsers();
            Assert.Equal(new[] { "OrganizationId=" + organizationId, "TraceSourceApplication=tests", "TraceCorrelationId=trace-2" }, services.Organization.CallHeaders.Last());
            Assert.Throws<FaultException>(() => client.GetServerLicense(new ServerLicenseInfoRequest()));
            client.Close();
        }

        [Fact]
        public void ClientsClosedOutOfOrderKeepTheirOwnHeaders()
        {
            // Keeps the ambient OperationContext, so the end of the test can check that both
            // clients left it unchanged.
            var before = OperationContext.Current;
            // With no organization id and no source application, only the trace id header is
            // expected, as the assertion below shows.
            var first = WcfUtility.CreateOrganizationServiceClient(TestCertificate.Create(), services.OrganizationUrl, null, "first");
            var second = WcfUtility.CreateOrganizationServiceClient(TestCertificate.Create(), services.OrganizationUrl, null, "second");
            first.GetUsers();

            // Closing the first client before the second is used must not strip or replace the
            // second client's header.
            first.Close();
            second.GetUsers();
            Assert.Equal(new[] { "TraceCorrelationId=second" }, services.Organization.CallHeaders.Last());
            second.Close();
            Assert.Same(before, OperationContext.Current);
        }

        [Fact]
        public void AppManageServiceReceivesPublishedEvents()
        {
            var organizationId = Guid.NewGuid();
            var client = WcfUtility.CreateAppManageServiceClient(TestCertificate.Create(), services.AppManageUrl, "trace-3");

            client.PublishEvent(organizationId, "tests", "ProductChanged", "{\"id\":1}", 5);
            client.LoadEvteTroSetup();

            // Each event is recorded as its fields joined by |: organization id, source, event
            // name, JSON payload and the final number.
            Assert.Equal(organizationId + "|tests|ProductChanged|{\"id\":1}|5", services.AppManage.PublishedEvents.Single());
            Assert.Equal(1, services.AppManage.SetupLoads);
            Assert.Equal(new[] { "TraceCorrelationId=trace-3" }, services.AppManage.LastCallHeaders);
            client.Close();
        }

        [Fact]
        public void GatewayServicesAnswerCallsCarryingAnIssuedToken()
        {
            var token = Token();
            services.Print.Printers.Add("Office");
            var table = new DataTable("Sales");
            table.Columns.Add("Name");
            table.Rows.Add("Shirt");
            // The SQL service answers by the exact query text.
            services.Sql.Tables["SELECT Name FROM Sales"] = table;

            var print = WcfUtility.CreateGatewayPrintServiceClient(TestCertificate.Create(), services.Servicebus, securityToken: token);
            Assert.Equal("Office", print.GetPrinters().Printers.Single());
            print.PrintDocument(new PrintRequest { PrinterName = "Office", DocumentName = "Invoice", Content = new byte[] { 1 } });
            Assert.Equal("Invoice", services.Print.PrintedDocuments.Single().DocumentName);
            // Printing to a printer the service does not list is a fault.
            Assert.Throws<FaultException>(() => print.PrintDocument(new PrintRequest { PrinterName = "Basement" }));
            print.Close();

            var files = WcfUtility.CreateGatewayFileServiceClient(TestCertificate.Create(), services.Servicebus, securityToken: token);
            files.SendFile(new FileResponse { Path = "in/a.txt", Content = Encoding.ASCII.GetBytes("abc") });
            files.SendFile(new FileResponse { Path = "in/b.csv", Content = new byte[2] });
            Assert.Equal("abc", Encoding.ASCII.GetString(files.GetFile(new FileRequest { Path = "in/a.txt" }, true).Content));
            // Of a.txt and b.csv under in, only a.txt matches *.txt.
            Assert.Equal(new[] { "in/a.txt" }, files.GetFiles("in", "*.txt", false).Select(f => f.Path));
            Assert.NotNull(files.Ping());
            files.Close();

            var sql = WcfUtility.CreateGatewaySqlServiceClient(TestCertificate.Create(), services.Servicebus, securityToken: token);
            // The result is compressed DataSet XML. After decompressing, the table is named after
            // the data source name sales, not after the Sales table in the query.
            var result = sql.GetReportDataSet_Compressed(new SqlDataSourceInfo { Name = "sales", Query = "SELECT Name FROM Sales" });
            var dataSet = new DataSet();
            dataSet.ReadXml(new MemoryStream(CompressionUtil.Decompress(result.CompressedData)));
            Assert.Equal("Shirt", dataSet.Tables["sales"].Rows[0]["Name"]);
            Assert.False(sql.PreparedReportDataSetExist("Sales report").Success);
            sql.Close();

            // With a token the identity server never issued, even Ping faults.
            var refused = WcfUtility.CreateGatewaySqlServiceClient(TestCertificate.Create(), services.Servicebus, securityToken: "forged");
            Assert.Throws<FaultException>(() => refused.Ping());
            refused.Abort();
        }
    }
}
