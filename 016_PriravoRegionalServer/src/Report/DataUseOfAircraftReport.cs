/*
 * A plain property bag with no logic: each row holds contract and aircraft fields, an hourly cost,
 * and three cost-and-time groups, each time kept both as text and as whole minutes.
 */
namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Данные для отчета "Использование ВС"
    /// </summary>
    internal class DataUseOfAircraftReport
    {
        public string TypeOfFlight { get; set; }
        public string DogovorNum { get; set; }
        public string MarkaVs { get; set; }
        public decimal CostOfHour { get; set; }
        public decimal CostActual { get; set; }
        /// <summary>
        /// Nothing here keeps the text and minute values in step, so whoever fills a row must set
        /// both.
        /// </summary>
        public string HoursActualStr { get; set; }
        public int TimeActualInMinutes { get; set; }
        public decimal CostTraining { get; set; }
        public string HoursTrainingStr { get; set; }
        public int TimeTrainingInMinutes { get; set; }
        public decimal CostRest { get; set; }
        public string HoursRestStr { get; set; }
        public int TimeRestInMinutes { get; set; }
        public string Note { get; set; }
        public byte ResultTypeOfFlightFlag { get; set; }
    }
}
