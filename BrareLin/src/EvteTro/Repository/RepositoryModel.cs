#pragma warning disable 1591

namespace EvteTro.Repository {
    using System;
    using System.Data.Services.Common;
    using System.Data.Services.Client;
    using System.Data.Services;
    using Microsoft.Data.OData;
    using System.Security.Cryptography.X509Certificates;
    using System.Web;
    
    public class RepositoryModel : System.Data.Services.Client.DataServiceContext
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<Organization> _Organization;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<Servicebus> _Servicebus;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<StorageAccount> _StorageAccount;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<User> _User;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<Certificate> _Certificate;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<AzureAD> _AzureAD;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<AzureNotificationHub> _AzureNotificationHub;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<DeviceApp> _DeviceApp;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<OrganizationSetting> _OrganizationSetting;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<MasterUser> _MasterUser;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<Partner> _Partner;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<PartnerUser> _PartnerUser;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<DatabaseInfo> _DatabaseInfo;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<BundleDevice> _BundleDevice;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<BundleLicense> _BundleLicense;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<ElranexDevice> _ElranexDevice;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<ElranexServerLicense> _ElranexServerLicense;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<AzureSubscription> _AzureSubscription;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<EmailTemplate> _EmailTemplate;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<WinAzure_ServicePrincipal> _WinAzure_ServicePrincipal;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<ApplicationDefinition> _ApplicationDefinition;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<StorageTable> _StorageTable;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<EvteTroSetup> _EvteTroSetup;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<EvteTroSetupSetting> _EvteTroSetupSetting;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public RepositoryModel(System.Uri serviceRoot) : 
                base(serviceRoot, System.Data.Services.Common.DataServiceProtocolVersion.V3)
        {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<Organization> Organization
        {
            get 
            {
                if ((this._Organization == null))
                {
                    this._Organization = base.CreateQuery<Organization>("Organization");
                }
                return this._Organization;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<Servicebus> Servicebus
        {
            get 
            {
                if ((this._Servicebus == null))
                {
                    this._Servicebus = base.CreateQuery<Servicebus>("Servicebus");
                }
                return this._Servicebus;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<StorageAccount> StorageAccount
        {
            get 
            {
                if ((this._StorageAccount == null))
                {
                    this._StorageAccount = base.CreateQuery<StorageAccount>("StorageAccount");
                }
                return this._StorageAccount;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<User> User
        {
            get 
            {
                if ((this._User == null))
                {
                    this._User = base.CreateQuery<User>("User");
                }
                return this._User;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<Certificate> Certificate
        {
            get 
            {
                if ((this._Certificate == null))
                {
                    this._Certificate = base.CreateQuery<Certificate>("Certificate");
                }
                return this._Certificate;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<AzureAD> AzureAD
        {
            get 
            {
                if ((this._AzureAD == null))
                {
                    this._AzureAD = base.CreateQuery<AzureAD>("AzureAD");
                }
                return this._AzureAD;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<AzureNotificationHub> AzureNotificationHub
        {
            get 
            {
                if ((this._AzureNotificationHub == null))
                {
                    this._AzureNotificationHub = base.CreateQuery<AzureNotificationHub>("AzureNotificationHub");
                }
                return this._AzureNotificationHub;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<DeviceApp> DeviceApp
        {
            get 
            {
                if ((this._DeviceApp == null))
                {
                    this._DeviceApp = base.CreateQuery<DeviceApp>("DeviceApp");
                }
                return this._DeviceApp;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<OrganizationSetting> OrganizationSetting
        {
            get 
            {
                if ((this._OrganizationSetting == null))
                {
                    this._OrganizationSetting = base.CreateQuery<OrganizationSetting>("OrganizationSetting");
                }
                return this._OrganizationSetting;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<MasterUser> MasterUser
        {
            get 
            {
                if ((this._MasterUser == null))
                {
                    this._MasterUser = base.CreateQuery<MasterUser>("MasterUser");
                }
                return this._MasterUser;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<Partner> Partner
        {
            get 
            {
                if ((this._Partner == null))
                {
                    this._Partner = base.CreateQuery<Partner>("Partner");
                }
                return this._Partner;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<PartnerUser> PartnerUser
        {
            get 
            {
                if ((this._PartnerUser == null))
                {
                    this._PartnerUser = base.CreateQuery<PartnerUser>("PartnerUser");
                }
                return this._PartnerUser;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<DatabaseInfo> DatabaseInfo
        {
            get 
            {
                if ((this._DatabaseInfo == null))
                {
                    this._DatabaseInfo = base.CreateQuery<DatabaseInfo>("DatabaseInfo");
                }
                return this._DatabaseInfo;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<BundleDevice> BundleDevice
        {
            get 
            {
                if ((this._BundleDevice == null))
                {
                    this._BundleDevice = base.CreateQuery<BundleDevice>("BundleDevice");
                }
                return this._BundleDevice;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<BundleLicense> BundleLicense
        {
            get 
            {
                if ((this._BundleLicense == null))
                {
                    this._BundleLicense = base.CreateQuery<BundleLicense>("BundleLicense");
                }
                return this._BundleLicense;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<ElranexDevice> ElranexDevice
        {
            get 
            {
                if ((this._ElranexDevice == null))
                {
                    this._ElranexDevice = base.CreateQuery<ElranexDevice>("ElranexDevice");
                }
                return this._ElranexDevice;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<ElranexServerLicense> ElranexServerLicense
        {
            get 
            {
                if ((this._ElranexServerLicense == null))
                {
                    this._ElranexServerLicense = base.CreateQuery<ElranexServerLicense>("ElranexServerLicense");
                }
                return this._ElranexServerLicense;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<AzureSubscription> AzureSubscription
        {
            get 
            {
                if ((this._AzureSubscription == null))
                {
                    this._AzureSubscription = base.CreateQuery<AzureSubscription>("AzureSubscription");
                }
                return this._AzureSubscription;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<EmailTemplate> EmailTemplate
        {
            get 
            {
                if ((this._EmailTemplate == null))
                {
                    this._EmailTemplate = base.CreateQuery<EmailTemplate>("EmailTemplate");
                }
                return this._EmailTemplate;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<WinAzure_ServicePrincipal> WinAzure_ServicePrincipal
        {
            get 
            {
                if ((this._WinAzure_ServicePrincipal == null))
                {
                    this._WinAzure_ServicePrincipal = base.CreateQuery<WinAzure_ServicePrincipal>("WinAzure_ServicePrincipal");
                }
                return this._WinAzure_ServicePrincipal;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<ApplicationDefinition> ApplicationDefinition
        {
            get 
            {
                if ((this._ApplicationDefinition == null))
                {
                    this._ApplicationDefinition = base.CreateQuery<ApplicationDefinition>("ApplicationDefinition");
                }
                return this._ApplicationDefinition;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<StorageTable> StorageTable
        {
            get 
            {
                if ((this._StorageTable == null))
                {
                    this._StorageTable = base.CreateQuery<StorageTable>("StorageTable");
                }
                return this._StorageTable;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<EvteTroSetup> EvteTroSetup
        {
            get 
            {
                if ((this._EvteTroSetup == null))
                {
                    this._EvteTroSetup = base.CreateQuery<EvteTroSetup>("EvteTroSetup");
                }
                return this._EvteTroSetup;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<EvteTroSetupSetting> EvteTroSetupSetting
        {
            get 
            {
                if ((this._EvteTroSetupSetting == null))
                {
                    this._EvteTroSetupSetting = base.CreateQuery<EvteTroSetupSetting>("EvteTroSetupSetting");
                }
                return this._EvteTroSetupSetting;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToOrganization(Organization organization)
        {
            base.AddObject("Organization", organization);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToServicebus(Servicebus servicebus)
        {
            base.AddObject("Servicebus", servicebus);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToStorageAccount(StorageAccount storageAccount)
        {
            base.AddObject("StorageAccount", storageAccount);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToUser(User user)
        {
            base.AddObject("User", user);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToCertificate(Certificate certificate)
        {
            base.AddObject("Certificate", certificate);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToAzureAD(AzureAD azureAD)
        {
            base.AddObject("AzureAD", azureAD);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToAzureNotificationHub(AzureNotificationHub azureNotificationHub)
        {
            base.AddObject("AzureNotificationHub", azureNotificationHub);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToDeviceApp(DeviceApp deviceApp)
        {
            base.AddObject("DeviceApp", deviceApp);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToOrganizationSetting(OrganizationSetting organizationSetting)
        {
            base.AddObject("OrganizationSetting", organizationSetting);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToMasterUser(MasterUser masterUser)
        {
            base.AddObject("MasterUser", masterUser);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToPartner(Partner partner)
        {
            base.AddObject("Partner", partner);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToPartnerUser(PartnerUser partnerUser)
        {
            base.AddObject("PartnerUser", partnerUser);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToDatabaseInfo(DatabaseInfo databaseInfo)
        {
            base.AddObject("DatabaseInfo", databaseInfo);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToBundleDevice(BundleDevice bundleDevice)
        {
            base.AddObject("BundleDevice", bundleDevice);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToBundleLicense(BundleLicense bundleLicense)
        {
            base.AddObject("BundleLicense", bundleLicense);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToElranexDevice(ElranexDevice elranexDevice)
        {
            base.AddObject("ElranexDevice", elranexDevice);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToElranexServerLicense(ElranexServerLicense elranexServerLicense)
        {
            base.AddObject("ElranexServerLicense", elranexServerLicense);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToAzureSubscription(AzureSubscription azureSubscription)
        {
            base.AddObject("AzureSubscription", azureSubscription);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToEmailTemplate(EmailTemplate emailTemplate)
        {
            base.AddObject("EmailTemplate", emailTemplate);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToWinAzure_ServicePrincipal(WinAzure_ServicePrincipal winAzure_ServicePrincipal)
        {
            base.AddObject("WinAzure_ServicePrincipal", winAzure_ServicePrincipal);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToApplicationDefinition(ApplicationDefinition applicationDefinition)
        {
            base.AddObject("ApplicationDefinition", applicationDefinition);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToStorageTable(StorageTable storageTable)
        {
            base.AddObject("StorageTable", storageTable);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToEvteTroSetup(EvteTroSetup evteTroSetup)
        {
            base.AddObject("EvteTroSetup", evteTroSetup);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToEvteTroSetupSetting(EvteTroSetupSetting evteTroSetupSetting)
        {
            base.AddObject("EvteTroSetupSetting", evteTroSetupSetting);
        }

        X509Certificate2 clientCertificate;

        public RepositoryModel(X509Certificate2 clientCertificate, Uri serviceRoot)
            : this(serviceRoot)
        {
            this.ClientCertificate = clientCertificate;
        }

        public string JwtSecurityToken { get; set; }

        public string TraceCorrelationId { get; set; }

        public string TraceSourceApplication { get; set; }

        public X509Certificate2 ClientCertificate
        {
            get
            {
                return clientCertificate;
            }
            set
            {
                // Detach or attach the event handler for a client certificate.
                if (value == null)
                {
                    if (clientCertificate != null)
                    {
                        this.SendingRequest2 -= RepositoryModel_SendingRequest2;
                        this.ReceivingResponse -= RepositoryModel_ReceivingResponse;
                    }
                }
                else if (clientCertificate == null)
                {
                    this.SendingRequest2 += RepositoryModel_SendingRequest2;
                    this.ReceivingResponse += RepositoryModel_ReceivingResponse;
                }

                clientCertificate = value;
            }
        }

        private void RepositoryModel_SendingRequest2(object sender, SendingRequest2EventArgs e)
        {
            // Add the client certificate to the HTTP request.
            if (clientCertificate != null)
            {
                System.Data.Services.Client.HttpWebRequestMessage httpWebRequestMessage = e.RequestMessage as System.Data.Services.Client.HttpWebRequestMessage;


                if (httpWebRequestMessage != null)
                {
                    httpWebRequestMessage.HttpWebRequest.ClientCertificates.Add(ClientCertificate);
                    httpWebRequestMessage.SetHeader("Authorization", JwtSecurityToken);

                    if (!string.IsNullOrEmpty(TraceCorrelationId))
                    {
                        httpWebRequestMessage.SetHeader("TraceCorrelationId", TraceCorrelationId);
                    }

                    if (!string.IsNullOrEmpty(TraceSourceApplication))
                    {
                        httpWebRequestMessage.SetHeader("TraceSourceApplication", TraceSourceApplication);
                    }
                }
            }
        }

        private void RepositoryModel_ReceivingResponse(object sender, ReceivingResponseEventArgs e) 
        { 
            JwtSecurityToken = e.ResponseMessage?.GetHeader("Authorization"); 
        }

        // Organization
        public System.Data.Services.Client.DataServiceQuery<Organization> CreateOrganization(System.Guid organizationId, string organizationName, string email, string pfxPassword, System.DateTime validFrom, System.DateTime validTo, string storageAccountName, string storageAccountKey, string servicebusName, string servicebusKey, string servicebusIssuer = "RootManageSharedAccessKey")
        {
            return base.CreateQuery<Organization>("CreateOrganization").AddQueryOption("organizationId", "'" + HttpUtility.UrlEncode(organizationId.ToString()) + "'").AddQueryOption("organizationName", "'" + HttpUtility.UrlEncode(organizationName) + "'").AddQueryOption("email", "'" + HttpUtility.UrlEncode(email) + "'").AddQueryOption("pfxPassword", "'" + HttpUtility.UrlEncode(pfxPassword) + "'").AddQueryOption("validFrom", "'" + HttpUtility.UrlEncode(validFrom.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("validTo", "'" + HttpUtility.UrlEncode(validTo.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("storageAccountName", "'" + HttpUtility.UrlEncode(storageAccountName) + "'").AddQueryOption("storageAccountKey", "'" + HttpUtility.UrlEncode(storageAccountKey) + "'").AddQueryOption("servicebusName", "'" + HttpUtility.UrlEncode(servicebusName) + "'").AddQueryOption("servicebusIssuer", "'" + HttpUtility.UrlEncode(servicebusIssuer) + "'").AddQueryOption("servicebusKey", "'" + HttpUtility.UrlEncode(servicebusKey) + "'");
        }

        public System.Data.Services.Client.DataServiceQuery<Organization> UpdateOrganizationCertificate(System.Guid organizationId, string pfxPassword, System.DateTime validFrom, System.DateTime validTo)
        {
            return base.CreateQuery<Organization>("UpdateOrganizationCertificate").AddQueryOption("organizationId", "'" + HttpUtility.UrlEncode(organizationId.ToString()) + "'").AddQueryOption("pfxPassword", "'" + HttpUtility.UrlEncode(pfxPassword) + "'").AddQueryOption("validFrom", "'" + HttpUtility.UrlEncode(validFrom.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("validTo", "'" + HttpUtility.UrlEncode(validTo.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'");
        }

        public System.Data.Services.Client.DataServiceQuery<Organization> EmailOrganizationCertificate(System.Guid organizationId)
        {
            return base.CreateQuery<Organization>("EmailOrganizationCertificate").AddQueryOption("organizationId", "'" + HttpUtility.UrlEncode(organizationId.ToString()) + "'");
        }

        // User
        public System.Data.Services.Client.DataServiceQuery<User> CreateOrganizationUser(System.Guid organizationId, string name, string email, string pfxPassword, string applicationOwner, string applicationUserId, string employeeNumber, System.DateTime validFrom, System.DateTime validTo, bool isAdmin = false)
        {
            return base.CreateQuery<User>("CreateOrganizationUser").AddQueryOption("organizationId", "'" + HttpUtility.UrlEncode(organizationId.ToString()) + "'").AddQueryOption("name", "'" + HttpUtility.UrlEncode(name) + "'").AddQueryOption("email", "'" + HttpUtility.UrlEncode(email) + "'").AddQueryOption("pfxPassword", "'" + HttpUtility.UrlEncode(pfxPassword) + "'").AddQueryOption("applicationOwner", "'" + HttpUtility.UrlEncode(applicationOwner) + "'").AddQueryOption("applicationUserId", "'" + HttpUtility.UrlEncode(applicationUserId) + "'").AddQueryOption("employeeNumber", "'" + HttpUtility.UrlEncode(employeeNumber) + "'").AddQueryOption("validFrom", "'" + HttpUtility.UrlEncode(validFrom.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("validTo", "'" + HttpUtility.UrlEncode(validTo.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("isAdmin", "'" + HttpUtility.UrlEncode(isAdmin ? "1" : "0") + "'");
        }

        public System.Data.Services.Client.DataServiceQuery<User> UpdateUserCertificate(System.Guid organizationId, System.Guid userId, string pfxPassword, System.DateTime validFrom, System.DateTime validTo)
        {
            return base.CreateQuery<User>("UpdateUserCertificate").AddQueryOption("organizationId", "'" + HttpUtility.UrlEncode(organizationId.ToString()) + "'").AddQueryOption("userId", "'" + HttpUtility.UrlEncode(userId.ToString()) + "'").AddQueryOption("pfxPassword", "'" + HttpUtility.UrlEncode(pfxPassword) + "'").AddQueryOption("validFrom", "'" + HttpUtility.UrlEncode(validFrom.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("validTo", "'" + HttpUtility.UrlEncode(validTo.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'");
        }

        public System.Data.Services.Client.DataServiceQuery<User> EmailUserCertificate(System.Guid organizationId, System.Guid userId)
        {
            return base.CreateQuery<User>("EmailUserCertificate").AddQueryOption("organizationId", "'" + HttpUtility.UrlEncode(organizationId.ToString()) + "'").AddQueryOption("userId", "'" + HttpUtility.UrlEncode(userId.ToString()) + "'");
        }

        // Partner
        public System.Data.Services.Client.DataServiceQuery<Partner> CreatePartner(System.Guid partnerId, string partnerName, string email, string pfxPassword, System.DateTime validFrom, System.DateTime validTo)
        {
            return base.CreateQuery<Partner>("CreatePartner").AddQueryOption("partnerId", "'" + HttpUtility.UrlEncode(partnerId.ToString()) + "'").AddQueryOption("partnerName", "'" + HttpUtility.UrlEncode(partnerName) + "'").AddQueryOption("email", "'" + HttpUtility.UrlEncode(email) + "'").AddQueryOption("pfxPassword", "'" + HttpUtility.UrlEncode(pfxPassword) + "'").AddQueryOption("validFrom", "'" + HttpUtility.UrlEncode(validFrom.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("validTo", "'" + HttpUtility.UrlEncode(validTo.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'");
        }

        public System.Data.Services.Client.DataServiceQuery<Partner> UpdatePartnerCertificate(System.Guid partnerId, string pfxPassword, System.DateTime validFrom, System.DateTime validTo)
        {
            return base.CreateQuery<Partner>("UpdatePartnerCertificate").AddQueryOption("partnerId", "'" + HttpUtility.UrlEncode(partnerId.ToString()) + "'").AddQueryOption("pfxPassword", "'" + HttpUtility.UrlEncode(pfxPassword) + "'").AddQueryOption("validFrom", "'" + HttpUtility.UrlEncode(validFrom.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("validTo", "'" + HttpUtility.UrlEncode(validTo.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'");
        }

        public System.Data.Services.Client.DataServiceQuery<Partner> EmailPartnerCertificate(System.Guid partnerId)
        {
            return base.CreateQuery<Partner>("EmailPartnerCertificate").AddQueryOption("partnerId", "'" + HttpUtility.UrlEncode(partnerId.ToString()) + "'");
        }

        // PartnerUser
        public System.Data.Services.Client.DataServiceQuery<PartnerUser> CreatePartnerUser(System.Guid partnerId, string name, string email, string pfxPassword, System.DateTime validFrom, System.DateTime validTo, bool admin = false)
        {
            return base.CreateQuery<PartnerUser>("CreatePartnerUser").AddQueryOption("partnerId", "'" + HttpUtility.UrlEncode(partnerId.ToString()) + "'").AddQueryOption("name", "'" + HttpUtility.UrlEncode(name) + "'").AddQueryOption("email", "'" + HttpUtility.UrlEncode(email) + "'").AddQueryOption("pfxPassword", "'" + HttpUtility.UrlEncode(pfxPassword) + "'").AddQueryOption("validFrom", "'" + HttpUtility.UrlEncode(validFrom.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("validTo", "'" + HttpUtility.UrlEncode(validTo.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("isAdmin", "'" + HttpUtility.UrlEncode(admin ? "1" : "0") + "'");
        }

        public System.Data.Services.Client.DataServiceQuery<PartnerUser> UpdatePartnerUserCertificate(System.Guid partnerId, System.Guid userId, string pfxPassword, System.DateTime validFrom, System.DateTime validTo)
        {
            return base.CreateQuery<PartnerUser>("UpdatePartnerUserCertificate").AddQueryOption("partnerId", "'" + HttpUtility.UrlEncode(partnerId.ToString()) + "'").AddQueryOption("userId", "'" + HttpUtility.UrlEncode(userId.ToString()) + "'").AddQueryOption("pfxPassword", "'" + HttpUtility.UrlEncode(pfxPassword) + "'").AddQueryOption("validFrom", "'" + HttpUtility.UrlEncode(validFrom.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("validTo", "'" + HttpUtility.UrlEncode(validTo.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'");
        }

        public System.Data.Services.Client.DataServiceQuery<PartnerUser> EmailPartnerUserCertificate(System.Guid partnerId, System.Guid userId)
        {
            return base.CreateQuery<PartnerUser>("EmailPartnerUserCertificate").AddQueryOption("partnerId", "'" + HttpUtility.UrlEncode(partnerId.ToString()) + "'").AddQueryOption("userId", "'" + HttpUtility.UrlEncode(userId.ToString()) + "'");
        }

        // MasterUser
        public System.Data.Services.Client.DataServiceQuery<MasterUser> CreateMasterUser(string name, string email, string pfxPassword, System.DateTime validFrom, System.DateTime validTo, bool isAdmin)
        {
            return base.CreateQuery<MasterUser>("CreateMasterUser").AddQueryOption("name", "'" + HttpUtility.UrlEncode(name) + "'").AddQueryOption("email", "'" + HttpUtility.UrlEncode(email) + "'").AddQueryOption("pfxPassword", "'" + HttpUtility.UrlEncode(pfxPassword) + "'").AddQueryOption("validFrom", "'" + HttpUtility.UrlEncode(validFrom.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("validTo", "'" + HttpUtility.UrlEncode(validTo.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("isAdmin", "'" + HttpUtility.UrlEncode(isAdmin ? "1" : "0") + "'");
        }

        public System.Data.Services.Client.DataServiceQuery<MasterUser> EmailMasterUserCertificate(System.Guid userId)
        {
            return base.CreateQuery<MasterUser>("EmailMasterUserCertificate").AddQueryOption("userId", "'" + HttpUtility.UrlEncode(userId.ToString()) + "'");
        }

        public System.Data.Services.Client.DataServiceQuery<MasterUser> UpdateMasterUserCertificate(System.Guid userId, string pfxPassword, System.DateTime validFrom, System.DateTime validTo)
        {
            return base.CreateQuery<MasterUser>("UpdateMasterUserCertificate").AddQueryOption("userId", "'" + HttpUtility.UrlEncode(userId.ToString()) + "'").AddQueryOption("pfxPassword", "'" + HttpUtility.UrlEncode(pfxPassword) + "'").AddQueryOption("validFrom", "'" + HttpUtility.UrlEncode(validFrom.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'").AddQueryOption("validTo", "'" + HttpUtility.UrlEncode(validTo.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "'");
        }
    }
}
#pragma warning restore 1591
