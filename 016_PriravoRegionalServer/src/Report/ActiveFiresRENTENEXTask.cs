/*
 * Builds a fire summary report for one territory. The territory id is read from the message, and
 * fires from the last five days are loaded if their OKTMO code starts with the territory's code
 * and they have no send error. These fires feed the header totals and are also grouped by the
 * priority of their linked Prinad record into one header item and one data table per priority.
 * GenerateReport fills the variables, registers the data sources, compiles, builds the pages and
 * saves the file. The fire query runs twice, once for the totals and once for the grouping, each
 * time on a new DataContext.
 */
namespace Priravo.Regional.Server.Report
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    using Torsalin.Server.Services.Reporting;
    using Data.FormLo.Model;
    using Data.Galretia.Model.Old;
    using Stimulsoft.Report;

    internal class ActiveFiresRENTENEXTask : MessageDrivenBaseReport
    {
        public override void GenerateReport()
        {
#pragma warning disable 618
            // Warning 618 is the compiler's obsolete-member warning, muted only around this call,
            // which reads argument 0 of the message as a Guid.
            Guid terIdParam = Message.InstantiateAsConst<Guid>(Method, 0);
#pragma warning restore 618
            var dateTime = DateTime.Now;
            var report = new StiReport();

            // This list only feeds the header totals; GetFiresByPriority runs the same query again
            // for the tables.
            List<Fires> activeFires = GetActiveFires(terIdParam);

            var terId = terIdParam;

            IDictionary<decimal, List<Fires>> firesByPriority = GetFiresByPriority(terId);
            
            FillReportHeader(report, activeFires);

            report.RegData("Regional", "Regional", report);

            // All header and data items go under the single source name "TerritoryFires", while
            // each item carries its own table name.
            report.RegData("TerritoryFires", "TerritoryFires", Make_Report_Item(firesByPriority));

            report.Compile();

            GenerateReportPages(report, 99999999, out var indexMap);

            // The index map produced by page generation is passed straight on to FillReports.
            FillReports(report, indexMap, 0, new byte[0]);
            // The file name is the start time captured at the top, so a run that crosses midnight
            // is still named by its start.
            reportPath = SaveFile(report, (dateTime.ToString()));
            reportInfo.ReportName = "Сводка по пожарам";
        }


    #region PrivateMethods
        
        /// <summary>
        /// Получает листы с пожарами в виде таблиц.
        /// </summary>
        private IEnumerable<ReportItem> Make_Report_Item(IDictionary<decimal, List<Fires>> firesByPriority)
        {
            var reportItems = new List<ReportItem>();
            // An empty grouping gives an empty list, with no headers and no tables.
            if (firesByPriority.Any())
            {
                // Every header is added before any data table, and both follow the same ascending
                // priority order.
                AppendFiresHeader( firesByPriority.Keys.ToList()).ForEach(reportItems.Add);
                foreach (var prinad in firesByPriority)
                {
                    var fireData = CreateDataReportItemCollection(prinad.Key, prinad.Value);

                    reportItems.Add(fireData);
                }
            }
            return reportItems;
        }


        /// <summary>
        /// Возвращает список активных пожаров в пределах выбранной территории.
        /// </summary>
        private List<Fires> GetActiveFires(Guid terId)
        {

            // Midnight five days back, so a run at 14:00 on day D keeps fires dated from 00:00 on
            // day D−5.
            var dStart = DateTime.Now.AddDays(-5).Date;
            
            var radarManager = new ServerOld.Controllers.TerritoryManager(new DataContext());
            var territory = radarManager.GetByIdEx(2, terId);

            // The territory's OKTMO is used as a prefix, so fires whose codes extend it are
            // included.
            var fires = new DataContext().Fires.Where(x => x.OKTMO.StartsWith(territory.OKTMO)
                                                            && !x.SendError
                                                            && x.DateId >= dStart).ToList();

            return fires;
        }


        /// <summary>
        /// Сортируем пожары по приоритету.  
        /// </summary>
        private IDictionary<decimal, List<Fires>> GetFiresByPriority(Guid terId)
        {

            var activeFires = GetActiveFires(terId);
            // Fires with no PrinadGuid fall under key 0, and the groups are sorted by key before
            // the dictionary is built.
            var firesByPriority =
                activeFires.GroupBy(g => g.PrinadGuid == null ? 0 : g.Prinad.Priotet)
                                    .OrderBy(x => x.Key)
                                    .ToDictionary(x => x.Key, x => x.ToList());
            return firesByPriority;
        }


        private static ReportItem CreateDataReportItemCollection(decimal key, List<Fires> value)
        {
            var data = value.Select(
                (x,
                 index) =>
                    {
                        var direction = "";
                        var distanceToCenter = "";
                        // The age is measured from the fire's CreateDate when there is no Prinad
                        // or its DateTime is null, from Prinad.CreateDate for aircraft sources,
                        // and otherwise from Prinad.DateTime.
                        var prinad = DateTime.Now - ((DateTime)(x.Prinad == null || x.Prinad.DateTime == null
                                                                    ? x.CreateDate
                                                                    : (x.Prinad.Type == PrinadType.Aircraft
                                                                           ?
                                                                               x.Prinad.CreateDate
                                                                           : x.Prinad.DateTime)));
                        // The locality is the last space-separated word of Street, and a null
                        // street gives "".
                        string[] streetArr = (x.Street != null ? x.Street.Split(' ') : new string[2]{"",""});
                        // Convert.ToInt32 rounds the day count to the nearest integer, with ties
                        // to even, so 1.6 days gives "2 дней" and 2.5 days gives "2 дней"; only a
                        // count of exactly 1 uses "день".
                        var previousDays = Convert.ToString(Convert.ToInt32(prinad.TotalDays));
                        var timeLapse = previousDays + " " + (Convert.ToInt32(previousDays) == 1 ? "день" : "дней");

                        // Index is 1-based within each priority table.
                        return new
                                   {
                                       Index = index + 1,
                                       FireNumber = x.NumberString,
                                       Type = x.Prinad != null ? x.Prinad.FireTypeMeaning : "",
                                       Locality = streetArr[(streetArr.Length-1)],
                                       District = x.NameDistrict,
                                       Lat = x.Lat,
                                       Lon = x.Lon,
                                       MinDist = distanceToCenter,
                                       DeltaDir = direction,
                                       SrcType = "",
                                       Period = timeLapse,
                                   };
                    }).ToList();

            // The table's point comes from the first fire with both coordinates, passed as
            // longitude then latitude, and is null when no fire has both.
            var point =
                value.Where(pr => pr.Lat.HasValue && pr.Lon.HasValue)
                    .Select(pr => new GeoCoordinate(Convert.ToDouble(pr.Lon.Value), Convert.ToDouble(pr.Lat.Value)))
                    .FirstOrDefault();

            var tableName = "TerritoryFires" + key;
            var reportItem = new ReportItem(point, tableName, tableName, DataSourceType.Specified, data);
            return reportItem;
        }


        private static void FillReportHeader(StiReport report, List<Fires> activeFires)
        {
            report.Dictionary.Variables["Today"].ValueObject = DateTime.Now.ToString("dd.MM.yyyy"); // дата выполнения отчета
            report.Dictionary.Variables["TotalFires"].ValueObject =
                activeFires.Count().ToString(); // кол-во активных пожаров
            // The nullable Sum skips null areas and yields 0 for an empty list, so .Value is never
            // null here; "N2" gives two decimal places.
            report.Dictionary.Variables["FireArea"].ValueObject =
                activeFires.Sum(x => x.FireArea).Value.ToString("N2"); // площадь всех пожаров
            // Only fires whose Prinad is of forest type add their ExtingArea.
            report.Dictionary.Variables["FireOPB"].ValueObject =
                activeFires.Where(x => x.Prinad != null && x.Prinad.FireType == PrinadType.Forest)
                    .Sum(y => y.ExtingArea)
                    .Value.ToString("N2"); // площадь тушения ОПБ
            // Lightning records are counted in the database for the last 30 minutes, only where
            // both coordinates are set, and without any territory filter.
            var timeLightning = DateTime.Now.AddMinutes(-30);
            var cnt_l = new DataContext().Prinad
                .Where(l => l.Lat != null && l.Lon != null && l.DateTime >= timeLightning && l.FireType == PrinadType.Lightning)
                .Count().ToString();
            report.Dictionary.Variables["CountLightning"].ValueObject = cnt_l; // кол-во разрядов молнии
        }


        private static List<ReportItem> AppendFiresHeader(IEnumerable<decimal> keys)
        {
            var headers = new List<ReportItem>();
            {
                foreach (var key in keys)
                {
                    var tableName = "TerHeader" + key;
                    // Header items carry no point and no data rows, only their per-priority table
                    // name.
                    var reportItem = new ReportItem(null, tableName, tableName, DataSourceType.Empty);
                    headers.Add(reportItem);
                }
            }
            return headers;
        }

    #endregion
    }
}
