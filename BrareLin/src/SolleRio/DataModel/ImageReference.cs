/*
 * Holds one image reference record for a data service client: an entity keyed by Id in the
 * "ImageReferences" set, with scalar fields for text, ordering and timestamps, plus references to
 * a DomainObjectExtension, an Image and a Product. CreateImageReference builds an instance by
 * passing every value-typed field through its property setter. Each setter stores the new value in
 * its backing field and then calls OnPropertyChanged with the property's name, so PropertyChanged
 * listeners see the updated value when the event fires. No validation or equality check happens,
 * so every assignment raises the event, even one that writes the same value again.
 */
namespace SolleRio.DataModel
{
    using System;
    using System.ComponentModel;
    using System.Data.Services.Common;
    
    
    /// <summary>
    /// There are no comments for SolleRio.DataModel.ImageReference in the schema.
    /// </summary>
    [global::System.Data.Services.Common.EntitySetAttribute("ImageReferences")]
    [global::System.Data.Services.Common.DataServiceKeyAttribute("Id")]
    public class ImageReference : global::System.ComponentModel.INotifyPropertyChanged
    {
        #region simple property Id of type System.Guid
    
        /// <summary>
        /// Backing field for the entity key, which the DataServiceKeyAttribute on the class names
        /// as "Id". This value is what identifies the record within the ImageReferences set.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Guid _Id;
        #endregion
    
        #region simple property Text of type System.String
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.String _Text;
        #endregion
    
        #region simple property Position of type System.Int32
    
        /// <summary>
        /// Position and Index are separate Int32 fields, and the factory requires both. No range
        /// rule applies to either, so negative values are stored as given.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Int32 _Position;
        #endregion
    
        #region simple property Name of type System.String
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.String _Name;
        #endregion
    
        #region simple property Description of type System.String
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.String _Description;
        #endregion
    
        #region simple property Created of type System.DateTime
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _Created;
        #endregion
    
        #region simple property LastUpdated of type System.DateTime
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.DateTime _LastUpdated;
        #endregion
    
        #region simple property ExternalId of type System.String
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.String _ExternalId;
        #endregion
    
        #region simple property Index of type System.Int32
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Int32 _Index;
        #endregion
    
        #region simple property SequenceNumber of type System.Int64
    
        /// <summary>
        /// SequenceNumber is Int64, unlike Position and Index, so it can hold values above
        /// 2,147,483,647 without overflow.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private global::System.Int64 _SequenceNumber;
        #endregion
    
        #region complex property Extension of type SolleRio.DataModel.DomainObjectExtension
        
        /// <summary>
        /// The three reference-typed fields start as null, and CreateImageReference does not set
        /// them. Callers must assign Extension, Image and Product before reading through them.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private SolleRio.DataModel.DomainObjectExtension _Extension;
        #endregion
    
        #region complex property Image of type SolleRio.DataModel.Image
        
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private SolleRio.DataModel.Image _Image;
        #endregion
    
        #region complex property Product of type SolleRio.DataModel.Product
        
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        private SolleRio.DataModel.Product _Product;
        #endregion
    
        
        /// <summary>
        /// Takes exactly the value-typed properties and leaves every string and reference null. For
        /// example, CreateImageReference(id, 3, t0, t1, 0, 42) returns Position 3, Index 0,
        /// SequenceNumber 42, Created t0 and LastUpdated t1, with Text, Name, Description,
        /// ExternalId, Extension, Image and Product all null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public static ImageReference CreateImageReference(global::System.Guid ID, global::System.Int32 position, global::System.DateTime created, global::System.DateTime lastUpdated, global::System.Int32 index, global::System.Int64 sequenceNumber)
        {
            // The new instance has no PropertyChanged subscribers yet. Each of the six setter
            // calls below runs OnPropertyChanged, but none of them notifies anyone.
            ImageReference imageReference = new ImageReference();
            imageReference.Id = ID;
            imageReference.Position = position;
            imageReference.Created = created;
            imageReference.LastUpdated = lastUpdated;
            imageReference.Index = index;
            imageReference.SequenceNumber = sequenceNumber;
            return imageReference;
        }
    
        #region simple property Id-implementation
    
