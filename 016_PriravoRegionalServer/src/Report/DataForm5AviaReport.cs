/*
 * Holds one report row made of two name strings and two decimal arrays, with a constructor that
 * takes these four values as parameters.
 */
using System.Collections.Generic;

namespace Priravo.Regional.Server.Report {
    internal class DataForm5AviaReport {
        public string PrinadName { get; set; }
        public string AloName { get; set; }
        public decimal[] CountPrich { get; set; }
        public decimal[] AreaPrich { get; set; }

        public DataForm5AviaReport(string prinadName, string aloName, IList<decimal> prichCount, IList<decimal> prichArea) {
        }
    }
}
