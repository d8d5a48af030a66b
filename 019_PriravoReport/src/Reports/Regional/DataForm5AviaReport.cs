/*
 * Holds one report row of two names and two decimal arrays, which the constructor fills by copying
 * each list into a new array, so later changes to the lists do not reach the row.
 */
namespace Priravo.Report.Reports.Regional
{
    using System.Collections.Generic;

    internal class DataForm5AviaReport
    {
        public string PrinadName { get; set; }

        public string AloName { get; set; }

        public decimal[] CountPrich { get; set; }

        public decimal[] AreaPrich { get; set; }

        public DataForm5AviaReport(string prinadName, string aloName, IList<decimal> prichCount, IList<decimal> prichArea)
        {
            PrinadName = prinadName;
            AloName = aloName;
            CountPrich = new decimal[prichCount.Count];
            AreaPrich = new decimal[prichArea.Count];
            // The loop runs to prichCount's length, so prichArea needs at least that many entries;
            // any further area slots stay zero.
            for (int i = 0; i < prichCount.Count; i++)
            {
                CountPrich[i] = prichCount[i];
                AreaPrich[i] = prichArea[i];
            }
        }
    }
}