        /// <summary>
        /// Setting Id replaces the key in place. Nothing here stops two instances from holding the
        /// same Guid.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Guid Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                // The field is written before the event is raised, so a handler that reads Id gets
                // the new value. Swapping these two lines would give listeners the old value
                // instead.
                this._Id = value;
                // This string must match the property name exactly. If the property is renamed and
                // this literal is not, listeners that filter by name will miss the change.
                this.OnPropertyChanged("Id");
            }
        }
        #endregion
        #region simple property Text-implementation
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.String Text
        {
            get
            {
                return this._Text;
            }
            set
            {
                this._Text = value;
                this.OnPropertyChanged("Text");
            }
        }
        #endregion
        #region simple property Position-implementation
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Int32 Position
        {
            get
            {
                return this._Position;
            }
            set
            {
                this._Position = value;
                this.OnPropertyChanged("Position");
            }
        }
        #endregion
        #region simple property Name-implementation
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.String Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
                this.OnPropertyChanged("Name");
            }
        }
        #endregion
        #region simple property Description-implementation
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.String Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
                this.OnPropertyChanged("Description");
            }
        }
        #endregion
        #region simple property Created-implementation
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime Created
        {
            get
            {
                return this._Created;
            }
            set
            {
                // Created and LastUpdated are plain DateTime values with no relation enforced
                // between them. LastUpdated may be earlier than Created, and each value keeps
                // whatever DateTimeKind it was passed with.
                this._Created = value;
                this.OnPropertyChanged("Created");
            }
        }
        #endregion
        #region simple property LastUpdated-implementation
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.DateTime LastUpdated
        {
            get
            {
                return this._LastUpdated;
            }
            set
            {
                this._LastUpdated = value;
                this.OnPropertyChanged("LastUpdated");
            }
        }
        #endregion
        #region simple property ExternalId-implementation
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.String ExternalId
        {
            get
            {
                return this._ExternalId;
            }
            set
            {
                this._ExternalId = value;
                this.OnPropertyChanged("ExternalId");
            }
        }
        #endregion
        #region simple property Index-implementation
    
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Int32 Index
        {
            get
            {
                return this._Index;
            }
            set
            {
                this._Index = value;
                this.OnPropertyChanged("Index");
            }
        }
        #endregion
        #region simple property SequenceNumber-implementation
    
        /// <summary>
        /// Like the other setters, this one raises the event with a fixed name and no comparison.
        /// Writing the current value again still notifies listeners.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public global::System.Int64 SequenceNumber
        {
            get
            {
                return this._SequenceNumber;
            }
            set
            {
                this._SequenceNumber = value;
                this.OnPropertyChanged("SequenceNumber");
            }
        }
        #endregion
        #region complex property Extension-implementation
        
        /// <summary>
        /// The setter replaces only the reference. Later changes made inside the
        /// DomainObjectExtension object do not raise PropertyChanged on this ImageReference.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public SolleRio.DataModel.DomainObjectExtension Extension
        {
            get
            {
                return this._Extension;
            }
            set
            {
                this._Extension = value;
                this.OnPropertyChanged("Extension");
            }
        }
        #endregion
    
        #region complex property Image-implementation
        
        /// <summary>
        /// As with Extension, only assigning the Image reference itself raises the event. Null is
        /// accepted and reported like any other value.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public SolleRio.DataModel.Image Image
        {
            get
            {
                return this._Image;
            }
            set
            {
                this._Image = value;
                this.OnPropertyChanged("Image");
            }
        }
        #endregion
    
        #region complex property Product-implementation
        
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public SolleRio.DataModel.Product Product
        {
            get
            {
                return this._Product;
            }
            set
            {
                // Replacing the Product reference reports "Product", but edits to the Product
                // object's own properties are not seen here.
                this._Product = value;
                this.OnPropertyChanged("Product");
            }
        }
        #endregion
    
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raise a property changed event.
        /// </summary>
        /// <param name="property">the property that changed</param>
        [global::System.CodeDom.Compiler.GeneratedCode("System.Data.Services.Design", "1.0.0")]
        protected virtual void OnPropertyChanged(string property)
        {
            // The delegate is copied to a local so the null check and the invocation use the same
            // snapshot. Without the copy, a handler removed on another thread between the two
            // steps could cause a NullReferenceException.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no subscribers the event field is null, and the call does nothing.
            if ((propertyChanged != null))
            {
                // Each call creates a new PropertyChangedEventArgs and passes this object as the
                // sender. An exception thrown by a handler propagates back out of the setter that
                // triggered it, after that setter has already updated the field.
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }
        #endregion
    }
}
