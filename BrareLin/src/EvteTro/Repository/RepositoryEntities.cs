/*
 * Declares the entity shapes used with a data service. Each class is partial and marked with
 * DataServiceKey("Id"), so the client library identifies every instance by its Guid Id.
 * Organization, User, MasterUser, Partner and PartnerUser add names, e-mail addresses and a
 * ValidFrom/ValidTo pair, and the three user types also have an IsAdmin flag. The other classes
 * declare only the key. Links between records are bare Guid values (User.OrganizationId,
 * PartnerUser.PartnerId) rather than object references, so nothing related is loaded with a record
 * or kept in step with it. The types hold no logic and share no state.
 */
namespace EvteTro.Repository {
    using System;
    using System.Data.Services.Common;

    [DataServiceKeyAttribute("Id")]
    public partial class Organization {
        /// <summary>
        /// This is the key property named by the attribute. A Guid that is never assigned reads as
        /// Guid.Empty, and every such instance of these types would share that value.
        /// </summary>
        public Guid Id { get; set; }
        public string OrganizationName { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// ValidFrom and ValidTo are non-nullable, so an unset bound reads as DateTime.MinValue
        /// rather than null. User, MasterUser, Partner and PartnerUser repeat the same pair.
        /// </summary>
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class Servicebus {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class StorageAccount {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class User {
        public Guid Id { get; set; }
        /// <summary>
        /// This is a plain Guid value, not a navigation property. Loading a User brings no related
        /// object with it, and changing this value updates nothing else.
        /// </summary>
        public Guid OrganizationId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string ApplicationOwner { get; set; }
        public string ApplicationUserId { get; set; }
        public string EmployeeNumber { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public bool IsAdmin { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class Certificate {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class AzureAD {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class AzureNotificationHub {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class DeviceApp {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class OrganizationSetting {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class MasterUser {
        /// <summary>
        /// MasterUser has the same name, e-mail, validity and IsAdmin fields as User, but no
        /// OrganizationId and no application or employee fields.
        /// </summary>
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public bool IsAdmin { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class Partner {
        public Guid Id { get; set; }
        public string PartnerName { get; set; }
        public string Email { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class PartnerUser {
        public Guid Id { get; set; }
        /// <summary>
        /// Like User.OrganizationId, this is a bare Guid link, so the class holds no object to
        /// follow.
        /// </summary>
        public Guid PartnerId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public bool IsAdmin { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class DatabaseInfo {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class BundleDevice {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class BundleLicense {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class ElranexDevice {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class ElranexServerLicense {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class AzureSubscription {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class EmailTemplate {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class WinAzure_ServicePrincipal {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class ApplicationDefinition {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class StorageTable {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class EvteTroSetup {
        public Guid Id { get; set; }
    }

    [DataServiceKeyAttribute("Id")]
    public partial class EvteTroSetupSetting {
        public Guid Id { get; set; }
    }
}
