using EvteTro.Repository;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Text;
using System.Xml;
using BrareLin.Clients.Organization;
using BrareLin.Clients.AppManage;
using SolleRio.DataModel;
using BrareLin.Clients.GatewayPrint;
using BrareLin.Clients.GatewaySql;
using BrareLin.Clients.GatewayFiles;

namespace BrareLin.Clients {
  /// <summary>
  /// Used for creating client proxies for the SolleRioDataService.
  /// </summary>
  public static class WcfUtility {
    public const string BASE_LIVEURL = "https://cloudservices.example";
    public const string BASE_TESTURL = "https://test.cloudservices.example";

    public const string ORGANIZATIONSERVICE_LIVEURL = "https://cloudservices.example/Services/OrganizationService.svc/";
    public const string ORGANIZATIONSERVICE_TESTURL = "https://test.cloudservices.example/Services/OrganizationService.svc/";

    public const string SOLLERIODATASERVICE_LIVEURL = "https://cloudservices.example/Services/SolleRioDataService.svc/";
    public const string SOLLERIODATASERVICE_TESTURL = "https://test.cloudservices.example/Services/SolleRioDataService.svc/";

    public const string REPOSITORYDATASERVICE_LIVEURL = "https://cloudservices.example/Services/RepositoryDataService.svc/";
    public const string REPOSITORYDATASERVICE_TESTURL = "https://test.cloudservices.example/Services/RepositoryDataService.svc/";

    public const string APPMANAGESERVICE_LIVEURL = "https://cloudservices.example/Services/AppManageService.svc/";
    public const string APPMANAGESERVICE_TESTURL = "https://test.cloudservices.example/Services/AppManageService.svc/";

    /// <summary>
    /// Null, so by default no TraceSourceApplication header is sent.
    /// </summary>
    public const string APPLICATIONNAME = null;

    public static OrganizationServiceClient CreateOrganizationServiceClient(
        X509Certificate2 clientCertificate,
        string url = ORGANIZATIONSERVICE_LIVEURL,
        Guid? organizationId = null,
        string traceCorrelationId = null,
        string application = APPLICATIONNAME) {
      return CreateWcfClient<OrganizationServiceClient, IOrganizationService>(url, clientCertificate, organizationId, traceCorrelationId, application);
    }

    public static RepositoryModel CreateRepositoryServiceClient(
      X509Certificate2 clientCertificate,
      string url = REPOSITORYDATASERVICE_LIVEURL,
      string traceCorrelationId = null,
      string application = APPLICATIONNAME)
    {
      return new RepositoryModel(clientCertificate, new Uri(url)) { TraceCorrelationId = traceCorrelationId, TraceSourceApplication = application };
    }

    public static SolleRioDataModel CreateSolleRioDataServiceClient(
        X509Certificate2 clientCertificate,
        string url,
        Guid? organizationId = null,
        string traceCorrelationId = null,
        string application = APPLICATIONNAME,
        int timeoutInSeconds = 60) {

      var result = new SolleRioDataModel(clientCertificate, new Uri(url));

      // A null or empty Guid leaves OrganizationId unassigned rather than sending an empty id.
      if (organizationId != null && organizationId != Guid.Empty) {
        result.OrganizationId = organizationId;
      }
      result.TraceCorrelationId = traceCorrelationId;
      result.TraceSourceApplication = application;
      result.Timeout = timeoutInSeconds;

      return result;
    }

    /// <summary>
    /// Generates an AppManageServiceClient with the defined service certificate and header information
    /// </summary>
    /// <param name="clientCertificate"></param>
    /// <param name="url"></param>
    /// <param name="traceCorrelationId"></param>
    /// <param name="application"></param>
    /// <returns></returns>
    public static AppManageServiceClient CreateAppManageServiceClient(
        X509Certificate2 clientCertificate,
        string url = APPMANAGESERVICE_LIVEURL,
        string traceCorrelationId = null,
        string application = APPLICATIONNAME) {
      return CreateWcfClient<AppManageServiceClient, IAppManageService>(url, clientCertificate, null, traceCorrelationId, application);
    }

    /// <summary>
    /// Generates a SqlService client with the defined service certificate, service bus and access token.
    /// </summary>
    /// <param name="clientCertificate"></param>
    /// <param name="servicebus">Namespace part of the service bus DNS entry.</param>
    /// <param name="installationName">Name of the gateway installation. Defaults to "Primary".</param>
    /// <param name="securityToken">Security token to use for authentication to the relay. If none have been specified, use the level 1 client certificate to get a token.</param>
    /// <param name="traceCorrelationId">Id for tracing and continuing transactions across machines.</param>
    /// <param name="application">Name of calling application.</param>
    /// <returns></returns>
    public static SqlServiceClient CreateGatewaySqlServiceClient(
      X509Certificate2 clientCertificate,
      string servicebus,
      string installationName = "Primary",
      string securityToken = null,
      Guid? organizationId = null,
      string traceCorrelationId = null,
      string application = APPLICATIONNAME)
      {
      return CreateGatewayClient<SqlServiceClient, ISqlService>("SqlService", servicebus, clientCertificate, installationName, securityToken, organizationId, traceCorrelationId, application);
    }

