/*
 * Builds a summary of fire counts and burned area for each forestry code, month by month from
 * March to November. GenerateReport fetches fire records for the StartDate to EndDate window from
 * DataServerManager and takes one entry per distinct Leshhoz code. For each code it computes
 * monthly counts and area sums into a FiresOnMonthsKemerovoData row. It then appends that code's
 * records, ordered by X10, to Temp123, so Temp123 ends up grouped by code in the order the codes
 * first appear in the fetched data.
 */
using System;
using System.Linq;
using Torsalin.Server.Management;
using Torsalin.Server.Services.Reporting;
using ServerManagement = Torsalin.Server.Services.Reporting.ServerManagement;
using Data.Galretia.Model.Old;

namespace Priravo.Regional.Server.Report
{
    class FiresOnMonthsKemerovoTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// One report row holds a forestry code with a fire count and a total area for each month
        /// from March to November; no fields exist for December to February.
        /// </summary>
        public class FiresOnMonthsKemerovoData
        {
            /// <summary>
            /// GenerateReport fills Leshoz and Rnk with the same Leshhoz code.
            /// </summary>
            public string Leshoz { get; set; }
            public string Rnk { get; set; }
            public int MarchFiresCount { get; set; }
            /// <summary>
            /// Each area is a sum of FactPlPer strings parsed as decimal, so it keeps whatever unit
            /// that field is stored in.
            /// </summary>
            public decimal MarchFiresArea { get; set; }
            public int AprilFiresCount { get; set; }
            public decimal AprilFiresArea { get; set; }
            public int MayFiresCount { get; set; }
            public decimal MayFiresArea { get; set; }
            public int JuneFiresCount { get; set; }
            public decimal JuneFiresArea { get; set; }
            public int JulyFiresCount { get; set; }
            public decimal JulyFiresArea { get; set; }
            public int AugustFiresCount { get; set; }
            public decimal AugustFiresArea { get; set; }
            public int SeptemberFiresCount { get; set; }
            public decimal SeptemberFiresArea { get; set; }
            public int OctoberFiresCount { get; set; }
            public decimal OctoberFiresArea { get; set; }
            public int NovemberFiresCount { get; set; }
            public decimal NovemberFiresArea { get; set; }
            public string TerCode { get; set; }
        }



        public FiresOnMonthsKemerovoTask()
            : base()
        {
            // Only the label strings are set here; no data is loaded until GenerateReport runs.
            Category = "Разработанные";
            Name = "Сводный отчет о количестве и площади пожаров на землях Кемеровской области по лесничествам и лесопарковым частям";
        }

