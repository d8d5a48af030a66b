/*
 * Builds a fire summary for one day and one territory code, renders it through three Stimulsoft
 * templates, writes the first page of each as a PNG and records the run in the MsgReports table.
 * GenerateReport reads a day offset and a territory code from the request, first through
 * Request.Table and then through the request indexer. It calls ReportKrupFireReasonAnalysis only
 * when the offset is non-zero. That method aggregates the matching fires into one row per
 * Year/Month/Day group and registers those rows with all three reports. When reason is 0,
 * previously saved documents for the same date and territory, or its parent territory, may replace
 * the freshly rendered ones before images are written and SetMessageDate is called.
 */
using Torsalin.Server.Services.Reporting;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Data.FormLo.Model;
using Data.Gis.Model;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Отчет "Анализ причин крупных пожаров" по отборочной выборке "Май - Оперативные данные - На конец суток"
    /// Письмо №77/2103 от 08.05.2017 "Анализ причин крупных пожаров"
    /// </summary>
    [System.Runtime.InteropServices.Guid("C21BD259-98C2-49D1-9ECC-07766C5700EA")]
    public class BigFireReasonAnalysisReportTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Генерация отчета
        /// </summary>
        public override void GenerateReport()
        {
            // repDateTer is an offset in days from today, and 0 doubles as "not supplied".
            // repRegion keeps "0" only if the first read throws before it is assigned. If Request
            // or Table is null, the null-conditional chain skips ToService and repRegion becomes
            // null.
            var repDateTer = 0;
            var repRegion = "0";
            try
            {
                // Rows[0] throws on an empty table, and any conversion failure also throws. The
                // empty catch swallows both and leaves the defaults, so the indexer form below
                // gets its chance.
                repDateTer = this.Request?.Table?.Rows[0][0].ToInt() ?? 0;
                repRegion = this.Request?.Table?.Rows[0][1].ToService();
            }
            catch
            {
            }
            try
            {
                // A zero offset sends control to the second request form, whether the table was
                // missing, unreadable or actually held 0. An offset of 0, meaning today, therefore
                // never produces a report.
                if (repDateTer == 0)
                {
                    try
                    {
                        // Both values are read again together, so a success here overwrites a null
                        // or "0" region left by the first attempt.
                        repDateTer = this.Request[0][0].ToInt();
                        repRegion = this.Request[0][1].ToService();
                    }
                    catch
                    {
                    }
                }

                // For example, an offset of -1 gives DateTime.Today.AddDays(-1), which is
                // yesterday at midnight. reason is passed as 0, so the saved-report lookup in
                // ReportKrupFireReasonAnalysis always runs from this path.
                if (repDateTer != 0)
                    ReportKrupFireReasonAnalysis(DateTime.Today.AddDays(repDateTer), repRegion, 0);

            }

            catch (Exception ex)
            {
                // Request parsing errors are swallowed above, so only failures raised inside
                // ReportKrupFireReasonAnalysis reach this wrapper.
                throw new InvalidOperationException("PriravoReport Task: BigFireReasonAnalysisReportTask", ex);
            }
        }

        /// <summary>
        /// Формирование файла отчета
        /// </summary>
        /// <param name="date">Дата за которую необходимо получить отчет</param>
        public void ReportKrupFireReasonAnalysis(DateTime date, string terCode, int reason)
        {
            // Every query, the render data materialisation and the final save run inside this
            // context. SetMessageDate is called only after the context is disposed.
            using (var context = new YasenModelOld())
            {
                // The filter keeps fires whose DatePatrol, with its time truncated, equals date
                // and whose location matches terCode on any of RegionCode, Area, Ter or Ter2.
                // Matching rows are grouped by the Year, Month and Day fields joined with dashes,
                // giving one result row per distinct combination. If no fires match, the list is
                // empty.
                var data = from q in context.Fires.Where(w => DbFunctions.TruncateTime(w.DatePatrol) == date
                           && (w.MedReasLoc.RegionCode == terCode || w.MedReasLoc.Area == terCode || w.MedReasLoc.Ter == terCode || w.MedReasLoc.Ter2 == terCode))
                           group q by q.Year + "-" + q.Month + "-" + q.Day into group_q
                           select new
                           {
                               // q keeps the whole group so templates can reach individual fires.
                               // TypeGatherOr is true when the count with ObjCorTypeBef 1 exceeds
                               // the count matching any other listed code, and TypeGatherRef is
                               // true in the reverse case. For example, 3 against 2 sets only Or,
                               // and equal counts leave both false. RepSumKP and RepSurKP use the
                               // same expression, as do RepSumPPO and RepSurPPO. The ObjCorType
                               // fields sum SquarePatrol per code.
                               q = group_q,
                               SendToFireC = group_q.Sum(s => s.Fire3 + s.Fire4 + s.Fire5),
                               FireTypeBthe = group_q.Count(m => m.FireType == 1 || m.FireType == 2), 
                               FireTypeNop = group_q.Count(c => c.FireType == 3),
                               CorTypeOpgn = group_q.Count(c => c.ObjCorTypeBef == 1),
                               CorTyperOpgnNest = group_q.Count(c => c.ObjCorTypeBef == 2 || c.ObjCorTypeBef == 3 || c.ObjCorTypeBef == 4 ||
                                                               c.ObjCorTypeAft == 1 || c.ObjCorTypeAft == 2 || c.ObjCorTypeAft == 3 || c.ObjCorTypeAft == 4 || c.ObjCorTypeAft == 5 || c.ObjCorTypeAft == 6 || c.ObjCorTypeAft == 7 || c.ObjCorTypeAft == 8 || c.ObjCorTypeAft == 9),
                               TypeGatherOr = group_q.Count(c => c.ObjCorTypeBef == 1) > (group_q.Count(c => c.ObjCorTypeBef == 2 || c.ObjCorTypeBef == 3 || c.ObjCorTypeBef == 4 || c.ObjCorTypeAft == 1 || c.ObjCorTypeAft == 2 || c.ObjCorTypeAft == 3 || c.ObjCorTypeAft == 4 || c.ObjCorTypeAft == 5 || c.ObjCorTypeAft == 6 || c.ObjCorTypeAft == 7 || c.ObjCorTypeAft == 8 || c.ObjCorTypeAft == 9)),
                               TypeGatherRef = group_q.Count(c => c.ObjCorTypeBef == 1) < (group_q.Count(c => c.ObjCorTypeBef == 2 || c.ObjCorTypeBef == 3 || c.ObjCorTypeBef == 4 || c.ObjCorTypeAft == 1 || c.ObjCorTypeAft == 2 || c.ObjCorTypeAft == 3 || c.ObjCorTypeAft == 4 || c.ObjCorTypeAft == 5 || c.ObjCorTypeAft == 6 || c.ObjCorTypeAft == 7 || c.ObjCorTypeAft == 8 || c.ObjCorTypeAft == 9)),
                               RepSumKP = group_q.Sum(s => s.FirePeople + s.FireO2Agents + s.FireDists + s.FireAvto + s.FireHelicopter + s.FireOther + s.NotFirePeople + s.NotFireTechn + s.NotFireFCC + s.NotFireOther + s.NotFireOther2), 
                               RepSumPPO = group_q.Sum(s => s.FirePeople + s.FireO2Agents + s.FireDists + s.FireAvto + s.FireHelicopter + s.FireOther), 
                               RepSurKP = group_q.Sum(s => s.FirePeople + s.FireO2Agents + s.FireDists + s.FireAvto + s.FireHelicopter + s.FireOther + s.NotFirePeople + s.NotFireTechn + s.NotFireFCC + s.NotFireOther + s.NotFireOther2), 
                               RepSurPPO = group_q.Sum(s => s.FirePeople + s.FireO2Agents + s.FireDists + s.FireAvto + s.FireHelicopter + s.FireOther), 
                               ObjCorTypeBef1 = group_q.Where(w => w.ObjCorTypeBef == 1).Sum(s => s.SquarePatrol), 
                               ObjCorTypeBef2 = group_q.Where(w => w.ObjCorTypeBef == 2).Sum(s => s.SquarePatrol), 
                               ObjCorTypeBef3 = group_q.Where(w => w.ObjCorTypeBef == 3).Sum(s => s.SquarePatrol), 
                               ObjCorTypeBef4 = group_q.Where(w => w.ObjCorTypeBef == 4).Sum(s => s.SquarePatrol), 
                               ObjCorTypeAft1 = group_q.Where(w => w.ObjCorTypeAft == 1).Sum(s => s.SquarePatrol), 
                               ObjCorTypeAft2 = group_q.Where(w => w.ObjCorTypeAft == 2).Sum(s => s.SquarePatrol),
                               ObjCorTypeAft3 = group_q.Where(w => w.ObjCorTypeAft == 3).Sum(s => s.SquarePatrol),
                               ObjCorTypeAft4 = group_q.Where(w => w.ObjCorTypeAft == 4).Sum(s => s.SquarePatrol),
                               ObjCorTypeAft5 = group_q.Where(w => w.ObjCorTypeAft == 5).Sum(s => s.SquarePatrol),
                               ObjCorTypeAft6 = group_q.Where(w => w.ObjCorTypeAft == 6).Sum(s => s.SquarePatrol),
                               ObjCorTypeAft7 = group_q.Where(w => w.ObjCorTypeAft == 7).Sum(s => s.SquarePatrol),
                               ObjCorTypeAft8 = group_q.Where(w => w.ObjCorTypeAft == 8).Sum(s => s.SquarePatrol),
                               ObjCorTypeAft9 = group_q.Where(w => w.ObjCorTypeAft == 9).Sum(s => s.SquarePatrol),
                           };

                // ToList runs the grouped query now, while the context is open, and the same list
                // is registered with all three reports.
                var result = data.ToList();
                // This is the largest Method across the whole Meteos table, not one limited to the
                // report date or territory.
                var meteoMethodValue = context.Meteos.Max(c => c.Method);
                // Получаем дату за сутки до начала операативки, чтобы получить метеоинф за пожары для расчета V и D
                var endDate = date.AddDays(-1);
                // Fires from the day before date are grouped by Ter2 across all territories, not
                // only terCode. Each fire is joined to Meteos on region, post, year, month, day
                // and hour. The fire's Post is used only when its RegionCode equals the first two
                // characters of the Ter2 key; otherwise "0" is used. Meteo hours of 9 or less
                // become 0. So a fire at 14:xx matches meteo hour 14, while a fire at 08:xx
                // matches nothing, and a fire with no time matches only readings taken at hour 9
                // or earlier.
                var fires = context.Fires.Where(f => DbFunctions.TruncateTime(f.DatePatrol) == endDate)
                                   .GroupBy(f => f.MedReasLoc.Ter2)
                                   .Select(s => new
                                   {
                                       TerCode = s.Key,
                                       Fires = s,
                                       Groups = s.AsQueryable(),
                                       Calc = s.AsQueryable().Join(context.Meteos, f => new
                                                                                        {
                                                                                            freg = f.RegionCode,
                                                                                            fmetpos = f.RegionCode == s.Key.Substring(0, 2) ? f.Post : "0",
                                                                                            fm = f.Month,
                                                                                            fd = f.Day,
                                                                                            fy = f.Year,
                                                                                            fh = f.TimePatrol.HasValue
                                                                                                     ? f.TimePatrol.Value.Hours
                                                                                                     : 0
                                                                                        },
                                                                m => new
                                                                     {
                                                                         freg = m.RegionCode,
                                                                         fmetpos = m.Post,
                                                                         fm = m.Month,
                                                                         fd = m.Day,
                                                                         fy = m.Year,
                                                                         fh = m.Hour > 9
                                                                                  ? m.Hour
                                                                                  : 0
                                                                     },
                                                                (f, m) => new
                                                                          {
                                                                              Fire = f,
                                                                              Meteo = m
                                                                          }).AsEnumerable()
                                   }).AsEnumerable();

                // For each territory, Square adds CalcSquare results for joined rows whose
                // MeteoMethod equals the maximum found above, counting null and other methods as
                // 0. Soun averages Value over rows whose unit equals Res.MeteoRumbUnitCode, and
                // Speed averages Value over all other rows. The Count checks return 0 for an empty
                // set instead of letting Average throw. The whole projection is deferred and runs
                // only when enumerated.
                var query = fires.Select(s => new
                                              {
                                                  s.TerCode,
                                                  Square = s.Calc.Sum(f => f.Meteo.MeteoMethod == meteoMethodValue 
                                                  ? f.Meteo.Meteo
                                                          .CalcSquare(f.Fire.TimePatrol.HasValue 
                                                          ? f.Fire.TimePatrol.Value.Hours 
                                                          : 0, endDate) ?? 0 : 0),
                                                  Soun = s.Calc.Where(m => m.Meteo.Unit.Unit == Res.MeteoRumbUnitCode)
                                                               .Count() == 0
                                                  ? 0
                                                  : s.Calc.Where(m => m.Meteo.Unit.Unit == Res.MeteoRumbUnitCode)
                                                     .Average(a => a.Meteo.Value),
                                                  Speed = s.Calc.Count(m => m.Meteo.Unit.Unit != Res.MeteoRumbUnitCode) == 0
                                                  ? 0
                                                  : s.Calc
                                                     .Where(m => m.Meteo.Unit.Unit != Res.MeteoRumbUnitCode)
                                                     .Average(a => a.Meteo.Value)
                              });

                // These keys also name the saved-document files looked up below, the PNG files and
                // the detail rows saved at the end, so all four places must use the same strings.
                var rep = new Dictionary<string, StiReport>
                          {
                              { "GrandFiresSquare_year", new StiReport() },
                              { "GrandFiresSquare_month", new StiReport() },
                              { "GrandFiresSquare_day", new StiReport() },
                          };

                // Templates are read from Reports/Templates under the worker's working directory,
                // and a missing file makes File.ReadAllText throw.
                var resDir = Path.Combine(Context.Instance.MainWorker.WorkingDir, "Reports","Templates");

                // Отчет №1 Оперативная справка по количеству крупных пожаров 
                var template = File.ReadAllText(Path.Combine(resDir, "GrandFires_year.mrt"), Encoding.UTF8);
                // Each report repeats the same order of steps: set the flag, load the template,
                // register the data and render. Render has to come after RegData so the pages
                // contain the result rows.
                rep["GrandFiresSquare_year"].DictionarySynchronized = true;
                rep["GrandFiresSquare_year"].LoadFromString(template);
                rep["GrandFiresSquare_year"].RegData(result);
                rep["GrandFiresSquare_year"].Render();

                // The monthly template receives exactly the same result list as the yearly one.
                // Any difference between the two comes only from the template.
                template = File.ReadAllText(Path.Combine(resDir, "GrandFires_month.mrt"), Encoding.UTF8);
                rep["GrandFiresSquare_month"].DictionarySynchronized = true;
                rep["GrandFiresSquare_month"].LoadFromString(template);
                rep["GrandFiresSquare_month"].RegData(result);
                rep["GrandFiresSquare_month"].Render();

                // The daily template likewise reuses the same result list, and it is the last
                // report built before the saved-report lookup.
                template = File.ReadAllText(Path.Combine(resDir, "GrandFires_day.mrt"), Encoding.UTF8);
                rep["GrandFiresSquare_day"].DictionarySynchronized = true;
                rep["GrandFiresSquare_day"].LoadFromString(template);
                rep["GrandFiresSquare_day"].RegData(result);
                rep["GrandFiresSquare_day"].Render();

                // Ищем подготовленные отчеты id = 0!!!!!
                var reportId = Guid.Empty;
                // Only MsgReports rows whose Id is the empty Guid can match, and this method saves
                // its own runs with exactly that Id. Among the matches, the row with the most
                // details having ReportIs 2 and ReportMain true comes first, with the newest
                // TimedInsert breaking ties. The fallback swaps terCode for its parent codes. For
                // example, "12345678901" becomes "12000000000" or "12345000000", so terCode must
                // have at least five characters or Substring throws.
                if (reason == 0)
                {
                    // Если причину для  выборки не задали
                    var report = context.MsgReports.Where(r => r.DateReport == date && r.TerCode == terCode && r.Id == reportId)
                                        .OrderByDescending(o => o.MsgReportDetals
                                        .Count(c => c.ReportIs == 2
                                                 && c.ReportMain == true))
                                        .ThenByDescending(o => o.TimedInsert)
                                        .FirstOrDefault();

                    // Если отчет не найден, ищем по вышестоящей территории
                    if (report == null)
                        report = context.MsgReports.Where(r => r.DateReport == date && (r.TerCode == terCode.Substring(0, 2) + "000000000" || r.TerCode == terCode.Substring(0, 5) + "000000") && r.Id == reportId)
                                        .OrderByDescending(o => o.MsgReportDetals
                                        .Count(c => c.ReportIs == 2
                                                 && c.ReportMain == true))
                                        .ThenByDescending(o => o.TimedInsert)
                                        .FirstOrDefault();

                    // If neither query finds a row, the freshly rendered reports are kept
                    // unchanged.
                    if (report != null)
                    {
                        // Saved documents live in Reports under the working directory, not in the
                        // Templates folder.
                        var msgReportPath = Path.Combine(Context.Instance.MainWorker.WorkingDir, "Reports");
                        // For each key, a plain .mrt file wins over a .mrt.zip file. Loading
                        // either one replaces the rendered document for that key, and a key with
                        // neither file keeps its rendered version.
                        foreach (var key in rep.Keys)
                        {
                            // The file name is built as FileDbfName, then "_", then the key, then
                            // the extension.
                            if (File.Exists(Path.Combine(msgReportPath, report.FileDbfName + "_" + key + ".mrt")))
                                rep[key].LoadDocument(Path.Combine(msgReportPath, report.FileDbfName + "_" + key + ".mrt"));
                            else if (File.Exists(Path.Combine(msgReportPath, report.FileDbfName + "_" + key + ".mrt.zip")))
                                rep[key].LoadDocument(Path.Combine(msgReportPath, report.FileDbfName + "_" + key + ".mrt.zip"));
                        }
                    }
                }

                // Only the first page image of each report is saved, cast to Bitmap, so every
                // report needs at least one page. File.Create overwrites an existing PNG with the
                // same Description and key.
                var file = File.Create(Path.Combine(this.Const.GetRepDir(this.IdComponent, this.TypeComponent), this.Description + "GrandFiresSquare_year" + ".png"));
                ((Bitmap)rep["GrandFiresSquare_year"].GetImages()[0]).Save(file, ImageFormat.Png);
                // Close releases the file handle before the next report's file is created.
                file.Close();

                // The month image follows the same pattern, going to the folder returned by
                // GetRepDir for this component.
                file = File.Create(Path.Combine(this.Const.GetRepDir(this.IdComponent, this.TypeComponent), this.Description + "GrandFiresSquare_month" + ".png"));
                ((Bitmap)rep["GrandFiresSquare_month"].GetImages()[0]).Save(file, ImageFormat.Png);
                file.Close();

                // The day image is the last of the three, and the images are written whether the
                // documents were rendered here or loaded from saved files.
                file = File.Create(Path.Combine(this.Const.GetRepDir(this.IdComponent, this.TypeComponent), this.Description + "GrandFiresSquare_day" + ".png"));
                ((Bitmap)rep["GrandFiresSquare_day"].GetImages()[0]).Save(file, ImageFormat.Png);
                file.Close();

                // Сохранение отчета 
                var msgReport = new MsgReports
                                {
                                    Id = Guid.Empty,
                                    DateReport = date.Date,
                                    TerCode = terCode,
                                    HostRun = Environment.MachineName,
                                    Base = 0,
                                    Run = "BigFireReasonAnalysisReportTask_Pack_Raw",

                                    Send = true,
                                    FileDbfName = this.Description,

                                    TimedInsert = DateTime.Now,
                                    IdOwner = this.IdOwner,
                                    MachineName = Environment.MachineName,

                                    TypeComponent = this.TypeComponent,
                                    IdComponent = this.IdComponent,

                                    IdResult = this.IdResult,
                                    Weight = this.Weight,
                                    IdTask = this.IdTask,

                                    MsgReportDetals = new List<MsgReportDetals>
                                                      {
                                                          new MsgReportDetals
                                                          {
                                                              // The header row is saved with Id set to the empty
                                                              // Guid, which is what lets the lookup above find it
                                                              // on a later run. Its FileDbfName is
                                                              // this.Description, which the lookup uses when
                                                              // forming file names. Each detail row has ReportMain
                                                              // false, so these rows add nothing to the count that
                                                              // orders matching reports in that lookup.
                                                              Id = Guid.Empty,
                                                              ReportIs = 2,
                                                              ReportMain = false,
                                                              TimedInsert = DateTime.Now,
                                                              TableName = "GrandFiresSquare_year",
                                                              MachineName = Environment.MachineName
                                                          },
                                                          new MsgReportDetals
                                                          {
                                                              Id = Guid.Empty,
                                                              ReportIs = 2,
                                                              ReportMain = false,
                                                              TimedInsert = DateTime.Now,
                                                              TableName = "GrandFiresSquare_month",
                                                              MachineName = Environment.MachineName
                                                          },
                                                          new MsgReportDetals
                                                          {
                                                              Id = Guid.Empty,
                                                              ReportIs = 2,
                                                              ReportMain = false,
                                                              TimedInsert = DateTime.Now,
                                                              TableName = "GrandFiresSquare_day",
                                                              MachineName = Environment.MachineName
                                                          }
                                                      }
                                };


                // The result of Create is discarded. msgReport is then attached to the context and
                // passed to SetState with EntityState.Added before SaveChanges runs.
                context.MsgReports.Create();
                context.MsgReports.Attach(msgReport);
                context.SetState(msgReport, EntityState.Added);
                // SaveChanges returns the number of written entries. Zero is only logged together
                // with the territory code, and the method carries on.
                if (context.SaveChanges().Equals(0))
                    this.Log("Ошибка сохранения " + terCode);
            }
            // This runs after the context is disposed, and it runs even when the save wrote
            // nothing.
            this.SetMessageDate(terCode, date);
        }

    }
}
