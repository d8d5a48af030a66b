using System.Collections.Generic;
using System.Data.Entity;
using Torsalin.Server;
using Priravo.Calculation;
using Data.Common.Model;
using Data.Galretia.Model.Old;
using Data.GalnoLin.Model.Old;
using Data.Galretia.Client;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// One row of the statistical report for a single owner code (PrinadKod). Holds only the
    /// figures that are set on it; no average is worked out here, so AverageDetection and
    /// AverageElimination stay zero unless a caller fills them in.
    /// </summary>
    class DataReportStatisticalForKomi
    {
        /// <summary>
        /// Организация
        /// </summary>
        public decimal PrinadKod { get; set; }
        /// <summary>
        /// Количество пожаров
        /// </summary>
        public int FiresCount { get; set; }
        /// <summary>
        /// Площадь обнаружения
        /// </summary>
        public decimal DetectionArea { get; set; }
        /// <summary>
        /// Площадь ликвидации
        /// </summary>
        public decimal EliminationArea { get; set; }
        /// <summary>
        /// Среднее обнаружения
        /// </summary>
        public decimal AverageDetection { get; set; }
        /// <summary>
        /// Среднее ликвидация
        /// </summary>
        public decimal AverageElimination { get; set; }
        /// <summary>
        /// ВПоТУ средняя
        /// </summary>
        public decimal AverageSuppressionTimeInDays { get; set; }
    }

    /// <summary>
    /// One titled block of the report: the owner rows in PrinadDataList, ordered against other
    /// blocks by OrderElement. PrinadDataList has no initializer, so it is null until assigned, and
    /// callers must check before iterating.
    /// </summary>
    class DataReportItogStatisticalForKomi
    {
        /// <summary>
        /// Наименование АУЗ
        /// </summary>
        public string AloName { get; set; }
        /// <summary>
        /// Порядок вывода
        /// </summary>
        public int OrderElement { get; set; }
        /// <summary>
        /// Заголовок элемента вывода
        /// </summary>
        public string TitleElement { get; set; }
        /// <summary>
        /// Список данных
        /// </summary>
        public List<DataReportStatisticalForKomi> PrinadDataList { get; set; }
        /// <summary>
        /// Код терминала
        /// </summary>
        public string TerCode { get; set; }
    }
}
