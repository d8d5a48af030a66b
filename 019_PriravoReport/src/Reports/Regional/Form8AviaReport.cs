using Torsalin.Common.Reporting;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Priravo.Report.Reports.Regional
{
    /// <summary>
    /// Implements IReportGenerator, and both Title and Description return the same form name, so
    /// any listing that shows either property displays identical text for this report.
    /// </summary>
    public class Form8AviaReport : IReportGenerator
    {
        public string Title
        {
            // NoInlining keeps the JIT from inlining this getter, so it stays a separate call and
            // a distinct frame in stack traces and profiler output.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "Форма 8-авиа"; }
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "Форма 8-авиа"; }
        }

        /// <summary>
        /// One row of the report, with every value held as a public settable property. The int and
        /// decimal members start at 0 when unset. Only the two nullable counts start as null, so
        /// only for them can a consumer tell an unfilled value from a real zero.
        /// </summary>
        public class DataForm8AviaReport
        {
            public string PrinadName { get; set; }
            public string AloName { get; set; }
            public int OrderElement { get; set; }
            public string TitleElement { get; set; }
            public int? ParachutistsPps { get; set; }
            public int? ParatroopersDps { get; set; }
            public decimal Pr { get; set; }
            public decimal PrSame { get; set; }
            public decimal Sp { get; set; }
            public decimal SpSame { get; set; }
            public decimal DeliveredAirTipAir { get; set; }
            public decimal DeliveredAirTipLand { get; set; }
            public decimal DeliveredAirTipOther { get; set; }
            public decimal DeliveredTransportTipAir { get; set; }
            public decimal DeliveredTransportTipLand { get; set; }
            public decimal DeliveredTransportTipOther { get; set; }
            public decimal DostAir { get; set; }
            public decimal DostTransport { get; set; }
            public decimal UdalenNpLessThan1 { get; set; }
            public decimal UdalenNpFrom1To5 { get; set; }
            public decimal UdalenNp5AndMore { get; set; }
            public decimal UdalenVysLessThan1 { get; set; }
            public decimal UdalenVysFrom1To5 { get; set; }
            public decimal UdalenVys5AndMore { get; set; }
            /// <summary>
            /// ReportRowNum is a string, so sorting rows by it is lexical unless the value is
            /// parsed first: "10" sorts before "2".
            /// </summary>
            public string ReportRowNum { get; set; }
            /// <summary>
            /// Each delivery-interval group (same day, next day, 3 days and more) pairs an int
            /// Count with a decimal Area, so totals for the two need separate arithmetic types.
            /// </summary>
            public int DeliveredInSameDayCount { get; set; }
            public decimal DeliveredInSameDayArea { get; set; }
            public int DeliveredNextDayCount { get; set; }
            public decimal DeliveredNextDayArea { get; set; }
            public int DeliveredIn3DaysAndMoreCount { get; set; }
            public decimal DeliveredIn3DaysAndMoreArea { get; set; }
            public int DeleveredFrom1To2 { get; set; }
            public int DeleveredFrom3To6 { get; set; }
            public int DeleveredFrom7To11 { get; set; }
            public int DeleveredFrom12To30 { get; set; }
            public int DeleveredFrom30 { get; set; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Form8AviaItogDataReport(int year, short displayParam, short monitoringZonesParam, string subjectCode, string sAlo, List<DataForm8AviaReport> itogList)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Form8Avia(int year, short displayParam, short monitoringZonesParam)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Execute(Dictionary<string, object> args)
        {
            return null;
        }
    }
}
