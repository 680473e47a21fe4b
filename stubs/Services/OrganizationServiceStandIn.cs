// Stand-in for the cloud OrganizationService (a server that cannot be had here): the project's
// own contract served by a Mono ServiceHost, its organization data in memory. The licence
// operations always refuse.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using BrareLin.Clients.Organization;

namespace Enterprise.StandIns
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class OrganizationServiceStandIn : IOrganizationService
    {
        public OrganizationInfo Organization { get; set; } = new OrganizationInfo { Id = Guid.NewGuid(), Name = "Organization" };
        public bool DatabaseExists { get; set; }
        public List<ApplicationDefinitionInfo> ApplicationDefinitions { get; } = new List<ApplicationDefinitionInfo>();
        public StorageAccountInfo StorageAccount { get; set; }
        public StorageAccountInfo ElranexStorageAccount { get; set; }
        public ServicebusInfo Servicebus { get; set; }
        public ServicebusInfo ElranexServicebus { get; set; }
        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();
        public List<DeviceAppInfo> DeviceApps { get; } = new List<DeviceAppInfo>();
        public Dictionary<Guid, UserInfo> Users { get; } = new Dictionary<Guid, UserInfo>();
        public List<Guid> EmailedCertificates { get; } = new List<Guid>();
        public List<GatewayInfo> Gateways { get; } = new List<GatewayInfo>();
        public bool ContentLogging { get; set; }
        public bool DatabaseLogging { get; set; }
        public List<string> PublishedEvents { get; } = new List<string>();

        /// <summary>
        /// The trace headers of each call, in order.
        /// </summary>
        public List<List<string>> CallHeaders { get; } = new List<List<string>>();

        private T Call<T>(Func<T> operation)
        {
            CallHeaders.Add(MessageHeaders.Trace());
            return operation();
        }

        private void Call(Action operation)
        {
            Call(() => { operation(); return 0; });
        }

        private UserInfo User(Guid userId)
        {
            UserInfo user;
            if (!Users.TryGetValue(userId, out user))
                throw new FaultException("Unknown user " + userId);
            return user;
        }

        public bool ElranexMgmtDatabaseExists() => Call(() => DatabaseExists);
        public Task<bool> ElranexMgmtDatabaseExistsAsync() => Task.FromResult(ElranexMgmtDatabaseExists());
        public void CreateElranexMgmtDatabase() => Call(() => DatabaseExists = true);
        public Task CreateElranexMgmtDatabaseAsync() { CreateElranexMgmtDatabase(); return Task.FromResult(0); }
        public OrganizationInfo GetOrganizationInfo() => Call(() => Organization);
        public Task<OrganizationInfo> GetOrganizationInfoAsync() => Task.FromResult(GetOrganizationInfo());
        public ApplicationDefinitionInfo GetApplicationDefinition(string name) => Call(() => ApplicationDefinitions.FirstOrDefault(a => a.Name == name));
        public Task<ApplicationDefinitionInfo> GetApplicationDefinitionAsync(string name) => Task.FromResult(GetApplicationDefinition(name));
        public StorageAccountInfo GetElranexStorageAccount() => Call(() => ElranexStorageAccount);
        public Task<StorageAccountInfo> GetElranexStorageAccountAsync() => Task.FromResult(GetElranexStorageAccount());
        public ServicebusInfo GetElranexServicebus() => Call(() => ElranexServicebus);
        public Task<ServicebusInfo> GetElranexServicebusAsync() => Task.FromResult(GetElranexServicebus());
        public StorageAccountInfo GetStorageAccount() => Call(() => StorageAccount);
        public Task<StorageAccountInfo> GetStorageAccountAsync() => Task.FromResult(GetStorageAccount());

        /// <summary>
        /// A new access token for the application's log table on the organization's account.
        /// </summary>
        public StorageAccountInfo GetGlobalTraceLogStorageToken(string applicationName) =>
            Call(() => new StorageAccountInfo { AccountName = StorageAccount?.AccountName, SASToken = "tn=" + applicationName + "TraceLog&sig=" + Guid.NewGuid().ToString("N") });
        public Task<StorageAccountInfo> GetGlobalTraceLogStorageTokenAsync(string applicationName) => Task.FromResult(GetGlobalTraceLogStorageToken(applicationName));
        public StorageAccountInfo GetGlobalInfoLogStorageToken(string applicationName) =>
            Call(() => new StorageAccountInfo { AccountName = StorageAccount?.AccountName, SASToken = "tn=" + applicationName + "InfoLog&sig=" + Guid.NewGuid().ToString("N") });
        public Task<StorageAccountInfo> GetGlobalInfoLogStorageTokenAsync(string applicationName) => Task.FromResult(GetGlobalInfoLogStorageToken(applicationName));
        public ServicebusInfo GetServicebus() => Call(() => Servicebus);
        public Task<ServicebusInfo> GetServicebusAsync() => Task.FromResult(GetServicebus());

        public string GetOrganizationSetting(string name) => Call(() => Settings.TryGetValue(name, out var value) ? value : null);
        public Task<string> GetOrganizationSettingAsync(string name) => Task.FromResult(GetOrganizationSetting(name));
        public List<DeviceAppInfo> GetDeviceApps() => Call(() => DeviceApps.ToList());
        public Task<List<DeviceAppInfo>> GetDeviceAppsAsync() => Task.FromResult(GetDeviceApps());

        public UserInfo GetUserByUsername(string username) => Call(() => Users.Values.FirstOrDefault(u => u.GlobalUsername == username));
        public Task<UserInfo> GetUserByUsernameAsync(string username) => Task.FromResult(GetUserByUsername(username));
        public void EmailCertificate(Guid userId) => Call(() => EmailedCertificates.Add(User(userId).Id));
        public Task EmailCertificateAsync(Guid userId) { EmailCertificate(userId); return Task.FromResult(0); }

        public UserInfo CreateUser(string applicationOwner, string applicationUserId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword, string pfxPassword, DateTime validFrom, DateTime validTo, bool admin) => Call(() =>
        {
            var user = new UserInfo
            {
                Id = Guid.NewGuid(), ApplicationOwner = applicationOwner, ApplicationUserId = applicationUserId, Name = name, Department = department,
                Email = email, EmployeeNumber = employeeNumber, GlobalUsername = globalUsername, ValidFrom = validFrom, ValidTo = validTo, Admin = admin,
            };
            Users.Add(user.Id, user);
            return user;
        });
        public Task<UserInfo> CreateUserAsync(string applicationOwner, string applicationUserId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword, string pfxPassword, DateTime validFrom, DateTime validTo, bool admin) =>
            Task.FromResult(CreateUser(applicationOwner, applicationUserId, name, department, email, employeeNumber, globalUsername, globalPassword, pfxPassword, validFrom, validTo, admin));

        public UserInfo UpdateUser(Guid userId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword) => Call(() =>
        {
            var user = User(userId);
            user.Name = name;
            user.Department = department;
            user.Email = email;
            user.EmployeeNumber = employeeNumber;
            user.GlobalUsername = globalUsername;
            return user;
        });
        public Task<UserInfo> UpdateUserAsync(Guid userId, string name, string department, string email, string employeeNumber, string globalUsername, string globalPassword) =>
            Task.FromResult(UpdateUser(userId, name, department, email, employeeNumber, globalUsername, globalPassword));
        public void DeleteUser(Guid userId) => Call(() => Users.Remove(User(userId).Id));
        public Task DeleteUserAsync(Guid userId) { DeleteUser(userId); return Task.FromResult(0); }
        public UserInfo GetUserByGlobalId(Guid userId) => Call(() => Users.TryGetValue(userId, out var user) ? user : null);
        public Task<UserInfo> GetUserByGlobalIdAsync(Guid userId) => Task.FromResult(GetUserByGlobalId(userId));
        public List<UserInfo> GetUsers() => Call(() => Users.Values.ToList());
        public Task<List<UserInfo>> GetUsersAsync() => Task.FromResult(GetUsers());

        public ServerLicenseInfoResponse GetServerLicense(ServerLicenseInfoRequest request) =>
            Call<ServerLicenseInfoResponse>(() => throw new FaultException("The licence server refuses the request."));
        public Task<ServerLicenseInfoResponse> GetServerLicenseAsync(ServerLicenseInfoRequest request) => Task.FromResult(GetServerLicense(request));
        public void SynchronizeLicense(SynchronizeLicenseRequest request) =>
            Call(() => throw new FaultException("The licence server refuses the request."));
        public Task SynchronizeLicenseAsync(SynchronizeLicenseRequest request) { SynchronizeLicense(request); return Task.FromResult(0); }

        public List<GatewayInfo> GetGatewayInfos() => Call(() => Gateways.ToList());
        public Task<List<GatewayInfo>> GetGatewayInfosAsync() => Task.FromResult(GetGatewayInfos());
        public void EnableContentLogging() => Call(() => ContentLogging = true);
        public Task EnableContentLoggingAsync() { EnableContentLogging(); return Task.FromResult(0); }
        public void DisableContentLogging() => Call(() => ContentLogging = false);
        public Task DisableContentLoggingAsync() { DisableContentLogging(); return Task.FromResult(0); }
        public void EnableDatabaseLogging() => Call(() => DatabaseLogging = true);
        public Task EnableDatabaseLoggingAsync() { EnableDatabaseLogging(); return Task.FromResult(0); }
        public void DisableDatabaseLogging() => Call(() => DatabaseLogging = false);
        public Task DisableDatabaseLoggingAsync() { DisableDatabaseLogging(); return Task.FromResult(0); }
        public EventSubscriptionInfo GetEventSubscriptionInfo() => Call(() => new EventSubscriptionInfo());
        public Task<EventSubscriptionInfo> GetEventSubscriptionInfoAsync() => Task.FromResult(GetEventSubscriptionInfo());

        public void PublishEvent(string sender, string eventName, string jsonEventData, double timeToLiveInMinutes) =>
            Call(() => PublishedEvents.Add(string.Join("|", sender, eventName, jsonEventData, timeToLiveInMinutes)));
        public Task PublishEventAsync(string sender, string eventName, string jsonEventData, double timeToLiveInMinutes)
        {
            PublishEvent(sender, eventName, jsonEventData, timeToLiveInMinutes);
            return Task.FromResult(0);
        }
    }
}
