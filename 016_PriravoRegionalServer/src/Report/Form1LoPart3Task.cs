/*
 * Builds the rows for part 3 of form 1-LO: one row per aircraft that flew, followed by rows for
 * aircraft that appear only in availability data. GetReportInfo reads availability for the report
 * period and all imported fire flight transactions. Before a fixed cutoff date, it overrides begin
 * dates with repair data. It then groups flights per region and hull, filters them by the report
 * day, and joins them with availability by hull number. GetRegion is a separate lookup of the
 * region by RegionId.
 */
using Data.FormLo.Model.Models;
using Data.Gis.Model;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Regional.Server.Report {
    /// <summary>
    /// Задача по формированию формы 1-ЛО части 3
    /// </summary>
    public class Form1LoPart3Task {
        /// <summary>
        /// Дата отчета
        /// </summary>
        public DateTime DateReport { get; set; }

        /// <summary>
        /// Глобальный идентификатор региона
        /// </summary>
        public Guid RegionId { get; set; }

        /// <summary>
        /// Логгер
        /// </summary>
        private Logger log;

        /// <param name="regionId">Глобальный идентификатор региона</param>
        /// <param name="date">Дата</param>
        /// <param name="logger">Логгер</param>
        public Form1LoPart3Task(DateTime date, Guid regionId, Logger logger) {
            DateReport = date;
            RegionId = regionId;
            this.log = logger;
        }

        /// <summary>
        /// Получить регион
        /// </summary>
        public Ter GetRegion() {
            // The client is disposed after the single call. Any service error is rethrown as a
            // plain Exception carrying the service's error text.
            using (var yasen = OperatingClient.Create<IYasen>()) {
                var response = yasen.Service.TerGetByGlobalId(RegionId);
                if (response.HasError) {
                    throw new Exception(response.Error);
                }
                return response.Data;
            }
        }

        /// <summary>
        /// Получить данные для отчета
        /// </summary>
        public List<AircraftWork> GetReportInfo(bool useReportDateDate) {
            var result = new List<AircraftWork>();
            List<AvailabilityAircraft> availabilityAircrafts;
            using (var yasen = OperatingClient.Create<IGalnoLin>()) {
                var response = yasen.Service.AvailabilityAircraftForReport(Period.FromDate(DateReport));
                if (response.HasError) {
                    throw new Exception(response.Error);
                }
                availabilityAircrafts = response.Data;
            }
            using (var yasen = OperatingClient.Create<IYasen>()) {
                var response = yasen.Service.ImportFireTransactionsAll();
                if (response.HasError) {
                    throw new Exception(response.Error);
                }
                // Only reports dated on or before the cutoff replace begin dates. Each repair
                // entry updates only the first transaction whose AirCraftId equals its HullId.
                // With useReportDateDate set, a transaction whose direct report date falls before
                // the report day keeps its own begin date.
                if (DateReport.ToLocalTime().Date <= new DateTime(2023, 11, 20).ToLocalTime().Date) {
                    var tempResult = yasen.Service.RepairAircraftOldBeginDate().Data;
                    foreach (var body in tempResult) {
                        var temp = response.Data.FirstOrDefault(x => x.AirCraftId == body.HullId);
                        if (temp != null) {
                            if (useReportDateDate && temp.DirectReportDate.ToLocalTime().Date < DateReport.ToLocalTime().Date) {
                                continue;
                            }
                            temp.BeginDate = body.BeginDate;
                        }
                    }
                }
                
                // This overwrites the DateReport property with midnight of the previous day, so
                // every later call moves it back one more day. dateReportEnd is the last tick of
                // that same day. For example, a report on the 15th covers flights beginning up to
                // the 14th.
                DateReport = DateReport.Date.AddDays(-1);
                var dateReportEnd = DateReport.AddDays(1).AddTicks(-1);
                // группировка по регионам и бортам
                var rDaterReport = DateReport;
                // Direct reports are excluded. Each region and hull pair yields one row built from
                // its latest transaction, with the highest FlightTime breaking ties on EndDate.
                // TakeOffCount is the number of transactions in the group, while FlightTime comes
                // from that single transaction, not a sum.
                var fireFlightWorks = response.Data
                    .Where(x => x.IsDirectReport == false)
                    .GroupBy(k => new { k.RegionId, k.HullId })
                    .Select(fireFlightWorkGroup => {
                        var fireFlightWork = fireFlightWorkGroup
                            .OrderByDescending(i => i.EndDate)
                            .ThenByDescending(i => i.FlightTime)
                            .First();
                        return new {
                            Date = fireFlightWork.BeginDate,
                            TerName = fireFlightWork.TerName,
                            AircraftTypeName = fireFlightWork.AircraftTypeName,
                            BodyNumber = fireFlightWork.BodyNumber,
                            FlightTime = fireFlightWork.FlightTime,
                            TakeOffCount = fireFlightWorkGroup.Count(),
                        };
                    })
                    .Where(x => ((x.Date.ToLocalTime().Date <= rDaterReport.ToLocalTime().Date && useReportDateDate) || !useReportDateDate)
                    && (x.Date.ToLocalTime().Date <= dateReportEnd.ToLocalTime().Date))
                    .OrderBy(x => x.TerName)
                    .Select(x => {
                        // Matches on availability HullUid equal to the row's BodyNumber. An
                        // aircraft with no availability record gets zeros in the four availability
                        // columns.
                        var availabilityAircraft = availabilityAircrafts.FirstOrDefault(y => y.HullUid == x.BodyNumber);
                        return new AircraftWork() {
                            TerName = x.TerName,
                            AircraftTypeName = x.AircraftTypeName,
                            BodyNumber = x.BodyNumber,
                            TakeOffCount = x.TakeOffCount,
                            FlightTime = x.FlightTime,
                            AircraftHours = 1,
                            WorkDays = 1,
                            DateInterval = x.Date.ToString("dd.MM"),
                            AviRehabBefore = availabilityAircraft != null ? availabilityAircraft.AviRehabBefore + 0 : 0,
                            AviRehabNow = availabilityAircraft != null ? availabilityAircraft.AviRehabNow + 0 : 0,
                            Migrant = availabilityAircraft != null ? availabilityAircraft.Migrant + 0 : 0,
                            ForChanceOperationTime = availabilityAircraft != null ? availabilityAircraft.AircraftFlightResource + 0 : 0,
                            TakeOff = 0,
                            RepairAircraft = 0,
                            Ics = 0,
                        };
                    })
                    .ToList();
                // Keeps availability entries whose hull has no flight row. These become idle rows
                // with zero counts and hours.
                var tempAvailabilityAircrafts = availabilityAircrafts.Where(x => !fireFlightWorks.Any(y => y.BodyNumber == x.HullUid)).ToList();
                var availibityAircraftsWorks = tempAvailabilityAircrafts
                    .OrderBy(x => x.IsM84 == false ? 1 : 0)
                    .Select(availabilityAircraft => new AircraftWork() {
                        TerName = availabilityAircraft.TerRegionName,
                        AircraftTypeName = availabilityAircraft.AircraftTypeName,
                        BodyNumber = availabilityAircraft.HullUid,
                        TakeOffCount = 0,
                        FlightTime = 0,
                        AircraftHours = 0,
                        WorkDays = 0,
                        DateInterval = availabilityAircraft.IsM84 == true ? "готовы к применению" : availabilityAircraft.LastStatusName,
                        //В этой и дальше колонках перед числом еще +0, чтобы откинуть после десятичной -0.00
                        AviRehabBefore = availabilityAircraft.AviRehabBefore + 0,
                        AviRehabNow = availabilityAircraft.AviRehabNow + 0,
                        Migrant = availabilityAircraft.Migrant + 0,
                        ForChanceOperationTime = availabilityAircraft.AircraftFlightResource + 0,
                        RepairAircraft = 0,
                        Ics = 0,
                    })
                    .ToList(); ;
                // Flight rows always come first. Both lists come from ToList, so they are never
                // null here.
                if (fireFlightWorks != null) {
                    result.AddRange(fireFlightWorks);
                }

				if (availibityAircraftsWorks != null) {
                    // Rows whose BodyNumber is already in the result are skipped, so each hull
                    // number that flew appears in only one row.
                    result.AddRange(availibityAircraftsWorks.Where(x => !result.Any(y => y.BodyNumber == x.BodyNumber)));
                }
            }

			return result;
        }
	}
}
