/*
 * Builds report rows for one region and reporting period by turning Leshoz records into flat
 * DataForm1LoPart1Report rows, and can also load and log the region's territory. The constructor
 * stores the period bounds, the region id and a logger. GetRegion looks up the Ter for RegionId,
 * and GetReportInfo projects each Leshoz into one row. Each row takes names, codes, coordinates
 * and area figures from the Leshoz, and every other column gets zero, an empty string or null.
 * Each method opens and disposes its own YasenClient, so the only state shared between calls is
 * the logger and the three period and region properties.
 */
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Задача для автоматического формирования Формы №1.
    /// </summary>
    public class Form1LoPart1Task
    {
        /// <summary>
        /// Assigned only in the constructor; GetRegion writes to it and GetReportInfo does not log.
        /// </summary>
        private Logger log;

        /// <param name="dateBegin">Дата начала отчетного периода.</param>
        /// <param name="dateEnd">Дата окончания отчетного периода.</param>
        /// <param name="regionId">ID региона.</param>
        public Form1LoPart1Task(DateTime dateBegin, DateTime dateEnd, Guid regionId, Logger logger)
        {
            // The period bounds and region go into public settable properties, so a caller may
            // change them after construction. GetRegion reads RegionId and GetReportInfo reads
            // DateReportEnd at the moment each is called, not the values passed here.
            DateReportBegin = dateBegin;
            DateReportEnd = dateEnd;
            RegionId = regionId;

            // Stored as given; the methods below call it without a null check of their own.
            log = logger;
        }

        /// <summary>
        ///  ТЕРРИТОРИЯ (регион) для которой формируется отчет.
        /// </summary>
        public Ter GetRegion()
        {
            // A fresh client is opened for each call and disposed by the using block when the
            // method leaves, whether it returns or throws, so no connection outlives the call.
            using (var yasen = new YasenClient())
            {
                // The message includes the Name of the territory loaded for RegionId and is
                // written before the Ter is returned.
                log.Info("Завершено формирование формы 1 ЛО часть 1 по лесфонду для региона: " + yasen.LoadTerById(RegionId).Name);
                return yasen.LoadTerById(RegionId);
            }
        }

        /// <summary>
        /// Информация отчета.
        /// </summary>
        /// <param name="takeFiresNotOnForestFondOnNonCover">Фильтр отчета "не лесные площади непокрытые".</param>
        public List<DataForm1LoPart1Report> GetReportInfo(bool takeFiresNotOnForestFondOnNonCover = true)
        {
            // The client's lifetime covers only the building of the list; the returned rows are
            // plain objects and stay usable after it is disposed.
            using (var yasen = new YasenClient())
            {
                // Source of the projection below: each element becomes exactly one report row, in
                // the same order. An empty source gives an empty list, not null.
                var leshozList = new List<Leshoz>();

                // Лесфонд.
                List<DataForm1LoPart1Report> list = (from leshozList_Leshoz in leshozList
                                                     select new DataForm1LoPart1Report
                                                     {
                                                         // ReportDate is today's local date with the time
                                                         // stripped, independent of the reporting period;
                                                         // FireDynamicDate takes the date part of
                                                         // DateReportEnd instead.
                                                         ReportDate = DateTime.Now.Date,
                                                         Leshoz = leshozList_Leshoz.Nazv,
                                                         Lesvo = leshozList_Leshoz.NazvF2,
                                                         ForestryCode = "",
                                                         ForestryDistrictCode = leshozList_Leshoz.KodMns,
                                                         FireDynamicDate = DateReportEnd.Date,
                                                         FireNumLeshoz = 0,
                                                         FireMajorNum = 0,
                                                         FireNumIsdm = 0,
                                                         Alo = leshozList_Leshoz.KodMns,
                                                         FirstDinDate = leshozList_Leshoz.Gektar >= 1 ? DateReportEnd.Date : default(DateTime),
                                                         FirstDinTime = leshozList_Leshoz.Gektar >= 1 ? "16:00" : " ",
                                                         Locality = "",
                                                         AzimutNp = leshozList_Leshoz.CoordSevNs + ":" + leshozList_Leshoz.CoordVostZap,
                                                         UdalenNp = 0,
                                                         Latitude =
                                                         leshozList_Leshoz.LatDegrees +
                                                         (leshozList_Leshoz.LatMinuts / 60.00) +
                                                         (leshozList_Leshoz.LatSeconds / 3600.00),
                                                         Longitude =
                                                         leshozList_Leshoz.LonDegrees +
                                                         (leshozList_Leshoz.LonMinuts / 60.00) +
                                                         (leshozList_Leshoz.LonSeconds / 3600.00),
                                                         SubjectCode = "",
                                                         LatDeg = leshozList_Leshoz.LatDegrees,
                                                         LatMin = leshozList_Leshoz.LatMinuts,
                                                         LatSec = leshozList_Leshoz.LatSeconds,
                                                         North = leshozList_Leshoz.CoordSevNs == 1 ? true : false,
                                                         LonDeg = leshozList_Leshoz.LonDegrees,
                                                         LonMin = leshozList_Leshoz.LonMinuts,
                                                         LonSec = leshozList_Leshoz.LonSeconds,
                                                         East = leshozList_Leshoz.CoordVostZap == 1 ? true : false,
                                                         Spob = leshozList_Leshoz.LatDegrees == 0 ? " " : leshozList_Leshoz.CoordVostZap == 1 ? "В" : "З",
                                                         Zona = "",
                                                         AreaOfApplication = "",
                                                         Prinad = "",
                                                         Poroda = "",
                                                         Pokrov = "",
                                                         LesPurpose = "",
                                                         StateFire = "",
                                                         WindSpeed = 0,
                                                         AreaFirstDin = leshozList_Leshoz.Calc3219AreaFirst,
                                                         AreaAllLastDinForDate = leshozList_Leshoz.Calc3223AreaVsegoSverh,
                                                         AreaForestLastDinForDate = leshozList_Leshoz.Calc3222AreaForest,
                                                         AreaCoveredLastDinForDate = leshozList_Leshoz.Calc3216AreaNverh11_s,
                                                         AreaVerhLastDinForDate = 0,
                                                         AreaNizLastDinForDate = 0,
                                                         AreaPodzLastDinForDate = 0,
                                                         AreaAr = leshozList_Leshoz.Calc3316,
                                                         Pr = 0,
                                                         Sp = 0,
                                                         Prich = "",
                                                         Nevisad = "",
                                                         TushStartDate = default(DateTime?),
                                                         TushStartTime = "",
                                                         LocalDate = default(DateTime?),
                                                         LocalTime = "",
                                                         LikvidDate = default(DateTime?),
                                                         LikvidTime = "",
                                                         People1 = 0,
                                                         People2 = 0,
                                                         People3 = 0,
                                                         People4 = 0,
                                                         People5 = 0,
                                                         PeopleInterregional1 = 0,
                                                         PeopleInterregional2 = 0,
                                                         PeopleInterregional3 = 0,
                                                         PeopleInterregional5 = 0,
                                                         TractorTechnic = 0,
                                                         CrossCountryVehicle = 0,
                                                         FireEngineVehicle = 0,
                                                         OtherTechnic = 0
                                                     })?.ToList();
                // ToList has already run, so the caller gets a finished list and later changes to
                // the source do not affect it.
                return list;
            }
        }

        #region Параметры формы.
        /// <summary>
        /// Дата начала отчетного периода.
        /// </summary>
        public DateTime DateReportBegin { get; set; }

        /// <summary>
        /// Дата окончания отчетного периода.
        /// </summary>
        public DateTime DateReportEnd { get; set; }

        /// <summary>
        /// ID региона.
        /// </summary>
        public Guid RegionId { get; set; }

        /// <summary>
        /// Данные отчета.
        /// </summary>
        public class DataForm1LoPart1Report
        {
            /// <summary>
            /// Дата генерации отчета
            /// </summary>
            public DateTime ReportDate { get; set; }

            /// <summary>
            /// Наименование ГУ.
            /// </summary>
            public string Leshoz { get; set; }

            /// <summary>
            /// Наименование лесничества.
            /// </summary>
            public string Lesvo { get; set; }

            /// <summary>
            /// GetReportInfo always fills this with an empty string.
            /// </summary>
            public string ForestryCode { get; set; }

            /// <summary>
            /// Copied from Leshoz.KodMns; Alo carries the same value.
            /// </summary>
            public string ForestryDistrictCode { get; set; }

            /// <summary>
            /// Date part of DateReportEnd, e.g. an end of 31.05 at 18:30 gives 31.05 at 00:00.
            /// </summary>
            public DateTime FireDynamicDate { get; set; }

            /// <summary>
            /// GetReportInfo sets this and the two counters below to zero.
            /// </summary>
            public decimal FireNumLeshoz { get; set; }

            public decimal FireMajorNum { get; set; }

            public decimal FireNumIsdm { get; set; }

            /// <summary>
            /// Same KodMns value as ForestryDistrictCode.
            /// </summary>
            public string Alo { get; set; }

            /// <summary>
            /// DateReportEnd's date when the Leshoz's Gektar is 1 or more; for any value below 1 it
            /// is default(DateTime), the minimum DateTime.
            /// </summary>
            public DateTime FirstDinDate { get; set; }

            /// <summary>
            /// Set together with FirstDinDate: "16:00" when Gektar is 1 or more, otherwise a single
            /// space, not an empty string.
            /// </summary>
            public string FirstDinTime { get; set; }

            /// <summary>
            /// Имя ближнего населенного пункта.
            /// </summary>
            public string Locality { get; set; }

            /// <summary>
            /// Азимут на ближайший населенный пункт.
            /// </summary>
            public string AzimutNp { get; set; }

            /// <summary>
            /// км от ближайшего населенного пункта.
            /// </summary>
            public decimal UdalenNp { get; set; }

            /// <summary>
            /// Расчет широты координат.
            /// </summary>
            public double Latitude { get; set; }

            /// <summary>
            /// Расчет долготы координат.
            /// </summary>
            public double Longitude { get; set; }

            /// <summary>
            /// Код субъекта РФ.
            /// </summary>
            public string SubjectCode { get; set; }

            /// <summary>
            /// Градусы широты.
            /// </summary>
            public int LatDeg { get; set; }

            /// <summary>
            /// Минуты широты.
            /// </summary>
            public int LatMin { get; set; }

            /// <summary>
            /// Секунды широты.
            /// </summary>
            public int LatSec { get; set; }

            /// <summary>
            /// Северное полушарие.
            /// </summary>
            public bool North { get; set; }

            /// <summary>
            /// Градусы долготы.
            /// </summary>
            public int LonDeg { get; set; }

            /// <summary>
            /// Минуты долготы.
            /// </summary>
            public int LonMin { get; set; }

            /// <summary>
            /// Секунды долготы.
            /// </summary>
            public int LonSec { get; set; }

            /// <summary>
            /// Восточное полушарие.
            /// </summary>
            public bool East { get; set; }

            /// <summary>
            /// A single space when LatDegrees is 0; otherwise "В" when CoordVostZap is 1 and "З"
            /// for any other value.
            /// </summary>
            public string Spob { get; set; }

            /// <summary>
            /// GetReportInfo leaves this and AreaOfApplication as empty strings.
            /// </summary>
            public string Zona { get; set; }

            public string AreaOfApplication { get; set; }

            /// <summary>
            /// Принадлежность леса.
            /// </summary>
            public string Prinad { get; set; }

            /// <summary>
            /// Poroda, Pokrov, LesPurpose and StateFire are all set to empty strings by
            /// GetReportInfo.
            /// </summary>
            public string Poroda { get; set; }

            public string Pokrov { get; set; }

            public string LesPurpose { get; set; }

            public string StateFire { get; set; }

            /// <summary>
            /// Скорость ветра.
            /// </summary>
            public decimal WindSpeed { get; set; }

            /// <summary>
            /// Copied from Leshoz.Calc3219AreaFirst.
            /// </summary>
            public decimal AreaFirstDin { get; set; }

            /// <summary>
            /// Copied from Leshoz.Calc3223AreaVsegoSverh.
            /// </summary>
            public decimal AreaAllLastDinForDate { get; set; }

            /// <summary>
            /// Copied from Leshoz.Calc3222AreaForest.
            /// </summary>
            public decimal AreaForestLastDinForDate { get; set; }

            /// <summary>
            /// Copied from Leshoz.Calc3216AreaNverh11_s.
            /// </summary>
            public decimal AreaCoveredLastDinForDate { get; set; }

            /// <summary>
            /// Set to zero, as are the two area columns after it.
            /// </summary>
            public decimal AreaVerhLastDinForDate { get; set; }

            public decimal AreaNizLastDinForDate { get; set; }

            public decimal AreaPodzLastDinForDate { get; set; }

            /// <summary>
            /// Copied from Leshoz.Calc3316.
            /// </summary>
            public decimal AreaAr { get; set; }

            /// <summary>
            /// Pr and Sp are both set to zero.
            /// </summary>
            public int Pr { get; set; }

            public int Sp { get; set; }

            /// <summary>
            /// Prich and Nevisad are set to empty strings.
            /// </summary>
            public string Prich { get; set; }

            public string Nevisad { get; set; }

            /// <summary>
            /// Nullable; GetReportInfo sets it to null and the matching time string to empty, and
            /// LocalDate and LocalTime get the same pair.
            /// </summary>
            public DateTime? TushStartDate { get; set; }

            public string TushStartTime { get; set; }

            public DateTime? LocalDate { get; set; }

            public string LocalTime { get; set; }

            /// <summary>
            /// Дата ликвидации.
            /// </summary>
            public DateTime? LikvidDate { get; set; }

            /// <summary>
            /// Время ликвидации.
            /// </summary>
            public string LikvidTime { get; set; }

            /// <summary>
            /// GetReportInfo sets all nine people counters to zero.
            /// </summary>
            public int People1 { get; set; }

            public int People2 { get; set; }

            public int People3 { get; set; }

            public int People4 { get; set; }

            public int People5 { get; set; }

            /// <summary>
            /// There is no PeopleInterregional4; the interregional counters jump from 3 to 5.
            /// </summary>
            public int PeopleInterregional1 { get; set; }

            public int PeopleInterregional2 { get; set; }

            public int PeopleInterregional3 { get; set; }

            public int PeopleInterregional5 { get; set; }

            /// <summary>
            /// Трактор.
            /// </summary>
            public int TractorTechnic { get; set; }

            /// <summary>
            /// Внедорожник.
            /// </summary>
            public int CrossCountryVehicle { get; set; }

            /// <summary>
            /// Zero in every row built by GetReportInfo.
            /// </summary>
            public int FireEngineVehicle { get; set; }

            /// <summary>
            /// Другие.
            /// </summary>
            public int OtherTechnic { get; set; }
        }

        #endregion


    }
}
