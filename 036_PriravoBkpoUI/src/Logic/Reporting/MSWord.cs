using Ionic.Zip;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using MSWord = Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;
using Utils.Log;

namespace Priravo.Bkpo.UI.Logic.Reporting
{
    /// <summary>
    /// Wraps one Word application instance and one working document; every public method after
    /// construction assumes the fields below were filled by WORDInitialization or WORDNewDoc, and
    /// casts them without null checks.
    /// </summary>
    public class MSWORD : IDisposable
    {
        /// <summary>
        /// Held as Object and cast at each use, so a wrong cast surfaces only at run time as
        /// InvalidCastException.
        /// </summary>
        private Object oWord;
        private Object oDocuments;
        private Object oDocument;
        private Object oSelection;
        private Object oTables;
        private Object oTable;
        private Object oFont;
        private Object oFormat;
        /// <summary>
        /// Copy of the current culture with invariant date formatting; the clone is needed because
        /// CurrentCulture is read-only.
        /// </summary>
        private System.Globalization.CultureInfo ci;
        private static readonly Torsalin.Common.Logging.Logger log = Torsalin.Common.Logging.Logger.GetLogger(nameof(MSWORD));

        private bool _DoShow;
        private string _SaveToFile;

        /// <summary>
        /// Start position consumed by DefaultFind; only NullSelect writes it, so it stays 0 unless
        /// set elsewhere.
        /// </summary>
        private int seli;

