/*
 * Builds an Excel table for a date period with one row per active district, holding the count of
 * days in each fire-danger class and the count of fires in each class. GenerateReport takes
 * districts, meteo records and fires from supplied values or from the database and reduces them to
 * one Table61Data row per district. It writes the rows to a worksheet and then loads the saved
 * file into Report. Table61Data carries each district's numbers from that reduction to the
 * worksheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;

using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    class Table61Task : MessageDrivenBaseReport
    {
        public Table61Task()
        {
        }

        /// <summary>
        /// Таблица 6.1 за период [DateBegin, DateEnd] в Excel: строка на район (RNK) с числом дней каждого класса
        /// пожарной опасности (КПО по Нестерову; за день берется наибольший класс по метеостанциям района, прогнозы
        /// не учитываются) и числом пожаров, обнаруженных при каждом классе (nKPOob), из них обнаруженных авиацией
        /// (способ обнаружения 3). Районы (с метеостанциями), метеоданные и пожары берутся из параметров "Rnk", "Meteo"
        /// и "Fires", иначе из базы.
        /// </summary>
        public override void GenerateReport()
        {
            DateTime dateBegin = GetValueCheck<DateTime>("DateBegin").Date;
            DateTime dateEnd = GetValueCheck<DateTime>("DateEnd").Date;
            // Exclusive upper bound one day past dateEnd, so records with a time of day on the
            // last day still pass every "< periodEnd" check.
            DateTime periodEnd = dateEnd.AddDays(1);

            List<RNK> rnks;
            List<Meteo> meteo;
            List<Fires> allFires;
            // The key "Rnk" alone selects supplied data, so a caller that passes it must also pass
            // "Meteo" and "Fires".
            if (Values.ContainsKey("Rnk"))
            {
                rnks = GetValueCheckType<IEnumerable<RNK>>("Rnk").ToList();
                meteo = GetValueCheckType<IEnumerable<Meteo>>("Meteo").ToList();
                allFires = GetValueCheckType<IEnumerable<Fires>>("Fires").ToList();
            }
            else
            {
                using (var context = new YasenOldEntities())
                {
                    // Include fills the station links while the context is open, because the loop
                    // below reads rnk.MeteostationDistrict after the context is disposed.
                    rnks = context.RNK.Include("MeteostationDistrict").Where(r => r.act != 0).ToList();
                    meteo = context.Meteo.Where(m => m.Date >= dateBegin && m.Date < periodEnd && m.IsForecast != true && m.KPONesterov != null).ToList();
                    allFires = context.Fires.Where(f => f.tSoob >= dateBegin && f.tSoob < periodEnd).ToList();
                }
            }

            var rows = new List<Table61Data>();
            foreach (var rnk in rnks.OrderBy(r => r.TerCode).ThenBy(r => r.rn_name))
            {
                var stations = new HashSet<Guid>(rnk.MeteostationDistrict.Select(x => x.MeteostationId));
                // The period, forecast and class filters are repeated because supplied lists
                // arrive unfiltered. Records are grouped by calendar day and each day keeps its
                // highest class. For example, stations reporting 2 and 4 on one day count that day
                // once, as class 4. Days with no record are not counted.
                var dayClasses = meteo
                    .Where(m => stations.Contains(m.MeteostationId) && m.Date >= dateBegin && m.Date < periodEnd && m.IsForecast != true && m.KPONesterov.HasValue)
                    .GroupBy(m => m.Date.Date)
                    .Select(g => (int)g.Max(m => m.KPONesterov.Value))
                    .ToList();
                var fires = allFires.Where(f => f.RnkId == rnk.RnkId && f.tSoob >= dateBegin && f.tSoob < periodEnd).ToList();
                // Fires whose nKPOob is outside 1–5 appear in FiresCountKpoAll but in no class
                // column.
                Func<int, int> firesOfClass = kpo => fires.Count(f => f.nKPOob == kpo);

                // The buckets cover every integer: class 1 takes values of 1 and below, and class
                // 5 takes values of 5 and above. Each counted day therefore lands in exactly one
                // day column.
                var row = new Table61Data
                {
                    TerCode = rnk.TerCode,
                    Rnk = rnk.rn_name,
                    Kpo1CountDay = dayClasses.Count(c => c <= 1),
                    Kpo2CountDay = dayClasses.Count(c => c == 2),
                    Kpo3CountDay = dayClasses.Count(c => c == 3),
                    Kpo4CountDay = dayClasses.Count(c => c == 4),
                    Kpo5CountDay = dayClasses.Count(c => c >= 5),
                    FiresCountKpo1 = firesOfClass(1),
                    FiresCountKpo2 = firesOfClass(2),
                    FiresCountKpo3 = firesOfClass(3),
                    FiresCountKpo4 = firesOfClass(4),
                    FiresCountKpo5 = firesOfClass(5),
                    FiresCountKpoAll = fires.Count,
                    FoundByAircraft = fires.Count(f => f.spo_kod == 3),
                    BeginScale = dateBegin,
                    EndScale = dateEnd,
                    PeriodScale = dateBegin.ToString("dd.MM.yyyy") + " - " + dateEnd.ToString("dd.MM.yyyy"),
                };
                // The sum equals the number of days that have data, which can be less than the
                // number of days in the period.
                row.KpoAllCountDay = row.Kpo1CountDay + row.Kpo2CountDay + row.Kpo3CountDay + row.Kpo4CountDay + row.Kpo5CountDay;
                rows.Add(row);
            }

            // Without a PathManager the report goes to the system temp folder. CreateDirectory
            // does nothing if the folder already exists.
            string directory = PathManager != null ? PathManager.ReportTempPath : Path.GetTempPath();
            Directory.CreateDirectory(directory);
            string fileName = Path.Combine(directory, "Таблица 6.1 " + dateBegin.ToString("yyyyMMdd") + "-" + dateEnd.ToString("yyyyMMdd") + ".xlsx");

            using (IExcelWriter ew = ExcelManager.CreateNew(fileName, OverwriteMode.Suffix))
            {
                // The fallback builds the same period text when there are no districts and so no
                // rows.
                ew.SetCellValue("A", 1, "Таблица 6.1 за период " + (rows.Count > 0 ? rows[0].PeriodScale : dateBegin.ToString("dd.MM.yyyy") + " - " + dateEnd.ToString("dd.MM.yyyy")));
                string[] captions = { "Код", "Район", "Дней КПО 1", "Дней КПО 2", "Дней КПО 3", "Дней КПО 4", "Дней КПО 5", "Дней всего",
                    "Пожаров КПО 1", "Пожаров КПО 2", "Пожаров КПО 3", "Пожаров КПО 4", "Пожаров КПО 5", "Пожаров всего", "Обнаружено авиацией" };
                // Captions go in row 3 and data starts in row 4. Their order must match the values
                // array below column for column.
                for (int i = 0; i < captions.Length; i++)
                    ew.SetCellValue(ew.ColumnIndexToName(i), 3, captions[i]);

                int row = 4;
                foreach (var item in rows)
                {
                    object[] values = { item.TerCode ?? String.Empty, item.Rnk ?? String.Empty, item.Kpo1CountDay, item.Kpo2CountDay, item.Kpo3CountDay,
                        item.Kpo4CountDay, item.Kpo5CountDay, item.KpoAllCountDay, item.FiresCountKpo1, item.FiresCountKpo2, item.FiresCountKpo3,
                        item.FiresCountKpo4, item.FiresCountKpo5, item.FiresCountKpoAll, item.FoundByAircraft };
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Every value that is not a string is a boxed int, so the cast in the else
                        // branch holds.
                        if (values[i] is string)
                            ew.SetCellValue(ew.ColumnIndexToName(i), row, (string)values[i]);
                        else
                            ew.SetCellValue(ew.ColumnIndexToName(i), row, (int)values[i]);
                    }
                    row++;
                }

                ew.Save();
                // The writer's final name is read back because Suffix mode can change it when the
                // file already exists.
                fileName = ew.FileName;
            }

            // The file is read only after the writer is disposed, so the bytes are the saved
            // workbook.
            Report.FileName = Path.GetFileNameWithoutExtension(fileName);
            Report.FileExtension = Path.GetExtension(fileName);
            Report.Body = File.ReadAllBytes(fileName);
        }

        public class Table61Data
        {
            public string TerCode { get; set; }
            public string Rnk { get; set; }
            public int Kpo1CountDay { get; set; }
            public int Kpo2CountDay { get; set; }
            public int Kpo3CountDay { get; set; }
            public int Kpo4CountDay { get; set; }
            public int Kpo5CountDay { get; set; }
            public int KpoAllCountDay { get; set; }
            public int FiresCountKpo1 { get; set; }
            public int FiresCountKpo2 { get; set; }
            public int FiresCountKpo3 { get; set; }
            public int FiresCountKpo4 { get; set; }
            public int FiresCountKpo5 { get; set; }
            public int FiresCountKpoAll { get; set; }
            public int FoundByAircraft { get; set; }
            public DateTime BeginScale { get; set; }
            public DateTime EndScale { get; set; }
            public string PeriodScale { get; set; }
        }
    }
}
