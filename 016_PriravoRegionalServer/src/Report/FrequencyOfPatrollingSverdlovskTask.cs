using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;
using System;
using System.Collections.Generic;

namespace Priravo.Regional.Server.Report
{
    internal class FrequencyOfPatrollingSverdlovskTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Used as keys of the style dictionary built by GetStyles. Default is 0, so an unset value
        /// maps to Default.
        /// </summary>
        private enum ExcelCelStyle : byte
        {
            Default = 0,
            Header,
            TableHeader,
            Table,
            TableBold
        }

        /// <summary>
        /// Value type holding one row of the summary table. A copy read from a dictionary must be
        /// stored back after changes, or the changes are lost.
        /// </summary>
        private struct TotalTableRow 
        {
            /// <summary>
            /// KpoData is also a struct, so its fields cannot be set through these properties;
            /// assign a whole new KpoData instead.
            /// </summary>
            public KpoData Kpo1 { get; set; }
            public KpoData Kpo2 { get; set; }
            public KpoData Kpo3 { get; set; }
            public KpoData Kpo4 { get; set; }
            public KpoData Kpo5 { get; set; }
            public int MonitoringMinutes { get; set; }
            public int DetectionOnMonthFiresCount { get; set; }
            public decimal TravelingOnMonthArea { get; set; }
            /// <summary>
            /// Total days across all five Kpo entries. For example, 3+5+10+8+4 gives 30.
            /// </summary>
            public int KpoDaysSum()
            {
                return Kpo1.DaysCount + Kpo2.DaysCount + Kpo3.DaysCount + Kpo4.DaysCount + Kpo5.DaysCount;
            }
            /// <summary>
            /// Total fires across all five Kpo entries, as opposed to DetectionOnMonthFiresCount.
            /// </summary>
            public int FiresCountSum()
            {
                return Kpo1.FiresCount + Kpo2.FiresCount + Kpo3.FiresCount + Kpo4.FiresCount + Kpo5.FiresCount;
            }
        }

        private struct KpoData
        {
            public KpoData(int daysCount, int firesCount)
            {
                DaysCount = daysCount;
                FiresCount = firesCount;
            }

            public int DaysCount { get; set; }

            public int FiresCount { get; set; }
        }

        private Dictionary<int, string> manthDictionary;
        /// <summary>
        /// Конструктор.
        /// </summary>
        public FrequencyOfPatrollingSverdlovskTask()
        {
        }

        #region Реализация интерфейса IReport
        /// <summary>
        /// Формирует отчет.
        /// </summary>
        public override void GenerateReport()
        {
        }

        private void AddTotalTables(IExcelWriter ew, Dictionary<int, TotalTableRow> totalTableDictionary)
        {
        }

        private Dictionary<int, TotalTableRow> AddTables(IExcelWriter ew, Dictionary<ExcelCelStyle, uint> styles, YasenOldEntities dcYasen, List<Fires> fires, List<Meteo> meteoData, List<NaletWork> naletWorks, DateTime beginDate, DateTime endDate, bool isUseMeteoscales, int selectedMeteoMethod)
        {
            return null;
        }

        private Dictionary<ExcelCelStyle, uint> GetStyles(IExcelWriter ew)
        {
            return null;
        }
        #endregion
    }
}