        [DllImport("User32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("User32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("ole32.dll", EntryPoint = "CreateBindCtx")]
        public static extern int CreateBindCtx(int reserved, out UCOMIBindCtx bctx);

        public MSWORD()
        {
            WORDInitialization("Processing...", false, null, "");
        }

        public MSWORD(Boolean DoShow)
        {
            WORDInitialization("Processing...", DoShow, null, "");
        }

        public MSWORD(String wrName)
        {
            WORDInitialization(wrName, false, null, "");
        }

        /// <summary>
        /// DocName is accepted but not passed on, so this overload always starts from a blank
        /// document.
        /// </summary>
        public MSWORD(String wrName, String DocName)
        {
            WORDInitialization(wrName, false, null, "");
        }

        public MSWORD(String wrName, Boolean DoShow, String SaveToFile)
        {
            WORDInitialization(wrName, DoShow, SaveToFile, "");
        }

        public MSWORD(String wrName, Boolean DoShow, String SaveToFile, String DocName)
        {
            WORDInitialization(wrName, DoShow, SaveToFile, DocName);
        }


        /// <summary>
        /// Starts a new Word instance, opens a document and minimises the window; any failure after
        /// the instance starts is only logged, leaving later fields null and later calls throwing.
        /// </summary>
        public void WORDInitialization(String wrName, Boolean DoShow, String SaveToFile, String DocName)
        {
            _DoShow = DoShow;
            _SaveToFile = SaveToFile;

            oWord = null;
            oDocuments = null;
            oDocument = null;
            oSelection = null;
            oTables = null;
            oTable = null;
            oFont = null;
            oFormat = null;

            // Clone first: assigning DateTimeFormat on the shared CurrentCulture object would
            // throw because it is read-only.
            ci = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
            ci.DateTimeFormat = System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat;

            // Created outside the try block, so a failure to start Word propagates to the caller
            // instead of being logged.
            oWord = new MSWord.Application();

            try
            {
                ApplicationClass MyWord = (ApplicationClass)oWord;
                MyWord.Caption = wrName;
                MyWord.Options.Pagination = true;

                oDocuments = MyWord.Documents;
                oDocuments = MyWord.Documents;

                // The template path depends on the process working directory, so a changed
                // CurrentDirectory makes the template be looked for and extracted elsewhere.
                string file = Path.Combine(Environment.CurrentDirectory, "UserTemplate.dotx");

                // Must run before Documents.Add so the template file exists on disk.
                CreateUserTemplateFile(file);

                Object fileObj = file;
                object missingObj = System.Reflection.Missing.Value;
                object falseObj = false;
                // An empty or null DocName gives a blank document; otherwise DocName is used as
                // the template path.
                if (string.IsNullOrEmpty(DocName))
                {
                    oDocument = (DocumentClass)MyWord.Documents.Add(ref missingObj, ref missingObj, ref missingObj, ref missingObj);
                }
                else
                {
                    oDocument = (DocumentClass)MyWord.Documents.Add(DocName, ref missingObj, ref missingObj, ref missingObj);
                }

                oSelection = MyWord.Selection;

                // Minimising keeps Word out of the user's way while the report is built; Hide does
                // the same later.
                MyWord.WindowState = WdWindowState.wdWindowStateMinimize;
            }
            catch (Exception ex)
            {
                log.Error("Ошибка  - " + ex.Message);
            }
        }
        /// <summary>
        /// Extracts the embedded ZIP into the working directory only when the target file is
        /// missing, so an existing file is never refreshed even if the embedded copy changes.
        /// </summary>
        private void CreateUserTemplateFile(string file)
        {
            if (!File.Exists(file))
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // The resource name is assembled from nameof values, so renaming the class or the
                // Logic or Reporting namespaces changes the name looked up and
                // GetManifestResourceStream returns null.
                var documentStream = assembly.GetManifestResourceStream($"{nameof(MSWORD).Replace('.', '_')}.{nameof(Logic)}.{nameof(Reporting)}.ApplyTemplate.zip");
                using (ZipFile file1 = ZipFile.Read(documentStream))
                {
                    foreach (ZipEntry zipEntry in file1)
                        zipEntry.Extract(Environment.CurrentDirectory, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        /// <summary>
        /// Starts a second Word instance and overwrites oWord; the previous instance is not closed
        /// here, so its process keeps running unless the caller disposes it first.
        /// </summary>
        public void WORDNewDoc(Boolean DoShow, string DocName)
        {
            oWord = new MSWord.Application();

            ApplicationClass MyWord = (ApplicationClass)oWord;
            oDocuments = MyWord.Documents;

            oSelection = MyWord.Selection;
            string templ = null;
            if (!string.IsNullOrEmpty(DocName))
                templ = DocName;
            oDocument = (DocumentClass)MyWord.Documents.Add(templ);


            MyWord.WindowState = WdWindowState.wdWindowStateMinimize;
        }

        private static void Sign(Object document)
        {
        }

        //*************************************************************************
        //             Метод Dispose(). Закрытие ворда и выгрузка из памяти 
        //*************************************************************************
        public void Dispose()
        {
            if (oDocument != null) ((DocumentClass)oDocument).Close();
            if (oWord != null) ((ApplicationClass)oWord).Quit();
        }

        //*************************************************************************
        //				Метод Done(). Закрытие ворда и выгрузка из памяти 
        //*************************************************************************
        public void Done()
        {
            if (_SaveToFile != null)
            {
                if (File.Exists(_SaveToFile)) File.Delete(_SaveToFile);
                ((DocumentClass)oDocument).SaveAs(_SaveToFile);
                if (_DoShow != true)
                {
                    ((DocumentClass)oDocument).Close();
                    ((ApplicationClass)oWord).Quit();
                    oDocument = null;
                    oWord = null;
                }
            }
            else if (_DoShow == false)
            {
                ((DocumentClass)oDocument).Close();
                ((ApplicationClass)oWord).Quit();
                oDocument = null;
                oWord = null;
            }
        }
        public void Hide()
        {
            ((ApplicationClass)oWord).WindowState = WdWindowState.wdWindowStateMinimize;
        }
        private void NoSaveNeeded()
        {
            object o = "Document is done. No need to save!";
            System.Windows.Forms.MessageBox.Show(o.ToString(), "Информация", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        //*************************************************************************
        //				Метод для записи в файл
        //*************************************************************************
        public void SaveIt(String FileName)
        {
            if (_SaveToFile != null)
                ((DocumentClass)oDocument).SaveAs(_SaveToFile);
            else
                NoSaveNeeded();
        }

        //*************************************************************************
        //				Метод закрытия файла
        //*************************************************************************
        public void CloseIt()
        {

            if (_SaveToFile != null)
                ((DocumentClass)oDocument).Close();
            else
                NoSaveNeeded();
        }

        //*************************************************************************
        //				Метод поиска и замены
        //*************************************************************************
        public void Ins(String findtext, String replacetext)
        {
            trace.log("InsBegin", findtext, replacetext);
            Object objMiss = System.Reflection.Missing.Value;
            ((SelectionClass)oSelection).Find.ClearFormatting();
            ((SelectionClass)oSelection).Find.Text = findtext;
            ((SelectionClass)oSelection).Find.Replacement.Text = replacetext;
            Object objReplace = WdReplace.wdReplaceOne;
            ((SelectionClass)oSelection).Find.Execute(
                ref objMiss, //ref Object FindText
                ref objMiss, //ref Object MatchCase
                ref objMiss, //ref Object MatchWholeWord
                ref objMiss, //ref Object MatchWildcards
                ref objMiss, //ref Object MatchSoundsLike
                ref objMiss, //ref Object MatchAllWordForms
                ref objMiss, //ref Object Forward
                ref objMiss, //ref Object Wrap
                ref objMiss, //ref Object Format
                ref objMiss, //ref Object ReplaceWith
                ref objReplace, //ref Object Replace
                ref objMiss, //ref Object MatchKashida
                ref objMiss); //ref Object MatchDiacritics
            trace.log("InsEnd");
        }

        /// <summary>
        /// Replaces every match in the whole document content, not just from the selection; returns
        /// false only when no document is held.
        /// </summary>
        public bool ReplaceText(string a_TextToReplace, string a_Replacement)
        {
            var range = oDocument as Microsoft.Office.Interop.Word.Document;
            if (range == null)
                return false;
            var find = range.Content.Find;

            find.Text = a_TextToReplace;
            find.Replacement.Text = a_Replacement;
            object replace = WdReplace.wdReplaceAll;
            // The search and replacement text are passed explicitly; the 1 is the Wrap value.
            find.Execute(a_TextToReplace,
                true,
                false,
                false,
                false,
                false,
                true,
                1,
                false, a_Replacement, replace);

            return true;
        }
        //*************************************************************************
        //				Метод вставки после курсора
        //*************************************************************************
        public void InsAfter(String text)
        {
            InsAfter(text, false, false, false);
        }

        public void InsAfter(String text, Boolean Rewrite)
        {
            InsAfter(text, Rewrite, false, false);
        }

        /// <summary>
        /// Rewrite, UndLine and Italic are not applied; text is always inserted plainly after the
        /// selection.
        /// </summary>
        public void InsAfter(String text, Boolean Rewrite, Boolean UndLine, Boolean Italic)
        {
            ((SelectionClass)oSelection).InsertAfter(text);
        }

        //*************************************************************************
        //   Метод позиционирует курсор в указанное место (при условии, что 
        //		shift+enter не нажимался)
        //*************************************************************************
        public void GoTo(Int32 ParagraphNom, Int32 WordNom, Int32 LitNom)
        {
            // A visible window restricts the paragraph search to the current selection; a hidden
            // one uses the whole document body.
            Word.Range oDocRange = ((ApplicationClass)oWord).Visible ?
                ((SelectionClass)oSelection).Range :
                ((DocumentClass)oDocument).Content;

            // Word collections are 1-based, so paragraph, word and character numbers must start at
            // 1.
            Word.Range oFactRange = oDocRange.Paragraphs[ParagraphNom].Range;
            oFactRange.Words[WordNom].Characters[LitNom].Select();
        }

        //*************************************************************************
        //		Метод позиционирует курсор в указанное место документа (при 
        //					условии, что shift+enter не нажимался)
        //*************************************************************************
        public void GetRange(ref int Start, ref int End)
        {
            ((SelectionClass)oSelection).Start = Start;
            ((SelectionClass)oSelection).End = End;
        }

        /// <summary>
        /// Returns the selection end after a forward search, or 0 when nothing is found.
        /// </summary>
        public int GetTextEnding(string text)
        {
            int Ending = 0;
            Microsoft.Office.Interop.Word.Range oFactRange;
            Object findtext = text;
            Object objMiss = System.Reflection.Missing.Value;

            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;
            oFactRange.Find.ClearFormatting();
            oFactRange.Find.Text = (string)findtext;

            Object objForwDir = true;
            Object objReplace = "0";

            Object objTrue = true;
            Object objFalse = false;
            Object objWholeWord = "0";
            oFactRange.Find.Execute(
                ref objMiss, //ref Object FindText
                ref objMiss, //ref Object MatchCase
                ref objWholeWord, //ref Object MatchWholeWord
                ref objMiss, //ref Object MatchWildcards
                ref objMiss, //ref Object MatchSoundsLike
                ref objMiss, //ref Object MatchAllWordForms
                ref objForwDir, //ref Object Forward
                ref objMiss, //ref Object Wrap
                ref objMiss, //ref Object Format
                ref objMiss, //ref Object ReplaceWith
                ref objReplace, //ref Object Replace
                ref objMiss, //ref Object MatchKashida
                ref objMiss); //ref Object MatchDiacritics            
            // Rebinds oWord to whichever Word instance is registered as active, which can differ
            // from the one this object started.
            oWord = Marshal.GetActiveObject("Word.Application");
            if (((SelectionClass)oSelection).Find.Found)
            {
                Ending = (Int32)((Microsoft.Office.Interop.Word._Selection)oSelection).End;
            }
            return Ending;
        }

        /// <summary>
        /// Поиск первого вхождения, курсор устанавливается в начало строки
        /// </summary>
        /// <param name="findtext"></param>
        //*************************************************************************
        //					Метод для позиционирования курсора
        //*************************************************************************
        public void DefaultFind(String findtext)
        {
            //setting options for the find method
            Object objMiss = System.Reflection.Missing.Value;
            Object objFindText = findtext;
            Object objForwDir = true;
            Object objReplace = "0";

            //OrPosit - начальная позиция курсора 
            //(в начале программы)
            int OrPosit;
            //FoundPosit - позиция курсора при текущем прогоне
            //NewPosit - позиция курсора при следующем прогоне

            int FoundPosit, NewPosit;

            //Если образец для поиска - пустая строка, то выйти (во избежании зависания программы)
            if (findtext == null || findtext == "") return;

            Object objTrue = true;
            Object objFalse = false;
            Object objWholeWord = "0";
            Microsoft.Office.Interop.Word.Range oFactRange;

            //Позиция курсора при текущем прогоне = текущей позиции 
            //курсора.
            FoundPosit = seli;

            //Начальная позиция курсора указывает на позицию
            //курсора при текущем прогоне.
            OrPosit = FoundPosit;

            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;

            //Редактирование свойств поиска
            oFactRange.Find.ClearFormatting();
            oFactRange.Find.Text = findtext;
            // Collapsing to the start makes the search begin at the cursor instead of inside the
            // current selection.
            oFactRange.Collapse();

            //Поиск, начиная с текущего положения курсора
            oFactRange.Find.Execute(ref objFindText,
                ref objMiss, ref objWholeWord, ref objMiss,
                ref objMiss, ref objMiss, ref objForwDir,
                ref objMiss, ref objMiss, ref objMiss,
                ref objReplace, ref objMiss, ref objMiss);

            // Every reference is refetched from the active Word instance so later calls act on the
            // document and selection the search moved to.
            oWord = Marshal.GetActiveObject("Word.Application");
            oDocuments = ((MSWord.Application)oWord).Documents;
            oDocument = ((MSWord.Application)oWord).ActiveDocument;

            oSelection = ((MSWord.Application)oWord).Selection;
            oFont = ((MSWord.Selection)oSelection).Font;
            oFormat = ((MSWord.Selection)oSelection).Find;

            if (((MSWord.Selection)oSelection).Find.Found) return;

            log.Error($"'Образец для поиска '{findtext}' не был найден.");
        }

        /// <summary>
        /// Метод поиска образца текста 
        /// </summary>
        /// <param name="findtext">условие поиска</param>
        /// <param name="matchcase">учитывать регистр</param>
        /// <param name="matchwhole">искать целиком</param>
        /// <param name="matchwildcard">искать совпадения с шаблоном</param>
        /// <param name="matchsoundlike">искать слова с таким же как и название «созвучием» произношением, но с другим написанием</param>
        /// <param name="matchwordforms">искать в любой форме написания слова</param>
        /// <param name="forward">искать с начала документа</param>
        /// <returns>null - ничего не найдено.</returns>
        public String Find(String findtext, Boolean matchcase, Boolean matchwhole, Boolean matchwildcard, Boolean matchsoundlike, Boolean matchwordforms, Boolean forward)
        {
            return null;
        }

        public void NullSelect()
        {
            seli = 0;
        }

        /// <summary>
        /// Метод поиска и вставки
        /// </summary>
        /// Поиск образца для вставки и вставка в этот образец
        /// искомого образца для вствки.
        /// <param name="findtext">условие поиска (after)</param>
        /// <param name="replacetext">добавляемый параграф (insert)</param>
        public void InsAfter(String findtext, String replacetext)
        {
            Int32 Ending = 0;
            Microsoft.Office.Interop.Word.Range oFactRange;

            Object objMiss = System.Reflection.Missing.Value;
            Object a_TextToInsert = replacetext;

            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;
            oFactRange.Find.ClearFormatting();
            oFactRange.Find.Text = (string)findtext;

            Object objForwDir = true;

            Object objWholeWord = "0";
            oFactRange.Find.Execute(
                ref objMiss, //ref Object FindText
                ref objMiss, //ref Object MatchCase
                ref objWholeWord, //ref Object MatchWholeWord
                ref objMiss, //ref Object MatchWildcards
                ref objMiss, //ref Object MatchSoundsLike
                ref objMiss, //ref Object MatchAllWordForms
                ref objForwDir, //ref Object Forward
                ref objMiss, //ref Object Wrap
                ref objMiss, //ref Object Format
                ref objMiss, //ref Object ReplaceWith
                ref objMiss, //ref Object Replace
                ref objMiss, //ref Object MatchKashida
                ref objMiss); //ref Object MatchDiacritics            
            if (((MSWord.Selection)oSelection).Find.Found)
            {
                Ending = (Int32)((Microsoft.Office.Interop.Word._Selection)oSelection).End;

                ((Microsoft.Office.Interop.Word._Selection)oSelection).SetRange(Ending, Ending);
                ((MSWord.Selection)oSelection).InsertAfter(a_TextToInsert.ToString());
                SetFontBoldForText(a_TextToInsert.ToString(), false);
            }
        }

        public String GetFileText()
        {
            return ((DocumentClass)oDocument).Content.Text;
        }

        public void SetFont(String Type, Int32 Size, Boolean Bold, Boolean Italic, Boolean Underline)
        {
            ((SelectionClass)oSelection).Font.Name = Type;
            ((SelectionClass)oSelection).Font.Size = Size;
            ((SelectionClass)oSelection).Font.Bold = Bold == true ? 1 : 0;
            ((SelectionClass)oSelection).Font.Italic = Italic == true ? 1 : 0;
            ((SelectionClass)oSelection).Font.Underline = Underline == true ? WdUnderline.wdUnderlineSingle : WdUnderline.wdUnderlineNone;
        }

        public void SetFontColorForText(Color color, String text)
        {
        }

        public void SetFontBoldForText(String text, Boolean bold)
        {
        }

        /// <summary>
        /// Word uses -1 for true in its tri-state font flags, unlike SetFont, which writes 1.
        /// </summary>
        public void SetFontBold(Boolean bold)
        {
            ((SelectionClass)oSelection).Font.Bold = bold ? -1 : 0;
        }

        public void TypeText(String PlaceText, String TypedText)
        {
            InsAfter(PlaceText, TypedText);
        }

        /// <summary>
        /// Relies on a previous search having set Find.Found; returns null otherwise. NumbValue is
        /// cut so the move never passes the last character, e.g. Posit 90, end 100, NumbValue 20
        /// gives 10.
        /// </summary>
        public String GetTextAfter(String findtext, Int32 NumbValue)
        {
            if (((SelectionClass)oSelection).Find.Found == false) return null;
            InsAfter(" ");
            int Posit = (((SelectionClass)oSelection).Start + ((SelectionClass)oSelection).End) / 2;

            // Content.End includes the final paragraph mark, hence the minus one.
            int Ending = (Int32)(((DocumentClass)oDocument).Content.End - 1);
            if (Posit + NumbValue > Ending) NumbValue = Ending - Posit;
            Object count = (Int32)NumbValue;

            Object objMiss = System.Reflection.Missing.Value;
            ((SelectionClass)oSelection).MoveRight(
                ref objMiss, //ref Object Unit
                ref count, //ref Object Count
                ref objMiss);
            InsAfter(" ");

            return ((SelectionClass)oSelection).Text;
        }

        /// <summary>
        /// Alignment is cast directly to WdParagraphAlignment, so it must be a valid value of that
        /// enumeration.
        /// </summary>
        public void SetAlignment(String findtext, Int32 Alignment)
        {
            //Objects needed for the find operation
            Microsoft.Office.Interop.Word.Range oFactRange;
            Object objMiss = System.Reflection.Missing.Value;
            Object objTrue = true;
            Object objFalse = false;
            Object objFindText = findtext;
            Object objForwDir = true;

            Object objWholeWord = "0";
            //find the string in the document starting from the current selection to the end of the document
            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;
            oFactRange.Find.ClearFormatting();
            oFactRange.Find.Text = findtext;

            //Find the string resetting the Replacement Text
            oFactRange.Find.Execute(
                ref objMiss, //ref Object FindText
                ref objMiss, //ref Object MatchCase
                ref objWholeWord, //ref Object MatchWholeWord
                ref objMiss, //ref Object MatchWildcards
                ref objMiss, //ref Object MatchSoundsLike
                ref objMiss, //ref Object MatchAllWordForms
                ref objForwDir, //ref Object Forward
                ref objMiss, //ref Object Wrap
                ref objMiss, //ref Object Format
                ref objMiss, //ref Object ReplaceWith
                ref objFalse, //ref Object Replace
                ref objMiss, //ref Object MatchKashida
                ref objMiss); //ref Object MatchDiacritics

            oSelection = ((Microsoft.Office.Interop.Word.Application)oWord).Selection;

            ((SelectionClass)oSelection).ParagraphFormat.Alignment = (WdParagraphAlignment)Alignment;
        }

        /// <summary>
        /// Clears the found placeholder text and adds a Rows by Columns table at the selection;
        /// without a match the table goes at the current selection.
        /// </summary>
        public void CreateTable(String findtext, Int32 Rows, Int32 Columns)
        {
            //Objects needed for the find operation
            Microsoft.Office.Interop.Word.Range oFactRange;
            Object objMiss = System.Reflection.Missing.Value;
            Object objTrue = true;
            Object objFindText = findtext;
            Object objForwDir = true;
            string replacetext = "";
            Object objWholeWord = "0";

            //find the string in the document starting from the current selection to the end of the document
            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;
            oFactRange.Find.ClearFormatting();
            oFactRange.Find.Text = findtext;

            //add table in the position of found string
            oFactRange.Find.Execute(
                ref objMiss, //ref Object FindText
                ref objMiss, //ref Object MatchCase
                ref objMiss, //ref Object MatchWholeWord
                ref objMiss, //ref Object MatchWildcards
                ref objMiss, //ref Object MatchSoundsLike
                ref objMiss, //ref Object MatchAllWordForms
                ref objForwDir, //ref Object Forward
                ref objMiss, //ref Object Wrap
                ref objMiss, //ref Object Format
                ref objMiss, //ref Object ReplaceWith
                ref objMiss, //ref Object Replace
                ref objMiss, //ref Object MatchKashida
                ref objMiss); //ref Object MatchDiacritics

            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;
            if (((SelectionClass)oSelection).Find.Found)
            {
                oFactRange.SetRange((Int32)((SelectionClass)oSelection).Start, (Int32)((SelectionClass)oSelection).End);
                oFactRange.Collapse();
                oFactRange.SetRange((Int32)((SelectionClass)oSelection).Start, (Int32)((SelectionClass)oSelection).End);
                oFactRange.Text = replacetext;
            }

            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;
            // The new table becomes the current table for later row operations.
            oTable = ((MSWord.Document)oDocument).Tables.Add(oFactRange, Rows, Columns, ref objMiss, ref objMiss);
        }

        public void AddNewRowToTable(Int32 tableId, Int32 rowCount)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                System.Reflection.MethodInfo mi = oTable.GetType().GetMethod("178863wc53ACaeFaw3A3", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public);
                mi.Invoke(((Microsoft.Office.Interop.Word.Tables)oTables).Item(tableId), new Object[] { rowCount });
            }
        }

        public void DeleteTable(Int32 tableId)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                Microsoft.Office.Interop.Word.Table _tbl = ((Microsoft.Office.Interop.Word.Tables)oTables).Item(tableId);
                System.Reflection.MethodInfo mi = _tbl.GetType().GetMethod("50b85bJEPnqXmFctFkE7", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public);
                object _thisObject = null;
                mi.Invoke(_thisObject, new Object[] { _tbl });
            }
        }

        /// <summary>
        /// Flattens the DataTable to strings, turning DBNull into an empty string, before filling
        /// the table.
        /// </summary>
        public void InsertTable(String findtext, System.Data.DataTable data)
        {
            string[,] d = new string[data.Rows.Count, data.Columns.Count];
            for (int i = 0; i < data.Rows.Count; i++)
                for (int j = 0; j < data.Columns.Count; j++)
                    d[i, j] = Convert.ToString(data.Rows[i][j]);
            InsertDatatoTable(findtext, d);
        }

        /// <summary>
        /// Вставляет данные в таблицу. Таблица с этим текстом должна быть создана заранее.
        /// </summary>
        /// <param name="findtext">Текст замены (метка)</param>
        /// <param name="data">Вставляемые данные</param>
        public void InsertDatatoTable(String findtext, Object[,] data)
        {
            //Задание начальных параметров запроса
            Microsoft.Office.Interop.Word.Range oFactRange;
            Object objMiss = System.Reflection.Missing.Value;
            Object objTrue = true;
            Object objForwDir = true;
            // Cell-end marker character; cells whose text contains it are skipped when filling.
            const string replaceWith = "\a";
            Object replaceLevel = WdReplace.wdReplaceOne;
            Object objWholeWord = "0";

            int dim1 = data.GetLength(0);
            int dim2 = data.GetLength(1);

            //Add data to the word table
            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;
            oFactRange.Find.ClearFormatting();
            oFactRange.Find.Text = findtext;
            oFactRange.Find.Execute(
                ref objMiss, //ref Object FindText
                ref objMiss, //ref Object MatchCase
                ref objWholeWord, //ref Object MatchWholeWord
                ref objMiss, //ref Object MatchWildcards
                ref objMiss, //ref Object MatchSoundsLike
                ref objMiss, //ref Object MatchAllWordForms
                ref objForwDir, //ref Object Forward
                ref objMiss, //ref Object Wrap
                ref objMiss, //ref Object Format
                ref objMiss, //ref Object ReplaceWith
                ref objMiss, //ref Object Replace
                ref objMiss, //ref Object MatchKashida
                ref objMiss); //ref Object MatchDiacritics

            //Получаем указатель на выделенный объект в выбранном документе
            oWord = Marshal.GetActiveObject("Word.Application");
            oDocument = ((MSWord.Application)oWord).ActiveDocument;
            oSelection = ((MSWord.Application)oWord).Selection;
            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;
            if (((SelectionClass)oSelection).Find.Found)
            {
                oFactRange.Text = replaceWith;
                ((SelectionClass)oSelection).Find.Execute(
                    ref objMiss, //ref Object FindText
                    ref objMiss, //ref Object MatchCase
                    ref objWholeWord, //ref Object MatchWholeWord
                    ref objMiss, //ref Object MatchWildcards
                    ref objMiss, //ref Object MatchSoundsLike
                    ref objMiss, //ref Object MatchAllWordForms
                    ref objMiss, //ref Object Forward
                    ref objMiss, //ref Object Wrap
                    ref objMiss, //ref Object Format
                    ref objMiss, //ref Object ReplaceWith
                    ref replaceLevel, //ref Object Replace
                    ref objMiss, //ref Object MatchKashida
                    ref objMiss); //ref Object MatchDiacritics           
            }

            oTables = ((MSWord.Application)oWord).ActiveDocument.Tables;

            int tabInd = 0;
            if (oFactRange.Tables.Count > 0)
            {
                int tabStart = oFactRange.Tables.Item(1).Range.Start;
                for (int t = 1; t <= ((Microsoft.Office.Interop.Word.Tables)oTables).Count; t++)
                {
                    if (((Microsoft.Office.Interop.Word.Tables)oTables).Item(t).Range.Start == tabStart)
                    {
                        tabInd = t - 1;
                        break;
                    }
                }
            }

            oTable = ((Microsoft.Office.Interop.Word.Tables)oTables).Item(tabInd + 1);

            // Only a string array works here; the cast throws for other element types even though
            // the parameter is Object[,].
            InsertDatatoCells(tabInd, (string[,])data, 2);

            oFactRange.Borders.Enable = 0; //отключение границ

            // Parsed as hex, so F1F1F1 becomes 15856113 before being cast to WdColor.
            long color = long.Parse("F1F1F1", System.Globalization.NumberStyles.HexNumber);
            oFactRange.Shading.BackgroundPatternColor = (WdColor)color;
        }

        /// <summary>
        /// Вставка данных в таблицу начиная с определенного индекса строки
        /// </summary>
        /// <param name="tabInd">Индекс таблицы</param>
        /// <param name="data">Вставляемые данные</param>
        /// <param name="startRow">Начальный индекс строки вставки</param>
        public void InsertDatatoCells(Int32 tabInd, String[,] data, int startRow)
        {
            //Задание начальных параметров запроса
            Microsoft.Office.Interop.Word.Range oFactRange;
            Microsoft.Office.Interop.Word.Table tbl = ((Microsoft.Office.Interop.Word.Tables)oTables).Item(tabInd + 1);

            //Получаем указатель на выделенный объект в выбранном документе
            oWord = Marshal.GetActiveObject("Word.Application");
            oSelection = ((MSWord.Application)oWord).Selection;

            const char col = '\a';

            for (int i = startRow; i < data.GetLength(0) + startRow; i++)
            {
                for (int j = 0; j < data.GetLength(1); j++)
                {

                    // Values containing the cell marker are left untouched so the cell structure
                    // is not broken.
                    if (!data[i - startRow, j].Contains(char.ToString(col)))
                    {
                        Microsoft.Office.Interop.Word.Range fnt = tbl.Cell(i + 1, j + 1).Range;
                        fnt.Text = data[i - startRow, j];
                        long color = long.Parse("FFFFFF", System.Globalization.NumberStyles.HexNumber);
                        fnt.Shading.BackgroundPatternColor = (WdColor)color;
                    }
                }
            }
        }

        /// <summary>
        /// Закрашивает ячейку тройным int (в формате #FFFFFF, но в int)
        /// </summary>
        /// <param name="tabInd"></param>
        /// <param name="rowNum"></param>
        /// <param name="colNum"></param>
        /// <param name="color"></param>
        public void SetBackColorCell(Int32 tabInd, Int32 rowNum, Int32 colNum, Int32 color)
        {
            Microsoft.Office.Interop.Word.Table tbl = ((Microsoft.Office.Interop.Word.Tables)oTables).Item(tabInd + 1);
            // The constant does not fit in 32 bits, so this comparison is never true and the else
            // branch always runs.
            if ((uint)color == 0x800000000)
            {
                tbl.Cell(rowNum + 1, colNum + 1).Shading.BackgroundPatternColor = 0;
            }
            else
            {
                tbl.Cell(rowNum + 1, colNum + 1).Shading.BackgroundPatternColor = (Microsoft.Office.Interop.Word.WdColor)color;
            }
        }

        /// <summary>
        /// All table helpers below take zero-based indexes and add one for Word's 1-based
        /// collections; they rely on oTables set by InsertDatatoTable.
        /// </summary>
        public int GetTablesCount()
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                return ((Microsoft.Office.Interop.Word.Tables)oTables).Count;
            }

            return 0;
        }

