/*
 * Builds an Excel accruals sheet for a range of flight dates and hands it back as the report body.
 * GenerateReport reads the range and the optional signer values, then takes crew members either
 * from the "NaletLich" value or from the database through LoadNaletLich. It passes them to
 * NaletLsItogData, which flattens each member's flight works into DataNaletSheetReport rows sorted
 * by name and flight date. GenerateReport then writes those rows grouped by name, adds a
 * total-minutes row after each group and an optional signature line, saves the workbook to the
 * report folder, and loads the saved file's bytes into Report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Ведомость начислений
    /// </summary>
    internal class NaletSheetTask : MessageDrivenBaseReport
    {
        private static bool paymentGroupIsNotFilled;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NaletSheetTask()
        {
        }

        /// <summary>
        /// Ведомость начислений за период [DateBegin, DateEnd] по дате полета в Excel: строка на работу налета
        /// каждого члена экипажа (лицевого счета) с видом работы, принадлежностью, авиаотделением, маркой ВС и
        /// временем (мин.), итог по каждому лицевому счету. Экипажи налетов берутся из параметра "NaletLich",
        /// иначе из базы; "FioMaster" и "PostMaster" (необязательные) подписывают ведомость.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GenerateReport()
        {
            // Both bounds are inclusive, both here and in the filters below, and they also appear
            // in the sheet title and the file name.
            DateTime dateBegin = GetValueCheck<DateTime>("DateBegin");
            DateTime dateEnd = GetValueCheck<DateTime>("DateEnd");
            // With "as string", a FioMaster or PostMaster value that is not a string becomes null.
            // When PathManager is null, the output goes to the system temp folder.
            var info = new ReportInfo
            {
                FioMaster = Values.ContainsKey("FioMaster") ? Values["FioMaster"] as string : null,
                PostMaster = Values.ContainsKey("PostMaster") ? Values["PostMaster"] as string : null,
                FolderOfReport = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath(),
            };

            // A supplied "NaletLich" value replaces the database query entirely. It is still cut
            // to the date range in NaletLsItogData, so a caller may pass a wider list.
            object lsList = Values.ContainsKey("NaletLich")
                ? GetValueCheckType<IEnumerable<NaletLich>>("NaletLich")
                : LoadNaletLich(dateBegin, dateEnd);

            var itogList = new List<DataNaletSheetReport>();
            // NaletLsItogData appends to itogList rather than replacing it, so the list must start
            // empty to avoid duplicate rows.
            NaletLsItogData(dateBegin, dateEnd, lsList, itogList);

            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(info.FolderOfReport);
            // For 1–31 March 2024 the dates give the name suffix "20240301-20240331.xlsx".
            string fileName = Path.Combine(info.FolderOfReport, "Ведомость начислений " + dateBegin.ToString("yyyyMMdd") + "-" + dateEnd.ToString("yyyyMMdd") + ".xlsx");

            // The using block disposes the writer before the file is read back at the end.
            using (IExcelWriter ew = ExcelManager.CreateNew(fileName, OverwriteMode.Suffix))
            {
                ew.SetCellValue("A", 1, "Ведомость начислений с " + dateBegin.ToString("dd.MM.yyyy") + " по " + dateEnd.ToString("dd.MM.yyyy"));
                string[] captions = { "ФИО", "Вид работы", "Принадлежность", "Авиаотделение", "Марка ВС", "Время, мин" };
                // Row 3 holds the column captions, and row 2 stays empty below the title.
                for (int i = 0; i < captions.Length; i++)
                    ew.SetCellValue(ew.ColumnIndexToName(i), 3, captions[i]);

                int row = 4;
                // Sorting by name beforehand keeps the groups in alphabetical order. Accounts that
                // share the same cName merge into one group with one total.
                foreach (var ls in itogList.GroupBy(x => x.FioLs))
                {
                    foreach (var item in ls)
                    {
                        ew.SetCellValue("A", row, item.FioLs ?? String.Empty);
                        ew.SetCellValue("B", row, item.Vrem ?? String.Empty);
                        ew.SetCellValue("C", row, item.PrinadName ?? String.Empty);
                        ew.SetCellValue("D", row, item.AloName ?? String.Empty);
                        ew.SetCellValue("E", row, item.Marka ?? String.Empty);
                        ew.SetCellValue("F", row, item.Ttime);
                        row++;
                    }
                    // A group with two works of 45 and 30 minutes gets the row "Итого <name>:"
                    // with 75 in column F.
                    ew.SetCellValue("A", row, "Итого " + ls.Key + ":");
                    ew.SetCellValue("F", row, ls.Sum(x => x.Ttime));
                    row++;
                }
                // Writing at row + 1 leaves one blank row after the last total. A null PostMaster
                // leaves a leading space before the name.
                if (!String.IsNullOrEmpty(info.FioMaster))
                    ew.SetCellValue("A", row + 1, (info.PostMaster ?? String.Empty) + " " + info.FioMaster);

                ew.Save();
                // The path is read back from the writer after Save, because it may differ from the
                // requested fileName. The file name, extension and bytes below all use this
                // returned path.
                fileName = ew.FileName;
            }

            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = Path.GetExtension(fileName);
            Report.Body = File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Члены экипажей налетов периода из базы с налетами, работами, ВС и авиаотделениями
        /// </summary>
        private static List<NaletLich> LoadNaletLich(DateTime dateBegin, DateTime dateEnd)
        {
            // The Include calls load every navigation NaletLsItogData reads, because the context
            // is disposed before those properties are accessed.
            using (var context = new YasenOldEntities())
            {
                return context.NaletLich
                    .Include("LS").Include("Nalet.ALO").Include("Nalet.VS.Marka")
                    .Include("Nalet.NaletWork.Vrem").Include("Nalet.NaletWork.Prinad")
                    .Where(x => x.Nalet.dPolet >= dateBegin && x.Nalet.dPolet <= dateEnd)
                    .ToList();
            }
        }

        /// <summary>
        /// Members with no LS or no Nalet are dropped. Each remaining member yields one row per
        /// entry in its flight's NaletWork, so a flight with no works contributes nothing. For
        /// example, a member on two flights with 2 and 1 works gives 3 rows, ordered by cName and
        /// then dPolet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void NaletLsItogData(DateTime beginDateRange, DateTime endDateRange, object lsList, List<DataNaletSheetReport> itogList)
        {
            // lsList: члены экипажей (NaletLich) с лицевым счетом и налетом; строка на каждую работу налета периода
            var rows = ((IEnumerable<NaletLich>)lsList)
                .Where(x => x.LS != null && x.Nalet != null && x.Nalet.dPolet >= beginDateRange && x.Nalet.dPolet <= endDateRange)
                .OrderBy(x => x.LS.cName).ThenBy(x => x.Nalet.dPolet)
                .SelectMany(x => x.Nalet.NaletWork.Select(w => new DataNaletSheetReport
                {
                    FioLs = x.LS.cName,
                    Act = x.LS.lAct,
                    PrinadName = w.Prinad != null ? w.Prinad.pri_name : null,
                    PrinadId = w.PrinadId ?? 0,
                    AloName = x.Nalet.ALO != null ? x.Nalet.ALO.alo_name : null,
                    Marka = x.Nalet.VS != null && x.Nalet.VS.Marka != null ? x.Nalet.VS.Marka.Marka1 : null,
                    Vrem = w.Vrem != null ? w.Vrem.vrem1 : null,
                    Ttime = w.nTime,
                }));
            // The rows are produced lazily, so the casting, filtering and sorting all happen here
            // when AddRange enumerates them.
            itogList.AddRange(rows);
        }

        /// <summary>
        /// Вспомогательный класс (DataNaletSheetReport)
        /// </summary>
        public class DataNaletSheetReport
        {
            public string FioLs
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // ФИО лицевого счета
            /// <summary>
            /// Copied from LS.lAct and not written to the sheet.
            /// </summary>
            public bool? Act
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Состояние записи
            /// <summary>
            /// Written to column C, under the "Принадлежность" caption.
            /// </summary>
            public string PrinadName
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Вид работы
            /// <summary>
            /// A work with a null PrinadId gets 0.
            /// </summary>
            public decimal PrinadId
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Код принадлежности
            /// <summary>
            /// Taken from the flight's ALO name and written to column D.
            /// </summary>
            public string AloName
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Инвентарный номер
            /// <summary>
            /// Taken from the aircraft's Marka and written to column E. It stays null when either
            /// VS or Marka is missing.
            /// </summary>
            public string Marka
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Типоразмер
            /// <summary>
            /// Taken from the work's Vrem and written to column B, under "Вид работы".
            /// </summary>
            public string Vrem
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Времяначала
            /// <summary>
            /// Copied from the work's nTime, written to column F in minutes, and summed per group
            /// for the total row.
            /// </summary>
            public decimal Ttime
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // время

            [MethodImpl(MethodImplOptions.NoInlining)]
            public DataNaletSheetReport()
            {
            }
        } // Вспомогательный класс (DataNaletSheetReport)

        /// <summary>
        /// Вспомогательный класс (ReportInfo)
        /// </summary>
        public class ReportInfo
        {
            public string LeftRunHead
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // левый колонтитул
            public string RightRunHead
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // право колонтитул
            /// <summary>
            /// The signature line is written only when this value is non-empty.
            /// </summary>
            public string FioMaster
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // мастер фио
            /// <summary>
            /// Placed before FioMaster in the signature line.
            /// </summary>
            public string PostMaster
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // мастер
            /// <summary>
            /// Created if it does not exist, and the workbook is saved inside it.
            /// </summary>
            public string FolderOfReport
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
                [MethodImpl(MethodImplOptions.NoInlining)]
                set;
            } // Полный путь к папке отчета

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ReportInfo()
            {
            }
        } // Вспомогательный класс (ReportInfo)
    }
}
