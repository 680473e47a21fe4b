// Stand-in for the spreadsheet export API (DevExpress, not served): documents made of sheets,
// rows and cells written in order. Xlsx is written by NPOI; CSV is written here, one line a row.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.XSSF.UserModel;

namespace DevExpress.Export.Xl
{
    public enum XlDocumentFormat
    {
        Xlsx,
        Csv
    }

    public interface IXlExporter
    {
        IXlDocument CreateDocument(Stream stream);
    }

    public interface IXlDocument : IDisposable
    {
        IXlSheet CreateSheet();
    }

    public interface IXlSheet : IDisposable
    {
        string Name { get; set; }

        IXlRow CreateRow();
    }

    public interface IXlRow : IDisposable
    {
        IXlCell CreateCell();
    }

    /// <summary>
    /// A cell's value: a string, a bool or a number.
    /// </summary>
    public interface IXlCell : IDisposable
    {
        /// <summary>
        /// This stub types the value as object, whereas DevExpress types this property as
        /// XlVariantValue.
        /// </summary>
        object Value { get; set; }
    }

    public static class XlExport
    {
        public static IXlExporter CreateExporter(XlDocumentFormat format)
        {
            return format == XlDocumentFormat.Csv ? (IXlExporter)new XtraExport.Csv.CsvDataAwareExporter() : new XlsxExporter();
        }
    }

    /// <summary>
    /// Collects the rows of each sheet; what the rows become is up to the document.
    /// </summary>
    internal abstract class XlDocumentBase : IXlDocument
    {
        protected readonly List<XlSheet> Sheets = new List<XlSheet>();
        protected readonly Stream Stream;

        protected XlDocumentBase(Stream stream)
        {
            Stream = stream;
        }

        public IXlSheet CreateSheet()
        {
            var sheet = new XlSheet { Name = "Sheet" + (Sheets.Count + 1) };
            Sheets.Add(sheet);
            return sheet;
        }

        public abstract void Dispose();
    }

    internal class XlSheet : IXlSheet
    {
        public string Name { get; set; }

        public List<List<object>> Rows { get; } = new List<List<object>>();

        public IXlRow CreateRow()
        {
            var row = new XlRow();
            Rows.Add(row.Cells);
            return row;
        }

        public void Dispose()
        {
        }
    }

    internal class XlRow : IXlRow
    {
        public List<object> Cells { get; } = new List<object>();

        public IXlCell CreateCell()
        {
            Cells.Add(null);
            return new XlCell(Cells, Cells.Count - 1);
        }

        public void Dispose()
        {
        }
    }

    internal class XlCell : IXlCell
    {
        private readonly List<object> cells;
        private readonly int index;

        public XlCell(List<object> cells, int index)
        {
            this.cells = cells;
            this.index = index;
        }

        public object Value
        {
            get { return cells[index]; }
            set { cells[index] = value; }
        }

        public void Dispose()
        {
        }
    }

    internal class XlsxExporter : IXlExporter
    {
        public IXlDocument CreateDocument(Stream stream)
        {
            return new XlsxDocument(stream);
        }
    }

    internal class XlsxDocument : XlDocumentBase
    {
        public XlsxDocument(Stream stream) : base(stream)
        {
        }

        /// <summary>
        /// Writes the workbook: strings as text cells, bools as boolean cells, numbers as numeric cells.
        /// </summary>
        public override void Dispose()
        {
            var workbook = new XSSFWorkbook();
            foreach (var sheet in Sheets)
            {
                var target = workbook.CreateSheet(sheet.Name);
                for (int r = 0; r < sheet.Rows.Count; r++)
                {
                    var row = target.CreateRow(r);
                    for (int c = 0; c < sheet.Rows[r].Count; c++)
                    {
                        var value = sheet.Rows[r][c];
                        if (value == null)
                            continue;
                        var cell = row.CreateCell(c);
                        if (value is bool)
                            cell.SetCellValue((bool)value);
                        else if (value is string)
                            cell.SetCellValue((string)value);
                        else
                            cell.SetCellValue(Convert.ToDouble(value));
                    }
                }
            }
            workbook.Write(Stream, true);
            Stream.Flush();
        }
    }
}

namespace DevExpress.XtraExport.Csv
{
    using DevExpress.Export.Xl;

    public class CsvExportOptions
    {
        public char ValueSeparator { get; set; } = ',';
    }

    /// <summary>
    /// Writes every row of every sheet as one line, values joined by the separator; a value that
    /// holds the separator, a quote or a line break is quoted.
    /// </summary>
    public class CsvDataAwareExporter : IXlExporter
    {
        public CsvExportOptions Options { get; } = new CsvExportOptions();

        public IXlDocument CreateDocument(Stream stream)
        {
            return new CsvDocument(stream, Options);
        }

        private class CsvDocument : XlDocumentBase
        {
            private readonly CsvExportOptions options;

            public CsvDocument(Stream stream, CsvExportOptions options) : base(stream)
            {
                this.options = options;
            }

            public override void Dispose()
            {
                var writer = new StreamWriter(Stream, new UTF8Encoding(false));
                foreach (var row in Sheets.SelectMany(s => s.Rows))
                    writer.WriteLine(string.Join(options.ValueSeparator.ToString(), row.Select(Format)));
                writer.Flush();
            }

            private string Format(object value)
            {
                var text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? "";
                return text.IndexOfAny(new[] { options.ValueSeparator, '"', '\r', '\n' }) >= 0
                    ? "\"" + text.Replace("\"", "\"\"") + "\""
                    : text;
            }
        }
    }
}
