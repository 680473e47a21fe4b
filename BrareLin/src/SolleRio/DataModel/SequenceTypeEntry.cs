/*
 * Extends the data source type entry with default numbering settings for each type: a prefix, a
 * mask and a sequence mode. The static SequenceTypes table holds one row per model type, keyed by
 * the type's namespace-qualified name, with the description as its display text.
 * DataSourceTypeEntry.DataSourceTypes returns this same array, so the table also serves as the
 * list of data source types and keeps its declaration order there. The entries and the table are
 * mutable statics shared by every reader in the process, so a change made through either property
 * shows up through both.
 */
namespace SolleRio.DataModel
{
    /// <summary>
    /// Inherits Name and Description, so code that only knows DataSourceTypeEntry can still list
    /// these entries, and overrides ToString so list displays show the description.
    /// </summary>
    public   class SequenceTypeEntry:DataSourceTypeEntry
        {
        /// <summary>
        /// Passes name and description to the base constructor and stores the three defaults as
        /// given, without validation. For example, the Beacon row passes its type's full name,
        /// "Beacon", "BEA" and "000", which leaves the mode at 0.
        /// </summary>
        public SequenceTypeEntry(string name, string description, string prefix_default, string mask_default, int sequenceMode_default = 0): base(name, description)
        { 
            // A null or empty prefix is kept as it is; the Employee row passes an empty prefix.
            Prefix_Default = prefix_default;
            // Every mask in the table is a run of the digit 0, from two to five characters long.
            Mask_Default = mask_default;

            // Stays 0 when the argument is omitted; no row in SequenceTypes passes it, so every
            // table entry has mode 0.
            SequenceMode_Default = sequenceMode_default;
        }

        /// <summary>
        /// Not unique across the table: Project and Product both use "P", so look entries up by
        /// Name rather than by prefix.
        /// </summary>
        public string Prefix_Default { get; set; }
        /// <summary>
        /// Stored only as a string; nothing in this class interprets its digits or its length.
        /// </summary>
        public string Mask_Default { get; set; }
        /// <summary>
        /// A plain int with no range check; this class gives no meaning to any particular value.
        /// </summary>
        public int SequenceMode_Default { get; set; }

        /// <summary>
        /// Lets list controls and string formatting show readable text such as "Sales order"
        /// instead of the class name.
        /// </summary>
        public override string ToString()
        {
            // Description is settable on the base class, so the displayed text follows later
            // changes, and this returns null if Description is null.
            return Description;
        }

