/*
 * Builds the rows of a forest-fire accounting report. GenerateReport takes a territory id and a
 * time-display flag from the data source filters, or the id from the context parameters, and loads
 * a FireNumberOutput for that id. It then passes LoadReport a callback. The callback reads the
 * period bounds, turns each ObjectId in the MainQuery source into a fire view model, and
 * group-joins the fires with the region's known objects by type code. It then flattens each fire's
 * Dinamika entries into one row apiece, with people and technic strings and summed quarter
 * figures. GenerateReport may assign ReportDataSource before it reads any filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Priravo.Common.Interfaces;
using Priravo.Common.Model.Adjustments;
using Priravo.Common.ViewModel;
using Data.Galretia.Model.Old;
using Torsalin.Common.Extensions;
using Torsalin.Server.Services.Reporting;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Report task whose GenerateReport override returns its rows through the LoadReport callback.
    /// </summary>
    internal class ForestFiresAccountTask : MessageDrivenBaseReport
    {

        public override void GenerateReport()
        {
            // When no single source is set, the first entry of ReportDataSources is used. If both
            // are null, every filter check below is false and the defaults apply.
            if (ReportDataSource == null && ReportDataSources != null)
                ReportDataSource = ReportDataSources.Values.FirstOrDefault();
            // The "Id" filter wins over Context.Parameters["Id"]. The filter text must parse as a
            // Guid, or new Guid throws a FormatException.
            var terIdParam = ReportDataSource != null && ReportDataSource.Filters!=null  && ReportDataSource.Filters.ContainsKey("Id")
                ? new Guid(ReportDataSource.Filters["Id"])
                : Context.Parameters["Id"].Guid();
            // The flag is true only when the source, its filters and the "DisplayTime" key all
            // exist and the value converts to true. Convert.ToBoolean throws on text other than
            // "True" or "False" in any letter case.
            var displayTime =  ReportDataSource != null && ReportDataSource.Filters!=null && ReportDataSource.Filters.ContainsKey("DisplayTime") && Convert.ToBoolean(ReportDataSource.Filters["DisplayTime"]);


            // Loaded once before LoadReport, so the same RegionData feeds the known-object join on
            // every call of the callback.
            var reportFireNumber = Context.GetDataService().FindById<FireNumberOutput>(null, null, terIdParam);
            LoadReport(report =>
            {
                // The period bounds are inclusive further down: people and technic entries dated
                // exactly on periodBegin or periodEnd are kept.
                var periodBegin = Convert.ToDateTime(report["PeriodBegin"]);
                var periodEnd = Convert.ToDateTime(report["PeriodEnd"]);
                // The Select chain is deferred. Conversion runs only when the ToList below
                // enumerates it, and the cast to Guid throws if a MainQuery row's ObjectId is not
                // a Guid.
                var res = report.Dictionary.DataSources["MainQuery"].Rows.Cast<DataRowView>()
                    .Select(x => (Guid)x["ObjectId"])
                    .Select(q =>
                    {
                        // Any failure during conversion is rethrown as an ArgumentException
                        // carrying the fire id, so the failing MainQuery row can be traced.
                        // Because of deferred execution it surfaces at ToList.
                        try
                        {
                            return q.CastAdminClausesToFireViewModel(Context);
                        }
                        catch (Exception e)
                        {
                            throw new ArgumentException("Пожар с id= " + q, e);
                        }
                    });
                // GroupJoin keeps every fire even when no known object shares its ObjType;
                // KnObjectVid is then an empty group. Keys are compared with the default equality
                // comparer, so a fire with a null ObjType does not pair with null type codes.
                var gRes = res.GroupJoin( from kn in reportFireNumber.RegionData.FullCollection<KnownObject>(Context.GetDataService(),nameof(Firestarters.KnownObject))
                        let vid = kn.FullCollection<VidKnownObject>(Context.GetDataService(), nameof(KnownObject.VidKnownObject)).FirstOrDefault()
                        let type = vid?.FullCollection<VidUslObekta>(Context.GetDataService(), nameof(VidKnownObject.VidUslKnObject)).FirstOrDefault()
                        select new
                        {
                            // Each known object contributes the Code of the first service type of
                            // its first kind; a missing kind or service type gives a null code,
                            // which matches no fire.
                            typeCode=type?.Code,
                            knObject=kn}
                    ,x => x.ObjType
                    ,xvid => xvid.typeCode
                    , (x, xJoinVid) => new
                    {
                        FireViewModel = x,
                        KnObjectVid = xJoinVid
                    });
               
                // A fire with no Dinamika entries adds no row, and a fire with several adds one
                // row each, repeating its fire-level fields. Each quarter figure sums over the
                // entry's Quarters, and Territory adds Territory plus Tail per quarter. Example:
                // quarters with Territory 2 and Tail 1, and Territory 4 and Tail 0, give 7.
                var result = gRes.SelectMany(
                     x =>
                     {
                         // A DeletedPeopleRazved row matches when any of its non-empty string cells, lowercased,
                         // occurs inside the fire's NFireRef. The first such cell becomes the seed
                         // of the people string, so the string starts with it, or with an empty
                         // string when no row matches.
                         return from z in x.FireViewModel.Dinamika
                                let DeletedPeopleRazved = report.Dictionary.DataSources["DeletedPeopleRazved"].Rows.Cast<DataRowView>(              
                                ).FirstOrDefault(s => s.Row.ItemArray.OfType<string>().Where(u => u != "").Select(u => u.ToLower()).Any(s2 => z.NFireRef.ToLower().Contains(s2)))
                                let SumPeopleRazved = DeletedPeopleRazved != null ? DeletedPeopleRazved.Row.ItemArray.OfType<string>().Where(u => u != "").Select(z99 => z99.ToLower()).FirstOrDefault(s4 => z.NFireRef.ToLower().Contains(s4)) : ""
                                let people = x.FireViewModel.Peoples != null ? x.FireViewModel.Peoples.Quarter.Where(q => !(q.Date < periodBegin || q.Date > periodEnd))
                                        .Aggregate(SumPeopleRazved,(current,fRow) => {
                                        // Each person entry adds ";" + RasvedName + "-" + NaimType
                                        // + "(" + Chelovek, then " " + PTeh only when PTeh is not
                                        // empty, then ")". With an empty seed and entry A, B, 3,
                                        // "" this gives ";A-B(3)". With seed "abc" it gives
                                        // "abc;A-B(3)".
                                        return current + ";" + fRow.RasvedName + "-" + fRow.NaimType+ "(" + fRow.Chelovek + (fRow.PTeh != "" ? " "+fRow.PTeh : "") + ")";
                                        } ):""
                                let technic = x.FireViewModel.Technics != null ? x.FireViewModel.Technics.Quarter.Where(q => !(q.Date < periodBegin || q.Date > periodEnd))
                                               .Aggregate("", (current, fRow) => {
                                                   // The seed here is empty, so a non-empty technic
                                                   // string always starts with ";". Example: Vid V,
                                                   // NaimType N, Kolvo 2, PTeh "x" gives ";V-N(2 x)".
                                                   // When Technics is null or no entry falls in the
                                                   // period, the result is "".
                                                   return current + ";" + fRow.Vid + "-" + fRow.NaimType + "(" + fRow.Kolvo + (fRow.PTeh != "" ? " " + fRow.PTeh : "") + ")";
                                               }):""
                                let allVozd = z.Quarters.Sum(q => q.VozdAll)
                                let spasLos = z.Quarters.Sum(q => q.Los)
                                let pribActiveAll = z.Quarters.Sum(q => q.PribActive)
                                let mobPriborsAll = z.Quarters.Sum(q => q.MobPribors)
                                let needPhonesAll = z.Quarters.Sum(q => q.NeedPhones)
                                let totalPriborsAll = z.Quarters.Sum(q => q.TotalPribors)
                                let vozdAll = z.Quarters.Sum(q => q.Vozd)
                                let otklKzAll = z.Quarters.Sum(q => q.OtklKz)
                                let sbrKontrAll = z.Quarters.Sum(q => q.SbrKontr)
                                let antInf1All = z.Quarters.Sum(q => q.AntInf1)
                                let antInf2All = z.Quarters.Sum(q => q.AntInf2)
                                let parnLosAll = z.Quarters.Sum(q => q.ParnLos)
                                let pogibAll = z.Quarters.Sum(q => q.Pogib)
                                let terrAll = z.Quarters.Sum(q => q.Territory+q.Tail)
                                select new
                                {
                                    // DateCheck takes the "DateOtchet" filter, or else the current
                                    // date, as a culture-dependent short date. AVO, Forestry and
                                    // Office are cast without a null check, so each must hold the
                                    // named view model type. Rote, NonForestLands and Reasons are
                                    // null-checked and become "" when missing.
                                    IdOrgRuko = x.FireViewModel.OID,
                                    IdOrgTer = x.FireViewModel.OpgStartFireID,
                                    DateCheck = ReportDataSource != null && ReportDataSource.Filters != null && ReportDataSource.Filters.ContainsKey("DateOtchet") ? Convert.ToDateTime(ReportDataSource.Filters["DateOtchet"]).ToShortDateString() : DateTime.Now.ToShortDateString(),
                                    AVO = ((AVOViewModel)x.FireViewModel.AVO).Name,
                                    Forestry = ((ForestryViewModel)x.FireViewModel.Forestry).Name,
                                    RoteID = x.FireViewModel.Rote != null ? ((RoteViewModel)x.FireViewModel.Rote).CodeOOPT : "",
                                    NumbChast  = "",
                                    Region = x.FireViewModel.Region,
                                    Rayon = x.FireViewModel.District,
                                    Quater = x.FireViewModel.Quarter.ToString(),
                                    QuarterNom = x.FireViewModel.NonForestLands != null
                                        ? ((NonForestLandsViewModel)x.FireViewModel.NonForestLands).LandCategory
                                        : "",
                                    DateOpn = x.FireViewModel.RegistrationDate.ToString(displayTime ? "dd.MM.yyyy HH:mm" : "dd.MM.yyyy"),
                                    oopt_ID = z.OOPT_ID,
                                    oopt_name = z.OOPT_Name,
                                    oopt_reg_name = z.OOPT_Subg_Name,
                                    spOOPTID = "",
                                    spOOPTName = "",
                                    spOOPTSubg = "",
                                    DeletedPeopleRazved = SumPeopleRazved,
                                    Peoples = people, // Люди
                                    Technic = technic, // Техника
                                    Floor = x.FireViewModel.Reasons!=null?((ReasonViewModel)x.FireViewModel.Reasons).ToString():"",
                                    Galo = x.FireViewModel.Galo,
                                    Ornam = x.FireViewModel.Ornam,
                                    oplateTimeR = x.FireViewModel.Ornam,
                                    Opl = x.FireViewModel.Opl,
                                    Pogibl = x.FireViewModel.Pogibl,
                                    RajonLiz = x.FireViewModel.RayonLizinfo,
                                    division = x.FireViewModel.ForestDivision,
                                    vedomstvo = x.FireViewModel.FederalSubject,
                                    Coord1 = x.FireViewModel.PosLa,
                                    Coord2 = x.FireViewModel.PosLo,
                                    objType = x.FireViewModel.ObjType,
                                    objName = x.FireViewModel.ObjName,
                                    objRegDistrKrath = ((OfficeViewModel)x.FireViewModel.Office).RegionAbbreviated,
                                    objRegDistrName = ((OfficeViewModel)x.FireViewModel.Office).Division,
                                    objRegFullName = ((OfficeViewModel)x.FireViewModel.Office).Government,
                                    objOffice = ((OfficeViewModel)x.FireViewModel.Office).CodeOOPT,
                                    allVozd = allVozd,
                                    spasLos = spasLos,
                                    pribActiveAll = pribActiveAll,
                                    mobPriborsAll = mobPriborsAll,
                                    needPhonesAll = needPhonesAll,
                                    totalPribors = totalPriborsAll,
                                    Vdm = vozdAll,
                                    OtklKz = otklKzAll,
                                    SbrKontr = sbrKontrAll,
                                    AntInf1 = antInf1All,
                                    AntInf2 = antInf2All,
                                    Antropogennaya = "",
                                    ParnLos = parnLosAll,
                                    Pogib = pogibAll,
                                    Territory = terrAll,
                                    JanCoord = "",
                                    GaloRange = "",
                                    RestoreReason = ""
                                };
                             }).ToList();
                 // ToList has already run all the deferred conversion and joins, so any wrapped
                 // conversion error is thrown inside the callback before the list is returned.
                 return result;
            });
        }

        
    }
}
