/*
 * Holds one setting, the folder path for reports, which the Adjustment attributes on the class and
 * on FolderPath expose under their given names and type.
 */
using Torsalin.Common.Adjustment;

namespace Torsalin.Common.Reporting
{
    /// <summary>
    /// Настройка папки хранения отчетов
    /// </summary>
    [Adjustment("Отчеты", AdjustmentType.UserAndHardware)]
    public class ReportFolderAdjustmentModel
    {
        private string _folderPath;

        /// <summary>
        /// Путь в папку
        /// </summary>
        [Adjustment("ReportsFolderPath")]
        public string FolderPath
        {
            get { return _folderPath; }
            set { _folderPath = value; }
        }

        /// <summary>
        /// Without an argument, the path is null.
        /// </summary>
        public ReportFolderAdjustmentModel(string folderPath = default(string))
        {
            FolderPath = folderPath;
        }
    }
}
