/*
 * Creates or opens Word documents as IWordWriter objects and later shows or prints them, with the
 * same members as IExcelManager. A writer comes from CreateNew or an OpenTemplate overload and is
 * then passed to Show or Print. CreateNew defaults to OverwriteMode.None, while Show and Print
 * default to OverwriteMode.Overwrite.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;


namespace Torsalin.Common.Reporting
{
    public interface IWordManager
    {
        IWordWriter CreateNew(string fileName, OverwriteMode overwriteMode = OverwriteMode.None);
        IWordWriter OpenTemplate(string templateFileName, string filePath = null, bool overWriteOld = true);
        IWordWriter OpenTemplate(string templateFileName, string filePath, string fileName);
        IWordWriter OpenTemplateInMemory(string templateFileName);
        void Show(IWordWriter writer, string fileName = null, OverwriteMode overwriteMode = OverwriteMode.Overwrite);
        void Show(string fileName);
        void Print(IWordWriter writer, string fileName = null, OverwriteMode overwriteMode = OverwriteMode.Overwrite);
        void Print(string fileName);
        /// <summary>
        /// Ends the work after a report request: removes the report files older than the keep
        /// time.
        /// </summary>
        void Terminate();
    }
}
