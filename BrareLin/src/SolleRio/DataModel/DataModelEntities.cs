/*
 * Declares the SolleRio data-service entity types as plain auto-property classes. Keyed types
 * carry DataServiceKey("Id") and a Guid Id. Relations are either object references, several of
 * them self-references that form hierarchies, or DataServiceCollection lists, and some types
 * extend a base such as Image, ProductDimension, Vendor or PlanableTask. Every collection starts
 * empty with TrackingMode.None, so a new instance never has a null list, and adding to that list
 * registers nothing with a DataServiceContext. Two-way links such as PriceList.PriceListLines and
 * PriceListLine.PriceList are independent properties that callers must set on both sides. The
 * types hold no logic.
 */
namespace SolleRio.DataModel
{
    using System;
    using System.Data.Services.Client;
    using System.Data.Services.Common;

    [DataServiceKey("Id")]
    public class BoxAssetLine
    {
        /// <summary>
        /// This is the key named by DataServiceKey. Until a value is assigned it is Guid.Empty, the
        /// same for every new instance.
        /// </summary>
        public Guid Id { get; set; }
    }

    [DataServiceKey("Id")]
    public class BundledProductPart
    {
        public Guid Id { get; set; }
    }

    [DataServiceKey("Id")]
    public class TaggedBarcodeSegment
    {
        public Guid Id { get; set; }
        /// <summary>
        /// This segment is identified by Index as well as by InternalName and TagName, and Value
        /// holds its part of the barcode. TaggedSizedBarcodeSegment below carries a Length instead,
        /// and has neither Index nor InternalName.
        /// </summary>
        public int Index { get; set; }
        public string InternalName { get; set; }
        public string TagName { get; set; }
        public string Value { get; set; }
    }

    [DataServiceKey("Id")]
    public class TaggedSizedBarcodeSegment
    {
        public Guid Id { get; set; }
        public string TagName { get; set; }
        public int Length { get; set; }
        public string Value { get; set; }
    }

    [DataServiceKey("Id")]
    public class Image
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    [DataServiceKey("Id")]
    public class ClassicStorageAccountImage : Image
    {
        public string BlobContainerName { get; set; }
        public string BlobFullName { get; set; }
        public string BlobName { get; set; }
        public string StorageAccountName { get; set; }
        /// <summary>
        /// This references the folder entity itself. Image_CreateRequest carries both a Folder
        /// object and a FolderPath string for one upload.
        /// </summary>
        public ImageFolder Folder { get; set; }
    }