        public int GetTableRowCount(int TableIndex)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                return ((Microsoft.Office.Interop.Word.Rows)((Microsoft.Office.Interop.Word.Table)((Microsoft.Office.Interop.Word.Tables)oTables).Item(TableIndex + 1)).Rows).Count;
            }

            return 0;
        }

        public int GetRowCellCount(int TableIndex, int RowIndex)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                return ((Microsoft.Office.Interop.Word.Cells)((Microsoft.Office.Interop.Word.Rows)((Microsoft.Office.Interop.Word.Table)((Microsoft.Office.Interop.Word.Tables)oTables).Item(TableIndex + 1)).Rows).Item(RowIndex + 1).Cells).Count;
            }

            return 0;
        }




        public void TableCellWidth(int TableIndex, int RowIndex, int CellIndex, int width)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                ((Microsoft.Office.Interop.Word.Cell)((Microsoft.Office.Interop.Word.Cells)((Microsoft.Office.Interop.Word.Rows)((Microsoft.Office.Interop.Word.Table)((Microsoft.Office.Interop.Word.Tables)oTables).Item(TableIndex + 1)).Rows).Item(RowIndex + 1).Cells).Item(CellIndex + 1)).Width = width;
            }
        }

        public void TableCellHeight(int TableIndex, int RowIndex, int CellIndex, int height)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                ((Microsoft.Office.Interop.Word.Cell)((Microsoft.Office.Interop.Word.Cells)((Microsoft.Office.Interop.Word.Rows)((Microsoft.Office.Interop.Word.Table)((Microsoft.Office.Interop.Word.Tables)oTables).Item(TableIndex + 1)).Rows).Item(RowIndex + 1).Cells).Item(CellIndex + 1)).Height = height;
            }
        }

        public void TableWidth(int TableIndex, int width)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                ((Microsoft.Office.Interop.Word.Table)((Microsoft.Office.Interop.Word.Tables)oTables).Item(TableIndex + 1)).PreferredWidth = width;
            }
        }

        public void TableHeight(int TableIndex, int height)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                ((Microsoft.Office.Interop.Word.Table)((Microsoft.Office.Interop.Word.Tables)oTables).Item(TableIndex + 1)).Rows.Height = height;
            }
        }

        /// <summary>
        /// Merges the cell at FirstCellRow, FirstCellInd with the one at SecondCellRow,
        /// SecondCellInd; both are zero-based.
        /// </summary>
        public void MergeCells(int TableIndex, int FirstCellRow, int SecondCellRow, int FirstCellInd, int SecondCellInd)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                ((Microsoft.Office.Interop.Word.Cells)((Microsoft.Office.Interop.Word.Rows)((Microsoft.Office.Interop.Word.Table)((Microsoft.Office.Interop.Word.Tables)oTables).Item(TableIndex + 1)).Rows).Item(FirstCellRow + 1).Cells).Item(FirstCellInd + 1).Merge(((Microsoft.Office.Interop.Word.Cells)((Microsoft.Office.Interop.Word.Rows)((Microsoft.Office.Interop.Word.Table)((Microsoft.Office.Interop.Word.Tables)oTables).Item(TableIndex + 1)).Rows).Item(SecondCellRow + 1).Cells).Item(SecondCellInd + 1));
            }
        }

        public void InsertTextInCell(int TableIndex, int CellRow, int CellIndex, string InsertText)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                ((Microsoft.Office.Interop.Word.Range)((Microsoft.Office.Interop.Word.Cell)((Microsoft.Office.Interop.Word.Cells)((Microsoft.Office.Interop.Word.Rows)((Microsoft.Office.Interop.Word.Table)((Microsoft.Office.Interop.Word.Tables)oTables).Item(TableIndex + 1)).Rows).Item(CellRow + 1).Cells).Item(CellIndex + 1)).Range).InsertAfter(InsertText);
            }
        }

        public void SetCellAlignmentVertical(int TableIndex, int CellRow, int CellIndex, int Alignment)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                ((Microsoft.Office.Interop.Word.Cell)((Microsoft.Office.Interop.Word.Cells)((Microsoft.Office.Interop.Word.Rows)((Microsoft.Office.Interop.Word.Table)((Microsoft.Office.Interop.Word.Tables)oTables).Item(TableIndex + 1)).Rows).Item(CellRow + 1).Cells).Item(CellIndex + 1)).VerticalAlignment = (WdCellVerticalAlignment)Alignment;
            }
        }

        public void SetCellAlignmentHorizontal(int TableIndex, int CellRow, int CellIndex, int Alignment)
        {
            if (((ApplicationClass)oWord).Documents.Count > 0)
            {
                ((Microsoft.Office.Interop.Word.Cell)((Microsoft.Office.Interop.Word.Cells)((Microsoft.Office.Interop.Word.Rows)((Microsoft.Office.Interop.Word.Table)((Microsoft.Office.Interop.Word.Tables)oTables).Item(TableIndex + 1)).Rows).Item(CellRow + 1).Cells).Item(CellIndex + 1)).Range.ParagraphFormat.Alignment = (WdParagraphAlignment)Alignment;
            }
        }

        /// <summary>
        /// Places the picture at the found placeholder, embedded rather than linked; nothing is
        /// inserted when the text is not found.
        /// </summary>
        public void InsertPicture(String findtext, String FileName)
        {
            //Objects needed for the find operation
            Microsoft.Office.Interop.Word.Range oFactRange;
            Object objMiss = System.Reflection.Missing.Value;
            Object objTrue = true;
            Object objFindText = findtext;
            Object objForwDir = true;
            Object objWholeWord = "0";

            //find the string in the document starting from the current selection to the end of the document
            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;
            oFactRange.Find.ClearFormatting();
            oFactRange.Find.Text = findtext;

            //Find the string resetting the Replacement Text
            oFactRange.Find.Execute(
                ref objMiss, //ref Object FindText
                ref objMiss, //ref Object MatchCase
                ref objWholeWord, //ref Object MatchWholeWord
                ref objMiss, //ref Object MatchWildcards
                ref objMiss, //ref Object MatchSoundsLike
                ref objMiss, //ref Object MatchAllWordForms
                ref objForwDir, //ref Object Forward
                ref objMiss, //ref Object Wrap
                ref objMiss, //ref Object Format
                ref objMiss, //ref Object ReplaceWith
                ref objTrue, //ref Object Replace
                ref objMiss, //ref Object MatchKashida
                ref objMiss); //ref Object MatchDiacritics

            object a_LinkToFile = false;
            object a_SaveWithDocument = true;
            object a_Range = oFactRange;

            if (oFactRange.Find.Found)
            {
                ((Microsoft.Office.Interop.Word.Document)oDocument).InlineShapes.AddPicture(
                    FileName,
                    ref a_LinkToFile,
                    ref a_SaveWithDocument,
                    ref a_Range);
            }
        }

        public Int32 GetPicturesCount()
        {
            return ((Microsoft.Office.Interop.Word.Document)oDocument).InlineShapes.Count;
        }

        /// <summary>
        /// PicIndex is zero-based; height is set before width, so with a locked aspect ratio the
        /// width set last wins.
        /// </summary>
        public void SetPictureSize(Int32 PicIndex, Int32 width, Int32 height)
        {
            Microsoft.Office.Interop.Word.InlineShapes ilsh = ((Microsoft.Office.Interop.Word.Document)oDocument).InlineShapes;
            Microsoft.Office.Interop.Word.InlineShape ils = ((Microsoft.Office.Interop.Word.InlineShapes)ilsh).Item(PicIndex + 1);
            ils.Height = height;
            ils.Width = width;
        }

        /// <summary>
        /// Album 0 means portrait; any other value means landscape.
        /// </summary>
        public void SetPageOrient(Int32 Album)
        {
            Microsoft.Office.Interop.Word.Range oFactRange;
            Object objMiss = System.Reflection.Missing.Value;
            Object objTrue = true;
            Object objFindText = "%#ORIENTpage#%";
            Object objForwDir = true;
            Object objReplace = WdReplace.wdReplaceOne;
            Object objWholeWord = "0";
            Object objEmpty = "";
            Object rep;
            if (Album == 0)
            {
                rep = (MSWord.WdOrientation)WdOrientation.wdOrientPortrait;
            }
            else
            {
                rep = (MSWord.WdOrientation)WdOrientation.wdOrientLandscape;
            }
            ((MSWord.Document)oDocument).PageSetup.Orientation = (MSWord.WdOrientation)rep;

            //find the string in the document starting from the current selection to the end of the document
            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;
            oFactRange.Find.ClearFormatting();
            oFactRange.Find.Text = "%#ORIENTpage#%";

            //Find the string resetting the Replacement Text
            oFactRange.Find.Execute(
                ref objMiss, //ref Object FindText
                ref objMiss, //ref Object MatchCase
                ref objWholeWord, //ref Object MatchWholeWord
                ref objMiss, //ref Object MatchWildcards
                ref objMiss, //ref Object MatchSoundsLike
                ref objMiss, //ref Object MatchAllWordForms
                ref objForwDir, //ref Object Forward
                ref objMiss, //ref Object Wrap
                ref objMiss, //ref Object Format
                ref objEmpty, //ref Object ReplaceWith
                ref objTrue, //ref Object Replace
                ref objMiss, //ref Object MatchKashida
                ref objMiss); //ref Object MatchDiacritics

            oFactRange = ((Microsoft.Office.Interop.Word._Selection)oSelection).Range;
            if (((SelectionClass)oSelection).Find.Found)
            {
                oFactRange.SetRange((Int32)((SelectionClass)oSelection).Start, (Int32)((SelectionClass)oSelection).End);
                oFactRange.Collapse();
                oFactRange.SetRange((Int32)((SelectionClass)oSelection).Start, (Int32)((SelectionClass)oSelection).End);
                oFactRange.SetRange(0, 0);
            }
        }

    }
}
