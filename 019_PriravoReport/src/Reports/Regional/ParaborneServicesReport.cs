using System.Collections.Generic;

using Torsalin.Common.Reporting;

namespace Priravo.Report.Reports.Regional
{
    /// <summary>
    /// Отчет по использованию Парашютной и Авиадесантной пожарной службы
    /// </summary>
    public class ParaborneServicesReport : IReportGenerator
    {
        #region Properties

        /// <summary>
        /// Заголовок
        /// </summary>
        public string Title
        {
            get { return "Отчет по использованию Парашютной и Авиадесантной пожарной службы"; }
        }

        public string Description
        {
            get
            {
                return "";
            }
        }

        #endregion Properties

        /// <summary>
        /// Выполняет генерацию отчета согласно переданным аргументам
        /// </summary>
        /// <param name="args">Аргументы</param>
        /// <returns>Путь к файлу</returns>
        public string Execute(Dictionary<string, object> args)
        {
            return null;
        }
    }
}
