/*
 * Builds a per-fire daily report for one territory as of a given end date, then hands the rows to
 * a Stimulsoft report. GenerateReport reads the territory and end-date parameters and queries
 * fires linked to that territory. For each fire it keeps the latest dynamics record up to the end
 * date and the aerial work records received by then. It flattens these into rows, sorts them
 * newest first, and registers them with the territory name and coordinate format. It compiles the
 * report only after the data and the variables are set.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Enums;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;

//Регионал Владивосток | Ежесуточная информация по пожарам на территории | PLTWO-771
namespace Priravo.Regional.Server.Report
{
    class ListFiresVladivostokTask : Torsalin.Server.Services.Reporting.MessageDrivenBaseReport
    {
        /// <summary>
        /// The database context must stay open until the rows are materialized, so all of the
        /// querying happens inside the using block.
        /// </summary>
        public override void GenerateReport()

        {
            // The territory id filters fires through their ZemliFires link and also looks up the
            // territory name near the end.
            var terIdParam = ParameterByName("TerId").GetValue<Guid>();
            // The end date is converted to universal time before it is compared with DateOb and
            // DataPolucheniaZanyatiya, which are the cutoffs for both the dynamics and the aerial
            // work records.
            var reportDateEnd = ParameterByName("ReportDateFinal").GetDateTime().ToUniversalTime();
            using (YasenClient cloudcontext = new YasenClient())
            {
                // The join and date filter run in the database. AsEnumerable switches to memory,
                // so grouping by fire, picking the newest dynamics record and the GroupJoin with
                // NaletWork all run client-side. The GroupJoin orders each fire's aerial work by
                // DataVyletaSam, then DataNachalaMeropriyatiya. KvartalNumber removes spaces and
                // then every character other than digits and commas, so "12, 14а" becomes "12,14".
                // When LatLongAconv is filled, it is split on commas and parsed invariantly, so
                // "43.1,131.9" gives 43.1 and 131.9. Otherwise the stored Latitude and Longitude
                // are used, or 0 if there is no record. FireStatus is checked in order. A burning
                // fire gives "throughgrass". With no extinguish date, the status is "zeroexhibit"
                // if aerial work exists and "noaccepted" if it does not. Anything else is
                // "isolated". Several fields are always emitted as empty strings or zero.
                var infoFires = (from fi in cloudcontext.Fires
                                 join zf in cloudcontext.ZemliFires on fi.Id equals zf.FiresId into lj
                                 from lt in lj.DefaultIfEmpty()
                                 join din in cloudcontext.Dinamika on fi.Id equals din.FiresId
                                 where lt.TerId == terIdParam && din.DateOb <= reportDateEnd
                                 select new { Fires = fi, Dinamika = din })
                    .AsEnumerable()
                    .GroupBy(x => x.Fires)
                    .Select(a => new
                    {
                        FireGroup = a.Key,
                        LastFireRec = a.Where(y => y.Dinamika.DateOb <= reportDateEnd).OrderByDescending(y => y.Dinamika.DateOb).FirstOrDefault()
                    })
                    .GroupJoin
                    (
                        cloudcontext.NaletWork.Where(y => y.DataPolucheniaZanyatiya <= reportDateEnd), x => x.FireGroup.Id, y => y.FiresId, (x, y) =>
                        new
                        {
                            x.FireGroup,
                            x.LastFireRec,
                            NaletWork = y.OrderBy(w => w.DataVyletaSam).ThenBy(w => w.DataNachalaMeropriyatiya).ToList(),

                        }
                    )
                    .AsEnumerable()
                    .Select(cls =>
                        new
                        {
                            KvartalNumber = cls.LastFireRec?.Dinamika.DinamikaKvartal.Select(y => Regex.Replace(y.Kvartal.Replace(" ", ""), "[^0-9, ]", "", RegexOptions.None)).FirstOrDefault() ?? "",
                            KvartalProjectName = cls.LastFireRec?.Dinamika.DinamikaKvartal.Select(y => $"{y.KvartalName} ({y.Leskhoz})").FirstOrDefault() ?? "",
                            Latitude = string.IsNullOrWhiteSpace(cls.LastFireRec?.Dinamika.LatLongAconv) ? cls.LastFireRec?.Dinamika.Latitude ?? 0 : decimal.Parse(cls.LastFireRec?.Dinamika.LatLongAconv.Split(',')[0], CultureInfo.InvariantCulture),
                            Longitude = string.IsNullOrWhiteSpace(cls.LastFireRec?.Dinamika.LatLongAconv) ? cls.LastFireRec?.Dinamika.Longitude ?? 0 : decimal.Parse(cls.LastFireRec?.Dinamika.LatLongAconv.Split(',')[1], CultureInfo.InvariantCulture),
                            OriginCoordinatesNumber = cls.FireGroup.SourceNumber ?? "",
                            FireNumber = cls.FireGroup.N.ToString() ?? "",
                            CreateDt = cls.FireGroup.CreateDt,
                            IsBurns = cls.LastFireRec?.Dinamika.IsBurns ?? false,
                            DateForestFire = cls.LastFireRec?.Dinamika.DateOb.ToString() ?? "",
                            CadastralNumber = "",
                            ProtectiveForestsCategory = "",
                            FireStatus = cls.LastFireRec?.Dinamika.IsBurns ?? false ? "throughgrass" :
                                         string.IsNullOrWhiteSpace(cls.FireGroup.ExtinguishDt.ToString())
                                         && cls.NaletWork.Count > 0 ? "zeroexhibit" :
                                         string.IsNullOrWhiteSpace(cls.FireGroup.ExtinguishDt.ToString()) && cls.NaletWork.Count == 0 ? "noaccepted" : "isolated",
                            DirectionWindWeatherDict = GetWindWeatherNameByValue(cls.LastFireRec?.Dinamika.Srveetr),
                            DirectionWindFireDict = GetWindFireNameByValue(cls.LastFireRec?.Dinamika.Srvetv),
                            RangeSpeedWindWeatherDict = GetWindSpeedWeatherRangeByValue(cls.LastFireRec?.Dinamika.Vetr),
                            RangeSpeedWindFireDict = GetWindSpeedFireRangeByValue(cls.LastFireRec?.Dinamika.Vtv),
                            RangeFireTempDict = GetFireTempRangeByValue(cls.LastFireRec?.Dinamika.VtTv),
                            RangePrecipitationDict = GetPrecipitationRangeByValue(cls.LastFireRec?.Dinamika.KolOsadka.ToString()),
                            RangeTempWeatherDict = GetWeatherTempRangeByValue(cls.LastFireRec?.Dinamika.TmpWV),
                            RangeFireTemperatureDict = GetFireTemperatureRangeByValue(cls.LastFireRec?.Dinamika.TmpTv),
                            FireWeatherRiskClassAvgDict = GetFireWeatherRiskClassAvgByValue(cls.LastFireRec?.Dinamika.AvgKdp.ToString()),
                            FireWeatherRiskClassMaxDict = GetFireWeatherRiskClassMaxByValue(cls.LastFireRec?.Dinamika.MaxKdp.ToString()),
                            CoordinatesFormatDict = "degrees",
                            DegreeTypeDict = "degree",
                            Origin_coordinates_number = cls.FireGroup.SourceNumber ?? "",
                            Fire_number = cls.FireGroup.N.ToString() ?? "",
                            Origin_ter = "",
                            Origin_region = "",
                            Origin_municipal_district = "",
                            Origin_urban_settlement = "",
                            Origin_rural_settlement = "",
                            FormatPointDict = "",
                            ProtectionStatusDict = "",
                            CategoryDangerousFireDict = "",
                            Deleted = "",
                            Center = 0m,
                            Radius = 0m,
                            DateForestFireBegin = cls.LastFireRec?.Dinamika.DateOb ?? ReferenceObjects.DefaultDateTimeOffsetUtcMin,
                            Saving_user_id = "",
                            YearOfCommission = 0,
                            Ozm_yesterday_temperature = 0,
                            Ozm_yesterday_humidity = 0,
                            Ozm_yesterday_humidity_percolation = 0,
                            Ozm_yesterday_humidity_minus_percolation = 0,
                            Ozm_yesterday_humidity_drought_indicator_inside_crown = 0,
                            Ozm_yesterday_humidity_drought_indicator_outside_crown = 0,
                            Ozm_yesterday_humidity_drought_indicator_general = 0,
                            Ozm_yesterday_humidity_ozm = 0,
                            Ozm_cur_temperature = 0,
                            Ozm_cur_humidity = 0,
                            Ozm_cur_humidity_percolation = 0,
                            Ozm_cur_humidity_minus_percolation = 0,
                            Ozm_cur_humidity_drought_indicator_inside_crown = 0,
                            Ozm_cur_humidity_drought_indicator_outside_crown = 0,
                            Ozm_cur_humidity_drought_indicator_general = 0,
                            Ozm_cur_humidity_ozm = 0,
                            FireRadiationPower = ""



                        })
                    .ToList();
                // The comparison is negated, so rows sort by CreateDt descending. A fire created
                // on the 5th comes before one created on the 3rd.
                infoFires.Sort((x, y) => -x.CreateDt.CompareTo(y.CreateDt));
                // The coordinate format comes from the report's own parameters and is exposed
                // through the coordRegData variable.
                var coordinateFormatStr = GetCoordinatesFormatEnumString(Report.ReportParameters.CoordinatesFormatEnum);
                // SingleOrDefault returns null when no unit has this id, which leaves terName
                // null. It throws if more than one unit matches.
                var terName = cloudcontext.TerritorialUnit.SingleOrDefault(te => te.Id == terIdParam)?.FullName;        
                // The row list is registered under the name NDataSet, which the report's data
                // bands bind to.
                Report.RegData("NDataSet", infoFires);
                Report.Dictionary.Variables["coordRegData"].ValueObject = coordinateFormatStr;
                Report.Dictionary.Variables["terRegData"].ValueObject = terName;
                // Compile runs last, so the compiled report sees the registered data set and both
                // variable values.
                Report.Compile();
            }

        }
    }
}