        public override void GenerateReport()
        {
            // Each returned item pairs a forestry record x with its firesData entries, where y1
            // carries the fire date and y2 the actual area as text.
            var firesData = DataServerManager.GetFiresOnMonthData(StartDate, EndDate);           

            {
                // Grouping by Leshhoz and taking First gives one entry per distinct code, in order
                // of first appearance; Code and Rnk both hold that code, and VidHoz is fixed at 6.
                foreach (var sub in firesData.GroupBy(l => l.x.Leshhoz).Select(l => l.Select(r => new
                {
                    Code = r.x.Leshhoz,
                    Rnk = r.x.Leshhoz,
                    VidHoz = 6
                }).First()))
                {
                    var terIdParam = sub.VidHoz;

                    var subjectCode = string.Empty;

                    // Because VidHoz is always 6 here, the full code becomes the prefix used to
                    // select records below.
                    if (terIdParam == 6 /*Лесничество*/)
                    {
                        subjectCode = sub.Code;
                    }
                    else
                    {
                        subjectCode = sub.Code.Substring(0, 2);
                    }

                    // Every record whose code starts with subjectCode matches, so a code 42 would
                    // also match 4201. The list is never empty, because the record the code came
                    // from matches itself. Fires without DatePojara count in no month, and area
                    // sums skip blank FactPlPer. A non-blank value that decimal.Parse cannot read
                    // under the current culture throws FormatException and ends the report. For
                    // example, three dated July fires with areas "2", "" and "3" give f9 = 3 and
                    // f10 = 5.
                    var data = firesData.Where(f => f.x.Leshhoz.StartsWith(subjectCode))
                        .Select(f => new
                        {
                            lesh = f.x.Leshhoz,
                            rnk = f.x.Leshhoz,
                            f1 = f.firesData.Where(l =>  l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 3).Count(),
                            f2 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 3 && !string.IsNullOrWhiteSpace(l.y2.FactPlPer)).Sum(l => decimal.Parse(l.y2.FactPlPer)),
                            f3 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 4).Count(),
                            f4 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 4 && !string.IsNullOrWhiteSpace(l.y2.FactPlPer)).Sum(l => decimal.Parse(l.y2.FactPlPer)),
                            f5 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 5).Count(),
                            f6 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 5 && !string.IsNullOrWhiteSpace(l.y2.FactPlPer)).Sum(l => decimal.Parse(l.y2.FactPlPer)),
                            f7 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 6).Count(),
                            f8 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 6 && !string.IsNullOrWhiteSpace(l.y2.FactPlPer)).Sum(l => decimal.Parse(l.y2.FactPlPer)),
                            f9 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 7).Count(),
                            f10 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 7 && !string.IsNullOrWhiteSpace(l.y2.FactPlPer)).Sum(l => decimal.Parse(l.y2.FactPlPer)),
                            f11 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 8).Count(),
                            f12 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 8 && !string.IsNullOrWhiteSpace(l.y2.FactPlPer)).Sum(l => decimal.Parse(l.y2.FactPlPer)),
                            f13 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 9).Count(),
                            f14 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 9 && !string.IsNullOrWhiteSpace(l.y2.FactPlPer)).Sum(l => decimal.Parse(l.y2.FactPlPer)),
                            f15 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 10).Count(),
                            f16 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 10 && !string.IsNullOrWhiteSpace(l.y2.FactPlPer)).Sum(l => decimal.Parse(l.y2.FactPlPer)),
                            f17 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 11).Count(),
                            f18 = f.firesData.Where(l => l.y1.DatePojara.HasValue && l.y1.DatePojara.Value.Month == 11 && !string.IsNullOrWhiteSpace(l.y2.FactPlPer)).Sum(l => decimal.Parse(l.y2.FactPlPer)),
                        }).ToList();

                    // Each column takes First, so it carries only the sums of the first matching
                    // record in firesData order; other records sharing the prefix are not added
                    // in, and First cannot throw since data always holds at least one item.
                    var set = new FiresOnMonthsKemerovoData
                    {
                        Leshoz = sub.Code,
                        Rnk = sub.Rnk,
                        MarchFiresCount = data.Select(l => l.f1).First(),
                        MarchFiresArea = data.Select(l => l.f2).First(),
                        AprilFiresCount = data.Select(l => l.f3).First(),
                        AprilFiresArea = data.Select(l => l.f4).First(),
                        MayFiresCount = data.Select(l => l.f5).First(),
                        MayFiresArea = data.Select(l => l.f6).First(),
                        JuneFiresCount = data.Select(l => l.f7).First(),
                        JuneFiresArea = data.Select(l => l.f8).First(),
                        JulyFiresCount = data.Select(l => l.f9).First(),
                        JulyFiresArea = data.Select(l => l.f10).First(),
                        AugustFiresCount = data.Select(l => l.f11).First(),
                        AugustFiresArea = data.Select(l => l.f12).First(),
                        SeptemberFiresCount = data.Select(l => l.f13).First(),
                        SeptemberFiresArea = data.Select(l => l.f14).First(),
                        OctoberFiresCount = data.Select(l => l.f15).First(),
                        OctoberFiresArea = data.Select(l => l.f16).First(),
                        NovemberFiresCount = data.Select(l => l.f17).First(),
                        NovemberFiresArea = data.Select(l => l.f18).First(),
                    };

                    // This uses exact equality, unlike the prefix match above, so only records
                    // with this very code are appended after those already in Temp123, sorted by
                    // X10 within the code.
                    Temp123 = Temp123.Concat(firesData.Where(f => f.x.Leshhoz == set.Leshoz).OrderBy(f => f.x.X10).ToList()).ToList();
                }
            }
        }
    }
}
