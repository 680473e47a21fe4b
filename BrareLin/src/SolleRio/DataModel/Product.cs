namespace SolleRio.DataModel {
    
    /// <summary>
    /// Base of the product entities (SimpleProduct, BundledProduct), kept in the Products entity set.
    /// </summary>
    [System.Data.Services.Common.DataServiceKeyAttribute("Id")]
    public class Product : global::System.ComponentModel.INotifyPropertyChanged {
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _Id;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private bool _Active;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _ItemTypeEnum;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private bool _Blocked;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _Created;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _LastUpdated;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _Index;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private long _SequenceNumber;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _ProductId;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _SKU;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _Name;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _DisplayName;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _Description;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private decimal _SalesPrice;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private decimal _CostPrice;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private decimal _Quantity;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private decimal _Width;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private decimal _Depth;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private decimal _Height;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _Workstation;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _Printer;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private bool _OnRequest;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _ExternalId;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _TeaserText;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _ProductText;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private string _TechnicalText;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceCollection<ColorDimension> _Colors = new System.Data.Services.Client.DataServiceCollection<ColorDimension>(null, System.Data.Services.Client.TrackingMode.None);
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceCollection<SizeDimension> _Sizes = new System.Data.Services.Client.DataServiceCollection<SizeDimension>(null, System.Data.Services.Client.TrackingMode.None);
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceCollection<ConfigDimension> _Configs = new System.Data.Services.Client.DataServiceCollection<ConfigDimension>(null, System.Data.Services.Client.TrackingMode.None);
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceCollection<Barcode> _Barcodes = new System.Data.Services.Client.DataServiceCollection<Barcode>(null, System.Data.Services.Client.TrackingMode.None);
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private DiscountGroup _DiscountGroup;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private TimeCategory _ProjectCategory;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Unit _Unit;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceCollection<UnitConversion> _UnitConversions = new System.Data.Services.Client.DataServiceCollection<UnitConversion>(null, System.Data.Services.Client.TrackingMode.None);
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private Vendor _Vendor;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private ProductGroup _ProductGroup;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceCollection<ProductCategory> _Categories = new System.Data.Services.Client.DataServiceCollection<ProductCategory>(null, System.Data.Services.Client.TrackingMode.None);
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceCollection<Product> _RelatedProducts = new System.Data.Services.Client.DataServiceCollection<Product>(null, System.Data.Services.Client.TrackingMode.None);
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private ImageReference _Image;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceCollection<ImageReference> _Images = new System.Data.Services.Client.DataServiceCollection<ImageReference>(null, System.Data.Services.Client.TrackingMode.None);
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Guid Id {
            get {
                return _Id;
            }
            set {
                _Id = value;
                this.OnPropertyChanged("Id");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public bool Active {
            get {
                return _Active;
            }
            set {
                _Active = value;
                this.OnPropertyChanged("Active");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int ItemTypeEnum {
            get {
                return _ItemTypeEnum;
            }
            set {
                _ItemTypeEnum = value;
                this.OnPropertyChanged("ItemTypeEnum");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public bool Blocked {
            get {
                return _Blocked;
            }
            set {
                _Blocked = value;
                this.OnPropertyChanged("Blocked");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.DateTime Created {
            get {
                return _Created;
            }
            set {
                _Created = value;
                this.OnPropertyChanged("Created");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.DateTime LastUpdated {
            get {
                return _LastUpdated;
            }
            set {
                _LastUpdated = value;
                this.OnPropertyChanged("LastUpdated");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public int Index {
            get {
                return _Index;
            }
            set {
                _Index = value;
                this.OnPropertyChanged("Index");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public long SequenceNumber {
            get {
                return _SequenceNumber;
            }
            set {
                _SequenceNumber = value;
                this.OnPropertyChanged("SequenceNumber");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string ProductId {
            get {
                return _ProductId;
            }
            set {
                _ProductId = value;
                this.OnPropertyChanged("ProductId");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string SKU {
            get {
                return _SKU;
            }
            set {
                _SKU = value;
                this.OnPropertyChanged("SKU");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string Name {
            get {
                return _Name;
            }
            set {
                _Name = value;
                this.OnPropertyChanged("Name");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string DisplayName {
            get {
                return _DisplayName;
            }
            set {
                _DisplayName = value;
                this.OnPropertyChanged("DisplayName");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string Description {
            get {
                return _Description;
            }
            set {
                _Description = value;
                this.OnPropertyChanged("Description");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public decimal SalesPrice {
            get {
                return _SalesPrice;
            }
            set {
                _SalesPrice = value;
                this.OnPropertyChanged("SalesPrice");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public decimal CostPrice {
            get {
                return _CostPrice;
            }
            set {
                _CostPrice = value;
                this.OnPropertyChanged("CostPrice");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public decimal Quantity {
            get {
                return _Quantity;
            }
            set {
                _Quantity = value;
                this.OnPropertyChanged("Quantity");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public decimal Width {
            get {
                return _Width;
            }
            set {
                _Width = value;
                this.OnPropertyChanged("Width");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public decimal Depth {
            get {
                return _Depth;
            }
            set {
                _Depth = value;
                this.OnPropertyChanged("Depth");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public decimal Height {
            get {
                return _Height;
            }
            set {
                _Height = value;
                this.OnPropertyChanged("Height");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string Workstation {
            get {
                return _Workstation;
            }
            set {
                _Workstation = value;
                this.OnPropertyChanged("Workstation");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string Printer {
            get {
                return _Printer;
            }
            set {
                _Printer = value;
                this.OnPropertyChanged("Printer");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public bool OnRequest {
            get {
                return _OnRequest;
            }
            set {
                _OnRequest = value;
                this.OnPropertyChanged("OnRequest");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string ExternalId {
            get {
                return _ExternalId;
            }
            set {
                _ExternalId = value;
                this.OnPropertyChanged("ExternalId");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string TeaserText {
            get {
                return _TeaserText;
            }
            set {
                _TeaserText = value;
                this.OnPropertyChanged("TeaserText");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string ProductText {
            get {
                return _ProductText;
            }
            set {
                _ProductText = value;
                this.OnPropertyChanged("ProductText");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public string TechnicalText {
            get {
                return _TechnicalText;
            }
            set {
                _TechnicalText = value;
                this.OnPropertyChanged("TechnicalText");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceCollection<ColorDimension> Colors {
            get {
                return _Colors;
            }
            set {
                _Colors = value;
                this.OnPropertyChanged("Colors");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceCollection<SizeDimension> Sizes {
            get {
                return _Sizes;
            }
            set {
                _Sizes = value;
                this.OnPropertyChanged("Sizes");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceCollection<ConfigDimension> Configs {
            get {
                return _Configs;
            }
            set {
                _Configs = value;
                this.OnPropertyChanged("Configs");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceCollection<Barcode> Barcodes {
            get {
                return _Barcodes;
            }
            set {
                _Barcodes = value;
                this.OnPropertyChanged("Barcodes");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public DiscountGroup DiscountGroup {
            get {
                return _DiscountGroup;
            }
            set {
                _DiscountGroup = value;
                this.OnPropertyChanged("DiscountGroup");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public TimeCategory ProjectCategory {
            get {
                return _ProjectCategory;
            }
            set {
                _ProjectCategory = value;
                this.OnPropertyChanged("ProjectCategory");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Unit Unit {
            get {
                return _Unit;
            }
            set {
                _Unit = value;
                this.OnPropertyChanged("Unit");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceCollection<UnitConversion> UnitConversions {
            get {
                return _UnitConversions;
            }
            set {
                _UnitConversions = value;
                this.OnPropertyChanged("UnitConversions");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public Vendor Vendor {
            get {
                return _Vendor;
            }
            set {
                _Vendor = value;
                this.OnPropertyChanged("Vendor");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public ProductGroup ProductGroup {
            get {
                return _ProductGroup;
            }
            set {
                _ProductGroup = value;
                this.OnPropertyChanged("ProductGroup");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceCollection<ProductCategory> Categories {
            get {
                return _Categories;
            }
            set {
                _Categories = value;
                this.OnPropertyChanged("Categories");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceCollection<Product> RelatedProducts {
            get {
                return _RelatedProducts;
            }
            set {
                _RelatedProducts = value;
                this.OnPropertyChanged("RelatedProducts");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public ImageReference Image {
            get {
                return _Image;
            }
            set {
                _Image = value;
                this.OnPropertyChanged("Image");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceCollection<ImageReference> Images {
            get {
                return _Images;
            }
            set {
                _Images = value;
                this.OnPropertyChanged("Images");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void OnPropertyChanged(string property) {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(property));
        }
    }
}
