/*
 * Holds plain count records for people, vehicles and aviation, and extension methods that narrow
 * ALO, Leshoz and Ter lists to the calendar years of a date span. Each public filter sets its
 * entity's Year as the year key and its name field as the key for removing duplicates. It then
 * hands off to one of two private workers. One worker first loads the rows through the client
 * context's query, and the other works on a list the caller already holds.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using Torsalin.Common.Extensions;
using Torsalin.Common.Querying;

namespace Data.Galretia.Model.Old
{
    
    public class PeopleCounts
    {
        public string Name { get; set; }
        public short? Working { get; set; }
    }

    public class PeopleFullCounts
    {
        public string Name { get; set; }
        public string ShortName { get; set; }
        public short? Working { get; set; }
    }

    public class TechnicCounts
    {
        public string Name { get; set; }
        public short? Amount { get; set; }

    }

       public class TechnicFullCounts
    {
        public string Name { get; set; }
        public string ShortName { get; set; }
        public short? Amount { get; set; }
    }

    public class AviaCounts
    {
        public string Name { get; set; }
        public int? Working { get; set; }
    }

    public class TechnicByGroup
    {
        public int? Buld { get; set; }
        public int? Tracktor { get; set; }
        public int? Auto { get; set; }
        public int? FireTrack { get; set; }
        public int? Vezdehod { get; set; }
        public int? Other { get; set; }
    }

    public static class DictionaryHelper
    {
        /// <summary>
        /// Loads rows with the given query through the client context, then keeps those whose year
        /// is in the span and drops repeats by the hasher. Only the calendar year of each date is
        /// used, so months and days in the span do not narrow the result.
        /// </summary>
        static IList<T> GetListForFilter<T>(this IClientContext cc, Expression<Func<ObjectQuery<T>, IQueryable<T>>> query, DateTime dateFrom, DateTime dateTo,
                                                        Func<T, short> yearExpression, Func<T, int> hasher) where T : class
        {
            // Builds the inclusive list of years: 2019 to 2021 gives a count of 2021 - 2019 + 1 =
            // 3, so 2019, 2020 and 2021. When dateTo is in an earlier year than dateFrom, the
            // count is negative and Enumerable.Range throws ArgumentOutOfRangeException.
            var years = Enumerable.Range(dateFrom.Year, dateTo.Year - dateFrom.Year + 1).Select(x => ((short)x)).ToList();

            return cc.GetList(query).Where(x => years.Contains(yearExpression(x))).Distinct(hasher).ToList();
        }

        /// <summary>
        /// Applies the same year filter and duplicate removal to a list already in memory, with no
        /// query.
        /// </summary>
        static IList<T> GetListForFilter<T>(this IEnumerable<T> list, DateTime dateFrom, DateTime dateTo, Func<T, short> yearExpression, Func<T, int> hasher) 
        {
            var years = Enumerable.Range(dateFrom.Year, dateTo.Year - dateFrom.Year + 1).Select(x => (short)x).ToList();

            return list.Where(x => years.Contains(yearExpression(x))).Distinct(hasher).ToList();
        }

        /// <summary>
        /// Treats ALO rows as repeats by the hash code of alo_name. A null alo_name makes
        /// GetHashCode throw.
        /// </summary>
        public static IList<ALO> GetListAloForFilter(this IClientContext cc, Expression<Func<ObjectQuery<ALO>, IQueryable<ALO>>> query, DateTime dateFrom, DateTime dateTo)
        {
            return cc.GetListForFilter(query, dateFrom, dateTo, x => x.Year, x => x.alo_name.GetHashCode());
        }

        public static IList<ALO> GetListAloForFilter(this IEnumerable<ALO> list, DateTime dateFrom, DateTime dateTo)
        {
            return list.GetListForFilter(dateFrom, dateTo, x => x.Year, x => x.alo_name.GetHashCode());
        }

        public static IList<Leshoz> GetListLeshozForFilter(this IClientContext cc, Expression<Func<ObjectQuery<Leshoz>, IQueryable<Leshoz>>> query, DateTime dateFrom, DateTime dateTo)
        {
            return cc.GetListForFilter(query, dateFrom, dateTo, x => x.Year, x => x.name_lesh.GetHashCode());
        }

        public static IList<Leshoz> GetListLeshozForFilter(this IEnumerable<Leshoz> list, DateTime dateFrom, DateTime dateTo)
        {
            return list.GetListForFilter(dateFrom, dateTo, x => x.Year, x => x.name_lesh.GetHashCode());
        }

        public static IList<Ter> GetListTerForFilter(this IClientContext cc, Expression<Func<ObjectQuery<Ter>, IQueryable<Ter>>> query, DateTime dateFrom, DateTime dateTo)
        {
            return cc.GetListForFilter(query, dateFrom, dateTo, x => x.Year, x => x.ter1.GetHashCode());
        }

        public static IList<Ter> GetListTerForFilter(this IEnumerable<Ter> list, DateTime dateFrom, DateTime dateTo)
        {
            return list.GetListForFilter(dateFrom, dateTo, x => x.Year, x => x.ter1.GetHashCode());
        }
    }
}