    /// <summary>
    /// Generates a PrintServiceClient with the defined service certificate, service bus and access token.
    /// </summary>
    /// <param name="clientCertificate"></param>
    /// <param name="servicebus">Namespace part of the service bus DNS entry.</param>
    /// <param name="installationName">Name of the gateway installation. Defaults to "Primary".</param>
    /// <param name="securityToken">Security token to use for authentication to the relay. If none have been specified, use the level 1 client certificate to get a token.</param>
    /// <param name="traceCorrelationId">Id for tracing and continuing transactions across machines.</param>
    /// <param name="application">Name of calling application.</param>
    /// <returns></returns>
    public static PrintServiceClient CreateGatewayPrintServiceClient(
      X509Certificate2 clientCertificate,
      string servicebus,
      string installationName = "Primary",
      string securityToken = null,
      Guid? organizationId = null,
      string traceCorrelationId = null,
      string application = APPLICATIONNAME)
    {
      return CreateGatewayClient<PrintServiceClient, IPrintService>("PrintService", servicebus, clientCertificate, installationName, securityToken, organizationId, traceCorrelationId, application);
    }

    /// <summary>
    /// Generates a FileServiceClient with the defined service certificate, service bus and access token.
    /// </summary>
    /// <param name="clientCertificate"></param>
    /// <param name="servicebus">Namespace part of the service bus DNS entry.</param>
    /// <param name="installationName">Name of the gateway installation. Defaults to "Primary".</param>
    /// <param name="securityToken">Security token to use for authentication to the relay. If none have been specified, use the level 1 client certificate to get a token.</param>
    /// <param name="traceCorrelationId">Id for tracing and continuing transactions across machines.</param>
    /// <param name="application">Name of calling application.</param>
    /// <returns></returns>
    public static FileServiceClient CreateGatewayFileServiceClient(
      X509Certificate2 clientCertificate,
      string servicebus,
      string installationName = "Primary",
      string securityToken = null,
      Guid? organizationId = null,
      string traceCorrelationId = null,
      string application = APPLICATIONNAME)
    {
      return CreateGatewayClient<FileServiceClient, IFileService>("FileService", servicebus, clientCertificate, installationName, securityToken, organizationId, traceCorrelationId, application);
    }

    /// <summary>
    /// Replaces rather than appends. FindHeader returns -1 when no header with this name and
    /// namespace exists; otherwise the old one is removed first, so only one copy is sent. Works on
    /// OperationContext.Current, so an OperationContextScope, such as the one CreateWcfClient
    /// opens, must be active on the calling thread.
    /// </summary>
    public static void UpsertMessageHeader<TClient, TContract>(this TClient client, string name, string strNamespace, string value) where TClient : ClientBase<TContract> where TContract : class {
      var headerIndex = OperationContext.Current.OutgoingMessageHeaders.FindHeader(name, strNamespace);
      if (headerIndex >= 0) {
        OperationContext.Current.OutgoingMessageHeaders.RemoveAt(headerIndex);
      }
      var messageHeader = MessageHeader.CreateHeader(name, strNamespace, value);
      OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);
    }

