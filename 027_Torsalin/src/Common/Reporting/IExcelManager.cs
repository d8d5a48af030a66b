namespace Torsalin.Common.Reporting
{
    /// <summary>
    /// Creates or opens Excel writers and shows or prints the result.
    /// </summary>
    public interface IExcelManager
    {
        /// <summary>
        /// OverwriteMode decides what happens when fileName already exists; None is the default.
        /// </summary>
        IExcelWriter CreateNew(string fileName, OverwriteMode overwriteMode = OverwriteMode.None);
        /// <summary>
        /// Opens a copy of a template; overWriteOld controls replacing an earlier output file.
        /// </summary>
        IExcelWriter OpenTemplate(string templateFileName, string filePath = null, bool overWriteOld = true);
        /// <summary>
        /// Places the output at filePath under the given fileName.
        /// </summary>
        IExcelWriter OpenTemplate(string templateFileName, string filePath, string fileName);
        /// <summary>
        /// Works on the template in memory with no output file; read the content through
        /// SaveAndClean.
        /// </summary>
        IExcelWriter OpenTemplateInMemory(string templateFileName);
        /// <summary>
        /// Shows or prints a writer's content, overwriting an existing file by default.
        /// </summary>
        void Show(IExcelWriter writer, string fileName = null, OverwriteMode overwriteMode = OverwriteMode.Overwrite);
        /// <summary>
        /// The string overloads act on a file already on disk.
        /// </summary>
        void Show(string fileName);
        void Print(IExcelWriter writer, string fileName = null, OverwriteMode overwriteMode = OverwriteMode.Overwrite);
        void Print(string fileName);
        /// <summary>
        /// Ends the work after a report request: removes the report files older than the keep
        /// time.
        /// </summary>
        void Terminate();
    }
}
