#pragma warning disable 1591

namespace SolleRio.DataModel {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Services.Client;
    using System.IO;
    using System.Linq;
    using BrareLin.Clients.Organization;
    using Microsoft.WindowsAzure.Storage;
    using Microsoft.WindowsAzure.Storage.Auth;
    using Microsoft.WindowsAzure.Storage.Blob;
    using System.Security.Cryptography.X509Certificates;
    
    public partial class SolleRioDataModel : System.Data.Services.Client.DataServiceContext
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<Product> _Products;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<ProductDimension> _ProductDimensions;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<Currency> _Currencies;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<Unit> _Units;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<BarcodeType> _BarcodeTypes;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<PayrollCategory> _PayrollCategories;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<DiscountGroup> _DiscountGroups;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<ProductCatalog> _ProductCatalogs;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<PriceList> _PriceLists;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<Vendor> _Vendors;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<Image> _Images;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<ImageFolder> _ImageFolders;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<ProductGroup> _ProductGroups;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<ProductCategory> _ProductCategories;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<TimeCategory> _TimeCategories;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<CustomerChannelEntry> _CustomerChannelEntries;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<EmployeeSalesChannelEntry> _EmployeeSalesChannelEntries;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<Customer> _Customers;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<PlanableTask> _PlanableTasks;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<BusinessRelation> _BusinessRelations;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public SolleRioDataModel(System.Uri serviceRoot) : 
                base(serviceRoot, System.Data.Services.Common.DataServiceProtocolVersion.V3)
        {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<Product> Products
        {
            get 
            {
                if ((this._Products == null))
                {
                    this._Products = base.CreateQuery<Product>("Products");
                }
                return this._Products;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<ProductDimension> ProductDimensions
        {
            get 
            {
                if ((this._ProductDimensions == null))
                {
                    this._ProductDimensions = base.CreateQuery<ProductDimension>("ProductDimensions");
                }
                return this._ProductDimensions;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<Currency> Currencies
        {
            get 
            {
                if ((this._Currencies == null))
                {
                    this._Currencies = base.CreateQuery<Currency>("Currencies");
                }
                return this._Currencies;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<Unit> Units
        {
            get 
            {
                if ((this._Units == null))
                {
                    this._Units = base.CreateQuery<Unit>("Units");
                }
                return this._Units;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<BarcodeType> BarcodeTypes
        {
            get 
            {
                if ((this._BarcodeTypes == null))
                {
                    this._BarcodeTypes = base.CreateQuery<BarcodeType>("BarcodeTypes");
                }
                return this._BarcodeTypes;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<PayrollCategory> PayrollCategories
        {
            get 
            {
                if ((this._PayrollCategories == null))
                {
                    this._PayrollCategories = base.CreateQuery<PayrollCategory>("PayrollCategories");
                }
                return this._PayrollCategories;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<DiscountGroup> DiscountGroups
        {
            get 
            {
                if ((this._DiscountGroups == null))
                {
                    this._DiscountGroups = base.CreateQuery<DiscountGroup>("DiscountGroups");
                }
                return this._DiscountGroups;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<ProductCatalog> ProductCatalogs
        {
            get 
            {
                if ((this._ProductCatalogs == null))
                {
                    this._ProductCatalogs = base.CreateQuery<ProductCatalog>("ProductCatalogs");
                }
                return this._ProductCatalogs;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<PriceList> PriceLists
        {
            get 
            {
                if ((this._PriceLists == null))
                {
                    this._PriceLists = base.CreateQuery<PriceList>("PriceLists");
                }
                return this._PriceLists;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<Vendor> Vendors
        {
            get 
            {
                if ((this._Vendors == null))
                {
                    this._Vendors = base.CreateQuery<Vendor>("Vendors");
                }
                return this._Vendors;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<Image> Images
        {
            get 
            {
                if ((this._Images == null))
                {
                    this._Images = base.CreateQuery<Image>("Images");
                }
                return this._Images;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<ImageFolder> ImageFolders
        {
            get 
            {
                if ((this._ImageFolders == null))
                {
                    this._ImageFolders = base.CreateQuery<ImageFolder>("ImageFolders");
                }
                return this._ImageFolders;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<ProductGroup> ProductGroups
        {
            get 
            {
                if ((this._ProductGroups == null))
                {
                    this._ProductGroups = base.CreateQuery<ProductGroup>("ProductGroups");
                }
                return this._ProductGroups;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<ProductCategory> ProductCategories
        {
            get 
            {
                if ((this._ProductCategories == null))
                {
                    this._ProductCategories = base.CreateQuery<ProductCategory>("ProductCategories");
                }
                return this._ProductCategories;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<TimeCategory> TimeCategories
        {
            get 
            {
                if ((this._TimeCategories == null))
                {
                    this._TimeCategories = base.CreateQuery<TimeCategory>("TimeCategories");
                }
                return this._TimeCategories;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<CustomerChannelEntry> CustomerChannelEntries
        {
            get 
            {
                if ((this._CustomerChannelEntries == null))
                {
                    this._CustomerChannelEntries = base.CreateQuery<CustomerChannelEntry>("CustomerChannelEntries");
                }
                return this._CustomerChannelEntries;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<EmployeeSalesChannelEntry> EmployeeSalesChannelEntries
        {
            get 
            {
                if ((this._EmployeeSalesChannelEntries == null))
                {
                    this._EmployeeSalesChannelEntries = base.CreateQuery<EmployeeSalesChannelEntry>("EmployeeSalesChannelEntries");
                }
                return this._EmployeeSalesChannelEntries;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<Customer> Customers
        {
            get 
            {
                if ((this._Customers == null))
                {
                    this._Customers = base.CreateQuery<Customer>("Customers");
                }
                return this._Customers;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<PlanableTask> PlanableTasks
        {
            get 
            {
                if ((this._PlanableTasks == null))
                {
                    this._PlanableTasks = base.CreateQuery<PlanableTask>("PlanableTasks");
                }
                return this._PlanableTasks;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<BusinessRelation> BusinessRelations
        {
            get 
            {
                if ((this._BusinessRelations == null))
                {
                    this._BusinessRelations = base.CreateQuery<BusinessRelation>("BusinessRelations");
                }
                return this._BusinessRelations;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToProducts(Product product)
        {
            base.AddObject("Products", product);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToProductDimensions(ProductDimension productDimension)
        {
            base.AddObject("ProductDimensions", productDimension);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToCurrencies(Currency currency)
        {
            base.AddObject("Currencies", currency);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToUnits(Unit unit)
        {
            base.AddObject("Units", unit);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToBarcodeTypes(BarcodeType barcodeType)
        {
            base.AddObject("BarcodeTypes", barcodeType);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToPayrollCategories(PayrollCategory payrollCategory)
        {
            base.AddObject("PayrollCategories", payrollCategory);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToDiscountGroups(DiscountGroup discountGroup)
        {
            base.AddObject("DiscountGroups", discountGroup);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToProductCatalogs(ProductCatalog productCatalog)
        {
            base.AddObject("ProductCatalogs", productCatalog);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToPriceLists(PriceList priceList)
        {
            base.AddObject("PriceLists", priceList);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToPriceListLines(PriceListLine priceListLine)
        {
            base.AddObject("PriceListLines", priceListLine);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToVendors(Vendor vendor)
        {
            base.AddObject("Vendors", vendor);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToUnitConversions(UnitConversion unitConversion)
        {
            base.AddObject("UnitConversions", unitConversion);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToBarcodes(Barcode barcode)
        {
            base.AddObject("Barcodes", barcode);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToImageReferences(ImageReference imageReference)
        {
            base.AddObject("ImageReferences", imageReference);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToImageFolders(ImageFolder imageFolder)
        {
            base.AddObject("ImageFolders", imageFolder);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToProductGroups(ProductGroup productGroup)
        {
            base.AddObject("ProductGroups", productGroup);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToProductCategories(ProductCategory productCategory)
        {
            base.AddObject("ProductCategories", productCategory);
        }
        
        X509Certificate2 clientCertificate;

        public SolleRioDataModel(X509Certificate2 clientCertificate, Uri serviceRoot)
            : this(serviceRoot)
        {
            this.ClientCertificate = clientCertificate;
        }

        public Guid? OrganizationId { get; set; }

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
                        this.SendingRequest2 -= SolleRioDataModel_SendingRequest2;
                    }
                }
                else if (clientCertificate == null)
                {
                    this.SendingRequest2 += SolleRioDataModel_SendingRequest2;
                }

                clientCertificate = value;
            }
        }

        private void SolleRioDataModel_SendingRequest2(object sender, SendingRequest2EventArgs e)
        {
            // Add the client certificate, the organization and the trace values to the HTTP request.
            HttpWebRequestMessage httpWebRequestMessage = e.RequestMessage as HttpWebRequestMessage;
            if (clientCertificate != null && httpWebRequestMessage != null)
            {
                httpWebRequestMessage.HttpWebRequest.ClientCertificates.Add(ClientCertificate);

                if (OrganizationId != null)
                {
                    httpWebRequestMessage.SetHeader("OrganizationId", OrganizationId.ToString());
                }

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

        /// <summary>
        /// The organization's storage account, from the service operation GetStorageAccount; null
        /// when none is configured.
        /// </summary>
        public StorageAccountInfo GetStorageAccount()
        {
            return base.CreateQuery<StorageAccountInfo>("GetStorageAccount").FirstOrDefault();
        }

        /// <summary>
        /// Reads the image's blob: the first segment of BlobFullName names the container, the rest
        /// the blob.
        /// </summary>
        public byte[] DownloadImage(ClassicStorageAccountImage image, StorageAccountInfo storageAccount)
        {
            var path = image.BlobFullName.TrimStart('/');
            int slash = path.IndexOf('/');
            var blob = CreateBlobClient(storageAccount).GetContainerReference(path.Substring(0, slash))
                .GetBlockBlobReference(path.Substring(slash + 1));
            using (var stream = new MemoryStream())
            {
                blob.DownloadToStream(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Uploads each request's content to the images container, under its folder path, and adds
        /// the ClassicStorageAccountImage for it, linked to the request's folder; the image is
        /// handed back in the request and sent with the caller's next SaveChanges.
        /// </summary>
        public void CreateImage(StorageAccountInfo storageAccount, Image_CreateRequest[] requests)
        {
            var container = CreateBlobClient(storageAccount).GetContainerReference(ImagesContainerName);
            container.CreateIfNotExists();
            foreach (var request in requests)
            {
                var folderPath = (request.FolderPath ?? "").Trim('/');
                var blobPath = folderPath.Length > 0 ? folderPath + "/" + request.BlobName : request.BlobName;
                container.GetBlockBlobReference(blobPath).UploadFromByteArray(request.Content, 0, request.Content.Length);

                var image = new ClassicStorageAccountImage
                {
                    Id = request.Id,
                    Name = request.BlobName,
                    BlobName = request.BlobName,
                    BlobContainerName = folderPath.Length > 0 ? ImagesContainerName + "/" + folderPath : ImagesContainerName,
                    BlobFullName = ImagesContainerName + "/" + blobPath,
                    StorageAccountName = storageAccount.AccountName,
                    Folder = request.Folder,
                };
                base.AddObject("Images", image);
                if (request.Folder != null)
                {
                    base.SetLink(image, "Folder", request.Folder);
                }
                request.Image = image;
            }
        }

        /// <summary>
        /// Stores each request's content as a FileContent, creates the ArchivedDocument that links
        /// it and hands the document back in the request.
        /// </summary>
        public void CreateArchivedDocument(ArchiveDocument_CreateRequest[] requests)
        {
            foreach (var request in requests)
            {
                var fileContent = new FileContent { FileName = request.BlobName, Content = request.Content };
                var document = new ArchivedDocument
                {
                    Name = request.BlobName,
                    FolderPath = request.FolderPath,
                    FileTypeEnum = (int)request.FileTypeEnum,
                    Expires = request.Expires,
                    FileContent = fileContent,
                };
                base.AddObject("FileContents", fileContent);
                base.AddObject("ArchivedDocuments", document);
                base.SetLink(document, "FileContent", fileContent);
                request.Document = document;
            }
            base.SaveChanges();
        }

        /// <summary>
        /// The entities of the given type, from the entity set that holds it, as a List of that
        /// type, with the navigation properties named by expandProperties loaded.
        /// </summary>
        public object GetEntityDataSet(Type entityType, IList<string> expandProperties)
        {
            var setProperty = GetType().GetProperties().FirstOrDefault(p => p.PropertyType.IsGenericType
                && p.PropertyType.GetGenericTypeDefinition() == typeof(DataServiceQuery<>)
                && p.PropertyType.GetGenericArguments()[0].IsAssignableFrom(entityType));
            if (setProperty == null)
            {
                throw new ArgumentException("No entity set holds " + entityType.FullName, "entityType");
            }
            var query = setProperty.GetValue(this);
            foreach (var expandProperty in expandProperties ?? new string[0])
            {
                query = setProperty.PropertyType.GetMethod("Expand", new[] { typeof(string) }).Invoke(query, new object[] { expandProperty });
            }
            var entities = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(entityType));
            foreach (var entity in ((IEnumerable)query).Cast<object>().Where(entityType.IsInstanceOfType))
            {
                entities.Add(entity);
            }
            return entities;
        }

        /// <summary>
        /// The type's full name from an assembly-qualified name ("Namespace.Type, Assembly, ..."):
        /// the part before the first comma, or defaultTypeName when there is none.
        /// </summary>
        public static string ExtractEntityTypeName(string assemblyQualifiedName, string defaultTypeName)
        {
            var typeName = assemblyQualifiedName?.Split(',')[0].Trim();
            return string.IsNullOrEmpty(typeName) ? defaultTypeName : typeName;
        }

        private const string ImagesContainerName = "images";

        /// <summary>
        /// The account's blob endpoint when it names one (such as a local emulator), else the
        /// account's default https endpoint.
        /// </summary>
        private static CloudBlobClient CreateBlobClient(StorageAccountInfo storageAccount)
        {
            var credentials = new StorageCredentials(storageAccount.AccountName, storageAccount.AccountKey);
            var account = string.IsNullOrEmpty(storageAccount.BlobEndpoint)
                ? new CloudStorageAccount(credentials, true)
                : new CloudStorageAccount(credentials, new Uri(storageAccount.BlobEndpoint), null, null, null);
            return account.CreateCloudBlobClient();
        }
    }
}
#pragma warning restore 1591
