using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// The fire selections the program calls while QueryExpressions.cs (another version of this
    /// class, written against columns this model lacks) stays out of the build. They run over the
    /// fires' loaded Dinamika records.
    /// </summary>
    public static partial class QueryExpressions
    {
        /// <summary>
        /// Fires whose first Dinamika record is of the given year.
        /// </summary>
        public static IQueryable<Fires> SelectFiresForYear(this IEnumerable<Fires> q, int year)
        {
            return q.AsQueryable().Where(fire => fire.Dinamika.OrderBy(x => x.tDateTime).FirstOrDefault().tDateTime.Year == year);
        }

        /// <summary>
        /// Fires whose first Dinamika record is of the current year (DateTime.Today is read when the query runs).
        /// </summary>
        public static IQueryable<Fires> SelectFiresForCurrentYear(this IEnumerable<Fires> q)
        {
            return q.AsQueryable().Where(fire => fire.Dinamika.OrderBy(x => x.tDateTime).FirstOrDefault().tDateTime.Year == DateTime.Today.Year);
        }

        /// <summary>
        /// Fires first recorded within the period; both ends are inclusive by calendar day.
        /// </summary>
        public static IQueryable<Fires> SelectFiresForPeriod(this IEnumerable<Fires> q, DateTime from, DateTime to)
        {
            return q.AsQueryable().Where(fire => fire.Dinamika.OrderBy(x => x.tDateTime).FirstOrDefault().tDateTime >= from.Date
                                              && fire.Dinamika.OrderBy(x => x.tDateTime).FirstOrDefault().tDateTime < to.Date.AddDays(1));
        }

        /// <summary>
        /// Includes every navigation of a fire this model has, and the states of its dynamics.
        /// </summary>
        public static ObjectQuery<Fires> IncludeAll(this ObjectQuery<Fires> q)
        {
            return q
                .Include("TklStage")
                .Include("FiresLog")
                .Include("NaletWork")
                .Include("Les")
                .Include("Pokrov")
                .Include("Prich")
                .Include("Prinad")
                .Include("Spob")
                .Include("Zem")
                .Include("Zona")
                .Include("ALO")
                .Include("RNK")
                .Include("Okatok")
                .Include("Leshoz")
                .Include("Lesvo")
                .Include("Leaseholder")
                .Include("Poroda")
                .Include("FireForecast")
                .Include("Dinamika.Pstate")
                .Include("CulpritFire");
        }

        /// <summary>
        /// Fires active at the given moment, liquidated ones included: the record made exactly at date
        /// is not in state 5 (localised); state 7 (liquidated) stays in.
        /// </summary>
        public static IQueryable<Fires> SelectFiresActiveForDateIncludeLiquid(this IEnumerable<Fires> q, DateTime date)
        {
            return q.AsQueryable().Where(fire => fire.Dinamika.OrderByDescending(x => x.tDateTime).FirstOrDefault(x => x.tDateTime == date).kod != 5);
        }

        /// <summary>
        /// The first (earliest) Dinamika record of the fire, or null when it has none.
        /// </summary>
        public static Dinamika FirstDinamic(this Fires f)
        {
            return f.Dinamika.OrderBy(x => x.tDateTime).FirstOrDefault();
        }

        /// <summary>
        /// The total area of the record: forest plus non-forest area, a missing part counting as zero
        /// (as the fire lists of the program add them).
        /// </summary>
        public static decimal SquareTotal(this Dinamika f)
        {
            return (f.nPles ?? 0) + (f.nPneles ?? 0);
        }

        /// <summary>
        /// The latest Dinamika record of the fire, or null when it has none.
        /// </summary>
        public static Dinamika LastDinamic(this Fires f)
        {
            return f.Dinamika.OrderByDescending(x => x.tDateTime).FirstOrDefault();
        }

        /// <summary>
        /// The in-memory twin of LastDinamicToDateExpression (QueryExpressions.cs). It returns null when every record is
        /// later than toDate.
        /// </summary>
        public static Dinamika LastDinamicToDate(this Fires f, DateTime toDate)
        {
            return f.Dinamika.OrderByDescending(x => x.tDateTime).FirstOrDefault(x => x.tDateTime <= toDate);
        }

        /// <summary>
        /// The forest area of the record; a missing one counts as zero.
        /// </summary>
        public static decimal SquareLes(this Dinamika f)
        {
            return f.nPles ?? 0;
        }

        /// <summary>
        /// The smaller include set for grid display: the dictionaries a fire's row shows and the
        /// states of its dynamics.
        /// </summary>
        public static ObjectQuery<Fires> IncludeAllForGrid(this ObjectQuery<Fires> q)
        {
            return q
                .Include("Les")
                .Include("ALO")
                .Include("RNK")
                .Include("Okatok")
                .Include("Leshoz")
                .Include("Lesvo")
                .Include("Dinamika.Pstate");
        }
    }
}
