using System.Collections.Generic;
using System.Linq;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// The two fire selections the program calls while QueryExpressions.cs (another version of this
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
        /// The latest Dinamika record of the fire, or null when it has none.
        /// </summary>
        public static Dinamika LastDinamic(this Fires f)
        {
            return f.Dinamika.OrderByDescending(x => x.tDateTime).FirstOrDefault();
        }
    }
}
