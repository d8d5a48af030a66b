/*
 * Builds a weekly PDF report on large wildfires for one territory. It asks a fire calculation
 * service for per-level counts of emerging fires and a data client for fire records with their
 * history of registrations. It keeps fires whose largest earlier recorded square exceeds 50000,
 * which is 5 after the same divide by 10000 used for SQUARE, and merges records that share
 * coordinates. The rows are drawn as map labels, bound to a Stimulsoft template with many string
 * variables, exported to HTML, converted to PDF, compressed and stored in the base-class result
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Xml.Linq;
using Priravo.Calculation;
using Priravo.Common.Model.Adjustments;
using Priravo.Server.Model;
using Data.FormLo.Model;
using Data.Gis.Model;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;
using Stimulsoft.Report.Export;
using Yasen = Data.Galretia.Client;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Report task whose only work is GenerateReport; the territory id and the result fields come
    /// from MessageDrivenBaseReport.
    /// </summary>
    internal class FireDetectedSquareMore5HectareTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Runs in order: query and shape the data, render the label image, fill report variables,
        /// export HTML, then convert and encode to PDF. Every variable must be added before
        /// StreamExport, or the template renders without it.
        /// </summary>
        public override void GenerateReport()
        {
            // The task's id serves as the territory id for both the fire-count calculation and the
            // dynamics query, so both cover the same territory.
            var terIdParam = taskGuidNeeded;

            var stimulSoft = new StimulsoftReport("FireDetectedSquareMore5HectareTask");
            
            var yasenClient = new YasenDataClient();
            // Window is the previous seven whole days: run on 10 March, it spans 3 March 00:00:00
            // to 9 March 23:59:59, since dateEnd is today's midnight minus one second.
            var dateBegin = TorsalinDate.Now.Date.AddDays(-7);
            var dateEnd = TorsalinDate.Now.Date.AddSeconds(-1);


            // The result is split below into region, union, district, Mo and RfSquareIlliquid
            // parts; any part may be null, which the later null checks allow for.
            var reportFireNumber = CalcTeritorryFire.CalculateFireNumber(terIdParam, dateBegin, dateEnd, CalcCountType.NumberOfEmergingFire, "*");


            // Per fire: take the earliest year among its Dinamika dates (at least one entry is
            // needed, as Min over an empty int sequence throws). If that year differs from the
            // fire's own year, the cutoff is 1 January of the fire's year, else the fire's own
            // registration date. Only Dinamika entries strictly before the cutoff count, and fires
            // with none are dropped. Example: fire on 2023-05-10 with history from 2022 gives
            // cutoff 2023-01-01. Then square is the largest square among them, s their latest
            // date, and only square > 50000 is kept.
            var reportData = yasenClient.Dinamika_GetByDate(terIdParam, dateBegin, dateEnd)
                .Select(f => new { f, d = f.Dinamika.ToList()})
                .Select(a => new {a, d = a.d.Select(x => x.DateRegistration.Year).Min()})
                .Select(a => new {a, d = a.d != a.a.f.DateRegistration.Year ? new DateTime(a.a.f.DateRegistration.Year, 1, 1, 0, 0, 0) : a.a.f.DateRegistration})
                .Select(a => new { a, d = a.a.a.f.Dinamika.Where(x => x.DateRegistration < a.d)})
                .Where(a => a.d.Any())
                .Select(a => new { a, square = a.d.Max(x => x.Square) })
                .Select(a => new { a, d = a.a.d.Max(x => x.DateRegistration),  square = a.square })
                .Where(x => x.square > 50000)
                .Select(a => new { MONTH = a.a.a.a.a.a.f.DateRegistration.ToString("MMMM"), DBEGIN = a.a.a.a.a.a.f.DateRegistration.Day.ToString().PadLeft(2, '0'), DBEGINMONTH = a.a.a.a.a.a.f.DateRegistration.Month.ToString().PadLeft(2, '0'), SQUARE = a.square / 10000m, X = a.a.a.a.a.a.f.Longitude, Y = a.a.a.a.a.a.f.Latitude, a.a.a.a.a.a.f.Latitude, a.a.a.a.a.a.f.Longitude, a.a.a.a.a.a.f.SourceData, a.a.a.a.a.a.f.RFCode, a.a.a.a.a.a.f.RFSquare, a.a.a.a.a.a.f.RFClass, a.a.a.a.a.a.f.Area, a.a.a.a.a.a.f.FederalDistrictName, a.a.a.a.a.a.f.RegionName, a.a.a.a.a.a.f.DistictName, s = a.d })
                .GroupBy(x => new {x.X, x.Y}, (fi, el) => new
                {
                    MONTH = el.First().MONTH,
                    DBEGIN = el.First().DBEGIN,
                    DBEGINMONTH = el.First().DBEGINMONTH,
                    el.First().X,
                    el.First().Y,
                    el.First().Latitude,
                    el.First().Longitude,
                    BEGINTIME = el.Min(x => x.s),
                    ENDTIME = el.Max(x => x.s),
                    SUMSQUARE = el.Sum(x => x.SQUARE),
                    el.First().SourceData,
                    RFCODE = el.First().RFCode,
                    RFSQUARE = el.First().RFSquare,
                    RFCLASS = el.First().RFClass,
                    AREA = el.First().Area,
                    el.First().FederalDistrictName,
                    el.First().RegionName,
                    el.First().DistictName
                }).ToList();

            var FireNumberRegion = reportFireNumber.Region;
            var FireNumberUnionSubject = reportFireNumber.Union;
            var FireNumberDistrict = reportFireNumber.District;
            var FireNumberMo = reportFireNumber.Mo;
            var FireNumberRfSquareIlliquid = reportFireNumber.RfSquareIlliquid;

            // Federation-level values are fixed at zero here, so every RUSSIANFEDERATION variable
            // below exports "0".
            var FireNumberRussianFederation = 0;
            var FireNumberFromBeginYearRussianFederation = 0;
            var FireNumberFromBeginSeasonRussianFederation = 0;
            decimal FireCountSquareRussianFederation = 0;


            // X and Y are nullable, so Min over an empty list yields null and the title falls back
            // to 0,0. Each label puts SUMSQUARE through Convert.ToInt32, which rounds halves to
            // even: 7.5 becomes 8 and 6.5 becomes 6.
            var fndrawing = DrawingService.GetDrawingImage(new DrawingSettings { Title = "", TitleX = reportData.Min(x => x.X) ?? 0, TitleY = reportData.Min(x => x.Y) ?? 0, TitleHeight = 8000 }, reportData.Select(row => new SimpleLayout { X = row.X, Y = row.Y, Text = $"В {row.MONTH} месяце отмечалось появление {Convert.ToInt32(row.SUMSQUARE).ToString().Replace(",", ".")}-га пожара", Height = 64, IsBold = false }).ToList(), DateTime.Now.ToTimestamp());

            // The grouped list is the data source the template reads under the name Body.
            stimulSoft.Report.RegBusinessObject("Body", reportData);


            // The image goes in as Base64 text; a variable with this same name is added again
            // below, encoded through StimulsoftReport.GetBase64.
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FDSQMTDR", "FND", "System.String", Convert.ToBase64String(fndrawing.ImageBytes)));

            // All four title variables carry the same text.
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("TITLETER1", "FND", "System.String", "ЛЕСНЫХ ПОЖАРОВ"));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("TITLETER2", "FND", "System.String", "ЛЕСНЫХ ПОЖАРОВ"));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("TITLETER3", "FND", "System.String", "ЛЕСНЫХ ПОЖАРОВ"));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("TITLETER4", "FND", "System.String", "ЛЕСНЫХ ПОЖАРОВ"));


            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FDSQMTDR", "FND", "System.String", StimulsoftReport.GetBase64(fndrawing.ImageBytes)));
            // The four region variables all receive the same region count; several of these names
            // are added again further down with other values or categories.
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERREGION", "FNDB", "System.String", FireNumberRegion.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINYEARREGION", "FNDB", "System.String", FireNumberRegion.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINSEASONREGION", "FNDB", "System.String", FireNumberRegion.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUAREREGION", "FNDB", "System.String", FireNumberRegion.ToString()));


            // The union-level count fills all four union variables in the same way.
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERUNIONSUBJECTRF", "FNDB", "System.String", FireNumberUnionSubject.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINYEARUNIONSUBJECTRF", "FNDB", "System.String", FireNumberUnionSubject.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINSEASONUNIONSUBJECTRF", "FNDB", "System.String", FireNumberUnionSubject.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUAREUNIONSUBJECTRF", "FNDB", "System.String", FireNumberUnionSubject.ToString()));

            // District and Mo counts fill their variables the same way; FireCountSquare gets the
            // Mo count under category FND.
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERDISTRICT", "FNDB", "System.String", FireNumberDistrict.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINYEARDISTRICT", "FNDB", "System.String", FireNumberDistrict.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINSEASONDISTRICT", "FNDB", "System.String", FireNumberDistrict.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUAREDISTRICT", "FNDB", "System.String", FireNumberDistrict.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FireCountSquare", "FND", "System.String", FireNumberMo.ToString()));


            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBER", "FNDB", "System.String", FireNumberMo.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINYEAR", "FNDB", "System.String", FireNumberMo.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINSEASON", "FNDB", "System.String", FireNumberMo.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUARE", "FND", "System.String", FireNumberMo.ToString()));

            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERRUSSIANFEDERATION", "FNDB", "System.String", FireNumberRussianFederation.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINYEARRUSSIANFEDERATION", "FNDB", "System.String", FireNumberFromBeginYearRussianFederation.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINSEASONRUSSIANFEDERATION", "FNDB", "System.String", FireNumberFromBeginSeasonRussianFederation.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUARERUSSIANFEDERATION", "FNDB", "System.String", FireCountSquareRussianFederation.ToString()));


            // Square variables use RfSquareIlliquid.SquareIlliquid rounded by Convert.ToInt32, or
            // 0 when the level named in the test is null; note the test checks that level, not
            // RfSquareIlliquid.
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUARE", "FND", "System.String", Convert.ToInt32(FireNumberRegion == null ? 0 : FireNumberRfSquareIlliquid.SquareIlliquid).ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUAREREGION", "FND", "System.String", Convert.ToInt32(FireNumberRegion == null ? 0 : FireNumberRfSquareIlliquid.SquareIlliquid).ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUAREUNIONSUBJECTRF", "FND", "System.String", Convert.ToInt32(FireNumberUnionSubject == null ? 0 : FireNumberRfSquareIlliquid.SquareIlliquid).ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUAREDISTRICT", "FND", "System.String", Convert.ToInt32(FireNumberDistrict == null ? 0 : FireNumberRfSquareIlliquid.SquareIlliquid).ToString()));


            // These properties are strings, so they pass through as is, with "0" when the level
            // result is null.
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINYEARDISTRICT", "FNDB", "System.String", FireNumberDistrict == null ? "0" : FireNumberDistrict.FireCountLastYearWithResultFromBeginningYear));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINYEAR", "FNDB", "System.String", FireNumberMo == null ? "0" : FireNumberMo.FireCountLastYearWithResultFromBeginningYear));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINYEARRUSSIANFEDERATION", "FNDB", "System.String", FireNumberRussianFederation.ToString()));


            // Same squares as above, unrounded, under category FNDB.
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUAREDISTRICT", "FNDB", "System.String", FireNumberDistrict == null ? "0" : FireNumberRfSquareIlliquid.SquareIlliquid.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUARE", "FNDB", "System.String", FireNumberMo == null ? "0" : FireNumberRfSquareIlliquid.SquareIlliquid.ToString()));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRECOUNTSQUARERUSSIANFEDERATION", "FNDB", "System.String", "0"));


            // FireCountCurrentYearWithResult fills the season variables, again "0" for a null
            // level.
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINSEASONDISTRICT", "FNDB", "System.String", FireNumberDistrict == null ? "0" : FireNumberDistrict.FireCountCurrentYearWithResult));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINSEASON", "FNDB", "System.String", FireNumberMo == null ? "0" : FireNumberMo.FireCountCurrentYearWithResult));
            stimulSoft.Report.Dictionary.Variables.Add(new StiVariable("FIRENUMBERFROMBEGINSEASONRUSSIANFEDERATION", "FNDB", "System.String", FireNumberRussianFederation.ToString()));


            // The license string is read from the Application configuration section and passed
            // into the HTML-to-PDF conversion below.
            var wkhtmltopdfLicense = ConfigurationService.GetValue("Application", "wkhtmltopdfLicense").Value;

            var settings = new StiHtmlExportSettings();
            var service = new StiHtmlExportService();
            // VirtualPath "/" is an HTML export parameter, set before StreamExport runs.
            stimulSoft.HtmlExportParameters.AddRow("VirtualPath", @"/");

            stimulSoft.StreamExport(stimulSoft.Client, settings, service);

            // StreamString holds the HTML produced by the export call just above.
            var content = stimulSoft.StreamString;

            string fileName;
            // The HTML becomes a PDF whose stream buffer is compressed and then UTF-encoded into
            // ReportDataResult.
            ReportDataResult = UtfEncoder.UtfEncode(Utility.CompressPdfStringLo(Utility.ConvertHtmlToPdf(content, wkhtmltopdfLicense, out fileName).OutputStream.GetBuffer()));
            // The stored name is fixed, so every run of this task yields the same file name.
            ReportFileName = "FireDetectedSquareMore5HectareTask" + @".pdf";
        }
    }
}
