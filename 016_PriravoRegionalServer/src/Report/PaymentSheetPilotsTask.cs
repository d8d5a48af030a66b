#region using
using Torsalin.Server.Services.Reporting;
 #endregion

namespace Priravo.Regional.Server.Report
{
  internal class PaymentSheetPilotsTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// One row of the payment sheet: crew member, home airfield, aircraft type, flight date and
        /// weekday, pay group, minutes flown, coefficient and amount due.
        /// </summary>
        internal class DataForPilotsReport
        {
            //Фамилия Имя Отчество
            public string Fio { get; set; }
            //Аэропорт приписки
            public string AloName { set; get; }
            //Типы ВС
            public string Marka { set; get; }
            //Выполняют (пилоты, стюардесса, радиотелефонист)
            public string WhomFlied { get; set; }
            //Дата полетов
            public string PoletDate { set; get; }
            //День недели
            public string DayOfWeek { get; set; }
            /// <summary>
            /// Pay group the row is counted under.
            /// </summary>
            public int PaymentGroup { get; set; }
            public decimal GroupMinutes { get; set; }
            //Налет, мин
            public decimal MinutesOfRaid { get; set; }
            /// <summary>
            /// Amount due for this row, kept as decimal.
            /// </summary>
            public decimal PaymentSum { get; set; }
            //Коэффициент (рассчитывается)
            public decimal Coefficient { get; set; }
            public decimal FireNumber { get; set; }
            //id для группы
            public string VremId { get; set; }
        }

        /// <summary>
        /// One rate row per aircraft type, keyed by MarkaId; StavkaGr holds the output norms for
        /// each crew category in that row.
        /// </summary>
        internal class StavkaNaletForPilotsReport
        {
            public string MarkaId { get; set; }
            //Нормы выработки экспл. персонала по их категориям
            public decimal[] StavkaGr { set; get; }
        }

         public override void GenerateReport()
         {
         }
   }
}
