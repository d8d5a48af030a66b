/*
 * Builds a monthly fire-danger diary report for one territory from weather, ALO, fire and
 * detection-form records read from the database. GenerateReport reads the job parameters, loads
 * the month's weather rows, picks one ALO coefficient and builds one record per day. It then walks
 * the days newest first, computing kpp through KppHelper and kpo through CalculateKpo, which calls
 * CalculateWindValue when meteoscales are used. The results go into a single DataTable where each
 * row holds one measure spread over day columns, with totals, fire areas, detected-fire areas and
 * grouped summary rows; the DataSet is then passed to SetReportData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using Priravo.Calculation;
using Priravo.Common.Helpers;
using Data.Galretia.Model.Old;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;
using ValueType = Torsalin.Common.Reporting.ValueType;
using Weather = Data.Galretia.Model.Old.Weather;

namespace Priravo.Regional.Server.Report
{
    [Guid("F6030B56-E949-4D38-A1BF-874E9B29119C")]
    public sealed partial class FireDangerDiaryTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Produces the report from JobParameters, which must contain Year, Month,
        /// METEO_MethodValue, METEO_UseMeteoscales and TerId; each is converted here, so a missing
        /// key or an unconvertible value stops generation with an exception.
        /// </summary>
        public override void GenerateReport()
        {
            using (var oc = this.CreateOldYasenDbContext())
            {
                var rowData = JobParameters;
                var year = Convert.ToInt32(rowData["Year"]);
                var month = Convert.ToInt32(rowData["Month"]);
                var meteoMethodValue = Convert.ToInt32(rowData["METEO_MethodValue"]);
                var meteoUseMeteoscales = Convert.ToBoolean(rowData["METEO_UseMeteoscales"]);
                Guid terId;
                // TerId must be stored as a string, because of the cast; a missing, unparsable or
                // empty Guid all end in the same exception.
                if (rowData.ContainsKey("TerId") && Guid.TryParse((string)rowData["TerId"], out terId))
                {
                    if (terId == Guid.Empty)
                    {
                        throw new Exception("Не задан параметр TerId");
                    }
                }
                else
                {
                    throw new Exception("Не задан параметр TerId");
                }

                // Maps the territory to the meteostation Guid that identifies its ALO records in
                // the query below.
                var aloId = this.terId2aloId[terId];

                // Метеоданные за отчетный период
                var meteoDatas = oc.Meteo.Where(x => x.Year == year && x.Month == month && x.MeteoMethodValue == meteoMethodValue).ToList()
                    .Where(x => x.Ter.HasValue && x.Ter.Value == terId).OrderByDescending(x=>x.Date).ThenByDescending(x=>x.Time);

                // Keeps ALO records whose validity period overlaps the report month: started
                // before the first day of the next month (for month 12 that is January 1 of year +
                // 1) and either open-ended or ending on or after the first day of the report
                // month.
                var aloInfos = (from o1 in oc.MeteostationALO
                            where o1.MeteostationGuid == aloId && o1.DateStart < new DateTime(month == 12 ? year + 1 : year, month <= 11 ? month + 1 : 1, 1)
                                  && (o1.DateEnd == null || o1.DateEnd >= new DateTime(year, month, 1))
                    select o1).ToList();

                // В новой структуре в одном месяце может быть 2 значения АЛО, в этом случае в этом отчете используем АЛО, измеренное меньше, чем 26 суток назад
                var dateAlo25DaysBefore = new DateTime(year, month, Math.Min(26, DateTime.DaysInMonth(year, month))).AddDays(-25);
                // The reference date always falls on day 1 of the report month, because every
                // month has at least 26 days and 26 minus 25 days gives the 1st; the first record
                // in query order that covers that day is used.
                var aloInfo = aloInfos.FirstOrDefault(x => x.DateStart <= dateAlo25DaysBefore &&
                    (
                        x.DateEnd.HasValue == false
                        || x.DateEnd >= dateAlo25DaysBefore
                        ));
                // With no matching ALO record the coefficient is 0, so the hour budget used for
                // kaloAvgHours becomes 0.
                double meteoKAlo = aloInfo!=null ? aloInfo.Alo : 0.0;
                var meteoDatasNoDuplicates = GetMeteoDataNoDuplicates(meteoDatas, aloInfo);
                // The month's meteoscale rows serve two purposes: per-day values when
                // METEO_UseMeteoscales is set, and the scale table used for the wind thresholds in
                // CalculateKpo.
                var meteoscales = oc.Meteoscale.Where(x => x.Year == year && x.Month == month && x.Ter == terId).ToList();
                var scale = MeteoHelper.CreateMeteoscale(terId, meteoscales);
                // Сгрупировать метеоданные по каждому дню
                var dataByDay = meteoDatasNoDuplicates.Select(
                    s => new
                        {
                            date = s.Date,
                            precipitation = meteoUseMeteoscales ? meteoscales.Where(w => w.Date == s.Date && w.Key == Meteoscale.PRECIPITATION_KEY).Select(x => x.Value).FirstOrDefault() : s.PrecipitationAvg,
                            temperature = meteoUseMeteoscales ? meteoscales.Where(w => w.Date == s.Date && w.Key == Meteoscale.TEMRERATURE_KEY).Select(x => x.Value).FirstOrDefault() : s.TemperatureAvg,
                            dewPoint = meteoUseMeteoscales ? meteoscales.Where(w => w.Date == s.Date && w.Key == Meteoscale.DEW_POINT_KEY).Select(x => x.Value).FirstOrDefault() : s.DewPointAvg,
                            windSpeed = meteoUseMeteoscales ? meteoscales.Where(w => w.Date == s.Date && w.Key == Meteoscale.WIND_SPEED_KEY).Select(x => x.Value).FirstOrDefault() : s.WindSpeedAvg,
                            kaloAvg = meteoKAlo,
                            kaloAvgHours = s.Date.Month >= month ? Math.Max(0.0, meteoKAlo * 24 - (s.Count == 0 ? 0 : (oc.Fires.Where(f => f.Date.Value.Date == s.Date 
                                            && f.TypeAB == -1 
                                            && f.Kfh != null
                                            && f.Kfh != (short)FiresKFH.ShortOut
                                            && f.Time.HasValue == true
                                            && f.DateExtinction.HasValue == true
                                            && f.TimeExtinction.HasValue == true
                                            ).ToList().Where(x => x.Date.Value.Date.Add(x.Time.Value).Date == x.Date.Value.Date).Sum(x => ((x.DateExtinction.Value - x.Date.Value).TotalHours - x.TimeExtinction.Value.TotalHours)) / s.Count + s.Count - 1))) : s.Date.Month < month ? meteoKAlo * 24 : 0,
                            daysFromLastRain = s.DaysFromLastRain,
                            daysFromTemperaurePeak = s.DaysFromTemperaurePeak,
                            westows = s.Westows,
                            relativeHumidityAvg = s.RelativeHumidityAvg, // Влажность
                            pressureAvg = s.PressureAvg,
                            fires = oc.Fires.Where(f => f.Date.Value.Date == s.Date && f.TypeAB == -1).ToList(),
                            fireAreaWithoutForest = s.FireAreaWithoutForest, // Сгоревшая площадь открытых пространств
                            fireCount = s.FiresCount // # Возгорания открытых пространств
                        }).OrderByDescending(x => x.date).ToList();

                // Counts consecutive processed days with kpo below 300; the TakeWhile below reads
                // it while the Select updates it.
                var kpoDays = 0;
                // Расчитать нужные параметры по каждому дню
                var data =
                    dataByDay.TakeWhile(
                        s =>
                            kpoDays < 5)
                        .Select(
                            s =>
                                {
                                    // kpp for a day is computed only from the days strictly before
                                    // it.
                                    double kpp = KppHelper.CalculateKpp(dataByDay.Where(k => k.date < s.date).ToList(), s.date);
                                    int windSum53;
                                    int windSum108;
                                    int windSum205;
                                    int windSum310;
                                    // The precipitation weighted-sum scale supplies the wind
                                    // thresholds that CalculateWindValue uses; the four wind sums
                                    // come back through out parameters and are stored with the
                                    // day.
                                    decimal kpo = CalculateKpo(dataByDay, s.date,meteoUseMeteoscales, scale.FirstOrDefault(x=>x.Key == MeteoHelper.Scale.PRECIPITATION_WEIGHTED_SUM),out windSum53,out windSum108,out windSum205,
                                        out windSum310
                                        );
                                    // The counter grows on each day with kpo below 300 and resets
                                    // on any day with kpo of 300 or more. Because TakeWhile and
                                    // Select run lazily, one element at a time before ToList,
                                    // enumeration stops right after the fifth such day in a row,
                                    // so older days of the month can be left out. Making either
                                    // step eager would break this.
                                    kpoDays = kpo < 300 ?  kpoDays+1 : 0;
                            return
                                new
                                    {
                                        date = s.date,
                                        // #Дата
                                        precipitation = s.precipitation, // Осадки
                                        temperature = s.temperature, // Температура
                                        dewPoint = s.dewPoint, // Точка росы
                                        daysFromLastRain = s.daysFromLastRain, // Период без осадков
                                        daysFromTemperaurePeak = s.daysFromTemperaurePeak,
                                        kpp = kpp, // КПП
                                        kppDay = kpp > 300 ? 1 : 0, // Горимость > 300
                                        kpo = kpo,
                                        relativeHumidityAvg = s.relativeHumidityAvg, // Влажность
                                        pressureAvg = s.pressureAvg,
                                        windAvg = s.windSpeed, // Средний ветер
                                        windSum53 = windSum53,
                                        windSum108 = windSum108,
                                        windSum205 = windSum205,
                                        windSum310 = windSum310,
                                        // (Сумма индексов * АЛО * 24) - (Суммарное время локализации по дням * количество локализации/ количество возгораний)
                                        kaloAvgHours = s.kaloAvgHours, // Время горения по АЛО - Время горения по возгораниям
                                        kaloAvgHoursFire = s.fires.Where(x=> x.Time.HasValue && x.DateExtinction.HasValue && x.TimeExtinction.HasValue )
                                                .Sum(x => ((x.DateExtinction.Value - x.Date.Value).TotalHours - x.TimeExtinction.Value.TotalHours)),
                                        fires = s.fires,
                                        fireCount = s.fireCount // # Возгорания открытых пространств
                                    }; })
                        .Where(k => k.date.Month==month
                              ).ToList();
                // Upper bound shared by the detected-fire and new-fire queries; both lower bounds
                // are strictly after midnight at the start of the previous month's last day.
                var nextMonthStart = new DateTime(year, month, 1).AddMonths(1);
                // Детектированные возгарания
                var dectectFires = oc.FormLO.Where(x => x.Date.HasValue
                    && x.Ter == terId
                    && x.Date.Value>new DateTime(year, month, 1).AddDays(-1) && x.Date.Value<nextMonthStart
                    && x.FormIO!=null && (x.FormIO.Actions & (int)FormIOActions.FireExtinguish)>0).ToList();

                // Новые возгарания
                var newFires = oc.Fires.Where(x=>x.Date.HasValue && x.TypeAB == -1 && x.Date.Value > new DateTime(year, month, 1).AddDays(-1) && x.Date.Value < nextMonthStart);
                
                // Only one table, daysData, is built. Every row below is created from it, so the
                // cell names used (C1.., R1, T2, itog1C1 and the rest) have to exist as columns of
                // that table.
                using (var dt = new System.Data.DataSet())
                {
                    var rep = dt.Tables.Add("daysData");
                    Torsalin.Common.Reporting.DataGenerator.SetOriginalRows(rep, data, new string[] { "kaloAvgHours", "fires", "kaloAvgHoursFire", "kpp","kppDay" , "kpo"},
                        new[] {
                            new DataColumnCast("precipitation", (r, y) => r.precipitation=Convert.ToDouble(y)),
                            new DataColumnCast("temperature", (r, y) => r.temperature=Convert.ToDouble(y)),
                            new DataColumnCast("dewPoint", (r, y) => r.dewPoint=Convert.ToDouble(y)),
                            new DataColumnCast("relativeHumidityAvg", (r, y) => r.relativeHumidityAvg=Convert.ToDouble(y)),
                            new DataColumnCast("pressureAvg", (r, y) => r.pressureAvg=Convert.ToDouble(y)),
                            new DataColumnCast("windAvg", (r, y) => r.windAvg=Convert.ToDouble(y)),
                            new DataColumnCast("windSum53", (r, y) => r.windSum53=Convert.ToInt32(y)),
                            new DataColumnCast("windSum108", (r, y) => r.windSum108=Convert.ToInt32(y)),
                            new DataColumnCast("windSum205", (r, y) => r.windSum205=Convert.ToInt32(y)),
                            new DataColumnCast("windSum310", (r, y) => r.windSum310=Convert.ToInt32(y)),
                            
                        });
                    var precipitationDr = rep.NewRow();
                    var temperatureDr = rep.NewRow();
                    var dewPointDr = rep.NewRow();
                    var kppDayDr = rep.NewRow();
                    var kppDr = rep.NewRow();
                    var kpoDr = rep.NewRow();
                    var winAvgDr = rep.NewRow();
                    var newFiresDr = rep.NewRow();
                    var dectectFiresDr = rep.NewRow();
                    // Slots used: 2 precipitation sum, 3 temperature mean, 4 dew point mean, 7
                    // wind mean, 8 to 11 wind sums, 12 count of kpp days above 300, 13 kpp sum, 14
                    // kpo sum, 15 mean and 16 total of new-fire area.
                    decimal[] totals = new decimal[28];
                    int x;
                    // Writes at most 27 days into C1..C27. Since data is newest first, C1 is the
                    // latest day. Null weather values are written and summed as 0, and kpo is
                    // capped at 9999 both in its cell and in its total.
                    for (x = 1; x <= data.Count && x < 28; x++)
                    {
                        precipitationDr["C" + x] = data[x-1].precipitation ?? 0;
                        temperatureDr["C" + x] = data[x - 1].temperature ?? 0;
                        dewPointDr["C" + x] = data[x - 1].dewPoint ?? 0;
                        kppDayDr["C" + x] = data[x - 1].kppDay;
                        kppDr["C" + x] = data[x - 1].kpp;
                        kpoDr["C" + x] = Math.Min(data[x - 1].kpo, 9999);
                        winAvgDr["C" + x] = data[x - 1].windAvg ?? 0;
                        inc(ref totals[2], (data[x - 1].precipitation ?? 0));
                        inc(ref totals[3], (data[x - 1].temperature ?? 0));
                        inc(ref totals[4], (data[x - 1].dewPoint ?? 0));
                        inc(ref totals[7], (data[x - 1].windAvg ?? 0));
                        inc(ref totals[8], data[x - 1].windSum53);
                        inc(ref totals[9], data[x - 1].windSum108);
                        inc(ref totals[10], data[x - 1].windSum205);
                        inc(ref totals[11], data[x - 1].windSum310);
                        inc(ref totals[12], data[x - 1].kppDay);
                        inc(ref totals[13], data[x - 1].kpp);
                        inc(ref totals[14], (double)Math.Min(data[x - 1].kpo, 9999));
                        winAvgDr["R" + x] = data[x - 1].windSum53;
                        winAvgDr["T" + x] = data[x - 1].windSum108;
                        winAvgDr["V" + x] = data[x - 1].windSum205;
                        winAvgDr["X" + x] = data[x - 1].windSum310;
                    }
                    // After the loop, x is one past the last written day, so days equals
                    // min(data.Count, 27).
                    var days = x - 1;
                    // Precipitation stays a sum, while the other weather values become means
                    // rounded to whole numbers. Each wind sum is then replaced by mean wind times
                    // days minus the sum: with a mean of 3, 20 days and windSum53 of 20, the total
                    // becomes 60 - 20 = 40.
                    if (days > 0)
                    {
                        totals[2] = Math.Round(totals[2], 0);
                        totals[3] = Math.Round(totals[3] / days, 0);
                        totals[4] = Math.Round(totals[4] / days, 0);
                        totals[5] = Math.Round(totals[5] / days, 0);
                        totals[6] = Math.Round(totals[6] / days /10, 0);
                        totals[7] = Math.Round(totals[7] / days , 0);
                        //инвертируем сумму скоростей ветра
                        totals[8] = (int)totals[7] * days - totals[8];
                        totals[9] = (int)totals[7] * days- totals[9];
                        totals[10] = (int)totals[7] * days-totals[10];
                        totals[11] = (int)totals[7] * days-totals[11];
                    }
                    // New fires are kept only on days that appear in data, matched by day and
                    // month, then summed per date. The list follows the order in which each date
                    // first appears, not a sorted order.
                    var newFiresList = newFires.AsEnumerable().Where(fire =>
                            data.Any(dt1 => dt1.date.Day == fire.Date.Value.Day && dt1.date.Month == fire.Date.Value.Month))
                        .Select(f => new
                        {
                            date = f.Date.Value.Date,
                            fireAreaWithoutForest = f.FireAreaWithoutForest, // Сгоревшая площадь открытых пространств
                            fireCount = f.FiresCount // # Возгорания открытых пространств
                        }).GroupBy(a => a.date).Select(s => new
                        {
                            date = s.Key.Date,
                            fireAreaWithoutForest = s.Sum(f => f.fireAreaWithoutForest), // Сгоревшая площадь открытых пространств
                            fireCount = s.Sum(f => f.fireCount) // # Возгорания открытых пространств
                        }).ToList();
                    // One slot per new-fire day, so positive areas can be totalled below; days
                    // with a null area contribute nothing.
                    double[] fires = new double[31];
                    for (x = 1; x <= newFiresList.Count && x <= 31; x++)
                    {
                        // Days 1 to 9 go to columns newFire01..newFire09 and later ones to C10
                        // onward; a null area is shown as -99.
                        newFiresDr[String.Format((x>=10 ? "C{0}" : "newFire0{0}"), x)] = newFiresList[x - 1].fireAreaWithoutForest ?? -99;
                        var newFire = newFiresList[x - 1].fireAreaWithoutForest;
                        if (newFire != null)
                        {
                            fires[x - 1] += Convert.ToDouble(newFire.Value);
                        }
                    }

                    // Only days with a positive area count. For areas 2, 0 and 4 the total is 6
                    // over 2 days, giving a mean of 3 in totals[15].
                    int fireKeys = 0;
                    totals[16] = 0;
                    foreach (var time in fires)
                    {
                        if (time > 0)
                        {
                            totals[16] += (decimal)time;
                            fireKeys += 1;
                        }
                    }

                    totals[15] = fireKeys == 0 ? 0 : totals[16] / fireKeys;
                    
                    // Fills C1..C27 with the area of each detected fire, taken from the first land
                    // geodata struct of its form; -1 is written when CalculateSquare returns null.
                    for (x = Math.Min(dectectFires.Count, 27); x >= 1; x--)
                    {
                        dectectFiresDr["C" + x] = DataCalculations.CalculateSquare(dectectFires[x-1].FormLOGeodataLand.Select(z => z.Struct).FirstOrDefault())??(-1);
                    }

                    // Groups the written days by their kpo value, in the order each value first
                    // appears (newest day first). For each group it counts days with kpp above 300
                    // and sums fireCount over those days.
                    var itogData = data.GroupBy(d => d.kpo).Select(s => new
                        {
                            kpo = s.Key,
                            days1 = s.Count(d => d.kpp > 300),
                            fires = s.Where(d => d.kpp > 300).Sum(d => d.fireCount),
                            workedout = s.Where(d => d.kpp > 300).Sum(d => (int?) d.fireCount) ?? 0
                        }).ToList();
                    DataRow itog1Dr = rep.NewRow();
                    DataRow itog2Dr = rep.NewRow();
                    DataRow itog3Dr = rep.NewRow();
                    // Up to nine groups fill the three summary rows: kpo value, day count and fire
                    // count.
                    for (x = 0; x < itogData.Count && x < 9; x++)
                    {
                        itog1Dr["itog1C" + (x + 1)] = itogData[x].kpo;
                        itog2Dr["itog2C" + (x + 1)] = itogData[x].days1;
                        itog3Dr["itog3C" + (x + 1)] = itogData[x].fires;
                    }
                    
                    // Column pairs R1/R2 and T1/T2 hold a caption and its total.
                    precipitationDr["R2"] = totals[2];
                    precipitationDr["R1"] = "Сумма";
                    precipitationDr["T1"] = "Среднее";
                    temperatureDr["T2"] = totals[3];
                    dewPointDr["T2"] = totals[4];
                    winAvgDr["T2"] = totals[7];
                    winAvgDr["R1"] = "Cумма";
                    winAvgDr["T1"] = "сред.";
                    winAvgDr["V1"] = "сред.";
                    winAvgDr["X1"] = "сред.";
                    winAvgDr["R2"] = totals[8];
                    // T2 of the wind row ends up holding totals[9], because this write replaces
                    // the totals[7] value set just above.
                    winAvgDr["T2"] = totals[9];
                    winAvgDr["V2"] = totals[10];
                    winAvgDr["X2"] = totals[11];
                    kppDayDr["T2"] = totals[12];
                    kppDayDr["R1"] = "Сумма старше 300";
                    kppDr["T2"] = totals[13];
                    kppDr["R1"] = "Сумма дней старше 300 подряд";

                    kpoDr["T2"] = totals[14];
                    kpoDr["R1"] = "Сумма";
                    newFiresDr["C28"] = totals[16];
                    newFiresDr["C29"] = totals[15];

                    // Rows are added in this fixed order, so their position in the table tells
                    // which measure each one holds.
                    rep.Rows.Add(precipitationDr);
                    rep.Rows.Add(temperatureDr);
                    rep.Rows.Add(dewPointDr);
                    rep.Rows.Add(kppDayDr);
                    rep.Rows.Add(kppDr);
                    rep.Rows.Add(kpoDr);
                    rep.Rows.Add(winAvgDr);
                    rep.Rows.Add(newFiresDr);
                    rep.Rows.Add(dectectFiresDr);
                    rep.Rows.Add(itog1Dr);
                    rep.Rows.Add(itog2Dr);
                    rep.Rows.Add(itog3Dr);
                    // The report date is the first day of the report month.
                    SetReportValue("Ter", terId);
                    SetReportValue("Date", new DateTime(year, month, 1));
                    SetReportData(dt);
                }
            }
        }

        /// <summary>
        /// Computes kpo for one date from up to 25 distinct earlier dates in dataByDay, which is
        /// expected to be newest first. With meteoscales it uses a wind-weighted formula and fills
        /// the four wind sums. Otherwise it picks coefficients from the count of dry days, and the
        /// wind sums stay 0.
        /// </summary>
        private decimal CalculateKpo(IEnumerable<dynamic> dataByDay, DateTime date, bool useMeteoscales, MeteoHelper.Scale precipitationWeighted, out int windSum53, out int windSum108, out int windSum205, out int windSum310)
        {
            windSum53 = 0;
            windSum108 = 0;
            windSum205 = 0;
            windSum310 = 0;
            // Each entry groups the records that share one date; the code reads the last or first
            // element of a group as that date's values.
            var datesForCheck = new List<IGrouping<DateTime, dynamic>>();
            var lastDateIndex = 0;
            var daysWithoutPrec = 0;
            var rainFound = false;
            // Starting one day after the target date makes the first gap count 2. With the target
            // on day 10, dry days 9 and 8, and rain on day 7, daysWithoutPrec is 2 + 1 = 3; after
            // the first rain, gaps stop being added.
            var previousDate = date.AddDays(1);
            foreach (var value in dataByDay.Where(x => x.date < date).GroupBy(x=>(DateTime)x.date))
            {
                if (lastDateIndex >= 25)
                    break;
                datesForCheck.Add(value);
                if(value.Last().precipitation>0)
                    rainFound = true;
                else if (!rainFound)
                {
                    daysWithoutPrec += previousDate.Subtract(value.Key.Date).Days;    
                }
                previousDate = value.Key;
                lastDateIndex += 1;
            }

            if (useMeteoscales)
            {
                double a1 = 1250;
                double b1 = 190;
                int deltaDays = 0;
                foreach (var item in datesForCheck)
                {
                    // CalculateWindValue returns 0 to 3. For those values the squared terms
                    // truncate to 1 for the 53 and 108 sums, to 1 for 205 except at 3 (which gives
                    // 0), and to 0 for 310. Each checked date therefore adds about 1 to three of
                    // the sums.
                    var windCoeff = Math.Pow((54 - CalculateWindValue(item.Last().windSpeed, precipitationWeighted)) / 50.9, 2);
                    windSum53 += windCoeff <= 0 ? 0 : (int)windCoeff;
                    var windpCoeff = Math.Pow((108 - CalculateWindValue(item.Last().windSpeed, precipitationWeighted)) / 104.2, 2);
                    windSum108 += windpCoeff <= 0 ? 0 : (int)windpCoeff;
                    var windpowCoeff = Math.Pow((205 - CalculateWindValue(item.Last().windSpeed, precipitationWeighted)) / 203, 2);
                    windSum205 += windpowCoeff <= 0 ? 0 : (int)windpowCoeff;
                    var winpowCoeff = Math.Pow((310 - CalculateWindValue(item.Last().windSpeed, precipitationWeighted)) / 312, 2);
                    windSum310 += winpowCoeff <= 0 ? 0 : (int)winpowCoeff;
                    deltaDays += 1;
                    if (deltaDays > lastDateIndex)
                    {
                        break;
                    }
                }
                

                // n is the number of checked dates. With n = 4 and all sums adding to 12, the
                // result is 1250 / (1 + 16 * 12) + 190 * 2, about 6.5 + 380, which rounds to 386.
                return (decimal)Math.Round(a1 / (1 + (lastDateIndex * lastDateIndex) * (windSum310 + windSum53 + windSum108 + windSum205)) 
                    + b1 * Math.Sqrt(lastDateIndex), 0);
            }
            else
            {
                double a = 0;
                double b = 0;
                // Coefficients a and b depend on the number of dry days found above; 0, or any
                // count above 25, falls to the default pair.
                switch (daysWithoutPrec)
                {
                    case 1:
                    case 2:
                        a = 163.333;
                        b = 74.26;
                        break;
                    case 3:
                    case 4:
                        a = 78.417;
                        b = 51.09;
                        break;
                    case 5:
                    case 6:
                        a = 56.148;
                        b = 39.0;
                        break;
                    case 7:
                    case 8:
                    case 9:
                        a = 132.01;
                        b = 30.5;
                        break;
                    case 10:
                    case 11:
                    case 12:
                        a = 124.1;
                        b = 24.0;
                        break;
                    case 13:
                    case 14:
                        a = 61.85;
                        b = 20.05;
                        break;
                    case 15:
                    case 16:
                    case 17:
                        a = 65;
                        b = 15.43;
                        break;
                    case 18:
                    case 19:
                        a = 70.54;
                        b = 14.71;
                        break;
                    case 20:
                    case 21:
                        a = 64;
                        b = 12.53;
                        break;
                    case 22:
                    case 23:
                        a = 39.35;
                        b = 11.53;
                        break;
                    case 24:
                    case 25:
                        a = 76;
                        b = 10.20;
                        break;
                    default:
                        a = 65.507;
                        b = 7.86;
                        break;
                } 
                double wind = 0.0;
                double tdays = 0.0;
                double daysWithoutRain = 0.0;
                // Dates are skipped when the newest record in the group has no wind speed; the
                // values themselves are read from the group's first record.
                foreach (var x in datesForCheck.Where(k => k.OrderByDescending(c => c.date).First().windSpeed != null))
                {
                    var windSpeed = x.First().windSpeed ?? 0.0;
                    // Despite its name, this accumulates precipitation amounts, and a null amount
                    // adds 0.
                    daysWithoutRain += x.First().precipitation == null ? 0.0 : x.First().precipitation;
                    if (daysWithoutRain >= 5)
                    {
                        // Each time the running amount reaches 5 it is reset. tdays grows only
                        // when the amount reached 25 or more, and otherwise goes back to 0.
                        tdays = daysWithoutRain < 25 ? 0.0 : tdays + 1;
                        // wind is capped at 3, so the square root below lies between 0 and about
                        // 1.73.
                        wind = Math.Min(wind + 1.0 + 3 * tdays * (windSpeed), 3.0);
                        daysWithoutRain = 0;
                    }
                }
            // With 3 dry days (a = 78.417, b = 51.09) and wind 1, the result is 78.417 + 51.09 =
            // 129.507, rounded to 130; with wind 0 it is round(a).
            return (decimal)Math.Round(a + b * Math.Sqrt(wind), 0);
            }
        }

        /// <summary>
        /// Ranks a wind speed against the scale's three ascending thresholds as 0, 1, 2 or 3. A
        /// null speed fails every lifted comparison and returns 3.
        /// </summary>
        private double CalculateWindValue(double? windSpeed, MeteoHelper.Scale precipitationWeighted)
        {
            if (windSpeed <= precipitationWeighted.Value1) return 0.0;
            if (windSpeed <= precipitationWeighted.Value2) return 1.0;
            if (windSpeed <= precipitationWeighted.Value3) return 2.0;
            return 3.0;
        }
        /// <summary>
        /// Adds a nullable double to a decimal total, counting null as 0.
        /// </summary>
        private void inc(ref decimal value, double? value1)
        {
            value += (decimal) (value1 ?? 0.0);
        }
    }
}
