namespace BrareLin.Clients.Organization {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Threading.Tasks;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="Organization.IOrganizationService")]
    public interface IOrganizationService {

        [OperationContractAttribute()]
        bool ElranexMgmtDatabaseExists();
        [OperationContractAttribute()]
        Task<bool> ElranexMgmtDatabaseExistsAsync();

        [OperationContractAttribute()]
        void CreateElranexMgmtDatabase();
        [OperationContractAttribute()]
        Task CreateElranexMgmtDatabaseAsync();

        [OperationContractAttribute()]
        OrganizationInfo GetOrganizationInfo();
        [OperationContractAttribute()]
        Task<OrganizationInfo> GetOrganizationInfoAsync();

        [OperationContractAttribute()]
        ApplicationDefinitionInfo GetApplicationDefinition(string name);
        [OperationContractAttribute()]
        Task<ApplicationDefinitionInfo> GetApplicationDefinitionAsync(string name);

        [OperationContractAttribute()]
        StorageAccountInfo GetElranexStorageAccount();
        [OperationContractAttribute()]
        Task<StorageAccountInfo> GetElranexStorageAccountAsync();

        [OperationContractAttribute()]
        ServicebusInfo GetElranexServicebus();
        [OperationContractAttribute()]
        Task<ServicebusInfo> GetElranexServicebusAsync();

        [OperationContractAttribute()]
        StorageAccountInfo GetStorageAccount();
        [OperationContractAttribute()]
        Task<StorageAccountInfo> GetStorageAccountAsync();

        [OperationContractAttribute()]
        StorageAccountInfo GetGlobalTraceLogStorageToken(string applicationName);
        [OperationContractAttribute()]
        Task<StorageAccountInfo> GetGlobalTraceLogStorageTokenAsync(string applicationName);

        [OperationContractAttribute()]
        StorageAccountInfo GetGlobalInfoLogStorageToken(string applicationName);
        [OperationContractAttribute()]
        Task<StorageAccountInfo> GetGlobalInfoLogStorageTokenAsync(string applicationName);

        [OperationContractAttribute()]
        ServicebusInfo GetServicebus();
        [OperationContractAttribute()]
        Task<ServicebusInfo> GetServicebusAsync();

        [OperationContractAttribute()]
        string GetOrganizationSetting(string name);
        [OperationContractAttribute()]
        Task<string> GetOrganizationSettingAsync(string name);

        [OperationContractAttribute()]
        List<DeviceAppInfo> GetDeviceApps();
        [OperationContractAttribute()]
        Task<List<DeviceAppInfo>> GetDeviceAppsAsync();

        [OperationContractAttribute()]
        UserInfo GetUserByUsername(string username);
        [OperationContractAttribute()]
        Task<UserInfo> GetUserByUsernameAsync(string username);

        [OperationContractAttribute()]
        void EmailCertificate(Guid userId);
        [OperationContractAttribute()]
        Task EmailCertificateAsync(Guid userId);

        [OperationContractAttribute()]
        UserInfo CreateUser(string applicationOwner, string applicationUserId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword, string pfxPassword, DateTime validFrom, DateTime validTo, bool admin);
        [OperationContractAttribute()]
        Task<UserInfo> CreateUserAsync(string applicationOwner, string applicationUserId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword, string pfxPassword, DateTime validFrom, DateTime validTo, bool admin);

        [OperationContractAttribute()]
        UserInfo UpdateUser(Guid userId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword);
        [OperationContractAttribute()]
        Task<UserInfo> UpdateUserAsync(Guid userId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword);

        [OperationContractAttribute()]
        void DeleteUser(Guid userId);
        [OperationContractAttribute()]
        Task DeleteUserAsync(Guid userId);

        [OperationContractAttribute()]
        UserInfo GetUserByGlobalId(Guid userId);
        [OperationContractAttribute()]
        Task<UserInfo> GetUserByGlobalIdAsync(Guid userId);

        [OperationContractAttribute()]
        List<UserInfo> GetUsers();
        [OperationContractAttribute()]
        Task<List<UserInfo>> GetUsersAsync();

        [OperationContractAttribute()]
        ServerLicenseInfoResponse GetServerLicense(ServerLicenseInfoRequest request);
        [OperationContractAttribute()]
        Task<ServerLicenseInfoResponse> GetServerLicenseAsync(ServerLicenseInfoRequest request);

        [OperationContractAttribute()]
        void SynchronizeLicense(SynchronizeLicenseRequest request);
        [OperationContractAttribute()]
        Task SynchronizeLicenseAsync(SynchronizeLicenseRequest request);

        [OperationContractAttribute()]
        List<GatewayInfo> GetGatewayInfos();
        [OperationContractAttribute()]
        Task<List<GatewayInfo>> GetGatewayInfosAsync();

        [OperationContractAttribute()]
        void EnableContentLogging();
        [OperationContractAttribute()]
        Task EnableContentLoggingAsync();

        [OperationContractAttribute()]
        void DisableContentLogging();
        [OperationContractAttribute()]
        Task DisableContentLoggingAsync();

        [OperationContractAttribute()]
        void EnableDatabaseLogging();
        [OperationContractAttribute()]
        Task EnableDatabaseLoggingAsync();

        [OperationContractAttribute()]
        void DisableDatabaseLogging();
        [OperationContractAttribute()]
        Task DisableDatabaseLoggingAsync();

        [OperationContractAttribute()]
        EventSubscriptionInfo GetEventSubscriptionInfo();
        [OperationContractAttribute()]
        Task<EventSubscriptionInfo> GetEventSubscriptionInfoAsync();

        [OperationContractAttribute()]
        void PublishEvent(string sender, string eventName, string jsonEventData, double timeToLiveInMinutes);
        [OperationContractAttribute()]
        Task PublishEventAsync(string sender, string eventName, string jsonEventData, double timeToLiveInMinutes);
    }

    [DataContractAttribute()]
    public partial class OrganizationInfo {
        [DataMemberAttribute()]
        public Guid Id { get; set; }
        [DataMemberAttribute()]
        public string Name { get; set; }
    }

    [DataContractAttribute()]
    public partial class ApplicationDefinitionInfo {
        [DataMemberAttribute()]
        public string Name { get; set; }
    }

    [DataContractAttribute()]
    public partial class StorageAccountInfo {
        [DataMemberAttribute()]
        public string AccountName { get; set; }
        [DataMemberAttribute()]
        public string AccountKey { get; set; }
        [DataMemberAttribute()]
        public string SASToken { get; set; }
        /// <summary>
        /// The blob endpoint, when the account is not reached at its default address.
        /// </summary>
        [DataMemberAttribute()]
        public string BlobEndpoint { get; set; }
    }

    [DataContractAttribute()]
    public partial class ServicebusInfo {
        [DataMemberAttribute()]
        public string Name { get; set; }
        [DataMemberAttribute()]
        public string Issuer { get; set; }
        [DataMemberAttribute()]
        public string Key { get; set; }
    }

    [DataContractAttribute()]
    public partial class DeviceAppInfo {
        [DataMemberAttribute()]
        public string Name { get; set; }
    }

    [DataContractAttribute()]
    public partial class UserInfo {
        [DataMemberAttribute()]
        public Guid Id { get; set; }
        [DataMemberAttribute()]
        public string ApplicationOwner { get; set; }
        [DataMemberAttribute()]
        public string ApplicationUserId { get; set; }
        [DataMemberAttribute()]
        public string Name { get; set; }
        [DataMemberAttribute()]
        public string Department { get; set; }
        [DataMemberAttribute()]
        public string Email { get; set; }
        [DataMemberAttribute()]
        public string EmployeeNumber { get; set; }
        [DataMemberAttribute()]
        public string GlobalUsername { get; set; }
        [DataMemberAttribute()]
        public DateTime ValidFrom { get; set; }
        [DataMemberAttribute()]
        public DateTime ValidTo { get; set; }
        [DataMemberAttribute()]
        public bool Admin { get; set; }
    }

    [DataContractAttribute()]
    public partial class ServerLicenseInfoRequest {
    }

    [DataContractAttribute()]
    public partial class ServerLicenseInfoResponse {
    }

    [DataContractAttribute()]
    public partial class SynchronizeLicenseRequest {
    }

    [DataContractAttribute()]
    public partial class EventSubscriptionInfo {
    }

    [DataContractAttribute()]
    public partial class GatewayInfo {
        [DataMemberAttribute()]
        public string InstallationName { get; set; }
        [DataMemberAttribute()]
        public string MachineName { get; set; }
        [DataMemberAttribute()]
        public DateTimeOffset? InitialActivityTime { get; set; }
        [DataMemberAttribute()]
        public DateTimeOffset? LatestActivityTime { get; set; }
    }
}
