/*
 * Builds or edits one Excel workbook held in a MemoryStream through the Open XML SDK. It starts
 * either from a minimal generated workbook or from a template's bytes, and Save or SaveAndClean
 * clones the package to produce the file. Apart from ReplaceText and ReplaceMarks, which visit
 * every sheet, the operations act on the sheet picked by activeSheet, a zero-based position in the
 * sheet list. Rows, cells and worksheet children are inserted in sorted or schema order, so
 * lookups can stop at the first larger element. Templates are filled by replacing {Name} marks,
 * either across all sheets or per record in copied row blocks, whose rows are returned as
 * IteratedTemplateReplaceResult.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office2013.Excel;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ExpressionBuilder;
using ExpressionBuilder.Common;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Collections;
using System.Data;
using System.Data.Objects;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Torsalin.Common.Reporting.Enum;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using Color = System.Drawing.Color;
using AutoFilter = DocumentFormat.OpenXml.Spreadsheet.AutoFilter;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Reporting
{
    public partial class ExcelWriter : IExcelWriter, IDisposable
    {
        #region Document

        /// <summary>
        /// Matches each brace pair that holds at least one character and no inner brace; group 1 is
        /// the text inside, so "{Order.Number}" yields "Order.Number" and "{}" is not a mark.
        /// </summary>
        private static readonly Regex MarkRegex = new Regex(@"\{([^{}]+)\}");
        private readonly string fileName;
        /// <summary>
        /// Holds the whole package for the writer's lifetime. The disk is touched only by the
        /// constructor's template read and by Save.
        /// </summary>
        private readonly MemoryStream stream = new MemoryStream();
        private SpreadsheetDocument document;
        /// <summary>
        /// Zero-based position in SheetList of the sheet that most members work on. It starts at 0,
        /// the first sheet, and is changed by SetActiveSheet.
        /// </summary>
        private int activeSheet;
        /// <summary>
        /// Cell format index for dates. It is created on the first DateTime write and then reused,
        /// so all date cells share one CellFormat entry instead of adding one per value.
        /// </summary>
        private uint? dateStyle;

        /// <summary>
        /// Creates a workbook for fileName, or opens a copy of templateFileName that is saved
        /// under fileName. The work is done in memory until Save. An existing fileName is an error
        /// with OverwriteMode.None, is replaced with Overwrite, and gets a free "_N" suffix with
        /// Suffix.
        /// </summary>
        public ExcelWriter(string fileName, string templateFileName = null, OverwriteMode overwriteMode = OverwriteMode.Overwrite)
        {
            // The existence check runs only when there is no template. With a template, fileName
            // is taken as given and replaced by Save.
            if (templateFileName == null && fileName != null && File.Exists(fileName))
            {
                if (overwriteMode == OverwriteMode.None)
                    throw new IOException("File already exists: " + fileName);
                // stem is the full path without the extension, so a suffixed name stays in the
                // same folder. With report.xlsx and report_1.xlsx present, Suffix yields
                // report_2.xlsx as a full path.
                string stem = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fileName)), Path.GetFileNameWithoutExtension(fileName)), extension = Path.GetExtension(fileName);
                // With Overwrite the loop condition is false from the start, so the existing name
                // is kept.
                for (int i = 1; overwriteMode == OverwriteMode.Suffix && File.Exists(fileName); i++)
                    fileName = stem + "_" + i + extension;
            }
            this.fileName = fileName;
            if (templateFileName != null)
            {
                // The template is copied into the stream and opened editable, so edits stay in
                // memory and the template file is not written.
                var bytes = File.ReadAllBytes(templateFileName);
                stream.Write(bytes, 0, bytes.Length);
                document = SpreadsheetDocument.Open(stream, true);
                return;
            }
            // Without a template, a new package is built: a workbook part, an empty sheet list and
            // a stylesheet.
            document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook);
            var workbookPart = document.AddWorkbookPart();
            workbookPart.Workbook = new Workbook(new Sheets());
            // Each style list gets the entry that index 0 refers to, and fills also get Gray125 at
            // index 1, the two fills Excel reserves. CreateStyle falls back to index 0 for any
            // part not given.
            workbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(
                new Fonts(new Font(new FontSize { Val = 11 }, new FontName { Val = "Calibri" })) { Count = 1 },
                new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }), new Fill(new PatternFill { PatternType = PatternValues.Gray125 })) { Count = 2 },
                new Borders(new Border(new LeftBorder(), new RightBorder(), new TopBorder(), new BottomBorder(), new DiagonalBorder())) { Count = 1 },
                new CellFormats(new CellFormat()) { Count = 1 });
            // The new workbook starts with one visible sheet, which the default activeSheet of 0
            // already selects.
            CreateSheet("Sheet1");
        }

        public string FileName
        {
            get { return fileName; }
        }

        public System.IO.Packaging.PackageProperties PackageProperties
        {
            // Reads the package's core properties. After Dispose, document is null and this access
            // throws.
            get { return document.PackageProperties; }
        }

        /// <summary>
        /// When set, Excel recalculates every formula when it opens the saved file.
        /// </summary>
        public bool IsCalculationEnabled { get; set; }

        /// <summary>
        /// When set, numeric zeros are written as empty cells.
        /// </summary>
        public bool IsShowEmptyCellsInsteadOfZero { get; set; }

        private WorkbookPart WorkbookPart
        {
            get { return document.WorkbookPart; }
        }

        private Stylesheet Styles
        {
            get { return WorkbookPart.WorkbookStylesPart.Stylesheet; }
        }

        /// <summary>
        /// Rebuilt on every access in workbook order, so its indexes match activeSheet,
        /// SetActiveSheet and the other sheet-index members.
        /// </summary>
        private List<Sheet> SheetList
        {
            get { return WorkbookPart.Workbook.Sheets.Elements<Sheet>().ToList(); }
        }

        private WorksheetPart SheetPart
        {
            // Resolves the active sheet's relationship id to its part. An activeSheet past the end
            // of the list makes the list indexer throw.
            get { return (WorksheetPart)WorkbookPart.GetPartById(SheetList[activeSheet].Id); }
        }

        private Worksheet Sheet
        {
            get { return SheetPart.Worksheet; }
        }

        /// <summary>
        /// Writes the workbook to FileName.
        /// </summary>
        public void Save()
        {
            // The document stays open, so the writer can keep editing and save again.
            var bytes = Flush();
            File.WriteAllBytes(fileName, bytes);
        }

        /// <summary>
        /// Gives the workbook's content and closes the writer; nothing is written to disk.
        /// </summary>
        public byte[] SaveAndClean()
        {
            var bytes = Flush();
            // Dispose runs only after Flush has taken the bytes. Later calls that touch the
            // document throw.
            Dispose();
            return bytes;
        }

        private byte[] Flush()
        {
            // The property is set before cloning so the copy carries it. Nothing here removes it,
            // so once written it stays for later flushes.
            if (IsCalculationEnabled)
                WorkbookPart.Workbook.CalculationProperties = new CalculationProperties { FullCalculationOnLoad = true };
            using (var copy = new MemoryStream())
            {
                // Cloning into a fresh stream and disposing the clone writes a complete package
                // into copy. The writer's own document stays open and keeps its state.
                document.Clone(copy).Dispose();
                return copy.ToArray();
            }
        }

        /// <summary>
        /// Hands the writer's workbook to ExcelManager's save: the target file is the writer's
        /// saved content, so the document it opened only needs its workbook part saved.
        /// </summary>
        internal void WattForSave(SpreadsheetDocument target)
        {
            // Uses no state of this writer; only the target's workbook XML is written back into
            // its own part.
            target.WorkbookPart.Workbook.Save();
        }

        public void Dispose()
        {
            // Repeated calls do nothing, because document is null after the first call.
            if (document != null)
                document.Dispose();
            document = null;
        }

        #endregion

        #region Cells

        /// <summary>
        /// The order of worksheet children that the SpreadsheetML schema requires. SheetElement
        /// places new children by their position here, and any type not listed gets position -1.
        /// </summary>
        private static readonly Type[] WorksheetOrder =
        {
            typeof(SheetProperties), typeof(SheetDimension), typeof(SheetViews), typeof(SheetFormatProperties), typeof(Columns), typeof(SheetData),
            typeof(SheetCalculationProperties), typeof(SheetProtection), typeof(ProtectedRanges), typeof(Scenarios), typeof(AutoFilter), typeof(SortState),
            typeof(DataConsolidate), typeof(CustomSheetViews), typeof(MergeCells), typeof(PhoneticProperties), typeof(ConditionalFormatting), typeof(DataValidations),
            typeof(Hyperlinks), typeof(PrintOptions), typeof(PageMargins), typeof(PageSetup), typeof(HeaderFooter), typeof(RowBreaks), typeof(ColumnBreaks),
            typeof(CustomProperties), typeof(CellWatches), typeof(IgnoredErrors), typeof(Drawing), typeof(LegacyDrawing)
        };

        /// <summary>
        /// The worksheet's child of type T, added at its schema position when missing.
        /// </summary>
        private T SheetElement<T>() where T : OpenXmlElement, new()
        {
            var element = Sheet.GetFirstChild<T>();
            if (element != null)
                return element;
            element = new T();
            // Example: with SheetData and PageMargins present, a new MergeCells (position 14) goes
            // before PageMargins (position 20). Existing children of unlisted types count as -1
            // and are never chosen as next.
            int order = Array.IndexOf(WorksheetOrder, typeof(T));
            var next = Sheet.ChildElements.FirstOrDefault(c => Array.IndexOf(WorksheetOrder, c.GetType()) > order);
            if (next != null)
                Sheet.InsertBefore(element, next);
            else
                Sheet.Append(element);
            return element;
        }

        /// <summary>
        /// Returns the row with this 1-based index and relies on rows being sorted by RowIndex. The
        /// first row at or past the index is either the match or the row to insert before: with
        /// rows 2 and 5, GetRow(3, true) inserts row 3 before row 5. With create false, a missing
        /// row gives null, though SheetData is still added if absent.
        /// </summary>
        private Row GetRow(int row, bool create)
        {
            var data = SheetElement<SheetData>();
            // Every row needs its r attribute, because RowIndex.Value is read without a null
            // check.
            var found = data.Elements<Row>().FirstOrDefault(r => r.RowIndex.Value >= row);
            if (found != null && found.RowIndex.Value == row)
                return found;
            if (!create)
                return null;
            var newRow = new Row { RowIndex = (uint)row };
            if (found != null)
                data.InsertBefore(newRow, found);
            else
                data.Append(newRow);
            return newRow;
        }

        /// <summary>
        /// Finds or creates the cell at column and 1-based row, keeping each row's cells in column
        /// order. With A5 and C5 present, B5 goes before C5, the first cell whose column index
        /// exceeds B's. column must be capital letters, which ColumnNameToIndex checks.
        /// </summary>
        private Cell GetCell(string column, int row, bool create)
        {
            var rowElement = GetRow(row, create);
            if (rowElement == null)
                return null;
            string reference = column + row;
            int index = ColumnNameToIndex(column);
            Cell next = null;
            foreach (var c in rowElement.Elements<Cell>())
            {
                // Cells match by exact reference text, so a reference must be spelled exactly as
                // the cells store it.
                if (c.CellReference.Value == reference)
                    return c;
                if (c.CellReference.Value.GetCellColumnIndex() > index)
                {
                    next = c;
                    break;
                }
            }
            if (!create)
                return null;
            var cell = new Cell { CellReference = reference };
            if (next != null)
                rowElement.InsertBefore(cell, next);
            else
                rowElement.Append(cell);
            return cell;
        }

        /// <summary>
        /// Returns a cell's text whatever its storage. A shared string is looked up by index in
        /// strings, an inline string gives its text, and any other cell gives its raw value (a
        /// number, "1" or "0" for booleans, or a formula's cached result). A null cell gives null.
        /// </summary>
        private static string CellText(Cell cell, SharedStringTable strings)
        {
            if (cell == null)
                return null;
            if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
                return strings.ElementAt(int.Parse(cell.CellValue.Text)).InnerText;
            if (cell.DataType != null && cell.DataType.Value == CellValues.InlineString)
                return cell.InlineString.InnerText;
            return cell.CellValue == null ? null : cell.CellValue.Text;
        }

        /// <summary>
        /// Null when the workbook has no shared string table. The writers here store text only as
        /// inline strings, so the table can only come from a template.
        /// </summary>
        private SharedStringTable SharedStrings
        {
            get { return WorkbookPart.SharedStringTablePart == null ? null : WorkbookPart.SharedStringTablePart.SharedStringTable; }
        }

        private static void WriteText(Cell cell, string value)
        {
            // Formula and value are cleared so the cell holds only the inline string. Preserve
            // keeps leading and trailing spaces, and null is written as empty text.
            cell.CellFormula = null;
            cell.CellValue = null;
            cell.DataType = CellValues.InlineString;
            cell.InlineString = new InlineString(new Text(value ?? string.Empty) { Space = SpaceProcessingModeValues.Preserve });
        }

        /// <summary>
        /// Stores the value with no data type, which Excel reads as a number. "R" with the
        /// invariant culture round-trips the double and uses '.' as the decimal point, so 0.1 is
        /// stored as "0.1" under any current culture.
        /// </summary>
        private void WriteNumber(Cell cell, double value)
        {
            cell.CellFormula = null;
            cell.InlineString = null;
            cell.DataType = null;
            // With IsShowEmptyCellsInsteadOfZero, a zero leaves the cell without a value while its
            // style stays.
            cell.CellValue = IsShowEmptyCellsInsteadOfZero && value == 0 ? null : new CellValue(value.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes a value by its type: text, number, date, boolean; null clears the cell.
        /// </summary>
        private void WriteValue(Cell cell, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                cell.CellFormula = null;
                cell.InlineString = null;
                cell.DataType = null;
                cell.CellValue = null;
            }
            else if (value is DateTime)
            {
                // Dates are stored as OLE Automation serial numbers: whole days plus the fraction
                // of the day, so noon adds 0.5.
                WriteNumber(cell, ((DateTime)value).ToOADate());
                // A cell that already has a style, such as a template cell, keeps it; only
                // unstyled cells get the shared date format.
                if (cell.StyleIndex == null)
                    cell.StyleIndex = DateStyle();
            }
            else if (value is bool)
            {
                // WriteText is used only to clear the formula and value. The inline string it
                // leaves is removed next, so only the boolean value remains.
                WriteText(cell, null);
                cell.InlineString = null;
                cell.DataType = CellValues.Boolean;
                cell.CellValue = new CellValue((bool)value ? "1" : "0");
            }
            else if (value is string || value is char || value is Guid || !(value is IConvertible) || value is System.Enum)
                WriteText(cell, value.ToString());
            else
                WriteNumber(cell, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Number format 14 is Excel's built-in short date format, so no custom number format entry
        /// is needed. The style is created on first use and cached in dateStyle.
        /// </summary>
        private uint DateStyle()
        {
            if (dateStyle == null)
                dateStyle = CreateStyle(numberFormatId: 14);
            return dateStyle.Value;
        }

        /// <summary>
        /// Reads the active sheet without creating anything. A missing cell gives null.
        /// </summary>
        public string GetCellValue(string column, int row)
        {
            return CellText(GetCell(column, row, false), SharedStrings);
        }

        /// <summary>
        /// Text is stored as an inline string; null is written as empty text rather than clearing
        /// the cell.
        /// </summary>
        public void SetCellValue(string column, int row, string value)
        {
            WriteText(GetCell(column, row, true), value);
        }

        public void SetCellValue(string column, int row, double value)
        {
            WriteNumber(GetCell(column, row, true), value);
        }

        /// <summary>
        /// The value is stored through double, so digits beyond double precision are rounded.
        /// </summary>
        public void SetCellValue(string column, int row, decimal value)
        {
            WriteNumber(GetCell(column, row, true), (double)value);
        }

        public void SetCellValue(string column, int row, int value)
        {
            WriteNumber(GetCell(column, row, true), value);
        }

        /// <summary>
        /// Goes through WriteValue so that a cell without a style gets the shared date format.
        /// </summary>
        public void SetCellValue(string column, int row, DateTime value)
        {
            WriteValue(GetCell(column, row, true), value);
        }

        /// <summary>
        /// Converts value to the requested kind with the invariant culture, so "1.5" reads as a
        /// number and "true" as a boolean under any culture. For Boolean, Number and Date, null
        /// clears the cell. For Error and the text default, null becomes empty text through
        /// Convert.ToString.
        /// </summary>
        public void SetCellValue(string column, int row, object value, ValueType valueType)
        {
            var cell = GetCell(column, row, true);
            switch (valueType)
            {
                case ValueType.Boolean:
                    WriteValue(cell, value == null ? null : (object)Convert.ToBoolean(value, CultureInfo.InvariantCulture));
                    break;
                case ValueType.Number:
                    WriteValue(cell, value == null ? null : (object)Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    break;
                case ValueType.Date:
                    WriteValue(cell, value == null ? null : (object)Convert.ToDateTime(value, CultureInfo.InvariantCulture));
                    break;
                case ValueType.Error:
                    // Stores value's text, such as "#N/A", as an error value. WriteText only
                    // clears the formula and value here, and its inline string is dropped right
                    // after.
                    WriteText(cell, null);
                    cell.InlineString = null;
                    cell.DataType = CellValues.Error;
                    cell.CellValue = new CellValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
                default:
                    WriteText(cell, Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
            }
        }

        /// <summary>
        /// Clears the old value and type, then stores the formula without any leading '=', as the
        /// file format expects: "=A1+B1" is stored as "A1+B1". No cached result is written.
        /// </summary>
        public void SetCellFormula(string column, int row, string formula)
        {
            var cell = GetCell(column, row, true);
            WriteValue(cell, null);
            cell.CellFormula = new CellFormula(formula.TrimStart('='));
        }

        /// <summary>
        /// Example: ("C", 10, 2, 9) puts SUM(C2:C9) into C10.
        /// </summary>
        public void InsertSummFunctionAt(string column, int row, int sumStartRow, int sumEndRow)
        {
            SetCellFormula(column, row, string.Format("SUM({0}{1}:{0}{2})", column, sumStartRow, sumEndRow));
        }

        /// <summary>
        /// Writes one SUM per column, all in the same row and over the same row range.
        /// </summary>
        public void InsertSummFunctionAtColumns(string[] columns, int row, int sumStartRow, int sumEndRow)
        {
            foreach (var column in columns)
                InsertSummFunctionAt(column, row, sumStartRow, sumEndRow);
        }

        /// <summary>
        /// Example: ("A", "Paid", "D", 20, 2, 19) gives D20 = SUMIF(A2:A19,"Paid",D2:D19), so both
        /// ranges cover the same rows.
        /// </summary>
        public void InsertSummIfFunctionAt(string conditionColumn, string condition, string columnToSum, int row, int sumStartRow, int sumEndRow)
        {
            // Quotes inside condition are doubled, as Excel string literals require, so the
            // formula text stays well formed.
            SetCellFormula(columnToSum, row, string.Format("SUMIF({0}{2}:{0}{3},\"{4}\",{1}{2}:{1}{3})", conditionColumn, columnToSum, sumStartRow, sumEndRow, condition.Replace("\"", "\"\"")));
        }

        public void InsertSummIfFunctionAtColumns(string conditionColumn, string condition, string[] columns, int row, int sumStartRow, int sumEndRow)
        {
            foreach (var column in columns)
                InsertSummIfFunctionAt(conditionColumn, condition, column, row, sumStartRow, sumEndRow);
        }

        /// <summary>
        /// Looks up the comment by exact reference, such as "B3", on the active sheet. Without a
        /// comments part, or without a comment at that cell, the result is null.
        /// </summary>
        public string GetCommentValue(string column, int row)
        {
            var part = SheetPart.WorksheetCommentsPart;
            var comment = part == null ? null : part.Comments.CommentList.Elements<Comment>().FirstOrDefault(c => c.Reference.Value == column + row);
            return comment == null ? null : comment.CommentText.InnerText;
        }

        public void SetCommentValue(string column, int row, string value)
        {
            var part = SheetPart.WorksheetCommentsPart;
            // The first comment creates the comments part with a single author entry, which every
            // comment written here refers to as AuthorId 0.
            if (part == null)
            {
                part = SheetPart.AddNewPart<WorksheetCommentsPart>();
                part.Comments = new Comments(new Authors(new Author("Torsalin")), new CommentList());
            }
            var list = part.Comments.CommentList;
            // An existing comment on the same cell is removed first, so each cell keeps at most
            // one comment. The new comment goes to the end of the list.
            var old = list.Elements<Comment>().FirstOrDefault(c => c.Reference.Value == column + row);
            if (old != null)
                old.Remove();
            list.Append(new Comment(new CommentText(new Run(new Text(value) { Space = SpaceProcessingModeValues.Preserve }))) { Reference = column + row, AuthorId = 0 });
        }

        #endregion

        #region Regions and tables

        /// <summary>
        /// Moves every cell, row and merged region through the given row and column maps; a map
        /// result below 1 (or below 0 for columns) deletes the cell.
        /// </summary>
        private void Remap(Func<int, int> rowMap, Func<int, int> columnMap)
        {
            // Row numbers are 1-based and column indexes 0-based, which is why rowMap deletes
            // below 1 and columnMap below 0.
            var data = SheetElement<SheetData>();
            // Rows and cells are copied to lists first, because elements are removed while the
            // loop runs.
            foreach (var row in data.Elements<Row>().ToList())
            {
                int newRow = rowMap((int)row.RowIndex.Value);
                if (newRow < 1)
                {
                    // Removing a row also removes all of its cells.
                    row.Remove();
                    continue;
                }
                row.RowIndex = (uint)newRow;
                foreach (var cell in row.Elements<Cell>().ToList())
                {
                    // Only cell references change; formula texts, comments, column widths and
                    // charts keep their old addresses.
                    int newColumn = columnMap(cell.CellReference.Value.GetCellColumnIndex());
                    if (newColumn < 0)
                        cell.Remove();
                    else
                        cell.CellReference = ColumnIndexToName(newColumn) + newRow;
                }
            }
            // Re-sorting restores the ascending RowIndex order that GetRow relies on.
            var rows = data.Elements<Row>().OrderBy(r => r.RowIndex.Value).ToList();
            data.RemoveAllChildren<Row>();
            data.Append(rows);
            var merges = Sheet.GetFirstChild<MergeCells>();
            if (merges == null)
                return;
            foreach (var merge in merges.Elements<MergeCell>().ToList())
            {
                // A merged region is dropped when any corner maps out. For example, A4:A6 loses
                // its end row when rows 5 and 6 are deleted.
                int r1 = rowMap(merge.GetBeginRow()), r2 = rowMap(merge.GetEndRow());
                int c1 = columnMap(merge.GetBeginColumn().GetCellColumnIndex()), c2 = columnMap(merge.GetEndColumn().GetCellColumnIndex());
                if (r1 < 1 || r2 < 1 || c1 < 0 || c2 < 0)
                    merge.Remove();
                else
                    merge.Reference = ColumnIndexToName(c1) + r1 + ":" + ColumnIndexToName(c2) + r2;
            }
        }

        /// <summary>
        /// Moves each row at or below row down by count, and rows above stay: InsertRows(5, 2)
        /// moves row 5 to 7 and leaves row 4. No row elements are created; the gap is simply empty.
        /// </summary>
        public void InsertRows(int row, int count)
        {
            Remap(r => r >= row ? r + count : r, c => c);
        }

        /// <summary>
        /// Rows row through row + count - 1 map to 0 and are removed, and later rows move up:
        /// DeleteRows(5, 2) removes rows 5 and 6 and moves row 7 to 5.
        /// </summary>
        public void DeleteRows(int row, int count)
        {
            Remap(r => r < row ? r : r < row + count ? 0 : r - count, c => c);
        }

        /// <summary>
        /// Columns at or right of column move by count: InsertColumns("B", 1) moves B to C and
        /// leaves A.
        /// </summary>
        public void InsertColumns(string column, int count)
        {
            int index = ColumnNameToIndex(column);
            Remap(r => r, c => c >= index ? c + count : c);
        }

        /// <summary>
        /// Columns in the deleted range map to -1 and are removed: DeleteColumns("B", 2) removes B
        /// and C and moves D to B.
        /// </summary>
        public void DeleteColumns(string column, int count)
        {
            int index = ColumnNameToIndex(column);
            Remap(r => r, c => c < index ? c : c < index + count ? -1 : c - count);
        }

        /// <summary>
        /// Copies cells with their styles and formula texts; formulas are not re-addressed. Empty
        /// source cells leave the target empty, because the target block is cleared first.
        /// </summary>
        public void CopyRegion(string column, int row, int columnCount, int rowCount, string targetColumn, int targetRow)
        {
            int from = ColumnNameToIndex(column), to = ColumnNameToIndex(targetColumn);
            // Source cells are cloned before the target is cleared, so an overlapping source and
            // target still copy the source as it was.
            var cells = new List<System.Tuple<int, int, Cell>>();
            for (int r = 0; r < rowCount; r++)
                for (int c = 0; c < columnCount; c++)
                {
                    var cell = GetCell(ColumnIndexToName(from + c), row + r, false);
                    if (cell != null)
                        cells.Add(System.Tuple.Create(r, c, (Cell)cell.CloneNode(true)));
                }
            ClearRegion(targetColumn, targetRow, columnCount, rowCount);
            foreach (var item in cells)
            {
                // A placeholder is created at the sorted position, then replaced by the clone,
                // which takes over the placeholder's reference.
                var target = GetCell(ColumnIndexToName(to + item.Item2), targetRow + item.Item1, true);
                item.Item3.CellReference = target.CellReference.Value;
                target.Parent.ReplaceChild(item.Item3, target);
            }
        }

        /// <summary>
        /// Removes whole cell elements, styles included; the rows themselves stay.
        /// </summary>
        public void ClearRegion(string column, int row, int columnCount, int rowCount)
        {
            int from = ColumnNameToIndex(column);
            for (int r = row; r < row + rowCount; r++)
                for (int c = from; c < from + columnCount; c++)
                {
                    var cell = GetCell(ColumnIndexToName(c), r, false);
                    if (cell != null)
                        cell.Remove();
                }
        }

        /// <summary>
        /// Writes table rows downward from row and table columns rightward from column, with no
        /// header row. DBNull values clear their cells.
        /// </summary>
        public void InsertSmallTable(string column, int row, DataTable table)
        {
            int from = ColumnNameToIndex(column);
            for (int r = 0; r < table.Rows.Count; r++)
                for (int c = 0; c < table.Columns.Count; c++)
                    WriteValue(GetCell(ColumnIndexToName(from + c), row + r, true), table.Rows[r][c]);
        }

        /// <summary>
        /// One row per object, one column per field; a field is a property name or a PropertyInfo.
        /// </summary>
        public void InsertSmallTable(string column, int row, IList objects, IList fields, bool isInsertZeroAsNull = false)
        {
            int from = ColumnNameToIndex(column);
            for (int r = 0; r < objects.Count; r++)
                for (int c = 0; c < fields.Count; c++)
                {
                    var value = PropertyValue(objects[r], fields[c]);
                    // With isInsertZeroAsNull, a numeric zero is written as an empty cell.
                    // Strings, dates and booleans are kept out of the zero test.
                    if (isInsertZeroAsNull && value is IConvertible && !(value is string) && !(value is DateTime) && !(value is bool) && Convert.ToDouble(value, CultureInfo.InvariantCulture) == 0)
                        value = null;
                    WriteValue(GetCell(ColumnIndexToName(from + c), row + r, true), value);
                }
        }

        /// <summary>
        /// Takes the same path as InsertSmallTable.
        /// </summary>
        public void InsertLargeTable(string column, int row, DataTable table)
        {
            InsertSmallTable(column, row, table);
        }

        public void InsertLargeTable(string column, int row, IList objects, IList fields)
        {
            InsertSmallTable(column, row, objects, fields);
        }

        /// <summary>
        /// field may be a PropertyInfo or anything whose ToString names a public property. A null
        /// item or an unknown name gives null, which clears the cell.
        /// </summary>
        private static object PropertyValue(object item, object field)
        {
            if (item == null)
                return null;
            var property = field as System.Reflection.PropertyInfo ?? item.GetType().GetProperty(field.ToString());
            return property == null ? null : property.GetValue(item, null);
        }

        #endregion

        #region Marks

        /// <summary>
        /// Replaces text in every cell of every sheet.
        /// </summary>
        public void ReplaceText(string oldText, string newText)
        {
            // A null newText removes oldText. oldText must not be empty, because string.Replace
            // rejects an empty search text.
            ReplaceInCells(text => text.Replace(oldText, newText ?? string.Empty));
        }

        /// <summary>
        /// Visits every sheet, not only the active one, and only cells typed as shared, inline or
        /// formula string. Numbers and untyped cells are skipped.
        /// </summary>
        private void ReplaceInCells(Func<string, string> replace)
        {
            var strings = SharedStrings;
            foreach (var sheet in SheetList)
                foreach (var cell in ((WorksheetPart)WorkbookPart.GetPartById(sheet.Id)).Worksheet.Descendants<Cell>())
                {
                    if (cell.DataType == null || (cell.DataType.Value != CellValues.SharedString && cell.DataType.Value != CellValues.InlineString && cell.DataType.Value != CellValues.String))
                        continue;
                    var text = CellText(cell, strings);
                    var replaced = replace(text);
                    // Only changed cells are rewritten, as inline strings. A shared string entry
                    // is never edited, so other cells using it keep the old text, and a formula
                    // string cell that changes loses its formula.
                    if (replaced != text)
                        WriteText(cell, replaced);
                }
        }

        /// <summary>
        /// Replaces marks {Name} (or {prefix.Name}) with the implementor's property of that name,
        /// or with the result of a static method Name(implementor) of one of extTypes.
        /// </summary>
        public void ReplaceMarks(object implemetor, String prefix = null, IEnumerable<Type> extTypes = null)
        {
            // Example with prefix "Order": "{Order.Number}" becomes implemetor's Number property,
            // while "{Client.Name}" stays as written. Without a prefix, the whole inner text is
            // the name. A null property value becomes empty text, and values are formatted with
            // the current culture.
            ReplaceInCells(text => MarkRegex.Replace(text, m =>
            {
                var name = m.Groups[1].Value;
                if (!string.IsNullOrEmpty(prefix))
                {
                    if (!name.StartsWith(prefix + ".", StringComparison.Ordinal))
                        return m.Value;
                    name = name.Substring(prefix.Length + 1);
                }
                var property = implemetor.GetType().GetProperty(name);
                if (property != null)
                    return Convert.ToString(property.GetValue(implemetor, null), CultureInfo.CurrentCulture);
                // Falls back to the first public static method, in extTypes order, whose name
                // matches the mark and which accepts the implementor's runtime type as its one
                // argument. If none is found, the mark stays unchanged.
                var method = (extTypes ?? new Type[0]).Select(t => t.GetMethod(name, new[] { implemetor.GetType() })).FirstOrDefault(x => x != null && x.IsStatic);
                return method == null ? m.Value : Convert.ToString(method.Invoke(null, new[] { implemetor }), CultureInfo.CurrentCulture);
            }));
        }

        /// <summary>
        /// Replaces marks {key} with the dictionary's values.
        /// </summary>
        public void ReplaceMarks(IDictionary<string, object> items)
        {
            // The whole text inside the braces is the key, so "{Order.Number}" needs the key
            // "Order.Number". A missing key leaves the mark, and null values become empty text.
            ReplaceInCells(text => MarkRegex.Replace(text, m =>
            {
                object value;
                return items.TryGetValue(m.Groups[1].Value, out value) ? Convert.ToString(value, CultureInfo.CurrentCulture) : m.Value;
            }));
        }

        public IDictionary<Object, IteratedTemplateReplaceResult> ReplaceIteratedGroupedMarks(IEnumerable groupEnumerable, List<Type> extensionClasses, params ObjectParameter[] parameters)
        {
            // Both short overloads convert their parameters and end in the dictionary overload,
            // with one data set under the empty key, where any mark in a row makes that row a
            // template row.
            return ReplaceIteratedGroupedMarks(groupEnumerable, extensionClasses, parameters.Select(p => new KeyValuePair<string, object>(p.Name, p.Value)).ToArray());
        }

        public IDictionary<Object, IteratedTemplateReplaceResult> ReplaceIteratedGroupedMarks(IEnumerable groupEnumerable, List<Type> extensionClasses, params KeyValuePair<string, object>[] parameters)
        {
            return ReplaceIteratedGroupedMarks(new Dictionary<String, IEnumerable> { { string.Empty, groupEnumerable } }, extensionClasses, parameters.Select(p => new ObjectParameter(p.Key, p.Value)).ToArray());
        }

        /// <summary>
        /// The template block of a data set is the rows of the active sheet holding its marks
        /// ({key.Name}, or any mark for the key ""). The block is copied once per record below
        /// itself with the record's marks replaced, then the template rows are removed. Parameters
        /// replace their {name} marks everywhere. The result lists each record's rows.
        /// </summary>
        public IDictionary<Object, IteratedTemplateReplaceResult> ReplaceIteratedGroupedMarks(IDictionary<String, IEnumerable> dataDictionary, List<Type> extensionClasses, params ObjectParameter[] parameters)
        {
            var results = new Dictionary<object, IteratedTemplateReplaceResult>();
            // Parameters are replaced on every sheet first, so a row whose only marks are
            // parameter names is no longer taken as a template row.
            ReplaceMarks(parameters.ToDictionary(p => p.Name, p => p.Value));
            foreach (var pair in dataDictionary)
            {
                string prefix = string.IsNullOrEmpty(pair.Key) ? null : pair.Key;
                // Template rows are found on the active sheet by cell text, so shared-string cells
                // count too. For a named data set, only marks that start with "key." count.
                var templateRows = SheetElement<SheetData>().Elements<Row>()
                    .Where(r => r.Elements<Cell>().Any(c => MarkRegex.Matches(CellText(c, SharedStrings) ?? string.Empty).Cast<Match>().Any(m => prefix == null || m.Groups[1].Value.StartsWith(prefix + ".", StringComparison.Ordinal))))
                    .Select(r => (int)r.RowIndex.Value).ToList();
                if (templateRows.Count == 0)
                    continue;
                // The block runs from the first to the last template row, including unmarked rows
                // between them: template rows 5 and 7 give first 5, height 3, and a first copy at
                // row 8.
                int first = templateRows.Min(), height = templateRows.Max() - first + 1, next = first + height;
                foreach (var item in pair.Value)
                {
                    // For each record, height empty rows are opened at next, the block's cells are
                    // copied there, and marks are replaced only in the copy, so the template stays
                    // intact for the next record.
                    InsertRows(next, height);
                    CopyRegion("A", first, 16384, height, "A", next);
                    var saved = Sheet.GetFirstChild<SheetData>();
                    var block = saved.Elements<Row>().Where(r => r.RowIndex.Value >= next && r.RowIndex.Value < next + height).ToList();
                    ReplaceInRows(block, item, prefix, extensionClasses);
                    var result = new IteratedTemplateReplaceResult();
                    result.SetRows(Enumerable.Range(next, height).ToList());
                    // Results are keyed by the record, so a record that appears twice keeps only
                    // its last block's rows.
                    results[item] = result;
                    next += height;
                }
                // The template block is removed even when the data set is empty, so a set without
                // records leaves no rows. In the example, copies at rows 8–10 and 11–13 move to
                // 5–7 and 8–10.
                DeleteRows(first, height);
                // Rows below the removed block move up by height, so each stored row past first is
                // shifted the same way. This covers every result collected so far, including those
                // of earlier data sets.
                foreach (var result in results.Values)
                    result.SetRows(result.ReplacedRows.Select(r => r > first ? r - height : r).ToList());
            }
            return results;
        }

        /// <summary>
        /// Replaces marks only inside the given rows, resolving names against item the same way
        /// ReplaceMarks does against its implementor. Marks with another prefix stay for later data
        /// sets.
        /// </summary>
        private void ReplaceInRows(IEnumerable<Row> rows, object item, string prefix, IEnumerable<Type> extTypes)
        {
            var cells = new HashSet<Cell>(rows.SelectMany(r => r.Elements<Cell>()));
            var strings = SharedStrings;
            foreach (var cell in cells)
            {
                // Marked cells are first rewritten as inline strings holding their current text,
                // so a copy that shares a string table entry with the template can change without
                // touching that entry.
                var text = CellText(cell, strings);
                if (text == null || !MarkRegex.IsMatch(text))
                    continue;
                WriteText(cell, text);
            }
            var keep = activeSheet;
            // After the first pass, every marked cell is inline, so this loop only needs inline
            // strings.
            foreach (var cell in cells.Where(c => c.DataType != null && c.DataType.Value == CellValues.InlineString))
            {
                var text = cell.InlineString.InnerText;
                // With prefix "Order", "{Order.Total}" reads item's Total property. Marks with
                // other prefixes and unknown names stay as written.
                var replaced = MarkRegex.Replace(text, m =>
                {
                    var name = m.Groups[1].Value;
                    if (prefix != null)
                    {
                        if (!name.StartsWith(prefix + ".", StringComparison.Ordinal))
                            return m.Value;
                        name = name.Substring(prefix.Length + 1);
                    }
                    var property = item.GetType().GetProperty(name);
                    if (property != null)
                        return Convert.ToString(property.GetValue(item, null), CultureInfo.CurrentCulture);
                    var method = (extTypes ?? new Type[0]).Select(t => t.GetMethod(name, new[] { item.GetType() })).FirstOrDefault(x => x != null && x.IsStatic);
                    return method == null ? m.Value : Convert.ToString(method.Invoke(null, new[] { item }), CultureInfo.CurrentCulture);
                });
                if (replaced != text)
                    WriteText(cell, replaced);
            }
            activeSheet = keep;
        }

        /// <summary>
        /// Maps each non-empty cell of row, from startColumn to endColumn inclusive, to its text
        /// with surrounding braces trimmed: "{Number}" in C gives C → "Number". The map feeds
        /// InsertItemsByMap.
        /// </summary>
        public Dictionary<string, string> GetTemplatePropertiesMap(int row, string startColumn, string endColumn)
        {
            var map = new Dictionary<string, string>();
            for (int c = ColumnNameToIndex(startColumn); c <= ColumnNameToIndex(endColumn); c++)
            {
                var text = GetCellValue(ColumnIndexToName(c), row);
                if (!string.IsNullOrEmpty(text))
                    map[ColumnIndexToName(c)] = text.Trim().Trim('{', '}');
            }
            return map;
        }

        /// <summary>
        /// Writes one row per item from startRow on: each mapped column gets the item's property
        /// named in the map and the style of the template row's cell; columns up to lastColumn
        /// take the template row's styles.
        /// </summary>
        public void InsertItemsByMap<T>(Dictionary<string, string> propertyTemplateMap, int templateRow, int startRow, char lastColumn, List<T> items, bool isNullAsZeroOrEmpty = true)
        {
            for (int i = 0; i < items.Count; i++)
            {
                // lastColumn is a single letter, so at most columns A to Z are covered.
                for (int c = 0; c <= ColumnNameToIndex(lastColumn.ToString()); c++)
                {
                    var column = ColumnIndexToName(c);
                    var style = GetCellStyle(column, templateRow);
                    string property;
                    // A column is skipped only when it has neither a mapped property nor a
                    // template style.
                    if (!propertyTemplateMap.TryGetValue(column, out property) && style == null)
                        continue;
                    var cell = GetCell(column, startRow + i, true);
                    if (property != null)
                    {
                        var value = PropertyValue(items[i], property);
                        // With isNullAsZeroOrEmpty, a null value is written as empty text;
                        // otherwise the cell is cleared.
                        WriteValue(cell, value == null && isNullAsZeroOrEmpty ? string.Empty : value);
                    }
                    if (style != null)
                        cell.StyleIndex = style;
                }
            }
        }

        #endregion

        #region Sheets

        /// <summary>
        /// The new sheet is appended last, so its index equals the previous sheet count;
        /// activeSheet does not change.
        /// </summary>
        public void CreateSheet(string name, SheetStateValues sheetStateValues = SheetStateValues.Visible)
        {
            var part = WorkbookPart.AddNewPart<WorksheetPart>();
            part.Worksheet = new Worksheet(new SheetData());
            var sheets = WorkbookPart.Workbook.Sheets;
            // SheetId is the largest existing id plus one (1 for an empty list), so ids stay
            // unique even with gaps: ids 1 and 3 give 4.
            var sheet = new Sheet
            {
                Id = WorkbookPart.GetIdOfPart(part),
                SheetId = sheets.Elements<Sheet>().Select(s => s.SheetId.Value).DefaultIfEmpty(0u).Max() + 1,
                Name = name
            };
            // The state attribute is written only for non-visible states, because visible is the
            // default.
            if (sheetStateValues != SheetStateValues.Visible)
                sheet.State = sheetStateValues;
            sheets.Append(sheet);
        }

        /// <summary>
        /// Matches the exact, case-sensitive name; returns -1 when no sheet has that name.
        /// </summary>
        public int GetSheetIndexByName(string sheetName)
        {
            return SheetList.FindIndex(s => s.Name.Value == sheetName);
        }

        public string GetSheetNameByIndex(int index)
        {
            return SheetList[index].Name.Value;
        }

        /// <summary>
        /// Makes the sheet with the given zero-based index the one the writer works on and the one
        /// Excel shows first.
        /// </summary>
        public void SetActiveSheet(int number)
        {
            var count = SheetList.Count;
            if (number < 0 || number >= count)
                throw new ArgumentOutOfRangeException("number");
            activeSheet = number;
            // ActiveTab changes only when the workbook already has a book view. A workbook created
            // here has none, so only the writer's own index changes.
            var views = WorkbookPart.Workbook.GetFirstChild<BookViews>();
            var view = views == null ? null : views.GetFirstChild<WorkbookView>();
            if (view != null)
                view.ActiveTab = (uint)number;
        }

        public int GetActiveSheet()
        {
            return activeSheet;
        }

        public void HideSheet(int number)
        {
            // The index is zero-based, as in SheetList. UnhideSheet removes the attribute, which
            // means visible.
            SheetList[number].State = SheetStateValues.Hidden;
        }

        public void UnhideSheet(int number)
        {
            SheetList[number].State = null;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Zero-based: 0 gives "A" and 27 gives "AB".
        /// </summary>
        public string ColumnIndexToName(int index)
        {
            return Extensions.ColumnIndexToName(index);
        }

        /// <summary>
        /// Accepts a bare column or a whole cell reference, because row digits are trimmed first:
        /// "AB" and "AB12" both give 27.
        /// </summary>
        public int ColumnNameToIndex(string column)
        {
            return column.GetCellColumnIndex();
        }

        /// <summary>
        /// "AB12" gives 12. The cast to object selects the extension method.
        /// </summary>
        public int GetCellRowIndex(string cellRef)
        {
            return ((object)cellRef).GetCellRowIndex();
        }

        public string GetCellColumnName(string cellRef)
        {
            return ((object)cellRef).GetCellColumnName();
        }

        #endregion

        #region Styles

        /// <summary>
        /// Appends the entry and rewrites the list's count attribute. The return value is the new
        /// entry's zero-based position, which font, fill, border and style ids refer to: with two
        /// fills present, a new fill gets 2. Each call adds an entry, even an identical one.
        /// </summary>
        private static uint AddStyleElement(OpenXmlElement list, OpenXmlElement element)
        {
            list.Append(element);
            uint count = (uint)list.ChildElements.Count;
            list.SetAttribute(new OpenXmlAttribute("count", null, count.ToString(CultureInfo.InvariantCulture)));
            return count - 1;
        }

        /// <summary>
        /// A BorderStyle value maps to BorderStyleValues by name, so every member used must exist
        /// there by that name. None leaves the edge without a style, so no line is drawn.
        /// </summary>
        private static T Edge<T>(BorderStyle style) where T : BorderPropertiesType, new()
        {
            var edge = new T();
            if (style != BorderStyle.None)
                edge.Style = (BorderStyleValues)System.Enum.Parse(typeof(BorderStyleValues), style.ToString());
            return edge;
        }

        public uint CreateBorderStyle(BorderStyle top = BorderStyle.None, BorderStyle bottom = BorderStyle.None, BorderStyle left = BorderStyle.None, BorderStyle right = BorderStyle.None)
        {
            // Edges are added in the schema's order (left, right, top, bottom, diagonal), whatever
            // the parameter order.
            return AddStyleElement(Styles.Borders, new Border(Edge<LeftBorder>(left), Edge<RightBorder>(right), Edge<TopBorder>(top), Edge<BottomBorder>(bottom), new DiagonalBorder()));
        }

        /// <summary>
        /// Eight hex digits with alpha first, then red, green and blue: opaque red gives
        /// "FFFF0000".
        /// </summary>
        private static string Argb(Color color)
        {
            return color.ToArgb().ToString("X8");
        }

        public uint CreateFillStyle(Color color)
        {
            // A solid pattern shows its foreground colour, so that is where the colour is set.
            return AddStyleElement(Styles.Fills, new Fill(new PatternFill(new ForegroundColor { Rgb = Argb(color) }, new BackgroundColor { Indexed = 64 }) { PatternType = PatternValues.Solid }));
        }

        /// <summary>
        /// A font on the workbook's first font: its name and size unless given.
        /// </summary>
        public uint CreateFontStyle(string fontName = null, double? fontSize = null, bool isBold = false, bool isItalic = false, bool isUnderline = false, Color? color = null)
        {
            // New fonts copy the size and name of the first font, falling back to 11 and Calibri
            // when it lacks them. Children are appended in schema order, from bold to name.
            var baseFont = Styles.Fonts.Elements<Font>().FirstOrDefault();
            var font = new Font();
            if (isBold) font.Append(new Bold());
            if (isItalic) font.Append(new Italic());
            if (isUnderline) font.Append(new Underline());
            font.Append(new FontSize { Val = fontSize ?? (baseFont != null && baseFont.FontSize != null ? baseFont.FontSize.Val.Value : 11) });
            if (color.HasValue) font.Append(new DocumentFormat.OpenXml.Spreadsheet.Color { Rgb = Argb(color.Value) });
            font.Append(new FontName { Val = fontName ?? (baseFont != null && baseFont.FontName != null ? baseFont.FontName.Val.Value : "Calibri") });
            return AddStyleElement(Styles.Fonts, font);
        }

        public void FontSubstitute(string fontName)
        {
            // Renames every font currently in the stylesheet, template fonts included; fonts added
            // later keep their own names.
            foreach (var name in Styles.Fonts.Descendants<FontName>())
                name.Val = fontName;
        }

        public uint CreateStyle(uint? fontStyleIndex = null, uint? fillStyleIndex = null, uint? borderStyleIndex = null, uint? numberFormatId = null, HorizontalAlignment? horizontalAlignment = null, VerticalAlignment? verticalAlignment = null, bool? wrapText = null, int? textRotation = null, bool? textVertical = null)
        {
            // Each part not given uses index 0 with its apply flag off. The returned index is what
            // SetCellStyle and StyleIndex expect.
            var format = new CellFormat
            {
                FontId = fontStyleIndex ?? 0, ApplyFont = fontStyleIndex.HasValue,
                FillId = fillStyleIndex ?? 0, ApplyFill = fillStyleIndex.HasValue,
                BorderId = borderStyleIndex ?? 0, ApplyBorder = borderStyleIndex.HasValue,
                NumberFormatId = numberFormatId ?? 0, ApplyNumberFormat = numberFormatId.HasValue
            };
            if (horizontalAlignment.HasValue || verticalAlignment.HasValue || wrapText.HasValue || textRotation.HasValue || textVertical.HasValue)
            {
                var alignment = new Alignment();
                if (horizontalAlignment.HasValue)
                    alignment.Horizontal = (HorizontalAlignmentValues)System.Enum.Parse(typeof(HorizontalAlignmentValues), horizontalAlignment.Value.ToString());
                if (verticalAlignment.HasValue)
                    alignment.Vertical = (VerticalAlignmentValues)System.Enum.Parse(typeof(VerticalAlignmentValues), verticalAlignment.Value.ToString());
                if (wrapText.HasValue)
                    alignment.WrapText = wrapText.Value;
                if (textRotation.HasValue)
                    alignment.TextRotation = (uint)textRotation.Value;
                // A true textVertical overrides any textRotation with 255, the value SpreadsheetML
                // uses for vertically stacked text.
                if (textVertical == true)
                    alignment.TextRotation = 255;
                format.Alignment = alignment;
                format.ApplyAlignment = true;
            }
            return AddStyleElement(Styles.CellFormats, format);
        }

        public void SetCellStyle(string column, int row, uint styleIndex)
        {
            // Creates the cell if it is missing, so an empty cell can carry a style.
            GetCell(column, row, true).StyleIndex = styleIndex;
        }

        public uint? GetCellStyle(string column, int row)
        {
            var cell = GetCell(column, row, false);
            // Null means either a missing cell or a cell that uses the default format.
            return cell == null || cell.StyleIndex == null ? (uint?)null : cell.StyleIndex.Value;
        }

        public CellFormat GetCellFormat(string column, int row)
        {
            return GetCellFormat(GetCellStyle(column, row));
        }

        public CellFormat GetCellFormat(uint? styleIndex)
        {
            // A null style reads format 0; an index past the list gives null.
            return Styles.CellFormats.Elements<CellFormat>().ElementAtOrDefault((int)(styleIndex ?? 0));
        }

        /// <summary>
        /// The column element of one column, split out of a wider range when needed.
        /// </summary>
        private Column GetColumn(string column, bool create)
        {
            // Column elements use 1-based Min and Max, hence the + 1 on the zero-based index.
            uint index = (uint)ColumnNameToIndex(column) + 1;
            var columns = Sheet.GetFirstChild<Columns>();
            var range = columns == null ? null : columns.Elements<Column>().FirstOrDefault(c => c.Min.Value <= index && c.Max.Value >= index);
            if (range != null && range.Min.Value == index && range.Max.Value == index)
                return range;
            // Without create, a wider range is returned as is, so GetColumnWidth reports the width
            // of the whole range.
            if (!create)
                return range;
            columns = SheetElement<Columns>();
            var single = range == null ? new Column() : (Column)range.CloneNode(true);
            single.Min = index;
            single.Max = index;
            // Example: range B..E (2 to 5) and column C (3). "after" (4..5) goes right after the
            // range, single (3..3) is inserted between them, and the range shrinks to 2..2. If the
            // range had started at C, it would be removed instead.
            if (range != null)
            {
                if (range.Max.Value > index)
                {
                    var after = (Column)range.CloneNode(true);
                    after.Min = index + 1;
                    range.InsertAfterSelf(after);
                }
                range.InsertAfterSelf(single);
                if (range.Min.Value < index)
                    range.Max = index - 1;
                else
                    range.Remove();
                return single;
            }
            // Without a covering range, the new element goes before the first one that starts past
            // it, which keeps Columns sorted by Min.
            var next = columns.Elements<Column>().FirstOrDefault(c => c.Min.Value > index);
            if (next != null)
                columns.InsertBefore(single, next);
            else
                columns.Append(single);
            return single;
        }

        public void SetColumnWidth(string column, double? width)
        {
            var col = GetColumn(column, true);
            // A null width removes both the width and the custom-width flag, so the column returns
            // to the default width.
            col.Width = width;
            col.CustomWidth = width.HasValue ? (BooleanValue)true : null;
        }

        public double? GetColumnWidth(string column)
        {
            var col = GetColumn(column, false);
            return col == null || col.Width == null ? (double?)null : col.Width.Value;
        }

        public void SetRowHeight(int row, double? height)
        {
            var rowElement = GetRow(row, true);
            rowElement.Height = height;
            // A null height likewise removes both the height and the custom-height flag.
            rowElement.CustomHeight = height.HasValue ? (BooleanValue)true : null;
        }

        public double? GetRowHeight(int row)
        {
            var rowElement = GetRow(row, false);
            return rowElement == null || rowElement.Height == null ? (double?)null : rowElement.Height.Value;
        }

        public void HideColumn(string column)
        {
            // Creates a single-column element if needed, splitting a wider range so that only this
            // column is hidden.
            GetColumn(column, true).Hidden = true;
        }

        public void HideRow(int row)
        {
            GetRow(row, true).Hidden = true;
        }

        /// <summary>
        /// Excel breaks after the row a break names, so a break before row is stored at row - 1.
        /// </summary>
        public void InsertPageBreak(int row)
        {
            // Count and ManualBreakCount are recomputed after each break so they match the number
            // of breaks.
            var breaks = SheetElement<RowBreaks>();
            breaks.Append(new Break { Id = (uint)(row - 1), Max = 16383, ManualPageBreak = true });
            breaks.Count = (uint)breaks.ChildElements.Count;
            breaks.ManualBreakCount = breaks.Count;
        }

        public void InsertPageBreaksByGroups(IDictionary<Object, IteratedTemplateReplaceResult> results)
        {
            // The first group is skipped, so breaks fall only between groups, each placed before
            // the first row of the next group.
            foreach (var result in results.Values.Skip(1).Where(r => r.ReplacedRows != null && r.ReplacedRows.Count > 0))
                InsertPageBreak(result.ReplacedRows.Min());
        }

        public void MergeCells(string column, int row, int columnCount, int rowCount)
        {
            // Counts below 1 are taken as 1: ("B", 3, 2, 2) gives B3:C4, and ("B", 3, 0, 0) gives
            // B3:B3.
            var endColumn = ColumnIndexToName(ColumnNameToIndex(column) + Math.Max(columnCount, 1) - 1);
            SheetElement<MergeCells>().Append(new MergeCell { Reference = column + row + ":" + endColumn + (row + Math.Max(rowCount, 1) - 1) });
            var merges = Sheet.GetFirstChild<MergeCells>();
            merges.Count = (uint)merges.ChildElements.Count;
        }

        /// <summary>
        /// Freezes the rows above row and the columns left of column.
        /// </summary>
        public void Freeze(string column, int row)
        {
            var views = SheetElement<SheetViews>();
            var view = views.GetFirstChild<SheetView>();
            if (view == null)
                views.Append(view = new SheetView { WorkbookViewId = 0 });
            // Earlier panes are removed so the view holds one pane, inserted first, before any
            // selection, as the schema orders them.
            view.RemoveAllChildren<Pane>();
            // Example: Freeze("B", 3) splits after one column and two rows, freezing column A and
            // rows 1–2 with B3 as the first scrolling cell. Freeze("A", 1) sets neither split.
            int columns = ColumnNameToIndex(column);
            var pane = new Pane { TopLeftCell = column + row, State = PaneStateValues.Frozen, ActivePane = PaneValues.BottomRight };
            if (columns > 0) pane.HorizontalSplit = columns;
            if (row > 1) pane.VerticalSplit = row - 1;
            view.InsertAt(pane, 0);
        }

        /// <summary>
        /// Places the picture at the top left of the active sheet in its own size (96 dpi).
        /// </summary>
        public void InsertImage(string imagePath)
        {
            var drawingsPart = SheetPart.DrawingsPart;
            // The first picture creates the drawings part and links it from the worksheet's
            // Drawing element, placed at its schema position.
            if (drawingsPart == null)
            {
                drawingsPart = SheetPart.AddNewPart<DrawingsPart>();
                drawingsPart.WorksheetDrawing = new DocumentFormat.OpenXml.Drawing.Spreadsheet.WorksheetDrawing();
                SheetElement<Drawing>().Id = SheetPart.GetIdOfPart(drawingsPart);
            }
            // The image type is chosen by extension alone: .png in any letter case is PNG, and
            // everything else is JPEG.
            var imagePart = drawingsPart.AddImagePart(Path.GetExtension(imagePath).ToLowerInvariant() == ".png" ? ImagePartType.Png : ImagePartType.Jpeg);
            long cx, cy;
            using (var image = System.Drawing.Image.FromFile(imagePath))
            {
                // At 96 dpi a pixel is 9525 EMU (914400 per inch divided by 96), so a
                // 200-pixel-wide picture is 1905000 EMU wide.
                cx = image.Width * 9525L;
                cy = image.Height * 9525L;
            }
            using (var file = File.OpenRead(imagePath))
                imagePart.FeedData(file);
            // The id is the current anchor count plus one. All pictures are anchored at A1, so
            // later ones cover earlier ones.
            uint id = (uint)drawingsPart.WorksheetDrawing.ChildElements.Count + 1;
            var xdr = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";
            // The anchor XML places the picture at column 0, row 0 with extent cx by cy. It embeds
            // the image through the image part's relationship id and stretches it to fill.
            var anchor = new DocumentFormat.OpenXml.Drawing.Spreadsheet.OneCellAnchor(string.Format(CultureInfo.InvariantCulture,
                "<xdr:oneCellAnchor xmlns:xdr=\"{0}\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                "<xdr:from><xdr:col>0</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>0</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from><xdr:ext cx=\"{1}\" cy=\"{2}\"/>" +
                "<xdr:pic><xdr:nvPicPr><xdr:cNvPr id=\"{3}\" name=\"Picture {3}\"/><xdr:cNvPicPr/></xdr:nvPicPr>" +
                "<xdr:blipFill><a:blip r:embed=\"{4}\"/><a:stretch><a:fillRect/></a:stretch></xdr:blipFill>" +
                "<xdr:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"{1}\" cy=\"{2}\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></xdr:spPr></xdr:pic><xdr:clientData/></xdr:oneCellAnchor>",
                xdr, cx, cy, id, drawingsPart.GetIdOfPart(imagePart)));
            drawingsPart.WorksheetDrawing.Append(anchor);
        }

        /// <summary>
        /// Character count of the longest of caption and data, plus a margin, kept within
        /// minWidth..maxWidth.
        /// </summary>
        public double GetColumnAutoFitWidth(string caption, IList<string> data, double minWidth = 2, double maxWidth = 50)
        {
            // Example: caption "Total" and a longest value of 12 characters give 12 * 1.1 + 2 =
            // 15.2. Null entries count as 0, so a null caption with no data gives 2.
            int length = new[] { caption }.Concat(data ?? new string[0]).Select(s => s == null ? 0 : s.Length).Max();
            return Math.Min(maxWidth, Math.Max(minWidth, length * 1.1 + 2));
        }

        public void SetAutoFitWidthForAllColumns(IList<string> captions, List<List<string>> columnsData)
        {
            // Column i gets caption i and data list i; captions beyond the data lists are sized by
            // the caption alone.
            for (int i = 0; i < captions.Count; i++)
                SetColumnWidth(ColumnIndexToName(i), GetColumnAutoFitWidth(captions[i], i < columnsData.Count ? columnsData[i] : null));
        }

        #endregion

        #region Filters and headers

        public void SetAutoFilter(string column, int row, int columnCount)
        {
            // Covers a single row: ("A", 1, 4) gives A1:D1. The sheet's one AutoFilter element is
            // reused, so a new call replaces the range.
            SheetElement<AutoFilter>().Reference = column + row + ":" + ColumnIndexToName(ColumnNameToIndex(column) + Math.Max(columnCount, 1) - 1) + row;
        }

        public void RemoveAutoFilter()
        {
            Sheet.RemoveAllChildren<AutoFilter>();
        }

        public void SetHeaderFooter(Header header, Header footer)
        {
            // Only the odd-page header and footer are set. With no even or first-page variants,
            // Excel uses them for every page.
            SetHeaderFooter(null, null, null, null, header, footer);
        }

        /// <summary>
        /// Sets the page headers and footers from the given elements' text; a null one is left out.
        /// </summary>
        public void SetHeaderFooter(Header firstHeader, Header firstFooter, Header evenHeader, Header evenFooter, Header oddHeader, Header oddFooter)
        {
            var headerFooter = SheetElement<HeaderFooter>();
            // Old content is removed first. Children are appended in schema order (odd, even,
            // first) regardless of parameter order, and only each element's text is kept.
            headerFooter.RemoveAllChildren();
            if (oddHeader != null) headerFooter.Append(new OddHeader(oddHeader.InnerText));
            if (oddFooter != null) headerFooter.Append(new OddFooter(oddFooter.InnerText));
            if (evenHeader != null) headerFooter.Append(new EvenHeader(evenHeader.InnerText));
            if (evenFooter != null) headerFooter.Append(new EvenFooter(evenFooter.InnerText));
            if (firstHeader != null) headerFooter.Append(new FirstHeader(firstHeader.InnerText));
            if (firstFooter != null) headerFooter.Append(new FirstFooter(firstFooter.InnerText));
            // The different-page flags are set only when matching variants are given, and removed
            // otherwise.
            headerFooter.DifferentOddEven = evenHeader != null || evenFooter != null ? (BooleanValue)true : null;
            headerFooter.DifferentFirst = firstHeader != null || firstFooter != null ? (BooleanValue)true : null;
        }

        #endregion

        #region Charts

        /// <summary>
        /// The anchor of the named chart (or of the first chart) on the active sheet.
        /// </summary>
        private DocumentFormat.OpenXml.Drawing.Spreadsheet.TwoCellAnchor ChartAnchor(string chartName)
        {
            var drawings = SheetPart.DrawingsPart;
            if (drawings == null)
                return null;
            // A null chartName takes the first two-cell anchor that holds a graphic frame. Charts
            // in other anchor kinds are not found, and no match gives null.
            return drawings.WorksheetDrawing.Elements<DocumentFormat.OpenXml.Drawing.Spreadsheet.TwoCellAnchor>()
                .FirstOrDefault(a => a.Descendants<DocumentFormat.OpenXml.Drawing.Spreadsheet.GraphicFrame>().Any(f => chartName == null || f.NonVisualGraphicFrameProperties.NonVisualDrawingProperties.Name.Value == chartName));
        }

        private DocumentFormat.OpenXml.Drawing.Charts.PlotArea ChartPlotArea(string chartName)
        {
            var anchor = ChartAnchor(chartName);
            if (anchor == null)
                throw new ArgumentException("No chart " + chartName, "chartName");
            // The first chart reference in the anchor leads to the chart part, whose first plot
            // area is returned.
            var reference = anchor.Descendants<DocumentFormat.OpenXml.Drawing.Charts.ChartReference>().First();
            return ((ChartPart)SheetPart.DrawingsPart.GetPartById(reference.Id)).ChartSpace.Descendants<DocumentFormat.OpenXml.Drawing.Charts.PlotArea>().First();
        }

        public void SetChartPosition(string chartName, int topLeftColumn, int topLeftRow)
        {
            var anchor = ChartAnchor(chartName);
            // Keeps the size in whole cells: a chart from column 2, row 3 to column 8, row 15,
            // moved to (10, 0), ends at (16, 12). Markers are zero-based, and in-cell offsets stay
            // as they were.
            int width = int.Parse(anchor.ToMarker.ColumnId.Text) - int.Parse(anchor.FromMarker.ColumnId.Text);
            int height = int.Parse(anchor.ToMarker.RowId.Text) - int.Parse(anchor.FromMarker.RowId.Text);
            anchor.FromMarker.ColumnId.Text = topLeftColumn.ToString(CultureInfo.InvariantCulture);
            anchor.FromMarker.RowId.Text = topLeftRow.ToString(CultureInfo.InvariantCulture);
            anchor.ToMarker.ColumnId.Text = (topLeftColumn + width).ToString(CultureInfo.InvariantCulture);
            anchor.ToMarker.RowId.Text = (topLeftRow + height).ToString(CultureInfo.InvariantCulture);
        }

        public void GetChartPosition(string chartName, out int topLeftColumn, out int topLeftRow, out int bottomRightColumn, out int bottomRightRow)
        {
            var anchor = ChartAnchor(chartName);
            // All four values are zero-based column and row markers, as stored in the anchor.
            topLeftColumn = int.Parse(anchor.FromMarker.ColumnId.Text);
            topLeftRow = int.Parse(anchor.FromMarker.RowId.Text);
            bottomRightColumn = int.Parse(anchor.ToMarker.ColumnId.Text);
            bottomRightRow = int.Parse(anchor.ToMarker.RowId.Text);
        }

        private string SheetRange(string cellRef1, string cellRef2)
        {
            // Builds an absolute range on the active sheet: "A2" and "A10" on Sheet1 give
            // 'Sheet1'!$A$2:$A$10. Quotes in the sheet name are doubled.
            Func<string, string> absolute = r => "$" + ((object)r).TrimRowIndex() + "$" + ((object)r).RowIndexFromCellRef();
            return "'" + GetSheetNameByIndex(activeSheet).Replace("'", "''") + "'!" + absolute(cellRef1) + ":" + absolute(cellRef2);
        }

        public void SetChartDataCells(string oxSignRangeCellRef1, string oxSignRangeCellRef2, string dataCellRef1, string dataCellRef2)
        {
            // A null chart name selects the first chart on the active sheet.
            SetChartDataCells(null, oxSignRangeCellRef1, oxSignRangeCellRef2, dataCellRef1, dataCellRef2);
        }

        /// <summary>
        /// Points the chart's first series at the given category (X axis) and value cells.
        /// </summary>
        public void SetChartDataCells(string chartName, string oxSignRangeCellRef1, string oxSignRangeCellRef2, string dataCellRef1, string dataCellRef2)
        {
            var plotArea = ChartPlotArea(chartName);
            // Uses the first series anywhere in the plot area, whatever the chart type.
            SetSeriesCells(plotArea.Descendants().First(e => e.LocalName == "ser"), oxSignRangeCellRef1, oxSignRangeCellRef2, dataCellRef1, dataCellRef2);
        }

        /// <summary>
        /// Points a series of the chart's T group (the one at serieIndex, else the one named
        /// seriesName, else the first) at the given cells; isCheckType makes a missing T group an
        /// error instead of a no-op.
        /// </summary>
        public void SetChartDataCells<T>(string chartName, string seriesName, string oxSignRangeCellRef1, string oxSignRangeCellRef2, string dataCellRef1, string dataCellRef2, int serieIndex = -1, bool isCheckType = false) where T : OpenXmlCompositeElement
        {
            var group = ChartPlotArea(chartName).GetFirstChild<T>();
            if (group == null)
            {
                // Without isCheckType, a chart lacking a T group is left unchanged.
                if (isCheckType)
                    throw new InvalidOperationException("The chart has no " + typeof(T).Name);
                return;
            }
            var series = group.ChildElements.Where(e => e.LocalName == "ser").ToList();
            // A serieIndex of 0 or more selects by position and gives nothing when out of range.
            // Otherwise the first series whose name text equals seriesName is used, falling back
            // to the first series.
            var serie = serieIndex >= 0 ? series.ElementAtOrDefault(serieIndex) : series.FirstOrDefault(s => seriesName == null || s.Descendants<DocumentFormat.OpenXml.Drawing.Charts.SeriesText>().Any(t => t.InnerText == seriesName)) ?? series.FirstOrDefault();
            if (serie != null)
                SetSeriesCells(serie, oxSignRangeCellRef1, oxSignRangeCellRef2, dataCellRef1, dataCellRef2);
        }

        private void SetSeriesCells(OpenXmlElement serie, string categoryRef1, string categoryRef2, string dataRef1, string dataRef2)
        {
            foreach (var formula in serie.Descendants<DocumentFormat.OpenXml.Drawing.Charts.Formula>())
            {
                // formula.Parent is a string or number reference, and its parent tells the role.
                // Categories and X values get the category range, values and Y values get the data
                // range, and other formulas, such as the series name, are skipped.
                var parent = formula.Parent.Parent;
                if (parent is DocumentFormat.OpenXml.Drawing.Charts.CategoryAxisData || parent is DocumentFormat.OpenXml.Drawing.Charts.XValues)
                    formula.Text = SheetRange(categoryRef1, categoryRef2);
                else if (parent is DocumentFormat.OpenXml.Drawing.Charts.Values || parent is DocumentFormat.OpenXml.Drawing.Charts.YValues)
                    formula.Text = SheetRange(dataRef1, dataRef2);
                else
                    continue;
                // Cached points are removed so they no longer hold the previous range's values.
                formula.Parent.RemoveAllChildren<DocumentFormat.OpenXml.Drawing.Charts.StringCache>();
                formula.Parent.RemoveAllChildren<DocumentFormat.OpenXml.Drawing.Charts.NumberingCache>();
            }
        }

        /// <summary>
        /// Adds a series to the chart's T group as a copy of its last series, fed by the column
        /// from row down to the last filled row; parameters set its colour, dash, markers,
        /// smoothing and legend entry.
        /// </summary>
        public void AddChartSerie<T>(string chartName, string column, int row, Dictionary<SerieParamEnum, object> parameters, UInt32Value serieIndex) where T : OpenXmlCompositeElement
        {
            var plotArea = ChartPlotArea(chartName);
            var group = plotArea.GetFirstChild<T>();
            // The new series copies the last one, formatting included. serieIndex becomes both its
            // index and its plot order, so it should differ from every existing series.
            var last = group.ChildElements.LastOrDefault(e => e.LocalName == "ser");
            if (last == null)
                throw new InvalidOperationException("The chart has no series to copy");
            var serie = (OpenXmlCompositeElement)last.CloneNode(true);
            last.InsertAfterSelf(serie);
            serie.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Index>().Val = serieIndex;
            serie.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Order>().Val = serieIndex;
            // The data range ends at the highest-numbered row where column has a cell with a
            // stored value, or at row when there is none. Inline text cells have no CellValue and
            // do not count. Example: column "C", row 2 with numbers in C2 to C9 gives $C$2:$C$9.
            int lastRow = SheetElement<SheetData>().Elements<Row>().Where(r => r.Elements<Cell>().Any(c => ((object)c.CellReference.Value).TrimRowIndex() == column && c.CellValue != null)).Select(r => (int)r.RowIndex.Value).DefaultIfEmpty(row).Max();
            // Only value formulas change; categories and the series name stay those of the copied
            // series.
            foreach (var formula in serie.Descendants<DocumentFormat.OpenXml.Drawing.Charts.Formula>().Where(f => f.Parent.Parent is DocumentFormat.OpenXml.Drawing.Charts.Values || f.Parent.Parent is DocumentFormat.OpenXml.Drawing.Charts.YValues))
            {
                formula.Text = SheetRange(column + row, column + lastRow);
                formula.Parent.RemoveAllChildren<DocumentFormat.OpenXml.Drawing.Charts.NumberingCache>();
            }
            object value;
            var shape = serie.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.ChartShapeProperties>();
            // For most keys only presence matters; Color and PresetLineDashValues also supply
            // values. Colours drop their alpha, so "FFFF0000" becomes "FF0000".
            if (parameters != null && parameters.TryGetValue(SerieParamEnum.Color, out value) && shape != null)
                foreach (var fill in shape.Descendants<DocumentFormat.OpenXml.Drawing.RgbColorModelHex>())
                    fill.Val = Argb((Color)value).Substring(2);
            if (parameters != null && parameters.TryGetValue(SerieParamEnum.PresetLineDashValues, out value) && shape != null)
                foreach (var dash in shape.Descendants<DocumentFormat.OpenXml.Drawing.PresetDash>())
                    dash.Val = (DocumentFormat.OpenXml.Drawing.PresetLineDashValues)value;
            if (parameters != null && parameters.ContainsKey(SerieParamEnum.TurnOffLineSmooth))
                foreach (var smooth in serie.Elements<DocumentFormat.OpenXml.Drawing.Charts.Smooth>())
                    smooth.Val = false;
            if (parameters != null && parameters.ContainsKey(SerieParamEnum.IsNeedCircleMarker))
                foreach (var symbol in serie.Descendants<DocumentFormat.OpenXml.Drawing.Charts.Symbol>())
                    symbol.Val = DocumentFormat.OpenXml.Drawing.Charts.MarkerStyleValues.Circle;
            // Showing blanks as gaps is set on the whole chart, not only on the new series.
            if (parameters != null && parameters.ContainsKey(SerieParamEnum.IsNotNeedLineForEmptyValue))
                foreach (var blanks in plotArea.Parent.Elements<DocumentFormat.OpenXml.Drawing.Charts.DisplayBlanksAs>())
                    blanks.Val = DocumentFormat.OpenXml.Drawing.Charts.DisplayBlanksAsValues.Gap;
            if (parameters != null && parameters.ContainsKey(SerieParamEnum.HideLegend))
            {
                var legend = plotArea.Parent.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Legend>();
                // A legend entry with the new index is marked deleted, so only this series is
                // hidden from the legend. Without a legend, nothing changes.
                if (legend != null)
                    legend.Append(new DocumentFormat.OpenXml.Drawing.Charts.LegendEntry(new DocumentFormat.OpenXml.Drawing.Charts.Index { Val = serieIndex }, new DocumentFormat.OpenXml.Drawing.Charts.Delete { Val = true }));
            }
        }

        #endregion
    }

    #region Class TemplateReplaceResult

    /// <summary>
    /// Holds the 1-based sheet rows filled for one record by ReplaceIteratedGroupedMarks, already
    /// shifted for the removed template block. Only this assembly can set them.
    /// </summary>
    public class IteratedTemplateReplaceResult
    {
        private IList<int> _replacedRows;

        public IList<int> ReplacedRows
        {
            get { return _replacedRows; }
            private set { _replacedRows = value; }
        }

        internal void SetRows(IList<int> rows)
        {
            ReplacedRows = rows;
        }
    }
    #endregion
}
