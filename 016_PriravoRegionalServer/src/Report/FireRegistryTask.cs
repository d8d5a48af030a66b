/*
 * Builds an Excel fire registry for a date range and stores the file in Report. GenerateReport
 * reads DateBegin and DateEnd, and takes fires from the "Fires" value or, when that key is absent,
 * from the database with their dynamics, people and machinery. It keeps fires detected within the
 * range, sorts them by detection time and wraps each in ReportFireViewModel, whose counts come
 * from the latest dynamics record up to DateEnd. Captions go on row 3, fires from row 4 and a
 * total-area line last; the saved file's name, extension and bytes then fill Report.
 */
using Priravo.Common.Model.Adjustments;
using Torsalin.Enums;
using Torsalin.Server.Services.Reporting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;

namespace Priravo.Regional.Server.Report
{
    internal class FireRegistryTask : MessageDrivenBaseReport
    {
        public class ReportFireViewModel : Priravo.Common.ViewModel.FireViewModel
        {
            public Dictionary<string, int?> PeopleCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)]  private set; }
            public Dictionary<string, int?> TechnicCount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)]  private set; }

            /// <summary>
            /// Counts are taken from the fire's last dynamics record not later than date: people by
            /// type (after the total "Весь личный состав") and machinery by type.
            /// </summary>
            public ReportFireViewModel(Fires fire, DateTime date, CoordinatesFormatEnum coordinatesFormat, FireNumberOutput fireNumber)
                : base(fire, coordinatesFormat, fireNumber)
            {
                PeopleCount = new Dictionary<string, int?>();
                TechnicCount = new Dictionary<string, int?>();
                // This takes the latest record at or before date; with none, both dictionaries
                // stay empty and the registry shows 0 people and 0 machinery.
                var dinamika = fire.Dinamika.Where(x => x.tDateTime <= date).OrderByDescending(x => x.tDateTime).FirstOrDefault();
                if (dinamika == null)
                    return;
                // The total covers every PeopleWork entry, including those with no PeopleType, and
                // counts a null Working as 0.
                PeopleCount.Add("Весь личный состав", dinamika.PeopleWork.Sum(x => (int?)x.Working ?? 0));
                // Groups are keyed by type name, so types with the same name merge, and the
                // indexer lets a type named like the total key replace the total.
                foreach (var group in dinamika.PeopleWork.Where(x => x.PeopleType != null).GroupBy(x => x.PeopleType.Name))
                    PeopleCount[group.Key] = group.Sum(x => (int?)x.Working);
                foreach (var group in dinamika.TechnicWork.Where(x => x.TechnicType != null).GroupBy(x => x.TechnicType.Name))
                    TechnicCount[group.Key] = group.Sum(x => (int?)x.Amount);
            }
        }

        /// <summary>
        /// Реестр пожаров за период [DateBegin, DateEnd] (по дате обнаружения tSoob) в Excel: строка на пожар
        /// с номером, лесничеством, датой, площадью, состоянием, людьми и техникой. Пожары берутся из параметра
        /// "Fires" (отмеченные клиентом), иначе из базы.
        /// </summary>
        public override void GenerateReport()
        {
            DateTime dateBegin = GetValueCheck<DateTime>("DateBegin");
            DateTime dateEnd = GetValueCheck<DateTime>("DateEnd");

            // Fires passed in are still filtered by the date range below, just like those loaded
            // from the database.
            IEnumerable<Fires> fires = Values.ContainsKey("Fires")
                ? GetValueCheckType<IEnumerable<Fires>>("Fires")
                : LoadFires(dateBegin, dateEnd);

            var rows = fires
                .Where(f => f.tSoob >= dateBegin && f.tSoob <= dateEnd)
                .OrderBy(f => f.tSoob)
                .Select(f => new ReportFireViewModel(f, dateEnd, CoordinatesFormatEnum.DMS, FireNumberOutput.Lesvo))
                .ToList();

            // Directory.CreateDirectory does nothing when the folder already exists.
            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            string fileName = Path.Combine(directory, "Реестр пожаров " + dateBegin.ToString("yyyyMMdd") + "-" + dateEnd.ToString("yyyyMMdd") + ".xlsx");

            // OverwriteMode.Suffix can give the writer a different name than fileName, so the
            // actual name is read back before the file is loaded.
            using (IExcelWriter ew = ExcelManager.CreateNew(fileName, OverwriteMode.Suffix))
            {
                ew.SetCellValue("A", 1, "Реестр пожаров с " + dateBegin.ToString("dd.MM.yyyy") + " по " + dateEnd.ToString("dd.MM.yyyy"));
                string[] captions = { "№ п/п", "Номер пожара", "Лесничество", "Обнаружен", "Площадь, га", "Состояние", "Людей", "Техники" };
                for (int i = 0; i < captions.Length; i++)
                    ew.SetCellValue(ew.ColumnIndexToName(i), 3, captions[i]);

                int row = 4;
                foreach (var fire in rows)
                {
                    // The sequence number is row - 3, so the first data row, 4, is numbered 1.
                    ew.SetCellValue("A", row, row - 3);
                    ew.SetCellValue("B", row, fire.ToString() ?? String.Empty);
                    ew.SetCellValue("C", row, fire.Leshoz ?? String.Empty);
                    if (fire.tSoob.HasValue)
                        ew.SetCellValue("D", row, fire.tSoob.Value);
                    ew.SetCellValue("E", row, fire.SquareCommon);
                    ew.SetCellValue("F", row, fire.Sost ?? String.Empty);
                    ew.SetCellValue("G", row, fire.PeopleCount.ContainsKey("Весь личный состав") ? fire.PeopleCount["Весь личный состав"].GetValueOrDefault() : 0);
                    // The machinery cell sums all types and counts null amounts as 0.
                    ew.SetCellValue("H", row, fire.TechnicCount.Values.Sum(x => x.GetValueOrDefault()));
                    row++;
                }
                // The total line follows the last fire; with no fires it lands on row 4.
                ew.SetCellValue("A", row, "Всего:");
                ew.SetCellValue("E", row, rows.Sum(x => x.SquareCommon));

                ew.Save();
                fileName = ew.FileName;
            }

            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = Path.GetExtension(fileName);
            // The bytes are read after the using block has disposed the writer.
            Report.Body = File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Пожары периода из базы с динамикой, людьми и техникой
        /// </summary>
        private static List<Fires> LoadFires(DateTime dateBegin, DateTime dateEnd)
        {
            using (var context = new YasenOldEntities())
            {
                // The Include paths load dynamics, people and machinery before the context is
                // disposed, because the view model reads them afterward.
                return context.Fires
                    .Include("Dinamika.PeopleWork.PeopleType")
                    .Include("Dinamika.TechnicWork.TechnicType")
                    .Where(f => f.tSoob >= dateBegin && f.tSoob <= dateEnd)
                    .ToList();
            }
        }
    }
}
