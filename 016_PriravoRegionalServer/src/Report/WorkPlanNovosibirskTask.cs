/*
 * Builds the data for a work-plan report for one territorial organ and hands it back as a response
 * with two report sections, WorkPlan and WorkPlanData. GenerateReport reads the reporting period
 * from the first Dinamika row. It then gathers the meteostations of the organ, counts the fires
 * overlapping the period that are flagged Is4Isdm, and sums moisture-index weights. It packs these
 * into a single WorkPlanData record whose values are written into WorkPlanData by field name, with
 * repeated per-station fields numbered by position. The helpers in the Excel region format and
 * fill worksheet cells through late-bound reflection, so they work on any object exposing a
 * Selects property.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Priravo.Calculation;
using Priravo.Server;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Common;
using Torsalin.Common.Reporting;
using Torsalin.Common.Serialization;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;

namespace Priravo.Regional.Server.Report
{
    class WorkPlanNovosibirskTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// One record of the plan: the organ name, fire counts, fixed text fields and the list of
        /// per-station values that GenerateReport writes out one field at a time.
        /// </summary>
        private struct WorkPlanData
        {
            string _aloName, _purposeOfFlights, _patrolPlan, _servingAircraftFiresWithAircraft, _agreedWithTheCustomer;
            int _firesCount, _isdmFiresCount;
            /// <summary>
            /// Reference to a List, so a copy of this struct still shares the same list object with
            /// the original.
            /// </summary>
            List<Mstation> _metestationList;

            public string AloName
            {
                get => _aloName;

                set => _aloName = value;
            }

            public int FiresCount
            {
                get => _firesCount;

                set => _firesCount = value;
            }

            public int IsdmFiresCount
            {
                get => _isdmFiresCount;

                set => _isdmFiresCount = value;
            }

            public string PurposeOfFlights
            {
                get => _purposeOfFlights;

                set => _purposeOfFlights = value;
            }

            public string PatrolPlan
            {
                get => _patrolPlan;

                set => _patrolPlan = value;
            }

            public string ServingAircraftFiresWithAircraft
            {
                get => _servingAircraftFiresWithAircraft;

                set => _servingAircraftFiresWithAircraft = value;
            }

            public string AgreedWithTheCustomer
            {
                get => _agreedWithTheCustomer;

                set => _agreedWithTheCustomer = value;
            }

            public List<Mstation> MetestationList
            {
                get => _metestationList;

                set => _metestationList = value;
            }
        }

        /// <summary>
        /// Per-station values that are written into numbered report fields; the Average values are
        /// written both as they are and divided by the summed weight.
        /// </summary>
        private struct Mstation
        {
            string _metestationName;
            double _precipitation, _averageKppo, _averageKpo, _averageKPpoWhithWeight, _averageKpoWhithWeight;

            public string MetestationName
            {
                get => _metestationName;

                set => _metestationName = value;
            }

            public double Precipitation
            {
                get => _precipitation;

                set => _precipitation = value;
            }

            public double AverageKppo
            {
                get => _averageKppo;

                set => _averageKppo = value;
            }

            public double AverageKpo
            {
                get => _averageKpo;

                set => _averageKpo = value;
            }

            public double AverageKPpoWhithWeight
            {
                get => _averageKPpoWhithWeight;

                set => _averageKPpoWhithWeight = value;
            }

            public double AverageKpoWhithWeight
            {
                get => _averageKpoWhithWeight;

                set => _averageKpoWhithWeight = value;
            }
        }

        /// <summary>
        /// Gives null when no PercentOfDataSourceUseds row matches the station and year. When a row
        /// exists but its Weight is null, it falls back to 0.5.
        /// </summary>
        private double? GetWeight(YasenOldEntities dc, Guid metestationId, int year)
        {
            double? result = null;

            var percentOfDataSourceUsed = dc.PercentOfDataSourceUseds.
                Where(w => w.MeteostationKod == metestationId && w.BeginningOfYear == year);

            // Count and First each send their own query; when several rows match, First takes
            // whichever row the database returns first.
            if (percentOfDataSourceUsed.Count() > 0)
            {
                result = percentOfDataSourceUsed.Select(s => s.Weight).First();

                if (result == null)
                    result = 0.5;
            }

            return result;
        }

        #region Excel

        /// <summary>
        /// Sets Times New Roman, size 10, on one row of a late-bound worksheet-like object. The
        /// columns it touches are 1, 2, 7, 8, 9 and 12 through 20. Each step first reads Selects
        /// with the column index first and the row second, then reads Font, and skips silently if
        /// either comes back null. A null ew makes the whole method do nothing.
        /// </summary>
        private static void SetAloStyle(object ew, int rowNumber)
        {
            if (ew != null)
            {
                var ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 1, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 2, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 7, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 8, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 9, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 12, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 13, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 14, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 15, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 16, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 17, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 18, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 19, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }

                ews = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 20, rowNumber });

                if (ews != null)
                {
                    var font = ews.GetType().InvokeMember("Font", BindingFlags.GetProperty, null, ews, null);

                    if (font != null)
                    {
                        font.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, font, new object[] { "Times New Roman" });
                        font.GetType().InvokeMember("Size", BindingFlags.SetProperty, null, font, new object[] { 10 });
                    }
                }
            }
        }

        /// <summary>
        /// Formats two rows starting at rowNumber and writes postMaster into column 0 of the first
        /// row. The loop runs plus from 0 to 19. In the first row only column 1 gets wrapping, the
        /// two alignment values and cell merging. In the second row all 20 columns get those same
        /// four settings. fioMaster is taken but not written anywhere here.
        /// </summary>
        private static void AddSignature(object ew, int rowNumber, object postMaster, object fioMaster)
        {
            if (ew != null)
            {
                object rangefio;

                for (var plus = 0; plus < 20; plus++)
                {
                    rangefio = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { plus, rowNumber });

                    if (rangefio != null)
                    {
                        if (plus == 1)
                        {
                            ew.GetType().InvokeMember("WrapText", BindingFlags.SetProperty, null, rangefio, new object[] { true });
                            ew.GetType().InvokeMember("HorizontalAlignment", BindingFlags.SetProperty, null, rangefio, new object[] { 1 });
                            ew.GetType().InvokeMember("VerticalAlignment", BindingFlags.SetProperty, null, rangefio, new object[] { 2 });
                            ew.GetType().InvokeMember("MergeCells", BindingFlags.SetProperty, null, rangefio, new object[] { 1 });
                        }
                    }

                    rangefio = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { plus, rowNumber + 1 });

                    if (rangefio != null)
                    {
                        ew.GetType().InvokeMember("WrapText", BindingFlags.SetProperty, null, rangefio, new object[] { true });
                        ew.GetType().InvokeMember("HorizontalAlignment", BindingFlags.SetProperty, null, rangefio, new object[] { 1 });
                        ew.GetType().InvokeMember("VerticalAlignment", BindingFlags.SetProperty, null, rangefio, new object[] { 2 });
                        ew.GetType().InvokeMember("MergeCells", BindingFlags.SetProperty, null, rangefio, new object[] { 1 });
                    }
                }

                // Written after the loop, so the value lands in column 0 of rowNumber once the
                // formatting of both rows is done.
                rangefio = ew.GetType().InvokeMember("Selects", BindingFlags.GetProperty, null, ew, new object[] { 0, rowNumber });

                if (rangefio != null)
                    ew.GetType().InvokeMember("Value", BindingFlags.SetProperty, null, rangefio, new object[] { postMaster });
            }
        }
        #endregion

        /// <summary>
        /// Registers the handler for the Novosibirsk work-plan request, so this task receives those
        /// requests as CurrentRequest.
        /// </summary>
        public WorkPlanNovosibirskTask()
        {
            _RegisterRequestHandler(new YasenWorkPlanTaskRequestHandlerNovosibirsk());
        }

        /// <summary>
        /// Runs in a fixed order: period, station list, fire list, organ data and weights, then the
        /// record is filled and passed to ReportTaskSuccess. Any query that finds no row where
        /// First or a member access needs one throws, and the response is never sent.
        /// </summary>
        public override void GenerateReport()
        {
            // The as-cast gives null for any other request type, and the request is then used
            // without a check, so CurrentRequest must be a YasenWorkPlanTaskRequestNovosibirsk.
            var request = CurrentRequest as YasenWorkPlanTaskRequestNovosibirsk;

            var dcYasen = new YasenOldEntities();
            // Both period bounds come from the first Dinamika row, so that table must hold at
            // least one row; DecodeDate turns the stored values into the dates used below.
            var startDate = DateTools.DecodeDate(dcYasen.Dinamika.FirstOrDefault().DateBegin);
            var finishDate = DateTools.DecodeDate(dcYasen.Dinamika.FirstOrDefault().DateEnd);

            var terId = Guid.Parse(request.WorkSubdivision.Identifier);

            // Stations assigned to the requested organ whose assignment ends after the period
            // start or has no end date.
            List<Guid> metestationIds = dcYasen.MeteostationALO
                .Where(w => w.TerritorialOrganKod == terId)
                .Where(w => w.DateEnd > startDate || w.DateEnd == null)
                .Select(s => s.MeteostationKod)
                .ToList();

            // Makes sure the station named in the request is counted even when it is not assigned
            // to the organ. The re-query leaves that station out, and the Add then appends it, so
            // it appears exactly once.
            if (!metestationIds.Contains(request.MetestationKod))
            {
                metestationIds = dcYasen.MeteostationALO.Where(w => w.TerritorialOrganKod == terId)
                       .Where(w => !(w.MeteostationKod == request.MetestationKod))
                       .Where(w => w.DateEnd > startDate || w.DateEnd == null)
                       .Select(s => s.MeteostationKod).ToList();

                metestationIds.Add(request.MetestationKod);
            }

            // Keeps fires that overlap the period: they start on or before its end and end on or
            // after its start, or have no end yet. AsEnumerable moves the remaining filters into
            // memory, because they call DateTools methods that a database query cannot run.
            List<string> iSdmFires = new List<string>(
                        dcYasen.Fires
                        .Where(w => w.DateBegin <= finishDate)
                        .Where(w => w.DateEnd >= startDate || w.DateEnd == null)
                        .AsEnumerable()
                        .Where(w => metestationIds.Contains(DateTools.DecodeDate(w.DateBegin) == finishDate ? (DateTools.DecodeTime(w.TimeBegin) > finishDate) == true ? w.MeteostationKodBeforeBegin : w.MeteostationKodBegin : w.MeteostationKodBegin))
                        .Where(w => w.Is4Isdm == true)
                        .Select(s => DateTools.DecodeDate(s.DateBegin).Day.ToString() + " " + DateTools.DecodeDate(s.DateBegin).Month.ToString() + " " +
                                     DateTools.DecodeTime(s.TimeBegin).Hour.ToString() + " : " + DateTools.DecodeTime(s.TimeBegin).Minute.ToString()));

            // Only the number of listed fires is used below; the text of the entries is not
            // written into the report.
            int iSdmFireCount = iSdmFires.Count();

            // Null when the organ has no ALO row; that null is then written as AloName.
            string alo = dcYasen.ALO.Where(w => w.TerritorialOrganKod == terId).Select(s => s.Name).FirstOrDefault();

            // Both sections are built from the same Novosibirsk.srf layout.
            YasenWorkPlanRequestResponceNovosibirsk response = new YasenWorkPlanRequestResponceNovosibirsk
            {
                WorkPlan = new Torsalin.Common.Serialization.Report("Novosibirsk.srf"),
                WorkPlanData = new Torsalin.Common.Serialization.Report("Novosibirsk.srf")
            };

            List<WorkPlanData> workPlanDataList = new List<WorkPlanData>();

            // First throws if no territorial-organ row has this code.
            string aviaBase = dcYasen.Yasen_TerritorialOrgan.Where(w => w.Code == terId).Select(s => s.Codeconst).First().ToString();

            // The moisture-index rows store DateBegin as text, so the match is exact text equality
            // in this format, with unpadded hours, minutes and seconds.
            string startDateText = startDate.ToString("dd.MM.yyyy H:m:s");
            // For the AVIABASEITE code, only rows whose DateBegin text equals the period start are
            // summed; for any other code every row in the table is summed. The cast to float?
            // makes an empty set sum to null, which then becomes 0.
            float SumWeight = aviaBase == "AVIABASEITE" ? dcYasen.Yasen_MoistureIndexALO.Where(w => w.DateBegin == startDateText).Select(s => (float?)s.Weight).Sum() ?? 0 : dcYasen.Yasen_MoistureIndexALO.Select(s => (float?)s.Weight).Sum() ?? 0;

            // Counts stations after the requested station has been added, so this count is at
            // least 1.
            int regionsOfResponsibility = metestationIds.Count();

            List<Mstation> metestationList = new List<Mstation>();

            // A single record is built; both fire fields get the same count of flagged fires, and
            // the remaining text fields are fixed strings.
            workPlanDataList.Add(new WorkPlanData
            {
                AloName = alo,
                FiresCount = iSdmFireCount,
                IsdmFiresCount = iSdmFireCount,
                PurposeOfFlights = "****Сопровождение DДД-S на крыле***",
                PatrolPlan = "На видимости ***",
                ServingAircraftFiresWithAircraft = "Предварительны запрос и содержание просьбы\nОри запрос и содержание просьбы",
                AgreedWithTheCustomer = "Подпись\n___/___/2023",
                MetestationList = metestationList
            }
            );

            // Request data is loaded into the WorkPlan section only when the request carries a
            // non-empty DataSet; otherwise the section keeps what the layout provides.
            if (request.DataSet != null && request.DataSet.Length > 0)
                response.WorkPlan.Load(request.DataSet);

            response.WorkPlan.SetRecordCount(1);
            response.WorkPlan.BeginRecord();

            // A separate Report on the same layout is used only to turn workPlanDataList into
            // records for loading into WorkPlanData.
            Torsalin.Common.Serialization.Report report = new Torsalin.Common.Serialization.Report("Novosibirsk.srf");

            response.WorkPlanData.Load(report.GetRecords(workPlanDataList));

            response.WorkPlanData.SetRecordCount(1);
            // Every SetValue below writes into the one record opened here, and that record is
            // closed by EndRecord after the station loop.
            response.WorkPlanData.BeginRecord();

            response.WorkPlanData.SetValue("RegionsOfResponsibility", regionsOfResponsibility);

            response.WorkPlanData.SetValue("AloName", workPlanDataList.First().AloName);
            response.WorkPlanData.SetValue("FiresCount", workPlanDataList.First().FiresCount);
            response.WorkPlanData.SetValue("IsdmFiresCount", workPlanDataList.First().IsdmFiresCount);
            response.WorkPlanData.SetValue("PurposeOfFlights", workPlanDataList.First().PurposeOfFlights);
            response.WorkPlanData.SetValue("PatrolPlan", workPlanDataList.First().PatrolPlan);
            response.WorkPlanData.SetValue("ServingAircraftFiresWithAircraft", workPlanDataList.First().ServingAircraftFiresWithAircraft);
            response.WorkPlanData.SetValue("AgreedWithTheCustomer", workPlanDataList.First().AgreedWithTheCustomer);

            // Keeps the divisor at 1 or more, so the division never divides by zero and never
            // scales the values up. For example, a sum of 0.4 gives a divisor of 1, so 12.34 is
            // shown as 12.3; a sum of 2 gives 6.17, shown as 6.2. Math.Round here rounds midpoints
            // to even.
            var weight = Math.Max(SumWeight, 1.0);

            // Per-station fields are written only when the organ has a territorial-organ row with
            // no end date; otherwise they keep whatever the layout holds.
            string district = dcYasen.Yasen_TerritorialOrgan.Where(w => w.Code == terId && w.DateEnd == null).Select(s => s.Codeconst).FirstOrDefault();

            if (district != null)
            {
                int index = 0;
                // The indexer returns a copy of the struct, but MetestationList is a reference, so
                // this walks the same list object as metestationList.
                workPlanDataList[0].MetestationList.ForEach(x =>
                {
                    // The first station uses the bare field name and later ones add their
                    // position. For example, the second station writes MetestationName1, Precip1
                    // and so on, so the layout must define fields up to the highest position used.
                    response.WorkPlanData.SetValue("MetestationName" + (index == 0 ? "" : index.ToString()), x.MetestationName);
                    response.WorkPlanData.SetValue("Precip" + (index == 0 ? "" : index.ToString()), x.Precipitation.ToString() + " мм");
                    response.WorkPlanData.SetValue("KppoWithWeight" + (index == 0 ? "" : index.ToString()), Math.Round(x.AverageKppo / weight, 1).ToString());
                    response.WorkPlanData.SetValue("KpoWithWeight" + (index == 0 ? "" : index.ToString()), Math.Round(x.AverageKpo / weight, 1).ToString());
                    response.WorkPlanData.SetValue("AverageKppoWhithWeight" + (index == 0 ? "" : index.ToString()), x.AverageKppo.ToString());
                    response.WorkPlanData.SetValue("AverageKpoWhithWeight" + (index == 0 ? "" : index.ToString()), x.AverageKpo.ToString());


                    // The threat field is always set to an empty string for every station.
                    response.WorkPlanData.SetValue("MeteostationThreat" + (index == 0 ? "" : index.ToString()), "");

                    index++;
                });
            }

            response.WorkPlanData.EndRecord();

            // Sends the filled response back through the base report's success path.
            ReportTaskSuccess(response);
        }
    }
}
