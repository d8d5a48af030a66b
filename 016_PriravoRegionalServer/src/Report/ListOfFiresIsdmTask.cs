using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Список пожаров ИСДМ-Рослесхоз (печать списка пожаров ИСДМ клиента): параметр "data" - id выбранных
    /// пожаров ИСДМ (строки). Строка на пожар, по дате возникновения, со столбцами списка пожаров ИСДМ клиента.
    /// </summary>
    internal class ListOfFiresIsdmTask : MessageDrivenBaseReport
    {
        public override void GenerateReport()
        {
            List<string> ids = GetValueCheckType<IEnumerable<string>>("data").ToList();

            List<ISDMFire> fires;
            using (var context = new YasenOldEntities())
            {
                fires = context.ISDMFire
                    .Include("ISDMFireState").Include("ISDMFireZona").Include("ISDMFireExclusionReason").Include("Ter").Include("Leshoz")
                    .Where(f => ids.Contains(f.id))
                    .ToList();
            }

            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            ExcelTableReport.Fill(Report, Write(ExcelManager, directory, Report.FileName, fires));
        }

        /// <summary>
        /// Пишет список пожаров ИСДМ в новый файл Excel каталога и возвращает путь к файлу
        /// </summary>
        internal static string Write(IExcelManager excel, string directory, string title, IEnumerable<ISDMFire> fires)
        {
            string[] captions =
            {
                "Номер пожара по данным ИСДМ-Рослесхоз", "Субъект Российской Федерации", "Географическая широта по проекции WGS-84",
                "Географическая долгота по проекции WGS-84", "Зона мониторинга", "Ближайший населенный пункт",
                "Азимут на точку регистрации пожара от ближайшего населенного пункта",
                "Расстояние от точки регистрации пожара до ближайшего населенного пункта", "Номер квартала", "Наименование урочища",
                "Наименование участкового лесничества", "Наименование лесохозяйственного предприятия", "Дата возникновения пожара",
                "Лесная площадь в момент обнаружения, га", "Дата последнего наблюдения пожара", "Текущее состояние лесного пожара",
                "Дата ликвидации пожара", "Общая площадь, пройденная огнем, га", "Площадь покрытая лесом, га",
                "Причина исключения пожара из числа крупных", "Комментарий", "Общая пройденная огнем площадь, га",
                "Покрытая лесом площадь, пройденная огнем, га", "Пройденная огнем площадь в лесфонде, га",
                "Покрытая лесом площадь в лесфонде, га", "Часть площади в лесфонде в данном субъекте, га",
                "Часть покрытой лесом площади в лесфонде в субъекте, га"
            };
            return ExcelTableReport.Write(excel, directory, title, captions, fires.OrderBy(f => f.FirstFixDate).Select(f => new object[]
            {
                f.cNumber, f.Ter != null ? f.Ter.name_ter : null, f.fShirota, f.fDolgota,
                f.ISDMFireZona != null ? f.ISDMFireZona.Name : null, f.cCity, f.iAzimuth, f.fUdalen, f.Kvartal, f.LeshozPartName,
                f.UchLeshozName, f.Leshoz != null ? f.Leshoz.name_lesh : null, f.FirstFixDate, f.FixArea, f.LastFixDate,
                f.ISDMFireState != null ? f.ISDMFireState.name : null, f.LiqDate, f.AreaAll, f.AreaPokr,
                f.ISDMFireExclusionReason != null ? f.ISDMFireExclusionReason.Name : null, f.cComment, f.areaTotal,
                f.areaLesTotal, f.areaLesFondTotal, f.areaLesFondLesTotal, f.areaLesFond, f.areaLesFondLes
            }));
        }
    }
}
