/*
 * Filters and totals wildfire records (Fires) and their dated progress records (Dinamika): state
 * filters, people and machinery counts, area increases, and grouped counts by forestry unit. Most
 * public methods pass their own arguments, plus their name from reflection, to exec. exec finds
 * the calling method on the stack, reads its ReplacingExpressionAttribute, compiles that
 * attribute's expression once, caches the delegate by MethodBase, and invokes it with the same
 * argument array. Because the title travels in that array, each field that exec invokes takes the
 * wrapper's parameters in the same order plus a trailing string. Many expressions call other
 * wrappers, so one call can re-enter exec several times; a few methods compute directly in C# and
 * never reach exec.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Objects;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Torsalin.Common.Reporting.Framework;

namespace Data.Galretia.Model.Old
{
    ///<summary>
    /// Класс с выражениями Linq2SQL
    ///</summary>
    public static partial class QueryExpressions
    {
        /// <summary>
        /// Keeps fires whose newest record at or before the exact moment date has pState other than
        /// 5 and 7. Unlike the ForDate variants it applies no first-record test, so only the state
        /// at that moment decides.
        /// </summary>
        [Description("Выбрать пожары, активные или ликвидированные в определенный день (учитывая время)"),
                                        ReplacingExpression(typeof(QueryExpressions), "SelectFiresActiveOrLikidForDateTimeExpression")]
        public static IQueryable<Fires> SelectFiresActiveOrLikidForDateTime(this IEnumerable<Fires> q, DateTime date)
        {
            // The method name is passed last so exec can match it against stack frame names; the
            // matched MethodBase becomes the cache key for the compiled delegate.
            var title = MethodBase.GetCurrentMethod().Name;
            // exec returns object; the cast holds because the expression ends in Queryable.Where
            // over AsQueryable, which yields IQueryable<Fires>.
            return (IQueryable<Fires>)exec(q, date, title);
        }
        /// <summary>
        /// LastDinamicToDateTime runs twice per fire, each time through exec. A record whose pState
        /// is null passes both inequality tests, so it counts as active here. pState is read
        /// straight from the lookup, so every fire needs at least one record at or before date when
        /// this runs in memory.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresActiveOrLikidForDateTimeExpression =
            (q, date, method) => q.AsQueryable().Where(fire =>
                LastDinamicToDateTime(fire, date).pState != (decimal?)5 && LastDinamicToDateTime(fire, date).pState != (decimal?)7);


        /// <summary>
        /// Adds a first-record test before the state test: the calendar day of FirstDinamic must
        /// not be later than date. The day's midnight is compared with the full date value, so with
        /// date at 09:00 on day D, a fire first recorded at 15:00 on D still passes.
        /// </summary>
        [Description("Выбрать пожары, активные в определенный день (учитывая время)"),
                                        ReplacingExpression(typeof(QueryExpressions), "SelectFiresActiveForDateTimeExpression")]
        public static IQueryable<Fires> SelectFiresActiveForDateTime(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            // The title is the last argument, matching the trailing string parameter of the
            // expression field below; exec hands the whole array to DynamicInvoke.
            return (IQueryable<Fires>)exec(q, date, title);
        }
        /// <summary>
        /// &amp;&amp; short-circuits, so the two state lookups run only for fires whose first
        /// record's day is on or before date. Each lookup is a separate exec call.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresActiveForDateTimeExpression =
            (q, date, method) => q.AsQueryable().Where(fire =>
                fire.FirstDinamic().tDateTime.Date <= date
                && fire.LastDinamicToDateTime(date).pState != (decimal?)5 && fire.LastDinamicToDateTime(date).pState != (decimal?)7);


        /// <summary>
        /// Selects fires whose newest record at or before date has pState 5. Every Lok filter in
        /// this class tests that same code, while the Likvid filters test 7.
        /// </summary>
        [Description("Выбрать пожары, с состоянием локализованные на дату (учитывая время)"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresLokForDateTimeExpression")]
        public static IQueryable<Fires> SelectFiresLokForDateTime(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, date, title);
        }
        /// <summary>
        /// Only one lookup per fire, unlike the active filters that call LastDinamicToDateTime
        /// twice. A null pState does not equal 5, so such fires are dropped.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresLokForDateTimeExpression =
            (q, date, method) => q.AsQueryable().Where(fire =>
                fire.LastDinamicToDateTime(date).pState == (decimal?)5);


        /// <summary>
        /// Counterpart of SelectFiresLokForDateTime that tests pState 7 on the same record choice:
        /// the newest record at or before date.
        /// </summary>
        [Description("Выбрать пожары, ликвидированные на дату (учитывая время)"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresLikvidForDateTimeExpression")]
        public static IQueryable<Fires> SelectFiresLikvidForDateTime(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, date, title);
        }
        /// <summary>
        /// Comparison against (decimal?)7 is lifted, so a null pState yields false rather than
        /// throwing.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresLikvidForDateTimeExpression =
            (q, date, method) => q.AsQueryable().Where(fire =>
                fire.LastDinamicToDateTime(date).pState == (decimal?)7);




        /// <summary>
        /// Sums Working over the PeopleWork entries of the newest record at or before date whose
        /// PeopleType.kod is in peopleTypeCodes. The attribute names a field whose name differs
        /// from the method name; exec reads only the attribute, so the two names need not match,
        /// but renaming the field means editing the string.
        /// </summary>
        [Description("Количество отработавших людей на пожаре в указанный день (и время) по указанным кодам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkedCountByCodesInDateTimeExpression")]
        public static int? TotalPeopleWorkedCountByCodesToDateTime(this Fires f, DateTime date, List<decimal> peopleTypeCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            // Four arguments reach exec here. The expression field must accept Fires, DateTime,
            // List<decimal> and string in exactly this order, or DynamicInvoke throws.
            return (int?)exec(f, date, peopleTypeCodes, title);
        }
        /// <summary>
        /// Non-matching entries map to null instead of being filtered out, and Enumerable.Sum over
        /// int? skips nulls. Example: entries with codes 1 (Working 4) and 2 (Working 3) and
        /// peopleTypeCodes [1] give 4; a list matching nothing gives 0, not null. A null fire or no
        /// qualifying record also gives 0.
        /// </summary>
        private static Expression<Func<Fires, DateTime, List<decimal>, string, int?>> TotalPeopleWorkedCountByCodesInDateTimeExpression =
            (f, date, peopleTypeCodes, method) => f != null && f.LastDinamicToDateTime(date) != null
                                                ? f.LastDinamicToDateTime(date).PeopleWork.Sum(x => peopleTypeCodes.Contains(x.PeopleType.kod) ? x.Working : null) : 0;


        /// <summary>
        /// Collection overload restricted to the LesPojStaff codes. It shares its name with the
        /// single-fire overload below; exec tells them apart because the stack frame yields the
        /// exact overload's MethodBase, and the cache is keyed by that.
        /// </summary>
        [Description("Количество работающих (по последней динамике) людей"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkOnFiresToDateTimeExpression")]
        public static int? TotalPeopleWorkingToDateTime(this IEnumerable<Fires> f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }
        /// <summary>
        /// Each fire re-enters exec through TotalPeopleWorkedCountByCodesToDateTime, so n fires
        /// mean n stack scans and n delegate invocations. An empty fire list sums to 0.
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, int?>> TotalPeopleWorkOnFiresToDateTimeExpression =
            (f, date, method) => f.Sum(fire => fire.TotalPeopleWorkedCountByCodesToDateTime(date, PeopleWorkedCountTypes.LesPojStaff));


        /// <summary>
        /// Counts Working over every PeopleWork entry of the newest record at or before date, with
        /// no code filter, unlike the collection overload above that restricts to LesPojStaff.
        /// </summary>
        [Description("Количество работающих (по последней динамике) людей"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkToDateTimeExpression")]
        public static int? TotalPeopleWorkingToDateTime(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }
        /// <summary>
        /// f itself is dereferenced without a null test, so it must be non-null; a fire with no
        /// record up to date yields 0.
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, int?>> TotalPeopleWorkToDateTimeExpression =
            (f, date, method) => f.LastDinamicToDateTime(date) != null
                            ? f.LastDinamicToDateTime(date).PeopleWork.Sum(x => (int?)x.Working) : 0;

        /// <summary>
        /// Prefers a record stamped exactly at date and falls back to the newest earlier one, then
        /// sums Working over all TechnicWork entries; 0 when neither exists.
        /// </summary>
        [Description("Общее количество отработавшей техники на дату и время"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicWorkedToDateTimeExpression")]
        public static int? TotalTechnicWorkedToDateTime(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }
        /// <summary>
        /// Each branch repeats its lookup: two exec calls when the exact record exists, and three
        /// when it does not (exact test, fallback test, fallback read). The exact match compares
        /// the full time, so a record at 08:00 does not match date at 00:00 on the same day.
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, int?>> TotalTechnicWorkedToDateTimeExpression =
            (f, date, method) =>
            f.LastDinamicToDateTimeExact(date) != null ?
            f.LastDinamicToDateTimeExact(date).TechnicWork.Sum(x => (int?)x.Working)
            : (f.LastDinamicToDateTime(date) != null ? f.LastDinamicToDateTime(date).TechnicWork.Sum(x => (int?)x.Working) : 0);


        /// <summary>
        /// Change in PokSquare between the record stamped exactly at date and the newest record
        /// before date's calendar day. Missing squares count as zero through the ?? operators.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "SquarePokrIncreaseToDateTimeExpression")]
        public static decimal SquarePokrIncreaseToDateTime(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            // Unboxing to decimal cannot meet null here because the expression returns a
            // non-nullable decimal in every branch.
            return (decimal)exec(f, date, title);
        }
        /// <summary>
        /// Example: exact record PokSquare 8.5 and previous-day record 6 give 2.5; no previous-day
        /// record gives 8.5; no record stamped exactly at date gives 0, even when other records
        /// exist earlier that day.
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, decimal>> SquarePokrIncreaseToDateTimeExpression =
            (f, date, method) => f.LastDinamicToDateTimeExact(date) != null
                                 ? (f.LastDinamicToDateTimeExact(date).PokSquare ?? decimal.Zero) - (f.LastDinamicToPreviousDayExact(date) != null ? f.LastDinamicToPreviousDayExact(date).PokSquare ?? decimal.Zero : decimal.Zero)
                                 : decimal.Zero;


        /// <summary>
        /// Same difference rule as SquarePokrIncreaseToDateTime, applied to OstSquare. No floor is
        /// applied, so a smaller current value produces a negative increase.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "VerhSquareIncreaseToDateTimeExpression")]
        public static decimal VerhSquareIncreaseToDateTime(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, date, title);
        }
        /// <summary>
        /// Example: OstSquare 3 on the exact record and 5 on the previous-day record give -2.
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, decimal>> VerhSquareIncreaseToDateTimeExpression =
            (f, date, method) => f.LastDinamicToDateTimeExact(date) != null
                                 ? (f.LastDinamicToDateTimeExact(date).OstSquare ?? decimal.Zero) - (f.LastDinamicToPreviousDayExact(date) != null ? f.LastDinamicToPreviousDayExact(date).OstSquare ?? decimal.Zero : decimal.Zero)
                                 : decimal.Zero;


        /// <summary>
        /// The method name (SquarePodz...) and the field name (PodzSquare...) differ in word order;
        /// only the attribute string links them.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "PodzSquareIncreaseToDateTimeExpression")]
        public static decimal SquarePodzIncreaseToDateTime(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, date, title);
        }
        /// <summary>
        /// Reads PodzSquare on both records, with nulls taken as zero.
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, decimal>> PodzSquareIncreaseToDateTimeExpression =
            (f, date, method) => f.LastDinamicToDateTimeExact(date) != null
                                 ? (f.LastDinamicToDateTimeExact(date).PodzSquare ?? decimal.Zero) - (f.LastDinamicToPreviousDayExact(date) != null ? f.LastDinamicToPreviousDayExact(date).PodzSquare ?? decimal.Zero : decimal.Zero)
                                 : decimal.Zero;


        /// <summary>
        /// NepokSquare counterpart of the increase methods above. The attribute string again orders
        /// the words differently from the method name.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "NepokSquareIncreaseToDateTimeExpression")]
        public static decimal SquareNepokIncreaseToDateTime(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, date, title);
        }
        /// <summary>
        /// Zero is returned when no record is stamped exactly at date, regardless of older records.
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, decimal>> NepokSquareIncreaseToDateTimeExpression =
            (f, date, method) => f.LastDinamicToDateTimeExact(date) != null
                                 ? (f.LastDinamicToDateTimeExact(date).NepokSquare ?? decimal.Zero) - (f.LastDinamicToPreviousDayExact(date) != null ? f.LastDinamicToPreviousDayExact(date).NepokSquare ?? decimal.Zero : decimal.Zero)
                                 : decimal.Zero;


        /// <summary>
        /// NelesSquare counterpart; same exact-moment and previous-day record choice.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "NelesSquareIncreaseToDateTimeExpression")]
        public static decimal SquareNelesIncreaseToDateTime(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, date, title);
        }
        /// <summary>
        /// Example: NelesSquare 1.2 now and null before gives 1.2.
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, decimal>> NelesSquareIncreaseToDateTimeExpression =
            (f, date, method) => f.LastDinamicToDateTimeExact(date) != null
                                 ? (f.LastDinamicToDateTimeExact(date).NelesSquare ?? decimal.Zero) - (f.LastDinamicToPreviousDayExact(date) != null ? f.LastDinamicToPreviousDayExact(date).NelesSquare ?? decimal.Zero : decimal.Zero)
                                 : decimal.Zero;


        /// <summary>
        /// Adds the five per-kind increases for every fire. Each term is its own exec call with its
        /// own lookups, so one fire costs five wrapper calls.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "SquareTotalIncreaseToDateTimeExpression")]
        public static decimal SquareTotalIncreaseToDateTime(this IEnumerable<Fires> f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, date, title);
        }
        /// <summary>
        /// Example: one fire with increases 1, 0, 0.5, 0 and -0.2 contributes 1.3; an empty
        /// collection gives 0.
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, decimal>> SquareTotalIncreaseToDateTimeExpression =
            (f, date, method) => f.Sum(x => x.SquarePokrIncreaseToDateTime(date) + x.VerhSquareIncreaseToDateTime(date) + x.SquarePodzIncreaseToDateTime(date)
                                          + x.SquareNepokIncreaseToDateTime(date) + x.SquareNelesIncreaseToDateTime(date));


        /// <summary>
        /// Returns the fire's records reached through DinamikaKvartal, newest first, whose calendar
        /// day is not after toDate.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LastDinamicsToDateTimeOrPreviousOneExpression")]
        public static IQueryable<Dinamika> LastDinamicsToDateTimeOrPreviousOne(this Fires f, DateTime toDate)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Dinamika>)exec(f, toDate, title);
        }
        /// <summary>
        /// x.tDateTime.Date is compared with the full toDate, so with toDate at 12:00 on day D a
        /// record at 18:00 on D still qualifies because its midnight is earlier. A record linked
        /// through several DinamikaKvartal rows appears once per row. The Fires.ID test keeps only
        /// this fire's records.
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, IQueryable<Dinamika>>> LastDinamicsToDateTimeOrPreviousOneExpression =
            (f, toDate, method) => f.DinamikaKvartal.Select(din => din.Dinamika).Where(x => x.Fires.ID == f.ID
                                                                                            && x.tDateTime.Date <= toDate).OrderByDescending(x => x.tDateTime).AsQueryable();


        /// <summary>
        /// Main lookup for the as-of-a-moment measures here: the newest record whose tDateTime is
        /// at or before toDate, or null when none is.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LastDinamicToDateTimeExpression")]
        public static Dinamika LastDinamicToDateTime(this Fires f, DateTime toDate)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (Dinamika)exec(f, toDate, title);
        }
        /// <summary>
        /// Sorting newest first and taking the first match yields the newest qualifying record.
        /// Example: records at 10:00 and 18:00 on day D with toDate D 12:00 return the 10:00 one;
        /// toDate earlier than every record returns null.
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, Dinamika>> LastDinamicToDateTimeExpression =
            (fire, toDate, method) => fire.Dinamika
                                          .OrderByDescending(x => x.tDateTime)
                                          .FirstOrDefault(x => (x.tDateTime <= toDate));


        /// <summary>
        /// Returns the record whose tDateTime equals toDate to the tick, or null. Callers in this
        /// class test it first and fall back to LastDinamicToDateTime.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LastDinamicToDateTimeExactExpression")]
        public static Dinamika LastDinamicToDateTimeExact(this Fires f, DateTime toDate)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (Dinamika)exec(f, toDate, title);
        }
        /// <summary>
        /// Equality includes the time part: toDate D 00:00 matches only a record stamped at
        /// midnight, not one at 08:00 the same day.
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, Dinamika>> LastDinamicToDateTimeExactExpression =
            (fire, toDate, method) => fire.Dinamika
                                          .OrderByDescending(x => x.tDateTime)
                                          .FirstOrDefault(x => x.tDateTime == toDate && x.tDateTime == toDate);



        /// <summary>
        /// Returns distinct aircraft (VS) from flights whose Flid falls on date's calendar day.
        /// </summary>
        [Description("Выбрать воздушные суда, которые летали в определенный день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectVSFlewForDayExpression")]
        public static IQueryable<VS> SelectVSFlewForDay(this IEnumerable<Nalet> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<VS>)exec(q, date, title);
        }
        /// <summary>
        /// Dates are compared as ToShortDateString text in the current culture, which agrees when
        /// both fall on the same calendar day. HasValue is tested first, so flights without Flid
        /// are dropped before Value is read. Distinct uses VS's own equality.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Nalet>, DateTime, string, IQueryable<VS>>> SelectVSFlewForDayExpression =
            (q, date, method) => q.AsQueryable().Where(nalet => nalet.Flid.HasValue && nalet.Flid.Value.ToShortDateString() == date.ToShortDateString()).Select(x => x.VS).Distinct();


        /// <summary>
        /// Returns the fire's NaletWork entries whose flight's Flid falls on date's calendar day.
        /// </summary>
        [Description("Выбрать налеты, совершенные на пожар в определенную дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectNaletsOnFireForDayExpression")]
        public static IQueryable<NaletWork> SelectNaletsOnFireForDay(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<NaletWork>)exec(f, date, title);
        }
        /// <summary>
        /// Flid.Value is read without a HasValue test, so each linked Nalet must have Flid set when
        /// this runs in memory. Only calendar days are compared.
        /// </summary>
        private static readonly Expression<Func<Fires, DateTime, string, IQueryable<NaletWork>>> SelectNaletsOnFireForDayExpression =
            (fire, date, method) => fire.NaletWork.Where(nwork => nwork.Nalet.Flid.Value.Date == date.Date).AsQueryable();

        /// <summary>
        /// Public static code lists used as kod filters. They are assigned in textual order during
        /// type initialization, so a list built from another list of this class must stay declared
        /// after it.
        /// </summary>
        public static List<decimal> AutoTrackTechnicTypeIds = PeopleWorkedCountTypes.AutoTrackTechnic;
        public static List<decimal> AutoTrackWithoutTractorTechnicTypeIds = PeopleWorkedCountTypes.AutoTrackWithoutTractorTechnic;
        /// <summary>
        /// Union removes duplicates, so a code present in both source lists appears once.
        /// </summary>
        public static List<decimal> KurganAutoTrackTechnicTypeIds = PeopleWorkedCountTypes.AutoTrackWithoutTractorTechnic.Union(PeopleWorkedCountTypes.KurganAutoTechnic).ToList();
        public static List<decimal> TracktorTechnicTypeIds = PeopleWorkedCountTypes.TracktorTechnic;
        public static List<decimal> BuldozerTechnicTypeIds = PeopleWorkedCountTypes.BuldozerTechnic;

        public static List<decimal> AutoTechnicTypeIds = PeopleWorkedCountTypes.AutoForestFireTechnic;
        public static List<decimal> YakutiaAutoTechnicTypeIds = PeopleWorkedCountTypes.YakutiaAutoTechnicTypes;
        public static List<decimal> TymenAutoTechnicTypeIds = PeopleWorkedCountTypes.AutoTechnicTypes;
        /// <summary>
        /// Union with a one-element list adds the literal code 41 if it is not already present.
        /// </summary>
        public static List<decimal> AutoTechnicTypeWithBappIds = PeopleWorkedCountTypes.AutoTechnicTypes.Union(new List<decimal> { 41 }).ToList();
        public static List<decimal> FireTrackTechnicTypeIds = Nomenclature.FiretrackNomenclatureCodes;
        public static List<decimal> VezdehodTechnicTypeIds = PeopleWorkedCountTypes.VezdehodTechnic;
        public static List<decimal> OtherTechnicTypeIds = PeopleWorkedCountTypes.OtherTechnic;
        public static List<decimal> ExplosivesTypeIds = PeopleWorkedCountTypes.Explosives;

        /// <summary>
        /// These byte lists hold literal codes rather than values taken from
        /// PeopleWorkedCountTypes.
        /// </summary>
        public static List<byte> TractorTechnic = new List<byte> { 14, 15 };
        public static List<byte> CrossCountryVehicle = new List<byte> { 16, 17, 18, 19, 24, 26 };
        public static List<byte> FireEngineVehicle = new List<byte> { 11, 12, 13, 16, 17, 18, 19 };
        public static List<byte> OtherAutoTechnic = new List<byte> { 20, 23, 25, 27, 28 };

        /// <summary>
        /// Concat, unlike Union, keeps duplicates; a code in two source lists appears twice, which
        /// does not change Contains tests. TracktorTechnicTypeIds and BuldozerTechnicTypeIds are
        /// read here, so they must remain declared above.
        /// </summary>
        public static List<decimal> TechnicAllTypeIds = PeopleWorkedCountTypes.AutoTechnicTypes.Concat(TracktorTechnicTypeIds).Concat(BuldozerTechnicTypeIds).ToList();

        //Количество отработавших людей
        public static List<decimal> PeopleAllTypeIds = PeopleWorkedCountTypes.AllPeople.ToList();
        /// <summary>
        /// Each decimal code is compared with an enum value cast to int, which widens to decimal;
        /// the one matching code is dropped and the rest kept.
        /// </summary>
        public static List<decimal> OnlyHumanAllTypeIds = PeopleWorkedCountTypes.AllPeople.Where(x => x != (int)PeopleCountTypes.DeliveredGroundGambling).ToList();

        //‘Авиабазовские рабочие
        public static List<decimal> PeopleAviabaseWorkersTypeIds = PeopleWorkedCountTypes.AviabaseWorkers;

        //5	Авиапожарные бригады
        public static List<byte> PeopleAirFiresBrigades = new List<byte>() { 5 };

        //‘Наземные силы (без МЧС)
        public static List<decimal> PeopleGroudForcesTypeIds = PeopleWorkedCountTypes.GroundWorkers;

        //1	Лесные пожарные формирования
        public static List<byte> PeopleGroundForestFires = new List<byte>() { 1 };

        //‘Лесопожарные формирования лесного хозяйства - Итог по формированиям
        public static List<decimal> PeopleForestryTypeIds = PeopleWorkedCountTypes.Workers;

        //‘Пожарно-химические станции
        public static List<decimal> PeopleFireChemicalStationsTypeIds = PeopleWorkedCountTypes.FireChemicalStationsStaff;

        //‘Пожарные подразделения ГПС МЧС России
        public static List<decimal> PeopleMchSForcesTypeIds = PeopleWorkedCountTypes.MchsStaff;

        //‘Обычные люди
        public static List<decimal> PeopleOrdinaryPeopleTypeIds = new List<decimal>() { (decimal)PeopleCountTypes.OrdinaryPeople };

        //‘Подразделения НАСФ
        public static List<byte> PeopleEmergencyRescueTeams = new List<byte>() { 27 };

        //‘По договорам формирования
        public static List<decimal> PeopleByContractForcesTypeIds = PeopleWorkedCountTypes.ContactPeoples;

        //‘Договорники арендаторов
        public static List<decimal> PeopleLeaseholderForcesTypeIds = PeopleWorkedCountTypes.LeaseholderPeoples;

        //‘Лесопользователи
        public static List<byte> PeopleUseOfForest = new List<byte>() { 2 };

        //Прочие силы 
        public static List<byte> PeopleOtherForces = new List<byte>() { 3, 4 };

        //Все привлеченные люди
        public static List<decimal> PeopleAppliedTypeIds = PeopleWorkedCountTypes.AppliedPeople;
        //Все привлеченные и договорники
        public static List<decimal> PeopleAppliedTypeAndContractForcesIds = PeopleWorkedCountTypes.AppliedPeople.Concat(PeopleWorkedCountTypes.ContactPeoples).ToList();
        //Все привлеченные без охраны, мчс и арендаторов
        public static List<decimal> PeopleAppliedTypeIdsNoMchsNoLeaseholders = PeopleWorkedCountTypes.AppliedPeople.Where(x => x != (int)PeopleCountTypes.MchsStaff && x != (int)PeopleCountTypes.GuardMafStaff && x != (int)PeopleCountTypes.LeaseholderPeoples).ToList();

        //Люди другие за исключением солдатов и охраны
        public static List<decimal> PeopleNotHumanFactorTypeIds = new List<decimal>()
                                                                      {
                                                                          (decimal)PeopleCountTypes.OrdinaryPeople,
                                                                          (decimal)PeopleCountTypes.PhysCulturalSportAssociationStaff,
                                                                          (decimal)PeopleCountTypes.VolunteersStaff
                                                                      };

        /// <summary>
        /// Enum values are cast to decimal so the list fits parameters that expect decimal kod
        /// lists.
        /// </summary>
        public static List<decimal> PeopleOtherForces17 = new List<decimal>()
                                                                      {
                                                                          (decimal)PeopleCountTypes.PhysCulturalSportAssociationStaff,
                                                                          (decimal)PeopleCountTypes.MchsStaff,
                                                                          (decimal)PeopleCountTypes.GuardMafStaff,
                                                                          (decimal)PeopleCountTypes.VolunteersStaff
                                                                      };

        /// <summary>
        /// Projects each VFires row into a new Fires object, member by member; the result is still
        /// a deferred query over the context.
        /// </summary>
        [Description("Пожары"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "FiresExpression")]
        public static IQueryable<Fires> Fires(this YasenOldEntities q)
        {
            // Compiles FiresExpression on every call rather than using exec's cache. Compiling and
            // invoking only build the query; nothing is read until the returned query is
            // enumerated.
            return FiresExpression.Compile().Invoke(q);
        }
        /// <summary>
        /// Only the listed members are copied; members not listed, such as Dinamika, keep whatever
        /// the Fires constructor gives them.
        /// </summary>
        private static readonly Expression<Func<YasenOldEntities, IQueryable<Fires>>> FiresExpression =
            q => q.VFires.Select(f => new Fires()
                                          {
                                              ID = f.ID,
                                              D_Start = f.D_Start,
                                              T_Start = f.T_Start,
                                              n_F = f.n_F,
                                              Region = f.Region,
                                              RNK = f.RNK,
                                              Lesvo = f.Lesvo,
                                              ALO_Code = f.ALO_Code,
                                              Dat_v = f.Dat_v,
                                              d_end = f.d_end,
                                              t_end = f.t_end,
                                              JarPoint = f.JarPoint,
                                              Centr = f.Centr,
                                              x_centr = f.x_centr,
                                              y_centr = f.y_centr,
                                              zonaSeverE = f.zonaSeverE,
                                              tOwnershipId = f.tOwnershipId,
                                              tSquareId = f.tSquareId,
                                              IGK = f.IGK,
                                              tOnMoSchetId = f.tOnMoSchetId,
                                              tOnMSRId = f.tOnMSRId,
                                              tOnLandCategoryId = f.tOnLandCategoryId,
                                              Geteo = f.Geteo,
                                              tOverheadCoverId = f.tOverheadCoverId,
                                              tRelief = f.tRelief,
                                              Ftype = f.Ftype,
                                              cFIdDetect = f.cFIdDetect,
                                              cTid = f.cTid,
                                              full_square = f.full_square,
                                              Privyazka = f.Privyazka,
                                              Y = f.Y,
                                              X = f.X,
                                              cRayon = f.cRayon,
                                              cLesnich = f.cLesnich,
                                              IsJarFire = f.IsJarFire,
                                              ALO = f.ALO,
                                              nNumber = f.nNumber,
                                              nNumberLes = f.nNumberLes,
                                              ModifiedDate = f.ModifiedDate,
                                              Get_Sputn = f.Get_Sputn,
                                              scanombl = f.scanombl,
                                          });

        /// <summary>
        /// Returns the context's VNalet set unchanged, as an IQueryable&lt;Nalet&gt;.
        /// </summary>
        [Description("Налеты"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "NaletExpression")]
        public static IQueryable<Nalet> Nalets(this YasenOldEntities q)
        {
            // Same per-call compile pattern as Fires(); no caching is involved.
            return NaletExpression.Compile().Invoke(q);
        }

        private static readonly Expression<Func<YasenOldEntities, IQueryable<Nalet>>> NaletExpression = q => q.VNalet;

        public static readonly List<decimal> LesFondPrinadCodes;
        public static readonly List<decimal> NotLesFondPrinadCodes;

        /// <summary>
        ///     Получить выражение для выбора свойств провайдера (для Select)
        /// </summary>
        private static List<Tuple<string, Expression<Func<Fires, object>>>> GetPropertyTitleAndExpresssion(
            this Fires fires)
        {
            // Pairs Russian column captions with selectors that box a member to object. The
            // selector type matches the params array of the first SelectWith overload.
            return new List<Tuple<string, Expression<Func<Fires, object>>>>
                       {
                           new Tuple<string, Expression<Func<Fires, object>>>("Авиаотделение", x => x.ALO.alo_name),
                           new Tuple<string, Expression<Func<Fires, object>>>("Лесничество", x => x.Lesvo.name_lesh),
                           new Tuple<string, Expression<Func<Fires, object>>>("Номер пожара по лесничеству",
                                                                              x => x.nNumberLes),
                           new Tuple<string, Expression<Func<Fires, object>>>("Номер пожара по авиаотделению",
                                                                              x => x.nNumber)
                       };
        }

        /// <summary>
        /// Keeps fires whose first record falls on a calendar day from from.Date to to.Date
        /// inclusive. Example: from D 18:00 and to D+2 06:00 admit first records on D, D+1 or D+2
        /// at any time.
        /// </summary>
        [Description("Выбрать пожары за определенный период"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresForPeriodExpression")]
        public static IQueryable<Fires> SelectFiresForPeriod(this IEnumerable<Fires> q, DateTime from, DateTime to)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            // from, to and the title go to exec in that order; the expression takes two DateTime
            // parameters in the same order.
            return (IQueryable<Fires>)exec(q, from, to, title);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, DateTime, string, IQueryable<Fires>>> SelectFiresForPeriodExpression =
            (q, from, to, method) => q.AsQueryable().Where(fire => fire.FirstDinamic().tDateTime.Date >= from.Date && fire.FirstDinamic().tDateTime.Date <= to.Date);

        /// <summary>
        /// Keeps fires whose informsed field equals 9.
        /// </summary>
        [Description("Выбрать крупные пожары"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectBigFiresExpression")]
        public static IQueryable<Fires> SelectBigFires(this IEnumerable<Fires> q)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, title);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, string, IQueryable<Fires>>> SelectBigFiresExpression =
            (q, method) => q.AsQueryable().Where(fire => (fire.informsed == 9));

        /// <summary>
        /// Keeps fires whose newest record overall falls on date's calendar day and that have any
        /// record with informed equal to 9. Unlike the exec-backed fields it has no trailing string
        /// parameter.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, IQueryable<Fires>>> SelectFiresBecameBigForDateExpression =
            (q, date) => q.AsQueryable().Where(fire => fire.LastDinamic().tDateTime.Date == date.Date && fire.Dinamika.Any(din => din.informed == 9));

        /// <summary>
        /// DateTime.Today is read each time the compiled delegate runs, not when it is compiled, so
        /// the cached delegate follows the clock into a new year.
        /// </summary>
        [Description("Выбрать пожары за текущий год"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresForCurrentYearExpression")]
        public static IQueryable<Fires> SelectFiresForCurrentYear(this IEnumerable<Fires> q)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, title);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, string, IQueryable<Fires>>> SelectFiresForCurrentYearExpression =
            (q, method) => q.AsQueryable().Where(fire => fire.FirstDinamic().tDateTime.Year == DateTime.Today.Year);

        /// <summary>
        /// The attribute names SelectFiresForCurrentExpression, which differs from the method name
        /// but matches the field below.
        /// </summary>
        [Description("Выбрать пожары за год"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresForCurrentExpression")]
        public static IQueryable<Fires> SelectFiresForYear(this IEnumerable<Fires> q, int year)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, year, title);
        }
        /// <summary>
        /// Compares the year of the first record's tDateTime with year.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Fires>, int, string, IQueryable<Fires>>> SelectFiresForCurrentExpression =
            (q, year, method) => q.AsQueryable().Where(fire => fire.FirstDinamic().tDateTime.Year == year);

        /// <summary>
        /// Tests the record stamped exactly at date, so with date at midnight only records stamped
        /// at midnight count; a record at any other time is ignored by the lookup.
        /// </summary>
        [Description("Выбрать пожары, активные в определенный день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresActiveForDateExpression")]
        public static IQueryable<Fires> SelectFiresActiveForDate(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, date, title);
        }
        /// <summary>
        /// Two exact-moment lookups per fire. A null pState passes both inequalities and the fire
        /// is kept.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresActiveForDateExpression =
            (q, date, method) => q.AsQueryable().Where(fire =>
                fire.LastDinamicToDateTimeExact(date).pState != 5 && fire.LastDinamicToDateTimeExact(date).pState != 7);

        /// <summary>
        /// Excludes only state 5 on the exact-moment record, so fires whose record there is in
        /// state 7 remain in the result.
        /// </summary>
        [Description("Выбрать пожары, активные в определенный день включая ликвидированные в этот день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresActiveForDateIncludeLiquidExpression")]
        public static IQueryable<Fires> SelectFiresActiveForDateIncludeLiquid(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, date, title);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresActiveForDateIncludeLiquidExpression =
            (q, date, method) => q.AsQueryable().Where(fire =>
                fire.LastDinamicToDateTimeExact(date).pState != 5);


        /// <summary>
        /// Requires a record at or before date, then checks the newest record dated on or before
        /// date's calendar day against state 5 only. The first clause holds whenever any record
        /// exists at or before date, since that record's day cannot be later than date's day. The
        /// second clause uses First, which throws when no record is dated on or before that day.
        /// </summary>
        [Description("Выбрать пожары, активные (не локализованные) в определенный день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresActiveAndNotLokForDateExpression")]
        public static IQueryable<Fires> SelectFiresActiveAndNotLokForDate(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, date, title);
        }
        /// <summary>
        /// The latest record on or before the day decides the state checked.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresActiveAndNotLokForDateExpression =
                (q, date, method) => q.AsQueryable().Where(fire =>
                fire.FirstDinamicToDate(date).tDateTime.Date <= date.Date
                && fire.Dinamika.OrderByDescending(x => x.tDateTime).First(x => x.tDateTime.Date <= date.Date).pState != (decimal)5);


        /// <summary>
        /// Compares the calendar day of the first record with the calendar day of date.
        /// </summary>
        [Description("Выбрать пожары, обнаруженные в определенный день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresFoundForDateExpression")]
        public static IQueryable<Fires> SelectFiresFoundForDate(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, date, title);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresFoundForDateExpression =
            (q, date, method) => q.AsQueryable().Where(fire => fire.FirstDinamic().tDateTime.Date == date.Date);

        /// <summary>
        /// Computes in C# and does not call exec. The null test on FirstDinamic comes first, so
        /// fires without records are skipped; the comparison is strict, so first records on date's
        /// own day are excluded.
        /// </summary>
        [Description("Выбрать пожары, обнаруженные ранее указанной даты"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresFoundBeforeDateExpression")]
        public static IQueryable<Fires> SelectFiresFoundBeforeDate(this IEnumerable<Fires> q, DateTime date)
        {
            // FirstDinamic is called twice per fire, and each call goes through exec.
            return q.AsQueryable().Where(fire => fire.FirstDinamic() != null && fire.FirstDinamic().tDateTime.Date < date.Date);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, IQueryable<Fires>>> SelectFiresFoundBeforeDateExpression;

        /// <summary>
        /// State 7 on the record stamped exactly at date.
        /// </summary>
        [Description("Выбрать пожары, ликвидированные в ТОЧНО определенный день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresLikvidForDateExactExpression")]
        public static IQueryable<Fires> SelectFiresLikvidForDateExact(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, date, title);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresLikvidForDateExactExpression =
            (q, date, method) => q.AsQueryable().Where(fire => fire.LastDinamicToDateTimeExact(date).pState == 7);

        /// <summary>
        /// Uses LastDinamicToDate, which runs in C# and, like LastDinamicToDateTime, picks the
        /// newest record at or before date including its time.
        /// </summary>
        [Description("Выбрать пожары, ликвидированные на дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresLikvidForDateExpression")]
        public static IQueryable<Fires> SelectFiresLikvidForDate(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, date, title);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresLikvidForDateExpression =
            (q, date, method) => q.AsQueryable().Where(fire => fire.LastDinamicToDate(date).pState == 7);

        /// <summary>
        /// Keeps fires whose newest record overall is dated within from..to by calendar day and is
        /// in state 7. LastDinamic is called three times per fire, each through exec.
        /// </summary>
        [Description("Выбрать пожары за определенный период"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresLikvidForPeriodExpression")]
        public static IQueryable<Fires> SelectFiresLikvidForPeriod(this IEnumerable<Fires> q, DateTime from, DateTime to)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, from, to, title);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, DateTime, string, IQueryable<Fires>>> SelectFiresLikvidForPeriodExpression =
            (q, from, to, method) => q.AsQueryable().Where(fire => fire.LastDinamic().tDateTime.Date >= from.Date
                                                                   && fire.LastDinamic().tDateTime.Date <= to.Date
                                                                   && fire.LastDinamic().pState == 7);


        /// <summary>
        /// Returns hours from date1 to date2, negative when date2 is earlier. Convert.ToInt32
        /// rounds half to even, so 1.5 hours gives 2 and 2.5 hours also gives 2.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "DateDiffInHoursExpression")]
        public static int? DateDiffInHours(this DateTime date1, DateTime date2)
        {
            return Convert.ToInt32(date2.Subtract(date1).TotalHours);
        }
        /// <summary>
        /// EntityFunctions.DiffHours is a canonical function that LINQ to Entities translates to
        /// store SQL; invoked directly it throws NotSupportedException. It has no trailing string
        /// parameter, and the wrapper above computes in C# without exec.
        /// </summary>
        private static readonly Expression<Func<DateTime, DateTime, int?>> DateDiffInHoursExpression =
            (date1, date2) =>
        EntityFunctions.DiffHours(date1, date2);


        /// <summary>
        /// Wrapper for the exact-day, 24-hour liquidation filter; fires and fireDate go to exec in
        /// that order.
        /// </summary>
        [Description("Выбрать пожары, ликвидированные в ТОЧНО определенный день в течение 24-х часов с даты обнаружения"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresLikvidForDateIn24HoursExactExpression")]
        public static IQueryable<Fires> SelectFiresLikvidForDateIn24HoursExact(this IEnumerable<Fires> fires, DateTime fireDate)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(fires, fireDate, title);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresLikvidForDateIn24HoursExactExpression;

        /// <summary>
        /// Keeps fires whose newest record at or before fireDate is in state 7 and lies less than
        /// 24 rounded hours after the first record.
        /// </summary>
        [Description("Выбрать пожары, ликвидированные на указанный день в течение 24-х часов"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresLikvidForDateIn24HoursExpression")]
        public static IQueryable<Fires> SelectFiresLikvidForDateIn24Hours(this IEnumerable<Fires> fires, DateTime fireDate)
        {
            // Example: first record D 08:00 and state-7 record D+1 06:00 differ by 22 hours and
            // pass; a gap of 23.6 hours rounds to 24 and fails. The null test runs first, so fires
            // with no record up to fireDate drop out before pState is read.
            return fires.AsQueryable().Where(fire => fire.LastDinamicToDate(fireDate) != null
                                                     && fire.LastDinamicToDate(fireDate).pState == 7
                                                     && fire.FirstDinamic().tDateTime.DateDiffInHours(fire.LastDinamicToDate(fireDate).tDateTime) < 24);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, IQueryable<Fires>>> SelectFiresLikvidForDateIn24HoursExpression;

        /// <summary>
        /// State 5 on LastDinamicToDate(date): the newest record at or before date, time included.
        /// </summary>
        [Description("Выбрать пожары, с состоянием локализованные на дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresLokForDateExpression")]
        public static IQueryable<Fires> SelectFiresLokForDate(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, date, title);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresLokForDateExpression =
            (q, date, method) => q.AsQueryable().Where(fire => fire.LastDinamicToDate(date).pState == 5);

        /// <summary>
        /// Computes directly: the newest record on date's calendar day, at any time, must be in
        /// state 5. Here Exact means same day, whereas LastDinamicToDateTimeExact means same
        /// instant.
        /// </summary>
        [Description("Выбрать пожары, локализованные ТОЧНО в этот день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresLokForDateExactExpression")]
        public static IQueryable<Fires> SelectFiresLokForDateExact(this IEnumerable<Fires> q, DateTime date)
        {
            return q.AsQueryable().Where(fire => fire.LastDinamicToDateExact(date).pState == 5);
        }
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, IQueryable<Fires>>> SelectFiresLokForDateExactExpression;

        /// <summary>
        /// Keeps fires present by date's day whose state at the end of the previous day was neither
        /// 5 nor 7, so fires liquidated during that day are kept.
        /// </summary>
        [Description("Выбрать пожары, активные или ликвидированные в определенный день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresActiveOrLikidForDateExpression")]
        public static IQueryable<Fires> SelectFiresActiveOrLikidForDate(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, date, title);
        }
        /// <summary>
        /// date.Date.AddDays(1).AddMinutes(-1) is 23:59 on date's day, and date.Date.AddMinutes(-1)
        /// is 23:59 on the previous day. For date at 14:00 on day D, a fire first recorded on D or
        /// earlier passes the first test, and its state is read as of 23:59 on D-1; a fire reaching
        /// state 7 during D had not yet done so then and is kept.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresActiveOrLikidForDateExpression =
            (q, date, method) => q.AsQueryable().Where(fire =>
                    fire.FirstDinamic().tDateTime.Date <= date.Date.AddDays(1).AddMinutes(-1)
                    && fire.LastDinamicToDateTime(date.Date.AddMinutes(-1)).pState != 5
                    && fire.LastDinamicToDateTime(date.Date.AddMinutes(-1)).pState != 7);

        /// <summary>
        /// Same idea as SelectFiresActiveOrLikidForDate, but the state comes from LastDinamicToDate
        /// at date itself, so a fire that reached state 7 before date's time on that day is
        /// dropped.
        /// </summary>
        [Description("Выбрать пожары, активные или ликвидированные в определенный день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectFiresActiveOrLikidForDateClientExpression")]
        public static IQueryable<Fires> SelectFiresActiveOrLikidForDateClient(this IEnumerable<Fires> q, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, date, title);
        }
        /// <summary>
        /// Two LastDinamicToDate calls per fire; both run in C# rather than through exec.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Fires>, DateTime, string, IQueryable<Fires>>> SelectFiresActiveOrLikidForDateClientExpression =
            (q, date, method) => q.AsQueryable().Where(fire =>
                    fire.FirstDinamic().tDateTime.Date <= date.Date
                    && fire.LastDinamicToDate(date).pState != 5
                    && fire.LastDinamicToDate(date).pState != 7);

        /// <summary>
        /// flag true keeps fires for which IsNotOnForestFondOnNonCoverFires holds; false keeps
        /// those for which IsOnForestFondOnNonCoverFires holds.
        /// </summary>
        [Description("В зависимости от флага, выбрать пожары, на непокрытых лесом землях не лесного фонда или нет (Для Форм 1ЛОР1 и 1ЛОР4)"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectNotOnForestFondOnNonCoverFiresExpression")]
        public static IQueryable<Fires> SelectNotOnForestFondOnNonCoverFires(this IEnumerable<Fires> q, bool flag)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(q, flag, title);
        }
        /// <summary>
        /// flag is a parameter, so the ternary is evaluated per fire but takes the same branch for
        /// the whole sequence.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Fires>, bool, string, IQueryable<Fires>>> SelectNotOnForestFondOnNonCoverFiresExpression =
            (fires, flag, method) => fires.AsQueryable().Where(fire => (bool)flag ? (bool)fire.IsNotOnForestFondOnNonCoverFires()
                                                                                    : fire.IsOnForestFondOnNonCoverFires());


        /// <summary>
        /// Adds eager-load paths to an ObjectQuery. Each dotted path loads every navigation along
        /// it, so the result pulls a wide object graph in one query.
        /// </summary>
        [Description("Включить выборку дополнительных данных"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "IncludeAllExpression")]
        public static ObjectQuery<Fires> IncludeAll(this ObjectQuery<Fires> q)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            // The cast to ObjectQuery<Fires> holds because ObjectQuery<T>.Include returns
            // ObjectQuery<T>, even though the expression's declared result is IQueryable<Fires>.
            return (ObjectQuery<Fires>)exec(q, title);
        }
        /// <summary>
        /// Path strings are checked against the model only when the query runs, so a misspelled or
        /// renamed navigation fails at execution time, not at compile time.
        /// </summary>
        private static readonly Expression<Func<ObjectQuery<Fires>, string, IQueryable<Fires>>> IncludeAllExpression =
            (qu, method) =>
            qu
            .Include("VfLocalizationDate")
            .Include("VfFiresPlaces")
            .Include("SosnStrMo")
            .Include("Ur")
            .Include("TOnMoSchet")
            .Include("TYamback")
            .Include("TOwnerShip")
            .Include("TOnMode")
            .Include("TOnSaveMode")
            .Include("TOnAppearMeth")
            .Include("TOnSetting")
            .Include("TTypeForest")
            .Include("TOnMsr")
            .Include("TOnLandCategory")
            .Include("TOverheadCover")
            .Include("TRelief")
            .Include("TSquare")
            .Include("TNasPunkt")
            .Include("DivforestFires")
            .Include("ALO.THull")
            .Include("ALO.TDprName")
            .Include("ALO.RNK.Region")
            .Include("ALO.MCPF1_ALO")
            .Include("Lesvo.AlesPech")
            .Include("MeansOfConnection_IN")
            .Include("MeansOfCommunication_IN")
            .Include("FFKO_IN")
            .Include("aza_IN")
            .Include("Regulations_IN")
            .Include("Dogovor_IN.DogovorWorker.Subject")
            .Include("Dogovor_IN.DogovorWorker.User.Person.Image")//картинки
            .Include("Dogovor_IN.DogovorRequest.Subject")
            .Include("Dogovor_IN.DogovorRequest.Client")
            .Include("Dogovor_IN.DogovorRequest.Request")
            .Include("Dogovor_IN.DogovorTakeoffLanding.TakeoffLanding")
            .Include("Dogovor_IN.DogovorTakeoffLanding.TakeoffLanding.ALO")
            .Include("Dogovor_IN.DogovorActive.Contract.Client")
            .Include("Dogovor_IN.DogovorActive.Contract.Client.Country")
            .Include("Dogovor_IN.DogovorActive.Contract.Client.RNK")
            .Include("Dogovor_IN.DogovorActive.Contract.ClientHead")
            .Include("Dogovor_IN.DogovorActive.Contract.Subject.CreatedPerson")
            .Include("Dogovor_IN.DogovorActive.Contract.Subject.ModifiedPerson")
            .Include("Dogovor_IN.DogovorActive.Contract.TContractClass")
            .Include("Dogovor_IN.DogovorActive.Contract.TContractCategory")
            .Include("Dogovor_IN.DogovorActive.Contract.Vid_rab")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.AviaParts")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.Post")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.ZveniaType")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.Techniki")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.Techniki.Model")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.Techniki.Oborud")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.Techniki.PostTehnika")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.Techniki.SnabTyp")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.Techniki.TTypeFire")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.ZveniaType")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.AviaParts")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.VSLS")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.VsoPart")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.VsoParts")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.VSTip")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.VSTypes")
            .Include("Dogovor_IN.DogovorActive.Sostav_Pozhar.VSModel")
            .Include("Dogovor_IN.DogovorActive.Ur")
            .Include("Dogovor_IN.DogovorActive.Leshoz")
            .Include("Dogovor_IN.DogovorActive.tContractId")
            .Include("Dogovor_IN.DogovorActive.tContractId.TContractClass")
            .Include("Dogovor_IN.DogovorActive.ContractClient")
            .Include("Dogovor_IN.DogovorActive.ContractClient.TSubjectId")
            .Include("Dogovor_IN.DogovorActive.ContractClient.Country")
            .Include("Dogovor_IN.DogovorActive.ContractClient.RNK")
            .Include("Dogovor_IN.DogovorActive.tSubject")
            .Include("Dogovor_IN.DogovorActive.tSubject.CreatedPerson")
            .Include("Dogovor_IN.DogovorActive.tSubject.ModifiedPerson")
            .Include("Dogovor_IN.DogovorActive.ClientHead")
            .Include("Dogovor_IN.DogovorActive.tContractId")
            .Include("Dogovor_IN.DogovorActive.tContractId.Client")
            .Include("Dogovor_IN.DogovorActive.tContractId.Country")
            .Include("Dogovor_IN.DogovorActive.tContractId.tContractCategory")
            .Include("Dogovor_IN.DogovorActive.tContractId.tContractClass")
            .Include("Dogovor_IN.DogovorActive.tContractId.tSubject")
            .Include("Dogovor_IN.DogovorActive.tContractId.tSubject.Country")
            .Include("Dogovor_IN.DogovorActive.tContractId.ClientHead")
            .Include("Dogovor_IN.DogovorActive.tContractId.tContractId.ContractClient.Country")
            .Include("Dogovor_IN.DogovorActive.Country")
            .Include("Dogovor_IN.DogovorActive.DogovorTB")
            .Include("Dogovor_IN.DogovorExcitement.tContractId")
            .Include("Dogovor_IN.DogovorExcitement.vContractClass")
            .Include("Dogovor_IN.DogovorExcitement.vContractCategory")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ")
            .Include("Dogovor_IN.DogovorExcitement.Client")
            .Include("Dogovor_IN.DogovorExcitement.tContractId.TContractClass")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract.Client")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract.Client.Country")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract.Client.RNK")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract.TContractClass")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract.TContractCategory")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract.TSubjectId")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.tContractId")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.tContractId.TContractClass")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract.Vid_rab")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.AviaParts")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.Post")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.ZveniaType")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.Techniki")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.Techniki.Model")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.Techniki.Oborud")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.Techniki.PostTehnika")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.Techniki.SnabTyp")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.Techniki.TTypeFire")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.ZveniaType")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.AviaParts")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.VSModel")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.VsoPart")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.VsoParts")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.VSTip")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.VSTypes")
            .Include("Dogovor_IN.DogovorExcitement.Sostav_Pozhar.VSLS")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract.ContractClient")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract.ContractClient.TSubjectId")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract.ContractClient.Country")
            .Include("Dogovor_IN.DogovorExcitement.TContractServ.Contract.ContractClient.RNK")
            .Include("Dogovor_IN.DogovorExcitement.Client.tOwnershipTypeId")
            .Include("Dogovor_IN.DogovorExcitement.Client.CountryId")
            .Include("Dogovor_IN.DogovorExcitement.Client.RNK")
            .Include("Dogovor_IN.DogovorExcitement.Client.Subject")
            .Include("Dogovor_IN.DogovorExcitement.Client.Subject.CreatedPerson")
            .Include("Dogovor_IN.DogovorExcitement.Client.Subject.ModifiedPerson")
            .Include("Dogovor_IN.DogovorExcitement.Client.TNasPunkt")
            .Include("Dogovor_IN.DogovorExcitement.Leshoz")
            .Include("Dogovor_IN.DogovorExcitement.DogovorTB")
            .Include("DogovorNIACO_IN")

            .Include("AviaPart_IN")
            .Include("AviaPart1_IN")
            .Include("AviaPart2_IN")
            .Include("AviaPart3_IN")

            .Include("Means_IN")
            .Include("Means1_IN")
            .Include("Means2_IN")
            .Include("Means3_IN")

            .Include("Low_ES_IN")
            .Include("Low_ES1_IN")
            .Include("Low_ES2_IN")
            .Include("Low_ES4_IN")

            .Include("Fires_So_IN")
            .Include("Fires_So1_IN")


            .Include("Discipline_ES_IN")

            .Include("Pilots_Brig_IN")
            .Include("Pilots_Brig2_IN")
            .Include("Pilots_Brig3_IN")
            .Include("Pilots_Brig5_IN")
            .Include("Live_in_Fields_IN")

            .Include("Fire_Pohar_Food_IN")
            .Include("Fire_Pohar_Food1_IN")
            .Include("Fire_Pohar_Food2_IN")
            .Include("FStateInfo_IN.Fire_Pohar_Food3")
            .Include("DinamikaKvartal.Dinamika.PostOn")
            .Include("DinamikaKvartal.Dinamika.CFederalLand")
            .Include("DinamikaKvartal.Dinamika.cQuarter")
            .Include("DinamikaKvartal.Dinamika.cDist")
            .Include("DinamikaKvartal.Dinamika.cSubDist")
            .Include("DinamikaKvartal.Dinamika.refRegionId")
            .Include("DinamikaKvartal.Dinamika.refLesh")
            .Include("DinamikaKvartal.Dinamika.DinamikaPeriod.Dolzn_total.Dolzn_dolzhn")

            .Include("Dinamika.PostOn")
            .Include("Dinamika.CFederalLand")
            .Include("Dinamika.cQuarter")
            .Include("Dinamika.cDist")
            .Include("Dinamika.cSubDist")
            .Include("Dinamika.refRegionId")
            .Include("Dinamika.refLesh")
            .Include("Dinamika.DinamikaPeriod.Dolzn_total.Dolzn_dolzhn");


        /// <summary>
        /// A smaller set of Include paths for grid display; the same cast rule as IncludeAll
        /// applies to the result.
        /// </summary>
        [Description("Включить выборку дополнительных данных"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "IncludeAllExpressionForGrid")]
        public static ObjectQuery<Fires> IncludeAllForGrid(this ObjectQuery<Fires> q)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (ObjectQuery<Fires>)exec(q, title);
        }

        /// <summary>
        /// As with IncludeAll, the strings are resolved against the model when the query executes.
        /// </summary>
        private static readonly Expression<Func<ObjectQuery<Fires>, string, IQueryable<Fires>>> IncludeAllExpressionForGrid =
            (qu, method) =>
            qu
            .Include("VFires_Izv_IN")
            .Include("SosnStrMo")
            .Include("Ur")
            .Include("Lesvo.AlesPech")
            .Include("Lesvo.alo_id")
            .Include("ALO.TDprName")
            .Include("ALO.Hull")
            .Include("ALO.alo_id")
            .Include("Regulations_IN.MeansOfConnection_IN")
            .Include("Regulations_IN.Riski_IN")
            .Include("Regulations_IN.Means_IN")
            .Include("Regulations_IN.Low_ES_IN")
            .Include("Regulations_IN.Low_ES2_IN")
            .Include("Regulations_IN.Low_ES3_IN")
            .Include("Regulations_IN.Low_ES4_IN")
            .Include("Regulations_IN.Breake.Enterprise")
            .Include("Dinamika.PostOn")
            .Include("Means_IN.Nomenkl")
            .Include("Means_IN.Nomenkl.EdIzmer")
            .Include("Means_IN.Nomenkl.Typ_Tsel")
            .Include("Means_IN.Nomenkl.Wires_Typ")
            .Include("Means_IN.Nomenkl.Type_Building")
            .Include("Means_IN.Nomenkl.Engines_Type")
            .Include("Means_IN.Nomenkl.GSM_Group")
            .Include("Means_IN.Nomenkl.ST_Nomenklatura.GM_Industry")
            .Include("Means_IN.Nomenkl.ST_Nomenklatura.ST_Nomen_Ftype");




        /// <summary>
        /// Рассчитать выражение для расчета отработавших людей на пожаре в тот или иной день
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, int?>> TotalPeopleWorkedInDayExpression =
            (fire, date, method) => (
            fire.LastDinamicsToDateTimeOrPreviousOne(date).FirstOrDefault() != null

            ? fire.LastDinamicsToDateTimeOrPreviousOne(date).FirstOrDefault().PeopleWork
                  .Where(x => PeopleWorkedCountTypes.PeopleInDayTypes.Contains(x.PeopleType.kod))
                  .Sum(x => (int?)x.Planned)
            : null
            );

        /// <summary>
        /// Takes the newest record whose day is on or before date through
        /// LastDinamicsToDateTimeOrPreviousOne, then sums Planned, not Working, over the
        /// PeopleInDayTypes codes. Returns null, not 0, when no record qualifies, unlike most
        /// counts here.
        /// </summary>
        [Description("Количество отработавших людей на заданную дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkedInDayExpression")]
        public static int? TotalPeopleWorkedInDay(this Fires f, DateTime date)
        {
            // Calls nest here: this wrapper goes through exec, and the expression calls
            // LastDinamicsToDateTimeOrPreviousOne twice, each through exec again.
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета доставленных людей на пожаре в тот или иной день
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, int?>> TotalPeopleDeliveredInDayExpression =
            (fire, date, method) => (
            fire.LastDinamicsToDateTimeOrPreviousOne(date).FirstOrDefault() != null

            ? fire.LastDinamicsToDateTimeOrPreviousOne(date).FirstOrDefault().PeopleWork
                  .Where(x => PeopleWorkedCountTypes.PeopleDeliveredDelTypes.Contains(x.PeopleType.kod))
                  .Sum(x => (int?)x.Planned)
            : null
            );

        /// <summary>
        /// Same record choice and Planned sum as TotalPeopleWorkedInDay, restricted to the
        /// PeopleDeliveredDelTypes codes; null when no record qualifies.
        /// </summary>
        [Description("Количество доставленных людей на заданную дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleDeliveredInDayExpression")]
        public static int? TotalPeopleDeliveredInDay(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавших людей на пожаре в тот или иной день
        /// Точный расчет - выбираем динамику, бывшую на указанную дату
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, int?>> TotalPeopleWorkedForDayExactCountExpression =
            (fire, date, method) => (
            fire.LastDinamicToDateTime(date) != null

            ? fire.LastDinamicToDateTime(date).PeopleWork
                  .Where(x => PeopleWorkedCountTypes.PeopleInDayTypes.Contains(x.PeopleType.kod))
                  .Sum(x => (int?)x.Planned)
            : 0
            );

        /// <summary>
        /// Uses LastDinamicToDateTime (the newest record at or before date, not a same-instant
        /// match) and sums Planned over the PeopleInDayTypes codes; 0 when no record exists.
        /// </summary>
        [Description("Количество отработавших людей"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkedForDayExactCountExpression")]
        public static int? TotalPeopleWorkedForDayExactCount(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавших людей на пожаре в тот или иной день
        /// Точный расчет - выбираем динамику, бывшую на указанную дату
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, int?>> TotalPeopleAPKWorkedForDayExactCountExpression =
            (fire, date, method) => (
            fire.LastDinamicToDateTime(date) != null

            ? fire.LastDinamicToDateTime(date).PeopleWork
                  .Where(x => PeopleWorkedCountTypes.APKPeopleInDayTypes.Contains(x.PeopleType.kod))
                  .Sum(x => (int?)x.Planned)
            : 0
            );

        /// <summary>
        /// Same record choice and Planned sum, restricted to the APKPeopleInDayTypes codes.
        /// </summary>
        [Description("Количество отработавших АПС"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleAPKWorkedForDayExactCountExpression")]
        public static int? TotalPeopleAPKWorkedForDayExactCount(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавших людей на пожаре в тот или иной день
        /// Точный расчет - выбираем динамику, бывшую на указанную дату
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, int?>> TotalPeopleApliedWorkedForDayExactCountExpression =
            (fire, date, method) => (
            fire.LastDinamicToDateTime(date) != null

            ? fire.LastDinamicToDateTime(date).PeopleWork
                  .Where(x => PeopleWorkedCountTypes.AppliedPeople.Contains(x.PeopleType.kod))
                  .Sum(x => (int?)x.Planned)
            : 0
            );

        /// <summary>
        /// Same record choice and Planned sum, restricted to the AppliedPeople codes.
        /// </summary>
        [Description("Количество отработавших привлеченных людей"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleApliedWorkedForDayExactCountExpression")]
        public static int? TotalPeopleApliedWorkedForDayExactCount(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавших людей на пожаре по типам
        /// </summary>
        private static Expression<Func<Fires, List<decimal>, string, int?>> TotalPeopleWorkedCountByCodesExpression =
            (fire, peopleTypeCodes, method) => (int?)(fire.LastDinamicToDateTime(DateTime.Today) != null ? fire.LastDinamicToDateTime(DateTime.Today).PeopleWork
                                                   .Where(x => peopleTypeCodes.Contains(x.PeopleType.kod))
                                                   .Sum(x => x.Working) : 0);

        /// <summary>
        /// The record is taken as of DateTime.Today, midnight at the start of the current day, so
        /// records later today are ignored: at 15:00, a record from 09:00 today is skipped and the
        /// previous one is used.
        /// </summary>
        [Description("Количество всего отработавших людей на пожаре по указанным кодам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkedCountByCodesExpression")]
        public static int TotalPeopleWorkedCountByCodes(this Fires f, List<decimal> peopleTypeCodes)
        {
            // Unboxes to int. Both branches of the expression yield a number, because
            // Enumerable.Sum does not return null, so the unboxing succeeds.
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(f, peopleTypeCodes, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавших техники на пожаре по типам
        /// </summary>
        private static Expression<Func<Fires, List<decimal>, List<decimal>, string, int?>> TotalTechnicWorkedCountByCodesByPeopleExpression =
            (fire, technicTypeCodes, peopleTypeCodes, method) => (int?)(fire.LastDinamicToDateTime(DateTime.Today) != null ? fire.LastDinamicToDateTime(DateTime.Today).TechnicWork
                                                   .Where(x => technicTypeCodes.Contains(x.TechnicType.kod)
                                                   && peopleTypeCodes.Contains(x.PeopleType.kod))
                                                   .Sum(x => x.Working) : 0);


        /// <summary>
        /// An entry counts only when its technic kod and its people kod are both in their lists;
        /// the record is taken as of DateTime.Today, as in TotalPeopleWorkedCountByCodes.
        /// </summary>
        [Description("Количество всего отработавшей техники на пожаре по указанным кодам для указанных подразделений"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicWorkedCountByCodesByPeopleExpression")]
        public static int? TotalTechnicWorkedCountByCodesByPeople(this Fires f, List<decimal> technicTypeCodes, List<decimal> peopleTypeCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, technicTypeCodes, peopleTypeCodes, title);
        }


        /// <summary>
        /// Overload with a date. exec caches it under its own MethodBase, so its delegate stays
        /// apart from the two-argument overload's even though both pass the same title.
        /// </summary>
        [Description("Количество отработавших людей на пожаре в указанный день по указанным кодам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkedCountByCodesInDateExpression")]
        public static int? TotalPeopleWorkedCountByCodes(this Fires f, DateTime date, List<decimal> peopleTypeCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, peopleTypeCodes, title);
        }

        private static Expression<Func<Fires, DateTime, List<decimal>, string, int?>> TotalPeopleWorkedCountByCodesInDateExpression;


        /// <summary>
        /// Рассчитать выражение для расчета отработавших людей на пожаре по типам на указанную динамику (на конец дня)
        /// </summary>
        private static Expression<Func<Dinamika, List<Guid>, string, int?>> TotalPeopleWorkedCountByGuidsInDinamikaExpression =
            (din, peopleTypeGuids, method) => din != null ? din.PeopleWork.Where(pw => peopleTypeGuids.Contains(pw.PeopleType.AbstractDictionaryId)).Sum(pw => (int?)pw.Working) : 0;

        /// <summary>
        /// Matches PeopleType.AbstractDictionaryId against Guids instead of kod. Calling the
        /// extension on a null record still reaches exec, and the expression returns 0 for it.
        /// </summary>
        [Description("Количество отработавших людей на пожаре по указанной динамике (на конец дня) по указанным id people type"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkedCountByGuidsInDinamikaExpression")]
        public static int? TotalPeopleWorkedCountByPeopleTypeGuids(this Dinamika din, List<Guid> peopleTypeGuids)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(din, peopleTypeGuids, title);
        }


        /// <summary>
        /// Рассчитать выражение для расчета доставленных людей на пожаре по типам на указанную динамику
        /// </summary>
        private static Expression<Func<Dinamika, List<decimal>, string, int?>> TotalPeopleDeliveredCountByCodesInDinamikaExpression =
            (din, peopleTypeCodes, method) => din != null ? din.PeopleWork.Where(pw => peopleTypeCodes.Contains(pw.PeopleType.kod)).Sum(pw => (int?)pw.Planned) : 0;

        /// <summary>
        /// Sums Planned for matching codes on the given record; a null record gives 0.
        /// </summary>
        [Description("Количество доставленных людей на пожаре по указанной динамике по указанным кодам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleDeliveredCountByCodesInDinamikaExpression")]
        public static int? TotalPeopleDeliveredCountByCodes(this Dinamika din, List<decimal> peopleTypeCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(din, peopleTypeCodes, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавших людей на пожаре по типам на указанную динамику (на конец дня)
        /// </summary>
        private static Expression<Func<Dinamika, List<decimal>, string, int?>> TotalPeopleWorkedCountByCodesInDinamikaExpression =
            (din, peopleTypeCodes, method) => din != null ? din.PeopleWork.Where(pw => peopleTypeCodes.Contains(pw.PeopleType.kod)).Sum(pw => (int?)pw.Working) : 0;

        /// <summary>
        /// Sums Working for matching codes on the given record, with the same null-record rule;
        /// cached apart from the Fires overload by MethodBase.
        /// </summary>
        [Description("Количество отработавших людей на пожаре по указанной динамике (на конец дня) по указанным кодам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkedCountByCodesInDinamikaExpression")]
        public static int? TotalPeopleWorkedCountByCodes(this Dinamika din, List<decimal> peopleTypeCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(din, peopleTypeCodes, title);
        }


        /// <summary>
        /// Рассчитать выражение для расчета требующихся людей на пожаре по типам на указанную динамику (на конец дня)
        /// </summary>
        private static Expression<Func<Dinamika, List<decimal>, string, int?>> TotalPeopleRequiredCountByCodesInDinamikaExpression =
            (din, peopleTypeCodes, method) => din != null ? din.PeopleWork.Where(pw => peopleTypeCodes.Contains(pw.PeopleType.kod)).Sum(pw => (int?)pw.Required) : 0;

        /// <summary>
        /// Sums Required for matching codes on the given record; a null record gives 0.
        /// </summary>
        [Description("Количество людей, которые требуются на пожаре по указанной динамике (на конец дня) по указанным кодам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleRequiredCountByCodesInDinamikaExpression")]
        public static int? TotalPeopleRequiredCountByCodes(this Dinamika din, List<decimal> peopleTypeCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(din, peopleTypeCodes, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавших людей на пожаре по типам на указанную динамику (на конец дня) с учетом вывезенных
        /// </summary>
        private static Expression<Func<Dinamika, List<decimal>, string, int?>> TotalPeopleWorkedSubExportedCountByCodesInDinamikaExpression =
            (din, peopleTypeCodes, method) => din != null
                                                  ? din.PeopleWork.Where(pw => peopleTypeCodes.Contains(pw.PeopleType.kod)).Sum(pw => (int?)pw.Working - (int?)pw.Exported)
                                                  : 0;

        /// <summary>
        /// Per entry Working minus Exported. With int? arithmetic an entry missing either value
        /// becomes null, and Sum skips it. Example: entries (10, 3) and (5, null) give 7.
        /// </summary>
        [Description("Количество отработавших людей на пожаре по указанной динамике (на конец дня) по указанным кодам, с учетом вывезенных"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkedSubExportedCountByCodesInDinamikaExpression")]
        public static int? TotalPeopleWorkedSubExportedCountByCodes(this Dinamika din, List<decimal> peopleTypeCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(din, peopleTypeCodes, title);
        }

        /// <summary>
        /// Uses LastDinamicToDate (the newest record at or before date, time included) and sums
        /// Working for the codes. The parameters come as codes then date, and the expression field
        /// takes them in that order.
        /// </summary>
        [Description("Количество отработавших людей на пожаре по указанным кодам и на заданную дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "PeopleWorkedCountByCodesInDayExpression")]
        public static int? PeopleWorkedCountByCodesInDay(this Fires f, List<decimal> peopleTypeCodes, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, peopleTypeCodes, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета работающих людей на пожарах
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, int?>> TotalPeopleWorkOnFiresToDateExpression =
            (f, date, method) => f.Sum(fire => fire.TotalPeopleWorkedCountByCodesForDate(PeopleWorkedCountTypes.LesPojStaff, date));

        /// <summary>
        /// For each fire, TotalPeopleWorkedCountByCodesForDate with the LesPojStaff codes, then the
        /// sum over fires; an empty list gives 0.
        /// </summary>
        [Description("Количество работающих (по последней динамике) людей"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkOnFiresToDateExpression")]
        public static int? TotalPeopleWorkingToDate(this IEnumerable<Fires> f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета работающих людей на пожаре (по последней динамике)
        /// </summary>
        private static Expression<Func<Fires, List<decimal>, DateTime, string, int?>> PeopleWorkedCountByCodesInDayExpression =
            (fire, peopleTypeCodes, date, method) => fire.LastDinamicToDate(date) != null ?
                                                         fire.LastDinamicToDate(date).PeopleWork
                                                              .Where(x => peopleTypeCodes.Contains(x.PeopleType.kod))
                                                              .Sum(x => (int?)x.Working)
                                                              : 0;

        /// <summary>
        /// Рассчитать выражение для расчета плановых людей на пожарах
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, int?>> TotalPeoplePlanOnFiresToDateExpression =
            (f, date, method) => f.Sum(fire => fire.LastDinamicToDateTime(date).TotalPeopleDeliveredCountByCodes(PeopleWorkedCountTypes.LesPojStaff));

        /// <summary>
        /// The stored expression sums Planned over the LesPojStaff codes on each fire's latest
        /// record up to date.
        /// </summary>
        [Description("Количество по плану (по последней динамике) людей"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeoplePlanOnFiresToDateExpression")]
        public static int? TotalPeoplePlanToDate(this IEnumerable<Fires> f, DateTime date)
        {
            // A fire with no record up to date passes null into TotalPeopleDeliveredCountByCodes,
            // whose expression returns 0 for a null record, so such fires add nothing instead of
            // failing.
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета работающих людей на пожаре (по последней динамике)
        /// </summary>
        private static Expression<Func<Fires, DateTime, int?>> TotalPeopleWorkExpression =
            (f, date) => LastDinamicToDate(f, date) != null
                                     ? LastDinamicToDate(f, date).PeopleWork.Sum(x => (int?)x.Working)
                                     : 0;

        /// <summary>
        /// Computes in C# without exec: Working summed over all PeopleWork entries of the newest
        /// record at or before date, or 0. The lookup runs twice.
        /// </summary>
        [Description("Количество работающих (по последней динамике) людей"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkExpression")]
        public static int? TotalPeopleWorkingToDate(this Fires f, DateTime date)
        {
            return LastDinamicToDate(f, date) == null
                       ? 0
                       : LastDinamicToDate(f, date).PeopleWork.Sum(x => (int?)x.Working);
        }

        /// <summary>
        /// Same as TotalPeopleWorkingToDate for a single fire, but sums Planned.
        /// </summary>
        [Description("Количество плановых (по последней динамике) людей"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeoplePlannedExpression")]
        public static int? TotalPeoplePlannedToDate(this Fires f, DateTime date)
        {
            return LastDinamicToDate(f, date) == null
                       ? 0
                       : LastDinamicToDate(f, date).PeopleWork.Sum(x => (int?)x.Planned);
        }

        /// <summary>
        /// Рассчитать выражение для расчета работающей автотракторной техники на пожарах (по последней динамике)
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, string, int?>> TotalAutoTrackTechnicWorkExpression =
            (fires, method) => fires.Sum(fire => fire.LastDinamic() != null
                                  ? fire.LastDinamic().TechnicWork.Where(x => AutoTrackTechnicTypeIds.Contains(x.TechnicType.kod)).Sum(x => (int?)x.Working)
                                  : 0);

        /// <summary>
        /// Uses each fire's newest record overall through LastDinamic, with no date; sums Working
        /// of entries whose technic kod is in AutoTrackTechnicTypeIds, and fires without records
        /// add 0.
        /// </summary>
        [Description("Количество работающей (по последней динамике) автотракторной техники"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalAutoTrackTechnicWorkExpression")]
        public static int? TotalAutoTrackTechnicWork(this IEnumerable<Fires> f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, title);
        }

        /// <summary>
        /// Builds one TechnicByGroup whose ten members are sums over fires of the same member of
        /// TechnicByGroupToDate. Each member re-queries every fire, so 3 fires mean 30
        /// TechnicByGroupToDate calls.
        /// </summary>
        [Description("Отработавшая техника по группам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TechnicByGroupExpression")]
        public static TechnicByGroup TechnicByGroup(this IEnumerable<Fires> f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (TechnicByGroup)exec(f, date, title);
        }

        /// <summary>
        /// Отработавшая техника по группам
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, TechnicByGroup>> TechnicByGroupExpression =
            (fires, date, method) => new TechnicByGroup
                {
                    Scanenia = fires.Sum(fire => fire.TechnicByGroupToDate(date).Scanenia),
                    Tractor = fires.Sum(fire => fire.TechnicByGroupToDate(date).Tractor),
                    Autotroop = fires.Sum(fire => fire.TechnicByGroupToDate(date).Autotroop),
                    AutoM2M1Ac = fires.Sum(fire => fire.TechnicByGroupToDate(date).AutoM2M1Ac),
                    AutoMpMspMpt = fires.Sum(fire => fire.TechnicByGroupToDate(date).AutoMpMspMpt),
                    AutoOther = fires.Sum(fire => fire.TechnicByGroupToDate(date).AutoOther),
                    VezdehodBig = fires.Sum(fire => fire.TechnicByGroupToDate(date).VezdehodBig),
                    VezdehodSmall =
                        fires.Sum(fire => fire.TechnicByGroupToDate(date).VezdehodSmall),
                    Buldozer = fires.Sum(fire => fire.TechnicByGroupToDate(date).Buldozer),
                    Other = fires.Sum(fire => fire.TechnicByGroupToDate(date).Other)
                };


        /// <summary>
        /// Sums Working of entries whose TechnicType.kod is in srCodes on the given record; a null
        /// record gives 0.
        /// </summary>
        [Description("Количество работающей (по последней динамике) техники по кодам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicWorkByCodesExpression")]
        public static int? TotalTechnicWorkingByCodes(this Dinamika din, List<decimal> srCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(din, srCodes, title);
        }

        /// <summary>
        /// Количество работающей (по последней динамике) техники по кодам
        /// </summary>
        private static Expression<Func<Dinamika, List<decimal>, string, int?>> TotalTechnicWorkByCodesExpression =
            (din, srCodes, method) => din != null ? din.TechnicWork.Where(x => srCodes.Contains(x.TechnicType.kod)).Sum(x => x.Working) : 0;

        /// <summary>
        /// Sums Required instead of Working with the same code filter and null-record rule.
        /// </summary>
        [Description("Количество техники, которая требуется (по последней динамике) по кодам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicRequiredByCodesExpression")]
        public static int? TotalTechnicRequiredByCodes(this Dinamika din, List<decimal> srCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(din, srCodes, title);
        }

        /// <summary>
        /// Количество техники, которая требуется (по последней динамике) по кодам
        /// </summary>
        private static Expression<Func<Dinamika, List<decimal>, string, int?>> TotalTechnicRequiredByCodesExpression =
            (din, srCodes, method) => din != null ? din.TechnicWork.Where(x => srCodes.Contains(x.TechnicType.kod)).Sum(x => x.Required) : 0;

        /// <summary>
        /// Рассчитать выражение для расчета работающей автотракторной техники на пожаре (по последней динамике)
        /// Точный расчет - выбираем динамику, бывшую на указанную дату
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, int?>> TotalAutoTrackTechnicWorkedExpression =
            (fire, date, method) => fire.LastDinamicToDateTimeExact(date) != null
                                  ? fire.LastDinamicToDateTimeExact(date).TechnicWork.Where(x => AutoTrackTechnicTypeIds.Contains(x.TechnicType.kod)).Sum(x => (int?)x.Working)
                                  : (fire.LastDinamicToDateTime(date) != null
                                  ? fire.LastDinamicToDateTime(date).TechnicWork.Where(x => AutoTrackTechnicTypeIds.Contains(x.TechnicType.kod)).Sum(x => (int?)x.Working)
                                  : 0);

        /// <summary>
        /// Tries the record stamped exactly at date first and then the newest earlier one; sums
        /// Working over AutoTrackTechnicTypeIds entries, or 0 when neither exists.
        /// </summary>
        [Description("Количество отработавшей автотракторной техники"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalAutoTrackTechnicWorkedExpression")]
        public static int? TotalAutoTrackTechnicWorkedToDate(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }

        private static Expression<Func<Fires, DateTime, string, TechnicByGroup>> TechnicByGroupToDateExpression;
        private static Expression<Func<Fires, DateTime, string, TechnicByGroup>> TechnicPlannedByGroupToDateExpression;
        private static Expression<Func<Fires, DateTime, List<decimal>, string, int?>> TotalTechnicPlannedToDateByCodesExpression;
        private static Expression<Func<Fires, DateTime, List<decimal>, string, int?>> TotalAutoTrackTechnicWorkedToDateByCodesExpression;
        private static Expression<Func<IEnumerable<Fires>, DateTime, List<decimal>, string, int?>> TotalTechnicWorkedToDateByCodesExpression;
        private static Expression<Func<IEnumerable<Fires>, DateTime, List<decimal>, string, int?>> TotalTechnicWorkedInDayByCodesExpression;
        private static Expression<Func<IEnumerable<Fires>, DateTime, List<decimal>, string, int?>> TotalTechnicPlanToDateByCodesExpression;
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, TechnicByGroup>> TotalTechnicByGroupToDateExpression;
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, TechnicByGroup>> TotalPlanTechnicByGroupToDateExpression;

        /// <summary>
        /// Per-fire source that TechnicByGroupExpression calls once per group member per fire.
        /// </summary>
        [Description("Отработавшая техника по группам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TechnicByGroupToDateExpression")]
        public static TechnicByGroup TechnicByGroupToDate(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (TechnicByGroup)exec(f, date, title);
        }

        /// <summary>
        /// Planned counterpart of TechnicByGroupToDate for a single fire.
        /// </summary>
        [Description("Плановая техника по группам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TechnicPlannedByGroupToDateExpression")]
        public static TechnicByGroup TechnicPlannedByGroupToDate(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (TechnicByGroup)exec(f, date, title);
        }

        /// <summary>
        /// date comes before srCodes here; the expression field must take them in that order.
        /// </summary>
        [Description("Количество плановой техники по кодам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicPlannedToDateByCodesExpression")]
        public static int? TotalTechnicPlannedToDateByCodes(this Fires f, DateTime date, List<decimal> srCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, srCodes, title);
        }

        /// <summary>
        /// Per-fire worked count by codes, with date before srCodes in the argument list.
        /// </summary>
        [Description("Количество отработавшей техники по кодам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalAutoTrackTechnicWorkedToDateByCodesExpression")]
        public static int? TotalAutoTrackTechnicWorkedToDateByCodes(this Fires f, DateTime date, List<decimal> srCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, srCodes, title);
        }

        /// <summary>
        /// Collection counterpart: the fire list itself is passed to the expression along with date
        /// and srCodes.
        /// </summary>
        [Description("Количество отработавшей техники по кодам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicWorkedToDateByCodesExpression")]
        public static int? TotalTechnicWorkedToDateByCodes(this IEnumerable<Fires> f, DateTime date, List<decimal> srCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, srCodes, title);
        }

        /// <summary>
        /// Same arguments as TotalTechnicWorkedToDateByCodes but cached under its own MethodBase,
        /// so the two never share a delegate.
        /// </summary>
        [Description("Количество отработавшей техники по кодам в заданный день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicWorkedInDayByCodesExpression")]
        public static int? TotalTechnicWorkedInDayByCodes(this IEnumerable<Fires> f, DateTime date, List<decimal> srCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, srCodes, title);
        }

        /// <summary>
        /// Planned counterpart for the fire collection, again ordered date then srCodes.
        /// </summary>
        [Description("Количество плановой техники по кодам на дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicPlanToDateByCodesExpression")]
        public static int? TotalTechnicPlanToDateByCodes(this IEnumerable<Fires> f, DateTime date, List<decimal> srCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, srCodes, title);
        }

        /// <summary>
        /// Collection form of TechnicByGroupToDate.
        /// </summary>
        [Description("Отработавшая техника по группам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicByGroupToDateExpression")]
        public static TechnicByGroup TotalTechnicByGroupToDate(this IEnumerable<Fires> f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (TechnicByGroup)exec(f, date, title);
        }

        /// <summary>
        /// Collection form of TechnicPlannedByGroupToDate.
        /// </summary>
        [Description("Плановая техника по группам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPlanTechnicByGroupToDateExpression")]
        public static TechnicByGroup TotalPlanTechnicByGroupToDate(this IEnumerable<Fires> f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (TechnicByGroup)exec(f, date, title);
        }

        /// <summary>
        /// Overload that filters on both technic and people codes; exec keys its cache by
        /// MethodBase, so it does not reuse the two-argument overload's delegate.
        /// </summary>
        [Description("Количество работающей (по последней динамике) техники по кодам, принадлежащей подразделениям заданных кодов"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicWorkByCodesByPeopleTypeExpression")]
        public static int? TotalTechnicWorkingByCodes(this Dinamika din, List<decimal> srCodes, List<decimal> peopleCodes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(din, srCodes, peopleCodes, title);
        }

        /// <summary>
        /// Количество работающей (по последней динамике) техники по кодам
        /// </summary>
        private static Expression<Func<Dinamika, List<decimal>, List<decimal>, string, int?>> TotalTechnicWorkByCodesByPeopleTypeExpression =
            (din, srCodes, peopleCodes, method) => din != null ? din.TechnicWork
                                                      .Where(x => srCodes.Contains(x.TechnicType.kod) && peopleCodes.Contains(x.PeopleType.kod))
                                                      .Sum(x => x.Working) : 0;















        /// <summary>
        /// Tries the exact-moment record, then the newest earlier one. An entry needs its technic
        /// kod in srCodes and a non-null peopleTypes containing its people kod, so a null
        /// peopleTypes gives 0 whenever a record exists.
        /// </summary>
        [Description("Количество отработавшей техники по кодам и по типам подразделений"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicWorkedToDateByCodesByPeopleTypeExpression")]
        public static int? TotalTechnicWorkedToDateByCodesByPeopleType(this Fires f, DateTime date, List<decimal> srCodes, List<decimal> peopleTypes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, srCodes, peopleTypes, title);
        }

        /// <summary>
        /// Количество отработавшей техники по кодам и по типам подразделений
        /// </summary>
        private static Expression<Func<Fires, DateTime, List<decimal>, List<decimal>, string, int?>> TotalTechnicWorkedToDateByCodesByPeopleTypeExpression =
            (fire, date, srCodes, peopleTypes, method) => fire.LastDinamicToDateTimeExact(date) != null
                                  ? fire.LastDinamicToDateTimeExact(date).TechnicWork
                                        .Where(x => srCodes.Contains(x.TechnicType.kod) && (peopleTypes != null && peopleTypes.Contains(x.PeopleType.kod)))
                                        .Sum(x => (int?)x.Working)
                                  : (fire.LastDinamicToDateTime(date) != null
                                  ? fire.LastDinamicToDateTime(date).TechnicWork
                                        .Where(x => srCodes.Contains(x.TechnicType.kod) && (peopleTypes != null && peopleTypes.Contains(x.PeopleType.kod)))
                                        .Sum(x => (int?)x.Working)
                                  : 0);


        /// <summary>
        /// Same filter applied to a given record; a null record gives 0, and a null peopleTypes
        /// matches no entry.
        /// </summary>
        [Description("Количество отработавшей техники по кодам и по типам подразделений"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicWorkedToDateByCodesByPeopleTypeDExpression")]
        public static int? TotalTechnicWorkedToDateByCodesByPeopleDType(this Dinamika din, List<decimal> srCodes, List<decimal> peopleTypes)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(din, srCodes, peopleTypes, title);
        }

        /// <summary>
        /// Количество отработавшей техники по кодам и по типам подразделений
        /// </summary>
        private static Expression<Func<Dinamika, List<decimal>, List<decimal>, string, int?>> TotalTechnicWorkedToDateByCodesByPeopleTypeDExpression =
            (din, srCodes, peopleTypes, method) => din != null
                                  ? din.TechnicWork
                                       .Where(x => srCodes.Contains(x.TechnicType.kod) && (peopleTypes != null && peopleTypes.Contains(x.PeopleType.kod)))
                                       .Sum(x => (int?)x.Working)
                                  : 0;

        /// <summary>
        /// Single-fire total of worked machinery at date, dispatched through exec.
        /// </summary>
        [Description("Общее количество отработавшей техники на дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicWorkedToDateExpression")]
        public static int? TotalTechnicWorkedToDate(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, date, title);
        }

        private static Expression<Func<Fires, DateTime, string, int?>> TotalTechnicWorkedToDateExpression;












        /// <summary>
        /// Sums SquareLes of each fire's newest record overall. Sum over decimal? skips nulls and
        /// returns 0 for an empty list.
        /// </summary>
        [Description("Общая лесная площадь пожаров"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalLesSquareExpression")]
        public static decimal? SquareLesTotal(this IEnumerable<Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы лесных площадей пожаров (по последней динамике)
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, string, decimal?>> TotalLesSquareExpression =
            (fires, method) => fires.Sum(x => x.LastDinamic().SquareLes);

        /// <summary>
        /// For each fire, the exact-moment record, else the newest earlier one, else 0; then the
        /// SquareLes values are summed.
        /// </summary>
        [Description("Общая лесная площадь пожаров для заданной даты"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalLesSquareByDateExpression")]
        public static decimal? SquareLesTotalByDate(this IEnumerable<Fires> fires, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы лесных площадей пожаров (по последней динамике) для заданной даты
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, decimal?>> TotalLesSquareByDateExpression =
            (fires, date, method) => fires.Sum(x => x.LastDinamicToDateTimeExact(date) != null
                                                        ? x.LastDinamicToDateTimeExact(date).SquareLes
                                                        : (x.LastDinamicToDateTime(date) != null ? x.LastDinamicToDateTime(date).SquareLes : 0));

        /// <summary>
        /// Dinamika.First() takes the first record in collection order, without sorting by
        /// tDateTime, and throws when a fire has no records.
        /// </summary>
        [Description("Лесная площадь обнаружения пожаров"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "DetectionLesSquareExpression")]
        public static decimal? DetectionSquareLesTotal(this IEnumerable<Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы лесных площадей при обнаружении пожаров
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, string, decimal?>> DetectionLesSquareExpression =
            (fires, method) => fires.Sum(x => x.Dinamika.First().SquareLes);

        /// <summary>
        /// Single-fire form: SquareLes of the first record in the collection's order.
        /// </summary>
        [Description("Лесная площадь обнаружения пожара"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "DetectionLesFireSquareExpression")]
        public static decimal? DetectionSquareLes(this Fires fire)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fire, title);
        }

        private static Expression<Func<Fires, string, decimal?>> DetectionLesFireSquareExpression =
            (fire, method) => fire.Dinamika.First().SquareLes;

        /// <summary>
        /// Sums SquarePok of each fire's newest record overall.
        /// </summary>
        [Description("Покрытая площадь пожаров"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPokrSquareExpression")]
        public static decimal? SquarePokrTotal(this IEnumerable<Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы покрытых площадей пожаров
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, string, decimal?>> TotalPokrSquareExpression =
            (fires, method) => fires.Sum(x => x.LastDinamic().SquarePok);

        /// <summary>
        /// Sums SquareNep of each fire's newest record overall.
        /// </summary>
        [Description("Непокрытая площадь пожаров"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalNePokrSquareExpression")]
        public static decimal? SquareNePokrTotal(this IEnumerable<Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы непокрытых площадей пожаров
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, string, decimal?>> TotalNePokrSquareExpression =
            (fires, method) => fires.Sum(x => x.LastDinamic().SquareNep);

        /// <summary>
        /// Sums SquareNel of each fire's newest record overall.
        /// </summary>
        [Description("Нелесная площадь пожаров"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalNeLesSquareExpression")]
        public static decimal? SquareNeLesTotal(this IEnumerable<Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы нелесных площадей пожаров
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, string, decimal?>> TotalNeLesSquareExpression =
            (fires, method) => fires.Sum(x => x.LastDinamic().SquareNel);


        /// <summary>
        /// Exact-moment record, else newest earlier, else 0, applied to SquareNel.
        /// </summary>
        [Description("Нелесная площадь пожаров для заданной даты"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalNeLesSquareByDateExpression")]
        public static decimal? SquareNeLesTotalByDate(this IEnumerable<Fires> fires, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы нелесных площадей пожаров для заданной даты
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, decimal?>> TotalNeLesSquareByDateExpression =
            (fires, date, method) => fires.Sum(x => x.LastDinamicToDateTimeExact(date) != null
                                                        ? x.LastDinamicToDateTimeExact(date).SquareNel
                                                        : (x.LastDinamicToDateTime(date) != null ? x.LastDinamicToDateTime(date).SquareNel : 0));


        /// <summary>
        /// Same record choice applied to SquareNep.
        /// </summary>
        [Description("Непокрытая площадь пожаров по последней динамике для заданной даты"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalNePokrSquareByDateExpression")]
        public static decimal? SquareNePokrTotalByDate(this IEnumerable<Fires> fires, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы непокрытых площадей пожаров по последней динамике для заданной даты
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, decimal?>> TotalNePokrSquareByDateExpression =
            (fires, date, method) => fires.Sum(x => x.LastDinamicToDateTimeExact(date) != null
                                                        ? x.LastDinamicToDateTimeExact(date).SquareNep
                                                        : (x.LastDinamicToDateTime(date) != null ? x.LastDinamicToDateTime(date).SquareNep : 0));

        /// <summary>
        /// Same record choice applied to SquarePok.
        /// </summary>
        [Description("Покрытая площадь пожаров по последней динамике для заданной даты"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPokrSquareByDateExpression")]
        public static decimal? SquarePokrTotalByDate(this IEnumerable<Fires> fires, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы покрытых площадей пожаров по последней динамике для заданной даты
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, decimal?>> TotalPokrSquareByDateExpression =
            (fires, date, method) => fires.Sum(x => x.LastDinamicToDateTimeExact(date) != null
                                                        ? x.LastDinamicToDateTimeExact(date).SquarePok
                                                        : (x.LastDinamicToDateTime(date) != null ? x.LastDinamicToDateTime(date).SquarePok : 0));

        /// <summary>
        /// Adds five separate sums. Enumerable.Sum over decimal? does not return null, so the total
        /// is a number even when every square is null. Example: PokSquare 2 and 3 on two fires with
        /// nulls elsewhere gives 5.
        /// </summary>
        [Description("Общая площадь пожаров"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalSquareExpression")]
        public static decimal? SquareTotal(this IEnumerable<Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы площадей пожаров
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, string, decimal?>> TotalSquareExpression =
            (fires, method) => fires.Sum(x => x.LastDinamic().PokSquare) + fires.Sum(x => x.LastDinamic().OstSquare) + fires.Sum(x => x.LastDinamic().PodzSquare)
                               + fires.Sum(x => x.LastDinamic().NepokSquare) + fires.Sum(x => x.LastDinamic().NelesSquare);

        /// <summary>
        /// Reads the SquareTotal member of the chosen record (exact moment, else newest earlier,
        /// else 0) and sums it across fires.
        /// </summary>
        [Description("Общая площадь пожаров на заданную дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalSquareByDateExpression")]
        public static decimal? SquareTotalByDate(this IEnumerable<Fires> fires, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы площадей пожаров
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, decimal?>> TotalSquareByDateExpression =
            (fires, date, method) => fires.Sum(x => x.LastDinamicToDateTimeExact(date) != null
                                                        ? x.LastDinamicToDateTimeExact(date).SquareTotal
                                                        : (x.LastDinamicToDateTime(date) != null ? x.LastDinamicToDateTime(date).SquareTotal : 0));

        /// <summary>
        /// Adds five sums taken from the first record of each fire in collection order; a fire with
        /// no records makes First throw.
        /// </summary>
        [Description("Площадь обнаружения пожаров"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "DetectionTotalSquareExpression")]
        public static decimal? DetectionSquareTotal(this IEnumerable<Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, title);
        }

        /// <summary>
        /// Рассчитать выражение для суммы площадей при обнаружении пожаров
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, string, decimal?>> DetectionTotalSquareExpression =
            (fires, method) => fires.Sum(x => x.Dinamika.First().SquarePok) + fires.Sum(x => x.Dinamika.First().OstSquare) + fires.Sum(x => x.Dinamika.First().PodzSquare)
                               + fires.Sum(x => x.Dinamika.First().NepokSquare) + fires.Sum(x => x.Dinamika.First().NelesSquare);

        /// <summary>
        /// Lifted decimal? addition: one null part makes the result null. For example, PokSquare 2
        /// with OstSquare null gives null, whereas the collection version skips nulls in each Sum.
        /// </summary>
        [Description("Площадь обнаружения пожаров"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "DetectionSquareFireExpression")]
        public static decimal? DetectionSquare(this Fires fire)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fire, title);
        }

        private static Expression<Func<Fires, string, decimal?>> DetectionSquareFireExpression =
            (fire, method) => fire.Dinamika.First().PokSquare + fire.Dinamika.First().OstSquare + fire.Dinamika.First().PodzSquare
                              + fire.Dinamika.First().NepokSquare + fire.Dinamika.First().NelesSquare;

        /// <summary>
        /// Groups the fire's own PeopleWork collection, not a record's, by PeopleType.kod and sums
        /// Planned and Working. Null when there are no entries; otherwise the rows are passed
        /// through With to sort by kod.
        /// </summary>
        [Description("Отработавшие люди по типам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "PeopleCountsExpression")]
        public static IEnumerable<PeopleCounts> PeopleCounts(this Fires f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<PeopleCounts>)exec(f, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавших людей на пожаре по типам
        /// </summary>
        private static Expression<Func<Fires, string, IEnumerable<PeopleCounts>>> PeopleCountsExpression =
            (f, method) => (f.PeopleWork != null && f.PeopleWork.Any()
                       ? f.PeopleWork
                          .GroupBy(x => x.PeopleType.kod)
                          .Select(group =>
                                  new PeopleCounts
                                      {
                                          Planned = (int?)group.Sum(x => x.Planned),
                                          Working = (int?)group.Sum(x => x.Working),
                                          PeopleType = group.First().PeopleType
                                      })
                       : null)
                       .With(x => x.OrderBy(y => y.PeopleType.kod));

        /// <summary>
        /// Same grouping on the newest record at or before date, adding Required and Exported
        /// totals per kod; null when that record is missing or has no entries.
        /// </summary>
        [Description("Отработавшие люди по типам на дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "PeopleCountsByDateExpression")]
        public static IEnumerable<PeopleFullCounts> PeopleCountsByDate(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<PeopleFullCounts>)exec(f, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавших людей на пожаре по типам на указанную дату
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, IEnumerable<PeopleFullCounts>>> PeopleCountsByDateExpression =
            (f, date, method) => (f.LastDinamicToDateTime(date) != null && f.LastDinamicToDateTime(date).PeopleWork != null && f.LastDinamicToDateTime(date).PeopleWork.Any()
                       ? f.LastDinamicToDateTime(date).PeopleWork
                          .GroupBy(x => x.PeopleType.kod)
                          .Select(group =>
                                  new PeopleFullCounts
                                  {
                                      Planned = (int?)group.Sum(x => x.Planned),
                                      Working = (int?)group.Sum(x => x.Working),
                                      Required = (int?)group.Sum(x => x.Required),
                                      Exported = (int?)group.Sum(x => x.Exported),
                                      PeopleType = group.First().PeopleType
                                  })
                       : null)
                       .With(x => x.OrderBy(y => y.PeopleType.kod));

        /// <summary>
        /// Sums Working for the codes on the newest record at or before date; 0 when no record
        /// exists. Codes come before date in the argument list.
        /// </summary>
        [Description("Количество отработавших людей на пожаре по указанным кодам и динамикам не более заданной даты"),
             ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkedCountByCodesForDateExpression")]
        public static int? TotalPeopleWorkedCountByCodesForDate(this Fires f, List<decimal> peopleTypeCodes, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, peopleTypeCodes, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавших людей на пожаре по типам
        /// </summary>
        private static Expression<Func<Fires, List<decimal>, DateTime, string, int?>> TotalPeopleWorkedCountByCodesForDateExpression =
            (fire, peopleTypeCodes, date, method) => (int?)(fire.LastDinamicToDateTime(date) != null ? fire.LastDinamicToDateTime(date).PeopleWork
                                                   .Where(x => peopleTypeCodes.Contains(x.PeopleType.kod))
                                                   .Sum(x => x.Working) : 0);

        /// <summary>
        /// Builds all four totals per kod (Planned, Required, Working, Exported) from the given
        /// record; null for a null record or one without entries.
        /// </summary>
        [Description("Требующиеся люди по указанной динамике"),
             ReplacingExpressionAttribute(typeof(QueryExpressions), "PeopleRequiredCountsInDinamikaExpression")]
        public static IEnumerable<PeopleFullCounts> PeopleRequiredCountsInDinamika(this Dinamika din)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<PeopleFullCounts>)exec(din, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета требующихся людей по типам
        /// </summary>
        private static Expression<Func<Dinamika, string, IEnumerable<PeopleFullCounts>>> PeopleRequiredCountsInDinamikaExpression =
            (din, method) => (din != null && din.PeopleWork != null && din.PeopleWork.Any()
                       ? din.PeopleWork
                          .GroupBy(x => x.PeopleType.kod)
                          .Select(group =>
                                  new PeopleFullCounts
                                  {
                                      Planned = (int?)group.Sum(x => x.Planned),
                                      Required = (int?)group.Sum(x => x.Required),
                                      Working = (int?)group.Sum(x => x.Working),
                                      Exported = (int?)group.Sum(x => x.Exported),
                                      PeopleType = group.First().PeopleType
                                  })
                       : null)
                       .With(x => x.OrderBy(y => y.PeopleType.kod));

        /// <summary>
        /// Builds the same four totals per kod as PeopleRequiredCountsInDinamika from the same
        /// record; exec caches the two under separate MethodBase keys.
        /// </summary>
        [Description("Работающие люди по указанной динамике"),
             ReplacingExpressionAttribute(typeof(QueryExpressions), "PeopleWorkedCountsInDinamikaExpression")]
        public static IEnumerable<PeopleFullCounts> PeopleWorkedCountsInDinamika(this Dinamika din)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<PeopleFullCounts>)exec(din, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета работающих людей по типам
        /// </summary>
        private static Expression<Func<Dinamika, string,IEnumerable<PeopleFullCounts>>> PeopleWorkedCountsInDinamikaExpression =
            (din, method) => (din != null && din.PeopleWork != null && din.PeopleWork.Any()
                       ? din.PeopleWork
                          .GroupBy(x => x.PeopleType.kod)
                          .Select(group =>
                                  new PeopleFullCounts
                                  {
                                      Planned = (int?)group.Sum(x => x.Planned),
                                      Required = (int?)group.Sum(x => x.Required),
                                      Working = (int?)group.Sum(x => x.Working),
                                      Exported = (int?)group.Sum(x => x.Exported),
                                      PeopleType = group.First().PeopleType
                                  })
                       : null)
                       .With(x => x.OrderBy(y => y.PeopleType.kod));

        /// <summary>
        /// Groups by the pair (technic kod, people kod). Anonymous types compare by value, so two
        /// entries with pair (A, B) and Working 2 and 3 merge into one row with 5, while (A, C)
        /// stays separate. Rows sort by technic kod, then people kod.
        /// </summary>
        [Description("Работающая техника по указанной динамике"),
             ReplacingExpressionAttribute(typeof(QueryExpressions), "TechnicWorkedCountsInDinamikaExpression")]
        public static IEnumerable<TechnicFullCounts> TechnicWorkedCountsInDinamika(this Dinamika din)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<TechnicFullCounts>)exec(din, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета работающей техники по типам
        /// </summary>
        private static Expression<Func<Dinamika, string, IEnumerable<TechnicFullCounts>>> TechnicWorkedCountsInDinamikaExpression =
            (din, method) => (din != null && din.TechnicWork != null && din.TechnicWork.Any()
                       ? din.TechnicWork
                          .GroupBy(x => new { TechnicKod = x.TechnicType.kod, PeopleKod = x.PeopleType.kod })
                          .Select(group =>
                                  new TechnicFullCounts
                                  {
                                      Planned = (int?)group.Sum(x => x.Planned),
                                      Required = (int?)group.Sum(x => x.Required),
                                      Working = (int?)group.Sum(x => x.Working),
                                      TechnicType = group.First().TechnicType,
                                      PeopleType = group.First().PeopleType
                                  })
                       : null)
                       .With(x => x.OrderBy(y => y.TechnicType.kod))
                       .With(x => x.ThenBy(y => y.PeopleType.kod));

        /// <summary>
        /// Same pairwise grouping and totals as TechnicWorkedCountsInDinamika on the given record.
        /// </summary>
        [Description("Техника, которая требуется по указанной динамике"),
             ReplacingExpressionAttribute(typeof(QueryExpressions), "TechnicRequiredCountsInDinamikaExpression")]
        public static IEnumerable<TechnicFullCounts> TechnicRequiredCountsInDinamika(this Dinamika din)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<TechnicFullCounts>)exec(din, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета требующейся техники по типам
        /// </summary>
        private static Expression<Func<Dinamika, string, IEnumerable<TechnicFullCounts>>> TechnicRequiredCountsInDinamikaExpression =
            (din, method) => (din != null && din.TechnicWork != null && din.TechnicWork.Any()
                       ? din.TechnicWork
                          .GroupBy(x => new { TechnicKod = x.TechnicType.kod, PeopleKod = x.PeopleType.kod })
                          .Select(group =>
                                  new TechnicFullCounts
                                  {
                                      Planned = (int?)group.Sum(x => x.Planned),
                                      Required = (int?)group.Sum(x => x.Required),
                                      Working = (int?)group.Sum(x => x.Working),
                                      TechnicType = group.First().TechnicType,
                                      PeopleType = group.First().PeopleType
                                  })
                       : null)
                       .With(x => x.OrderBy(y => y.TechnicType.kod))
                       .With(x => x.ThenBy(y => y.PeopleType.kod));

        /// <summary>
        /// Groups the newest record's TechnicWork by technic kod; LastDinamic is called up to three
        /// times, each through exec.
        /// </summary>
        [Description("Отработавшая техника по типам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TechnicCountsExpression")]
        public static IEnumerable<TechnicCounts> TechnicCounts(this Fires f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<TechnicCounts>)exec(f, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавшей техники на пожаре по типам
        /// </summary>
        private static Expression<Func<Fires, string, IEnumerable<TechnicCounts>>> TechnicCountsExpression =
            (f, method) => (f.LastDinamic().TechnicWork != null && f.LastDinamic().TechnicWork.Any()
                       ? f.LastDinamic().TechnicWork
                          .GroupBy(x => x.TechnicType.kod)
                          .Select(group =>
                                  new TechnicCounts
                                  {
                                      Planned = (int?)group.Sum(x => x.Planned),
                                      Working = (int?)group.Sum(x => x.Working),
                                      TechnicType = group.First().TechnicType
                                  })
                       : null)
                       .With(x => x.OrderBy(y => y.TechnicType.kod));

        /// <summary>
        /// Same grouping on the newest record at or before date, filling Planned and Working of
        /// TechnicFullCounts.
        /// </summary>
        [Description("Отработавшая техника по типам на дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TechnicCountsByDateExpression")]
        public static IEnumerable<TechnicFullCounts> TechnicCountsByDate(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<TechnicFullCounts>)exec(f, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавшей техники на пожаре по типам на дату
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, IEnumerable<TechnicFullCounts>>> TechnicCountsByDateExpression =
            (f, date, method) => (f.LastDinamicToDateTime(date) != null && f.LastDinamicToDateTime(date).TechnicWork != null &&
                                  f.LastDinamicToDateTime(date).TechnicWork.Any()
                       ? f.LastDinamicToDateTime(date).TechnicWork
                          .GroupBy(x => x.TechnicType.kod)
                          .Select(group =>
                                  new TechnicFullCounts
                                  {
                                      Planned = (int?)group.Sum(x => x.Planned),
                                      Working = (int?)group.Sum(x => x.Working),
                                      TechnicType = group.First().TechnicType
                                  })
                       : null)
                       .With(x => x.OrderBy(y => y.TechnicType.kod));

        /// <summary>
        /// Worked machinery count by technic codes up to date; codes come before date in the
        /// argument order.
        /// </summary>
        [Description("Количество отработавших людей на пожаре по указанным кодам и динамикам не более заданной даты"),
             ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicWorkedCountByCodesForDateExpression")]
        public static int? TotalTechnicWorkedCountByCodesForDate(this Fires f, List<decimal> technicTypeCodes, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, technicTypeCodes, date, title);
        }

        private static Expression<Func<Fires, List<decimal>, DateTime, string, int?>> TotalTechnicWorkedCountByCodesForDateExpression;

        /// <summary>
        /// Groups every TechnicWork entry of the record at or before date by technic kod into
        /// AviaCounts rows; the expression adds no code filter of its own.
        /// </summary>
        [Description("Отработавшие ВС по типам на дату"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "AviaCountsExpression")]
        public static IEnumerable<AviaCounts> AviaCounts(this Fires f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<AviaCounts>)exec(f, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавшей техники на пожаре по типам на дату
        /// </summary>
        private static Expression<Func<Fires, DateTime, string, IEnumerable<AviaCounts>>> AviaCountsExpression =
            (f, date, method) => (f.LastDinamicToDateTime(date) != null && f.LastDinamicToDateTime(date).TechnicWork != null &&
                                  f.LastDinamicToDateTime(date).TechnicWork.Any()
                       ? f.LastDinamicToDateTime(date).TechnicWork
                          .GroupBy(x => x.TechnicType.kod)
                          .Select(group =>
                                  new AviaCounts
                                  {
                                      Planned = (int?)group.Sum(x => x.Planned),
                                      Working = (int?)group.Sum(x => x.Working),
                                      TechnicType = group.First().TechnicType
                                  })
                       : null)
                       .With(x => x.OrderBy(y => y.TechnicType.kod));

        /// <summary>
        /// Takes each fire's AviaCounts list, flattens the lists and regroups them by technic kod,
        /// so two fires with Working 2 and 4 for one kod give a single row with 6. An empty fire
        /// list starts the chain from null.
        /// </summary>
        [Description("Отработавшие ВС по типам на дату"),
             ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalAviaCountsExpression")]
        public static IEnumerable<AviaCounts> TotalAviaCounts(this IEnumerable<Fires> f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<AviaCounts>)exec(f, date, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавшей техники на пожаре по типам
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, IEnumerable<AviaCounts>>> TotalAviaCountsExpression =
            (f, date, method) => (f.Any() ?
                                    f.Select(x => x.AviaCounts(date).ToList()) : null)
                                    .With(x => x.SelectMany(y => y)).With(
                                    x => x.GroupBy(group => group.TechnicType.kod)
                                        .Select(group =>
                                                new AviaCounts
                                                    {
                                                        Planned = (int?)group.Sum(y => y.Planned),
                                                        Working = (int?)group.Sum(y => y.Working),
                                                        TechnicType = group.First().TechnicType
                                                    }))
                                    .With(x => x.OrderBy(y => y.TechnicType.kod));


        /// <summary>
        /// Same flatten-and-regroup as TotalAviaCounts, built from each fire's TechnicCounts on its
        /// newest record.
        /// </summary>
        [Description("Отработавшая техника по типам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicCountsExpression")]
        public static IEnumerable<TechnicCounts> TotalTechnicCounts(this IEnumerable<Fires> f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<TechnicCounts>)exec(f, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета отработавшей техники на пожаре по типам
        /// </summary>
        private static Expression<Func<IEnumerable<Fires>, string, IEnumerable<TechnicCounts>>> TotalTechnicCountsExpression =
            (f, method) => (f.Any() ?
                                    f.Select(x => x.TechnicCounts().ToList()) : null)
                                    .With(x => x.SelectMany(y => y)).With(
                                    x => x.GroupBy(group => group.TechnicType.kod)
                                        .Select(group =>
                                                new TechnicCounts
                                                    {
                                                        Planned = (int?)group.Sum(y => y.Planned),
                                                        Working = (int?)group.Sum(y => y.Working),
                                                        TechnicType = group.First().TechnicType
                                                    }))
                                    .With(x => x.OrderBy(y => y.TechnicType.kod));



        /// <summary>
        /// Uses the PlannedCount and WorkingCount members rather than Planned and Working when
        /// summing per technic kod.
        /// </summary>
        [Description("Планируется техники по типам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "PlannedTechnicCountsExpression")]
        public static IEnumerable<TechnicCounts> PlannedTechnicCounts(this Fires f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<TechnicCounts>)exec(f, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета плановой техники на пожаре по типам
        /// </summary>
        private static Expression<Func<Fires, string, IEnumerable<TechnicCounts>>> PlannedTechnicCountsExpression =
            (f, method) => (f.LastDinamic().TechnicWork != null && f.LastDinamic().TechnicWork.Any()
                       ? f.LastDinamic().TechnicWork
                          .GroupBy(x => x.TechnicType.kod)
                          .Select(group =>
                                  new TechnicCounts
                                  {
                                      Planned = (int?)group.Sum(x => x.PlannedCount),
                                      Working = (int?)group.Sum(x => x.WorkingCount),
                                      TechnicType = group.First().TechnicType
                                  })
                       : null)
                       .With(x => x.OrderBy(y => y.TechnicType.kod));

        /// <summary>
        /// Period-bounded per-type people totals; startDate and endDate go to exec in that order.
        /// </summary>
        [Description("Людей по типам сумма максимумов по типам ЛПФ по всем динамикам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalPeopleWorkedCountByTypeExpression")]
        public static IEnumerable<PeopleFullCounts> TotalPeopleWorkedCountByType(this Fires f, DateTime startDate, DateTime endDate)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<PeopleFullCounts>)exec(f, startDate, endDate, title);
        }

        private static Expression<Func<Fires, DateTime, DateTime, string, IEnumerable<PeopleFullCounts>>> TotalPeopleWorkedCountByTypeExpression;

        /// <summary>
        /// Machinery counterpart of TotalPeopleWorkedCountByType with the same argument order.
        /// </summary>
        [Description("Техник по типам сумма максимумов по типам ЛПФ по всем динамикам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalTechnicWorkedCountByTypeExpression")]
        public static IEnumerable<TechnicFullCounts> TotalTechnicWorkedCountByType(this Fires f, DateTime startDate, DateTime endDate)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IEnumerable<TechnicFullCounts>)exec(f, startDate, endDate, title);
        }

        private static Expression<Func<Fires, DateTime, DateTime, string, IEnumerable<TechnicFullCounts>>> TotalTechnicWorkedCountByTypeExpression;

        /// <summary>
        /// Рассчитать выражение для последней динамики пожара к дате
        /// </summary>
        private static Expression<Func<Fires, DateTime, Dinamika>> LastDinamicToDateExpression =
            (f, toDate) => f.Dinamika.OrderByDescending(dol => dol.tDateTime).FirstOrDefault(dol => dol.tDateTime <= toDate);

        /// <summary>
        /// Computes in C#: the newest record whose tDateTime is at or before toDate, time included,
        /// or null. Same rule as LastDinamicToDateTime without the exec round trip; many filters
        /// here call it per fire.
        /// </summary>
        public static Dinamika LastDinamicToDate(this Fires f, DateTime toDate)
        {
            return f.Dinamika.OrderByDescending(x => x.tDateTime).FirstOrDefault(x => x.tDateTime <= toDate);
        }


        /// <summary>
        /// Рассчитать выражение для первой динамики пожара к дате
        /// </summary>
        private static Expression<Func<Fires, DateTime, Dinamika>> FirstDinamicToDateExpression =
            (f, toDate) => f.Dinamika.OrderBy(dol => dol.tDateTime).FirstOrDefault(dol => dol.tDateTime <= toDate);

        /// <summary>
        /// Ascending order with a predicate returns the earliest record if it is at or before
        /// toDate, else null. The earliest record qualifies whenever any record does, so the result
        /// is either the fire's very first record or null.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "FirstDinamicToDateExpression")]
        public static Dinamika FirstDinamicToDate(this Fires f, DateTime toDate)
        {
            return f.Dinamika.OrderBy(x => x.tDateTime).FirstOrDefault(x => x.tDateTime <= toDate);
        }

        private static Expression<Func<Fires, string, Dinamika>> LastDinamicExpression;
        private static Expression<Func<Fires, DateTime, IQueryable<Dinamika>>> LastDinamicsToDateOrPreviousOneExpression;
        private static Expression<Func<Fires, DateTime, IQueryable<Dinamika>>> DinamicsToDateExpression;
        private static Expression<Func<DateTime, DateTime, bool>> IsSameDateExpression;
        private static Expression<Func<Fires, DateTime, Dinamika>> LastDinamicToDateExactExpression;
        private static Expression<Func<Fires, DateTime, decimal>> LesSquareIncreaseToDateExpression;
        private static Expression<Func<Fires, DateTime, decimal>> VerhSquareIncreaseToDateExpression;
        private static Expression<Func<Fires, DateTime, decimal>> PodzSquareIncreaseToDateExpression;
        private static Expression<Func<Fires, DateTime, decimal>> NepokSquareIncreaseToDateExpression;
        private static Expression<Func<Fires, DateTime, decimal>> NelesSquareIncreaseToDateExpression;
        private static Expression<Func<IEnumerable<Fires>, DateTime, string, decimal>> SquareTotalIncreaseToDateExpression;
        private static Expression<Func<Fires, string, Dinamika>> FirstDinamicExpression;
        private static Expression<Func<Dinamika, string, decimal>> LesSquareExpression;
        private static Expression<Func<Dinamika, string, decimal>> NelesSquareExpression;
        private static Expression<Func<Dinamika, string, decimal>> VerhSquareExpression;
        private static Expression<Func<Dinamika, string, decimal>> PodzSquareExpression;
        private static Expression<Func<Dinamika, string, decimal>> PokSquareExpression;
        private static Expression<Func<Dinamika, string, decimal>> NepokSquareExpression;
        private static Expression<Func<Dinamika, string, decimal>> AllSquareExpression;
        private static Expression<Func<Dinamika, string, decimal>> AllSquareArendaExpression;
        private static Expression<Func<Dinamika, string, decimal>> LesSquareArendaExpression;
        private static Expression<Func<Fires, DateTime, string, Dinamika>> LastDinamicToPreviousDayExactExpression;
        private static Expression<Func<Fires, DateTime, Dinamika>> LastDinamicToPreviousDayExpression;

        /// <summary>
        /// Newest record overall, dispatched through exec; many totals here depend on it.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LastDinamicExpression")]
        public static Dinamika LastDinamic(this Fires f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (Dinamika)exec(f, title);
        }

        /// <summary>
        /// Returns every record on toDate's calendar day. When there are none, it returns a
        /// one-element list holding the newest record at or before toDate, which holds a single
        /// null when the fire has no such record.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LastDinamicsToDateOrPreviousOneExpression")]
        public static IQueryable<Dinamika> LastDinamicsToDateOrPreviousOne(this Fires f, DateTime toDate)
        {
            // ToList materializes the day's records, so the Any test and the returned query
            // enumerate the same list.
            var dinamics = f.Dinamika.Where(x => x.tDateTime.Date == toDate.Date).ToList();
            if (!dinamics.Any())
                return new List<Dinamika> { f.LastDinamicToDate(toDate) }.AsQueryable();
            return dinamics.AsQueryable();
        }

        /// <summary>
        /// All records on toDate's calendar day, unordered, materialized and wrapped as IQueryable.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "DinamicsToDateExpression")]
        public static IQueryable<Dinamika> DinamicsToDate(this Fires f, DateTime toDate)
        {
            return f.Dinamika.Where(x => x.tDateTime.Date == toDate.Date).ToList().AsQueryable();
        }

        /// <summary>
        /// Calendar-day equality that ignores the time of day.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "IsSameDateExpression")]
        public static bool IsSameDate(this DateTime date1, DateTime date2)
        {
            return date1.Date == date2.Date;
        }

        /// <summary>
        /// Returns false when either side is null, including when both are; both overloads name the
        /// same expression field.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "IsSameDateExpression")]
        public static bool IsSameDate(this DateTime? date1, DateTime? date2)
        {
            return date1.HasValue && date2.HasValue && date1.Value.Date == date2.Value.Date;
        }


        /// <summary>
        /// Newest record on toDate's calendar day at any time. Exact here means same day, while
        /// LastDinamicToDateTimeExact means same instant.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LastDinamicToDateExactExpression")]
        public static Dinamika LastDinamicToDateExact(this Fires f, DateTime toDate)
        {
            return f.Dinamika.Where(x => x.tDateTime.Date == toDate.Date).OrderByDescending(x => x.tDateTime).FirstOrDefault();
        }

        /// <summary>
        /// Passes squareIncrease a selector that reads the area through SquarePok, which itself
        /// goes through exec for each record.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LesSquareIncreaseToDateExpression")]
        public static decimal SquarePokrIncreaseToDate(this Fires f, DateTime date)
        {
            return f.squareIncrease(date, x => SquarePok(x));
        }

        /// <summary>
        /// Selector reads SquareVerh through exec.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "VerhSquareIncreaseToDateExpression")]
        public static decimal SquareVerhIncreaseToDate(this Fires f, DateTime date)
        {
            return f.squareIncrease(date, x => x.SquareVerh());
        }

        /// <summary>
        /// Selector reads SquarePodz through exec.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "PodzSquareIncreaseToDateExpression")]
        public static decimal SquarePodzIncreaseToDate(this Fires f, DateTime date)
        {
            return f.squareIncrease(date, x => x.SquarePodz());
        }

        /// <summary>
        /// Selector reads SquareNepok through exec.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "NepokSquareIncreaseToDateExpression")]
        public static decimal SquareNepokIncreaseToDate(this Fires f, DateTime date)
        {
            return f.squareIncrease(date, x => x.SquareNepok());
        }

        /// <summary>
        /// Selector reads SquareNeles through exec.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "NelesSquareIncreaseToDateExpression")]
        public static decimal SquareNelesIncreaseToDate(this Fires f, DateTime date)
        {
            return f.squareIncrease(date, x => x.SquareNeles());
        }

        /// <summary>
        /// Collection total of the day-based increases, dispatched through exec.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "SquareTotalIncreaseToDateExpression")]
        public static decimal SquareTotalIncreaseToDate(this IEnumerable<Fires> f, DateTime date)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, date, title);
        }

        /// <summary>
        /// Day-based increase: the value on the newest record of date's day minus the value on the
        /// newest record before that day. Example: 12.5 on the day and 10 before gives 2.5; nothing
        /// before gives 12.5; nothing on the day gives 0, even if older records exist.
        /// </summary>
        private static decimal squareIncrease(this Fires f, DateTime date, Func<Dinamika, decimal> selector)
        {
            // Both lookups run before the null test, but the selector is applied to prevDin only
            // when din exists.
            var din = f.LastDinamicToDateExact(date);
            var prevDin = f.LastDinamicToPreviousDay(date);

            if (din != null)
                return prevDin != null ? selector(din) - selector(prevDin) : selector(din);

            return decimal.Zero;
        }

        /// <summary>
        /// Earliest record by the rule of the field the attribute names, dispatched through exec;
        /// date filters here compare its tDateTime.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "FirstDinamicExpression")]
        public static Dinamika FirstDinamic(this Fires f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (Dinamika)exec(f, title);
        }

        /// <summary>
        /// Called with parentheses, this extension goes through exec. Property-style reads such as
        /// LastDinamic().SquareLes elsewhere in this class reach a Dinamika member instead.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LesSquareExpression")]
        public static decimal SquareLes(this Dinamika f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, title);
        }

        /// <summary>
        /// Extension read of the Neles area through exec; squareIncrease uses it as a selector.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "NelesSquareExpression")]
        public static decimal SquareNeles(this Dinamika f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, title);
        }

        /// <summary>
        /// Extension read of the Verh area through exec.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "VerhSquareExpression")]
        public static decimal SquareVerh(this Dinamika f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, title);
        }

        /// <summary>
        /// Extension read of the Podz area through exec.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "PodzSquareExpression")]
        public static decimal SquarePodz(this Dinamika f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, title);
        }

        /// <summary>
        /// Extension read of the Pok area through exec; SquarePokrIncreaseToDate passes it as its
        /// selector.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "PokSquareExpression")]
        public static decimal SquarePok(this Dinamika f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, title);
        }

        /// <summary>
        /// Extension read of the Nepok area through exec.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "NepokSquareExpression")]
        public static decimal SquareNepok(this Dinamika f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, title);
        }

        /// <summary>
        /// Extension form of the total area; distinct from the SquareTotal member read in
        /// SquareTotalByDate.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "AllSquareExpression")]
        public static decimal SquareTotal(this Dinamika f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, title);
        }

        /// <summary>
        /// Arenda total area through exec.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "AllSquareArendaExpression")]
        public static decimal SquareTotalArenda(this Dinamika f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, title);
        }

        /// <summary>
        /// Arenda forest area through exec.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LesSquareArendaExpression")]
        public static decimal SquareLesArenda(this Dinamika f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal)exec(f, title);
        }

        /// <summary>
        /// Exact previous-day lookup used by the ToDateTime increase expressions, dispatched
        /// through exec.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LastDinamicToPreviousDayExactExpression")]
        public static Dinamika LastDinamicToPreviousDayExact(this Fires f, DateTime toDate)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (Dinamika)exec(f, toDate, title);
        }

        /// <summary>
        /// Newest record strictly before midnight of toDate's day. Example: toDate D 14:00
        /// considers records up to the last tick of D-1; a record at D 01:00 is excluded.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LastDinamicToPreviousDayExpression")]
        public static Dinamika LastDinamicToPreviousDay(this Fires f, DateTime toDate)
        {
            return f.Dinamika.Where(x => x.tDateTime < toDate.Date).OrderByDescending(x => x.tDateTime).FirstOrDefault();
        }

        /// <summary>
        /// The typed array binds to the expression's LambdaExpression[] parameter through array
        /// covariance. This overload and the next both name SelectWithExpression, but exec caches
        /// each under its own MethodBase.
        /// </summary>
        [Description("Выбрать показатели"),
        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectWithExpression")]
        public static IQueryable<object> SelectWith(this IQueryable<Fires> fires,
            params Expression<Func<Fires, object>>[] exps)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<object>)exec(fires, exps, title);
        }

        /// <summary>
        /// Same selection built from untyped lambdas; each must take one Fires parameter for the
        /// generated lambda to bind.
        /// </summary>
        [Description("Выбрать показатели"),
        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectWithExpression")]
        public static IQueryable<object> SelectWith(this IQueryable<Fires> fires,
                                                    params LambdaExpression[] exps)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<object>)exec(fires, exps, title);
        }

        /// <summary>
        /// Grouped form: each selector is evaluated per forestry group, with the special handling
        /// described in SelectWithFiresByLvoExpression.
        /// </summary>
        [Description("Выбрать показатели"),
        ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectWithFiresByLvoExpression")]
        public static IQueryable<object> SelectWith(this IQueryable<IGrouping<Leshoz, Fires>> firesByLvo,
                                                    params LambdaExpression[] exps)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<object>)exec(firesByLvo, exps, title);
        }

        /// <summary>
        /// No selectors returns the source unchanged; the cast to IQueryable&lt;object&gt; then
        /// holds through IQueryable covariance. Otherwise each row becomes object[] of the boxed
        /// results, e.g. two selectors give two-element arrays. Only the first expression's
        /// parameter becomes the lambda's parameter and each invocation passes its own expression's
        /// parameter, so every selector must use that same ParameterExpression instance.
        /// </summary>
        private static Expression<Func<IQueryable<Fires>, LambdaExpression[], string, IQueryable>> SelectWithExpression =
                (fires, exps, method) =>
                    exps == null || !exps.Any()
                        ? (IQueryable)fires
                        : fires.Select(
                        Expression.Lambda<Func<Fires, object>>(
                            Expression.NewArrayInit(
                                typeof(object),
                                exps.Select(exp => Expression.Convert(Expression.Invoke(exp, exp.Parameters), typeof(object)))
                            ),
                            exps.Select(e => e.Parameters.FirstOrDefault()).FirstOrDefault()
                        ));

        /// <summary>
        /// A selector whose first parameter type has Fires as its first generic argument, such as
        /// IEnumerable&lt;Fires&gt;, receives the flattened fires of every group, built with
        /// Enumerable.SelectMany over the source query's expression, not just the current group.
        /// Other selectors are invoked with their own parameters; a parameter typed
        /// IGrouping&lt;Leshoz, Fires&gt; has Leshoz as its first argument and takes that path.
        /// </summary>
        private static Expression<Func<IQueryable<IGrouping<Leshoz, Fires>>, LambdaExpression[], string, IQueryable>> SelectWithFiresByLvoExpression =
                (firesByLvo, exps, method) =>
                    exps == null || !exps.Any()
                        ? (IQueryable)firesByLvo
                        : firesByLvo.Select(
                        Expression.Lambda<Func<IGrouping<Leshoz, Fires>, object>>(
                            Expression.NewArrayInit(
                                typeof(object),
                                exps.Select(exp =>
                                            ((exp.Parameters.FirstOrDefault() != null && exp.Parameters.FirstOrDefault().Type.GetGenericArguments().Any() &&
                                             exp.Parameters.FirstOrDefault().Type.GetGenericArguments().First() == typeof(Fires))
                                                ? Expression.Convert(Expression.Invoke(exp, Expression.Call(typeof(Enumerable), "SelectMany", new[] { typeof(IGrouping<Leshoz, Fires>), typeof(Fires) }, firesByLvo.Expression, Expression.Constant((Func<IGrouping<Leshoz, Fires>, IEnumerable<Fires>>)(g => g)))), typeof(object))
                                                : Expression.Convert(Expression.Invoke(exp, exp.Parameters), typeof(object)))
                            )
                        ),
                            exps.Select(e => e.Parameters.FirstOrDefault()).FirstOrDefault()
                        )
            );

        /// <summary>
        /// Compiled delegates keyed by the wrapper's MethodBase and shared across threads, so
        /// overloads with one title still get separate entries.
        /// </summary>
        private static readonly ConcurrentDictionary<MethodBase, Delegate> compiledExpressions =
        	new ConcurrentDictionary<MethodBase, Delegate>();

        /// <summary>
        /// Dispatcher for the wrappers. The last argument is the title; the whole array, title
        /// included, is passed on to the delegate.
        /// </summary>
        private static object exec(params object[] objs)
        {
            // A null last argument yields an empty name, which switches to the caller's frame
            // instead of a name search.
            var methodName = objs.LastOrDefault() != null ? objs.LastOrDefault().ToString() : "";
            //начинаем сканировать STACK
            var frames = new StackTrace().GetFrames();

            //смотрим, есть ли метод в STACK и кладем первый найденный
            MethodBase currectMethod;
            // Frames run innermost first and frame 0 is exec itself, so the first frame whose
            // method name contains the title is normally the wrapper. Matching uses Contains
            // rather than equality.
            if (frames != null && !string.IsNullOrEmpty(methodName))
            {
                // GetMethod on the matched frame yields the exact overload, which is what keeps
                // same-named wrappers apart in the cache.
                currectMethod = frames.Where(m => m.GetMethod().Name.Contains(methodName)).Select(s => s.GetMethod())
                    .FirstOrDefault();
            }
            //либо берем метод, подгружающий данные
            else
                currectMethod = new StackTrace().GetFrame(1).GetMethod();

            Delegate exp;
            // On a cache hit the delegate is invoked with every argument; the counts and types
            // must match the expression's parameters, or DynamicInvoke throws.
            if (currectMethod != null)
            {
                //если делигат есть в протаранет контейнере
                if (compiledExpressions.ContainsKey(currectMethod) && compiledExpressions.TryGetValue(currectMethod, out exp))
                    return exp.DynamicInvoke(objs);
                //если нет, то получаем имя поля с атрибутом

                var methodAttr = currectMethod.GetCustomAttributes(true).OfType<ReplacingExpressionAttribute>().FirstOrDefault();
                // The attribute was found on the wrapper; its Expression is compiled below.
                if (methodAttr != null)
                {
                    // Several threads may compile the same expression at once. TryAdd keeps the
                    // first delegate, and the others fall through to read the stored one.
                    exp = methodAttr.Expression.Compile();
                    //И добавляем делигат в потоко-безопасный контейнер

                    if (compiledExpressions.TryAdd(currectMethod, exp))
                    {
                        // This thread's delegate was stored, so it runs with the same argument
                        // array.
                        return exp.DynamicInvoke(objs);
                    }
					// Another thread won the TryAdd race; its stored delegate is used instead of
					// this thread's copy.
					if (compiledExpressions.ContainsKey(currectMethod) && compiledExpressions.TryGetValue(currectMethod, out exp))
						return exp.DynamicInvoke(objs);
                }
            }
            // Reached when no frame matched, when the method carries no
            // ReplacingExpressionAttribute, or when the stored entry could not be read after a
            // lost TryAdd.
            throw new InvalidOperationException(
                string.Format("Не найден атрибут ReplacingExpressionAttribute у вызывающего метода {0}", currectMethod));
        }

        /// <summary>
        /// Matches fires whose Lesnich has leshoz's cod_lesvo, whose ALO.ALORegion contains rnk,
        /// and whose Year equals year. Contains on the region collection uses the RNK type's
        /// equality.
        /// </summary>
        [Description("Пожары в указанном районе и лесничестве в указанном году"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "FiresInLvoAndRnkExpression")]
        public static IQueryable<Fires> FiresInLvoAndRnk(this IEnumerable<Fires> fires, Leshoz leshoz, RNK rnk,
                                                         decimal year)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<Fires>)exec(fires, leshoz, rnk, year, title);
        }

        private static readonly Expression<Func<IEnumerable<Fires>, Leshoz, RNK, decimal, string, IQueryable<Fires>>> FiresInLvoAndRnkExpression =
            (fires, leshoz, rnk, year, method) => fires.AsQueryable().Where(fire => fire.Lesnich.cod_lesvo == leshoz.cod_lesvo &&
                                                                                           fire.ALO.ALORegion.Contains(rnk) &&
                                                                                           fire.Year == year);

        /// <summary>
        /// Computes directly: the first Leshoz whose trimmed cod_leshoz equals the trimmed code,
        /// whose cod_lesvo is "00", and whose Year matches. A null or empty code makes the
        /// predicate false for all, so the result is null.
        /// </summary>
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "GetLeshozByCodeAndYearExpression")]
        public static Leshoz GetLeshozByCodeAndYear(this IEnumerable<Leshoz> leshozes, string code, int year)
        {
            return leshozes.AsQueryable()
                           .FirstOrDefault(x => !string.IsNullOrEmpty(code) && x.cod_leshoz.Trim() == code.Trim() && x.cod_lesvo == "00" && x.Year == year);
        }

        /// <summary>
        /// Query-syntax form of the same three tests, shaped with the trailing string parameter.
        /// </summary>
        private static readonly Expression<Func<IEnumerable<Leshoz>, string, int, string, Leshoz>> GetLeshozByCodeAndYearExpression =
            (leshozes,
             code, year,
             method) =>
            (from x in leshozes
             where x.cod_leshoz.Trim() == code.Trim() && x.cod_lesvo == "00" && x.Year == year
             select x).FirstOrDefault();

        /// <summary>
        /// Returns one DateTime per day starting at the earlier of from and to, stepping a day
        /// until the later one is reached.
        /// </summary>
        public static IQueryable<DateTime> DateIntervalSequence(this IObjectWithChangeTracker obj, DateTime from, DateTime to)
        {
            var dates = new List<DateTime>();
            // The two values are swapped if needed, so argument order does not matter.
            var start = from < to ? from : to;
            var end = from > to ? from : to;
            var current = start;
            // do-while adds at least one date, so equal from and to give a one-element list.
            // Example: D 00:00 to D+2 00:00 gives D and D+1, while D 00:00 to D+2 06:00 also gives
            // D+2.
            do
            {
                dates.Add(current);
                current = current.AddDays(1);
            } while (current < end);
            return dates.AsQueryable();
        }

        /// <summary>
        /// Returns the newest record's cKvartal when set; otherwise joins the distinct Kvartal
        /// values of its DinamikaKvartal with commas. LastDinamic may run three times, each through
        /// exec.
        /// </summary>
        public static string GetKvartalsString(this Fires fire)
        {
            if (string.IsNullOrEmpty(fire.LastDinamic().cKvartal))
                return string.Join(",", fire.LastDinamic().DinamikaKvartal.Select(x => x.Kvartal).Distinct().ToArray());
            return fire.LastDinamic().cKvartal;
        }


        /// <summary>
        /// People-day total for a fire, dispatched through exec.
        /// </summary>
        [Description("Человеко-дни по пожару"),
             ReplacingExpressionAttribute(typeof(QueryExpressions), "PeopleDayExpression")]
        public static int? PeopleDay(this Fires f)
        {
            // Result stays null when the fire has no PeopleWork entries.
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, title);
        }

        /// <summary>
        /// Machine-shift total over AutoTrackTechnicTypeIds codes.
        /// </summary>
        [Description("Машино-смены по пожару"),
             ReplacingExpressionAttribute(typeof(QueryExpressions), "TechnicDayExpression")]
        public static int? TechnicDay(this Fires f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, title);
        }

        /// <summary>
        /// Machine-shift total over AutoTrackWithoutTractorTechnicTypeIds codes.
        /// </summary>
        [Description("Машино-смены без тракторов по пожару"),
             ReplacingExpressionAttribute(typeof(QueryExpressions), "TechnicWithoutTractorDayExpression")]
        public static int? TechnicWithoutTractorDay(this Fires f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, title);
        }

        /// <summary>
        /// Shift total over TracktorTechnicTypeIds codes.
        /// </summary>
        [Description("Тракоро-смены по пожару"),
             ReplacingExpressionAttribute(typeof(QueryExpressions), "TractorDayExpression")]
        public static int? TractorDay(this Fires f)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(f, title);
        }

        /// <summary>
        /// Builds on PeopleCounts: for four people types, the summed Working is multiplied by a
        /// different WorksHours() member, and the four products are added. Null when there are no
        /// counts. WorksHours() is called once per type.
        /// </summary>
        private static Expression<Func<Fires, string, int?>> PeopleDayExpression =
            (f, method) => f.PeopleCounts().With(
                x => x != null && x.Any() ? x.Where(pc => pc.PeopleType.kod == (decimal)PeopleCountTypes.PhysicalGroundForceForestService)
                    .Sum(pc => pc.Working) * f.WorksHours().O3_07
                    + x.Where(pc => pc.PeopleType.kod == (decimal)PeopleCountTypes.MchsStaff)
                    .Sum(pc => pc.Working) * f.WorksHours().O3_08
                    + x.Where(pe => pe.PeopleType.kod == (decimal)PeopleCountTypes.PilotsAirBasesStaff)
                    .Sum(pw => pw.Working) * f.WorksHours().O3_01
                    + x.Where(pw => pw.PeopleType.kod == (decimal)PeopleCountTypes.ForestPiloStaff)
                    .Sum(pw => pw.Working) * f.WorksHours().O3_03 : null);

        /// <summary>
        /// Sums Working over TechnicCounts rows whose kod is in AutoTrackTechnicTypeIds and
        /// multiplies by WorksHours().O3_15, using 0 when WorksHours() returns null.
        /// </summary>
        private static Expression<Func<Fires, string, int?>> TechnicDayExpression =
            (f, method) => f.TechnicCounts().With(
                x => x != null && x.Any() ? x.Where(tw => AutoTrackTechnicTypeIds.Contains(tw.TechnicType.kod))
                .Sum(pc => pc.Working) * (f.WorksHours() == null ? 0 : f.WorksHours().O3_15) : null);

        /// <summary>
        /// Same as TechnicDayExpression with AutoTrackWithoutTractorTechnicTypeIds.
        /// </summary>
        private static Expression<Func<Fires, string, int?>> TechnicWithoutTractorDayExpression =
            (f, method) => f.TechnicCounts().With(
                x => x != null && x.Any() ? x.Where(tw => AutoTrackWithoutTractorTechnicTypeIds.Contains(tw.TechnicType.kod))
                .Sum(pc => pc.Working) * (f.WorksHours() == null ? 0 : f.WorksHours().O3_15) : null);

        /// <summary>
        /// Same as TechnicDayExpression with TracktorTechnicTypeIds.
        /// </summary>
        private static Expression<Func<Fires, string, int?>> TractorDayExpression =
            (f, method) => f.TechnicCounts().With(
                x => x != null && x.Any() ? x.Where(tw => TracktorTechnicTypeIds.Contains(tw.TechnicType.kod))
                .Sum(pc => pc.Working) * (f.WorksHours() == null ? 0 : f.WorksHours().O3_15) : null);

        /// <summary>
        /// Finds the record that opened the current state-5 stretch as of date: the earliest
        /// state-5 record after the last record with a state other than 5 and 7. Example: states 3,
        /// 5, 3, 5, 5 on successive days give the fourth record. Records with null Pstate are
        /// ignored.
        /// </summary>
        public static Dinamika LocalizationOnDateFireDynamic(this Fires f, DateTime date)
        {
            // Last record at or before date whose Pstate kod is neither 5 nor 7; null when there
            // is none.
            var lastNotLocalizationDynamic = f.Dinamika
                .Where(w => w.Pstate != null && w.Pstate.kod != 5 && w.Pstate.kod != 7 && w.tDateTime <= date)
                .OrderBy(o => o.tDateTime)
                .LastOrDefault();

            // With no such record, the null test admits every state-5 record at or before date, so
            // the earliest one is returned.
            return f.Dinamika
                .Where(w => w.Pstate != null && w.Pstate.kod == 5 && w.tDateTime <= date
                            && (lastNotLocalizationDynamic == null || lastNotLocalizationDynamic.tDateTime < w.tDateTime))
                .OrderBy(o => o.tDateTime)
                .FirstOrDefault();
        }

        /// <summary>
        /// Groups fires by their Lesnich value.
        /// </summary>
        [Description("Группировать по лесничествам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "GroupFiresByLeshozExpression")]
        public static IQueryable<IGrouping<Leshoz, Fires>> GroupFiresByLeshoz(this IEnumerable<Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<IGrouping<Leshoz, Fires>>)exec(fires, title);
        }

        private static readonly Expression<Func<IEnumerable<Fires>, string, IQueryable<IGrouping<Leshoz, Fires>>>>
            GroupFiresByLeshozExpression =
            (fires, method) => fires.AsQueryable().AsExpandable().GroupBy(fire => fire.Lesnich);

        /// <summary>
        /// Counts fire IDs in one forestry group.
        /// </summary>
        [Description("Количество пожаров по лесничествам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "FiresCountExpression")]
        public static int FiresCount(this IGrouping<Leshoz, Fires> fireByLvo)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(fireByLvo, title);
        }

        /// <summary>
        /// Returns the group key's cod_leshoz.
        /// </summary>
        [Description("Лесничество"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "FiresByLeshozKeyExpression")]
        public static string FiresByLeshozKey(this IGrouping<Leshoz, Fires> fireByLvo)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (string)exec(fireByLvo, title);
        }

        private static readonly Expression<Func<IGrouping<Leshoz, Fires>, string, int>> FiresCountExpression =
            (fireByLvo, method) => fireByLvo.AsQueryable().Select(fire => fire.ID).Count();

        private static readonly Expression<Func<IGrouping<Leshoz, Fires>, string, string>> FiresByLeshozKeyExpression =
            (fireByLvo, method) => fireByLvo.Key.cod_leshoz;

        /// <summary>
        /// Counts fires whose record stamped exactly at dateTimeIsCorrect(DateTime.Now) has a state
        /// other than 5 and 7; DateTime.Now is read on each run.
        /// </summary>
        [Description("Количество действующих пожаров"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "FiresActiveCountByLvoExpression")]
        public static int FiresActiveCountByLvo(this IGrouping<Leshoz, Fires> fireByLvo)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(fireByLvo, title);
        }

        /// <summary>
        /// Overload that also requires the first record to fall on fireDate's calendar day; cached
        /// separately from the one-argument overload.
        /// </summary>
        [Description("Количество действующих пожаров, обнаруженных в определенный день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "FiresActiveCountFindInDayByLvoExpression")]
        public static int FiresActiveCountByLvo(this IGrouping<Leshoz, Fires> fireByLvo, DateTime fireDate)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(fireByLvo, fireDate, title);
        }

        /// <summary>
        /// Counts fires whose record at that moment is in state 5.
        /// </summary>
        [Description("Количество локализованных пожаров"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "FiresLokCountByLvoExpression")]
        public static int FiresLokCountByLvo(this IGrouping<Leshoz, Fires> fireByLvo)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(fireByLvo, title);
        }

        /// <summary>
        /// State 5 at that moment plus first record on fireDate's day.
        /// </summary>
        [Description("Количество локализованных пожаров, обнаруженных в определенный день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "FiresLokCountFindInDayByLvoExpression")]
        public static int FiresLokCountByLvo(this IGrouping<Leshoz, Fires> fireByLvo, DateTime fireDate)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(fireByLvo, fireDate, title);
        }

        /// <summary>
        /// Counts fires whose record at that moment is in state 7.
        /// </summary>
        [Description("Количество ликвидированных пожаров"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "FiresLikCountByLvoExpression")]
        public static int FiresLikCountByLvo(this IGrouping<Leshoz, Fires> fireByLvo)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(fireByLvo, title);
        }

        /// <summary>
        /// State 7 at that moment plus first record on fireDate's day.
        /// </summary>
        [Description("Количество ликвидированных пожаров, обнаруженных в определенный день"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "FiresLikCountFindInDayByLvoExpression")]
        public static int FiresLikCountByLvo(this IGrouping<Leshoz, Fires> fireByLvo, DateTime fireDate)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(fireByLvo, fireDate, title);
        }

        /// <summary>
        /// Projects each fire to its exact-moment record, then counts those whose pState is neither
        /// 5 nor 7.
        /// </summary>
        private static readonly
            Expression
                <Func<IGrouping<Leshoz, Fires>, string, int>> FiresActiveCountByLvoExpression =
            (fireByLvo, method) =>
            fireByLvo.AsQueryable().Select(fire => fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now)))
                     .Count(din => din.pState != 5 && din.pState != 7);

        /// <summary>
        /// A fire counts when its first record falls on the calendar day of fireDate.
        /// </summary>
        private static readonly
            Expression
                <Func<IGrouping<Leshoz, Fires>, DateTime, string, int>> FiresActiveCountFindInDayByLvoExpression =
            (fireByLvo, fireDate, method) =>
            fireByLvo.AsQueryable()
                     .Select(fire => new { Fire = fire, Din = fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now)) })
                     .Select(t => new { t.Fire, t.Din, d = t.Fire.FirstDinamic() })
                     .Count(t => t.d.tDateTime.Date == fireDate.Date && t.Din.pState != 5 && t.Din.pState != 7);

        /// <summary>
        /// Same projection, counting records in state 5.
        /// </summary>
        private static readonly
            Expression<Func<IGrouping<Leshoz, Fires>, string, int>> FiresLokCountByLvoExpression =
            (fireByLvo, method) => fireByLvo.AsQueryable().Select(fire => fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now))).Count(din => din.pState == 5);

        /// <summary>
        /// Pairs each fire with its exact-moment record and first record, then counts those first
        /// recorded on fireDate's day and in state 5.
        /// </summary>
        private static readonly
            Expression
                <Func<IGrouping<Leshoz, Fires>, DateTime, string, int>> FiresLokCountFindInDayByLvoExpression =
            (fireByLvo, fireDate, method) =>
            fireByLvo.AsQueryable()
                     .Select(fire => new { Fire = fire, Din = fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now)) })
                     .Select(t => new { t.Fire, t.Din, d = t.Fire.FirstDinamic() })
                     .Count(t => t.d.tDateTime.Date == fireDate.Date && t.Din.pState == 5);

        /// <summary>
        /// Same projection, counting records in state 7.
        /// </summary>
        private static readonly
            Expression<Func<IGrouping<Leshoz, Fires>, string, int>> FiresLikCountByLvoExpression =
            (fireByLvo, method) => fireByLvo.AsQueryable().Select(fire => fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now))).Count(din => din.pState == 7);

        /// <summary>
        /// Pairs fire, exact-moment record and first record, counting state 7 with a first record
        /// on fireDate's day.
        /// </summary>
        private static readonly
            Expression
                <Func<IGrouping<Leshoz, Fires>, DateTime, string, int>> FiresLikCountFindInDayByLvoExpression =
            (fireByLvo, fireDate, method) =>
            fireByLvo.AsQueryable()
                     .Select(fire => new { Fire = fire, Din = fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now)) })
                     .Select(t => new { t.Fire, t.Din, d = t.Fire.FirstDinamic() })
                     .Count(t => t.d.tDateTime.Date == fireDate.Date && t.Din.pState == 7);

        /// <summary>
        /// Groups fires by Privyazka, whose type serves as the Prinad key.
        /// </summary>
        [Description("Группировать по принадлежности"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "GroupFiresByPrinadExpression")]
        public static IQueryable<IGrouping<Prinad, Fires>> GroupFiresByPrinad(this IEnumerable<Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<IGrouping<Prinad, Fires>>)exec(fires, title);
        }

        private static readonly Expression<Func<IEnumerable<Fires>, string, IQueryable<IGrouping<Prinad, Fires>>>> GroupFiresByPrinadExpression =
            (fires, method) => fires.AsQueryable().GroupBy(fire => fire.Privyazka);

        /// <summary>
        /// Same construction as SelectWithExpression for groups keyed by (Leshoz, RNK); every
        /// selector must share the first selector's parameter instance.
        /// </summary>
        private static Expression<Func<IQueryable<IGrouping<Tuple<Leshoz, RNK>, Fires>>, LambdaExpression[], string, IQueryable>> SelectWithFiresByLvoAndRnkExpression =
                (firesByLvoAndRnk, exps, method) =>
                    exps == null || !exps.Any()
                        ? (IQueryable)firesByLvoAndRnk
                        : firesByLvoAndRnk.Select(
                        Expression.Lambda<Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, object>>(
                            Expression.NewArrayInit(
                                typeof(object),
                                exps.Select(exp =>
                                            Expression.Convert(Expression.Invoke(exp, exp.Parameters), typeof(object))
                                )
                            ),
                            exps.Select(e => e.Parameters.FirstOrDefault()).FirstOrDefault()
                        )
                    );



        /// <summary>
        /// Tuple-keyed overload of SelectWith; exec keys it by its own MethodBase.
        /// </summary>
        [Description("Выбрать показатели")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "SelectWithFiresByLvoAndRnkExpression")]
        public static IQueryable<object> SelectWith(this IQueryable<IGrouping<Tuple<Leshoz, RNK>, Fires>> firesByLvoAndRnk,
            params LambdaExpression[] exps)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<object>)exec(firesByLvoAndRnk, exps, title);
        }

        /// <summary>
        /// Groups by a Tuple of Lesnich and the first ALO region, or null when there is none. Tuple
        /// equality compares both items, so fires share a group only when both items are equal.
        /// </summary>
        [Description("Группировать по районам и лесничествам"),
                                        ReplacingExpressionAttribute(typeof(QueryExpressions), "GroupFiresByRnkAndLeshozExpression")]
        public static IQueryable<IGrouping<Tuple<Leshoz, RNK>, Fires>> GroupFiresByRnkAndLeshoz(this IEnumerable<Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (IQueryable<IGrouping<Tuple<Leshoz, RNK>, Fires>>)exec(fires, title);
        }

        private static readonly Expression<Func<IEnumerable<Fires>, string, IQueryable<IGrouping<Tuple<Leshoz, RNK>, Fires>>>> GroupFiresByRnkAndLeshozExpression =
                (fires, method) => fires.AsQueryable().GroupBy(fire => new Tuple<Leshoz, RNK>(fire.Lesnich, fire.ALO.ALORegion.FirstOrDefault()));

        /// <summary>
        /// Region name is read from the key's second item.
        /// </summary>
        private static readonly Expression<Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, string, string>> RegionNameExpression =
            (fires, method) => fires.Key.Item2.RNK_name;

        /// <summary>
        /// Forestry name is read from the key's first item.
        /// </summary>
        private static readonly Expression<Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, string, string>> LeshozNameExpression =
            (fires, method) => fires.Key.Item1.name_lesh;

        /// <summary>
        /// Region name of a (Leshoz, RNK) group, through exec.
        /// </summary>
        [Description("Район")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "RegionNameExpression")]
        public static string RegionName(this IGrouping<Tuple<Leshoz, RNK>, Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (string)exec(fires, title);
        }

        /// <summary>
        /// Forestry name of a (Leshoz, RNK) group, through exec.
        /// </summary>
        [Description("Лесничество")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "LeshozNameExpression")]
        public static string LeshozName(this IGrouping<Tuple<Leshoz, RNK>, Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (string)exec(fires, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета количества пожаров по лесничествам
        /// </summary>
        private static readonly Expression<Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, ObjectQuery<Fires>, string, int>> TotalFiresExpressionByLvoAndRnk =
            (fireByLvo, fires, method) => fireByLvo.AsQueryable().Select(fire => fire.ID).Count();

        /// <summary>
        /// Counts fire IDs in the group; allFires is passed through exec so the argument list
        /// matches the field's parameters.
        /// </summary>
        [Description("Всего пожаров с начала года")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalFiresExpressionByLvoAndRnk")]
        public static int TotalFires(this IGrouping<Tuple<Leshoz, RNK>, Fires> fires, ObjectQuery<Fires> allFires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(fires, allFires, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета лесной площади пожаров по лесничествам за ВЕСЬ ГОД
        /// </summary>
        private static readonly Expression<Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, ObjectQuery<Fires>, string, decimal?>> TotalSquareByLvoAndRnkExpression =
            (fireByLvo, fires, method) => fireByLvo.AsQueryable().Sum(fire => fire.LastDinamic().SquareLes);

        /// <summary>
        /// Sums SquareLes of each grouped fire's newest record overall.
        /// </summary>
        [Description("Лесная площадь с начала года")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalSquareByLvoAndRnkExpression")]
        public static decimal? TotalSquare(this IGrouping<Tuple<Leshoz, RNK>, Fires> fires, ObjectQuery<Fires> context)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, context, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета количества ликвидированных пожаров по лесничествам за ВЕСЬ ГОД
        /// </summary>
        private static readonly Expression<Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, ObjectQuery<Fires>, string, int>> TotalFiresLiqidByLvoAndRnkExpression =
            (fireByLvo, fires, method) => fireByLvo.AsQueryable().Where(fire => fire.LastDinamicToDateTime(new DateTime(fire.FirstDinamic().tDateTime.Year, 12, 31, 23, 59, 59)).pState == 7)
                                                              .Select(fire => fire.ID).Count();

        /// <summary>
        /// A fire counts when its newest record at or before 23:59:59 on the last day of its first
        /// record's year is in state 7. Example: a fire first recorded in year Y is judged at the
        /// last second of Y.
        /// </summary>
        [Description("Всего ликвидировано пожаров с начала года")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalFiresLiqidByLvoAndRnkExpression")]
        public static int TotalFiresLiqid(this IGrouping<Tuple<Leshoz, RNK>, Fires> fires, ObjectQuery<Fires> context)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(fires, context, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета площади ликвидированных пожаров по лесничествам за ВЕСЬ ГОД
        /// </summary>
        private static readonly Expression<Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, ObjectQuery<Fires>, string, decimal?>> TotalSquareLiqidByLvoAndRnkExpression =
            (fireByLvo, fires, method) => fireByLvo.AsQueryable().Where(fire => fire.LastDinamicToDateTime(new DateTime(fire.FirstDinamic().tDateTime.Year, 12, 31, 23, 59, 59)).pState == 7)
                                                              .Sum(fire => fire.LastDinamic().SquareLes);

        /// <summary>
        /// Same filter as TotalFiresLiqid, but the area comes from the newest record overall, which
        /// can be later than the year-end record used to filter.
        /// </summary>
        [Description("Лесная площадь ликвидированных пожаров с начала года")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalSquareLiqidByLvoAndRnkExpression")]
        public static decimal? TotalSquareLiqid(this IGrouping<Tuple<Leshoz, RNK>, Fires> fires, ObjectQuery<Fires> context)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, context, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета количества пожаров по лесничествам
        /// </summary>
        private static readonly
            Expression
                <Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, string, int>> TotalFiresActiveByLvoAndRnkExpression =
            (fireByLvo, method) => fireByLvo.AsQueryable().Where(
                fire => fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now))
                             .pState != 5 && fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now)).pState != 7)
                                                               .Select(fire => fire.ID).Count();

        /// <summary>
        /// Counts grouped fires whose exact-moment record at dateTimeIsCorrect(DateTime.Now) is in
        /// neither state 5 nor 7.
        /// </summary>
        [Description("Количество действующих пожаров")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalFiresActiveByLvoAndRnkExpression")]
        public static int TotalFiresActive(this IGrouping<Tuple<Leshoz, RNK>, Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(fires, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета площади пожаров по лесничествам
        /// </summary>
        private static readonly Expression<Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, string, decimal?>> TotalSquareActiveByLvoAndRnkExpression =
            (fireByLvo, method) => fireByLvo.AsQueryable().Where(fire => fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now))
                                                              .pState != 5 && fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now)).pState != 7)
                                                              .Sum(fire => fire.LastDinamic().SquareLes);

        /// <summary>
        /// Same filter, summing SquareLes of each fire's newest record overall.
        /// </summary>
        [Description("Лесная площадь действующих пожаров")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalSquareActiveByLvoAndRnkExpression")]
        public static decimal? TotalSquareActive(this IGrouping<Tuple<Leshoz, RNK>, Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, title);
        }


        /// <summary>
        /// Рассчитать выражение для расчета количества пожаров по лесничествам
        /// </summary>
        private static readonly Expression<Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, string, int>> TotalFiresLokByLvoAndRnkExpression =
            (fireByLvo, method) => fireByLvo.AsQueryable().Where(fire => fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now)).pState == 5)
                                                              .Select(fire => fire.ID).Count();

        /// <summary>
        /// Counts grouped fires whose exact-moment record is in state 5.
        /// </summary>
        [Description("Количество локализованных пожаров")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalFiresLokByLvoAndRnkExpression")]
        public static int TotalFiresLok(this IGrouping<Tuple<Leshoz, RNK>, Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int)exec(fires, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета площади пожаров по лесничествам
        /// </summary>
        private static readonly Expression<Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, string, decimal?>> TotalSquareLokByLvoAndRnkExpression =
            (fireByLvo, method) => fireByLvo.AsQueryable().Where(fire => fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now)).pState == 5)
                                                              .Sum(fire => fire.LastDinamic().SquareLes);

        /// <summary>
        /// State-5 filter, summing SquareLes of the newest record overall.
        /// </summary>
        [Description("Лесная площадь локализованных пожаров")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalSquareLokByLvoAndRnkExpression")]
        public static decimal? TotalSquareLok(this IGrouping<Tuple<Leshoz, RNK>, Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (decimal?)exec(fires, title);
        }

        /// <summary>
        /// Рассчитать выражение для расчета работающей автотракторной техники на пожарах, где Data.LocalizeDatePU IS NULL  And Data.CloseDateTime IS NULL
        /// </summary>
        private static readonly Expression<Func<IGrouping<Tuple<Leshoz, RNK>, Fires>, string, int?>> TotalAutoTrackTechnicWorkActiveByLvoAndRnkExpression =
            (fireByLvo, method) => fireByLvo.AsQueryable().Where(fire => fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now)).pState != 5 &&
                                                                                      (fire.LastDinamicToDateTimeExact(dateTimeIsCorrect(DateTime.Now)).pState != 7))
                                                          .TotalAutoTrackTechnicWork();

        /// <summary>
        /// Filters the group to fires in neither state 5 nor 7 at that moment, then hands them to
        /// TotalAutoTrackTechnicWork, which reads each fire's newest record overall.
        /// </summary>
        [Description("Общее число работающей автотракторной техники")]
        [ReplacingExpressionAttribute(typeof(QueryExpressions), "TotalAutoTrackTechnicWorkActiveByLvoAndRnkExpression")]
        public static int? TotalAutoTrackTechnicWorkActive(this IGrouping<Tuple<Leshoz, RNK>, Fires> fires)
        {
            var title = MethodBase.GetCurrentMethod().Name;
            return (int?)exec(fires, title);
        }
    }
}
