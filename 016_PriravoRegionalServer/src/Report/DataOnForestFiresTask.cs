/*
 * Builds a yearly forest fire report for one territory from an incoming message. It selects the
 * territory's fires dated within the requested year and joins each fire to a dynamics row of the
 * territory's children and to an optional GIS row. The matched rows are aggregated by ownership
 * (Prinadlezh) into per-fire rows for fires of 0.1 to 200 ha plus one summary row for fires over
 * 200 ha. The grouped rows go to an inherited GenerateReport overload, and the resulting report is
 * saved as a new record. The report's date, number, type and id are written back to the message,
 * and PressId picks the report title from the defPressId parameter.
 */
using Data.FormLo;
using Data.Gis.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Management;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Data.Galretia.Client;
using static Priravo.Server.Report.AviUtil;

namespace Priravo.Regional.Server.Report
    {
    /// <summary>
    /// Message-driven report task; all inputs come from MessageContext.Message.Body.Parameters and
    /// results go to its OutputParameters or to Complete.
    /// </summary>
    class DataOnForestFiresTask : Torsalin.Server.Services.Reporting.MessageDrivenBaseReport
        {
        /// <summary>
        /// Reads the parameters, queries and aggregates the fire data, then generates, stores and
        /// announces the report; both database contexts are created from the same session.
        /// </summary>
        public override void GenerateReport()
            {
            var session = MessageContext.Message.Body.UserSession.ConvertToSession();
            using (var context = ClientContext.GetNewClientContext(session))
                {
                // TerId must be a GUID string and Year an integer string; the Guid constructor and
                // Convert.ToInt32 throw on malformed values before any query runs.
                var terIdParam = new Guid(this.MessageContext.Message.Body.Parameters["TerId"].SystemType);
                var year = Convert.ToInt32(this.MessageContext.Message.Body.Parameters["Year"].SystemType);
                var lastYear = year - 1;
                // Both bounds are midnight at the start of December 31, so the fire filter below
                // is exclusive of the previous year's bound and inclusive of the requested year's
                // bound.
                var reportDateEnd = new DateTime(year, 12, 31, 0, 0, 0);
                var reportDateLastEnd = new DateTime(lastYear, 12, 31, 0, 0, 0);

                // The territory element supplies terCode, which filters fires and is passed to the
                // report overload.
                var gtr = new GeoTreeRepository<Ter>(context);
                var subject = gtr.GetInfoAboutElement(terIdParam);
                var terCode = subject.GetTerritoryInfo().Code;

                // Display name in the form "Name (info text)".
                var subjectName = string.Format("{0} ({1})", subject.GetName(), subject.GetInfo().Info.Text);

                // Passed unchanged as the last argument of the report overload.
                var isCalcAvf = true;

                // Built from the client context's table settings; the fire query below stays
                // deferred until the join is materialized.
                var formLoContext = new AviFormLoDbContext(context.TableSettings);
                var forestFires = formLoContext.Set<Fires>()
                     .Where(f => (((f.TerCode == terCode) && (f.FaresDate <= reportDateEnd)) && (f.FaresDate > reportDateLastEnd)));

                // Materialized so that Contains can be translated into a set membership test on
                // ParentId in the dynamics query.
                var terIdSet = gtr.GetInfoAboutChildren(terIdParam).GetIdSet().ToList();

                //ForestTerritory  по  АВПП, террконтроль и  заповедникам
                var forestTerritory = formLoContext.Set<Dinamika>()
                        .Where(f => ((f.Year == year) && (terIdSet.Contains(f.ParentId))));

                // Only GIS rows with this scale are considered, read without change tracking.
                var dicRGIS = formLoContext.Set<RGIS>().Where(f => f.Scale == 500).AsNoTracking().AsEnumerable();


                // Inner join on a four-part key (fire Area with otgoda cast to decimal, ownership,
                // Warn with pla_org, zapovednik_id with ParentId), so fires with no matching
                // dynamics row are dropped, and a fire matching several rows appears several
                // times. The GIS join is a left join on the fire Id; DR is 0 when no GIS row
                // exists.
                var rReport = (from f in forestFires
                               join p in forestTerritory on
                    new { Area = f.Area, Prinadlezh = f.Prinadlezh, Warn = f.Warn, zapovednik_id = f.zapovednik_id } equals
                    new { Area = (decimal)p.otgoda, Prinadlezh = p.prinad, Warn = p.pla_org, zapovednik_id = p.ParentId }
                               join gis in dicRGIS on f.Id equals gis.FiresId
                           into nn
                               from gis in nn.DefaultIfEmpty()

                               select new
                               {
                                   Area = (decimal)f.Area,
                                   Pla = f.Pla,
                                   Prinadlezh = f.Prinadlezh,
                                   Warn = f.Warn,
                                   L_AKT_OTV = p.K5_1,
                                   VT = p.k4_2_2,
                                   NT = p.k4_2_1,
                                   k4_2_1tp = p.k4_2_1tp,
                                   DR = gis == null ? 0 : gis.Kol_gr_met,
                               }).ToList();


                // Inclusive area band for the per-fire rows: 0.1 and 200 are kept, 0.05 is not;
                // fires above 200 go to the summary row instead, and fires below 0.1 end up in
                // neither.
                Func<decimal, bool> padej = (area) =>
                {
                    return area >= 0.1M && area <= 200M;
                };

                // ToList never returns null, so only the count matters here; an empty join ends in
                // the "no data" completion.
                if (rReport != null && rReport.Count > 0)
                {
                    var xFires = rReport.Where(x => padej(x.Area)).ToList();


                    // Ownership values are taken from all joined rows, not just the banded ones,
                    // so an ownership whose fires are all over 200 ha still drives the loops.
                    var prinadDistinct = rReport.Select(x => new { x.Prinadlezh })
                        .Distinct()
                        .ToList();

                    // One entry per distinct Pla among banded fires, keeping the first fire's
                    // area; the area is turned into its integer part by normalizing the separator
                    // and splitting on the dot, e.g. 12.75 becomes "12" before addThousandInList.
                    var pla = xFires.Select(x => new { Area = addThousandInList(x.Area.ToString().Replace(',', '.').Split(new[] { '\x2e' })[0]), Pla = x.Pla }).GroupBy(x => x.Pla).Select(g => g.First()).ToList();

                    var listResult = new List<DataOnForestFiresReport>();


                    foreach (var f in prinadDistinct)
                    {
                        // Banded fires of the current ownership, with k4_2_1tp renamed to NTTP.
                        var sss = xFires.Where(x => x.Prinadlezh == f.Prinadlezh).Select(y => new
                        {
                            Area = (decimal)y.Area,
                            Pla = y.Pla,
                            Prinadlezh = y.Prinadlezh,
                            L_AKT_OTV = y.L_AKT_OTV,
                            VT = y.VT,
                            NT = y.NT,
                            NTTP = y.k4_2_1tp,
                            DR = y.DR
                        }).ToList();


                        // Because pla holds each Pla of xFires exactly once, every banded fire of
                        // this ownership is emitted exactly once across this loop.
                        foreach (var y in pla)
                        {
                            // vyl is the sum of NT, VT, DR and NTTP.
                            var data = sss.Where(x => x.Pla == y.Pla).Select(v => new
                            {
                                v.Area,
                                v.Pla,
                                v.Prinadlezh,
                                L_AKT_OTV = (decimal)v.L_AKT_OTV,
                                vyl = (decimal)v.NT + (decimal)v.VT + (decimal)v.DR + (decimal)v.NTTP,
                                v.NT,
                                v.VT,
                                v.DR,
                                v.NTTP,
                            });

                            foreach (var vry in data)
                            {
                                // One row per fire with counts of 1; Vylet is vyl as a percentage
                                // of L_AKT_OTV, or 0 when that is zero. Example: NT 2, VT 1, DR 0,
                                // NTTP 1 gives vyl 4, and with L_AKT_OTV 8 Vylet is 50.
                                listResult.Add(new DataOnForestFiresReport
                                {
                                    Prinadlezh = f.Prinadlezh,
                                    PrinadCount = 1,
                                    Count = 1,
                                    AreaTotal = (decimal)vry.Area,
                                    CountArea = (decimal)vry.Area,
                                    AreaValueTotal = (decimal)vry.Area,
                                    Area = (decimal)vry.Area,
                                    Vylet = (decimal)vry.L_AKT_OTV == 0 ? 0 : (decimal)vry.vyl * 100M / (decimal)vry.L_AKT_OTV,
                                    vseSum = (decimal)vry.NT + (decimal)vry.VT + (decimal)vry.DR + (decimal)vry.NTTP,
                                    VTSum = (decimal)vry.VT,
                                    NTSum = (decimal)vry.NT,
                                    DRSum = (decimal)vry.DR,
                                    NTTPSum = (decimal)vry.NTTP,
                                });
                            }
                        }
                    }

                    // Detail elements for the fires over 200 ha, attached to the summary row.
                    var thousand = new List<ElementDataOnForestFiresReport>();
                    // Strictly greater than 200, so a fire of exactly 200 ha stays in the banded
                    // rows only.
                    var tem = rReport.Where(x => x.Area > 200).ToList();

                    foreach (var f in prinadDistinct)
                    {
                        var forLp = tem.Where(x => x.Prinadlezh == f.Prinadlezh).Select(y => new
                        {
                            Area = (decimal)y.Area,
                            Pla = y.Pla,
                            Prinadlezh = y.Prinadlezh,
                            L_AKT_OTV = y.L_AKT_OTV,
                            VT = y.VT,
                            NT = y.NT,
                            NTTP = y.k4_2_1tp,
                            DR = y.DR
                        }).ToList();

                        foreach (var tp in forLp)
                        {
                            // Area and the Pla label use the same integer-part formatting, giving
                            // labels like "Pla - 350" for an area of 350.4.
                            thousand.Add(new ElementDataOnForestFiresReport
                            {
                                Area = addThousandInList(tp.Area.ToString().Replace(',', '.').Split(new[] { '\x2e' })[0]),
                                Pla = tp.Pla + " - " + addThousandInList(tp.Area.ToString().Replace(',', '.').Split(new[] { '\x2e' })[0]),
                                Prinadlezh = tp.Prinadlezh,
                                L_AKT_OTV = tp.L_AKT_OTV,
                                vyl = (decimal)tp.NT + (decimal)tp.VT + (decimal)tp.DR + (decimal)tp.NTTP,
                                NT = tp.NT,
                                VT = tp.VT,
                                DR = tp.DR,
                                NTTP = tp.NTTP
                            });
                        }
                    }

                    // The summary row is added even when there are no fires over 200 ha; then its
                    // counts and sums are all 0. Its Prinadlezh text differs from ordinary
                    // ownership values, so it stays a separate group below.
                    listResult.Add(new DataOnForestFiresReport
                    {
                        Prinadlezh = "Свыше 200 га (пожаров за год - ",
                        PrinadCount = tem.Count(),
                        Count = tem.Count(),
                        AreaTotal = tem.Sum(c => (decimal)c.Area),
                        ElementSet = thousand.OrderByDescending(f => f.Vylet).ToList(),
                        CountArea = tem.Count(),
                        AreaValueTotal = tem.Sum(c => (decimal)c.Area),
                        Area = tem.Sum(c => (decimal)c.Area),
                        Vylet = thousand.Sum(f => f.Vylet),
                        vseSum = thousand.Sum(c => (decimal)c.NT) + thousand.Sum(c => (decimal)c.VT) + thousand.Sum(c => (decimal)c.DR) + thousand.Sum(c => (decimal)c.NTTP),
                        VTSum = thousand.Sum(c => (decimal)c.VT),
                        NTSum = thousand.Sum(c => (decimal)c.NT),
                        DRSum = thousand.Sum(c => (decimal)c.DR),
                        NTTPSum = thousand.Sum(c => (decimal)c.NTTP)
                    });

                    if (listResult.Count > 0)
                    {
                        // Collapses the per-fire rows of each ownership into one row by summing.
                        // Example: three fires of one ownership with areas 1, 2 and 3 give Count 3
                        // and AreaTotal 6. ElementSet is filled only from the summary row.
                        var report = listResult.GroupBy(x => x.Prinadlezh).Select(y => new DataOnForestFiresReport
                        {
                            Prinadlezh = y.Key,
                            PrinadCount = y.Sum(x => x.PrinadCount),
                            Count = y.Sum(x => x.Count),
                            AreaTotal = y.Sum(x => x.AreaTotal),
                            ElementSet = y.Where(x => x.ElementSet != null).SelectMany(x => x.ElementSet).ToList(),
                            CountArea = y.Sum(x => x.CountArea),
                            AreaValueTotal = y.Sum(x => x.AreaValueTotal),
                            Area = y.Sum(x => x.AreaTotal),
                            Vylet = y.Sum(x => x.Vylet),
                            vseSum = y.Sum(x => x.vseSum),
                            VTSum = y.Sum(x => x.VTSum),
                            NTSum = y.Sum(x => x.NTSum),
                            DRSum = y.Sum(x => x.DRSum),
                            NTTPSum = y.Sum(x => x.NTTPSum)
                        }).ToList();

                        // defPressId1 must be a GUID string; it identifies the report list record
                        // that receives the generated report.
                        var st2 = MessageContext.Message.Body.Parameters["defPressId1"].SystemType;
                        var property = new ClientMetaAttribute(new ClientRefAttrKey(session, "Report", new Guid(st2)))
                        {
                            Template = ReportTemplate.Jaspen
                        }.ConvertToProperty();

                        // The print parameters request the Jaspen template with PDF export and are
                        // passed to the overload both as an object and as a property.
                        var param = new ReportPrintParams() { Template = ReportTemplate.Jaspen, ExportExtension = ReportFormat.Pdf };
                        var propering1 = param.ConvertToProperty();

                        // The inherited overload renders the grouped rows together with the
                        // territory code, year, base file name, message id and subject name; its
                        // property result is converted back to a Report.
                        var report2 = (Torsalin.Common.CityReport.Report)PropertyTypeConverter.ConvertFromProperty(GenerateReport(terCode, year, fileName, MessageContext.MessageId, subjectName, propering1, param, report, false, null, isCalcAvf), false);

                        // The generated report is appended to the list with a UTC creation time.
                        var reportList = (ReportList)PropertyTypeConverter.ConvertFromProperty(property);
                        reportList.AddAttr(new ReportListAttr
                        {
                            CityReport = report2.ConvertToProperty().ConvertFromProperty<CityReport>(),
                            CreateDate = DateTime.UtcNow
                        });

                        // The new record takes an id from the report table's class and holds the
                        // territory id and the updated report list; SaveChanges persists it before
                        // any output parameters are set.
                        var ctx = new DataTableContext(session);
                        var tPropId = ctx.GetNewRecordId(report2.RefTable.ClassId);

                        var list = new List<Property>()
                                            {
                                                new AttrProperty(Consts.ReportTerId, report2.RefRecord.TerId.ToByteArray()),
                                                new ReportListProperty(ConstsClassId.ReportAttrClassId, reportList)
                                            };

                        var r = new ReferenceProperty(tPropId, report2.RefRecord.TemplateId.ToByteArray(), list.ToArray());
                        ctx.AddRecord(r);
                        ctx.SaveChanges();

                        // Replaces any existing output parameters with a fresh dictionary.
                        MessageContext.Message.Body.OutputParameters = new Dictionary<string, Torsalin.Common.SimpleValue>();

                        if (report2.RefRecord.Attrs != null)
                        {
                            // A missing date or number attribute yields an empty string; a present
                            // date is converted from UTC to local time before formatting.
                            var date = report2.RefRecord.Attrs.FirstOrDefault(attr => attr.AttrClass == ConstsClassId.ReportDateAttrClassId);
                            MessageContext.Message.Body.OutputParameters.Add(Torsalin.Common.ReportOutputParameters.ДатаОтчета, date == null ? string.Empty : ((DateTimeAttr)date.Value.PropToValue()).ConvertUtcToLocal().ToString(Torsalin.Common.DateTimeFormat.Oracle));

                            var number = report2.RefRecord.Attrs.FirstOrDefault(attr => attr.AttrClass == ConstsClassId.ReportNumAttrClassId);
                            MessageContext.Message.Body.OutputParameters.Add(Torsalin.Common.ReportOutputParameters.НомерОтчета, number == null ? string.Empty : ((SysStringAttr)number.Value.PropToValue()).Value.ToString());

                            MessageContext.Message.Body.OutputParameters.Add(Torsalin.Common.ReportOutputParameters.ТипОтчета, report2.RefTable.ClassId.ToString());
                        }
                        else
                        {
                            // Without attributes, the date is January 1 of the report year at
                            // 23:00, the number comes from GetDocCode, and the type comes from the
                            // report helper's class id.
                            MessageContext.Message.Body.OutputParameters.Add(Torsalin.Common.ReportOutputParameters.ДатаОтчета, new DateTime(year, 1, 1).AddHours(23).ToString(Torsalin.Common.DateTimeFormat.Oracle));
                            MessageContext.Message.Body.OutputParameters.Add(Torsalin.Common.ReportOutputParameters.НомерОтчета, Data.Galretia.Client.Util.GetDocCode());
                            MessageContext.Message.Body.OutputParameters.Add(Torsalin.Common.ReportOutputParameters.ТипОтчета, Priravo.Calculation.Reports.DataOnForestFiresReportHelper.DataOnForestFiresReportId.ClassId.ToString());
                        }
                        // The record's LcId is returned as the report id in both branches.
                        MessageContext.Message.Body.OutputParameters.Add(Torsalin.Common.ReportOutputParameters.ИдОтчета, report2.RefRecord.LcId.ToString());
                    }
                    else
                    {
                        MessageContext.Message.Complete("Данные не найдены.", new Dictionary<string, string> { { "System", "5" } });
                    }


                }
                else
                {
                    // Completes the message with a "data not found" text when the join produced no
                    // rows.
                    MessageContext.Message.Complete("Данные не найдены.", new Dictionary<string, string> { { "System", "5" } });
                }
                }
            }

        /// <summary>
        /// Maps two fixed defPressId values to their own titles; every other value gets the third
        /// title.
        /// </summary>
        public override string PressId
            {
            get
                {
                if (MessageContext.Message.Body.Parameters["defPressId"].SystemType == "185af3b2-cc64-4ca7-8dca-5f8c1bbdca8f")
                    return "Данные о лесных пожарах";

                if (MessageContext.Message.Body.Parameters["defPressId"].SystemType == "75cb3e03-b0d8-485d-8358-200b8c88808c")
                    return "Данные о лесных пожарах (новая форма)";

                return "Данные о лесных пожарах (новая форма в место старой)";
                }
            }

        /// <summary>
        /// Base file name passed to the report overload.
        /// </summary>
        private string fileName = "RAPORT_O_POZHARAH_KOD";
        } 
    }
