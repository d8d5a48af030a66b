/*
 * One flight-type cell with a column title and subtitle, minutes, a text form and a sort order.
 * Nothing here derives TimeStr from TimeInMinutes.
 */
namespace Priravo.Regional.Server.Report
{
    class TypesOfFlightsDataElement
    {
        public string TitleColumn { get; set; }
        public string SubtitleColumn { get; set; }
        public int TimeInMinutes { get; set; }
        public string TimeStr { get; set; }
        public int OrderElement { get; set; }
    }
}
