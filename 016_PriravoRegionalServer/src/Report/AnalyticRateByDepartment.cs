/*
 * Pairs a name with two tuples of five nullable decimals each.
 */
using System;

namespace Priravo.Regional.Server.Report
{
    internal class AnalyticRateByDepartment
    {
        public string Name { get; set; }

        /// <summary>
        /// Tuple items are read-only, so changing any value means assigning a whole new tuple.
        /// </summary>
        public Tuple<decimal?, decimal?, decimal?, decimal?, decimal?> currentYearData { get; set; }

        public Tuple<decimal?, decimal?, decimal?, decimal?, decimal?> previousYearData { get; set; }
    }
}
