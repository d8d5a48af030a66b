/*
 * Builds an Excel summary of forest fires from a queued report message. GenerateReport reads the
 * JSON parameters and the named template, then fetches fires from the YasenOldEntities context,
 * narrowed to one region's LesCode unless RegionId equals a fixed GUID. It writes one row per fire
 * and then a total row. Each detail row takes equipment and crew counts from the fire's
 * TechnicWork and PeopleWork and its first Dinamika entry, plus wind and precipitation from
 * meteostations linked to the fire's territory. The saved file is uploaded and registered as the
 * message's result.
 */
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;
using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Takes its input from the inherited Message (parameters, template name, file store) and
    /// ClientString.
    /// </summary>
    class DetailedInformationFireSituationTask : MessageDrivenBaseReport
    {
        public DetailedInformationFireSituationTask()
        {
            
        }

        public override void GenerateReport()
        {
            // Message.Parameters holds JSON for ReportParameters; the template must exist under
            // Message.TemplateName, because First throws when nothing matches.
            var param = JsonSerializationHelper.Deserialize<ReportParameters>(Message.Parameters);
            var template = ClientQueryHelper.QueryByName<ReportTemplate>(ClientString, par => par.Name == Message.TemplateName).First();
            
            Message.RegisterProcessing(Guid.NewGuid());

            // The short date format follows the current culture, so the file name's date text
            // depends on the server's culture.
            var fileName = $"DetailedInformationFireSituation_{param.ReportDate.ToShortDateString()}.xlsx";
            var path = $"{Message.FilesStore}\\{fileName}";

            var dcYasen = Factory.Default.Create<YasenOldEntities>();
            using (var excelWriter = Factory.Default.Create<IExcelWriter>())
            {
                excelWriter.SetTemplate(template.GetFile());
                excelWriter.NewAsTemplate();

                SetHeader(excelWriter, param);

                // Fires with no Ter have a null LesCode and sort ahead of the rest; within one
                // LesCode, the latest DatOb1 and then TimOb1 come first.
                var fireOrders = GetFires (dcYasen, param).OrderBy(el => el.Ter?.LesCode).ThenByDescending(el => el.DatOb1).ThenByDescending(el => el.TimOb1).ToList();
                // GetFires has already applied this LesCode filter, so this pass repeats the
                // filter and the ordering on the same fires.
                if (param.RegionId != new Guid("0FB39781-6242-48EE-B120-355BEABF5A58")) 
                {
                    var region = dcYasen.Ter.Where(t => t.Id == param.RegionId).First();
                    fireOrders = fireOrders.Where(w => w.Ter.LesCode == region.LesCode).OrderBy(el => el.Ter.LesCode).ThenByDescending(el => el.DatOb1).ThenByDescending(el => el.TimOb1).ToList();
                }
                // Both counters start at 1 and move together, so after N fires the total row
                // receives N + 1.
                int rowNumber = 1;
                int fireNumber = 1;
                foreach (var fire in fireOrders)
                {
                    // The fire's territory id is passed on, and the weather helpers look up the
                    // stations linked to it; with no station the values stay null.
                    var windStrength = GetForestryWindStrength(dcYasen, param.ReportDate, fire.TerId ?? Guid.Empty);
                    var precipitation = GetForestryPrecipitation(dcYasen, param.ReportDate, fire.TerId ?? Guid.Empty);
                    var kpo = GetForestryKpo(dcYasen, param.ReportDate, fire.TerId ?? Guid.Empty);
                    AddReportRow(excelWriter, param, fire, rowNumber, fireNumber, windStrength, precipitation, kpo);
                    rowNumber++;
                    fireNumber++;
                }
                AddTotalReportRow(excelWriter, param, fireOrders, rowNumber);
                excelWriter.SaveTo(path);
            }

            var uploadedFileId = Factory.Default.Create<IFileService>().Upload(Message, path);
            Message.RegisterResult(new Page { Id = uploadedFileId, PageName = fileName });
        }

        /// <summary>
        /// Writes one fire into a newly inserted sheet row 3, plus a second cell one row below it.
        /// </summary>
        private static void AddReportRow(IExcelWriter ew, ReportParameters param, Fires fire, int rowNumber, int fireNumber, double? windStrength, double? precipitation, decimal? kpo)
        {
            ew.SetSheet(0);
            ew.InsertRow(3);
            ew.SetRow(3, rowNumber);
            ew.Set(0, 0, rowNumber);
            ew.Set(0, 2, fireNumber);
            ew.Set(0, 3, fire.DatOb.HasValue? fire.DatOb.Value.ToString("dd.MM.yyyy") : "");//Дата пожара
            ew.Set(0, 4, fire.TerId.HasValue ? fire.Ter.LesCode.ToString() : "");//Лесничество
            ew.Set(0, 5, fire.TerId.HasValue ? fire.Ter.Num.ToString() : "");//Квартал
            ew.Set(0, 6, fire.Schtdataobnar.HasValue? fire.Schtdataobnar.Value.ToString("dd.MM.yyyy HH:mm") : ""); // Время обнаружения
            ew.Set(0, 7, fire.DatOb1.HasValue ? fire.DatOb1.Value.ToString("dd.MM.yyyy HH:mm") : "");//Время локализации
            ew.Set(0, 8, fire.DatOb2.HasValue ? fire.DatOb2.Value.ToString("dd.MM.yyyy HH:mm") : "");//Время ликвидации
            // Counts matching TechnicWork records on the fire itself (one per record, not by Kol)
            // and adds them to the Kol sums from the first Dinamika entry; the second code group
            // is counted here only when there is no Dinamika entry. Only the first Dinamika
            // entry is ever used.
            int tehCount = GetManeuveringTehnikCount(fire.Dinamika.FirstOrDefault())
                + fire.TechnicWork.Where(w => w.tip_code == 3321 || w.tip_code == 907 || w.tip_code == 1610 || w.tip_code == 3296 || w.tip_code == 1325 || w.tip_code == 1128).Count()
                + (fire.Dinamika.Any() ? 0 : fire.TechnicWork.Where(w => w.tip_code == 3312 || w.tip_code == 1332 || w.tip_code == 1626 || w.tip_code == 1133 || w.tip_code == 917).Count());
            ew.Set(0, 9, tehCount);//Техника маневренная
            // The first Dinamika entry's TechnicWork quantities.
            int techAvCount = GetTehnikCount(fire.Dinamika.FirstOrDefault());
            ew.Set(0, 10, techAvCount);//Техника авиационная
            ew.Set(0, 14, GetManeuveringPeopleCount(fire.Dinamika.FirstOrDefault()));
            ew.Set(0, 15, GetPeopleCount(fire.Dinamika.FirstOrDefault()));
            // These three cells scale with the running row number and not with fire data; for
            // rowNumber 3 they hold 0.3, 0.6 and 0.03. The invariant culture makes the fixed
            // strings parse with a dot separator on any server.
            ew.Set(0, 38, Decimal.Parse(rowNumber.ToString()) * Decimal.Parse("0.1", CultureInfo.InvariantCulture));
            ew.Set(0, 39, Decimal.Parse(rowNumber.ToString()) * Decimal.Parse("0.2", CultureInfo.InvariantCulture));
            ew.Set(0, 40, Decimal.Parse(rowNumber.ToString()) * Decimal.Parse("0.01", CultureInfo.InvariantCulture));
            // A fire without PlanRabot is written as 0 and not left blank.
            ew.Set(0, 42, fire.PlanRabot.HasValue ? fire.PlanRabot.Value : 0);
            // Wind, precipitation and KPO may be null when no station reading matched.
            ew.Set(0, 11, windStrength);
            ew.Set(0, 12, precipitation);
            ew.Set(0, 13, kpo);
            ew.Set(0, 16, fire.x);//Координаты
            ew.Set(0, 17, fire.y);//Координаты
            ew.Set(1, 3, fire.Schtdataobnar.HasValue ? fire.Schtdataobnar.Value.ToString("dd.MM.yyyy HH:mm") : "");//Решение
        }
        /// <summary>
        /// Returns 0 when the fire has no Dinamika entry. Otherwise it adds the Kol of this entry's
        /// TechnicWork in the first code group to the Kol of the parent fire's TechnicWork in the
        /// second group. Example: entry Kol 3 and 1 in group one, fire Kol 5 in group two gives 9.
        /// A null Kol makes Value throw.
        /// </summary>
        private static int GetManeuveringTehnikCount(Dinamika dinamic)
        {
            if (dinamic != null)
            {
                int maneuveringCount = dinamic.TechnicWork.Where(w => w.tip_code == 3321
                || w.tip_code == 907
                || w.tip_code == 1610
                || w.tip_code == 3296
                || w.tip_code == 1325
                || w.tip_code == 1128).Sum(w => w.Kol.Value);

                int tehCount = dinamic.Fires.TechnicWork.Where(w => w.tip_code == 3312
                || w.tip_code == 1332
                || w.tip_code == 1626
                || w.tip_code == 1133
                || w.tip_code == 917).Sum(w => w.Kol.Value);

                return maneuveringCount + tehCount;
            }
            return 0;
        }
        /// <summary>
        /// Counts every TechnicWork Kol of the entry, whatever its tip_code.
        /// </summary>
        private static int GetTehnikCount(Dinamika dinamic)
        {
            if (dinamic != null) return dinamic.TechnicWork.Sum(w => w.Kol.Value);
            return 0;
        }
        /// <summary>
        /// Reads PeopleWork from the parent fire, not from the Dinamika entry, and keeps only the
        /// six listed codes; a missing entry yields 0.
        /// </summary>
        private static int GetManeuveringPeopleCount(Dinamika dinamic)
        {
            if (dinamic != null) return dinamic.Fires.PeopleWork.Where(w => w.tip_code == 1908M
                    || w.tip_code == 5720M
                    || w.tip_code == 760M
                    || w.tip_code == 761M
                    || w.tip_code == 1085M
                    || w.tip_code == 1462M).Sum(w => w.Kol.Value);
            return 0;
        }
        /// <summary>
        /// Unlike the maneuvering count, this sums the Dinamika entry's own PeopleWork, with all
        /// codes included.
        /// </summary>
        private static int GetPeopleCount(Dinamika dinamic)
        {
            if (dinamic != null) return dinamic.PeopleWork.Sum(w => w.Kol.Value);
            return 0;
        }

        /// <summary>
        /// The total row is inserted last at the same row 3 position, and rowNumber is the fire
        /// count plus one.
        /// </summary>
        private static void AddTotalReportRow(IExcelWriter ew, ReportParameters param, List<Fires> fires, int rowNumber)
        {
            ew.SetSheet(0);
            ew.InsertRow(3);
            ew.SetRow(3, rowNumber);
            ew.MergeWithUp(0, 0, 4);
            ew.Set(0, 0, "Итого");
            // Uses the same sources as column 9 of the detail rows.
            ew.Set(0, 9, fires.Sum(w => w.Dinamika.Select(s => GetManeuveringTehnikCount(s)).FirstOrDefault()) + fires.Sum(w => w.TechnicWork.Where(wh => wh.tip_code == 3321 || wh.tip_code == 907 || wh.tip_code == 1610 || wh.tip_code == 3296 || wh.tip_code == 1325 || wh.tip_code == 1128).Count()) + fires.Sum(w => w.Dinamika.Any() ? 0 : w.TechnicWork.Where(wh => wh.tip_code == 3312 || wh.tip_code == 1332 || wh.tip_code == 1626 || wh.tip_code == 1133 || wh.tip_code == 917).Count())); //Техника маневренная
            // Sums only the first Dinamika entry's TechnicWork quantities per fire, as the detail
            // rows do.
            ew.Set(0, 10, fires.Sum(w => w.Dinamika.Select(s => s.TechnicWork.Sum(sw => sw.Kol)).FirstOrDefault())); // Техника авиационная
            // As in the detail rows, only the first Dinamika entry of each fire counts, and a fire
            // without one adds 0.
            ew.Set(0, 14, fires.Sum(w => w.Dinamika.Select(s => GetManeuveringPeopleCount(s)).FirstOrDefault()));
            ew.Set(0, 15, fires.Sum(w => w.Dinamika.Select(s => GetPeopleCount(s)).FirstOrDefault()));
            // These use rowNumber, which is one above the fire count, so five fires give 0.6, 1.2
            // and 0.06.
            ew.Set(0, 38, Decimal.Parse(rowNumber.ToString()) * Decimal.Parse("0.1", CultureInfo.InvariantCulture));
            ew.Set(0, 39, Decimal.Parse(rowNumber.ToString()) * Decimal.Parse("0.2", CultureInfo.InvariantCulture));
            ew.Set(0, 40, Decimal.Parse(rowNumber.ToString()) * Decimal.Parse("0.01", CultureInfo.InvariantCulture));
            // Missing PlanRabot values count as 0 in the sum.
            ew.Set(0, 42, fires.Sum(w => w.PlanRabot.HasValue ? w.PlanRabot.Value : 0));
        }

        /// <summary>
        /// Writes the title, with the report date in short date form, into the first sheet.
        /// </summary>
        private void SetHeader(IExcelWriter ew, ReportParameters param)
        {
            ew.SetSheet(0);
            ew.Set(1, 0, $"Информационная сводка о лесных пожарах по Управлениям авиационной охраны лесов   {param.ReportDate.ToShortDateString()}");            
        }

        /// <summary>
        /// Returns null for every input, so column 13 of each detail row receives null.
        /// </summary>
        public static decimal? GetForestryKpo(YasenOldEntities dcYasen, DateTime date, Guid forestryId)
        {
            return null;
        }

        /// <summary>
        /// Stations are tried in the order the query returns them, and the first station with a
        /// reading in the window decides the result. A matching reading whose rPricipitation is
        /// null is returned as null, and later stations are not tried.
        /// </summary>
        public static double? GetForestryPrecipitation(YasenOldEntities dcYasen, DateTime date, Guid forestryId)
        {
            // Readings between 11:00 and 11:59:59 of the report date match.
            var startDate = new DateTime(date.Year, date.Month, date.Day, 11, 0, 0);
            // A reading stamped after 11:59:59 with fractional seconds falls outside this window.
            var finishDate = new DateTime(date.Year, date.Month, date.Day, 11, 59, 59);
            var meteostations = GetMeteostationForestry(dcYasen, forestryId);

            foreach (var meteostation in meteostations)
            {
                var meteo = dcYasen.Meteo.Where(w => w.dtDate >= startDate && w.dtDate <= finishDate && w.MeteoStaionID == meteostation.MeteostationId).OrderByDescending(x => x.dtDate).FirstOrDefault();
                if (meteo != null)
                    return meteo.rPricipitation;
            }
            return null;
        }

        /// <summary>
        /// Uses the same one-hour window and station order as the precipitation lookup, but returns
        /// rWind.
        /// </summary>
        public static double? GetForestryWindStrength(YasenOldEntities dcYasen, DateTime date, Guid forestryId)
        {
            var startDate = new DateTime(date.Year, date.Month, date.Day, 11, 0, 0);
            var finishDate = new DateTime(date.Year, date.Month, date.Day, 11, 59, 59);
            var meteostations = GetMeteostationForestry(dcYasen, forestryId);

            foreach (var meteostation in meteostations)
            {
                var meteo = dcYasen.Meteo.Where(w => w.dtDate >= startDate && w.dtDate <= finishDate && w.MeteoStaionID == meteostation.MeteostationId).OrderByDescending(x => x.dtDate).FirstOrDefault();
                if (meteo != null)
                    return meteo.rWind;
            }
            return null;
        }

        /// <summary>
        /// When a fire has no TerId the caller passes Guid.Empty, so only links whose LeshozId is
        /// Guid.Empty match.
        /// </summary>
        public static List<MeteostationLeshoz> GetMeteostationForestry(YasenOldEntities dcYasen, Guid forestryId)
        {
            return dcYasen.MeteostationLeshoz.Where(x => x.LeshozId == forestryId).ToList();           
        }

        /// <summary>
        /// ReportDate does not filter the fires; it is used only for the file name, the header and
        /// the weather lookups.
        /// </summary>
        private List<Fires> GetFires(YasenOldEntities dcYasen, ReportParameters param)
        {
            if (param.RegionId != new Guid("0FB39781-6242-48EE-B120-355BEABF5A58"))
            {
                // First throws when RegionId names no Ter record.
                var region = dcYasen.Ter.Where(t => t.Id == param.RegionId).First();
                return dcYasen.Fires.Where(w => w.Ter.LesCode == region.LesCode).ToList();
            }
            return dcYasen.Fires.ToList();
        }
        /// <summary>
        /// The fields are filled from Message.Parameters JSON; a RegionId missing from the JSON
        /// stays Guid.Empty and goes through the region lookup.
        /// </summary>
        internal struct ReportParameters
        {
            public DateTime ReportDate { get; set; }
            public Guid RegionId { get; set; }
        }
    }
}
