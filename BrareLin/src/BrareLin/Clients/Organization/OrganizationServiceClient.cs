namespace BrareLin.Clients.Organization {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class OrganizationServiceClient : System.ServiceModel.ClientBase<IOrganizationService>, IOrganizationService {
        
        public OrganizationServiceClient() {
        }
        
        public OrganizationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public OrganizationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public OrganizationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public OrganizationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool ElranexMgmtDatabaseExists() {
            return base.Channel.ElranexMgmtDatabaseExists();
        }
        
        public System.Threading.Tasks.Task<bool> ElranexMgmtDatabaseExistsAsync() {
            return base.Channel.ElranexMgmtDatabaseExistsAsync();
        }
        
        public void CreateElranexMgmtDatabase() {
            base.Channel.CreateElranexMgmtDatabase();
        }
        
        public System.Threading.Tasks.Task CreateElranexMgmtDatabaseAsync() {
            return base.Channel.CreateElranexMgmtDatabaseAsync();
        }
        
        public OrganizationInfo GetOrganizationInfo() {
            return base.Channel.GetOrganizationInfo();
        }
        
        public System.Threading.Tasks.Task<OrganizationInfo> GetOrganizationInfoAsync() {
            return base.Channel.GetOrganizationInfoAsync();
        }
        
        public ApplicationDefinitionInfo GetApplicationDefinition(string name) {
            return base.Channel.GetApplicationDefinition(name);
        }
        
        public System.Threading.Tasks.Task<ApplicationDefinitionInfo> GetApplicationDefinitionAsync(string name) {
            return base.Channel.GetApplicationDefinitionAsync(name);
        }
        
        public StorageAccountInfo GetElranexStorageAccount() {
            return base.Channel.GetElranexStorageAccount();
        }
        
        public System.Threading.Tasks.Task<StorageAccountInfo> GetElranexStorageAccountAsync() {
            return base.Channel.GetElranexStorageAccountAsync();
        }
        
        public ServicebusInfo GetElranexServicebus() {
            return base.Channel.GetElranexServicebus();
        }
        
        public System.Threading.Tasks.Task<ServicebusInfo> GetElranexServicebusAsync() {
            return base.Channel.GetElranexServicebusAsync();
        }
        
        public StorageAccountInfo GetStorageAccount() {
            return base.Channel.GetStorageAccount();
        }
        
        public System.Threading.Tasks.Task<StorageAccountInfo> GetStorageAccountAsync() {
            return base.Channel.GetStorageAccountAsync();
        }
        
        public StorageAccountInfo GetGlobalTraceLogStorageToken(string applicationName) {
            return base.Channel.GetGlobalTraceLogStorageToken(applicationName);
        }
        
        public System.Threading.Tasks.Task<StorageAccountInfo> GetGlobalTraceLogStorageTokenAsync(string applicationName) {
            return base.Channel.GetGlobalTraceLogStorageTokenAsync(applicationName);
        }
        
        public StorageAccountInfo GetGlobalInfoLogStorageToken(string applicationName) {
            return base.Channel.GetGlobalInfoLogStorageToken(applicationName);
        }
        
        public System.Threading.Tasks.Task<StorageAccountInfo> GetGlobalInfoLogStorageTokenAsync(string applicationName) {
            return base.Channel.GetGlobalInfoLogStorageTokenAsync(applicationName);
        }
        
        public ServicebusInfo GetServicebus() {
            return base.Channel.GetServicebus();
        }
        
        public System.Threading.Tasks.Task<ServicebusInfo> GetServicebusAsync() {
            return base.Channel.GetServicebusAsync();
        }
        
        public string GetOrganizationSetting(string name) {
            return base.Channel.GetOrganizationSetting(name);
        }
        
        public System.Threading.Tasks.Task<string> GetOrganizationSettingAsync(string name) {
            return base.Channel.GetOrganizationSettingAsync(name);
        }
        
        public System.Collections.Generic.List<DeviceAppInfo> GetDeviceApps() {
            return base.Channel.GetDeviceApps();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<DeviceAppInfo>> GetDeviceAppsAsync() {
            return base.Channel.GetDeviceAppsAsync();
        }
        
        public UserInfo GetUserByUsername(string username) {
            return base.Channel.GetUserByUsername(username);
        }
        
        public System.Threading.Tasks.Task<UserInfo> GetUserByUsernameAsync(string username) {
            return base.Channel.GetUserByUsernameAsync(username);
        }
        
        public void EmailCertificate(System.Guid userId) {
            base.Channel.EmailCertificate(userId);
        }
        
        public System.Threading.Tasks.Task EmailCertificateAsync(System.Guid userId) {
            return base.Channel.EmailCertificateAsync(userId);
        }
        
        public UserInfo CreateUser(string applicationOwner, string applicationUserId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword, string pfxPassword, System.DateTime validFrom, System.DateTime validTo, bool admin) {
            return base.Channel.CreateUser(applicationOwner, applicationUserId, name, department, email, employeeNumber, globalUsername, globalPassword, pfxPassword, validFrom, validTo, admin);
        }
        
        public System.Threading.Tasks.Task<UserInfo> CreateUserAsync(string applicationOwner, string applicationUserId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword, string pfxPassword, System.DateTime validFrom, System.DateTime validTo, bool admin) {
            return base.Channel.CreateUserAsync(applicationOwner, applicationUserId, name, department, email, employeeNumber, globalUsername, globalPassword, pfxPassword, validFrom, validTo, admin);
        }
        
        public UserInfo UpdateUser(System.Guid userId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword) {
            return base.Channel.UpdateUser(userId, name, department, email, employeeNumber, globalUsername, globalPassword);
        }
        
        public System.Threading.Tasks.Task<UserInfo> UpdateUserAsync(System.Guid userId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword) {
            return base.Channel.UpdateUserAsync(userId, name, department, email, employeeNumber, globalUsername, globalPassword);
        }
        
        public void DeleteUser(System.Guid userId) {
            base.Channel.DeleteUser(userId);
        }
        
        public System.Threading.Tasks.Task DeleteUserAsync(System.Guid userId) {
            return base.Channel.DeleteUserAsync(userId);
        }
        
        public UserInfo GetUserByGlobalId(System.Guid userId) {
            return base.Channel.GetUserByGlobalId(userId);
        }
        
        public System.Threading.Tasks.Task<UserInfo> GetUserByGlobalIdAsync(System.Guid userId) {
            return base.Channel.GetUserByGlobalIdAsync(userId);
        }
        
        public System.Collections.Generic.List<UserInfo> GetUsers() {
            return base.Channel.GetUsers();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<UserInfo>> GetUsersAsync() {
            return base.Channel.GetUsersAsync();
        }
        
        public ServerLicenseInfoResponse GetServerLicense(ServerLicenseInfoRequest request) {
            return base.Channel.GetServerLicense(request);
        }
        
        public System.Threading.Tasks.Task<ServerLicenseInfoResponse> GetServerLicenseAsync(ServerLicenseInfoRequest request) {
            return base.Channel.GetServerLicenseAsync(request);
        }
        
        public void SynchronizeLicense(SynchronizeLicenseRequest request) {
            base.Channel.SynchronizeLicense(request);
        }
        
        public System.Threading.Tasks.Task SynchronizeLicenseAsync(SynchronizeLicenseRequest request) {
            return base.Channel.SynchronizeLicenseAsync(request);
        }
        
        public System.Collections.Generic.List<GatewayInfo> GetGatewayInfos() {
            return base.Channel.GetGatewayInfos();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<GatewayInfo>> GetGatewayInfosAsync() {
            return base.Channel.GetGatewayInfosAsync();
        }
        
        public void EnableContentLogging() {
            base.Channel.EnableContentLogging();
        }
        
        public System.Threading.Tasks.Task EnableContentLoggingAsync() {
            return base.Channel.EnableContentLoggingAsync();
        }
        
        public void DisableContentLogging() {
            base.Channel.DisableContentLogging();
        }
        
        public System.Threading.Tasks.Task DisableContentLoggingAsync() {
            return base.Channel.DisableContentLoggingAsync();
        }
        
        public void EnableDatabaseLogging() {
            base.Channel.EnableDatabaseLogging();
        }
        
        public System.Threading.Tasks.Task EnableDatabaseLoggingAsync() {
            return base.Channel.EnableDatabaseLoggingAsync();
        }
        
        public void DisableDatabaseLogging() {
            base.Channel.DisableDatabaseLogging();
        }
        
        public System.Threading.Tasks.Task DisableDatabaseLoggingAsync() {
            return base.Channel.DisableDatabaseLoggingAsync();
        }
        
        public EventSubscriptionInfo GetEventSubscriptionInfo() {
            return base.Channel.GetEventSubscriptionInfo();
        }
        
        public System.Threading.Tasks.Task<EventSubscriptionInfo> GetEventSubscriptionInfoAsync() {
            return base.Channel.GetEventSubscriptionInfoAsync();
        }
        
        public void PublishEvent(string sender, string eventName, string jsonEventData, double timeToLiveInMinutes) {
            base.Channel.PublishEvent(sender, eventName, jsonEventData, timeToLiveInMinutes);
        }
        
        public System.Threading.Tasks.Task PublishEventAsync(string sender, string eventName, string jsonEventData, double timeToLiveInMinutes) {
            return base.Channel.PublishEventAsync(sender, eventName, jsonEventData, timeToLiveInMinutes);
        }
        
        public void ChangeTraceId(string traceId) {
            WcfUtility.UpsertMessageHeader<OrganizationServiceClient, IOrganizationService>(this, "TraceCorrelationId", "http://cloud.vendor.example/sollerio", traceId);
        }
        
        public void ChangeApplication(string application) {
            WcfUtility.UpsertMessageHeader<OrganizationServiceClient, IOrganizationService>(this, "TraceSourceApplication", "http://cloud.vendor.example/sollerio", application);
        }
        
        public void ChangeOrganizationId(string organizationId) {
            WcfUtility.UpsertMessageHeader<OrganizationServiceClient, IOrganizationService>(this, "OrganizationId", "http://cloud.vendor.example/sollerio", organizationId);
        }
    }
}
