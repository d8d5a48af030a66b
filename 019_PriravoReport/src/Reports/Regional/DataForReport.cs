using System.Collections.Generic;
using System.Linq;
using Priravo.Common;
using Priravo.Calculation;
using Data.Gis.Model;
using Torsalin.Common;

namespace Priravo.Report.Reports.Regional
{
    /// <summary>
    /// Данные, необходимые для отрисовки АПС
    /// </summary>
    internal class DataForReport
    {
        /// <summary>
        /// Лесничество или АЛО
        /// </summary>
        public string AloOrLesvoName { get; set; }

        /// <summary>
        /// Номер месяца
        /// </summary>
        public int MonthNumber { get; set; }

        /// <summary>
        /// Название месяца
        /// </summary>
        public string MonthName { get; set; }

        /// <summary>
        /// Данные погоды
        /// </summary>
        public int[] MeteoData { get; set; }

        /// <summary>
        /// Данные о пожарах
        /// </summary>
        public int[] FiresData { get; set; }

        /// <summary>
        /// Номер в очереди нанесения на АПС
        /// </summary>
        public int OrderElement { get; set; }

        /// <summary>
        /// The lists are copied with ToArray, so later changes to the caller's lists do not reach
        /// this entry; a null list throws here.
        /// </summary>
        public DataForReport(string aloOrLesvo, int numberm, IList<int> meteoInts, IList<int> firesInts, int order)
        {
            // OrderElement decides drawing order on the chart, not the month number.
            AloOrLesvoName = aloOrLesvo;
            // MonthName is not set by the constructor and stays null until assigned separately.
            MonthNumber = numberm;
            MeteoData = meteoInts.ToArray();
            FiresData = firesInts.ToArray();
            OrderElement = order;
        }
    }
}
