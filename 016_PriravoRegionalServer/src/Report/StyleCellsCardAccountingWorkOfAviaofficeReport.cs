/*
 * Holds the uint style values applied to the report's line-title, column-title, data and
 * date-and-signature cells.
 */
namespace Priravo.Regional.Server.Report
{
    class StyleCellsCardAccountingWorkOfAviaofficeReport
    {
        public uint LineTitleStyle { get; set; }
        public uint ColumnTitleStyle { get; set; }
        public uint DataStyle { get; set; }
        public uint DateAndSignatureOfHeadStyle { get; set; }
    }
}
