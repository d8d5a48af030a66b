using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Builds the monthly card of a pilot's flight work; the layout values below must match the
    /// spreadsheet template.
    /// </summary>
    class CardAccountingWorkOfAviaofficeTask : MessageDrivenBaseReport
    {
        public static class ConstReport
        {
            public static int RowDay;

            public static int Table2ColumnFirst;
            public static int Table2LineHeight;
            public static int Table2LineTitle;
            public static int Table2ColumnTitle;
            public static int Table2NumberLinesOfHeading;
            public static int Table2NumberLineBetween;

            public static int Table3ColumnFioWidth;

            /// <summary>
            /// These fields are mutable statics set once here, so any change elsewhere affects
            /// every report generated afterwards.
            /// </summary>
            static ConstReport()
            {
                RowDay = 6;

                Table2ColumnFirst = 2;
                Table2LineHeight = 15;
                Table2LineTitle = 13;
                Table2ColumnTitle = 11;
                Table2NumberLinesOfHeading = 2;
                // Blank lines left between consecutive tables.
                Table2NumberLineBetween = 3;
                Table3ColumnFioWidth = 5;
            }
        }
    }
}
