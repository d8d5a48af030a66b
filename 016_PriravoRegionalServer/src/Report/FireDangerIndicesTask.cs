using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Показатели пожарной опасности (печать списка метеоинформации клиента): параметр "CurrentDate" - выбранные
    /// даты (DateTime без времени). Строка на запись метеоинформации этих дат, по дате и метеостанции, со
    /// столбцами списка метеоинформации: КППО и класс пожарной опасности (КПО) по Нестерову, ПВ-1 и ПВ-2,
    /// осадки, температура, точка росы, ветер.
    /// </summary>
    internal class FireDangerIndicesTask : MessageDrivenBaseReport
    {
        public override void GenerateReport()
        {
            List<DateTime> dates = GetValueCheckType<IEnumerable<DateTime>>("CurrentDate").ToList();

            List<Meteo> meteo;
            using (var context = new YasenOldEntities())
            {
                meteo = context.Meteo.Include("Meteostation").Where(m => dates.Contains(m.Date)).ToList();
            }

            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            ExcelTableReport.Fill(Report, Write(ExcelManager, directory, Report.FileName, meteo));
        }

        /// <summary>
        /// Пишет показатели пожарной опасности в новый файл Excel каталога и возвращает путь к файлу
        /// </summary>
        internal static string Write(IExcelManager excel, string directory, string title, IEnumerable<Meteo> meteo)
        {
            string[] captions =
            {
                "Метеостанция", "Дата", "Прогноз", "КППО по Нестерову", "КПО по Нестерову", "КППО ПВ-1", "КПО ПВ-1", "КППО ПВ-2",
                "КПО ПВ-2", "Осадки, мм", "Температура, °C", "Точка росы, °C", "Средняя скорость ветра, м/с"
            };
            return ExcelTableReport.Write(excel, directory, title, captions, meteo
                .OrderBy(m => m.Date).ThenBy(m => m.Meteostation != null ? m.Meteostation.Name : null)
                .Select(m => new object[]
                {
                    m.Meteostation != null ? m.Meteostation.Name : null, m.Date, m.IsForecast == true ? "да" : "нет",
                    m.KPPONesterov, m.KPONesterov, m.KPPOPV1, m.KPOPV1, m.KPPOPV2, m.KPOPV2, m.Precipitation, m.Temperature,
                    m.DewPoint, m.WindAvg
                }));
        }
    }
}
