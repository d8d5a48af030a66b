/*
 * Builds display strings for fire reports from subjects loaded through YasenService: people,
 * equipment and aircraft lists per dinamika, required norms, compass directions, territory names
 * with case endings, fire numbers and month names. Every lookup re-reads
 * YasenService.Instance.GetAllSubjects() and filters by DinamikaId or FireId, so each call sees
 * the current data and nothing is cached between calls. The people and technic "required" methods
 * share one pattern: parse PlotNormsSettings, pick a fire-size range, then list the plot norms
 * that match the work types present. CheckFirePeopleTechnicType is the only method that changes
 * state, setting two flags on the passed Fires object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priravo.Common.Helpers;
using Priravo.Common.Localization;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Common;

namespace Priravo.Common.Logic
{
    public static class FireHelper
    {
        #region Get People

        /// <summary>
        /// Formats each PeopleWork of the dinamika as "Fio, Chin (ShortName)", leaving out the ",
        /// Chin" part when Chin is null, and passes the sequence to the ToDistinctString helper to
        /// get one string.
        /// </summary>
        public static string GetPeopleOfDinamika(string dinamikaId)
        {
            var res = YasenService.Instance
                                    .GetAllSubjects()
                                    .OfType<PeopleWork>()
                                    .Where(w => w.DinamikaId == dinamikaId)
                                    .Select(w => w.Fio + (w.Chin == null ? "" : ", " + w.Chin) + " (" + w.PeopleType.ShortName + ")")
                                    .ToDistinctString();
            return res;
        }

        public static string GetPeopleOfDinamika(Dinamika dinamika)
        {
            return GetPeopleOfDinamika(dinamika.DinamikaId);
        }

        /// <summary>
        /// Wraps the matching works in a temporary Dinamika only to reuse its MergedPeopleWorks
        /// grouping. Each merged entry becomes "Chin Fio, ", or just "Fio, " when Chin is blank,
        /// and the final Trim removes the trailing comma and space, so two entries give "Chin1
        /// Fio1, Fio2".
        /// </summary>
        public static string GetPeopleOfDinamikaFullNames(Dinamika dinamika)
        {
            var works = YasenService.Instance.GetAllSubjects().OfType<PeopleWork>().Where(w => w.DinamikaId == dinamika.DinamikaId).ToArray();
            var buffer = new Dinamika() { PeopleWorks = works };
            var peoples = buffer.MergedPeopleWorks;
            string res = "";
            foreach (var people in peoples)
            {
                res += (string.IsNullOrWhiteSpace(people.Chin) ? "" : people.Chin + " ") + people.Fio + ", ";
            }
            res = res.Trim(',', ' ');
            return res;
        }

        public static string GetPeopleRequiredOfDinamika(Dinamika dinamika)
        {
            // The required-fill flag is read from the first work only. With no works the method
            // goes on to compute norms, and the " -- " placeholder is returned only when that
            // first work says filling is not required.
            var technicWorks = YasenService.Instance.GetAllSubjects().OfType<PeopleWork>().Where(w => w.DinamikaId == dinamika.DinamikaId).ToArray();
            var isPeopleRequiredFill = technicWorks.Any() ? technicWorks.First().IsPeopleRequiredFill : true;
            if (!isPeopleRequiredFill) return " -- ";

            // Single throws if the statistics entry with this key is missing or appears more than
            // once.
            var settings = YasenService.Instance.GetAllStatictics().Single(x => x.Key == Statics.PlotNormsContant).Value.FromJson<PlotNormsSettings>();
            var fireHoleList = settings.FireHoleList;
            // Without UseFormula this is the formula head count: forest and peat keys give a
            // formula value, other keys give 0.
            decimal? fireCount = GetCountFireFormula(dinamika.Fires.Square, dinamika.Fires.FireDepartmentSettings);
            var key = "Default";

            // Translates a department settings key into the key used in FireHoleList. A settings
            // key that is not listed here makes the indexer throw KeyNotFoundException.
            Dictionary<string, string> mapping = new Dictionary<string, string>()
            {
                { "Default", "Default" },
                { "Лес", "Forest" },
                { "Торф", "Peat" },
                { "ЖД", "Railway" },
                { "РМ", "RollingStock" },
                { "Свалки", "WasteDumps" },
            };
            // With UseFormula the range is chosen from the settings-specific list and by fire area
            // instead of by formula count. Otherwise the "Default" list and the formula count are
            // used.
            if (dinamika.Fires?.FireDepartmentSettings?.UseFormula ?? false)
            {
                key = mapping[dinamika.Fires.FireDepartmentSettings.Key];
                fireCount = dinamika.Fires.Square;
            }
            // Keeps ranges whose From is null or below fireCount, orders them by From with nulls
            // first, and takes the last one, which is the range with the largest From still below
            // the count. Example: ranges From null, 10 and 50 with fireCount 30 leave null and 10,
            // so the range from 10 is used. When fireCount is null only null-From ranges qualify,
            // and Last throws if no range qualifies.
            var fireCountWithHole = fireHoleList.Single(f => f.Key == key).Value.Where(v => v.Value?.From < fireCount || v.Value?.From == null).OrderBy(x => x.Value?.From).Last().Value;
            // Each plot norm becomes "ShortName - count". The text before the first '-' is later
            // compared against the people types that actually worked.
            var peopleNorms = YasenService.Instance.GetAllSubjects().OfType<PlotPeopleNorms>()
                                                                    .Where(f => f.IdPlotApply == dinamika.Fires.IdPlot)
                                                                    .Select(f => f.PeopleType.ShortName + String.Format(" - {0}", f.PeopleCount))
                                                                    .ToArray();
            var peopleType = technicWorks.Select(p => p.PeopleType).Distinct();
            bool isPlease = false;
            // The comparison ignores case and surrounding spaces, so a norm is kept only when a
            // work of the same people type exists.
            peopleNorms = peopleNorms.Where(p => peopleType.Select(x => x.ShortName.ToLower()).Contains(p.Split('-')[0].ToLower().Trim())).ToArray();

            // The result is the average of P formatted "0.#" followed by the norms in parentheses,
            // for example P of 4 and 5 gives "4.5 (A - 3, B - 2)". With no range found, the result
            // is only the comma-separated norms without a number or parentheses.
            string res = fireCountWithHole == null ? "" : fireCountWithHole?.P?.Average().ToString("0.#") + " (";
            foreach (var peopleNorm in peopleNorms)
            {
                // isPlease puts the ", " separator before every norm except the first.
                res += (isPlease ? ", " : "") + peopleNorm;
                isPlease = true;
            }

            res += (fireCountWithHole == null ? "" : ")");
            return res;
        }

        /// <summary>
        /// Keys are "GetPeopleOfDinamika_" plus the DinamikaId. ToDictionary throws if two
        /// dinamikas of the fire share an id.
        /// </summary>
        public static Dictionary<string, string> GetPeopleOfFire(string fireId)
        {
            var res = YasenService.Instance.GetAllSubjects()
                                           .OfType<Dinamika>()
                                           .Where(d => d.FireId == fireId)
                                           .ToDictionary(
                                                            d => "GetPeopleOfDinamika_" + d.DinamikaId,
                                                            d => GetPeopleOfDinamika(d)
                                                        );
            return res;
        }

        #endregion

        #region Get Technics

        /// <summary>
        /// Formats each TechnicWork as "ShortName, GosNum", leaving out the GosNum part when it is
        /// null, and joins the results through ToDistinctString.
        /// </summary>
        public static string GetTehnicOfDinamika(string dinamikaId)
        {
            var res = YasenService.Instance
                                    .GetAllSubjects()
                                    .OfType<TechnicWork>()
                                    .Where(w => w.DinamikaId == dinamikaId)
                                    .Select(w => w.Model.TechnicType.ShortName + (w.GosNum == null ? "" : ", " + w.GosNum))
                                    .ToDistinctString();
            return res;
        }

        /// <summary>
        /// Uses a temporary Dinamika to get the merged technic works and appends each non-blank
        /// FullName followed by a space. The Trim then removes the last space.
        /// </summary>
        public static string GetTehnicOfDinamikaFullNames(Dinamika dinamika)
        {
            var works = YasenService.Instance.GetAllSubjects().OfType<TechnicWork>().Where(w => w.DinamikaId == dinamika.DinamikaId).ToArray();
            var buffer = new Dinamika() { TechnicWorks = works };
            var technics = buffer.MergedTechnicWorks;
            string res = "";
            foreach (var technic in technics)
            {
                res += (string.IsNullOrWhiteSpace(technic.Model.TechnicType.FullName) ? "" : technic.Model.TechnicType.FullName + " ");
            }
            res = res.Trim(',', ' ');
            return res;
        }

        public static string GetTehnicOfDinamika(Dinamika dinamika)
        {
            return GetTehnicOfDinamika(dinamika.DinamikaId);
        }

        /// <summary>
        /// Follows the same steps as GetPeopleRequiredOfDinamika, but uses the technic flag, the "
        /// --- " placeholder, the N values of the range and the PlotTechnicNorms.
        /// </summary>
        public static string GetTehnicRequiredOfDinamika(Dinamika dinamika)
        {
            var technicWorks = YasenService.Instance.GetAllSubjects().OfType<TechnicWork>().Where(w => w.DinamikaId == dinamika.DinamikaId).ToArray();

            var isTechnicRequiredFill = technicWorks.Any() ? technicWorks.First().IsTechnicRequiredFill : true;
            if (!isTechnicRequiredFill) return " --- ";

            var settings = YasenService.Instance.GetAllStatictics().Single(x => x.Key == Statics.PlotNormsContant).Value.FromJson<PlotNormsSettings>();
            var fireHoleList = settings.FireHoleList;
            decimal? fireCount = GetCountFireFormula(dinamika.Fires.Square, dinamika.Fires.FireDepartmentSettings);

            Dictionary<string, string> mapping = new Dictionary<string, string>()
            {
                { "Default", "Default" },
                { "Лес", "Forest" },
                { "Торф", "Peat" },
                { "ЖД", "Railway" },
                { "РМ", "RollingStock" },
                { "Свалки", "WasteDumps" },
            };
            // Only the compared value changes here. The range list below is always looked up
            // through the mapped settings key, whether UseFormula is set or not.
            if (dinamika.Fires?.FireDepartmentSettings?.UseFormula ?? false)
            {
                fireCount = dinamika.Fires.Square;
            }

            // Picks the range with the largest From that is below fireCount, as in the people
            // variant. Here a missing FireDepartmentSettings, or a key absent from mapping, throws
            // before any range is chosen.
            var fireCountWithHole = fireHoleList.Single(f => f.Key == mapping[dinamika.Fires.FireDepartmentSettings.Key]).Value.Where(v => v.Value?.From < fireCount || v.Value?.From == null).OrderBy(x => x.Value?.From).Last().Value;
            var technicsIds = YasenService.Instance.GetAllSubjects().OfType<PlotTechnicNorms>()
                                                                    .Where(f => f.IdPlotApply == dinamika.Fires.IdPlot)
                                                                    .Select(f => f.TechnicType.ShortName + String.Format(" - {0}", f.TechnicCount))
                                                                    .ToArray();

            var technicWorkTypes = technicWorks.Select(w => w.Model.TechnicType).Distinct();
            // Splits on " - " and compares the first part with the work technic short names,
            // ignoring case.
            technicsIds = technicsIds.Where(t => technicWorkTypes.Select(w => w.ShortName.ToLower()).Contains(t.Split(new String[] { " - " }, StringSplitOptions.RemoveEmptyEntries)[0].ToLower().Trim())).ToArray();

            bool isPlease = false;

            // The average of N is formatted "0.#". The matching norms follow in parentheses when a
            // range was found.
            string res = fireCountWithHole == null ? "" : fireCountWithHole?.N?.Average().ToString("0.#") + " (";

            foreach (var technic in technicsIds)
            {
                res += (isPlease ? ", " : "") + technic;
                isPlease = true;
            }

            res += (fireCountWithHole == null ? "" : ")");
            return res;
        }

        /// <summary>
        /// Keys are "GetTehnicOfDinamika_" plus the DinamikaId, one entry per dinamika of the fire.
        /// </summary>
        public static Dictionary<string, string> GetTehnicOfFire(string fireId)
        {
            var res = YasenService.Instance.GetAllSubjects()
                                           .OfType<Dinamika>()
                                           .Where(d => d.FireId == fireId)
                                           .ToDictionary(
                                                            d => "GetTehnicOfDinamika_" + d.DinamikaId,
                                                            d => GetTehnicOfDinamika(d)
                                                        );
            return res;
        }

        #endregion

        #region Get VS

        /// <summary>
        /// Maps "GetVSOfDinamika_" plus each DinamikaId of the fire to its aircraft list. Each list
        /// uses the TerType filter of the Dinamika overload.
        /// </summary>
        public static Dictionary<string, string> GetVS(string fireId)
        {
            var result = YasenService.Instance.GetAllSubjects()
                                           .OfType<Dinamika>()
                                           .Where(d => d.FireId == fireId)
                                           .ToDictionary(
                                                            d => "GetVSOfDinamika_" + d.DinamikaId,
                                                            d => GetVSOfDinamika(d)
                                                        );
            return result;
        }


        /// <summary>
        /// Lists every NaletWork of the dinamika and does not filter by territory type.
        /// </summary>
        public static string GetVSOfDinamika(string dinamikaId)
        {
            return GetVsOfDinamika(YasenService.Instance
                                        .GetAllSubjects()
                                        .OfType<NaletWork>()
                                        .Where(w => w.DinamikaId == dinamikaId));
        }

        /// <summary>
        /// Returns null for a null dinamika. Unless isSpecialCase is set, only works whose TerType
        /// equals the fire's TerType are listed.
        /// </summary>
        public static string GetVSOfDinamika(Dinamika dinamika, bool isSpecialCase = false)
        {
            if (dinamika == null) return null;
            return GetVsOfDinamika(YasenService.Instance.GetAllSubjects().OfType<NaletWork>().Where(w => w.DinamikaId == dinamika.DinamikaId && (isSpecialCase || w.TerType == dinamika.Fires.TerType)));
        }

        /// <summary>
        /// Counts the NaletWorks selected by the same filter as the non-special GetVSOfDinamika.
        /// </summary>
        public static int GetVSOfDinamikaCount(Dinamika dinamika)
        {
            var res = YasenService.Instance
                    .GetAllSubjects()
                    .OfType<NaletWork>()
                    .Where(w => w.DinamikaId == dinamika.DinamikaId && w.TerType == dinamika.Fires.TerType)
                    .Select(w => w.Nalet.Plane.PlaneType.SortOrder)
                    .Count();

            return res;
        }

        /// <summary>
        /// Finds the work whose nalet started last, then lists only the works of this dinamika that
        /// have both the same TerType and the same NaletId. Returns null when the dinamika has no
        /// nalet works.
        /// </summary>
        public static string GetVSOfDinamikaFromNearestNalet(Dinamika dinamika)
        {
            var vsWork = YasenService.Instance.GetAllSubjects().OfType<NaletWork>().Where(nw => nw.DinamikaId == dinamika.DinamikaId).OrderByDescending(f => f.Nalet.TimeStart).FirstOrDefault();
            if (vsWork == null) return null;
            return GetVsOfDinamika(YasenService.Instance
                                        .GetAllSubjects()
                                        .OfType<NaletWork>()
                                        .Where(w => w.DinamikaId == dinamika.DinamikaId && w.TerType == vsWork.TerType && w.Nalet.NaletId == vsWork.Nalet.NaletId));
        }

        /// <summary>
        /// Takes any enumerable of NaletWork and writes each entry as "PlaneType.Name x BombCount",
        /// for example "Name x 4", before combining them with ToDistinctString. An element that is
        /// not a NaletWork throws InvalidCastException in the foreach cast.
        /// </summary>
        private static string GetVsOfDinamika(object vsWork)
        {
            var works = (System.Collections.IEnumerable)vsWork;
            var list = new List<string>();
            foreach (NaletWork work in works)
            {
                list.Add((work).Nalet.Plane.PlaneType.Name + " x " + (work).Nalet.BombCount);
            }
            var res = list.ToDistinctString();
            return res;
        }

        #endregion

        /// <summary>
        /// Returns the people count from the forest or peat formula for those two keys, with the
        /// area converted to double. Any other key, or a null area, gives 0.
        /// </summary>
        private static int GetCountFireFormula(decimal? square, FireDepartmentSettings settings)
        {
            switch (settings.Key)
            {
                case "Лес":
                    {
                        if (square == null) return 0;
                        return FireDepartmentFormulas.GetForestPeopleByFormula((double)square);
                    }
                case "Торф":
                    {
                        if (square == null) return 0;
                        return FireDepartmentFormulas.GetPeatPeopleByFormula((double)square);
                    }
            }
            return 0;
        }

        /// <summary>
        /// Builds the quarter line from the last lower-cased word of the fire's TerOrLh, then adds
        /// height, diameter and tree types. Height and diameter get "От " when set, and a missing
        /// value leaves its label with nothing after it.
        /// </summary>
        public static string GetDisplayKvartalVydel(Dinamika lastDinamika)
        {
            // Collects the start times of special services that have a work on this dinamika.
            var firstWorkDates = YasenService.Instance.GetAllSubjects().OfType<SpecialService>().Where(ss => ss.PcWorks.Any(pw => pw.DinamikaId == lastDinamika.DinamikaId)).Select(ss => ss.TimeStart).ToArray();

            var kvAndVyd = String.Join(" ", lastDinamika.Fires.TerOrLh.ToLower().Split(new String[] { " " }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault());

            var temp = firstWorkDates.Any() ? ("Кв: " + kvAndVyd) : ("Кв: " + kvAndVyd);
            temp += String.Format(" Высота: {0} ", lastDinamika.HeightValue != null ? ("От " + lastDinamika.HeightValue.ToString()) : "");
            temp += String.Format(" Диаметр: {0} ", lastDinamika.DiameterValue != null ? ("От " + lastDinamika.DiameterValue.ToString()) : "");
            temp += String.Format(" Породы: {0} ", !String.IsNullOrEmpty(lastDinamika.TreeTypes) ? " " + lastDinamika.TreeTypes : "");

            // Trims the outer spaces, then replaces each non-overlapping pair of spaces with one
            // in a single pass, so a run of four spaces becomes two.
            temp = temp.Trim(new Char[] { ' ' });
            temp = temp.Replace("  ", " ");

            return temp;
        }

        /// <summary>
        /// Splits the circle into eight 45-degree sectors centred on the main directions, each
        /// including its upper bound. Example: 30 falls in (22.5, 67.5] and returns the north-east
        /// label, and 350 returns north. A null azimuth, 0, negative values and values above 360
        /// fall through to "-".
        /// </summary>
        public static string GetSimbolDirectionByAzimut(decimal? azimut)
        {
            if (azimut == null) return "-";
            if (azimut <= 360 && azimut > 337.5m || azimut > 0 && azimut <= 22.5m)
            {
                return "C";
            }
            if (azimut > 22.5m && azimut <= 67.5m)
            {
                return "CВ";
            }
            if (azimut > 67.5m && azimut <= 112.5m)
            {
                return "B";
            }
            if (azimut > 112.5m && azimut <= 157.5m)
            {
                return "ЮВ";
            }
            if (azimut > 157.5m && azimut <= 202.5m)
            {
                return "Ю";
            }
            if (azimut > 202.5m && azimut <= 247.5m)
            {
                return "ЮЗ";
            }
            if (azimut > 247.5m && azimut <= 292.5m)
            {
                return "З";
            }
            if (azimut > 292.5m && azimut <= 337.5m)
            {
                return "СЗ";
            }
            return "-";


        }

        /// <summary>
        /// Checks each word in order and, inside a word, the suffixes in the listed order. The
        /// first word whose last four characters match a suffix decides what is appended to the
        /// whole name. Example: a name with a word ending in "окр." returns the name plus "
        /// окр.гу". Returns null when no word matches.
        /// </summary>
        public static string GetFullTerNameInDativeCase(string terOrLhName)
        {
            string[] words = terOrLhName.Split(' ');

            string caseTer = " дер.ке";
            string caseStrek = " уч.ку";
            string caseSvyaz = " уч.ку";
            string caseOkrug = " окр.гу";
            string caseRajon = " рай.ну";
            string caseLesnichestvo = " лес.тву";
            string caseLh = " женскому лес.тву";

            foreach (var word in words)
            {
                // Words shorter than four characters are skipped, which keeps Substring from
                // getting a negative start index.
                if (word.Length >= 4)
                {
                    if (word.Substring((word.Length - 4)) == "дер.") return terOrLhName + caseTer;
                    if (word.Substring((word.Length - 4)) == "стр.") return terOrLhName + caseStrek;
                    if (word.Substring((word.Length - 4)) == "свз.") return terOrLhName + caseSvyaz;
                    if (word.Substring((word.Length - 4)) == "окр.") return terOrLhName + caseOkrug;
                    if (word.Substring((word.Length - 4)) == "рай.") return terOrLhName + caseRajon;
                    if (word.Substring((word.Length - 4)) == "лес.") return terOrLhName + caseLesnichestvo;
                    if (word.Substring((word.Length - 4)) == "жлт.") return terOrLhName + caseLh;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same suffix search as the dative variant but appends the genitive endings. It
        /// returns null when nothing matches, and throws for a null name.
        /// </summary>
        public static string GetFullTerNameInGenetiveCase(string terOrLhName)
        {


            string[] words = terOrLhName.Split(' ');

            string caseTer = " дер.";
            string caseStrek = " уч.";
            string caseSvyaz = " уч.";
            string caseOkrug = " окр.";
            string caseRajon = " рай.";
            string caseLesnichestvo = " лес.";
            string caseLh = " женского лес.";

            foreach (var word in words)
            {
                if (word.Length >= 4)
                {
                    if (word.Substring((word.Length - 4)) == "дер.") return terOrLhName + caseTer;
                    if (word.Substring((word.Length - 4)) == "стр.") return terOrLhName + caseStrek;
                    if (word.Substring((word.Length - 4)) == "свз.") return terOrLhName + caseSvyaz;
                    if (word.Substring((word.Length - 4)) == "окр.") return terOrLhName + caseOkrug;
                    if (word.Substring((word.Length - 4)) == "рай.") return terOrLhName + caseRajon;
                    if (word.Substring((word.Length - 4)) == "лес.") return terOrLhName + caseLesnichestvo;
                    if (word.Substring((word.Length - 4)) == "жлт.") return terOrLhName + caseLh;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for a null fire. Every format needs a non-null Number, and the formats with
        /// a date part also need a non-null Date, otherwise Value or the cast throws.
        /// </summary>
        public static string GetReportFireNumber(Fires fire, FireNumberOutput reportFireNumberFormat = FireNumberOutput.Lesvo)
        {
            if (fire == null) return null;

            string res;
            switch (reportFireNumberFormat)
            {
                case FireNumberOutput.Lesvo:
                    {
                        // Pads the whole number to four digits, reverses it and replaces each zero
                        // with "Ō", then adds the version, the two-digit month and the two-digit
                        // year. Example: Number 120, Ver 2, March 2021 gives "0120", reversed
                        // "0210", and so "Ō21Ō В2/03/21".
                        res = String.Format("{0}{1}{2}/{3}/{4}",
                                            "",
                                            ((int)fire.Number).ToString("0000").Reverse().Aggregate("", (current, n) => current + (n == '0' ? "Ō" : n.ToString())),
                                            fire.Ver == 0 || (fire.Ver == null) ? "" : " В" + fire.Ver,
                                            fire.Date.Value.Month.ToString().PadLeft(2, '0'),
                                            fire.Date.Value.Year.ToString().Substring(2, 2));
                        break;
                    }
                case FireNumberOutput.Ufa:
                    {
                        // Spaces out the four padded digits, so 120 becomes "0 1 2 0" before the
                        // version and date.
                        var number = ((int)fire.Number).ToString("0000");
                        res = String.Format("{0}{1}{2}/{3}/{4}",
                                           "",
                                           number[0] + " " + number[1] + " " + number[2] + " " + number[3],
                                           fire.Ver == 0 || (fire.Ver == null) ? "" : " В" + fire.Ver,
                                           fire.Date.Value.Month.ToString().PadLeft(2, '0'),
                                           fire.Date.Value.Year.ToString().Substring(2, 2));
                        break;
                    }
                case FireNumberOutput.SimpleNumbers:
                    {
                        res = String.Format("{0}{1}{2}",
                                            "",
                                            ((int)fire.Number).ToString("0000"),
                                            fire.Ver == 0 || (fire.Ver == null) ? "" : " В" + fire.Ver);
                        break;
                    }
                case FireNumberOutput.SimpleNumbersWithBeginningZero:
                    {
                        // Adds one more leading zero below 1000, so 120 becomes "00120" while 1234
                        // stays "1234".
                        res = String.Format("{0}{1}{2}",
                                            fire.Number >= 1000 ? "" : "0",
                                            ((int)fire.Number).ToString("0000"),
                                            fire.Ver == 0 || (fire.Ver == null) ? "" : " В" + fire.Ver);
                        break;
                    }

                default:
                    {
                        // Splits Number into a whole part and thousandths. Both are reversed with
                        // zeros shown as "N", and "В" is inserted between them only when a
                        // fractional part exists. Example: 12.5 gives whole "0012", reversed
                        // "21NN", and fraction 500, reversed "NN5", so the result is "21NNВNN5"
                        // followed by the version and date.
                        var number = ((int)fire.Number);
                        string direction = "";
                        if (number < fire.Number)
                        {
                            direction = "В";
                        }
                        res = String.Format("{0}{1}{2}{3}{4}/{5}/{6}",
                                            "",
                                            number.ToString("0000").Reverse().Aggregate("", (current, n) => current + (n == '0' ? "N" : n.ToString())),
                                            direction,
                                            ((fire.Number.Value - number) * 1000).ToString("000").Reverse().Aggregate("", (current, n) => current + (n == '0' ? "N" : n.ToString())),
                                            fire.Ver == 0 || (fire.Ver == null) ? "" : " В" + fire.Ver,
                                            fire.Date.Value.Month.ToString().PadLeft(2, '0'),
                                            fire.Date.Value.Year.ToString().Substring(2, 2));
                        break;
                    }

            }
            return res;
        }

        /// <summary>
        /// Prints Number as is and appends ",v" plus Ver only when Ver is set and not zero, so
        /// Number 12 with Ver 2 gives "12,v2". A null fire gives an empty string.
        /// </summary>
        public static string GetFireNumber(Fires fire)
        {
            return fire?.Number?.ToString() + (fire?.Ver == 0 || (fire?.Ver == null) ? "" : ",v" + fire.Ver);
        }

        /// <summary>
        /// Maps 1 to 11 to their localized keys. Every other value, including 0 and 13, returns the
        /// December text.
        /// </summary>
        public static string GetMonthInWordByNymberInGenetiveCase(int number)
        {
            switch (number)
            {
                case 1:
                    return Application.Localize("January");
                case 2:
                    return Application.Localize("February");
                case 3:
                    return Application.Localize("March");
                case 4:
                    return Application.Localize("April");
                case 5:
                    return Application.Localize("May");
                case 6:
                    return Application.Localize("June");
                case 7:
                    return Application.Localize("July");
                case 8:
                    return Application.Localize("August");
                case 9:
                    return Application.Localize("September");
                case 10:
                    return Application.Localize("October");
                case 11:
                    return Application.Localize("November");
                default:
                    return Application.Localize("December");
            }
        }
        /// <summary>
        /// Uses the same mapping as the genitive variant, but with its own keys for January and
        /// February. Values outside 1 to 11 also return December.
        /// </summary>
        public static string GetMonthInWordByNymber(int number)
        {
            switch (number)
            {
                case 1:
                    return Application.Localize("Januar");
                case 2:
                    return Application.Localize("Febrible");
                case 3:
                    return Application.Localize("March");
                case 4:
                    return Application.Localize("April");
                case 5:
                    return Application.Localize("May");
                case 6:
                    return Application.Localize("June");
                case 7:
                    return Application.Localize("July");
                case 8:
                    return Application.Localize("August");
                case 9:
                    return Application.Localize("September");
                case 10:
                    return Application.Localize("October");
                case 11:
                    return Application.Localize("November");
                default:
                    return Application.Localize("December");
            }
        }

        /// <summary>
        /// Runs only when the fire has a plot or isNotCheckTer is set. It gathers the people and
        /// technic works of all the fire's dinamikas, treating null work lists as empty. An empty
        /// type list leaves the matching flag unchanged.
        /// </summary>
        public static void CheckFirePeopleTechnicType(Fires fire, IList<PeopleType> peopleTypes, IList<TechnicType> technicTypes, bool isNotCheckTer = false)
        {

            if (fire == null) return;

            if (fire.IdPlot != null || isNotCheckTer == true)
            {
                var workPlot = YasenService.Instance.GetAllSubjects().OfType<Dinamika>().Where(d => d.FireId == fire.FireId)
                                           .SelectMany(d => ((IEnumerable<PeopleWork>)d.PeopleWorks ?? new List<PeopleWork>()))
                                           .ToList();

                foreach (var pw in peopleTypes)
                {
                    // The value is false only when the flag is not already true and more than one
                    // work has a type other than pw; otherwise it is true, so once true it stays
                    // true for the rest of the loop. Example: the flag is false, the works have
                    // types A, A and B, and pw is A, so one work differs and the flag becomes
                    // true.
                    fire.IsIncludedPlotPeopleRepitation = (workPlot.Where(x => x.PeopleType != pw).Count() > 1 || !peopleTypes.Any()) && fire.IsIncludedPlotPeopleRepitation != true ? false : true;
                }
            }

            if (fire.IdPlot != null || isNotCheckTer == true)
            {
                var techPlot = YasenService.Instance.GetAllSubjects().OfType<Dinamika>().Where(d => d.FireId == fire.FireId)
                                                            .SelectMany(d => ((IEnumerable<TechnicWork>)d.TechnicWorks ?? new List<TechnicWork>()))
                                                            .ToList();

                foreach (var tw in technicTypes)
                {
                    // Applies the same rule as the people flag to TechnicWork model types: more
                    // than one work of another type keeps a non-true flag false, otherwise it
                    // becomes true.
                    fire.IsIncludedPlotTechicRepitation = (techPlot.Where(x => x.Model.TechnicType != tw).Count() > 1 || !technicTypes.Any()) && fire.IsIncludedPlotTechicRepitation != true ? false : true;
                }
            }
        }

        /// <summary>
        /// The "hh" format shows only the hours part of the TimeSpan, so whole days are dropped.
        /// Example: 90 gives "01:30", and 1500 minutes (25 hours) gives "01:00".
        /// </summary>
        public static string GetHHmmFromMinutes(this int minutes)
        {
            return TimeSpan.FromMinutes(minutes).ToString("hh\\:mm");
        }
    }
}
