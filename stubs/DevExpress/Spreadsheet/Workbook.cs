// Stand-in for the spreadsheet reading API (DevExpress, not served): a workbook loaded from an
// xlsx or xls file by NPOI, its worksheets, and the export of a worksheet range into a DataTable
// through per-column converters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat
    {
        Xlsx,
        Xls
    }

    public class Workbook
    {
        private IWorkbook workbook;

        public WorksheetCollection Worksheets => new WorksheetCollection(workbook);

        public void LoadDocument(string fileName, DocumentFormat format)
        {
            using (var stream = File.OpenRead(fileName))
            {
                workbook = format == DocumentFormat.Xls ? (IWorkbook)new HSSFWorkbook(stream) : new XSSFWorkbook(stream);
            }
        }
    }

    public class WorksheetCollection
    {
        private readonly IWorkbook workbook;

        internal WorksheetCollection(IWorkbook workbook)
        {
            this.workbook = workbook;
        }

        public bool Contains(string sheetName)
        {
            return workbook?.GetSheet(sheetName) != null;
        }

        public Worksheet this[string sheetName] => new Worksheet(workbook.GetSheet(sheetName));
    }

    public class Worksheet
    {
        internal Worksheet(ISheet sheet)
        {
            Sheet = sheet;
        }

        internal ISheet Sheet { get; }

        /// <summary>
        /// From the first row to the last row that has cells, and from column A to the widest row's
        /// last cell.
        /// </summary>
        public CellRange GetUsedRange()
        {
            int columns = 0;
            for (int r = Sheet.FirstRowNum; r <= Sheet.LastRowNum; r++)
                columns = Math.Max(columns, Sheet.GetRow(r)?.LastCellNum ?? 0);
            return new CellRange(this, Sheet.FirstRowNum, Sheet.LastRowNum, columns);
        }

        /// <summary>
        /// A table with one column per header cell, named by the header text and typed by the first
        /// non-empty cell below it (text: string, number: double, boolean: bool).
        /// </summary>
        public DataTable CreateDataTable(CellRange range, bool rangeHasHeaders)
        {
            var table = new DataTable(Sheet.SheetName);
            for (int c = 0; c < range.ColumnCount; c++)
            {
                var values = Enumerable.Range(range.FirstRow + (rangeHasHeaders ? 1 : 0), range.RowCount - (rangeHasHeaders ? 1 : 0))
                    .Select(r => range.Value(r, c));
                var first = values.FirstOrDefault(v => !v.IsEmpty && !v.IsError);
                var name = rangeHasHeaders ? range.Value(range.FirstRow, c).TextValue : null;
                table.Columns.Add(string.IsNullOrEmpty(name) ? "Column" + (c + 1) : name,
                    first == null || first.IsText ? typeof(string) : first.IsBoolean ? typeof(bool) : typeof(double));
            }
            return table;
        }

        public Export.DataTableExporter CreateDataTableExporter(CellRange range, DataTable dataTable, bool rangeHasHeaders)
        {
            return new Export.DataTableExporter(range, dataTable, rangeHasHeaders);
        }
    }

    public class CellRange
    {
        private readonly Worksheet worksheet;

        internal CellRange(Worksheet worksheet, int firstRow, int lastRow, int columnCount)
        {
            this.worksheet = worksheet;
            FirstRow = firstRow;
            RowCount = columnCount == 0 ? 0 : lastRow - firstRow + 1;
            ColumnCount = columnCount;
        }

        internal int FirstRow { get; }

        internal int RowCount { get; }

        internal int ColumnCount { get; }

        internal CellValue Value(int row, int column)
        {
            return new CellValue(worksheet.Sheet.GetRow(row)?.GetCell(column));
        }
    }

    public class Cell
    {
    }

    /// <summary>
    /// A cell's value as read: TextValue only for text cells, NumericValue only for numbers,
    /// DateTimeValue only for numbers in a date format, BooleanValue only for booleans; a formula
    /// cell gives its cached result.
    /// </summary>
    public class CellValue
    {
        private readonly CellType type;
        private readonly ICell cell;

        internal CellValue(ICell cell)
        {
            this.cell = cell;
            type = cell == null ? CellType.Blank : cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
        }

        public bool IsEmpty => type == CellType.Blank || (IsText && cell.StringCellValue.Length == 0);

        public bool IsError => type == CellType.Error;

        internal bool IsText => type == CellType.String;

        internal bool IsBoolean => type == CellType.Boolean;

        public string TextValue => IsText ? cell.StringCellValue : null;

        public double NumericValue => type == CellType.Numeric ? cell.NumericCellValue : 0;

        public bool BooleanValue => IsBoolean && cell.BooleanCellValue;

        public bool IsDateTime => type == CellType.Numeric && DateUtil.IsCellDateFormatted(cell);

        public DateTime DateTimeValue => IsDateTime ? DateUtil.GetJavaDate(cell.NumericCellValue) : DateTime.MinValue;

        internal object ToColumnValue(Type columnType)
        {
            if (IsEmpty || IsError)
                return DBNull.Value;
            if (columnType == typeof(string))
                return TextValue ?? (IsBoolean ? BooleanValue.ToString() : NumericValue.ToString(CultureInfo.InvariantCulture));
            if (columnType == typeof(bool))
                return IsBoolean ? (object)BooleanValue : DBNull.Value;
            return type == CellType.Numeric ? System.Convert.ChangeType(NumericValue, columnType, CultureInfo.InvariantCulture) : DBNull.Value;
        }
    }
}

namespace DevExpress.Spreadsheet.Export
{
    using DevExpress.Spreadsheet;

    public enum ConversionResult
    {
        Success,
        Error
    }

    public interface ICellValueToColumnTypeConverter
    {
        bool SkipErrorValues { get; set; }

        CellValue EmptyCellValue { get; set; }

        ConversionResult Convert(Cell readOnlyCell, CellValue cellValue, Type dataColumnType, out object result);
    }

    public class DataTableExportOptions
    {
        public Dictionary<string, ICellValueToColumnTypeConverter> CustomConverters { get; } = new Dictionary<string, ICellValueToColumnTypeConverter>();
    }

    /// <summary>
    /// Adds a row to the table for each row of the range below the header. A column with a
    /// converter takes the converter's result when it reports Success, and DBNull otherwise; the
    /// other columns take the cell's value where it fits the column's type.
    /// </summary>
    public class DataTableExporter
    {
        private readonly CellRange range;
        private readonly DataTable table;
        private readonly bool rangeHasHeaders;

        internal DataTableExporter(CellRange range, DataTable table, bool rangeHasHeaders)
        {
            this.range = range;
            this.table = table;
            this.rangeHasHeaders = rangeHasHeaders;
        }

        public DataTableExportOptions Options { get; } = new DataTableExportOptions();

        public void Export()
        {
            for (int r = range.FirstRow + (rangeHasHeaders ? 1 : 0); r < range.FirstRow + range.RowCount; r++)
            {
                var row = table.NewRow();
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    var column = table.Columns[c];
                    var value = range.Value(r, c);
                    ICellValueToColumnTypeConverter converter;
                    object result;
                    if (Options.CustomConverters.TryGetValue(column.ColumnName, out converter))
                        row[c] = converter.Convert(new Cell(), value, column.DataType, out result) == ConversionResult.Success ? result : DBNull.Value;
                    else
                        row[c] = value.ToColumnValue(column.DataType);
                }
                table.Rows.Add(row);
            }
        }
    }
}
