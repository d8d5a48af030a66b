using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data.Galretia.Model.Old;
using Priravo.Common.Model.Adjustments;
using Priravo.Common.ViewModel;
using Torsalin.Common.Reporting;
using Torsalin.Enums;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Отчет по одному пожару (печать из списка пожаров клиента): параметр "FireId" - id пожара (строка).
    /// Пожар читается из модели Ясень со справочниками и динамикой; отчет - лист Excel "показатель - значение"
    /// под именем отчета. Id, которому нет пожара, дает предупреждение.
    /// </summary>
    internal abstract class FireReportTask : MessageDrivenBaseReport
    {
        public override void GenerateReport()
        {
            string fireId = GetValueCheck<string>("FireId");

            Fires fire;
            using (var context = new YasenOldEntities())
            {
                fire = context.Fires
                    .Include("Leshoz").Include("Lesvo").Include("Okatok").Include("Prich").Include("Spob")
                    .Include("Dinamika.Pstate")
                    .FirstOrDefault(f => f.id == fireId);
            }
            if (fire == null)
                throw new Exception(String.Format("Пожар [{0}] не найден", fireId));

            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            ExcelTableReport.Fill(Report, Write(ExcelManager, directory, Report.FileName, fire));
        }

        /// <summary>
        /// Пишет отчет по пожару в новый файл Excel каталога и возвращает путь к файлу
        /// </summary>
        internal string Write(IExcelManager excel, string directory, string title, Fires fire)
        {
            return ExcelTableReport.Write(excel, directory, title, new[] { "Показатель", "Значение" },
                Rows(new FireViewModel(fire, CoordinatesFormatEnum.DMS, FireNumberOutput.Lesvo)));
        }

        /// <summary>
        /// Строки отчета: подпись и значение
        /// </summary>
        protected abstract IEnumerable<object[]> Rows(FireViewModel fire);

        /// <summary>
        /// Время ликвидации - время последней записи динамики, если в ней пожар ликвидирован (код 7)
        /// </summary>
        protected static DateTime? LiquidationTime(FireViewModel fire)
        {
            return fire.LastDinamika != null && fire.LastDinamika.kod == 7m ? fire.LastDinamika.tDateTime : (DateTime?)null;
        }
    }
}
