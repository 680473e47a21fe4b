namespace SolleRio.DataModel {
    
    /// <remarks/>
    [System.Data.Services.Common.DataServiceKeyAttribute("Id")]
    public class BundledProduct : Product {
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceCollection<BundledProductPart> _Products = new System.Data.Services.Client.DataServiceCollection<BundledProductPart>(null, System.Data.Services.Client.TrackingMode.None);
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static BundledProduct CreateBundledProduct(System.Guid ID, bool active, int itemTypeEnum, bool blocked, System.DateTime created, System.DateTime lastUpdated, int index, long sequenceNumber) {
            BundledProduct bundledProduct = new BundledProduct();
            bundledProduct.Id = ID;
            bundledProduct.Active = active;
            bundledProduct.ItemTypeEnum = itemTypeEnum;
            bundledProduct.Blocked = blocked;
            bundledProduct.Created = created;
            bundledProduct.LastUpdated = lastUpdated;
            bundledProduct.Index = index;
            bundledProduct.SequenceNumber = sequenceNumber;
            return bundledProduct;
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceCollection<BundledProductPart> Products {
            get {
                return _Products;
            }
            set {
                _Products = value;
                this.OnPropertyChanged("Products");
            }
        }
    }
    
    /// <remarks/>
    [System.Data.Services.Common.DataServiceKeyAttribute("Id")]
    public class SimpleProduct : Product {
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private bool _IsAbstract;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private SimpleProduct _ParentProduct;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceCollection<SimpleProduct> _Variants = new System.Data.Services.Client.DataServiceCollection<SimpleProduct>(null, System.Data.Services.Client.TrackingMode.None);
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static SimpleProduct CreateSimpleProduct(System.Guid ID, bool active, int itemTypeEnum, bool blocked, System.DateTime created, System.DateTime lastUpdated, int index, long sequenceNumber, bool isAbstract) {
            SimpleProduct simpleProduct = new SimpleProduct();
            simpleProduct.Id = ID;
            simpleProduct.Active = active;
            simpleProduct.ItemTypeEnum = itemTypeEnum;
            simpleProduct.Blocked = blocked;
            simpleProduct.Created = created;
            simpleProduct.LastUpdated = lastUpdated;
            simpleProduct.Index = index;
            simpleProduct.SequenceNumber = sequenceNumber;
            simpleProduct.IsAbstract = isAbstract;
            return simpleProduct;
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public bool IsAbstract {
            get {
                return _IsAbstract;
            }
            set {
                _IsAbstract = value;
                this.OnPropertyChanged("IsAbstract");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public SimpleProduct ParentProduct {
            get {
                return _ParentProduct;
            }
            set {
                _ParentProduct = value;
                this.OnPropertyChanged("ParentProduct");
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceCollection<SimpleProduct> Variants {
            get {
                return _Variants;
            }
            set {
                _Variants = value;
                this.OnPropertyChanged("Variants");
            }
        }
    }
}
