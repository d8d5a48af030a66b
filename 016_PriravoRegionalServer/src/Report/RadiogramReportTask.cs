/*
 * Builds the radiogram printable Excel report for one date from meteostation observations stored
 * in the database. GenerateReport picks a set of meteostations, either through an OLS division or
 * through a main ALO and its subordinate ALOs, and passes them to Init. Init loads the date's main
 * Meteo and Deputy observation rows, may adjust and save some values, and fills one fixed template
 * slot per station type. It then rewrites the workbook twice, applying page settings and forcing
 * formula recalculation, and stores the bytes in Report. GetUserFio and GetAvgKppo are helpers
 * called from Init.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Priravo.Common;
using Data.Gis.Model;
using Data.Galretia.Model.Old;
using Priravo.Server;
using Torsalin.Common.Reporting;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report {
#pragma warning disable CS0612

    /// <summary>
    /// Радиограмма с топлив
    /// </summary>
    internal class RadiogramReportTask : MessageDrivenBaseReport {
        #region Открытый API

        /// <summary>
        /// Конструктор
        /// </summary>
        public RadiogramReportTask() {
        }

        /// <summary>
        /// Внутренняя процедура генерации отчета
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GenerateReport() {
            // One context serves the whole report; CommandTimeout is in seconds, so each query may
            // run up to five minutes before it fails.
            using (var dcYasen = new YasenOldEntities()) {
                dcYasen.Database.CommandTimeout = 300;

                // Загружаем данные только сменной карты
                DateTime reportDate = GetDateForEdit();

                // The territory id is only passed through to Init and is not read there.
                Guid mainTerId = GetTer();
                Guid? olsId = GetOls();
                // With an OLS selected, meteostations come from every ALO whose OLS_DIVIDE_ID
                // matches it, and the OLS id itself becomes the root id that Init filters by.
                if (olsId.HasValue) {
                    var mainAlo = dcYasen.OLS_ALO.Where(x => x.OLS_DIVIDE_ID == olsId).Select(x => x.ID).ToList();
                    // Данные по метеостанциям
                    List<Guid> meteostationIds =
                        dcYasen.AloMeteo.Where(
                            x => mainAlo.Contains(x.ALO_ID))
                            .Select(x => x.METEO_ID)
                            .ToList();

                    // The same id is used both to build meteostationIds here and as the root for
                    // Init's own ALO selection.
                    Init(dcYasen, reportDate, mainTerId, meteostationIds, olsId.Value);
                }
                else {
                    // Without an OLS, the chosen main ALO and all ALOs whose MAIN_ALO_ID points to
                    // it supply the meteostations.
                    Guid mainAloId = GetALO();

                    Guid[] alos = dcYasen.ALO.Where(w => w.ID == mainAloId || w.MAIN_ALO_ID == mainAloId).Select(s => s.ID)
                        .ToArray();


                    // Данные по метеостанциям
                    List<Guid> meteostationIds =
                        dcYasen.AloMeteo.Where(
                            x => alos.Contains(x.ALO_ID))
                            .Select(x => x.METEO_ID)
                            .ToList();

                    // Init receives only the main ALO id and rebuilds its own ALO list from that
                    // id.
                    Init(dcYasen, reportDate, mainTerId, meteostationIds, mainAloId);
                }
            }
        }

        #endregion Открытый API

        #region Закрытые и внутренние методы

        /// <summary>
        /// Выполняет генерацию отчета
        /// </summary>
        /// <param name="dcYasen">Контекст БД</param>
        /// <param name="reportDate">Дата</param>
        /// <param name="olsId">Идентификатор ОЛС или АЛО</param>
        /// <param name="mainTerId">Идентификатор ТЕР</param>
        /// <param name="meteostationIds">ИД метеостанций</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Init(YasenOldEntities dcYasen, DateTime reportDate, Guid mainTerId, List<Guid> meteostationIds,
            Guid olsId) {
            // A null result means the root id is not an ALO row, and it later keeps the root from
            // entering the ALO filter.
            var thisAlo = dcYasen.ALO.FirstOrDefault(w => w.ID == olsId);

            // Выборка АЛО (ОЛС яр\ОЛС пос для яра)
            Guid[] alos = dcYasen.ALO.Where(w => (thisAlo != null && w.ID == olsId) || w.MAIN_ALO_ID == olsId).Select(s => s.ID)
                .ToArray();

            // Загружаем данные только сменной карты
            List<Meteo> meteomodel = (from met in dcYasen.Meteo.AsNoTracking()
                                        where met.DATE_INPUT == reportDate
                                              && meteostationIds.Contains(met.ID)
                                              && met.SYSTEM == (int)KindMeteo.Meteo && met.MAIN
                                        select met)
                .AsEnumerable()
                .Union((from met in dcYasen.Meteo.AsNoTracking()
                        where met.DATE_INPUT == reportDate
                              && meteostationIds.Contains(met.ID)
                              && met.SYSTEM == (int)KindMeteo.Deputy && met.MAIN
                        select met).AsEnumerable()).ToList();


            // Достаем дополнительные данные из метео модели для неопосредованно связанных объектов
            List<Guid> meteostationIdSet = meteomodel.Select(x => (Guid)x.ID).ToList();
            // Link rows are limited to stations that have data for the date and to the selected
            // ALOs. The loop below runs once per link, so a station linked to two ALOs is written
            // twice into the same slot, and the later link wins.
            List<MeteostationALO> meteostationAlos =
                dcYasen.MeteostationALO.AsNoTracking().Where(x => meteostationIdSet.Contains(x.METEOSTATION_ID) && alos.Contains(x.ALO_ID)).ToList();

            // Формируем Excel файл
            byte[] buffer = null;
            // The template comes from embedded resources, and only the sheet named "Лист1" is
            // filled.
            using (SLExcelFactory sl = new SLExcelFactory()) {
                // Every write below goes into this template's layout, so the slot and cell indexes
                // assume that form.
                sl.InitExcel(Properties.Resources.radiogrammaForm, "Лист1");

                // Выбираем нужные метеоданные
                // Расчёт средней по метеостанциям
                int avgKppo = GetAvgKppo(meteomodel, dcYasen, 1, reportDate);


                // Meteo-kind rows were put before Deputy rows by the Union, so FirstOrDefault
                // below finds a Meteo-kind row first when a station has both.
                foreach (var malo in meteostationAlos) {
                    // Определим нужный Meteo вручную. Значения могут переопределяться второй строкой с метеописью.
                    Meteo meteo = meteomodel.FirstOrDefault(w => w.ID == malo.METEOSTATION_ID);
                    // The fallback reads any Meteo row with this id, with no date, kind or MAIN
                    // filter. It copies only the ICAO, time and wind fields into a new object, so
                    // the other fields of that object keep their defaults.
                    if (meteo == null) {
                        Meteo firstMeteorowData = dcYasen.Meteo.FirstOrDefault(w => w.ID == malo.METEOSTATION_ID);
                        if (firstMeteorowData != null) {
                            meteo = new Meteo() {
                                StartIcao = firstMeteorowData.StartIcao,
                                StartTimeMeteo = firstMeteorowData.StartTimeMeteo,
                                EndIcao = firstMeteorowData.EndIcao,
                                EndTimeMeteo = firstMeteorowData.EndTimeMeteo,
                                WindDirection = firstMeteorowData.WindDirection,
                                WindFor1 = firstMeteorowData.WindFor1,
                                WindForGust = firstMeteorowData.WindForGust
                            };
                        }
                    }

                    // АЛО в котором находится метеостанция
                    Data.Galretia.Model.Old.ALO currentAlo = malo.ALO_ID == olsId
                        ? thisAlo
                        : dcYasen.ALO.Where(x => x.ID == malo.ALO_ID).Select(x => x).FirstOrDefault();

                    // The short data gives the station type, code, time texts, KPPO and visibility
                    // texts, QFE and QFF used below; meteo and currentAlo may both be null here.
                    ShortMeteostationData shortMeteostationData = GetShortMeteostationData(meteomodel, meteo, currentAlo);

                    // The flag collects every reason to write the row back, and it is acted on
                    // only in the else branch below.
                    bool meteoNeedSave = false;
                    if (meteo != null) {
                        // Visibility in the range 1 to 1500 is stored as 1500; for example 800
                        // becomes 1500, while 0 or 2000 stay as they are.
                        if (shortMeteostationData.Visibility > 0 && shortMeteostationData.Visibility <= 1500) {
                            meteo.Visibility = 1500;
                            meteoNeedSave = true;
                        }

                    }

                    // For Meteo and Deputy stations the row goes to GetDeviationСalculations
                    // together with all loaded rows. The save step sits only in the else branch,
                    // so a visibility change made above is not written for these types.
                    if (shortMeteostationData.MeteostationType == (int)KindMeteo.Meteo ||
                        shortMeteostationData.MeteostationType == (int)KindMeteo.Deputy) {

                        if (meteo != null) {
                            GetDeviationСalculations(meteo.StartTimeMeteo, meteo, meteomodel, shortMeteostationData.MeteostationType);
                        }

                    }
                    else {
                        if (meteo != null) {
                            // Check is given the observation start time and returns the settings
                            // for that time. If the air temperature fails its control check, it is
                            // replaced by the amendment value taken from the outer settings
                            // object.
                            TemperatureConditionSettings temperatureConditionSettings = GetUserTemperatureConditionSettings();
                            if (temperatureConditionSettings.Check(meteo.StartTimeMeteo).TemperatureAirControlConditionSettings.Check(meteo.TemperatureAir)) {
                                meteo.TemperatureAir = temperatureConditionSettings.TemperatureAirControlConditionSettings.Amendment.AlternativeValue;
                                meteoNeedSave = true;
                            }

                            if (meteoNeedSave) {
                                // Rows from meteomodel were loaded with AsNoTracking, so setting
                                // their state to Modified attaches them and lets SaveChanges write
                                // them back. The object copied in the fallback is not in
                                // meteomodel and is not marked.
                                if (meteomodel.Contains(meteo)) {
                                    dcYasen.Entry(meteo).State = EntityState.Modified;
                                }
                                dcYasen.SaveChanges();
                            }
                        }
                    }

                    // Each station type has one fixed slot in the template: Vphm 5, Radiation 7,
                    // Deputy 13, Agrohydro 15, Meteo 17.
                    int rowNumber;
                    switch (shortMeteostationData.MeteostationType) {
                        case (int)KindMeteo.Vphm:
                            rowNumber = 5;
                            break;
                        case (int)KindMeteo.Radiation:
                            rowNumber = 7;
                            break;
                        case (int)KindMeteo.Deputy:
                            rowNumber = 13;
                            break;
                        case (int)KindMeteo.Agrohydro:
                            rowNumber = 15;
                            break;
                        case (int)KindMeteo.Meteo:
                            rowNumber = 17;
                            break;
                        // Any other station type is skipped entirely, with no cells or borders
                        // written, although the save above may already have happened.
                        default:
                            continue;
                    }

                    // Вывод данных в отчет
                    sl.SetCellValue(9, rowNumber, shortMeteostationData.StationCode);
                    // Start and end times are joined with a hyphen into one cell.
                    sl.SetCellValue(10, rowNumber, shortMeteostationData.StartTimeMeteoText + "-" + shortMeteostationData.EndTimeMeteoText);

                    // KPPO is written twice, in two different formats.
                    sl.SetCellValue(11, rowNumber, shortMeteostationData.KppoFormatValue);
                    sl.SetCellValue(12, rowNumber, shortMeteostationData.KppoCommaFormatValue);

                    // Wind cells get an empty string when no observation row was found.
                    sl.SetCellValue(16, rowNumber, meteo != null ? meteo.WindDirection : string.Empty);
                    sl.SetCellValue(17, rowNumber, meteo != null ? meteo.WindFor1 : string.Empty);
                    sl.SetCellValue(18, rowNumber, meteo != null ? meteo.WindForGust : string.Empty);

                    // Only types 1 and 3 also get visibility, air temperature, QFE and QFF.
                    if (shortMeteostationData.MeteostationType == 1 || shortMeteostationData.MeteostationType == 3) {
                        sl.SetCellValue(13, rowNumber, shortMeteostationData.VisibilityFormatValue);
                        sl.SetCellValue(14, rowNumber, shortMeteostationData.VisibilityCommaFormatValue);
                        sl.SetCellValue(19, rowNumber, meteo != null ? meteo.TemperatureAir : string.Empty);
                        sl.SetCellValue(23, rowNumber, shortMeteostationData.Qfe);
                        sl.SetCellValue(25, rowNumber, shortMeteostationData.Qff);
                    }

                    // Cloud layers fill even cells from 28 to 52 as six pairs of form id and
                    // value. With no row, null is passed.
                    if (shortMeteostationData.MeteostationType == (int)KindMeteo.Meteo
                        || shortMeteostationData.MeteostationType == (int)KindMeteo.Deputy) {
                        sl.SetCellValue(28, rowNumber, meteo?.Nh);
                        sl.SetCellValue(30, rowNumber, meteo?.CloudForm1ID);
                        sl.SetCellValue(32, rowNumber, meteo?.Cloud1);
                        sl.SetCellValue(34, rowNumber, meteo?.CloudForm2ID);
                        sl.SetCellValue(36, rowNumber, meteo?.Cloud2);
                        sl.SetCellValue(38, rowNumber, meteo?.CloudForm3ID);
                        sl.SetCellValue(40, rowNumber, meteo?.Cloud3);
                        sl.SetCellValue(42, rowNumber, meteo?.CloudForm4ID);
                        sl.SetCellValue(44, rowNumber, meteo?.Cloud4);
                        sl.SetCellValue(46, rowNumber, meteo?.CloudForm5ID);
                        sl.SetCellValue(48, rowNumber, meteo?.Cloud5);
                        sl.SetCellValue(50, rowNumber, meteo?.CloudForm6ID);
                        sl.SetCellValue(52, rowNumber, meteo?.Cloud6);

                    }

                    //Добавить границы
                    var start = sl.ExcelWorksheet.CreateRange(true, 10, rowNumber, 10, rowNumber);
                    // Thin borders on all four sides go on the range from cell 10 to cell 54 of
                    // the slot.
                    var end = sl.ExcelWorksheet.CreateRange(true, 54, rowNumber, 54, rowNumber);
                    SetBorders(sl.ExcelWorkbook, start.CellReference, end.CellReference, BorderStyle.Thin,
                        BorderStyle.Thin, BorderStyle.Thin, BorderStyle.Thin);

                    // Only slot 17, the Meteo type, gets precipitation and the ConData columns.
                    if (rowNumber == 17) // вывод осадков для срочного справочного
                    {
                        // Precipitation is written as RainInTerm plus SnowDep in a single cell.
                        sl.SetCellValue(54, rowNumber, (meteo != null ? (meteo.RainInTerm + meteo.SnowDep) : (double?)null));
                        sl.SetCellValue(56, rowNumber, meteo != null ? meteo.ConData1 : string.Empty);
                        sl.SetCellValue(58, rowNumber, meteo != null ? meteo.ConData2 : string.Empty);
                        sl.SetCellValue(60, rowNumber, meteo != null ? meteo.ConData3 : string.Empty);
                        sl.SetCellValue(62, rowNumber, meteo != null ? meteo.ConData4 : string.Empty);
                        sl.SetCellValue(64, rowNumber, meteo != null ? meteo.ConData5 : string.Empty);

                        // The author's name goes into a fixed cell. Each Meteo-type station writes
                        // it again with the same value, and if there is none it is never set.
                        sl.SetCellValue(6, 19, GetUserFio(dcYasen));
                    }
                }

                // The first pass only fills cells; the bytes are reopened below for formatting.
                buffer = sl.GetByteArray();
            }

            // Результирующий документ
            byte[] outbuf;
            // The second pass reopens the bytes with read-write access, sets page orientation from
            // the report parameters, and clears cached formula results. With ForceRecalculation
            // set, the spreadsheet application recomputes formulas on opening.
            using (var inStream = new MemoryStream(buffer))
            using (SLExcelFactory
                sl = new SLExcelFactory(new FileInfo("Radiogramma.xlsx"), inStream, OperationType.ReadWrite)) {
                // ParametrObject must be an AviReportData here, or the cast throws.
                AviReportData par = (AviReportData)Options.ParametrObject;
                Utils.GetDefaultPageSettings(sl.ExcelWorksheet, par.Orientation);
                // Очищаем временные данные из Excel
                sl.ExcelWorkbook.ClearCachedFormulaResults();
                sl.ExcelWorkbook.ForceRecalculation = true;
                buffer = sl.GetByteArray();
            }

            // The third pass opens the rewritten bytes read-only and takes them out as the final
            // content.
            using (var inStream = new MemoryStream(buffer))
            using (SLExcelFactory
                sl = new SLExcelFactory(new FileInfo("Radiogramma.xlsx"), inStream, OperationType.Read)) {
                outbuf = sl.GetByteArray();
            }

            // DateCreate is set to the report date, not to the time the report was made.
            Report.ContentData = outbuf;
            Report.ContentType = AviReportType.PrintableFormMS2007;
            Report.DateCreate = reportDate;
            Report.Type = AviReportType.PrintableFormMS2007;
        }

        /// <summary>
        /// ФИО пользователя создавший отчет
        /// </summary>
        /// <param name="dcYasen">Контекст БД</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetUserFio(YasenOldEntities dcYasen) {
            //- Фамилия. Инициалы.Звание устанавливать по должности пользователя, указанного в качестве автора:
            //(Фамилия Инициалы.),
            //(без звания для диспетчера и техника,
            //мл.сержант – для оператора,
            //сержант – для дежурного метеоролога)
            string result = null;

            // If ParametrObject is null or has no GenUser, no lookup happens and the method
            // returns null.
            Guid? userId = ((AviReportData)Options.ParametrObject)?.GenUser;
            if (null != userId) {
                User user = dcYasen.User.FirstOrDefault(w => w.ID == userId);
                // OfType narrows the shared Dictionary table to UserType entries, so USERTYPE is
                // matched by id only among those.
                UserType userType = dcYasen.Dictionary.OfType<UserType>().FirstOrDefault(w => w.ID == user.USERTYPE);
                string pos;
                char yoChar = Convert.ToChar(1105);// yoChar = 'ё'
                // Only Operator and Meteorologist get a rank text. Dispatcher, Technician, any
                // other name and a missing type all get an empty one.
                switch (userType?.Name) {
                    case "Диспетчер":
                        pos = string.Empty;
                        break;
                    case "Техник":
                        pos = string.Empty;
                        break;
                    case "Оператор":
                        pos = "мл сержанта " + yoChar + "–ва";
                        break;
                    case "Метеоролог":
                        pos = "сержанта " + yoChar + "–ва";
                        break;
                    default:
                        pos = string.Empty;
                        break;
                }

                // The rank text is placed directly before the surname. An empty Name or Patronymic
                // gives no initial.
                result = $"{pos}{user.Surname} {(string.IsNullOrEmpty(user.Name) ? string.Empty : user.Name[0] + ".")}{(string.IsNullOrEmpty(user.Patronymic) ? string.Empty : user.Patronymic[0] + ".")}";
            }

            // Null comes back when no user id was given.
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetAvgKppo(List<Meteo> meteoMeteostationData, YasenOldEntities dcYasen, int meteoMethod,
            DateTime reportDate) {
            // 1 is the result whenever no KPPO value can be picked.
            int avgKpo = 1;
            if (meteoMethod != 1) {
                // The other method takes the smallest Homogeneity among all Meteo rows of the
                // date, at every station, and adds 24. With no rows for the date, Min throws.
                int homogeneity = dcYasen.Meteo.Where(x => x.DATE_INPUT == reportDate).Select(x => x.Homogeneity).Min();
                avgKpo = homogeneity + 24;
            }
            else if (meteoMethod == 1) {
                // Each row adds Kpp, then Kpp0, skipping whichever is null. Every key is 0, so the
                // key filter below keeps every pair in list order.
                var meteoKpos = new List<KeyValuePair<decimal, decimal>>();
                foreach (var m in meteoMeteostationData) {
                    KeyValuePair<decimal, decimal> kpo;
                    if (m.Kpp != null && m.Kpp0 != null) {
                        kpo = new KeyValuePair<decimal, decimal>(0, (decimal)m.Kpp);
                        meteoKpos.Add(kpo);
                        kpo = new KeyValuePair<decimal, decimal>(0, (decimal)m.Kpp0);
                        meteoKpos.Add(kpo);
                    }
                    else if (m.Kpp != null) {
                        kpo = new KeyValuePair<decimal, decimal>(0, (decimal)m.Kpp);
                        meteoKpos.Add(kpo);
                    }
                    else if (m.Kpp0 != null) {
                        kpo = new KeyValuePair<decimal, decimal>(0, (decimal)m.Kpp0);
                        meteoKpos.Add(kpo);
                    }
                }

                // Trace: the rows {Kpp null, Kpp0 null} and {Kpp 7.6, Kpp0 5} give values 7.6 and
                // 5. The int cast truncates these to 7 and 5, Distinct keeps both, and First
                // returns 7.
                List<int> resultKpo = new List<int>();
                if (meteoKpos.Any()) {
                    // Because every key is 0, max is 0 here.
                    decimal max = meteoKpos.Max(x => x.Key);

                    resultKpo = meteoKpos.Where(x => x.Key == max).Select(x => (int)x.Value).Distinct().ToList();
                }

                if (resultKpo.Any()) {
                    avgKpo = resultKpo.First();
                }
            }

            return avgKpo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetStyleToRow(object ew, int rowNumber, uint style) {
        }

        #endregion Закрытые и внутренние методы
    }
#pragma warning restore CS0612
}
