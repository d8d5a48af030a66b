/*
 * Builds the data set for a report annex that summarises fires, by settlement and forestry, for
 * one territory over a date range. GenerateReport reads the territory, dates and optional forestry
 * id from Context. It resolves the forestry codes and loads the matching fires once into memory.
 * It then groups them into report rows, adds one summary row and assigns the result to Data for
 * the report template. Declined chooses the Russian plural form of the hectare unit for a number
 * given as text.
 */
using Priravo.Server;
using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torsalin.Server.Services;
using Torsalin.Server.Services.Reporting;
using Stimulsoft.Report;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Report task whose only entry point is GenerateReport; it leaves its result in the inherited
    /// Data property.
    /// </summary>
    class AnnexStatementThermoPointTask : MessageDrivenBaseReport
    {
        /// <summary>
        /// Context must hold TerritoryId, startDate and finishDate. Leshoz is optional.
        /// </summary>
        public override void GenerateReport()
        {
            var terId = this.Context.To<Guid>("TerritoryId");

            var startDate = this.Context.To<DateTime>("startDate");
            var finishDate = this.Context.To<DateTime>("finishDate");

            // Forestry codes used below to decide which fires keep their forestry in the output;
            // an empty list means no fire keeps its forestry.
            var leshozCodes = new List<string>();
            // With an explicit Leshoz id, at most that one code is used (none if it is not found
            // or has no code); otherwise every forestry of the territory with a non-null code is
            // used.
            if (Context.ContainsKey("Leshoz"))
            {
                var leshozId = Context.To<Guid>("Leshoz");
                var lh = DataContext.Query<Leshoz>().AsNoTracking().FirstOrDefault(r => r.Id == leshozId);
                if (lh != null && lh.Code != null)
                {
                    leshozCodes.Add(lh.Code);
                }
            }
            else
            {
                foreach (var hr in DataContext.Query<Leshoz>().AsNoTracking().Where(r => r.TerritoryId == terId))
                {
                    if (hr.Code != null)
                        leshozCodes.Add(hr.Code);
                }
            }

            // Multiplier applied to most area sums; at 1 it leaves them unchanged.
            decimal kf = 1;
            // The filter keeps untrashed fires of the territory found within the inclusive date
            // range, with a settlement set. Their protection category is either empty or coded
            // "ТРИ", and they carry the given ownership and extinguishing codes. The projection
            // replaces the forestry with an empty object when its parent code is not in
            // leshozCodes, and gives a null category a "ТРИ" code. PlacingFire becomes "ГЛ" only
            // when PlacingFireCommit matches one fixed id, otherwise "НЕГЛ". After materialising,
            // a fire is dropped if it lost its forestry (empty Id) and has no TervozDfapID.
            var fires = DataContext.Query<ISDMFire>()
                .AsNoTracking()
                .Where(f => !f.Trashed && f.TerritoryId == terId
                       && f.DateFirefind <= finishDate && f.DateFirefind >= startDate && f.Residentarea != null
                       && ((f.Categoryprotection != null && f.Categoryprotection.Code == "ТРИ") || f.Categoryprotection == null)
                      && f.Ownership.Code == "ГЛСХК" && f.NameFireExtinChoice.Code == "НАБКП")
                .Select(f => new
                {
                    Id = f.Id,
                    ResidentareaName = f.Residentarea.Name,
                    ResidentareaAbbreviation = f.Residentarea.Abbreviation,
                    Leshoz = !leshozCodes.Contains(f.Leshozfilialmask.Leshozupr.Code) ? new ISDMLeshozfilialmask() : f.Leshozfilialmask,
                    Categoryprotection = f.Categoryprotection.Code != "ТРИ" ? new ISDMCategoryProtec(){ Code = "ТРИ"} : f.Categoryprotection,
                    NameProtected = f.NameProtected.Name,
                    Ownership = f.Ownership,
                    NameFireExtinChoice = f.NameFireExtinChoice,
                    TervozDfapID = f.TervozDfapID,

                    MoistureFuel = f.MoistureFuel,
                    FireFindingSqr = f.FireFindingSqr,
                    FireCurrentSqr = f.FireCurrentSqr,
                    FireBorderSystemCur = f.FireBorderSystemCur,
                    AreaPCurentLocalization = f.AreaPCurentLocalization,
                    FireBorderFinishingCur = f.FireBorderFinishingCur,
                    AreaPCurentLikvidationNormGarantXTypeView = f.AreaPCurentLikvidationNormGarantXTypeView,
                    AreaPCurentLikvidationNormGarantXNoTypeView = f.AreaPCurentLikvidationNormGarantXNoTypeView,
                    AreaPCurentControlFireFindingSqrXTypeView = f.AreaPCurentControlFireFindingSqrXTypeView,

                    PlacingFire = f.PlacingFireCommit != null ? (f.PlacingFireCommit.Id == Guid.Parse("{40F033F9-1A4E-43C3-9C6C-6B6422BF51AC}") ? new ISDMOrginCat() { SaveCode = "ГЛ" } : new ISDMOrginCat
                    {
                        SaveCode = "НЕГЛ"
                    }) : new ISDMOrginCat
                    {
                        SaveCode = "НЕГЛ"
                    }
                })
                .ToList()
                .Where(Q => Q.Leshoz.Id != Guid.Empty || Q.TervozDfapID != null)
                .ToList();

            // One row per distinct settlement, forestry, category, protected name, ownership name
            // and source. Nullable sums skip nulls. perarea counts only "ГЛ" fires, treating a
            // missing area as 0. gross_square_arr uses FireBorderSystemCur when any fire in the
            // group has it, otherwise AreaPCurentLocalization. For example, border values {null,
            // 3} and localisation {5, 7} give 3, while border values {null, null} give 12.
            var query = fires.GroupBy(s => new
            {
                s.ResidentareaName,
                s.ResidentareaAbbreviation,
                s.Leshoz.Name,
                s.Leshoz.RemovalTermer2010,
                s.Categoryprotection,
                s.NameProtected,
                OwnershipName = s.Ownership != null ? s.Ownership.Name : null,
                Source = s.NameFireExtinChoice
            })
                .Select(Q => new
                {
                    residentarea_name = "населённый пункт " + Q.Key.ResidentareaName,
                    residentarea_abbreviation = Q.Key.ResidentareaAbbreviation,
                    name_lo = "Ведомство Альфа",
                    name_forestry = Q.Key.Name,
                    remote_forestry = Q.Key.RemovalTermer2010,
                    name_protected = Q.Key.NameProtected,
                    ownership = Q.Key.OwnershipName,
                    source = Q.Key.Source != null ? Q.Key.Source.Name : null,
                    quantity = Q.Count(),
                    moisture_fuel = Q.Sum(arg => arg.MoistureFuel),
                    detected = Q.Sum(arg => arg.FireFindingSqr), //ТО ЖЕ ЧТО И НА ФОРМЕ 1 АЭРОКОСМОС
                    perarea = Q.Where(Q2 => Q2.PlacingFire != null && Q2.PlacingFire.SaveCode == "ГЛ").Sum(s => s.FireCurrentSqr ?? 0), 

                    //если использовали ручной ввод - берем данные из формы 1-аэрокосмос, если нет - высчитываем данные из атрибутив на класса ISDMFire
                    gross_square_arr = !Q.Any(a => a.FireBorderSystemCur.HasValue) ? Q.Sum(s => s.AreaPCurentLocalization) * kf : Q.Sum(s => s.FireBorderSystemCur) * kf,
                    gross_square_arr_forest = !Q.Any(a => a.AreaPCurentLocalization.HasValue) ? Q.Sum(s => s.AreaPCurentLocalization) : Q.Sum(s => s.AreaPCurentLocalization),

                    fire_border_finishing_cur = Q.Sum(s => s.FireBorderFinishingCur) * kf,
                    AreaPCurentLikvidationNormGarantXTypeView = Q.Sum(s => s.AreaPCurentLikvidationNormGarantXTypeView) * kf,
                    AreaPCurentLikvidationNormGarantXNoTypeView = Q.Sum(s => s.AreaPCurentLikvidationNormGarantXNoTypeView) * kf,
                    AreaPCurentControlFireFindingSqrXTypeView = Q.Sum(s => s.AreaPCurentControlFireFindingSqrXTypeView) * kf
                });

            //для горельников - горельники с теплоносителем
            var deerDryMixingTemp = fires.Where(f => f.NameFireExtinChoice != null && f.NameFireExtinChoice.Name.Contains("Гор")).ToList();
            // Fixed text shown in the source column of the summary row.
            string tempName = "Иванов А.А. - горельники с теплоносителем, Петрова Б.Б. - сухостойник с длительно-сохраняющимся эффектом ТД";
            // Summary row over the fires whose extinguishing choice name contains "Гор". Its text
            // columns are empty strings, and its number columns mirror those of the grouped rows
            // so it can be unioned with them. Unlike the grouped rows, perarea here sums all of
            // these fires, not just the "ГЛ" ones.
            var dm = new
            {
                residentarea_name = "",
                residentarea_abbreviation = "",
                name_lo = "",
                name_forestry = "",
                remote_forestry = "",
                name_protected = "",
                ownership = "",
                source = tempName,
                quantity = deerDryMixingTemp.Count(),
                moisture_fuel = deerDryMixingTemp.Sum(arg => arg.MoistureFuel),
                detected = deerDryMixingTemp.Sum(arg => arg.FireFindingSqr), //ТО ЖЕ ЧТО И НА ФОРМЕ 1 АЭРОКОСМОС
                perarea = deerDryMixingTemp.Sum(s => s.FireCurrentSqr ?? 0) * kf,//если есть данные по лесу - берем их

                gross_square_arr = !deerDryMixingTemp.Any(a => a.FireBorderSystemCur.HasValue) ? deerDryMixingTemp.Sum(s => s.AreaPCurentLocalization) * kf : deerDryMixingTemp.Sum(s => s.FireBorderSystemCur) * kf,
                gross_square_arr_forest = !deerDryMixingTemp.Any(a => a.AreaPCurentLocalization.HasValue) ? deerDryMixingTemp.Sum(s => s.AreaPCurentLocalization) : deerDryMixingTemp.Sum(s => s.AreaPCurentLocalization) * kf,

                fire_border_finishing_cur = deerDryMixingTemp.Sum(s => s.FireBorderFinishingCur) * kf,
                AreaPCurentLikvidationNormGarantXTypeView = deerDryMixingTemp.Sum(s => s.AreaPCurentLikvidationNormGarantXTypeView) * kf,
                AreaPCurentLikvidationNormGarantXNoTypeView = deerDryMixingTemp.Sum(s => s.AreaPCurentLikvidationNormGarantXNoTypeView) * kf,
                AreaPCurentControlFireFindingSqrXTypeView = deerDryMixingTemp.Sum(s => s.AreaPCurentControlFireFindingSqrXTypeView) * kf
            };

            // Union appends the summary row after the grouped rows, but drops it if it equals an
            // existing row member by member.
            query = query.Union(new[] { dm });

            // Anonymous object consumed by the report template. TerritoryName needs the territory
            // to exist, since .Name is read from FirstOrDefault. The date strings use Russian
            // month names, and macro_status_date prints the finish day, month name and year.
            Data = new
            {
                TerritoryID = terId.ToString(),
                TerritoryName = DataContext.Query<Territory>().AsNoTracking().FirstOrDefault(t => t.Id == terId).Name,
                macro_datefrom_str = $"с {startDate.Day} {startDate.ToString("MMMM yyyy", CultureInfo.GetCultureInfo("ru-Ru"))} года",
                macro_dateto_str = $"по {finishDate.Day} {finishDate.ToString("MMMM yyyy", CultureInfo.GetCultureInfo("ru-Ru"))} года",
                macro_status_time = $"г.",
                macro_year = finishDate.Year,
                macro_status_date = $"{finishDate.Day}-е {finishDate.ToString("MMMM", CultureInfo.GetCultureInfo("ru-Ru"))} {finishDate.Year}",
                query
            };
        }

        /// <summary>
        /// Picks the plural form by the last digit and the last two digits. "21" ends in 1 outside
        /// 11–19, so it gives "гектар". "3" has only one character, so lastSymbols is 0 and it
        /// gives "гектара". "12" and "5" give "гектаров".
        /// </summary>
        private string Declined(string words)
        {
            // Last character as a digit; the text must end in a digit.
            int temp = Convert.ToInt32(words.Substring(words.Length - 1, 1));
            if (!(temp >= 5 && temp <= 9 || temp == 0))
            {
                // A one-character input counts as 0 here, so it is never treated as being in the
                // 11–19 range.
                int lastSymbols = words.Length >= 2 ? Convert.ToInt32(words.Substring(words.Length - 2, 2)) : 0;
                // Numbers ending in 11–19 skip the switch and always take the "гектаров" form.
                if (lastSymbols < 11 || lastSymbols > 19) //для всех чисел кроме оканчивающихся на 11,12,13,14,15,16,17,18,19 (11-19)
                {
                    switch (temp)
                    {
                        case 1:
                            return "гектар";
                        case 2:
                        case 3:
                        case 4:
                            return "гектара";
                        default:
                            break;
                    }
                }
            }
            // Reached for last digits 0 and 5–9, for endings 11–19, and for the switch default.
            return "гектаров";
        }
    }
}
