  /*
   * Builds a delimited text report of fire areas for one territory, with one record per fire type.
   * Parameters are read from the request message. The fire query runs against the context and is
   * grouped by type, then each group is summarised in memory into a formatted record. The records
   * are written through WriteResultFile, and the group parameter picks the target.
   */
  using Priravo.Server;
using Data.Galretia.Model.Old;
using Torsalin.Server.Services.Reporting;
using System;
using System.Linq;
using System.ServiceModel;

namespace Priravo.Regional.Server.Report
{
    class DistributionAreasByTypesForTyumenTask : MessageDrivenBaseReport
    {
        public DistributionAreasByTypesForTyumenTask()
        {
        }

        public override void GenerateReport()
        {
            Guid terIdParam = message.RequestData<Guid>(Constants.API_TER_ID_KEY);
            byte groupIn = message.RequestData<byte>("Group");
            var reportDateEnd = message.RequestData<DateTime>(Constants.API_REPORT_DATE_END);

            // Item5 scales the area by the summed fire_mortality of the ForestUse dynamics dated
            // up to the end date. If that sum is null it uses the Oopt-level sum over all dates,
            // and failing that 1. For example, area 10 with a sum of 0.3 gives 3, so the category
            // columns add 7 and the class columns add 10. ToArray ends the query, so the substring
            // matching on the use kind, the averages and the sums all run in memory. The averages
            // are guarded because Average throws on an empty list. Each record reads: name; three
            // averages; three sums; three category remainders; three category totals.
            var data = yasenContext.Fires.Where(f => f.ForestUse.Oopt_NameByUch.start_id == terIdParam)
                 .Select(f => new { Item1 = f.ForestUse.ForestUseType.type, Item2 = f.ForestUse.ForestUseOnType, Item3 = f.buhgalterAreaHa, Item4 = f.ForestUse.protectionCategory, Item5 = f.buhgalterAreaHa * (f.ForestUse.Dinamika.Where(d => d.reportDate <= reportDateEnd).Sum(d => (decimal?)d.fire_mortality) ?? f.ForestUse.Oopt.Dinamika.Sum(d => (decimal?)d.fire_mortality) ?? 1) })
                 .GroupBy(a => a.Item1)
                 .ToArray()
                 .Select(fgroup => new
                 {
                     subjectName = fgroup.Key,
                     undergroundFire = fgroup.Where(x => x.Item2.Contains("Подземный")).Select(x => x.Item3).ToList(),

                     ridingFire = fgroup.Where(x => x.Item2.Contains("Верховой")).Select(x => x.Item3).ToList(),

                     localFire = fgroup.Where(x => x.Item2.Contains("Местами")).Select(x => x.Item3).ToList(),

                     OyknsfCount = fgroup.Where(x => x.Item4 == "ОЗУ").Sum(x => x.Item3 - x.Item5),
                     YksfCount = fgroup.Where(x => x.Item4 == "УЗУ").Sum(x => x.Item3 - x.Item5),
                     NsfCount = fgroup.Where(x => x.Item4 == "НСУ").Sum(x => x.Item3 - x.Item5),

                     OyksfCountClass = fgroup.Where(x => x.Item4 == "ОЗУ").Sum(x => x.Item3),
                     YksfCountClass = fgroup.Where(x => x.Item4 == "УЗУ").Sum(x => x.Item3),
                     NsfCountClass = fgroup.Where(x => x.Item4 == "НСУ").Sum(x => x.Item3),
                 }).Select(x => string.Format("{0};{1},{2},{3};{4},{5},{6};{7};{8};{9};{10};{11};{12}",
                     x.subjectName,
                     x.undergroundFire.Count > 0 ? x.undergroundFire.Average() : 0,
                     x.ridingFire.Count > 0 ? x.ridingFire.Average() : 0,
                     x.localFire.Count > 0 ? x.localFire.Average() : 0,
                     x.undergroundFire.Count > 0 ? x.undergroundFire.Sum() : 0,
                     x.ridingFire.Count > 0 ? x.ridingFire.Sum() : 0,
                     x.localFire.Count > 0 ? x.localFire.Sum() : 0,
                     x.OyknsfCount,
                     x.YksfCount,
                     x.NsfCount,
                     x.OyksfCountClass,
                     x.YksfCountClass,
                     x.NsfCountClass)).ToArray();

            // Any nonzero group value selects IsForestFond2, and the records are joined with "/"
            // into one string.
            WriteResultFile(groupIn == 0 ? RuobObject.IsForestFond : RuobObject.IsForestFond2, validationBehaviorFlags, string.Join("/", data));

        }

    }
}
