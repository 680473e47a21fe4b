/*
 * Loads one worksheet of a DevExpress workbook into a DataTable and forces named columns to chosen
 * types. ReadWorksheet builds the table from the sheet's used range, taking the first row as
 * headers. It then retypes the listed columns and gives the exporter one converter per type group
 * before the rows are filled. The private converters decide what each typed column gets from a
 * cell: text, bool, Int32, decimal, Int64 or DateTime. Error and empty cells become a fixed
 * default instead of DBNull. Column types must be set before Export, because the exporter writes
 * through the converters into columns that are already typed.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.Spreadsheet;
using System.Data;
using System.Globalization;
using DevExpress.Spreadsheet.Export;
using SolleRio.DataModel;

namespace BrareLin.Utils
{
    public partial class ExcelExportingUtil
    {
        /// <summary>
        /// Returns null when the workbook has no sheet of that name. Each field array is optional,
        /// and a null or empty array leaves those columns as CreateDataTable typed them. A name
        /// that matches no header makes Columns[...] return null, so the DataType assignment throws
        /// NullReferenceException. If one name is in two arrays, the later group wins: a name in
        /// both boolFields and decimalFields ends up decimal.
        /// </summary>
        private static DataTable ReadWorksheet(
            Workbook workbook, 
            string worksheetName, 
            string[] identifierFields = null, 
            string[] boolFields = null,
            string[] enumFields = null,
            string[] decimalFields = null, 
            string[] dateFields = null, 
            string[] timespanFields = null)
        {
            DataTable dataTable = null;

            if (!workbook.Worksheets.Contains(worksheetName))
                return null;

            var worksheet = workbook.Worksheets[worksheetName];
            var usedRange = worksheet.GetUsedRange();
            // The true flag takes the range's first row as headers, so column names come from that
            // row's texts and the table starts with no data rows.
            dataTable = worksheet.CreateDataTable(usedRange, true);

            // A DataColumn's DataType may only change while the column holds no data, so all
            // retyping happens here, before the exporter fills anything.
            if (identifierFields != null && identifierFields.Length > 0){
                for (var i = 0; i < identifierFields.Length; i++)
                {
                    dataTable.Columns[identifierFields[i]].DataType = typeof(string);
                }
            }

            if (boolFields != null && boolFields.Length > 0)
            {
                for (var i = 0; i < boolFields.Length; i++)
                {
                    dataTable.Columns[boolFields[i]].DataType = typeof(bool);
                }
            }

            if (enumFields != null && enumFields.Length > 0)
            {
                for (var i = 0; i < enumFields.Length; i++)
                {
                    // Enum fields are stored as their Int32 number, not by name.
                    dataTable.Columns[enumFields[i]].DataType = typeof(Int32);
                }
            }

            if (decimalFields != null && decimalFields.Length > 0)
            {
                for (var i = 0; i < decimalFields.Length; i++)
                {
                    dataTable.Columns[decimalFields[i]].DataType = typeof(decimal);
                }
            }

            if (dateFields != null && dateFields.Length > 0)
            {
                for (var i = 0; i < dateFields.Length; i++)
                {
                    dataTable.Columns[dateFields[i]].DataType = typeof(DateTime);
                }
            }

            if (timespanFields != null && timespanFields.Length > 0)
            {
                for (var i = 0; i < timespanFields.Length; i++)
                {
                    // Timespan fields are kept as Int64 numbers; no TimeSpan conversion happens
                    // here.
                    dataTable.Columns[timespanFields[i]].DataType = typeof(Int64);
                }
            }

            // The exporter gets the same range and header flag as CreateDataTable, so its columns
            // line up with the table built above.
            DataTableExporter exporter = worksheet.CreateDataTableExporter(usedRange, dataTable, true);
            if (identifierFields != null && identifierFields.Length > 0) {
                // One converter instance serves every column of a group; Convert reads no fields
                // of the converter, so nothing carries over between cells.
                var converter = new GuidConverter();
                for (var i = 0; i < identifierFields.Length; i++)
                {
                    exporter.Options.CustomConverters.Add(identifierFields[i], converter);
                }
            }

            if (boolFields != null && boolFields.Length > 0)
            {
                var converter = new BooleanConverter();
                for (var i = 0; i < boolFields.Length; i++)
                {
                    exporter.Options.CustomConverters.Add(boolFields[i], converter);
                }
            }

            if (enumFields != null && enumFields.Length > 0)
            {
                var converter = new IntegerConverter();
                for (var i = 0; i < enumFields.Length; i++)
                {
                    exporter.Options.CustomConverters.Add(enumFields[i], converter);
                }
            }

            if (decimalFields != null && decimalFields.Length > 0)
            {
                var converter = new DecimalConverter();
                for (var i = 0; i < decimalFields.Length; i++)
                {
                    exporter.Options.CustomConverters.Add(decimalFields[i], converter);
                }
            }

            if (dateFields != null && dateFields.Length > 0)
            {
                var converter = new DateTimeConverter();
                for (var i = 0; i < dateFields.Length; i++)
                {
                    exporter.Options.CustomConverters.Add(dateFields[i], converter);
                }
            }

            if (timespanFields != null && timespanFields.Length > 0)
            {
                var converter = new LongConverter();
                for (var i = 0; i < timespanFields.Length; i++)
                {
                    exporter.Options.CustomConverters.Add(timespanFields[i], converter);
                }
            }

            // Export fills the rows and calls the registered converter for each cell of a listed
            // column; columns in no array use the exporter's default conversion.
            exporter.Export();

            return dataTable;
        }

        #region Custom Converters
        /// <summary>
        /// Hands cell text to string columns: error, empty and textless cells give an empty string,
        /// and any other cell gives its TextValue. It always reports Success, so no cell of these
        /// columns is rejected.
        /// </summary>
        private class GuidConverter : ICellValueToColumnTypeConverter
        {
            public bool SkipErrorValues { get; set; }

            public CellValue EmptyCellValue { get; set; }

            public ConversionResult Convert(Cell readOnlyCell, CellValue cellValue, Type dataColumnType, out object result)
            {
                // This DBNull start value is overwritten on every path below, so the converter
                // never yields DBNull.
                result = DBNull.Value;
                ConversionResult conversionResult = ConversionResult.Success;

                if (cellValue.IsError)
                {
                    result = string.Empty;
                    return conversionResult;
                }

                if (cellValue.IsEmpty)
                {
                    result = string.Empty;
                }
                else
                {
                    if (cellValue.TextValue.IsEmpty())
                        result = string.Empty;
                    else
                        result = cellValue.TextValue;
                }

                return conversionResult;
            }
        }
        /// <summary>
        /// Error and empty cells give false.
        /// </summary>
        private class BooleanConverter : ICellValueToColumnTypeConverter
        {
            public bool SkipErrorValues { get; set; }

            public CellValue EmptyCellValue { get; set; }

            public ConversionResult Convert(Cell readOnlyCell, CellValue cellValue, Type dataColumnType, out object result)
            {
                result = DBNull.Value;
                ConversionResult conversionResult = ConversionResult.Success;

                // The error check comes first and returns at once, so an error cell never reaches
                // the value reads below; the other converters use the same order.
                if (cellValue.IsError)
                {
                    result = false;
                    return conversionResult;
                }

                if (cellValue.IsEmpty)
                {
                    result = false;
                }
                else
                {
                    result = cellValue.BooleanValue;
                }

                return conversionResult;
            }
        }
        /// <summary>
        /// Error and empty cells map to 0, so a missing value and a real 0 look the same.
        /// </summary>
        private class IntegerConverter : ICellValueToColumnTypeConverter
        {
            public bool SkipErrorValues { get; set; }

            public CellValue EmptyCellValue { get; set; }

            public ConversionResult Convert(Cell readOnlyCell, CellValue cellValue, Type dataColumnType, out object result)
            {
                result = DBNull.Value;
                ConversionResult conversionResult = ConversionResult.Success;

                if (cellValue.IsError)
                {
                    result = 0;
                    return conversionResult;
                }

                if (cellValue.IsEmpty)
                {
                    result = 0;
                }
                else
                {
                    // Convert.ToInt32 rounds the cell's double to the nearest integer with halves
                    // to even, so 2.5 gives 2 and 3.5 gives 4; a value beyond the Int32 range
                    // throws OverflowException.
                    result = System.Convert.ToInt32(cellValue.NumericValue);
                }

                return conversionResult;
            }
        }
        private class DecimalConverter : ICellValueToColumnTypeConverter
        {
            public bool SkipErrorValues { get; set; }

            public CellValue EmptyCellValue { get; set; }

            public ConversionResult Convert(Cell readOnlyCell, CellValue cellValue, Type dataColumnType, out object result)
            {
                result = DBNull.Value;
                ConversionResult conversionResult = ConversionResult.Success;

                // As in IntegerConverter, a missing value and a real 0 both come out as 0.
                if (cellValue.IsError)
                {
                    result = 0;
                    return conversionResult;
                }

                if (cellValue.IsEmpty)
                {
                    result = 0;
                }
                else
                {
                    // Converting a double to decimal keeps at most 15 significant digits, so a
                    // cell holding 0.1 gives exactly 0.1m rather than its binary fraction.
                    result = System.Convert.ToDecimal(cellValue.NumericValue);
                }

                return conversionResult;
            }
        }
        /// <summary>
        /// Fills the timespan columns with whole numbers: error and empty cells give 0, and other
        /// cells give their number rounded to Int64.
        /// </summary>
        private class LongConverter : ICellValueToColumnTypeConverter
        {
            public bool SkipErrorValues { get; set; }

            public CellValue EmptyCellValue { get; set; }

            public ConversionResult Convert(Cell readOnlyCell, CellValue cellValue, Type dataColumnType, out object result)
            {
                result = DBNull.Value;
                ConversionResult conversionResult = ConversionResult.Success;

                if (cellValue.IsError)
                {
                    result = 0;
                    return conversionResult;
                }

                if (cellValue.IsEmpty)
                {
                    result = 0;
                }
                else
                {
                    // Rounding is to nearest with halves to even, so 7.5 gives 8 and 6.5 gives 6;
                    // any fraction is dropped.
                    result = System.Convert.ToInt64(cellValue.NumericValue);
                }

                return conversionResult;
            }
        }
        /// <summary>
        /// Date cells give their date. Error, empty and other textless cells give
        /// DateTime.MinValue, not DBNull.
        /// </summary>
        private class DateTimeConverter : ICellValueToColumnTypeConverter
        {
            public bool SkipErrorValues { get; set; }

            public CellValue EmptyCellValue { get; set; }

            public ConversionResult Convert(Cell readOnlyCell, CellValue cellValue, Type dataColumnType, out object result)
            {
                result = DBNull.Value;
                ConversionResult conversionResult = ConversionResult.Success;

                if (cellValue.IsError)
                {
                    result = DateTime.MinValue;
                    return conversionResult;
                }

                // This branch does not return, so an empty cell still passes through the checks
                // below, and the last assignment there decides its result.
                if (cellValue.IsEmpty)
                {
                    result = DateTime.MinValue;
                }

                // A date cell holds a number rather than text, so its date is taken as it is.
                // Other cells without text give MinValue.
                if (cellValue.IsDateTime)
                {
                    result = cellValue.DateTimeValue;
                }
                else if (cellValue.TextValue.IsEmpty())
                {
                    result = DateTime.MinValue;
                }
                else
                {
                    DateTime dateTime;
                    // TryParse reads the text by invariant-culture rules, where a slash form is
                    // read month first. Its return value is ignored; on failure dateTime stays at
                    // default(DateTime), which equals MinValue, so unreadable text also gives
                    // MinValue.
                    DateTime.TryParse(cellValue.TextValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime);

                    result = dateTime;
                }

                return conversionResult;
            }
        }
        #endregion


    }
}
