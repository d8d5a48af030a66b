/*
 * Loads the data for a regional fire report from YasenEntities. GetRegion looks up the territory
 * and checks that it is a region. GetReportInfo fetches the FirePrevention and FireLiability
 * records whose revision starts in the report period. Both methods use the DateReport and RegionId
 * set by the constructor, and each opens and disposes its own context. SetZeroOnNullValue replaces
 * null decimal values with zero, so callers get numbers instead of nulls.
 */
using Torsalin.Common.Logging;
using Data.Galretia.Model.Old;
using System;
using System.Linq;

namespace Priravo.Regional.Server.Report
{
    public class Form2LoTask
    {
        public DateTime DateReport { get; set; }

        public Guid RegionId { get; set; }

        private Torsalin.Common.Logging.Logger log;

        public Form2LoTask(DateTime date, Guid regionId, Logger logger)
        {
            DateReport = date;
            RegionId = regionId;
            log = logger;
        }

        public Ter GetRegion()
        {
            Ter region;

            using (YasenEntities context = new YasenEntities())
            {
                region = context.Ter.Where(x => x.Id == RegionId).FirstOrDefault();
            }

            // A missing territory and one whose Kind is not 3 are rejected with the same
            // exception.
            if (region == null || region.Kind != 3)
            {
                throw new ArgumentException("Param regionId is null or given unit is not a region");
            }

            // This runs after the context is disposed, so it only fills in the region object that
            // is returned.
            SetZeroOnNullValue(region);

            return region;
        }


        public Tuple<FirePrevention, FireLiability> GetReportInfo()
        {
            FirePrevention firePrevention;
            // FireLiability stays null when no record matches, while FirePrevention falls back to
            // a blank object.
            FireLiability fireLiability = null;

            using (YasenEntities context = new YasenEntities())
            {
                DateTime dateStart;
                DateTime dateEnd;

                dateStart = DateReport;
                // The period runs from DateReport to one tick before the same time of day on the
                // first of the next month. For example, 15 March 10:00 becomes 1 March 10:00, then
                // 1 April 10:00, then one tick earlier.
                dateEnd = DateReport
                    .AddDays(-DateReport.Day + 1).AddMonths(1)
                    .AddTicks(-1);

                firePrevention = new FirePrevention();

                try
                {
                    // Основная масса данных

                    var firePreventionRaw = context.FirePrevention
                        .Where(
                            x => x.Revision.Start >= dateStart &&
                            x.Revision.Start <= dateEnd &&
                            x.TerId == RegionId
                        ).ToList();

                    if (firePreventionRaw != null && firePreventionRaw.Count > 0)
                    {
                        // The query has no ordering, so which of several matching records is taken
                        // depends on the database.
                        firePrevention = firePreventionRaw.FirstOrDefault();
                    }

                    // This zeroes the blank fallback object as well as a loaded record.
                    SetZeroOnNullValue(firePrevention);
                }
                catch(Exception ex)
                {
                    log.Error(@"Not found FirePrevention report from " + dateStart.ToString() +
                        " to " + dateEnd.ToString() + " for region Id =" + RegionId,
                        ex
                    );

                    throw ex;
                }

                try
                {
                    // Реагирование на ЧС
                    var liabilityRecieve = context.FireLiability
                        .Where(
                            x => x.Revision.Start >= dateStart &&
                            x.Revision.Start <= dateEnd &&
                            x.TerId == RegionId
                        ).ToList();

                    if (liabilityRecieve != null && liabilityRecieve.Count > 0)
                    {
                        fireLiability = liabilityRecieve.FirstOrDefault();
                    }
                }
                catch (Exception ex)
                {
                    log.Error(@"Not found FirePrevention report from " + dateStart.ToString() +
                        " to " + dateEnd.ToString() + " for region Id =" + RegionId,
                        ex
                    );

                    throw ex;
                }
            }

            return new Tuple<FirePrevention, FireLiability>(firePrevention, fireLiability);
        }

        private void SetZeroOnNullValue(object obj)
        {
            foreach (var p in obj.GetType().GetProperties())
            {
                // IsAssignableFrom matches decimal? and object-typed properties too. A plain
                // decimal is never null, so it is never touched.
                if (p.GetValue(obj, null) == null && p.PropertyType.IsAssignableFrom(typeof(decimal)))
                {
                    // Writes a boxed decimal zero into every null property that accepts a
                    // decimal. Other null properties stay null.
                    p.SetValue(obj, 0m, null);
                }
            }
        }
    }
}
