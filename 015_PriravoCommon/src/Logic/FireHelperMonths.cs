using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.ReferenceCollector;

namespace Priravo.Common.Logic
{
    /// <summary>
    /// The members of FireHelper this model version calls (FireHelper.cs, of another model version,
    /// stays out of the build), written for the Old model: a dynamics' works hang on
    /// Dinamika.PeopleWork / TechnicWork, aircraft works (NaletWork) on the fire.
    /// </summary>
    public static class FireHelper
    {
        #region Get People

        /// <summary>
        /// The people of the dynamics as the database's GetPeopleList makes it: "( TYPE - N )" per
        /// work with a type, TYPE the short name without spaces, N the working count (0 if unset),
        /// ordered by type and count.
        /// </summary>
        public static string GetPeopleOfDinamika(Dinamika dinamika)
        {
            return (dinamika?.PeopleWork ?? Enumerable.Empty<PeopleWork>())
                .Where(w => w.PeopleType != null)
                .OrderBy(w => w.PeopleType.ShortName).ThenBy(w => w.Working ?? 0)
                .Aggregate("", (res, w) => res + "( " + (w.PeopleType.ShortName ?? "").Replace(" ", "") + " - " + (w.Working ?? 0) + " )");
        }

        /// <summary>People of each dynamics of the fire, keyed by Dinamika.id.</summary>
        public static Dictionary<string, string> GetPeopleOfFire(string fireId)
        {
            return GetDinamikasOfFire(fireId).ToDictionary(d => d.id, d => GetPeopleOfDinamika(d));
        }

        #endregion

        #region Get Technics

        /// <summary>
        /// The technics of the dynamics as the database's GetTehnikaList makes it: "( TYPE - N )",
        /// N the amount (0 if unset).
        /// </summary>
        public static string GetTehnicOfDinamika(Dinamika dinamika)
        {
            return (dinamika?.TechnicWork ?? Enumerable.Empty<TechnicWork>())
                .Where(w => w.TechnicType != null)
                .OrderBy(w => w.TechnicType.ShortName).ThenBy(w => w.Amount ?? 0)
                .Aggregate("", (res, w) => res + "( " + (w.TechnicType.ShortName ?? "").Replace(" ", "") + " - " + (w.Amount ?? 0) + " )");
        }

        /// <summary>Technics of each dynamics of the fire, keyed by Dinamika.id.</summary>
        public static Dictionary<string, string> GetTehnicOfFire(string fireId)
        {
            return GetDinamikasOfFire(fireId).ToDictionary(d => d.id, d => GetTehnicOfDinamika(d));
        }

        #endregion

        #region Get VS

        /// <summary>
        /// Aircraft of each dynamics of the fire, keyed by Dinamika.id. This model ties a sortie's
        /// work to the fire only, so each work goes to the dynamics current at its flight.
        /// </summary>
        public static Dictionary<string, string> GetVS(string fireId)
        {
            var works = RC.GetContext<YasenOldEntities>()
                .GetList<NaletWork>(q => q.Include("Nalet.VS.Marka").Where(w => w.id_fires == fireId));
            return GetVS(GetDinamikasOfFire(fireId), works);
        }

        /// <summary>
        /// Each work goes to the latest dynamics at or before its flight date (Nalet.dPolet); a
        /// work without a date or before every dynamics is left out. One entry per work as "plane
        /// type x drops", repeats collapsed, joined by ", ". Dynamics without works get no key.
        /// </summary>
        public static Dictionary<string, string> GetVS(IEnumerable<Dinamika> dinamikas, IEnumerable<NaletWork> works)
        {
            var ordered = dinamikas.OrderBy(d => d.tDateTime).ToList();
            return works
                .Select(w => new { Work = w, Dinamika = ordered.LastOrDefault(d => w.Nalet?.dPolet != null && d.tDateTime <= w.Nalet.dPolet) })
                .Where(x => x.Dinamika != null)
                .GroupBy(x => x.Dinamika.id)
                .ToDictionary(g => g.Key, g => string.Join(", ", g.Select(x => x.Work.Nalet.VS?.Marka?.Marka1 + " x " + x.Work.nSliv).Distinct()));
        }

        #endregion

        private static IList<Dinamika> GetDinamikasOfFire(string fireId)
        {
            return RC.GetContext<YasenOldEntities>()
                .GetList<Dinamika>(q => q.Include("PeopleWork.PeopleType").Include("TechnicWork.TechnicType").Where(d => d.id_fires == fireId));
        }

        /// <summary>
        /// The month's name (nominative) by its number; any number other than 1 to 11 gives December.
        /// </summary>
        public static string GetMonthInWordByNymber(int number)
        {
            var names = CultureInfo.GetCultureInfo("ru-RU").DateTimeFormat.MonthNames;
            return names[number >= 1 && number <= 11 ? number - 1 : 11];
        }

        /// <summary>
        /// The fire's number as shown on the map (this model has no version suffix); a null fire or
        /// number gives "".
        /// </summary>
        public static string GetFireNumber(Fires fire)
        {
            return fire?.nNumber?.ToString() ?? "";
        }

        /// <summary>
        /// Sets the fire's repetition flags from the works of its dynamics. This model has no plot
        /// (IdPlot), so works are checked only when isNotCheckTer is set. Dynamics with null work
        /// lists count as empty.
        /// </summary>
        public static void CheckFirePeopleTechnicType(Fires fire, IList<PeopleType> peopleTypes, IList<TechnicType> technicTypes, bool isNotCheckTer = false)
        {
            if (fire == null) return;

            if (isNotCheckTer == true)
            {
                var workPlot = (fire.Dinamika ?? Enumerable.Empty<Dinamika>())
                                           .SelectMany(d => ((IEnumerable<PeopleWork>)d.PeopleWork ?? new List<PeopleWork>()))
                                           .ToList();

                foreach (var pw in peopleTypes)
                {
                    // The flag is sticky: once true, later iterations keep it true. It becomes
                    // false only when it was not already true and either more than one work has a
                    // type other than pw or the type list is empty. An empty peopleTypes list
                    // skips the loop and leaves the flag unchanged.
                    fire.IsIncludedPlotPeopleRepitation = (workPlot.Where(x => x.PeopleType != pw).Count() > 1 || !peopleTypes.Any()) && fire.IsIncludedPlotPeopleRepitation != true ? false : true;
                }

                var techPlot = (fire.Dinamika ?? Enumerable.Empty<Dinamika>())
                                           .SelectMany(d => ((IEnumerable<TechnicWork>)d.TechnicWork ?? new List<TechnicWork>()))
                                           .ToList();

                foreach (var tw in technicTypes)
                {
                    // Same sticky rule as the people flag, applied to the works' technic types.
                    fire.IsIncludedPlotTechicRepitation = (techPlot.Where(x => x.TechnicType != tw).Count() > 1 || !technicTypes.Any()) && fire.IsIncludedPlotTechicRepitation != true ? false : true;
                }
            }
        }
    }
}
