namespace Priravo.Regional.Server.Report
{
    using Torsalin.Server.Services.Reporting;

    using Stimulsoft.Report;
    using Stimulsoft.Report.Components;

    using Data.FormLo.Model;
    using Data.FormLo.Model.Models;
    using Data.Galretia.Model.Old;

    /// <summary>
    /// Форма 3-ЛО
    /// </summary>
    internal class Form3LoExcelTask : MessageDrivenBaseReport
    {
        /// <inheritdoc />
        public Form3LoExcelTask()
        {
        }

        /// <inheritdoc />
        public override void GenerateReport()
        {
        }

        private string Code000(string code)
        {
            return null;
        }

        /// <summary>
        /// One row of the report per aircraft model, with separate totals for categories K1 and K2.
        /// Minutes stay within 0 to 59, so a total of 130 minutes is stored as 2 hours and 10
        /// minutes. AvgPrice is taken from the yearly archive. Without an archive it comes from the
        /// report year's data, and without a price there it is the calculated price for the model
        /// over all years.
        /// </summary>
        public class DataForm3LoReport
        {
            /// <summary>
            /// Leaves the counts, hours, minutes and price at zero and the model strings null until
            /// they are set.
            /// </summary>
            public DataForm3LoReport()
            {
            }

            /// <summary>
            /// Год, за который составлена 3-ЛО
            /// </summary>
            public int ReportYear { get; set; }

            /// <summary>
            /// Код марки ВС
            /// </summary>
            public string MarkaCodeTemplete { get; set; }

            /// <summary>
            /// Название марки ВС
            /// </summary>
            public string Marka { get; set; }

            /// <summary>
            /// Идентификатор марки из базы KPEO АРСП
            /// </summary>
            public string MarkaId { get; set; }

            /// <summary>
            /// Общее количество ВС к-1
            /// </summary>
            public int K1VsCount { get; set; }

            /// <summary>
            /// Общее количество часов к-1
            /// </summary>
            public int K1Hours { get; set; }

            /// <summary>
            /// Общее количество минут к-1 (0 - 59)
            /// </summary>
            public int K1Minutes { get; set; }

            /// <summary>
            /// Общее количество ВС к-2
            /// </summary>
            public int K2VsCount { get; set; }

            /// <summary>
            /// Общее количество часов к-2
            /// </summary>
            public int K2Hours { get; set; }

            /// <summary>
            /// Общее количество минут к-2 (0 - 59)
            /// </summary>
            public int K2Minutes { get; set; }

            /// <summary>
            /// Средневзвешенная стоимость часа (Если архива за год нет, то берем из данного года. Если в данных года расчета цены вс нет то берем расчетную для каждой марки за все года)
            /// </summary>
            public decimal AvgPrice { get; set; }
        }
    }
}
