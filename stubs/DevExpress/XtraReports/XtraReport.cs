// Stand-in for the report engine (DevExpress, not served; a renderer, so a plain stand-in with no
// layout engine). The layout is XML:
//   <XtraReport Name="...">
//     <Parameters><Parameter Name="..." Type="System.Int32" Value="..." Visible="true"/></Parameters>
//     <DataSource Kind="Sql" Name="..." Provider="SQLite" Database="..." Query="SELECT ... @parameter"/>
//       or <DataSource Kind="Object" Name="..." DataSourceType="Namespace.Type, Assembly"/>
//     <Fields><Field Name="Column or Property.Path"/></Fields>
//   </XtraReport>
// CreateDocument reads the data (the SQLite query, its @names bound to the report's parameters,
// or the object list); each ExportTo writes a simple document of its format: the report's name,
// its parameter values, then one row per record with the fields as columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.DataAccess.Sql;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }

        public Type Type { get; set; } = typeof(string);

        public object Value { get; set; }

        public bool Visible { get; set; } = true;
    }
}

namespace DevExpress.XtraReports.UI
{
    public class ReportParameterCollection : Collection<Parameter>
    {
    }

    public class XtraReport : IDisposable
    {
        private XDocument layout;
        private List<string> columns = new List<string>();
        private List<object[]> rows = new List<object[]>();

        public string Name { get; set; }

        public object DataSource { get; set; }

        public ReportParameterCollection Parameters { get; } = new ReportParameterCollection();

        /// <summary>
        /// Reads only the simple XML shape described above, not the REPX layout DevExpress reads,
        /// so the parameters and the data source come from that XML alone.
        /// </summary>
        public static XtraReport FromStream(Stream stream, bool loadState)
        {
            var report = new XtraReport();
            report.Load(XDocument.Load(stream));
            return report;
        }

        public void LoadLayoutFromXml(string fileName)
        {
            Load(XDocument.Load(fileName));
        }

        private void Load(XDocument document)
        {
            layout = document;
            var root = document.Root;
            Name = (string)root.Attribute("Name");
            Parameters.Clear();
            foreach (var element in root.Elements("Parameters").Elements("Parameter"))
            {
                var type = Type.GetType((string)element.Attribute("Type") ?? "System.String", true);
                var value = (string)element.Attribute("Value");
                Parameters.Add(new Parameter
                {
                    Name = (string)element.Attribute("Name"),
                    Type = type,
                    Value = value == null ? null : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture),
                    Visible = (bool?)element.Attribute("Visible") ?? true,
                });
            }
            var source = root.Element("DataSource");
            if ((string)source?.Attribute("Kind") == "Sql")
            {
                DataSource = new SqlDataSource
                {
                    Name = (string)source.Attribute("Name"),
                    Query = (string)source.Attribute("Query"),
                    ConnectionParameters = (string)source.Attribute("Provider") == "SQLite"
                        ? new SQLiteConnectionParameters { DB = (string)source.Attribute("Database") }
                        : null,
                };
            }
            else if ((string)source?.Attribute("Kind") == "Object")
            {
                var type = Type.GetType((string)source.Attribute("DataSourceType"));
                DataSource = new ObjectDataSource { Name = (string)source.Attribute("Name"), DataSourceType = type, DataSource = type };
            }
        }

        private IEnumerable<string> Fields => layout.Root.Elements("Fields").Elements("Field").Select(f => (string)f.Attribute("Name"));

