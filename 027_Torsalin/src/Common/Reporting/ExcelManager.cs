namespace Torsalin.Common.Reporting
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Spreadsheet;
    using Torsalin.Environment;

    /// <summary>
    /// Class ExcelManager, is responsible for create new Excel or read from excel templates and operate on them
    /// At last, it creates the open XML Excel file and save it in the path 
    /// </summary>
    public sealed class ExcelManager : IExcelManager
    {
        /// <summary>
        /// The access to file system for pathes
        /// </summary>
        private readonly IPathManager pathManager;

        /// <summary>
        /// The report keep time out
        /// </summary>
        private TimeSpan reportKeepTimeOut;

        /// <summary>
        /// Gets or sets the report keep time out.
        /// </summary>
        /// <value>The report keep time out.</value>
        public TimeSpan ReportKeepTimeOut
        {
            get
            {
                return this.reportKeepTimeOut;
            }

            set
            {
                this.reportKeepTimeOut = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelManager"/> class.
        /// </summary>
        public ExcelManager()
        {
            // Report files are kept for five minutes by default. The value can be changed through
            // ReportKeepTimeOut.
            this.reportKeepTimeOut = TimeSpan.FromMinutes(5);
            this.pathManager = Torsalin.ReferenceCollector.RC.GetUnsafe<IPathManager>();
        }

        /// <summary>
        /// Creates a new excel document.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="overwriteMode">The overwrite mode.</param>
        /// <returns>The new excel work book file</returns>
        public IExcelWriter CreateNew(string fileName, OverwriteMode overwriteMode = OverwriteMode.None)
        {
            return new ExcelWriter(fileName, null, overwriteMode);
        }

        /// <summary>
        /// Opens the template, and save it to specific path
        /// </summary>
        /// <param name="templateFileName">Name of the template file to be opened</param>
        /// <param name="filePath">The path to save  the file </param>
        /// <param name="overWriteOld">Set it to <c>true</c> to overwrite on the excisting file.</param>
        /// <returns>excel manager worksheet</returns>
        /// <exception cref="System.IO.FileNotFoundException">Template file not found</exception>
        public IExcelWriter OpenTemplate(string templateFileName, string filePath = null, bool overWriteOld = true)
        {
            // Templates are always looked up under Templates, and a missing template fails
            // before any output name or folder is made.
            string fileLocation = System.IO.Path.Combine(this.pathManager.Templates, templateFileName);

            if (!System.IO.File.Exists(fileLocation))
            {
                throw new FileNotFoundException("Template file not found", fileLocation);
            }
            
            // This also makes sure the target folder exists.
            var fileName = this.GenerateFileName(templateFileName, filePath, overWriteOld);

            return new ExcelWriter(fileName, fileLocation);
        }

        /// <summary>
        /// Opens the template, and save it to specific path
        /// </summary>
        /// <param name="templateFileName">Name of the template file to be opened</param>
        /// <param name="filePath">The path to save  the file </param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>excel manager worksheet</returns>
        /// <exception cref="System.IO.FileNotFoundException">Template file not found</exception>
        public IExcelWriter OpenTemplate(string templateFileName, string filePath, string fileName)
        {
            string fileLocation = System.IO.Path.Combine(this.pathManager.Templates, templateFileName);

            if (!System.IO.File.Exists(fileLocation))
            {
                throw new FileNotFoundException("Template file not found", fileLocation);
            }

            // The file is saved under the given file name in the folder filePath.
            return new ExcelWriter(Path.Combine(filePath, fileName), fileLocation);
        }

        /// <summary>
        /// Opens the template in memory.
        /// This will ignore new Excel 2007 segment
        /// </summary>
        /// <param name="templateFileName">Name of the template file name.</param>
        /// <returns>excel manager worksheet</returns>
        /// <exception cref="System.IO.FileNotFoundException">Template file not found</exception>
        public IExcelWriter OpenTemplateInMemory(string templateFileName)
        {
            string fileLocation = System.IO.Path.Combine(this.pathManager.Templates, templateFileName);

            if (!System.IO.File.Exists(fileLocation))
            {
                throw new FileNotFoundException("Template file not found", fileLocation);
            }

            // Files made from in-memory templates always go to the user's documents folder under a
            // dated name.
            string fileName = this.GenerateFileName(templateFileName, true);

            return new ExcelWriter(fileName, fileLocation);
        }

        /// <summary>
        /// Shows the specified Excel sheet.
        /// </summary>
        /// <param name="writer">The Excel sheet.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="overwriteMode">The overwrite mode.</param>
        public void Show(IExcelWriter writer, string fileName = null, OverwriteMode overwriteMode = OverwriteMode.Overwrite)
        {
            var fileNameContain = this.InternalSaveFile(writer, fileName, overwriteMode);

            // The file is saved on the calling thread, and only opening it runs on the pool. The
            // caller returns at once while the viewer may stay open.
            ThreadPool.QueueUserWorkItem(InternalShow, fileNameContain);
        }

        /// <summary>
        /// Shows the specified Excel sheet.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void Show(string fileName)
        {
            var fileNameContain = fileName;

            ThreadPool.QueueUserWorkItem(InternalShow, fileNameContain);
        }

        /// <summary>
        /// Prints the specified Excel sheet.
        /// </summary>
        /// <param name="writer">The Excel sheet.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="overwriteMode">The overwrite mode.</param>
        public void Print(IExcelWriter writer, string fileName = null, OverwriteMode overwriteMode = OverwriteMode.Overwrite)
        {
            var fileNameContain = this.InternalSaveFile(writer, fileName, overwriteMode);

            ThreadPool.QueueUserWorkItem(InternalPrint, fileNameContain);
        }

        /// <summary>
        /// Prints the specified Excel sheet.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void Print(string fileName)
        {
            var fileNameContain = fileName;

            ThreadPool.QueueUserWorkItem(InternalPrint, fileNameContain);
        }

        /// <summary>
        /// Removes the report files in the report folder older than ReportKeepTimeOut; a file
        /// still open stays for the next time.
        /// </summary>
        public void Terminate()
        {
            string directory = this.pathManager != null ? this.pathManager.ReportTempPath : null;
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(directory))
            {
                if (DateTime.Now - File.GetLastWriteTime(file) <= this.reportKeepTimeOut)
                {
                    continue;
                }

                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>
        /// Generates the name of the report file name.
        /// </summary>
        /// <param name="templateFileName">Name of the template file name.</param>
        /// <param name="myDocumentsFolder">if set to <c>true</c> [my documents folder].</param>
        /// <returns>Returns the new file name</returns>
        private string GenerateFileName(string templateFileName, bool myDocumentsFolder)
        {
            DateTime dNow = DateTime.Now;

            var directoryPath = myDocumentsFolder ? 
                    this.pathManager.MyDocuments :
                    this.pathManager.ReportTempPath;

            // The name is built as template name, date, time slot, thread id and extension. The
            // time slot scales the time of day to 0..65535, so at noon it is 0xffff * 0.5 = 32767.
            // The thread id follows it with no separator, so slot 327 with thread 12 and slot 3271
            // with thread 2 both give "32712".
            return Path.Combine(
                        directoryPath,
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}_{1}_{2}{3}.{4}",
                            Path.GetFileNameWithoutExtension(templateFileName),
                            dNow.Date.ToShortDateString().Replace('/', '_').Replace('\\', '_'),
                            (long)((0xffff * dNow.TimeOfDay.TotalMilliseconds) / (int)TimeSpan.FromDays(1).TotalMilliseconds),
                            Thread.CurrentThread.ManagedThreadId,
                            Path.GetExtension(templateFileName).TrimStart('.')));
        }

        /// <summary>
        /// Generates the name of the report file name.
        /// </summary>
        /// <param name="templateFileName">Name of the template file.</param>
        /// <param name="location">The report location save</param>
        /// <param name="overWriteOld">if set to <c>true</c> [over write old].</param>
        /// <returns>Returns the new file name</returns>
        private string GenerateFileName(string templateFileName, string location, bool overWriteOld = true)
        {
            Directory.CreateDirectory(location);

            var ext = Path.GetExtension(templateFileName);

            string fileNameTyped;
            // With overwrite on, the output keeps the template's name, so every run replaces the
            // last file in that folder.
            if (overWriteOld)
            {
                fileNameTyped = string.Concat(Path.GetFileNameWithoutExtension(templateFileName), ext);
            }
            else
            {
                // Without overwrite, the date, time slot and thread id make the name unique in
                // most cases. Two calls on one thread within the same slot, about 1.3 seconds
                // wide, still get the same name.
                DateTime dNow = DateTime.Now;

                fileNameTyped = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}_{1}_{2}{3}{4}",
                            Path.GetFileNameWithoutExtension(templateFileName),
                            dNow.Date.ToShortDateString().Replace('/', '_').Replace('\\', '_'),
                            (long)((0xffff * dNow.TimeOfDay.TotalMilliseconds) / (int)TimeSpan.FromDays(1).TotalMilliseconds),
                            Thread.CurrentThread.ManagedThreadId,
                            ext);
            }

            var directoryPath = Path.GetDirectoryName(location);

            if (string.IsNullOrEmpty(directoryPath))
            {
                // GetDirectoryName gives null for a root such as "C:\", and the folder is then cut
                // at the last backslash. A location with no backslash at all makes Substring throw
                // here.
                directoryPath = location.Substring(0, location.LastIndexOf('\\'));
            }

            return Path.Combine(directoryPath, fileNameTyped);
        }

        /// <summary>
        /// Save the provided pages from a report to the specified path.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="overwriteMode">The overwrite mode.</param>
        /// <returns>The path of the saved file.</returns>
        private string InternalSaveFile(IExcelWriter writer, string fileName = null, OverwriteMode overwriteMode = OverwriteMode.Overwrite)
        {
            var filePath = fileName;

            // In Suffix mode any given name is ignored and a fresh dated name in ReportTempPath is
            // used instead.
            if (string.IsNullOrEmpty(filePath) || overwriteMode == OverwriteMode.Suffix)
            {
                filePath = this.GenerateFileName(writer.FileName, false);
            }

            // The stream stays open until the document below is disposed. The package writes its
            // parts into it on dispose, so the Close call must stay after the using block.
            // The writer's content is saved first and copied to the target name when that differs.
            writer.Save();
            if (!string.Equals(Path.GetFullPath(writer.FileName), Path.GetFullPath(filePath), StringComparison.OrdinalIgnoreCase))
                File.Copy(writer.FileName, filePath, true);
            FileStream fileStream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);

            using (SpreadsheetDocument excelDoc = SpreadsheetDocument.Open(fileStream, true))
            {
                // The styles are completed before the theme and the segment data are written, so
                // cell formats that refer to fonts and fills by index find them there.
                GenerateWorkbookStylesPart(excelDoc.WorkbookPart.WorkbookStylesPart);

                // A workbook without a theme part gets one here, so the theme checks and saves
                // below always have a part to work on.
                if (excelDoc.WorkbookPart.ThemePart == null)
                {
                    excelDoc.WorkbookPart.AddNewPart<ThemePart>();
                }

                if (excelDoc.WorkbookPart.ThemePart.Theme == null)
                {
                    excelDoc.WorkbookPart.ThemePart.Theme = ThemeFactory.CreateRalvalorTheme();
                }

                // Forces the theme to be saved!
                excelDoc.WorkbookPart.ThemePart.Theme.Save(excelDoc.WorkbookPart.ThemePart.GetStream(FileMode.Create, System.IO.FileAccess.ReadWrite));
                excelDoc.WorkbookPart.ThemePart.Theme.Save(excelDoc.WorkbookPart.ThemePart.GetStream(FileMode.Open, System.IO.FileAccess.ReadWrite));

                ((ExcelWriter)writer).WattForSave(excelDoc);
            }

            fileStream.Close();

            Thread.Sleep(5);

            return filePath;
        }

        /// <summary>
        /// Internals the show.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private static void InternalShow(object fileName)
        {
            // A missing file is skipped without any error, because the work item has no caller to
            // report to.
            if (File.Exists((string)fileName))
            {
                Thread.Sleep(100);
                // This clears read-only and other attributes so the opened workbook can be edited
                // and saved again.
                File.SetAttributes((string)fileName, FileAttributes.Normal);
                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = (string)fileName;
                    proc.StartInfo.LoadUserProfile = true;
                    proc.StartInfo.UseShellExecute = true;
                    proc.StartInfo.Verb = "Open";
                    proc.Start();
                    // This blocks a pool thread until the viewer process exits. That is why it is
                    // never called on the caller's thread.
                    proc.WaitForExit();
                }
            }
        }

        /// <summary>
        /// Internals the Print.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private static void InternalPrint(object fileName)
        {
            if (File.Exists((string)fileName))
            {
                ProcessStartInfo pi = new ProcessStartInfo("excel://" + (string)fileName);
                Process proc = new Process();
                proc.StartInfo = pi;
                proc.Start();
                proc.WaitForInputIdle();
                Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Generates the stylesheet for the given workbook.
        /// </summary>
        /// <param name="workbookStylesPart">The workbookStylesPart of the workbook for which the stylesheet should be generated.</param>
        private static void GenerateWorkbookStylesPart(object workbookStylesPart)
        {
            // This only adds parts the stylesheet lacks. The default font, fill and header format
            // are added only when the Fills collection is missing, so templates that already have
            // fills keep their styles unchanged.
            if (((WorkbookStylesPart)workbookStylesPart).Stylesheet == null)
            {
                ((WorkbookStylesPart)workbookStylesPart).Stylesheet = new Stylesheet();
            }

            if (((WorkbookStylesPart)workbookStylesPart).Stylesheet.Fonts == null)
            {
                ((WorkbookStylesPart)workbookStylesPart).Stylesheet.Fonts = new Fonts();
            }

            if (((WorkbookStylesPart)workbookStylesPart).Stylesheet.Borders == null)
            {
                ((WorkbookStylesPart)workbookStylesPart).Stylesheet.Borders = new Borders();
            }

            if (((WorkbookStylesPart)workbookStylesPart).Stylesheet.CellFormats == null)
            {
                ((WorkbookStylesPart)workbookStylesPart).Stylesheet.CellFormats = new CellFormats();
            }

            if (((WorkbookStylesPart)workbookStylesPart).Stylesheet.Fills == null)
            {
                ((WorkbookStylesPart)workbookStylesPart).Stylesheet.Fills = new Fills();

                DocumentFormat.OpenXml.Spreadsheet.Font fontElement = new DocumentFormat.OpenXml.Spreadsheet.Font
                {
                    Color = new Color { Theme = 1, Rgb = "FFFFFF" },
                    FontName = new FontName { Val = "Tahoma" },
                    FontSize = new FontSize { Val = 12 }
                };

                Fill fillElement = new Fill();

                // A solid pattern is needed for the foreground color to show. A negative tint
                // darkens the theme color by about 25%.
                PatternFill patternFill = new PatternFill() { PatternType = PatternValues.Solid };

                ForegroundColor foregroundColor = new ForegroundColor { Theme = 8, Tint = -0.249977111117893 };

                BackgroundColor backgroundColor = new BackgroundColor { Indexed = 64 };

                patternFill.ForegroundColor = foregroundColor;
                patternFill.BackgroundColor = backgroundColor;

                fillElement.PatternFill = patternFill;

                /* The header font goes after the fonts already there, so their indexes stay. */
                ((WorkbookStylesPart)workbookStylesPart).Stylesheet.Fonts.Append(fontElement);
                ((WorkbookStylesPart)workbookStylesPart).Stylesheet.Fonts.Count = (uint)((WorkbookStylesPart)workbookStylesPart).Stylesheet.Fonts.ChildElements.Count;

                /* The new Fills list is empty: the two fills Excel reserves (none, gray125) come first, so the header fill is at index 2. */
                ((WorkbookStylesPart)workbookStylesPart).Stylesheet.Fills.Append(new Fill(new PatternFill { PatternType = PatternValues.None }), new Fill(new PatternFill { PatternType = PatternValues.Gray125 }), fillElement);
                ((WorkbookStylesPart)workbookStylesPart).Stylesheet.Fills.Count = (uint)((WorkbookStylesPart)workbookStylesPart).Stylesheet.Fills.ChildElements.Count;

                // FontId, FillId and BorderId are indexes into the Fonts, Fills and Borders lists.
                // They must point at entries that exist, or the file fails to load.
                CellFormat headerRowFormat = new CellFormat
                {
                    BorderId = 1,
                    FillId = 2,
                    FontId = (uint)((WorkbookStylesPart)workbookStylesPart).Stylesheet.Fonts.ChildElements.Count - 1,
                    ApplyFill = true,
                    Alignment = new Alignment { WrapText = true, Vertical = VerticalAlignmentValues.Center, Horizontal = HorizontalAlignmentValues.Center }
                };

                ((WorkbookStylesPart)workbookStylesPart).Stylesheet.CellFormats.Append(headerRowFormat);
                ((WorkbookStylesPart)workbookStylesPart).Stylesheet.CellFormats.Count = (uint)((WorkbookStylesPart)workbookStylesPart).Stylesheet.CellFormats.ChildElements.Count;
            }

            // Without a CellStyles element a "Normal" style is added. FormatId 0 points at the
            // first cell style format.
            if (((WorkbookStylesPart)workbookStylesPart).Stylesheet.CellStyles == null)
            {
                CellStyles cellStyles1 = new CellStyles() { Count = (UInt32Value)1U };
                CellStyle cellStyle1 = new CellStyle() { Name = "Normal", FormatId = 0U, BuiltinId = 0U };

                cellStyles1.Append(cellStyle1);
                ((WorkbookStylesPart)workbookStylesPart).Stylesheet.Append(cellStyles1);
            }
        }
    }
}
