/*
 * Tests the SolleRio data-service client against an in-memory data service registered per test
 * instance. Where blob storage is involved, it uses the shared Azurite server. Every client comes
 * from one factory with a test certificate, an optional organization id, fixed trace values and a
 * timeout of 15. Each test then checks what reached the service: request headers, saved entities
 * and links, navigation properties loaded on request, images uploaded to blob storage, archived
 * documents and entity lists read by type.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Linq;
using BrareLin.Clients;
using BrareLin.Clients.Organization;
using Enterprise.StandIns;
using Enterprise.Tests.Support;
using SolleRio.DataModel;
using Xunit;

namespace Enterprise.Tests.BrareLin
{
    public class SolleRioDataModelTests : IClassFixture<AzuriteServer>, IDisposable
    {
        /// <summary>
        /// A unique URL per instance keeps each test's service and recorded requests separate.
        /// </summary>
        private readonly Uri url = new Uri("http://127.0.0.1/sollerio-" + Guid.NewGuid().ToString("N") + "/");
        private readonly SolleRioDataService service = new SolleRioDataService();
        private readonly AzuriteServer azurite;

        public SolleRioDataModelTests(AzuriteServer azurite)
        {
            this.azurite = azurite;
            InMemoryDataService.Register(url, service);
        }

        public void Dispose()
        {
            InMemoryDataService.Unregister(url);
        }

        /// <summary>
        /// Only the organization id varies between clients; trace id, source application and
        /// timeout are fixed.
        /// </summary>
        private SolleRioDataModel Client(Guid? organizationId = null)
        {
            return WcfUtility.CreateSolleRioDataServiceClient(TestCertificate.Create(), url.ToString(), organizationId, "trace-7", "tests", 15);
        }

        /// <summary>
        /// Built on each read from the Azurite blob endpoint and key, with the account name the
        /// tests read back.
        /// </summary>
        private StorageAccountInfo StorageAccount => new StorageAccountInfo
        {
            AccountName = "devstoreaccount1",
            AccountKey = AzuriteServer.AccountKey,
            BlobEndpoint = azurite.Account.BlobEndpoint.ToString(),
        };

        [Fact]
        public void ClientSendsOrganizationAndTraceValuesAndSeesWhatWasSaved()
        {
            var organizationId = Guid.NewGuid();
            var client = Client(organizationId);
            // The client keeps the timeout in seconds; the request timeout checked below is 15000,
            // that is milliseconds.
            Assert.Equal(15, client.Timeout);

            var unit = new Unit { UnitId = "PCS", Name = "Pieces", Code = "pcs" };
            client.AddToUnits(unit);
            client.SaveChanges();

            // A second client without organization id sees the unit saved by the first, because
            // both use the same service.
            var other = Client();
            Assert.Equal("Pieces", other.Units.Where(u => u.Code == "pcs").FirstOrDefault().Name);
            Assert.Null(other.OrganizationId);

            // Requests[0] is the first client's save and Requests[1] the second client's query.
            // Only the save carries OrganizationId.
            Assert.Equal(organizationId.ToString(), service.Requests[0].Headers["OrganizationId"]);
            Assert.Equal("trace-7", service.Requests[0].Headers["TraceCorrelationId"]);
            Assert.Equal("tests", service.Requests[0].Headers["TraceSourceApplication"]);
            Assert.Null(service.Requests[1].Headers["OrganizationId"]);
            // Guid.Empty is treated like no organization id.
            Assert.Null(Client(Guid.Empty).OrganizationId);
            Assert.Equal(15000, service.Requests[0].Timeout);
        }

        [Fact]
        public void LinksAreSentAtSaveChangesAndLoadedOnDemand()
        {
            var client = Client();
            var product = new SimpleProduct { Name = "Shirt" };
            var red = new ColorDimension { Name = "Red" };
            var vendor = new ShipmentVendor { Name = "Carrier" };
            client.AddToProducts(product);
            client.AddToProductDimensions(red);
            client.AddToVendors(vendor);
            // AddLink and SetLink record the links for SaveChanges. The Vendor property is also
            // set on the object itself.
            client.AddLink(product, "Colors", red);
            client.SetLink(product, "Vendor", vendor);
            product.Vendor = vendor;
            client.SaveChanges();

            var reader = Client();
            // A plain query does not expand navigation properties: Colors stays empty and Vendor
            // null until they are loaded.
            var loaded = reader.Products.OfType<SimpleProduct>().Single();
            Assert.Empty(loaded.Colors);
            Assert.Null(loaded.Vendor);
            // Colors is set to null. The assertion below then shows that LoadProperty creates the
            // collection rather than only filling an existing one.
            loaded.Colors = null;
            reader.LoadProperty(loaded, "Colors");
            reader.LoadProperty(loaded, "Vendor");
            // Sizes has no links, so loading it gives an empty collection.
            reader.LoadProperty(loaded, "Sizes");

            Assert.Equal("Red", loaded.Colors.Single().Name);
            Assert.IsType<ShipmentVendor>(loaded.Vendor);
            // The loaded vendor and the one from a later query are the same tracked instance, so
            // the context resolves both to one object by identity.
            Assert.Same(loaded.Vendor, reader.Vendors.Single());
            Assert.Empty(loaded.Sizes);
            // A product the context does not track cannot have properties loaded.
            Assert.Throws<InvalidOperationException>(() => reader.LoadProperty(new SimpleProduct(), "Colors"));
        }

        [Fact]
        public void StorageAccountComesFromTheService()
        {
            var client = Client();
            // GetStorageAccount asks the service on each call: null before the service has an
            // account, the account afterwards.
            Assert.Null(client.GetStorageAccount());

            service.StorageAccount = StorageAccount;
            Assert.Equal("devstoreaccount1", client.GetStorageAccount().AccountName);
        }

        [Fact]
        public void CreatedImageIsUploadedLinkedToItsFolderAndDownloadedAgain()
        {
            var folder = new ImageFolder { Id = Guid.NewGuid(), Name = "Shirts" };
            service.Set<ImageFolder>("ImageFolders").Add(folder);
            var client = Client();
            var request = new Image_CreateRequest
            {
                Id = Guid.NewGuid(),
                Content = new byte[] { 1, 2, 3 },
                BlobName = "shirt.png",
                FolderPath = "/clothes",
                Folder = client.ImageFolders.Single(),
            };

            // The image reaches the service only with SaveChanges, and the stored entity then
            // refers to the preloaded folder.
            client.CreateImage(StorageAccount, new[] { request });
            client.SaveChanges();

            var image = Assert.IsType<ClassicStorageAccountImage>(request.Image);
            // The folder path /clothes becomes container images/clothes, and the blob full name
            // adds the blob name: images/clothes/shirt.png.
            Assert.Equal(("images/clothes", "images/clothes/shirt.png", "devstoreaccount1"), (image.BlobContainerName, image.BlobFullName, image.StorageAccountName));
            var stored = (ClassicStorageAccountImage)service.Set<Image>("Images").Single();
            Assert.Equal((request.Id, folder.Id), (stored.Id, stored.Folder.Id));
            // A fresh client downloads the content using only the image's names and the storage
            // account.
            Assert.Equal(new byte[] { 1, 2, 3 }, Client().DownloadImage(image, StorageAccount));
        }

        [Fact]
        public void ArchivedDocumentIsStoredWithItsContent()
        {
            var request = new ArchiveDocument_CreateRequest
            {
                BlobName = "Sales",
                FolderPath = "Reports",
                Content = new byte[] { 9, 8 },
                FileTypeEnum = ReportFileServiceType.Document_xls,
                Expires = new DateTime(2030, 1, 1),
            };

            // There is no SaveChanges: the document is expected to be stored by this call. The
            // call also fills request.Document, whose Id the stored entity carries.
            Client().CreateArchivedDocument(new[] { request });

            var stored = service.Set<ArchivedDocument>("ArchivedDocuments").Single();
            Assert.Equal((request.Document.Id, "Sales", "Reports", new DateTime(2030, 1, 1)), (stored.Id, stored.Name, stored.FolderPath, stored.Expires));
            Assert.Equal(new byte[] { 9, 8 }, stored.FileContent.Content);
        }

        [Fact]
        public void EntityDataSetHoldsTheTypesEntitiesWithExpandedProperties()
        {
            var red = new ColorDimension { Id = Guid.NewGuid(), Name = "Red" };
            var shirt = new SimpleProduct { Id = Guid.NewGuid(), Name = "Shirt" };
            shirt.Colors.Add(red);
            service.Set<ProductDimension>("ProductDimensions").AddRange(new ProductDimension[] { red, new SizeDimension { Id = Guid.NewGuid() } });
            service.Set<Product>("Products").AddRange(new Product[] { shirt, new BundledProduct { Id = Guid.NewGuid() } });

            // GetEntityDataSet returns a List of exactly the requested type with the named
            // properties expanded. From Products it returns the SimpleProduct only, not the
            // BundledProduct.
            var products = Assert.IsType<List<SimpleProduct>>(Client().GetEntityDataSet(typeof(SimpleProduct), new[] { "Colors" }));
            Assert.Equal("Red", products.Single().Colors.Single().Name);
            // Without expansions, from ProductDimensions only the ColorDimension comes back.
            Assert.Single(Assert.IsType<List<ColorDimension>>(Client().GetEntityDataSet(typeof(ColorDimension), null)));
            Assert.Throws<ArgumentException>(() => Client().GetEntityDataSet(typeof(SalesLine), null));

            // The assembly part of an assembly-qualified name is dropped, leaving namespace and
            // type name. Null input yields an empty string.
            Assert.Equal("SolleRio.DataModel.Product", SolleRioDataModel.ExtractEntityTypeName(typeof(Product).AssemblyQualifiedName, ""));
            Assert.Equal("", SolleRioDataModel.ExtractEntityTypeName(null, ""));
        }
    }
}
