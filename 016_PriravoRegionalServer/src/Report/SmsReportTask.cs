using System;
using System.Collections.Generic;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Формирование отчета по пожарам уровня Регионал для отправки по СМС
    /// </summary>
    internal class SmsReportTask : Torsalin.Server.Services.Reporting.MessageDrivenBaseReport
    {  
        /// <summary> Формирование отчета </summary>
        public override void GenerateReport()
        {
            
        }
        
        /// <summary> Сформировать данные для отчета  по заданному списку пожаров</summary>
        private DataFiresReport GetForFires(List<Fires> fires, DateTime reportDate)
        {
            return null;
        }

        /// <summary> Данные для отчета по пожарам </summary>
        public class DataFiresReport
        {
            /// <summary> Зафиксировано, очагов </summary>
            public double FoundedCnt { get; set; }
            
            /// <summary> Зафиксировано, общая площадь га </summary>
            public decimal FoundedArea { get; set; }
            
            /// <summary> Ликвидировано, очагов </summary>
            public double LiquidatedCnt { get; set; }
            
            /// <summary> Ликвидированно, площадь га</summary>
            public decimal LiquidatedArea { get; set; }
            
            /// <summary> Действующих пожаров (на конец суток), очагов </summary>
            public double ActiveCnt { get; set; }
            
            /// <summary> Действующих пожаров (на конец суток), площадь га </summary>
            public decimal ActiveArea { get; set; }
            
            /// <summary> Локализовано, очагов </summary>
            public double LocalizedCnt { get; set; }
            
            /// <summary> Локализовано, площадь га </summary>
            public decimal LocalizedArea { get; set; }
            
            /// <summary> Действующих пожаров нарастающим итогом (на конец суток), очагов  </summary>
            public double CumulativelyCnt { get; set; }
            
            /// <summary> Действующих пожаров нарастающим итогом (на конец суток), площадь га </summary>
            public decimal CumulativelyArea { get; set; }
        }
    }
}