    public static TClient CreateWcfClient<TClient, TContract>(
      string serviceUrl,
      X509Certificate2 clientCertificate,
      Guid? organizationId = null,
      string traceCorrelationId = null,
      string application = APPLICATIONNAME) where TClient : ClientBase<TContract> where TContract : class {
      var secureBinding = CreateSecureBinding();
      var endpoint = new EndpointAddress(new Uri(serviceUrl));

      // TClient must have a public (Binding, EndpointAddress) constructor; otherwise
      // GetConstructor returns null and this line throws NullReferenceException.
      var client = (TClient)typeof(TClient).GetConstructor(new[] { typeof(Binding), typeof(EndpointAddress) }).Invoke(new object[] { secureBinding, endpoint });

      // Reuses the ClientCredentials behavior if one is present. The behaviors collection is keyed
      // by type, so adding a second one would throw.
      var credentials = client.Endpoint.EndpointBehaviors.OfType<ClientCredentials>().FirstOrDefault();
      if (credentials == null) {
        credentials = new ClientCredentials();
        client.Endpoint.EndpointBehaviors.Add(credentials);
      }
      credentials.ServiceCertificate.Authentication.RevocationMode = X509RevocationMode.NoCheck;
      credentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.ChainTrust;
      credentials.ClientCertificate.Certificate = clientCertificate;


      // Opens a scope on the calling thread and leaves it open after returning. The headers below
      // go into this scope's context, so they reach only calls made on this thread while the scope
      // is current. The scope ends when the channel closes, after the scopes opened above it.
      var scope = new OperationContextScope(client.InnerChannel);
      var context = OperationContext.Current;

      // Each header is added only when it has a value. An empty Guid counts as no organization.
      if (organizationId != null && organizationId != Guid.Empty) {
        var h_organizationId = MessageHeader.CreateHeader("OrganizationId", "http://cloud.vendor.example/sollerio", organizationId.ToString());
        OperationContext.Current.OutgoingMessageHeaders.Add(h_organizationId);
      }
      if (!String.IsNullOrEmpty(traceCorrelationId)) {
        var h_traceCorrelationId = MessageHeader.CreateHeader("TraceCorrelationId", "http://cloud.vendor.example/sollerio", traceCorrelationId);
        OperationContext.Current.OutgoingMessageHeaders.Add(h_traceCorrelationId);
      }
      if (!String.IsNullOrEmpty(application)) {
        var h_traceSourceApplication = MessageHeader.CreateHeader("TraceSourceApplication", "http://cloud.vendor.example/sollerio", application);
        OperationContext.Current.OutgoingMessageHeaders.Add(h_traceSourceApplication);
      }


      client.InnerChannel.Closing += (s, e) => EndScope(context, scope);
      return client;
    }

    /// <summary>
    /// Scopes whose channel closed while they were not current on the calling thread: a later
    /// client's scope was still open above them, or the client was closed on another thread.
    /// </summary>
    private static readonly ConcurrentDictionary<OperationContext, OperationContextScope> closedScopes = new ConcurrentDictionary<OperationContext, OperationContextScope>();

    /// <summary>
    /// Scopes on a thread must end in the reverse order they began, on that thread. A closed scope
    /// waits until it is current; then it ends, and so does each closed one below it.
    /// </summary>
    private static void EndScope(OperationContext context, OperationContextScope scope) {
      closedScopes[context] = scope;
      OperationContextScope current;
      while (OperationContext.Current != null && closedScopes.TryRemove(OperationContext.Current, out current)) {
        current.Dispose();
      }
    }

    public static TClient CreateGatewayClient<TClient, TContract>(
        string serviceName,
        string servicebus,
        X509Certificate2 clientCertificate,
        string installationName = "Primary",
        string securityToken = null,
        Guid? organizationId = null,
        string traceCorrelationId = null,
        string application = APPLICATIONNAME) where TClient : ClientBase<TContract> where TContract : class {

      // Without a given token, one is fetched with the same client certificate from the default
      // identity server. A response without access_token throws ApplicationException. The token
      // comes first, so a failed request leaves no client and no open scope behind.
      if (String.IsNullOrEmpty(securityToken)) {
        var tokenClient = new TokenClient();
        var token = tokenClient.GetToken(clientCertificate);
        if (token?.access_token == null) throw new ApplicationException("Unable to receive token from identity server");
        securityToken = token.access_token;
      }
      var gateway = CreateWcfClient<TClient, TContract>($"https://{servicebus}.servicebus.windows.net/gateway/{installationName}/{serviceName}",
        clientCertificate, organizationId, traceCorrelationId, application);
      // Must follow CreateWcfClient: OperationContext.Current here is the scope that call opened
      // for the gateway's channel.
      var h_token = MessageHeader.CreateHeader("Token", "http://cloud.vendor.example/sollerio", securityToken);
      OperationContext.Current.OutgoingMessageHeaders.Add(h_token);

      return gateway;
    }

    /// <summary>
    /// Transport security with a certificate credential needs an https address. Size limits are at
    /// their maximum and all four timeouts are 30 minutes, so large messages and slow replies are
    /// not cut off by the binding.
    /// </summary>
    public static Binding CreateSecureBinding() {

      return new BasicHttpBinding {
        MaxBufferSize = int.MaxValue,
        ReaderQuotas = XmlDictionaryReaderQuotas.Max,
        MaxReceivedMessageSize = int.MaxValue,
        AllowCookies = true,
        OpenTimeout = TimeSpan.FromMinutes(30),
        CloseTimeout = TimeSpan.FromMinutes(30),
        ReceiveTimeout = TimeSpan.FromMinutes(30),
        SendTimeout = TimeSpan.FromMinutes(30),
        Security = {
          Mode = BasicHttpSecurityMode.Transport,
          Transport = { ClientCredentialType = HttpClientCredentialType.Certificate }
        },

        TextEncoding = Encoding.UTF8,
      };
    }
  }
}
