/*
 * Converts between Excel column names and zero-based indexes, and splits cell and range references
 * such as "AB12" or "A1:C3" into column letters and row numbers for ExcelWriter and its merge
 * handling. Every conversion from letters goes through CheckColumnName, which accepts only capital
 * A to Z.
 */
using System.Linq;

namespace Torsalin.Common.Reporting
{
    internal static class Extensions
    {
        #region Regions

        /// <summary>
        /// End column index minus begin index, so a merge A1:C2 gives 2, one less than its width.
        /// </summary>
        public static int GetMergeColumnLength(this object merge) 
        {
            return ColumnNameToIndex(merge.GetEndColumn()) - ColumnNameToIndex(merge.GetBeginColumn());
        }
        public static string GetBeginColumn(this object merge)
        {
            return merge.GetBeginCellRef().TrimRowIndex();
        }

        public static int GetBeginRow(this object merge)
        {
            return merge.GetBeginCellRef().RowIndexFromCellRef();
        }

        public static string GetEndColumn(this object merge)
        {
            return merge.GetEndCellRef().TrimRowIndex();
        }

        public static int GetEndRow(this object merge)
        {
            return merge.GetEndCellRef().RowIndexFromCellRef();
        }

        /// <summary>
        /// Shifts a column name by offset: "B" with 2 gives "D". A null name gives an empty string.
        /// </summary>
        public static string OffsetColumn(this object columnName, int offset)
        {
            if (columnName == null || columnName == "")
                return "";
            var index = ColumnNameToIndex(columnName);
            return ColumnIndexToName(index + offset);
        }

        /// <summary>
        /// Bijective base 26. The index is made 1-based, and each step takes the last letter, with
        /// a remainder of 0 standing for Z. Example: 27 becomes 28; 28 % 26 = 2 gives "B", and (28
        /// - 2) / 26 = 1 gives "A", so "AB". An index of -1 gives null.
        /// </summary>
        public static string ColumnIndexToName(int index)
        {
            string result = null;
            index++;

            while (index >= 26)
            {
                int numChar = index % 26;
                if (numChar == 0)
                    numChar = 26;
                result = (char)('A' + numChar - 1) + result;
                index = (index - numChar) / 26;

            }
            if (index != 0)
                result = (char)('A' + index - 1) + result;
            return result;
        }

        /// <summary>
        /// Reads the letters right to left as base-26 digits with A = 1, starting from -1 so the
        /// result is zero-based: "AB" gives -1 + 2 + 1 * 26 = 27.
        /// </summary>
        private static int ColumnNameToIndex(object column)
        {
            CheckColumnName(column);

            var name = (string)column;
            int index = -1;
            int weight = 1;
            int alphabetLength = 26;
            for (int i = name.Length - 1; i >= 0; i--)
            {
                index += (name[i] - 64) * weight;
                weight *= alphabetLength;
            }

            return index;
        }

        public static string GetCellColumnName(this object cellRef)
        {
            var columnIndex = cellRef.GetCellColumnIndex();

            return ColumnIndexToName(columnIndex);
        }

        public static int GetCellColumnIndex(this object cellRef)
        {
            var column = cellRef.TrimRowIndex();

            return ColumnNameToIndex(column);
        }

        public static int GetCellRowIndex(this object cellRef)
        {
            var row = cellRef.RowIndexFromCellRef();

            return row;
        }

        /// <summary>
        /// Throws ArgumentException for null, empty or non-string input and for any character
        /// outside capital A to Z, so lower-case names and whole cell references fail here.
        /// </summary>
        public static void CheckColumnName(object column)
        {
            var name = column as string;
            if (string.IsNullOrEmpty(name) || name.Any(c => c < 'A' || c > 'Z'))
                throw new System.ArgumentException("Column name must be capital Latin letters: " + column, "column");
        }

        /// <summary>
        /// First cell of a merged region (a MergeCell or an "A1:B2" reference).
        /// </summary>
        public static string GetBeginCellRef(this object merge)
        {
            return MergeReference(merge).Split(':')[0];
        }

        /// <summary>
        /// Takes the part after the last colon, so a single-cell reference such as "B3" is both its
        /// begin and its end.
        /// </summary>
        public static string GetEndCellRef(this object merge)
        {
            var parts = MergeReference(merge).Split(':');
            return parts[parts.Length - 1];
        }

        private static string MergeReference(object merge)
        {
            var mergeCell = merge as DocumentFormat.OpenXml.Spreadsheet.MergeCell;
            // Other objects use ToString, so a plain string such as "A1:C3" works as well.
            return mergeCell != null ? mergeCell.Reference.Value : merge.ToString();
        }

        /// <summary>
        /// The column letters of a cell reference: "AB12" gives "AB".
        /// </summary>
        public static string TrimRowIndex(this object cellRef)
        {
            return new string(cellRef.ToString().TakeWhile(char.IsLetter).ToArray());
        }

        /// <summary>
        /// The row number of a cell reference: "AB12" gives 12.
        /// </summary>
        public static int RowIndexFromCellRef(this object cellRef)
        {
            // Parses the digits after the leading letters. A reference without digits makes
            // int.Parse throw FormatException.
            return int.Parse(new string(cellRef.ToString().SkipWhile(char.IsLetter).ToArray()), System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
