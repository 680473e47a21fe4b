/*
 * Tests that report layouts built in memory are run against an in-memory data service and produce
 * the expected exports, archive packages and archived documents. Each test builds a layout with
 * Report, usually with the SQLite source whose rows come from Database, and passes Values as the
 * parameter callback. Output is then checked through prefixes, parsed text or zip entries. The
 * test methods share only the per-instance service registration and the unique report name, which
 * keeps temp-folder checks limited to this instance's own runs.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using BrareLin.Clients;
using BrareLin.Utils;
using Enterprise.StandIns;
using SolleRio.DataModel;
using Xunit;

namespace Enterprise.Tests.Reporting
{
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// A fresh path per instance lets test classes register their own services side by side;
        /// xUnit builds a new instance per test, so each test gets its own registration, released
        /// in Dispose.
        /// </summary>
        private readonly Uri url = new Uri("http://127.0.0.1/reports-" + Guid.NewGuid().ToString("N") + "/");
        private readonly SolleRioDataService service = new SolleRioDataService();
        /// <summary>
        /// The random suffix makes the temp-directory patterns and zip entry names checked below
        /// match only what this instance produced.
        /// </summary>
        private readonly string name = "Sales" + Guid.NewGuid().ToString("N");

        public ReportTests()
        {
            InMemoryDataService.Register(url, service);
        }

        public void Dispose()
        {
            InMemoryDataService.Unregister(url);
        }

        /// <summary>
        /// A new client per call, pointed at the service registered for this instance's url.
        /// </summary>
        private SolleRioDataModel Client() => WcfUtility.CreateSolleRioDataServiceClient(null, url.ToString());

        /// <summary>
        /// Returns a report whose layout has two parameters: minPrice, a double defaulting to 0,
        /// and title, which carries the expression [Vendor.Name]. The dataSource and fields
        /// fragments are spliced in unescaped, so they must be well-formed XML.
        /// </summary>
        private ElranexReport Report(string dataSource, string fields = "")
        {
            var layout = "<XtraReport Name='" + name + "'><Parameters>" +
                "<Parameter Name='minPrice' Type='System.Double' Value='0' />" +
                "<Parameter Name='title' Type='System.String' Value='Default' Expression='[Vendor.Name]' />" +
                "</Parameters>" + dataSource + "<Fields>" + fields + "</Fields></XtraReport>";
            return new ElranexReport
            {
                Id = Guid.NewGuid(),
                Name = name,
                Category = "Reports/Sales",
                FileContent = new FileContent { Content = Encoding.UTF8.GetBytes(layout) },
            };
        }

        private const string SqliteSource = "<DataSource Kind='Sql' Name='sqliteDataSource' Provider='SQLite' Database='design.db' " +
            "Query='SELECT Name, Price FROM Products WHERE Price &gt;= @minPrice ORDER BY Name' />";

        /// <summary>
        /// Builds a three-row Products table in a temp SQLite file and returns the file's bytes.
        /// </summary>
        private static byte[] Database()
        {
            string file = Path.GetTempFileName();
            using (var connection = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + file))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = "CREATE TABLE Products (Name TEXT, Price REAL); " +
                    "INSERT INTO Products VALUES ('Shirt', 20); INSERT INTO Products VALUES ('Socks', 3); INSERT INTO Products VALUES ('Belt', 8);";
                command.ExecuteNonQuery();
            }
            // The bytes are read only after the using blocks have closed the connection.
            var content = File.ReadAllBytes(file);
            File.Delete(file);
            return content;
        }

        /// <summary>
        /// Parameter callback: minPrice gets 5.0 and any other name, title here, gets "Q1".
        /// </summary>
        private static object Values(string parameter) => parameter == "minPrice" ? (object)5.0 : "Q1";

        [Fact]
        public void SqliteReportIsExportedInEveryFormatAndItsDataFolderRemoved()
        {
            var report = Report(SqliteSource);
            var database = Database();
            // With minPrice 5, Socks at 3 is dropped and the rows sort by name, giving Belt,8 then
            // Shirt,20 in CSV and TEXT. The TEXT export begins with the report name and each
            // parameter value.
            var signatures = new Dictionary<ReportExportFormat, string>
            {
                [ReportExportFormat.PDF] = "%PDF",
                [ReportExportFormat.CSV] = "Name,Price\r\nBelt,8\r\nShirt,20\r\n",
                [ReportExportFormat.HTML] = "<!DOCTYPE html>",
                [ReportExportFormat.IMAGE] = "\u0089PNG",
                [ReportExportFormat.MHT] = "MIME-Version: 1.0",
                [ReportExportFormat.RTF] = "{\\rtf1",
                [ReportExportFormat.TEXT] = name + "\r\nminPrice: 5\r\ntitle: Q1\r\n\r\nName\tPrice\r\nBelt\t8\r\nShirt\t20\r\n",
                [ReportExportFormat.XLS] = "\u00D0\u00CF\u0011\u00E0",
                [ReportExportFormat.XLSX] = "PK",
                [ReportExportFormat.PACKAGE] = name + "\r\n",
            };

            foreach (var format in signatures)
            {
                var output = ReportingUtil.ExecuteReport(report, Client(), format.Key, database, Values);
                // ISO-8859-1 maps every byte to the char of the same code, so binary signatures
                // compare byte by byte against the expected prefixes.
                Assert.StartsWith(format.Value, Encoding.GetEncoding("ISO-8859-1").GetString(output));
            }
            Assert.Contains("<td>Shirt</td>", Encoding.UTF8.GetString(report.ExecuteReport(Client(), ReportExportFormat.HTML, database, Values)));
            // No folder named after this report with a "_" suffix may remain in the temp directory
            // once the exports are done.
            Assert.Empty(Directory.GetDirectories(Path.GetTempPath(), name + "_*"));
        }

        [Fact]
        public void StoredCompressedDatabaseAndEntityObjectFillTheReport()
        {
            var report = Report(SqliteSource);
            // No database argument is passed below, so the rows must come from this compressed
            // copy attached to the report.
            report.DataSource = new FileContent { FileName = "sales.db", Content = CompressionUtil.Compress(Database()) };
            var product = new SimpleProduct { Vendor = new Vendor { Name = "Carrier" } };

            var text = Encoding.UTF8.GetString(report.ExecuteReport(Client(), ReportExportFormat.TEXT, entityObject: product));

            // title is resolved from its [Vendor.Name] expression against the entity object, and
            // minPrice prints empty because no parameter callback is given.
            Assert.Contains("title: Carrier", text);
            Assert.Contains("minPrice: \r\n", text);
            // A report with only a name and no file content is expected to yield null.
            Assert.Null(new ElranexReport { Name = name }.ExecuteReport(Client()));
        }

        [Fact]
        public void ObjectDataSourceIsFilledFromTheDataService()
        {
            var vendor = new Vendor { Id = Guid.NewGuid(), Name = "Carrier" };
            service.Set<Vendor>("Vendors").Add(vendor);
            service.Set<Product>("Products").AddRange(new Product[]
            {
                new SimpleProduct { Id = Guid.NewGuid(), Name = "Shirt", Vendor = vendor },
                new BundledProduct { Id = Guid.NewGuid(), Name = "Bundle" },
            });
            // An object source typed as SimpleProduct, so of the two products only Shirt is
            // expected, with its vendor's name read through the dotted field.
            var report = Report("<DataSource Kind='Object' Name='products' DataSourceType='" + typeof(SimpleProduct).AssemblyQualifiedName + "' />",
                "<Field Name='Name' /><Field Name='Vendor.Name' />");

            var text = Encoding.UTF8.GetString(report.ExecuteReport(Client(), ReportExportFormat.TEXT));

            Assert.EndsWith("Name\tVendor.Name\r\nShirt\tCarrier\r\n", text);
        }

        [Fact]
        public void ArchivePackageHoldsDatabaseLayoutAndPdf()
        {
            var database = Database();
            var package = ReportingUtil.CreateArchivePackage(Report(SqliteSource), Client(), "blob1", database, Values);

            using (var zip = new ZipArchive(new MemoryStream(package)))
            {
                // Entries are sorted ordinally so the assertion does not depend on archive order,
                // and the PDF entry takes the blob name given.
                Assert.Equal(new[] { "Report.xml", "blob1.PDF", "sqlitedb.db" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
                Assert.Equal(database, ReadAll(zip.GetEntry("sqlitedb.db")));
                var layout = XDocument.Load(zip.GetEntry("Report.xml").Open());
                var title = layout.Root.Element("Parameters").Elements().Single(p => (string)p.Attribute("Name") == "title");
                // The packaged layout keeps title's resolved value Q1 and marks it as not visible.
                Assert.Equal(("Q1", "false"), ((string)title.Attribute("Value"), (string)title.Attribute("Visible")));
                Assert.StartsWith("%PDF", Encoding.ASCII.GetString(ReadAll(zip.GetEntry("blob1.PDF"))));
            }

            var stored = Report(SqliteSource);
            stored.DataSource = new FileContent { FileName = "sales.db", Content = CompressionUtil.Compress(database) };
            using (var zip = new ZipArchive(new MemoryStream(stored.GenerateArchivePackage(Client(), "blob2"))))
                Assert.Equal(database, ReadAll(zip.GetEntry("sqlitedb.db")));

            // A second package for the same report while another is still being built there.
            var report = Report(SqliteSource);
            // Stands in for a package build still in progress: a folder named after the report id
            // holding a package file.
            var busy = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), report.Id.ToString())).FullName;
            File.WriteAllBytes(Path.Combine(busy, report.Name + "_package.zip"), package);
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(ReportingUtil.CreateArchivePackage(report, Client(), "blob1", database, Values))))
                    Assert.Equal(3, zip.Entries.Count);
                // The new package is still complete, and the existing file in that folder is left
                // byte-for-byte unchanged.
                Assert.Equal(package, File.ReadAllBytes(Path.Combine(busy, report.Name + "_package.zip")));
            }
            finally
            {
                if (Directory.Exists(busy)) Directory.Delete(busy, true);
            }

            var escaping = Report(SqliteSource);
            // A stored file name that climbs out of the working folder must be refused with
            // InvalidOperationException.
            escaping.DataSource = new FileContent { FileName = "../../escape.db" };
            Assert.Throws<InvalidOperationException>(() => ReportingUtil.CreateArchivePackage(escaping, Client(), "blob1", database));
        }

        [Fact]
        public void ArchivedDocumentIsCreatedOnTheServiceFromTheReport()
        {
            var report = Report(SqliteSource);

            var document = report.CreateArchivedDocument(Client(), Database(), Values);

            var stored = service.Set<ArchivedDocument>("ArchivedDocuments").Single();
            // The stored document reuses the returned id and the report name, takes its folder
            // from the category and is typed Document_xls.
            Assert.Equal((document.Id, name, "Reports/Sales", (int)ReportFileServiceType.Document_xls), (stored.Id, stored.Name, stored.FolderPath, stored.FileTypeEnum));
            // The expiry is expected about 30 days ahead; the one-day margin each side covers the
            // time the call takes.
            Assert.InRange(stored.Expires, DateTime.UtcNow.AddDays(29), DateTime.UtcNow.AddDays(31));
            using (var zip = new ZipArchive(new MemoryStream(stored.FileContent.Content)))
                Assert.NotNull(zip.GetEntry(name + ".PDF"));

            var request = new ArchiveDocument_CreateRequest { BlobName = "Kept", FolderPath = "Own", Expires = new DateTime(2031, 1, 1) };
            report.CreateArchivedDocument(Client(), Database(), Values, request);
            // Values already set on a supplied request are kept instead of the defaults.
            Assert.Equal(("Kept", "Own", new DateTime(2031, 1, 1)), (request.Document.Name, request.Document.FolderPath, request.Document.Expires));
        }

        /// <summary>
        /// Copies a zip entry's full contents into a byte array for comparison.
        /// </summary>
        private static byte[] ReadAll(ZipArchiveEntry entry)
        {
            using (var stream = entry.Open())
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
