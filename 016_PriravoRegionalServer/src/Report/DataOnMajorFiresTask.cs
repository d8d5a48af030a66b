/*
 * Builds a report of large fires in one territory for a reporting period. GenerateReport reads the
 * territory's fires and their dated dynamics records through the fires client, and resolves each
 * dynamics record's people and technic entries by lookups on separate clients. From these it
 * derives, per fire, the localization and liquidation dates and areas, a day count, and people and
 * equipment totals split by the type groups in Constants. It then describes a "repdata" table and
 * passes ReportData a row projection that formats dates and turns the people and technic count
 * lists into text through CreatePeopleStr and CreateTechnicStr. Those two helpers build sectioned
 * strings in which rows are separated by form feeds and sections by newlines.
 */
using Data.Galretia.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Server.Services.Reporting;
using Data.Galretia.Model.Old;
using Torsalin.Server;
using Priravo.Server;
using Priravo.Common.Model.Adjustments;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Report task built on MessageDrivenBaseReport. Parameters, reportDate, reportDateStart,
    /// reportName and pack are not declared in this class, so they are supplied by the base report
    /// class.
    /// </summary>
    class DataOnMajorFiresTask:MessageDrivenBaseReport
    {
        /// <summary>
        /// Parameterless constructor that does no setup; every input is read from Parameters when
        /// GenerateReport runs.
        /// </summary>
        public DataOnMajorFiresTask() { }

        /// <summary>
        /// Assembles the whole report in one call: it queries and derives per-fire figures,
        /// describes the repdata table, sets reportName and hands everything to ReportData. It
        /// expects Parameters to hold a TerritoryGlobalId that ConvertHelper can turn into a Guid
        /// and a Territory object. A stored value of another type makes the Territory cast throw.
        /// </summary>
        public override void GenerateReport()
        {
            // Decimal zero that the final projection substitutes for area values no dynamics
            // record supplied, so those columns hold 0 rather than null. Count columns need no
            // fallback: each is the Sum of Count over newPeople or newTechnic rows whose type id
            // appears in one Constants list. Sum over nullable values skips nulls and returns 0
            // when nothing matches. The SumLast fields add that current sum to the sum of distinct
            // earlier CountTotal values; for example, 12 earlier plus 5 current gives 17.
            decimal zero = 0;

            // Territory filter: only fires whose TerritoryId equals this Guid are read.
            Guid terIdParam = ConvertHelper.ToGuid(Parameters["TerritoryGlobalId"]);
            // End bound of the period, used in several places. Dynamics records with DateAction
            // after it are ignored when collecting people and technic. Fires that are not
            // liquidated use it as their end date, and fires with no detection date use it as
            // their start date. Fires detected after it are dropped in the last filter.
            DateTime reportDateEnd = reportDate.DayPlus(1);

            // The five clients stay open until the closing brace and are disposed there. The query
            // lambdas call peopleClient and technicClient once per dynamics record. They also pass
            // gisClient to CalendarService.GetDaysBetweenDates, which counts days from
            // ConvertHelper.ToDate of the detection date (or of reportDateEnd when detection is
            // missing) up to the fire's end date. All of these calls have to happen inside this
            // block.
            using (var client = new FiresClientTransactionFree())
            using (var gisClient = new GisClientWithoutTransaction(ClientType.Server))
            using (var peopleClient = new PeopleClientTransactionFree())
            using (var technicClient = new TechnicClientTransactionFree())
            using (var colClient = new CollectiveUsingClientTransactionFree())
            {
                // Stage one reads the territory's fires, except those in the Shtab state, and
                // group-joins each with its dynamics records ordered by DateAction; ToList runs
                // this part. Stage two, per fire, keeps dynamics records that have a RegularId and
                // a DateAction up to reportDateEnd. For each, it fetches the first people record
                // and the first technic record with that RegularId, drops misses, and groups by
                // type and CountTotal, skipping null totals. Example: two records that both give
                // type 5 with total 10 yield one pair.
                var reportData = (from fire in client.Exec(x => x.Where(y => y.TerritoryId == terIdParam && y.StateId != FireState.Shtab.ToDecimal()))  
                                  join dinamika in client.Exec(x=>x) on fire.FireId equals  dinamika.FireId into c
                                  select new
                                     {
                                         // For a liquidated fire, dateEnd and dateLocalization are
                                         // both the latest DateLocalization among its dynamics, so
                                         // the two match; other fires get reportDateEnd and a null
                                         // localization date. newPeople and newTechnic group
                                         // resolved records by RegularId, type and Count, so each
                                         // record's Count counts once. Liquidated fires take both
                                         // areas from the earliest localized record that has a
                                         // value. Other fires have no localization area and take
                                         // liquidation areas from the first non-null value by
                                         // DateAction. The query keeps large fires localized after
                                         // reportDateStart or not at all, detected by
                                         // reportDateEnd, and orders them by detection date.
                                         fire = fire,
                                         dinamika = c.OrderBy(x=>x.DateAction)
                                         
                                     }
                             ).
                             ToList().
                             Select(x => new
                                     {

                                         fire = x,
                                         peopleRecordRepositoryLastDate = x.dinamika
                                                                           .Where(y=>y.RegularId !=null)
                                                                           .Where(y=> y.DateAction <= reportDateEnd)                                                                 
                                                                           .Select(y=>new
                                                                           {
                                                                               dinamika = y,
                                                                               regular = peopleClient.Exec(z=>z.Where(s=>s.RegularId == y.RegularId)).FirstOrDefault()
                                                                           }
                                                                           ).Where(y=>y.regular !=null).Select(z=>z.regular)
                                                                           .GroupBy(y => new { y.PeopleRecordTypeId, y.CountTotal })
                                                                           .Where(y=>y.Key.CountTotal != null)
                                                                           .Select(y => new
                                                                           {
                                                                               PeopleRecordTypeId = y.Key.PeopleRecordTypeId,
                                                                               CountTotal = y.Key.CountTotal
                                                                           }).ToList(),
                                         technicRecordRepositoryLastDate = x.dinamika
                                                                           .Where(y => y.RegularId != null)
                                                                           .Where(y=> y.DateAction <= reportDateEnd)
                                                                          .Select(y => new
                                                                          {
                                                                              dinamika = y,
                                                                              regular = technicClient.Exec(z => z.Where(s => s.RegularId == y.RegularId)).FirstOrDefault()
                                                                          }
                                                                           ).Where(y => y.regular != null).Select(z => z.regular)
                                                                           .GroupBy(y => new { y.TechnicTypeId, y.CountTotal })
                                                                           .Where(y=>y.Key.CountTotal != null)
                                                                          .Select(y => new
                                                                          {
                                                                              TechnicTypeId = y.Key.TechnicTypeId,
                                                                              CountTotal = y.Key.CountTotal
                                                                          }).ToList()
                                     }
                             ).Select(x => new
                             {
                                 fireTypeId = x.fire.fire.FireTypeId,
                                 fire = x.fire.fire,
                                 dinamika = x.fire.dinamika.ToList(),
                                 dateEnd = x.fire.fire.StateId == FireState.Liquidated.ToDecimal() ? x.fire.dinamika.Where(y => y.DateLocalization != null).OrderByDescending(y => y.DateLocalization).Select(y => y.DateLocalization).Take(1).FirstOrDefault() : reportDateEnd,
                                 newPeople = x.fire.dinamika.Where(y => y.RegularId != null).Where(y=> y.DateAction <= reportDateEnd)
                                                                                            .Select(y => new
                                                                                            {
                                                                                                dinamika = y,
                                                                                                regular = peopleClient.Exec(z => z.Where(s => s.RegularId == y.RegularId)).FirstOrDefault()
                                                                                            }
                                                                                            ).Where(y => y.regular != null).Select(z => z.regular)
                                                                                            .GroupBy(y => new { y.RegularId, y.PeopleRecordTypeId, y.Count })
                                                                                            .Where(y=> y.Key.Count != null)
                                                                                            .Select(y => new
                                                                                            {
                                                                                                PeopleRecordTypeId = y.Key.PeopleRecordTypeId,
                                                                                                Count = y.Key.Count
                                                                                            }).ToList(),
                                 lastPeopleData = x.fire.peopleRecordRepositoryLastDate.
                                                     Select(y => new
                                                             {
                                                                 peopleTypeId = y.PeopleRecordTypeId,
                                                                 count = y.CountTotal
                                                             }
                                                     ),
                                 newTechnic = x.fire.dinamika.Where(y => y.RegularId != null).Where(y=> y.DateAction <= reportDateEnd)
                                                                                             .Select(y => new
                                                                                           {
                                                                                               dinamika = y,
                                                                                               regular = technicClient.Exec(z => z.Where(s => s.RegularId == y.RegularId)).FirstOrDefault()
                                                                                           }
                                                                                           ).Where(y => y.regular != null).Select(z => z.regular)
                                                                                           .GroupBy(y => new { y.RegularId, y.TechnicTypeId, y.Count })
                                                                                           .Where(y=>y.Key.Count != null)
                                                                                           .Select(y => new
                                                                                           {
                                                                                               TechnicTypeId = y.Key.TechnicTypeId,
                                                                                               Count = y.Key.Count
                                                                                           }).ToList(),
                                 lastTechnichData = x.fire.technicRecordRepositoryLastDate.
                                                     Select(y => new
                                                             {
                                                                 technicTypeId = y.TechnicTypeId,
                                                                 count = y.CountTotal
                                                             }
                                                     )
                             }).Select(x => new
                             {
                                 fireId = x.fire.FireId,
                                 fireNumber = x.fire.FireNumber,
                                 fireTypeId = x.fireTypeId,
                                 dateDetection = x.fire.DateDetection,
                                 dateLocalization = x.fire.StateId == FireState.Liquidated.ToDecimal()
                                                    ? x.dinamika.Where(y => y.DateLocalization != null).OrderByDescending(y => y.DateLocalization).Select(y => y.DateLocalization).Take(1).FirstOrDefault()
                                                    : null,
                                 dateLiquidation = x.dateEnd,

                                 coordinates = x.fire.X + "\n" + x.fire.Y,

                                 dayCountFires = CalendarService.GetDaysBetweenDates
                                                    (
                                                        new DayCountModel()
                                                        {
                                                            NWhatInclude = 0,
                                                            NIncludeEnd = 1,
                                                            NCountFrom = 0
                                                        },
                                                        new DatePeriod()
                                                        {
                                                            DateStart = ConvertHelper.ToDate((DateTime)(x.fire.DateDetection ?? reportDateEnd)),
                                                            DateEnd = x.dateEnd
                                                        },
                                                        gisClient
                                                    ),


                                 areaLocalization = x.fire.StateId == FireState.Liquidated.ToDecimal()
                                                    ? x.dinamika.Where(y => y.DateLocalization != null).OrderBy(y => y.DateLocalization).
                                                        Select(y => y.AreaLocalization).
                                                        Where(y => y != null).
                                                        Take(1).
                                                        FirstOrDefault()
                                                    : null,

                                 areaLiquidation =
                                                     x.fire.StateId == FireState.Liquidated.ToDecimal()
                                                    ? x.dinamika.Where(y => y.DateLocalization != null).OrderBy(y => y.DateLocalization).
                                                        Select(y => y.AreaLocalization).
                                                        Where(y => y != null).
                                                        Take(1).
                                                        FirstOrDefault()
                                                    :
                                                    x.dinamika.OrderBy(y => y.DateAction)
                                                        .Select(y => y.AreaLocalization)
                                                        .Where(y => y != null)
                                                        .Take(1).FirstOrDefault(),



                                 forestAreaInLocalization = x.fire.StateId == FireState.Liquidated.ToDecimal()
                                                    ? x.dinamika.Where(y => y.DateLocalization != null).OrderBy(y => y.DateLocalization).
                                                        Select(y => y.ForAreaLocalization).
                                                        Where(y => y != null).
                                                        Take(1).
                                                        FirstOrDefault()
                                                    : null,

                                 forestAreaInLiquidation =
                                                     x.fire.StateId == FireState.Liquidated.ToDecimal()
                                                    ? x.dinamika.Where(y => y.DateLocalization != null).OrderBy(y => y.DateLocalization).
                                                        Select(y => y.ForAreaLocalization).
                                                        Where(y => y != null).
                                                        Take(1).
                                                        FirstOrDefault()
                                                    :
                                                    x.dinamika.OrderBy(y => y.DateAction)
                                                        .Select(y => y.ForAreaLocalization)
                                                        .Where(y => y != null)
                                                        .Take(1).FirstOrDefault(),


                                 peopleAttractionsCounts = x.newPeople.Where(s => Constants.PeopleRecordTypes.NumberOfListedPeopleAttractions.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),
                                 technicAttractionsCounts = x.newTechnic.Where(s => Constants.TechnicTypes.NumberOfTechnicAttractions.Any(y => y == s.TechnicTypeId) && s.Count != null),


                                 livingPeopleCounts = x.newPeople.Where(s => Constants.PeopleRecordTypes.AmountOfAttractionToExtinguishWildFires.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),
                                 military = x.newPeople.Where(s => Constants.PeopleRecordTypes.Troops.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),
                                 commissionedCountSum = x.newPeople.Where(s => Constants.PeopleRecordTypes.NumberOfPaidEmployeesEngagedInFireFighting.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),
                                 contractedCountSum = x.newPeople.Where(s => Constants.PeopleRecordTypes.NumberOfContractPersonnel.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),
                                 volanteersCountSum = x.newPeople.Where(s => Constants.PeopleRecordTypes.NumberVolunteersAttractedToEliminateWildFires.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),
                                 loggingEmployeesCountSum = x.newPeople.Where(s => Constants.PeopleRecordTypes.NumberOfTimberingWorkersAttractedToEliminateForestFires.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),                                 
                                 tenantsCountSum = x.newPeople.Where(s => Constants.PeopleRecordTypes.NumberOfLocalPeopleAttractedToEliminatingWildFires.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),
                                 otherPeopleCountSum  =  x.newPeople.Where(s => Constants.PeopleRecordTypes.NumberOfOtherPeopleAttractedToEliminatingWildFires.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),

                                 AviationTaskForceChief = x.newPeople.Where(s => Constants.PeopleRecordTypes.ChiefOfTheAviationGroup.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),
                                 FireControlGroupChief = x.newPeople.Where(s => Constants.PeopleRecordTypes.FireControlGrossManager.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),
                                 DepartmentHeads = x.newPeople.Where(s => Constants.PeopleRecordTypes.DepartmentHeads.Any(y => y == s.PeopleRecordTypeId) && s.Count != null),


                                 Machines = x.newTechnic.Where(s => Constants.TechnicTypes.CarIds.Any(y => y == s.TechnicTypeId) && s.Count != null),
                                 Bulldozers = x.newTechnic.Where(s => Constants.TechnicTypes.BulldozerIds.Any(y => y == s.TechnicTypeId) && s.Count != null),
                                 Tractors = x.newTechnic.Where(s => Constants.TechnicTypes.TractorIds.Any(y => y == s.TechnicTypeId) && s.Count != null),
                                 automobiles = x.newTechnic.Where(s => Constants.TechnicTypes.AutomobileIds.Any(y => y == s.TechnicTypeId) && s.Count != null),
                                 trucks = x.newTechnic.Where(s => Constants.TechnicTypes.TruckIds.Any(y => y == s.TechnicTypeId) && s.Count != null),

                                 peopleAttractionsCountsLast = x.lastPeopleData.Where(s => Constants.PeopleRecordTypes.NumberOfListedPeopleAttractions.Any(y => y == s.peopleTypeId) && s.count != null),
                                 technicAttractionsCountsLast = x.lastTechnichData.Where(s => Constants.TechnicTypes.NumberOfTechnicAttractions.Any(y => y == s.technicTypeId) && s.count != null),

                                 peopleAttractionsCountsSumLast = x.lastPeopleData.Where(s => Constants.PeopleRecordTypes.NumberOfListedPeopleAttractions.Any(y => y == s.peopleTypeId) && s.count != null).Select(s => s.count).Sum(),
                                 technicAttractionsCountsSumLast = x.lastTechnichData.Where(s => Constants.TechnicTypes.NumberOfTechnicAttractions.Any(y => y == s.technicTypeId) && s.count != null).Select(s => s.count).Sum(),

                                 place = x.fire.FireLocation,
                                 orgAccountingName = x.fire.LesokhozName

                             })
                             .Where(x => x.dateLocalization == null || x.dateLocalization > reportDateStart)
                             .Where(x => x.fireTypeId == FireType.LargeFire.ToDecimal())
                             .Select(x => new
                             {
                                 fireId = x.fireId,
                                 fireNumber = x.fireNumber,
                                 place = x.place,
                                 orgAccountingName = x.orgAccountingName,
                                 dateDetection = x.dateDetection,
                                 dateLocalization = x.dateLocalization,
                                 dateLiquidation = x.dateLiquidation,

                                 coordinates = x.coordinates,

                                 dayCountFires = x.dayCountFires,
                                 

                                 areaLocalization = x.areaLocalization == null ? zero : x.areaLocalization,
                                 areaLiquidation = x.areaLiquidation == null ? zero : x.areaLiquidation,

                                 forestAreaInLocalization = x.forestAreaInLocalization == null ? zero : x.forestAreaInLocalization,
                                 forestAreaInLiquidation = x.forestAreaInLiquidation == null ? zero : x.forestAreaInLiquidation,


                                 fireAttractiondPeopleCountSum = x.peopleAttractionsCounts.Select(s => s.Count).Sum(),
                                 fireAttractiondTechnicCountSum = x.technicAttractionsCounts.Select(s => s.Count).Sum(),


                                 livingPeopleCountSum = x.livingPeopleCounts.Select(s => s.Count).Sum(),
                                 militaryCountSum = x.military.Select(s => s.Count).Sum(),
                                 commissionedCountSum = x.commissionedCountSum.Select(s => s.Count).Sum(),
                                 contractedCountSum = x.contractedCountSum.Select(s => s.Count).Sum(),
                                 volanteersCountSum = x.volanteersCountSum.Select(s => s.Count).Sum(),
                                 loggingEmployeesCountSum = x.loggingEmployeesCountSum.Select(s => s.Count).Sum(),
                                 otherPeopleCountSum = x.otherPeopleCountSum.Select(s => s.Count).Sum(),
                                 tenantsCountSum = x.tenantsCountSum.Select(s => s.Count).Sum(),

                                 AviationTaskForceChief = x.AviationTaskForceChief.Select(s => s.Count).Sum(),
                                 FireControlGroupChief = x.FireControlGroupChief.Select(s => s.Count).Sum(),
                                 DepartmentHeads = x.DepartmentHeads.Select(s => s.Count).Sum(),


                                 Machines = x.Machines.Select(s => s.Count).Sum(),
                                 automobiles = x.automobiles.Select(s => s.Count).Sum(),
                                 Bulldozers = x.Bulldozers.Select(s => s.Count).Sum(),
                                 Tractors = x.Tractors.Select(s => s.Count).Sum(),
                                 trucks = x.trucks.Select(s => s.Count).Sum(),

                                 peopleAttractionsCountsSum = x.peopleAttractionsCounts.Select(s => s.Count).Sum(),
                                 technicAttractionsCountsSum = x.technicAttractionsCounts.Select(s => s.Count).Sum(),

                                 peopleAttractionsCounts = x.peopleAttractionsCounts,
                                 technicAttractionsCounts = x.technicAttractionsCounts,


                                 peopleAttractionsCountsSumLast = x.peopleAttractionsCountsSumLast + x.peopleAttractionsCounts.Select(s => s.Count).Sum(),
                                 technicAttractionsCountsSumLast = x.technicAttractionsCountsSumLast + x.technicAttractionsCounts.Select(s => s.Count).Sum(),

                                 peopleAttractionsCountsLast = x.peopleAttractionsCountsLast,
                                 technicAttractionsCountsLast = x.technicAttractionsCountsLast,


                             })
                             .Where(x => (x.dateDetection != null && x.dateDetection <= reportDateEnd))
                             .OrderBy(x => x.dateDetection);

                

                // Caption text that combines reportDateEnd, formatted as dd.MM.yyyy HH:mm with the
                // invariant culture, with the server's site name. In this method it is referenced
                // only by the find predicate below.
                string t =  @"период ликвидации по состоянию на 7:00 " + reportDateEnd.ToString("dd.MM.yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture) + " " + Torsalin.Server.Messaging.Messager.SiteName;


                // Describes the repdata table through the pack's fluent builder. cols names the
                // localization date, detection date and fire number columns. Each include then
                // adds one more derived column, named exactly like the matching property of the
                // query's final projection.
                pack.Data.Table("repdata").cols("dateLocalization", "dateDetection", "fireNumber").
                    find(x => t != null).
                    include("place").
                    include("orgAccountingName").

                    include("areaLocalization").
                    include("areaLiquidation").
                        include("dayCountFires").

                   include("livingPeopleCountSum").
                   include("militaryCountSum").
                   include("commissionedCountSum").
                   include("contractedCountSum").
                   include("volanteersCountSum").
                   include("loggingEmployeesCountSum").
                   include("otherPeopleCountSum").
                   include("tenantsCountSum").

                   include("AviationTaskForceChief").
                   include("FireControlGroupChief").
                   include("DepartmentHeads").

                        include("Machines").
                        include("Bulldozers").
                        include("Tractors").
                        include("automobiles").
                        include("trucks");
                        


                // Report title showing the period from reportDateStart to reportDateEnd. Both
                // dates are formatted as dd.MM.yyyy with the invariant culture, so the server's
                // culture settings do not change the text.
                reportName = "Данные по крупным, ликвидированным пожарам " + reportDateStart.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture) + " - " + reportDateEnd.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture);

                // Hands ReportData three things: the report name, the Territory taken from
                // Parameters, and the repdata table. The lambda given to Table maps each row of
                // that table to one display record.
                ReportData(
                   
                   reportName,
                   (Territory)Parameters["Territory"],
                   pack.Data.Table("repdata",
                            (rows) =>
                            {

                                // Each row is read by column name through value. dateDetection is
                                // read as a non-nullable DateTime and printed as dd.MM.yyyy HH:mm,
                                // while a null dateLocalization becomes an empty string. The four
                                // list-valued columns are turned into sectioned text by
                                // CreatePeopleStr and CreateTechnicStr.
                                var fireDataS = rows.Select(x => new
                                {
                                    fireNumber = x.value("fireNumber"),
                                    place = x.value("place"),
                                    orgAccountingName = x.value("orgAccountingName"),
                                    dateDetection = x.value<DateTime>("dateDetection").ToString("dd.MM.yyyy HH:mm"),
                                    dateLocalization = x.value<DateTime?>("dateLocalization") != null ? x.value<DateTime?>("dateLocalization").Value.ToString("dd.MM.yyyy HH:mm") : "",
                                    dayCountFires = x.value("dayCountFires"),
                                        

                                    areaLocalization = x.value("areaLocalization"),
                                    areaLiquidation = x.value("areaLiquidation"),
                                    attractedPeopleCountSum = x.value("fireAttractiondPeopleCountSum"),
                                    attractedTechnicCountSum = x.value("fireAttractiondTechnicCountSum"),

                                    livingPeopleCountSum = x.value("livingPeopleCountSum"),
                                    militaryCountSum = x.value("militaryCountSum"),
                                    commissionedCountSum = x.value("commissionedCountSum"),
                                    contractedCountSum = x.value("contractedCountSum"),
                                    volanteersCountSum = x.value("volanteersCountSum"),
                                    loggingEmployeesCountSum = x.value("loggingEmployeesCountSum"),
                                    otherPeopleCountSum = x.value("otherPeopleCountSum"),
                                    tenantsCountSum = x.value("tenantsCountSum"),

                                    AviationTaskForceChief = x.value("AviationTaskForceChief"),
                                    FireControlGroupChief = x.value("FireControlGroupChief"),
                                    DepartmentHeads = x.value("DepartmentHeads"),

                                    Machines = x.value("Machines"),
                                    automobiles = x.value("automobiles"),
                                    Bulldozers = x.value("Bulldozers"),
                                    Tractors = x.value("Tractors"),
                                    trucks = x.value("trucks"),





                                    peopleAttractionsCountsSumLast = x.value("attractedPeopleCountSumLast"),
                                    technicAttractionsCountsSumLast = x.value("attractedTechnicCountSumLast"),

                                    people = CreatePeopleStr(x.value<List<IEnumerable<PeopleFullCounts>>>("attractedPeopleCount")),
                                    peopleLast = CreatePeopleStr(x.value<List<IEnumerable<PeopleFullCounts>>>("attractedPeopleCountLast")),

                                    technic = CreateTechnicStr(x.value<List<IEnumerable<TechnicFullCounts>>>("attractedTechnicCount")),
                                    technicLast = CreateTechnicStr(x.value<List<IEnumerable<TechnicFullCounts>>>("attractedTechnicCountLast"))
                                });

                                // Select is deferred, so the row reads and string building run
                                // only when the caller enumerates the returned sequence.
                                return fireDataS;
                            }
                    ));
            }
            
            
           

        }

        /// <summary>
        /// Turns groups of people counts into five text sections joined by newlines. Rows from
        /// every inner sequence are appended to the same five accumulators, so each section covers
        /// the whole list, not one group. Each row is written as name, comma, CountTotal, with a
        /// form feed between rows of the same section. A null list throws at the foreach.
        /// </summary>
        public string CreatePeopleStr(List<IEnumerable<PeopleFullCounts>> list)
        {
            // One accumulator per section. A section with no matching row stays empty but still
            // keeps its place between the newlines of the result.
            string peopleResult = string.Empty;
            string peopleResult1 = string.Empty;
            string peopleResult2 = string.Empty;
            string peopleResult3 = string.Empty;
            string peopleResult4 = string.Empty;

            // Each inner sequence is enumerated several times: once by Count() and once more for
            // each of the five section filters. A null inner sequence throws at Count().
            foreach (IEnumerable<PeopleFullCounts> en in list)
            {
                // Skips empty groups. Every section filter would yield nothing for them anyway, so
                // this only saves the filter passes.
                if (en.Count() > 0)
                {
                    // Section one: rows whose type is in NumberOfListedPeopleAttractions, written
                    // in ascending PeopleRecordTypeId order.
                    foreach (PeopleFullCounts peopleTypeRow in en.Where(x => Constants.PeopleRecordTypes.NumberOfListedPeopleAttractions.Any(y => y == x.PeopleRecordTypeId)).OrderBy(x => x.PeopleRecordTypeId))
                    {
                        // Separator rule: the first row starts from an empty string and later rows
                        // append a form feed first. Example: after "A,3", the next row gives
                        // "A,3\fB,5". A first row with an empty name and count still leaves ",",
                        // so the next row gets a separator.
                        peopleResult = string.IsNullOrEmpty(peopleResult) ? "" : peopleResult + "\f";
                        // One specific type name is swapped for a longer label that belongs to
                        // this section. Every other name is used as stored. A missing
                        // PeopleRecordType gives a null name, which concatenation renders as
                        // nothing.
                        string name = peopleTypeRow?.PeopleRecordType?.PeopleRecordTypeName == "Нанятые работники (сезонники)" ? "Из них нанятые работники (сезонники), патрульно-маневренных групп (ходовые)" : peopleTypeRow?.PeopleRecordType?.PeopleRecordTypeName;
                        // A null CountTotal renders as an empty field, which leaves the row ending
                        // in a bare comma.
                        string count = peopleTypeRow?.CountTotal != null ? peopleTypeRow?.CountTotal.ToString() : "";
                        // Appends the row after the separator chosen above.
                        peopleResult = peopleResult + name + "," + count;
                    }

                    // Section two: Troops types, except Commander, DeputyCommander and
                    // SupervisorInspectorForForestCultivation. The first Where removes those three
                    // even when they are listed in Troops.
                    foreach (PeopleFullCounts peopleTypeRow in en.Where(x => Constants.PeopleRecordTypes.Commander != x.PeopleRecordTypeId && Constants.PeopleRecordTypes.DeputyCommander != x.PeopleRecordTypeId && Constants.PeopleRecordTypes.SupervisorInspectorForForestCultivation != x.PeopleRecordTypeId).Where(x => Constants.PeopleRecordTypes.Troops.Any(y => y == x.PeopleRecordTypeId)).OrderBy(x => x.PeopleRecordTypeId))
                    {
                        // Same separator rule as section one, applied to its own accumulator.
                        peopleResult1 = string.IsNullOrEmpty(peopleResult1) ? "" : peopleResult1 + "\f";
                            
                        // Same renaming as section one, but with this section's own replacement
                        // label.
                        string name = peopleTypeRow?.PeopleRecordType?.PeopleRecordTypeName == "Нанятые работники (сезонники)" ? "Из них нанятые работники (сезонники) входящие в  состав войск ДЧС" : peopleTypeRow?.PeopleRecordType?.PeopleRecordTypeName;
                        // A null CountTotal renders as an empty field here too.
                        string count = peopleTypeRow?.CountTotal != null ? peopleTypeRow?.CountTotal.ToString() : "";
                        peopleResult1 = peopleResult1 + name + "," + count;
                    }

                    // Section three: rows whose type is in
                    // NumberOfPaidEmployeesEngagedInFireFighting, in ascending type order.
                    foreach (PeopleFullCounts peopleTypeRow in en.Where(x => Constants.PeopleRecordTypes.NumberOfPaidEmployeesEngagedInFireFighting.Any(y => y == x.PeopleRecordTypeId)).OrderBy(x => x.PeopleRecordTypeId))
                    {
                        peopleResult2 = string.IsNullOrEmpty(peopleResult2) ? "" : peopleResult2 + "\f";
                            
                        // Renames the same specific type name to this section's own label.
                        string name = peopleTypeRow?.PeopleRecordType?.PeopleRecordTypeName == "Нанятые работники (сезонники)" ? "Из них нанятые работники (сезонники) не входящие в  состав войск ДЧС" : peopleTypeRow?.PeopleRecordType?.PeopleRecordTypeName;
                        string count = peopleTypeRow?.CountTotal != null ? peopleTypeRow?.CountTotal.ToString() : "";
                        peopleResult2 = peopleResult2 + name + "," + count;
                    }

                    // Section four: rows whose type is in NumberOfContractPersonnel, in ascending
                    // type order.
                    foreach (PeopleFullCounts peopleTypeRow in en.Where(x => Constants.PeopleRecordTypes.NumberOfContractPersonnel.Any(y => y == x.PeopleRecordTypeId)).OrderBy(x => x.PeopleRecordTypeId))
                    {
                        peopleResult3 = string.IsNullOrEmpty(peopleResult3) ? "" : peopleResult3 + "\f";
                            
                        // Renames the same specific type name to this section's own label.
                        string name = peopleTypeRow?.PeopleRecordType?.PeopleRecordTypeName == "Нанятые работники (сезонники)" ? "Из них нанятые работники (сезонники) оказывающие услуги на основе государственных контрактов от участия в тушении пожаров" : peopleTypeRow?.PeopleRecordType?.PeopleRecordTypeName;
                        string count = peopleTypeRow?.CountTotal != null ? peopleTypeRow?.CountTotal.ToString() : "";
                        peopleResult3 = peopleResult3 + name + "," + count;
                    }

                    // Section five: rows matching NumberOfPaidEmployeesEngagedInFireFighting or
                    // NumberVolunteersAttractedToEliminateWildFires. Paid-employee rows therefore
                    // appear both in section three and here.
                    foreach (PeopleFullCounts peopleTypeRow in en.Where(x => Constants.PeopleRecordTypes.NumberOfPaidEmployeesEngagedInFireFighting.Any(y => y == x.PeopleRecordTypeId) || Constants.PeopleRecordTypes.NumberOfPaidEmployeesEngagedInFireFighting.Any(y => y == x.PeopleRecordTypeId)||Constants.PeopleRecordTypes.NumberVolunteersAttractedToEliminateWildFires.Any(y => y == x.PeopleRecordTypeId)).OrderBy(x=>x.PeopleRecordTypeId))
                    {
                        // Same separator rule: a form feed goes only between rows.
                        peopleResult4 = string.IsNullOrEmpty(peopleResult4) ? "" : peopleResult4 + "\f";

                        // This section applies no renaming; the stored type name is written as it
                        // is.
                        string name = peopleTypeRow?.PeopleRecordType?.PeopleRecordTypeName;
                        string count = peopleTypeRow?.CountTotal != null ? peopleTypeRow?.CountTotal.ToString() : "";
                        // No trailing separator is added, so the section ends with the last row's
                        // count.
                        peopleResult4 = peopleResult4 + name + "," + count ;
                    }

                }
            }
            // Sections are always joined with four newlines, even when empty. An empty list, or
            // one with only empty groups, returns four newline characters and nothing else, so
            // each section keeps a fixed position.
            return peopleResult + "\n" + peopleResult1 + "\n" + peopleResult2 + "\n" + peopleResult3 + "\n" + peopleResult4;
        }


        /// <summary>
        /// Technic counterpart of CreatePeopleStr with four sections: NumberOfTechnicAttractions,
        /// CarIds, TractorIds and BulldozerIds. Each section lists name, comma, CountTotal rows
        /// separated by form feeds, accumulated over every group in the list.
        /// </summary>
        public string CreateTechnicStr(List<IEnumerable<TechnicFullCounts>> list)
        {
            // One accumulator per section. An accumulator stays empty when nothing matches, but
            // its slot still appears between the newlines of the result.
            string technicResult = string.Empty;
            string technicResult1 = string.Empty;
            string technicResult2 = string.Empty;
            string technicResult3 = string.Empty;

            // A null list throws here. Each inner sequence is enumerated by Count() and then once
            // per section filter.
            foreach (IEnumerable<TechnicFullCounts> en in list)
            {

                // Empty groups are skipped; they would add nothing to any section.
                if (en.Count() > 0)
                {

                    // Section one: rows whose type is in NumberOfTechnicAttractions, in ascending
                    // TechnicTypeId order.
                    foreach (TechnicFullCounts technicTypeRow in en.Where(x => Constants.TechnicTypes.NumberOfTechnicAttractions.Any(y => y == x.TechnicTypeId)).OrderBy(x => x.TechnicTypeId))
                    {
                        // Form feed only between rows: the first row starts from an empty string.
                        technicResult = string.IsNullOrEmpty(technicResult) ? "" : technicResult + "\f";

                        // Type name as stored; a missing TechnicType leaves the name part empty.
                        string name = technicTypeRow?.TechnicType?.TechnicTypeName;
                        // A null CountTotal renders as an empty field after the comma.
                        string count = technicTypeRow?.CountTotal != null ? technicTypeRow?.CountTotal.ToString() : "";
                        technicResult = technicResult + name + "," + count;
                    }

                    // Section two: rows whose type is in CarIds, in ascending type order.
                    foreach (TechnicFullCounts technicTypeRow in en.Where(x => Constants.TechnicTypes.CarIds.Any(y => y == x.TechnicTypeId)).OrderBy(x => x.TechnicTypeId))
                    {
                        technicResult1 = string.IsNullOrEmpty(technicResult1) ? "" : technicResult1 + "\f";

                        // Car rows get a fixed phrase followed by the type name in lower case.
                        // ToLower uses the current culture. A null name leaves only the phrase and
                        // a trailing space.
                        string name = $"Из них пожарных машин {technicTypeRow?.TechnicType?.TechnicTypeName?.ToLower()}";
                        string count = technicTypeRow?.CountTotal != null ? technicTypeRow?.CountTotal.ToString() : "";
                        technicResult1 = technicResult1 + name + "," + count;
                    }

                    // Section three: rows whose type is in TractorIds, written with their stored
                    // names.
                    foreach (TechnicFullCounts technicTypeRow in en.Where(x => Constants.TechnicTypes.TractorIds.Any(y => y == x.TechnicTypeId)).OrderBy(x => x.TechnicTypeId))
                    {
                        technicResult2 = string.IsNullOrEmpty(technicResult2) ? "" : technicResult2 + "\f";

                        string name = technicTypeRow?.TechnicType?.TechnicTypeName;
                        string count = technicTypeRow?.CountTotal != null ? technicTypeRow?.CountTotal.ToString() : "";
                        technicResult2 = technicResult2 + name + "," + count;
                    }

                    // Section four: rows whose type is in BulldozerIds, written with their stored
                    // names.
                    foreach (TechnicFullCounts technicTypeRow in en.Where(x => Constants.TechnicTypes.BulldozerIds.Any(y => y == x.TechnicTypeId)).OrderBy(x => x.TechnicTypeId))
                    {
                        technicResult3 = string.IsNullOrEmpty(technicResult3) ? "" : technicResult3 + "\f";

                        string name = technicTypeRow?.TechnicType?.TechnicTypeName;
                        string count = technicTypeRow?.CountTotal != null ? technicTypeRow?.CountTotal.ToString() : "";
                        // Appends the row after the separator chosen above, as in the other
                        // sections.
                        technicResult3 = technicResult3 + name + "," + count;
                    }
                }
            }
            // Always joins the four sections with three newlines; an empty list returns three
            // newline characters and nothing else.
            return technicResult + "\n" + technicResult1 + "\n" + technicResult2 + "\n" + technicResult3;
        }
    }
}