    [DataServiceKey("Id")]
    public class ImageFolder
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// This self-reference lets folders nest. Building a folder's full path means following
        /// ParentFolder one step at a time.
        /// </summary>
        public ImageFolder ParentFolder { get; set; }
    }

    [DataServiceKey("Id")]
    public class ProductDimension
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    /// <summary>
    /// ColorDimension, SizeDimension and ConfigDimension each add one string id to the Id, Name and
    /// Code they inherit from ProductDimension. Product keeps them in three separate collections:
    /// Colors, Sizes and Configs.
    /// </summary>
    [DataServiceKey("Id")]
    public class ColorDimension : ProductDimension
    {
        public string ColorId { get; set; }
    }

    [DataServiceKey("Id")]
    public class SizeDimension : ProductDimension
    {
        public string SizeId { get; set; }
    }

    [DataServiceKey("Id")]
    public class ConfigDimension : ProductDimension
    {
        public string ConfigId { get; set; }
    }

    [DataServiceKey("Id")]
    public class Barcode
    {
        public Guid Id { get; set; }
        public string BarcodeString { get; set; }
        /// <summary>
        /// This references a BarcodeType entity rather than storing a code string, so the type's
        /// Name and Code are read through that object.
        /// </summary>
        public BarcodeType BarcodeType { get; set; }
    }

    [DataServiceKey("Id")]
    public class BarcodeType
    {
        public Guid Id { get; set; }
        public string BarcodeTypeId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    [DataServiceKey("Id")]
    public class DiscountGroup
    {
        public Guid Id { get; set; }
        public string DiscountGroupId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    [DataServiceKey("Id")]
    public class TimeCategory
    {
        public Guid Id { get; set; }
        public string CategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// This is kept as a plain int, like RoundingEnum and TimeSplitRule.DayOfWeekEnum. Any int
        /// is accepted, and the property checks no range.
        /// </summary>
        public int RegistrationTypeEnum { get; set; }
        public int RoundingEnum { get; set; }
        /// <summary>
        /// A decimal defaults to 0, so this value alone cannot show whether a limit was set.
        /// MaxHoursEnabled is the separate flag beside it.
        /// </summary>
        public decimal MaxHoursPerDay { get; set; }
        public bool MaxHoursEnabled { get; set; }
        public bool Active { get; set; }
        public PayrollCategory PayrollCategory { get; set; }
        /// <summary>
        /// The collection is created with no items, no context and TrackingMode.None. A new
        /// TimeCategory therefore never has a null list, and items added to it are not reported to
        /// a DataServiceContext. The public setter can still replace the list, including with null.
        /// </summary>
        public DataServiceCollection<TimeCategoryGroup> TimeCategoryGroups { get; set; } = new DataServiceCollection<TimeCategoryGroup>(null, TrackingMode.None);
        public DataServiceCollection<TimeSplitRule> SplitRules { get; set; } = new DataServiceCollection<TimeSplitRule>(null, TrackingMode.None);
        /// <summary>
        /// This holds the same TimeSplitRule type as SplitRules. Only membership in one list or the
        /// other separates the two kinds of rule here.
        /// </summary>
        public DataServiceCollection<TimeSplitRule> OverrideSplitRules { get; set; } = new DataServiceCollection<TimeSplitRule>(null, TrackingMode.None);
    }

    [DataServiceKey("Id")]
    public class TimeCategoryGroup
    {
        public Guid Id { get; set; }
    }

    [DataServiceKey("Id")]
    public class PayrollCategory
    {
        public Guid Id { get; set; }
        public string CategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    [DataServiceKey("Id")]
    public class TimeSplitRule
    {
        public Guid Id { get; set; }
        public string RuleId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DayOfWeekEnum { get; set; }
        /// <summary>
        /// This points back to a TimeCategory, so categories and rules can reference each other in
        /// both directions. Each side is its own property, and setting one does not set the other.
        /// </summary>
        public TimeCategory OverrideCategory { get; set; }
        public bool StandardTime { get; set; }
        /// <summary>
        /// The start and stop times are stored as longs rather than TimeSpans. Read with new
        /// TimeSpan(ticks), where one tick is 100 ns, 08:00 is 8 × 3600 × 10,000,000 =
        /// 288,000,000,000.
        /// </summary>
        public long StartTime_Ticks { get; set; }
        public long StopTime_Ticks { get; set; }
        public bool Enabled { get; set; }
    }

    [DataServiceKey("Id")]
    public class Unit
    {
        public Guid Id { get; set; }
        public string UnitId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    [DataServiceKey("Id")]
    public class UnitConversion
    {
        public Guid Id { get; set; }
        /// <summary>
        /// A UnitConversion pairs a Unit with a decimal Quantity, and Product.UnitConversions holds
        /// a list of these.
        /// </summary>
        public Unit Unit { get; set; }
        public decimal Quantity { get; set; }
    }

    [DataServiceKey("Id")]
    public class Vendor
    {
        public Guid Id { get; set; }
        public string VendorId { get; set; }
        public string Name { get; set; }
        public string VatNumber { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public int ResourceColor { get; set; }
        public string Street { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        /// <summary>
        /// PriceList and Currency are references to full entities, so a Vendor and everything that
        /// shares the same PriceList object see one instance.
        /// </summary>
        public PriceList PriceList { get; set; }
        public Currency Currency { get; set; }
    }

    /// <summary>
    /// ShipmentVendor adds no members. It inherits every Vendor property, and only its type tells
    /// it apart.
    /// </summary>
    [DataServiceKey("Id")]
    public class ShipmentVendor : Vendor
    {
    }

    [DataServiceKey("Id")]
    public class PriceList
    {
        public Guid Id { get; set; }
        public string PricelistId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int TypeEnum { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// From and To are nullable, unlike the non-nullable dates elsewhere. A null bound stays
        /// null instead of turning into DateTime.MinValue.
        /// </summary>
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
        /// <summary>
        /// These lines and each line's PriceList property are set separately. Adding a line here
        /// does not fill in its PriceList, and the reverse is also true.
        /// </summary>
        public DataServiceCollection<PriceListLine> PriceListLines { get; set; } = new DataServiceCollection<PriceListLine>(null, TrackingMode.None);
    }

    [DataServiceKey("Id")]
    public class PriceListLine
    {
        public Guid Id { get; set; }
        public string LineId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int TypeEnum { get; set; }
        public string ItemRelationId { get; set; }
        public decimal DB { get; set; }
        public decimal PriceDiscount { get; set; }
        public decimal Price { get; set; }
        public decimal Qty { get; set; }
        public PriceList PriceList { get; set; }
    }

    [DataServiceKey("Id")]
    public class Currency
    {
        public Guid Id { get; set; }
        public string CurrencyId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    [DataServiceKey("Id")]
    public class ProductGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ParentGroup is a self-reference that lets groups nest. Catalog and Image are separate
        /// references on each group.
        /// </summary>
        public ProductGroup ParentGroup { get; set; }
        public ProductCatalog Catalog { get; set; }
        public Image Image { get; set; }
    }

    [DataServiceKey("Id")]
    public class ProductCategory
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// ParentCategory is a self-reference, as in ProductGroup. Product links to one
        /// ProductGroup but holds a whole collection of categories.
        /// </summary>
        public ProductCategory ParentCategory { get; set; }
        public Image Image { get; set; }
    }

    [DataServiceKey("Id")]
    public class ProductCatalog
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Image Image { get; set; }
    }

    [DataServiceKey("Id")]
    public class Customer
    {
        public Guid Id { get; set; }
    }

    [DataServiceKey("Id")]
    public class Employee
    {
        public Guid Id { get; set; }
    }

    [DataServiceKey("Id")]
    public class BusinessRelation
    {
        public Guid Id { get; set; }
    }

    [DataServiceKey("Id")]
    public class PlanableTask
    {
        public Guid Id { get; set; }
    }

    /// <summary>
    /// Project adds no members and inherits Id and the key from PlanableTask.
    /// </summary>
    [DataServiceKey("Id")]
    public class Project : PlanableTask
    {
    }

    [DataServiceKey("Id")]
    public class SalesChannel
    {
        public Guid Id { get; set; }
        public DataServiceCollection<SalesChannelEntry> ChannelEntries { get; set; } = new DataServiceCollection<SalesChannelEntry>(null, TrackingMode.None);
    }

    [DataServiceKey("Id")]
    public class SalesChannelEntry
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Filter is stored as free text. None of the channel entry classes parse or check it.
        /// </summary>
        public string Filter { get; set; }
    }

    [DataServiceKey("Id")]
    public class CustomerChannelEntry
    {
        public Guid Id { get; set; }
        public string Filter { get; set; }
        /// <summary>
        /// This points at a SalesChannel, whose ChannelEntries collection holds SalesChannelEntry
        /// items. A CustomerChannelEntry therefore cannot sit in that collection itself.
        /// </summary>
        public SalesChannel Channel { get; set; }
    }

    [DataServiceKey("Id")]
    public class EmployeeSalesChannel
    {
        public Guid Id { get; set; }
        /// <summary>
        /// The three lists each hold a different entry type, and each starts empty and untracked.
        /// </summary>
        public DataServiceCollection<EmployeeCustomerChannelEntry> CustomerChannelEntries { get; set; } = new DataServiceCollection<EmployeeCustomerChannelEntry>(null, TrackingMode.None);
        public DataServiceCollection<EmployeeProjectChannelEntry> ProjectChannelEntries { get; set; } = new DataServiceCollection<EmployeeProjectChannelEntry>(null, TrackingMode.None);
        public DataServiceCollection<EmployeeBusinessRelChannelEntry> BusinessRelChannelEntries { get; set; } = new DataServiceCollection<EmployeeBusinessRelChannelEntry>(null, TrackingMode.None);
    }

    [DataServiceKey("Id")]
    public class EmployeeSalesChannelEntry
    {
        public Guid Id { get; set; }
        public string Filter { get; set; }
        /// <summary>
        /// EmployeeSalesChannel's lists hold other entry types, so an EmployeeSalesChannelEntry
        /// reaches its channel only through this reference.
        /// </summary>
        public EmployeeSalesChannel Channel { get; set; }
    }

    [DataServiceKey("Id")]
    public class EmployeeCustomerChannelEntry
    {
        public Guid Id { get; set; }
        public string Filter { get; set; }
    }

    [DataServiceKey("Id")]
    public class EmployeeProjectChannelEntry
    {
        public Guid Id { get; set; }
        public string Filter { get; set; }
    }

    [DataServiceKey("Id")]
    public class EmployeeBusinessRelChannelEntry
    {
        public Guid Id { get; set; }
        public string Filter { get; set; }
    }

    [DataServiceKey("Id")]
    public class FileContent
    {
        public Guid Id { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Content holds the whole file as one array in memory.
        /// </summary>
        public byte[] Content { get; set; }
    }

    [DataServiceKey("Id")]
    public class DataSourceContainer
    {
        public Guid Id { get; set; }
    }

    [DataServiceKey("Id")]
    public class ElranexReport
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public FileContent FileContent { get; set; }
        /// <summary>
        /// DataSource uses the FileContent type as FileContent does. The two are separate
        /// references and may point at different entities.
        /// </summary>
        public FileContent DataSource { get; set; }
        public DataServiceCollection<DataSourceContainer> DataSourceContainers { get; set; } = new DataServiceCollection<DataSourceContainer>(null, TrackingMode.None);
    }

    [DataServiceKey("Id")]
    public class ArchivedDocument
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string FolderPath { get; set; }
        /// <summary>
        /// This is an int, while ArchiveDocument_CreateRequest types its FileTypeEnum as
        /// ReportFileServiceType. Moving the value between the two needs an explicit cast.
        /// </summary>
        public int FileTypeEnum { get; set; }
        /// <summary>
        /// Expires is non-nullable, so an archived document always has a date here, and an unset
        /// one reads as DateTime.MinValue.
        /// </summary>
        public DateTime Expires { get; set; }
        public FileContent FileContent { get; set; }
    }

    /// <summary>
    /// From here to the end of the namespace, the classes declare no members and no DataServiceKey
    /// attribute, so an instance has no Id to be identified by.
    /// </summary>
    public class DomainObjectExtension
    {
    }

    public class CompanyInfo
    {
    }

    public class Document
    {
    }

    public class DocumentCategory
    {
    }

    public class DocumentType
    {
    }

    public class Documentation
    {
    }

    public class BeaconGroup
    {
    }

    public class Beacon
    {
    }

    public class SchemaType
    {
    }

    public class SchemaInstance
    {
    }

    public class ExpenseReceipt
    {
    }

    public class MilageJournal
    {
    }

    public class TripReport
    {
    }

    public class PaymentTransactionBatch
    {
    }

    public class PaymentTransaction
    {
    }

    public class PaymentCategory
    {
    }

    public class ExpenseCategory
    {
    }

    public class PaymentType
    {
    }

    public class ProjectJournal
    {
    }

    public class Absence
    {
    }

    public class AbsenceGroup
    {
    }

    public class Workrule
    {
    }

    public class WorkBreak
    {
    }

    public class Signature
    {
    }

    public class TaskType
    {
    }

    public class ProjectReasonType
    {
    }

    public class ServiceObject
    {
    }

    public class ServiceObjectLine
    {
    }

    public class TimeJournal
    {
    }

    public class Opportunity
    {
    }

    public class TourPool
    {
    }

    public class SalesOrder
    {
    }

    public class SalesLine
    {
    }

    public class SalesPaymentLine
    {
    }

    public class CustomerGroup
    {
    }

    public class DeliveryMode
    {
    }

    public class Location
    {
    }

    public class PaymentGroup
    {
    }

    public class DeliveryVendor
    {
    }

    public class ContactPerson
    {
    }

    public class Production
    {
    }

    public class WorkCenter
    {
    }

    public class InventLocation
    {
    }

    public class WMSLocation
    {
    }

    public class ProductionRoute
    {
    }

    public class ProductRoute
    {
    }

    public class ProductBOM
    {
    }

    public class ProductBOMLine
    {
    }

    public class ProductionBOMLine
    {
    }

    public class ProductOperation
    {
    }

    public class FlexService
    {
    }

    public class FlexServiceType
    {
    }

    public class Department
    {
    }

    public class EmployeeGroup
    {
    }

    public class Competence
    {
    }

    public class CompetenceGroup
    {
    }

    public class Machine
    {
    }

    public class VirtualResource
    {
    }

    public class SpfSymptomType
    {
    }

    public class SpfProblemType
    {
    }

    public class SpfFixType
    {
    }

    public class ElranexDashboard
    {
    }

    public class DashboardSlideShow
    {
    }

    public class DashboardSlideShowEntry
    {
    }

    public class BusinessActivity
    {
    }

    public class BusinessGroup
    {
    }

    public class SegmentGroup
    {
    }

    public class GatewayPrinter
    {
    }

    public class BarcodeConfigType
    {
    }

    public class BarcodeSegmentType
    {
    }

    /// <summary>
    /// PositionalBarcodeConfig is declared without a base class, so it does not inherit from
    /// BarcodeConfig or get its virtual ProcessBarcode.
    /// </summary>
    public class PositionalBarcodeConfig
    {
    }

    public class PositionalBarcodeSegment
    {
    }
}
