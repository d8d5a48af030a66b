using Priravo.Common;
using Data.Galretia.Model;
using Data.Common.Model;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Класс для хранения данных для отчёта "Заполнение полетных книжек"
    /// </summary>
    internal class DataFillingOfFlightBooksReport
    {
        #region Свойства для хранения данных

        /// <summary>
        /// Pilot's name exactly as stored; nothing here trims, formats or checks it for null.
        /// </summary>
        public string FioLs { get; set; }

        public string MarkaVs { get; set; }

        /// <summary>
        /// Flight hours for the reporting period, one entry per period slot; null until assigned,
        /// so readers must check before indexing.
        /// </summary>
        public decimal[] TimeArray { get; set; }
        #endregion
    }
}
