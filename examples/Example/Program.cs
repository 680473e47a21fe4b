using System;
using System.Data;
using System.Data.Services;
using System.IO;
using System.Linq;
using BrareLin.Clients;
using BrareLin.Clients.Organization;
using BrareLin.Utils;
using DevExpress.Spreadsheet;
using Enterprise.StandIns;
using SolleRio.DataModel;

namespace Example
{
    /// <summary>
    /// Calls one job of each part the way a caller would, against the local stand-ins: a password
    /// (003), a barcode split into its segments (002), and products saved to the SolleRio
    /// stand-in service and exported to an xlsx workbook (004).
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var generator = new PasswordGenerator(new PasswordOptions { RequiredLength = 12, RequireDigit = true, RequireLowercase = true, RequireUppercase = true, RequireNonAlphanumeric = true });
            var password = generator.GenerateRandomPassword();
            var salt = PasswordGenerator.GenerateSaltString();
            var hash = PasswordGenerator.ComputeHashString(password, salt);
            // The second check passes the password with "!" appended against the same salt and
            // hash, so the line shows the result for both a matching and a mismatched password.
            Console.WriteLine($"Password {password} verifies: {PasswordGenerator.VerifyPassword(password, salt, hash)}; a wrong one: {PasswordGenerator.VerifyPassword(password + "!", salt, hash)}");

            var barcodeConfig = TaggedSizedBarcodeConfig.CreateTaggedSizedBarcodeConfig(Guid.NewGuid(), DateTime.UtcNow, DateTime.UtcNow, 0, 1);
            barcodeConfig.StartTag = "]C1";
            barcodeConfig.EndTag = "\u001d";
            barcodeConfig.Segments.Add(new TaggedSizedBarcodeSegment { TagName = "01", Length = 14 });
            barcodeConfig.Segments.Add(new TaggedSizedBarcodeSegment { TagName = "10", Length = 4 });
            barcodeConfig.Segments.Add(new TaggedSizedBarcodeSegment { TagName = "17", Length = 6 });
            // After the start tag the text holds tag 01 with 14 characters (04012345678901) and
            // tag 17 with 6 (261231), then the end tag, then tag 10 with 4 (LOT7). This is a
            // different order from the one in which the segments were added.
            barcodeConfig.ProcessBarcode("]C1010401234567890117261231\u001d10LOT7");
            foreach (var segment in barcodeConfig.Segments)
                Console.WriteLine($"Barcode segment ({segment.TagName}): {segment.Value}");

            using (var azurite = new AzuriteServer())
            {
                var url = new Uri("http://127.0.0.1/example/SolleRioDataService.svc/");
                // InMemoryDataService keeps services in a static map keyed by the absolute Uri
                // with one trailing slash, so this registration lets a client built for the same
                // root reach the service; an unregistered root gives a WebException.
                InMemoryDataService.Register(url, new SolleRioDataService
                {
                    StorageAccount = new StorageAccountInfo { AccountName = "devstoreaccount1", AccountKey = AzuriteServer.AccountKey, BlobEndpoint = azurite.Account.BlobEndpoint.ToString() },
                });
                var dataService = WcfUtility.CreateSolleRioDataServiceClient(null, url.ToString());
                var unit = new Unit { UnitId = "PCS", Name = "Pieces", Code = "pcs" };
                dataService.AddToUnits(unit);
                foreach (var name in new[] { "Shirt", "Socks" })
                {
                    var product = new SimpleProduct { ProductId = "P-" + name.ToUpperInvariant(), Name = name, Unit = unit };
                    dataService.AddToProducts(product);
                    // Besides setting the Unit property, the product-to-unit relationship is
                    // recorded as a link on the Unit navigation property for the context to save.
                    dataService.SetLink(product, "Unit", unit);
                }
                // Added objects are only tracked until SaveChanges, so the Products query below
                // runs after both products and the unit are stored.
                dataService.SaveChanges();

                var file = Path.Combine(Path.GetTempPath(), "example-products.xlsx");
                ExcelExportingUtil.ExportProducts(file, dataService, dataService.Products.ToList(), onError: Console.WriteLine);
                Console.WriteLine("Exported " + file);

                var workbook = new Workbook();
                workbook.LoadDocument(file, DocumentFormat.Xlsx);
                foreach (var sheetName in new[] { "Product", "Unit" })
                {
                    var sheet = workbook.Worksheets[sheetName];
                    // Passing true makes the first row of the used range the header, so the
                    // columns take their names from it and the loop can read Id and Name; Export
                    // then fills the table's rows from the cells below it.
                    var table = sheet.CreateDataTable(sheet.GetUsedRange(), true);
                    sheet.CreateDataTableExporter(sheet.GetUsedRange(), table, true).Export();
                    foreach (DataRow row in table.Rows)
                        Console.WriteLine($"{sheetName} sheet: {row["Id"]} {row["Name"]}");
                }
            }
        }
    }
}
