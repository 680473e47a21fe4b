/*
 * Round-trips a product catalog through ExcelExportingUtil. The catalog is built on one in-memory
 * data service, with an image whose content sits in Azurite blob storage. It is exported to xlsx
 * or csv, with the images in a folder beside the file. The result is then read with NPOI or
 * imported into a second, empty service. Each client gets its own URL, kept for Dispose along with
 * a temporary folder. The tests check sheet contents, rebuilt references and hierarchies, and that
 * a second import adds nothing. They also check that export refuses a service without a storage
 * account, that failed image downloads are reported, and that an .xls copy with error, empty and
 * date cells still imports.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.IO;
using System.Linq;
using BrareLin.Clients;
using BrareLin.Clients.Organization;
using BrareLin.Utils;
using DevExpress.Export.Xl;
using Enterprise.StandIns;
using Enterprise.Tests.Support;
using NPOI.SS.UserModel;
using SolleRio.DataModel;
using Xunit;

namespace Enterprise.Tests.Reporting
{
    public class ProductExcelTests : IClassFixture<AzuriteServer>, IDisposable
    {
        private readonly AzuriteServer azurite;
        /// <summary>
        /// Every URL that Service() registers, so Dispose can unregister all of them, however many
        /// a test created.
        /// </summary>
        private readonly List<Uri> urls = new List<Uri>();
        /// <summary>
        /// A unique temporary folder per test instance; Dispose deletes it recursively, together
        /// with the exported files and image folders.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "products-" + Guid.NewGuid().ToString("N"));

        public ProductExcelTests(AzuriteServer azurite)
        {
            this.azurite = azurite;
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            urls.ForEach(InMemoryDataService.Unregister);
            Directory.Delete(folder, true);
        }

        private StorageAccountInfo StorageAccount => new StorageAccountInfo
        {
            AccountName = "devstoreaccount1",
            AccountKey = AzuriteServer.AccountKey,
            BlobEndpoint = azurite.Account.BlobEndpoint.ToString(),
        };

        /// <summary>
        /// Registers the given service under a fresh URL and returns a client for it without a
        /// certificate.
        /// </summary>
        private SolleRioDataModel Service(SolleRioDataService service)
        {
            var url = new Uri("http://127.0.0.1/products-" + Guid.NewGuid().ToString("N") + "/");
            urls.Add(url);
            InMemoryDataService.Register(url, service);
            return WcfUtility.CreateSolleRioDataServiceClient(null, url.ToString());
        }

        /// <summary>
        /// A catalog on the service: two products with their reference data, a group tree, a
        /// category tree and an image in a folder tree, its content in blob storage.
        /// </summary>
        private SolleRioDataService Catalog(out SolleRioDataModel client)
        {
            // The export later reads the storage account from the service, so it is set from the
            // start.
            var service = new SolleRioDataService { StorageAccount = StorageAccount };
            client = Service(service);
            var root = new ImageFolder { Id = Guid.NewGuid(), Name = "Media" };
            var shirts = new ImageFolder { Id = Guid.NewGuid(), Name = "Shirts", ParentFolder = root };
            service.Set<ImageFolder>("ImageFolders").AddRange(new[] { root, shirts });
            // The folder comes from a client query, so the client tracks it when CreateImage links
            // the image to it.
            var request = new Image_CreateRequest { Id = Guid.NewGuid(), Content = new byte[] { 7, 7, 7 }, BlobName = "shirt.png", FolderPath = "/shirts", Folder = client.ImageFolders.Where(f => f.Name == "Shirts").Single() };
            client.CreateImage(StorageAccount, new[] { request });
            client.SaveChanges();
            // The stored image is taken from the service, so the product group below can refer to
            // it.
            var image = service.Set<Image>("Images").Single();

            var currency = new Currency { Id = Guid.NewGuid(), CurrencyId = "EUR", Name = "Euro", Code = "EUR" };
            var priceList = new PriceList { Id = Guid.NewGuid(), PricelistId = "PL1", Name = "Retail", Active = true };
            // The line points back to its price list, so the reference holds in both directions.
            priceList.PriceListLines.Add(new PriceListLine { Id = Guid.NewGuid(), LineId = "L1", Name = "Line", Price = 9, PriceList = priceList });
            var vendor = new Vendor { Id = Guid.NewGuid(), VendorId = "V1", Name = "Weaver", City = "Gent", PriceList = priceList, Currency = currency };
            // The shipment vendor goes into the Vendors set too; the export writes it to a sheet
            // of its own.
            var carrier = new ShipmentVendor { Id = Guid.NewGuid(), VendorId = "S1", Name = "Carrier", Currency = currency };
            var unit = new Unit { Id = Guid.NewGuid(), UnitId = "PCS", Name = "Pieces", Code = "pcs" };
            var barcodeType = new BarcodeType { Id = Guid.NewGuid(), BarcodeTypeId = "EAN", Name = "EAN-13", Code = "ean" };
            var red = new ColorDimension { Id = Guid.NewGuid(), ColorId = "RED", Name = "Red", Code = "r" };
            var medium = new SizeDimension { Id = Guid.NewGuid(), SizeId = "M", Name = "Medium", Code = "m" };
            var apparel = new ProductGroup { Id = Guid.NewGuid(), Name = "Apparel" };
            // Tops is a child of Apparel and holds the image. This group is the only path from the
            // products to the image and its folders.
            var tops = new ProductGroup { Id = Guid.NewGuid(), Name = "Tops", ParentGroup = apparel, Image = image };
            var seasons = new ProductCategory { Id = Guid.NewGuid(), Name = "Seasons" };
            var summer = new ProductCategory { Id = Guid.NewGuid(), Name = "Summer", ParentCategory = seasons };
            var overtime = new TimeCategory { Id = Guid.NewGuid(), Name = "Overtime" };
            // Shirt refers to every kind of reference data, while Socks has little beyond its id,
            // name and a shipment vendor, so both full and sparse rows are exported.
            var shirt = new SimpleProduct { Id = Guid.NewGuid(), ProductId = "P-1", Name = "Shirt", SalesPrice = 20, Active = true, Vendor = vendor, Unit = unit, ProductGroup = tops, ProjectCategory = overtime };
            var socks = new SimpleProduct { Id = Guid.NewGuid(), ProductId = "P-2", Name = "Socks", Vendor = carrier };
            shirt.Colors.Add(red);
            shirt.Sizes.Add(medium);
            shirt.Barcodes.Add(new Barcode { Id = Guid.NewGuid(), BarcodeString = "4001", BarcodeType = barcodeType });
            shirt.UnitConversions.Add(new UnitConversion { Id = Guid.NewGuid(), Unit = unit, Quantity = 12 });
            shirt.Categories.Add(summer);
            // Shirt points at Socks, another row of the same sheet.
            shirt.RelatedProducts.Add(socks);

            // Everything goes straight into the service sets, bypassing the client.
            service.Set<Currency>("Currencies").Add(currency);
            service.Set<PriceList>("PriceLists").Add(priceList);
            service.Set<Vendor>("Vendors").AddRange(new[] { vendor, carrier });
            service.Set<Unit>("Units").Add(unit);
            service.Set<BarcodeType>("BarcodeTypes").Add(barcodeType);
            service.Set<ProductDimension>("ProductDimensions").AddRange(new ProductDimension[] { red, medium });
            service.Set<ProductGroup>("ProductGroups").AddRange(new[] { apparel, tops });
            service.Set<ProductCategory>("ProductCategories").AddRange(new[] { seasons, summer });
            service.Set<Product>("Products").AddRange(new[] { shirt, socks });
            service.Set<TimeCategory>("TimeCategories").Add(overtime);
            return service;
        }

        /// <summary>
        /// Returns the column under the given header in row 0, as strings for rows 1 to LastRowNum;
        /// a row without that cell gives null. With LastRowNum 2, rows 1 and 2 are read.
        /// </summary>
        private static List<string> Column(ISheet sheet, string header)
        {
            int column = sheet.GetRow(0).Cells.First(c => c.StringCellValue == header).ColumnIndex;
            return Enumerable.Range(1, sheet.LastRowNum).Select(r => sheet.GetRow(r).GetCell(column)?.ToString()).ToList();
        }

        [Fact]
        public void ProductsAreExportedToWorkbookWithImagesAndImportedIntoAnEmptyService()
        {
            SolleRioDataModel client;
            Catalog(out client);
            var file = Path.Combine(folder, "catalog.xlsx");
            var errors = new List<string>();

            // onError collects messages instead of stopping the export.
            ExcelExportingUtil.ExportProducts(file, client, client.Products.ToList(), onError: errors.Add);

            IWorkbook workbook;
            using (var stream = File.OpenRead(file))
                workbook = WorkbookFactory.Create(stream);
            Assert.Empty(errors);
            Assert.Equal(new[] { "P-1", "P-2" }, Column(workbook.GetSheet("Product"), "ProductId"));
            Assert.Equal(new[] { "Red" }, Column(workbook.GetSheet("Color"), "Name"));
            Assert.Equal(new[] { "Weaver" }, Column(workbook.GetSheet("Vendor"), "Name"));
            Assert.Equal(new[] { "Carrier" }, Column(workbook.GetSheet("ShipmentVendor"), "Name"));
            // The group sheet is compared in order, Tops before its parent Apparel. The folder
            // names are sorted first, so their order is not checked.
            Assert.Equal(new[] { "Tops", "Apparel" }, Column(workbook.GetSheet("ProductGroup"), "Name"));
            Assert.Equal(new[] { "Media", "Shirts" }, Column(workbook.GetSheet("ImageFolder"), "Name").OrderBy(n => n));
            // The image row's Id names the file written to catalog_Images beside the workbook.
            var imageId = Column(workbook.GetSheet("ClassicStorageAccountImage"), "Id").Single();
            Assert.Equal(new byte[] { 7, 7, 7 }, File.ReadAllBytes(Path.Combine(folder, "catalog_Images", imageId + ".png")));

            var target = new SolleRioDataService { StorageAccount = StorageAccount };
            var importer = Service(target);
            // The target has no entities, so every reference found below was rebuilt from the
            // workbook.
            ExcelExportingUtil.ImportProducts(file, importer);

            var products = target.Set<Product>("Products").OfType<SimpleProduct>().OrderBy(p => p.ProductId).ToList();
            Assert.Equal(new[] { "Shirt", "Socks" }, products.Select(p => p.Name));
            Assert.Equal("Red", products[0].Colors.Single().Name);
            Assert.Equal("Medium", products[0].Sizes.Single().Name);
            Assert.Equal((20m, true), (products[0].SalesPrice, products[0].Active));
            Assert.Equal(("4001", "EAN-13"), products[0].Barcodes.Select(b => (b.BarcodeString, b.BarcodeType.Name)).Single());
            Assert.Equal(("Pieces", 12m), products[0].UnitConversions.Select(u => (u.Unit.Name, u.Quantity)).Single());
            Assert.Equal("Weaver", products[0].Vendor.Name);
            // Socks keeps the ShipmentVendor subtype after the round trip.
            Assert.IsType<ShipmentVendor>(products[1].Vendor);
            Assert.Equal(("Tops", "Apparel"), (products[0].ProductGroup.Name, products[0].ProductGroup.ParentGroup.Name));
            Assert.Equal("Seasons", target.Set<ProductCategory>("ProductCategories").Single(c => c.Name == "Summer").ParentCategory.Name);
            // The related product is the same object as the imported Socks, not a copy.
            Assert.Same(products[1], products[0].RelatedProducts.Single());
            var image = (ClassicStorageAccountImage)products[0].ProductGroup.Image;
            // The imported image's blob names still reach the uploaded content.
            Assert.Equal(new byte[] { 7, 7, 7 }, importer.DownloadImage(image, StorageAccount));

            // Counts the entities of all sets before and after a second import of the same file;
            // the count must not change.
            int count = target.EntitySets.Values.Sum(s => s.Count);
            ExcelExportingUtil.ImportProducts(file, importer);
            Assert.Equal(count, target.EntitySets.Values.Sum(s => s.Count));
        }
    

        [Fact]
        public void CsvExportSeparatesValuesWithSemicolons()
        {
            SolleRioDataModel client;
            Catalog(out client);
            var file = Path.Combine(folder, "catalog.csv");

            // For CSV, the assertions check the header and a Shirt row whose empty SKU sits
            // between ProductId and Name, all separated by semicolons.
            ExcelExportingUtil.ExportProducts(file, client, client.Products.ToList(), exportFormat: XlDocumentFormat.Csv);

            var lines = File.ReadAllLines(file);
            Assert.StartsWith("Id;ProductId;SKU;Name;", lines[0]);
            Assert.Contains(lines, l => l.Contains(";P-1;;Shirt;"));
            // CSV export still writes the image folder, with one file for the one image.
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "catalog_Images")));
        }

        [Fact]
        public void ExportNeedsAStorageAccountAndReportsFailedDownloads()
        {
            SolleRioDataModel client;
            var service = Catalog(out client);
            var file = Path.Combine(folder, "catalog.xlsx");
            ((ClassicStorageAccountImage)service.Set<Image>("Images").Single()).BlobFullName = "images/missing.png";
            // A fresh client on another URL queries the image with its changed blob name.
            client = Service(service);
            var errors = new List<string>();

            ExcelExportingUtil.ExportProducts(file, client, client.Products.ToList(), onError: errors.Add);

            // The one failed download is reported through onError, and the workbook is still
            // written.
            Assert.Single(errors);
            Assert.True(File.Exists(file));
            // Without a storage account the export throws ApplicationException, and none.xlsx is
            // not created.
            service.StorageAccount = null;
            var ex = Assert.Throws<ApplicationException>(() => ExcelExportingUtil.ExportProducts(Path.Combine(folder, "none.xlsx"), client, client.Products.ToList()));
            Assert.Equal("Storage account is empty. Please configure your storage account and try again.", ex.Message);
            Assert.False(File.Exists(Path.Combine(folder, "none.xlsx")));
        }

        /// <summary>
        /// The exported workbook saved as .xls, with an error cell and empty cells in the product
        /// row: the converters give defaults, so the product is still created. A date typed into
        /// the price list is a date cell, and the service already has the time category.
        /// </summary>
        [Fact]
        public void XlsWorkbookWithErrorAndEmptyCellsIsImported()
        {
            SolleRioDataModel client;
            var catalog = Catalog(out client);
            var file = Path.Combine(folder, "catalog.xlsx");
            ExcelExportingUtil.ExportProducts(file, client, client.Products.ToList());
            IWorkbook source;
            using (var stream = File.OpenRead(file))
                source = WorkbookFactory.Create(stream);
            // Copies every sheet cell by cell into an .xls workbook. Numbers and booleans are
            // kept; every other cell is copied as text.
            var xls = new NPOI.HSSF.UserModel.HSSFWorkbook();
            for (int s = 0; s < source.NumberOfSheets; s++)
            {
                var from = source.GetSheetAt(s);
                var to = xls.CreateSheet(from.SheetName);
                for (int r = 0; r <= from.LastRowNum; r++)
                {
                    var row = to.CreateRow(r);
                    // GetRow returns null for rows never created; an empty list then leaves an
                    // empty row in the copy.
                    foreach (var cell in from.GetRow(r)?.Cells ?? new List<ICell>())
                    {
                        var copy = row.CreateCell(cell.ColumnIndex);
                        if (cell.CellType == CellType.Numeric) copy.SetCellValue(cell.NumericCellValue);
                        else if (cell.CellType == CellType.Boolean) copy.SetCellValue(cell.BooleanCellValue);
                        else copy.SetCellValue(cell.StringCellValue);
                    }
                }
            }
            var products = xls.GetSheet("Product");
            int Header(string name) => products.GetRow(0).Cells.First(c => c.StringCellValue == name).ColumnIndex;
            var shirt = products.GetRow(1);
            // Blocked gets a #DIV/0! error cell; the import is expected to read it as false.
            shirt.GetCell(Header("Blocked")).SetCellErrorValue(FormulaError.DIV0.Code);
            // Without SalesPrice the import must fall back to 0.
            shirt.RemoveCell(shirt.GetCell(Header("SalesPrice")));
            // An empty SKU string is expected to import as null.
            shirt.CreateCell(Header("SKU")).SetCellValue("");
            var priceLists = xls.GetSheet("PriceList");
            var validFrom = priceLists.GetRow(1).CreateCell(priceLists.GetRow(0).Cells.First(c => c.StringCellValue == "From").ColumnIndex);
            validFrom.SetCellValue(new DateTime(2025, 3, 1));
            validFrom.CellStyle = xls.CreateCellStyle();
            // The date format makes the numeric cell a date cell, which the import must read as a
            // DateTime.
            validFrom.CellStyle.DataFormat = xls.CreateDataFormat().GetFormat("yyyy-mm-dd");
            // Only the .xls workbook remains in the folder.
            File.Delete(file);
            using (var stream = File.Create(Path.Combine(folder, "catalog.xls")))
                xls.Write(stream);

            var target = new SolleRioDataService { StorageAccount = StorageAccount };
            // The import is expected to link ProjectCategory to this existing category, as the
            // Overtime check below shows.
            target.Set<TimeCategory>("TimeCategories").AddRange(catalog.Set<TimeCategory>("TimeCategories"));
            ExcelExportingUtil.ImportProducts(Path.Combine(folder, "catalog.xls"), Service(target));

            var imported = target.Set<Product>("Products").Single(p => p.ProductId == "P-1");
            Assert.Equal(("Shirt", false, 0m, null), (imported.Name, imported.Blocked, imported.SalesPrice, imported.SKU));
            Assert.Equal("Weaver", imported.Vendor.Name);
            Assert.Equal(new DateTime(2025, 3, 1), target.Set<PriceList>("PriceLists").Single().From);
            Assert.Equal("Overtime", ((SimpleProduct)imported).ProjectCategory.Name);
            // Two products, as in the source catalog.
            Assert.Equal(2, target.Set<Product>("Products").Count);
        }
    }
}