        /// <summary>
        /// Built once, when SequenceTypeEntry's static fields are first initialised. Each
        /// typeof(...) is resolved at compile time, so renaming a model type or moving it to
        /// another namespace changes its Name string with it. The group comments only order the
        /// rows, and nothing in the code reads them. Setting this property replaces the whole array
        /// for every reader, including DataSourceTypes.
        /// </summary>
        public static SequenceTypeEntry[] SequenceTypes { get; set; } = new SequenceTypeEntry[] {
            //System
            new SequenceTypeEntry(typeof(CompanyInfo).FullName, "CompanyInfo", "COMPANY","0000"),
            new SequenceTypeEntry(typeof(Image).FullName, "Image", "IMG", "0000"),
            new SequenceTypeEntry(typeof(Document).FullName, "Document", "DOC", "0000"),
            new SequenceTypeEntry(typeof(DocumentCategory).FullName, "Document category", "DCAT", "00"),
            new SequenceTypeEntry(typeof(DocumentType).FullName, "Document type", "DTYP", "00"),
            new SequenceTypeEntry(typeof(Documentation).FullName, "Documentation", "DOCU", "0000"),
            new SequenceTypeEntry(typeof(BeaconGroup).FullName, "Beacon group", "BEAG", "00"),
            new SequenceTypeEntry(typeof(Beacon).FullName, "Beacon","BEA", "000"),
            new SequenceTypeEntry(typeof(SchemaType).FullName,"Schema type", "SCHEMA", "000"),
            new SequenceTypeEntry(typeof(SchemaInstance).FullName,"Schema instance","SCI", "0000"),
            new SequenceTypeEntry(typeof(FileContent).FullName,"File Content", "FILE", "0000"),
            new SequenceTypeEntry(typeof(ExpenseReceipt).FullName,"Expense receipts","EXP","0000"),
            new SequenceTypeEntry(typeof(MilageJournal).FullName,"Milage Journal","MJ","0000"),
            new SequenceTypeEntry(typeof(TripReport).FullName,"Trip Report","TR","000"),
            new SequenceTypeEntry(typeof(PaymentTransactionBatch).FullName,"Payment batch","PAYB","000"),
            new SequenceTypeEntry(typeof(PaymentTransaction).FullName,"Payment transaction","PAY","0000"),
            new SequenceTypeEntry(typeof(PaymentCategory).FullName,"Payment category","PAYC","00"),
            new SequenceTypeEntry(typeof(ExpenseCategory).FullName,"Expense category","EXPC","00"),
            new SequenceTypeEntry(typeof(PaymentType).FullName,"Payment type","PAYT","00"),
            new SequenceTypeEntry(typeof(Project).FullName, "Project","P","0000"),
            new SequenceTypeEntry(typeof(ProjectJournal).FullName, "Project Journal","PJ","0000"),
            new SequenceTypeEntry(typeof(Absence).FullName, "Absence","ABS","000"),
            new SequenceTypeEntry(typeof(AbsenceGroup).FullName, "Absence group","ABSG","00"),
            new SequenceTypeEntry(typeof(TimeCategory).FullName, "Time category","TC","00"),
            new SequenceTypeEntry(typeof(TimeCategoryGroup).FullName, "Time category group","TCG","00"),
            new SequenceTypeEntry(typeof(Workrule).FullName, "Work rule","WR","00"),
            new SequenceTypeEntry(typeof(WorkBreak).FullName, "Work break","WB","0000"),
            new SequenceTypeEntry(typeof(TimeSplitRule).FullName, "Time split rule","TSR","00"),
            new SequenceTypeEntry(typeof(Signature).FullName, "Signature","SIG","0000"),
            new SequenceTypeEntry(typeof(TaskType).FullName,"Task type","TT","000"),
            new SequenceTypeEntry(typeof(ProjectReasonType).FullName,"Project reason type","RTYP","000"),
            new SequenceTypeEntry(typeof(ServiceObject).FullName, "Service Object","SRV","000"),
            new SequenceTypeEntry(typeof(ServiceObjectLine).FullName,"Service Object Line","SRVL","00000"),
            new SequenceTypeEntry(typeof(TimeJournal).FullName, "Time Journal","TJ","000"),
            new SequenceTypeEntry(typeof(Opportunity).FullName, "Opportunity","OP","000"),
            new SequenceTypeEntry(typeof(TourPool).FullName, "Tour Pool","TOURP","000"),

            //Sales
            new SequenceTypeEntry(typeof(SalesOrder).FullName,"Sales order","SO","000"),
            new SequenceTypeEntry(typeof(SalesLine).FullName,"Sales line","SL","00000"),
            new SequenceTypeEntry(typeof(SalesPaymentLine).FullName,"Sales payment line","SLP","00000"),
            new SequenceTypeEntry(typeof(SalesChannel).FullName,"Sales channel","SC","000"),

            //Reciever
            new SequenceTypeEntry(typeof(Customer).FullName,"Customer","CUST","0000"),
            new SequenceTypeEntry(typeof(CustomerGroup).FullName,"Customer group","CG","000"),
            new SequenceTypeEntry(typeof(PriceList).FullName,"Pricelist","PL","000"),
            new SequenceTypeEntry(typeof(PriceListLine).FullName,"Pricelist line","PLI","00000"),
            new SequenceTypeEntry(typeof(DeliveryMode).FullName,"Delivery mode","DLVM","00"),
            new SequenceTypeEntry(typeof(Location).FullName,"Location","LOC","000"),
            new SequenceTypeEntry(typeof(Currency).FullName,"Currency","CUR","00"),
            new SequenceTypeEntry(typeof(PaymentGroup).FullName,"Payment group","PAYG","000"),

            //Suppliers
            new SequenceTypeEntry(typeof(DeliveryVendor).FullName,"Delivery vendor","DLVV","000"),
            new SequenceTypeEntry(typeof(ContactPerson).FullName,"Contact person","CONT","0000"),
            
            //Production
            new SequenceTypeEntry(typeof(Production).FullName,"Production","PROD","0000"),
            new SequenceTypeEntry(typeof(WorkCenter).FullName,"Work center","WRKC","000"),
            new SequenceTypeEntry(typeof(InventLocation).FullName,"Invent location","ILOC","000"),
            new SequenceTypeEntry(typeof(WMSLocation).FullName,"WMSLocation","WMSL","000"),
            new SequenceTypeEntry(typeof(ProductionRoute).FullName,"Production Route","ROUT","0000"),
            new SequenceTypeEntry(typeof(ProductRoute).FullName,"Product Route","PROUT","000"),
            new SequenceTypeEntry(typeof(ProductBOM).FullName,"Product BOM","PBOM","000"),
            new SequenceTypeEntry(typeof(ProductBOMLine).FullName,"Product BOM Line","PBOML","0000"),
            new SequenceTypeEntry(typeof(ProductionBOMLine).FullName,"Production BOM Line","BOML","0000"),
            new SequenceTypeEntry(typeof(ProductOperation).FullName,"Production Operation","POPR","0000"),

            //Product
            new SequenceTypeEntry(typeof(Product).FullName,"Product","P","0000"),
            new SequenceTypeEntry(typeof(DiscountGroup).FullName,"Discount group","DISCG","000"),
            new SequenceTypeEntry(typeof(BarcodeType).FullName,"Barcode type","BART","00"),
            new SequenceTypeEntry(typeof(Unit).FullName,"Unit","UNIT","00"),
            new SequenceTypeEntry(typeof(ColorDimension).FullName,"Color dimension","COL","000"),
            new SequenceTypeEntry(typeof(SizeDimension).FullName,"Size dimension","SIZ","000"),
            new SequenceTypeEntry(typeof(ConfigDimension).FullName,"Config dimension","CFG","000"),

            //Employee
            new SequenceTypeEntry(typeof(Employee).FullName,"Employee","","0000"),
            new SequenceTypeEntry(typeof(FlexService).FullName,"Flex service","FS","0000"),
            new SequenceTypeEntry(typeof(FlexServiceType).FullName,"Flex service type","FST","0000"),
            new SequenceTypeEntry(typeof(Department).FullName,"Department","DEP","00"),
            new SequenceTypeEntry(typeof(EmployeeGroup).FullName,"Employee group","EG","00"),
            new SequenceTypeEntry(typeof(Competence).FullName,"Competence","COM","000"),
            new SequenceTypeEntry(typeof(CompetenceGroup).FullName,"Competence group","COMG","00"),

            //Resource
            new SequenceTypeEntry(typeof(Asset).FullName, "Asset","A","000"),
            new SequenceTypeEntry(typeof(Facility).FullName,"Facility","FAC","000"),
            new SequenceTypeEntry(typeof(Equipment).FullName,"Equipment","EQUIP","000"),
            new SequenceTypeEntry(typeof(Tool).FullName,"Tool","TOOL","000"),
            new SequenceTypeEntry(typeof(Machine).FullName,"Machine","MC","000"),
            new SequenceTypeEntry(typeof(VirtualResource).FullName,"Virtual resource","VIRT","000"),


            //SPF
            new SequenceTypeEntry(typeof(SpfSymptomType).FullName,"Spf Symptom type","SYMPT","0000"),
            new SequenceTypeEntry(typeof(SpfProblemType).FullName,"Spf Problem type","PROBT","0000"),
            new SequenceTypeEntry(typeof(SpfFixType).FullName,"Spf Fix type","FIXT","0000"),
             //Elranex Dashboards

            new SequenceTypeEntry(typeof(ElranexDashboard).FullName,"Dashboard","DASH","000"),
            new SequenceTypeEntry(typeof(DashboardSlideShow).FullName,"Dashboard Slide Show","DASHS","000"),
            new SequenceTypeEntry(typeof(DashboardSlideShowEntry).FullName,"Dashboard Slide Show Entry","DASHSE","0000"),
            new SequenceTypeEntry(typeof(ElranexReport).FullName,"Report","REP","000"),

            //Business
            new SequenceTypeEntry(typeof(BusinessActivity).FullName,"Business activity","BUSACT","000"),
            new SequenceTypeEntry(typeof(BusinessRelation).FullName,"Business relation","BUSREL","000"),
            new SequenceTypeEntry(typeof(BusinessGroup).FullName,"Business group","BUSGRP","000"),
            new SequenceTypeEntry(typeof(SegmentGroup).FullName,"Segment group","SEGGRP","000"),

            //Signature
            new SequenceTypeEntry(typeof(ArchivedDocument).FullName,"Archived document","ADOC","00000"),

            //Gateway
            new SequenceTypeEntry(typeof(GatewayPrinter).FullName,"Gateway Printer","PRN","000"),

            //Barcode Config entries
            new SequenceTypeEntry(typeof(BarcodeConfigType).FullName,"Barcode Config Type","BACT","000"),

            new SequenceTypeEntry(typeof(BarcodeSegmentType).FullName,"Barcode Segment Type","BACST","000"),

            new SequenceTypeEntry(typeof(BarcodeConfig).FullName,"Barcode Config","BAC","000"),
            //Inherited BarcodeConfig types
            new SequenceTypeEntry(typeof(TaggedBarcodeConfig).FullName,"Tagged Barcode Config","TBAC","000"),
            new SequenceTypeEntry(typeof(PositionalBarcodeConfig).FullName,"Positional Barcode Config","PBAC","000"),
            new SequenceTypeEntry(typeof(TaggedSizedBarcodeConfig).FullName,"Tagged Sized Barcode Config","TSBAC","000"),
            

            new SequenceTypeEntry(typeof(TaggedBarcodeSegment).FullName,"Tagged Barcode Segment","TBAS","000"),
            new SequenceTypeEntry(typeof(PositionalBarcodeSegment).FullName,"Positional Barcode Segment","PBAS","000"),
            new SequenceTypeEntry(typeof(TaggedSizedBarcodeSegment).FullName,"Tagged Sized Barcode Segment","TSBAS","000"),

        };
    }
}