        /// <summary>
        /// Reads the report's records from its data source.
        /// </summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
            // DevExpress lays the report's bands out into pages, on a background thread when
            // buildPagesInBackground is true; this stub ignores the flag, builds no pages and only
            // fills columns and rows from the data source.
            columns = Fields.ToList();
            rows = new List<object[]>();
            var sql = DataSource as SqlDataSource;
            var objects = DataSource as ObjectDataSource;
            if (sql != null)
            {
                sql.OnConfigureDataConnection();
                // Each @name in the query is bound straight to the report parameter of that name,
                // whereas a DevExpress SqlDataSource declares its query parameters on the query
                // and ties them to report parameters by expression.
                var table = SqliteQuery.Run((SQLiteConnectionParameters)sql.ConnectionParameters, sql.Query,
                    Parameters.ToDictionary(p => p.Name, p => p.Value));
                if (columns.Count == 0)
                    columns = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
                rows = table.Rows.Cast<DataRow>().Select(r => columns.Select(c => r[c] is DBNull ? null : r[c]).ToArray()).ToList();
            }
            else if (objects?.DataSource is IEnumerable && !(objects.DataSource is Type))
            {
                var items = ((IEnumerable)objects.DataSource).Cast<object>().ToList();
                if (columns.Count == 0 && items.Count > 0)
                    columns = items[0].GetType().GetProperties()
                        .Where(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string)).Select(p => p.Name).ToList();
                rows = items.Select(item => columns.Select(c => PathValue(item, c)).ToArray()).ToList();
            }
        }

        private static object PathValue(object item, string path)
        {
            foreach (var name in path.Split('.'))
                item = item?.GetType().GetProperty(name)?.GetValue(item);
            return item;
        }

        /// <summary>
        /// The layout as loaded, with the parameters' current values and visibility.
        /// </summary>
        public void SaveLayoutToXml(Stream stream)
        {
            // Writes back the XML as loaded, with only each parameter's Value and Visible
            // attributes updated, where DevExpress serializes the whole report as it stands, with
            // its bands, controls and data sources.
            var document = new XDocument(layout);
            var elements = document.Root.Elements("Parameters").Elements("Parameter").ToList();
            foreach (var parameter in Parameters)
            {
                var element = elements.FirstOrDefault(e => (string)e.Attribute("Name") == parameter.Name);
                element?.SetAttributeValue("Value", Format(parameter.Value));
                element?.SetAttributeValue("Visible", parameter.Visible ? "true" : "false");
            }
            document.Save(stream);
        }

        private static string Format(object value)
        {
            return System.Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }

        private IEnumerable<string> HeaderLines =>
            new[] { Name }.Concat(Parameters.Select(p => p.Name + ": " + Format(p.Value)));

        private IEnumerable<string[]> Table =>
            new[] { columns.ToArray() }.Concat(rows.Select(r => r.Select(Format).ToArray()));

        private IEnumerable<string> TextLines => HeaderLines.Concat(new[] { "" }).Concat(Table.Select(r => string.Join("\t", r)));

        private static void Write(Stream stream, string text)
        {
            var bytes = new UTF8Encoding(false).GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void ExportToText(Stream stream)
        {
            // Every export reads the columns and rows left by the last CreateDocument call, so
            // without that call the output holds only the report name and the parameter lines.
            // DevExpress instead builds the document itself when it is not yet created, and
            // renders the designed layout rather than a plain listing.
            Write(stream, string.Join("\r\n", TextLines) + "\r\n");
        }

        public void ExportToCsv(Stream stream)
        {
            Write(stream, string.Concat(Table.Select(r => string.Join(",", r.Select(v =>
                v.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + v.Replace("\"", "\"\"") + "\"" : v)) + "\r\n")));
        }

        private string Html()
        {
            var html = new StringBuilder("<!DOCTYPE html>\r\n<html><head><meta charset=\"utf-8\"><title>")
                .Append(WebUtility.HtmlEncode(Name)).Append("</title></head><body>\r\n<h1>").Append(WebUtility.HtmlEncode(Name)).Append("</h1>\r\n");
            foreach (var line in HeaderLines.Skip(1))
                html.Append("<p>").Append(WebUtility.HtmlEncode(line)).Append("</p>\r\n");
            html.Append("<table>\r\n");
            var cell = "th";
            foreach (var row in Table)
            {
                html.Append("<tr>").Append(string.Concat(row.Select(v => "<" + cell + ">" + WebUtility.HtmlEncode(v) + "</" + cell + ">"))).Append("</tr>\r\n");
                cell = "td";
            }
            return html.Append("</table>\r\n</body></html>\r\n").ToString();
        }

        public void ExportToHtml(Stream stream)
        {
            Write(stream, Html());
        }

        public void ExportToMht(Stream stream)
        {
            const string boundary = "----=_NextPart_report";
            Write(stream, "MIME-Version: 1.0\r\nContent-Type: multipart/related; boundary=\"" + boundary + "\"; type=\"text/html\"\r\n\r\n--"
                + boundary + "\r\nContent-Type: text/html; charset=\"utf-8\"\r\nContent-Transfer-Encoding: base64\r\nContent-Location: report.htm\r\n\r\n"
                + System.Convert.ToBase64String(Encoding.UTF8.GetBytes(Html()), Base64FormattingOptions.InsertLineBreaks)
                + "\r\n\r\n--" + boundary + "--\r\n");
        }

        public void ExportToRtf(Stream stream)
        {
            var body = string.Concat(TextLines.Select(line => string.Concat(line.Select(c =>
                c == '\\' || c == '{' || c == '}' ? "\\" + c : c == '\t' ? "\\tab " : c > 127 ? "\\u" + (short)c + "?" : c.ToString())) + "\\par\r\n"));
            Write(stream, "{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Courier New;}}\\f0\\fs20\r\n" + body + "}");
        }

        /// <summary>
        /// A PDF with one page a 60 lines, the text in Courier.
        /// </summary>
        public void ExportToPdf(Stream stream)
        {
            var pages = TextLines.Select((line, i) => new { line, i }).GroupBy(x => x.i / 60, x => x.line).Select(g => g.ToList()).ToList();
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Courier >>" };
            var kids = new List<string>();
            foreach (var page in pages)
            {
                var content = new StringBuilder("BT /F1 10 Tf 40 800 Td 12 TL\n");
                foreach (var line in page)
                    content.Append("(").Append(new string(line.Select(c => c < 128 ? c : '?').ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\t", "    ")).Append(") Tj T*\n");
                content.Append("ET");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            var bytes = Encoding.ASCII.GetBytes(pdf.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        public void ExportToXls(Stream stream)
        {
            WriteWorkbook(new NPOI.HSSF.UserModel.HSSFWorkbook(), stream);
        }

        public void ExportToXlsx(Stream stream)
        {
            WriteWorkbook(new NPOI.XSSF.UserModel.XSSFWorkbook(), stream);
        }

        private void WriteWorkbook(NPOI.SS.UserModel.IWorkbook workbook, Stream stream)
        {
            var sheet = workbook.CreateSheet(NPOI.SS.Util.WorkbookUtil.CreateSafeSheetName(string.IsNullOrEmpty(Name) ? "Report" : Name));
            int r = 0;
            foreach (var line in HeaderLines)
                sheet.CreateRow(r++).CreateCell(0).SetCellValue(line);
            r++;
            foreach (var values in new[] { columns.Cast<object>().ToArray() }.Concat(rows))
            {
                var row = sheet.CreateRow(r++);
                for (int c = 0; c < values.Length; c++)
                {
                    var cell = row.CreateCell(c);
                    if (values[c] is string || values[c] == null)
                        cell.SetCellValue((string)values[c]);
                    else if (values[c] is bool)
                        cell.SetCellValue((bool)values[c]);
                    else if (values[c] is IConvertible && !(values[c] is DateTime))
                        cell.SetCellValue(System.Convert.ToDouble(values[c], CultureInfo.InvariantCulture));
                    else
                        cell.SetCellValue(Format(values[c]));
                }
            }
            var buffer = new MemoryStream();
            workbook.Write(buffer, true);
            buffer.WriteTo(stream);
        }

        /// <summary>
        /// A PNG of the text lines.
        /// </summary>
        public void ExportToImage(Stream stream)
        {
            var lines = TextLines.ToList();
            using (var font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 10))
            using (var bitmap = new System.Drawing.Bitmap(20 + 8 * Math.Max(1, lines.Max(l => l.Length + 3 * l.Count(c => c == '\t'))), 20 + 16 * lines.Count))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.Clear(System.Drawing.Color.White);
                    for (int i = 0; i < lines.Count; i++)
                        graphics.DrawString(lines[i].Replace("\t", "    "), font, System.Drawing.Brushes.Black, 10, 10 + 16 * i);
                }
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>
        /// Releases nothing in this stub, whereas the DevExpress report disposes its components and
        /// any document it has built.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Runs a query on a SQLite database file with Mono's SQLite provider; each @name in the query
    /// is bound to the value of the parameter of that name.
    /// </summary>
    internal static class SqliteQuery
    {
        public static DataTable Run(SQLiteConnectionParameters connection, string query, IDictionary<string, object> parameters)
        {
            using (var sqlite = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + connection.DB))
            using (var command = sqlite.CreateCommand())
            {
                sqlite.Open();
                command.CommandText = query;
                foreach (var parameter in parameters)
                    if (query.Contains("@" + parameter.Key))
                        command.Parameters.AddWithValue("@" + parameter.Key, parameter.Value ?? DBNull.Value);
                var table = new DataTable();
                using (var reader = command.ExecuteReader())
                    table.Load(reader);
                return table;
            }
        }
    }
}
