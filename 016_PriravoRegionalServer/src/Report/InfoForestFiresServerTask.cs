/*
 * Builds an Excel report of the forest fires still active at the end of a report day and stores
 * the workbook's bytes on the report. GenerateReport reads ReportDate and takes the fires from the
 * "Fires" value or from LoadFires. For each fire it picks the latest dynamics record before the
 * day ends and drops fires that have none or whose latest code is 7. It maps the rest to
 * DataInfoForestFiresReport rows, then sorts and numbers them. The workbook is first written to a
 * temp directory, then read back into Report.
 */
namespace Priravo.Regional.Server.Report {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Reporting;
    using Torsalin.Server.Services.Reporting;

    internal class InfoForestFiresServerTask : MessageDrivenBaseReport {
        /// <summary>
        /// Действующие лесные пожары на конец суток ReportDate в Excel: пожар обнаружен не позже этих суток и его
        /// последняя запись динамики до конца суток не "ликвидирован" (код 7); строки по авиаотделению, лесничеству и
        /// номеру пожара. Пожары берутся из параметра "Fires", иначе из базы.
        /// </summary>
        public override void GenerateReport() {
            // Date strips the time, so a value at 14:30 becomes the report day's midnight and
            // dayEnd becomes the following midnight; every cutoff below is strictly before dayEnd.
            DateTime reportDate = GetValueCheck<DateTime>("ReportDate").Date;
            DateTime dayEnd = reportDate.AddDays(1);

            // Supplied fires pass through the same tSoob and dynamics filters below, so callers
            // need not prefilter them; a fire with no dynamics before dayEnd drops out because
            // Last is null.
            IEnumerable<Fires> fires = Values.ContainsKey("Fires")
                ? GetValueCheckType<IEnumerable<Fires>>("Fires")
                : LoadFires(dayEnd);

            // State is judged by the latest record before dayEnd only, so a fire closed the next
            // day still counts as active here. FireNumberStr gives "12/3" for nNumberLes 12 and
            // nNumber 3, or just "12" when nNumber is null. Blank forestry names and quarter are
            // skipped in the join, Pstate falls back to the numeric code, and null or missing
            // people and technic counts sum to "0".
            var rows = fires
                .Where(f => f.tSoob < dayEnd)
                .Select(f => new { Fire = f, Last = f.Dinamika.Where(d => d.tDateTime < dayEnd).OrderByDescending(d => d.tDateTime).FirstOrDefault() })
                .Where(x => x.Last != null && x.Last.kod != 7m)
                .Select(x => new DataInfoForestFiresReport {
                    Alo = x.Fire.ALO != null ? x.Fire.ALO.alo_name : "",
                    FireNumber = x.Fire.nNumber ?? 0,
                    FireNumberLes = x.Fire.nNumberLes,
                    FireNumberStr = x.Fire.nNumberLes.ToString("0") + (x.Fire.nNumber.HasValue ? "/" + x.Fire.nNumber.Value.ToString("0") : ""),
                    LeshozLesvoPrinad = String.Join(", ", new[] { x.Fire.Leshoz?.name_lesh, x.Fire.Lesvo?.name_lesh, x.Last.cKvartal }.Where(n => !String.IsNullOrEmpty(n))),
                    DinDate = x.Last.tDateTime.ToString("dd.MM.yyyy HH:mm"),
                    ForestArea = x.Last.nPles ?? 0,
                    ForestAreaStr = (x.Last.nPles ?? 0).ToString("0.##"),
                    NotForestArea = x.Last.nPneles ?? 0,
                    NotForestAreaStr = (x.Last.nPneles ?? 0).ToString("0.##"),
                    PeopleWorked = x.Last.PeopleWork.Sum(p => (int?)p.Working ?? 0).ToString(),
                    PeopleRequired = x.Last.PeopleWork.Sum(p => (int?)p.Required ?? 0).ToString(),
                    TechnicWorked = x.Last.TechnicWork.Sum(t => (int?)t.Amount ?? 0).ToString(),
                    TechnicRequired = x.Last.TechnicWork.Sum(t => (int?)t.Required ?? 0).ToString(),
                    Zona = x.Fire.zon_kod,
                    Pstate = x.Last.Pstate != null ? x.Last.Pstate.name : x.Last.kod.ToString("0"),
                })
                .OrderBy(r => r.Alo).ThenBy(r => r.LeshozLesvoPrinad).ThenBy(r => r.FireNumberLes)
                .ToList();
            // Numbering runs after sorting, so the 1-based "№ п/п" column follows the printed
            // order.
            for (int i = 0; i < rows.Count; i++)
                rows[i].OrderElement = i + 1;

            // CreateDirectory does nothing if the folder already exists, so the same path can be
            // reused across runs.
            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            string fileName = Path.Combine(directory, "Действующие лесные пожары " + reportDate.ToString("yyyyMMdd") + ".xlsx");

            using (IExcelWriter ew = ExcelManager.CreateNew(fileName, OverwriteMode.Suffix)) {
                // Layout: the title is in row 1, row 2 stays empty, captions are in row 3 and data
                // starts at row 4.
                ew.SetCellValue("A", 1, "Информация о действующих лесных пожарах на " + reportDate.ToString("dd.MM.yyyy"));
                string[] captions = { "№ п/п", "Авиаотделение", "Номер пожара", "Лесничество, квартал", "Данные на", "Лесная площадь, га",
                    "Нелесная площадь, га", "Состояние", "Людей работает", "Техники работает", "Людей требуется", "Техники требуется" };
                for (int i = 0; i < captions.Length; i++)
                    ew.SetCellValue(ew.ColumnIndexToName(i), 3, captions[i]);

                int row = 4;
                foreach (var item in rows) {
                    ew.SetCellValue("A", row, item.OrderElement);
                    ew.SetCellValue("B", row, item.Alo);
                    ew.SetCellValue("C", row, item.FireNumberStr);
                    ew.SetCellValue("D", row, item.LeshozLesvoPrinad);
                    ew.SetCellValue("E", row, item.DinDate);
                    ew.SetCellValue("F", row, item.ForestArea);
                    ew.SetCellValue("G", row, item.NotForestArea);
                    ew.SetCellValue("H", row, item.Pstate);
                    ew.SetCellValue("I", row, item.PeopleWorked);
                    ew.SetCellValue("J", row, item.TechnicWorked);
                    ew.SetCellValue("K", row, item.PeopleRequired);
                    ew.SetCellValue("L", row, item.TechnicRequired);
                    row++;
                }
                // The totals row sits directly under the last fire; with no fires it lands in row
                // 4 with zero sums. Only the two areas are totalled, using the decimal fields
                // rather than the formatted strings.
                ew.SetCellValue("A", row, "Всего:");
                ew.SetCellValue("F", row, rows.Sum(x => x.ForestArea));
                ew.SetCellValue("G", row, rows.Sum(x => x.NotForestArea));

                ew.Save();
                // The name is taken back from the writer because the saved file may not carry the
                // requested name.
                fileName = ew.FileName;
            }

            // The file is read only after the using block, once the writer has been disposed.
            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = Path.GetExtension(fileName);
            Report.Body = File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Пожары, обнаруженные до конца суток отчета, с динамикой, людьми и техникой
        /// </summary>
        private static List<Fires> LoadFires(DateTime dayEnd) {
            // The Include paths eagerly load dynamics with their people, technic and state, plus
            // ALO, Leshoz and Lesvo, because GenerateReport reads them after this context is
            // disposed. Fires without any dynamics are excluded here; the cutoff on dynamics dates
            // is applied later in GenerateReport.
            using (var context = new YasenOldEntities()) {
                return context.Fires
                    .Include("Dinamika.PeopleWork").Include("Dinamika.TechnicWork").Include("Dinamika.Pstate")
                    .Include("ALO").Include("Leshoz").Include("Lesvo")
                    .Where(f => f.tSoob < dayEnd && f.Dinamika.Any())
                    .ToList();
            }
        }

        /// <summary>
        /// One sheet row per fire. The decimal areas feed the cells and the totals, FireNumberLes
        /// drives sorting, and the string fields carry preformatted text.
        /// </summary>
        public class DataInfoForestFiresReport {
            public string Alo { get; set; }

            public string FireNumberStr { get; set; }

            public string LeshozLesvoPrinad { get; set; }

            public string DinDate { get; set; }

            public decimal ForestArea { get; set; }

            public string ForestAreaStr { get; set; }

            public decimal NotForestArea { get; set; }

            public string NotForestAreaStr { get; set; }

            public string PeopleWorked { get; set; }

            public string TechnicWorked { get; set; }

            public string PeopleRequired { get; set; }

            public string TechnicRequired { get; set; }

            public decimal Zona { get; set; }

            public decimal FireNumber { get; set; }

            public decimal FireNumberLes { get; set; }

            public string Pstate { get; set; }

            public int OrderElement { get; set; }
        }
    }
}
