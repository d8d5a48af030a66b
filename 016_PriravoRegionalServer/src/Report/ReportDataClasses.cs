/*
 * Property holders for a report: each PodrDataCostsRentOfAircraftsReport carries PodrName, Marka
 * and a list of WorkDataCostsRentOfAircraftsReport rows, each with time, cost, payment and debt
 * figures.
 */
using System.Collections.Generic;

namespace Priravo.Regional.Server.Report
{
    internal class WorkDataCostsRentOfAircraftsReport
    {
        public string WorkType { get; set; }
        public decimal WorkTime { get; set; }
        public decimal WorkCost { get; set; }
        public decimal Payment { get; set; }
        public decimal Debt { get; set; }
    }

    internal class PodrDataCostsRentOfAircraftsReport
    {
        public string PodrName { get; set; }
        public string Marka { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until a list is assigned.
        /// </summary>
        public List<WorkDataCostsRentOfAircraftsReport> WorkList { get; set; }
        public int OrderElement { get; set; }
    }
}
