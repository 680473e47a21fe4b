namespace SolleRio.DataModel {
    
    /// <summary>
    /// Base of the asset entities (BoxAsset, Equipment, Facility, Tool).
    /// </summary>
    [System.Data.Services.Common.DataServiceKeyAttribute("Id")]
    public class Asset : global::System.ComponentModel.INotifyPropertyChanged {
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.Guid _Id;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _ResourceColor;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _Created;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private System.DateTime _LastUpdated;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _Index;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private long _SequenceNumber;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private int _Year;
        
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private bool _Blocked;
        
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
        public int ResourceColor {
            get {
                return _ResourceColor;
            }
            set {
                _ResourceColor = value;
                this.OnPropertyChanged("ResourceColor");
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
        public int Year {
            get {
                return _Year;
            }
            set {
                _Year = value;
                this.OnPropertyChanged("Year");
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void OnPropertyChanged(string property) {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(property));
        }
    }
}
