/*
 * Carries a report year and region identifier, and resolves a code to its Marka value through the
 * dcYasen context's Ato set.
 */
#region
using System;
using System.Collections.Generic;
using System.Linq;
using Data.FormLo.Model.Models;
using Data.Galretia.Model.Old;
using Torsalin.Common.Logging;
using AircraftUse = Data.FormLo.Model.Models.AircraftUse;
#endregion

namespace Priravo.Regional.Server.Report
{
    public class Form3LoTask
    {
        #region Properties

        public int YearReport { get; set; }
        public Guid RegionId { get; set; }

        #endregion

        #region Fields

        private Logger log;

        #endregion Fields

        #region Constructor
        public Form3LoTask(int year, Guid regionId, Logger logger)
        {
        }
        #endregion

        #region Methods

        public Ter GetRegion()
        {
            return null;
        }

        public Tuple<AircraftFireControl, GroundFireControl, FinanceFireControl, List<AircraftUse>, int> GetReportInfo(Guid? userId)
        {
            return null;
        }

        /// <summary>
        /// Takes the first Ato whose Code equals id and returns its Marka as a decimal. When no row
        /// matches, or when Marka is null, the null-conditional chain gives null and the result
        /// falls back to 0.
        /// </summary>
        private decimal GetMarkaCodeById(YasenOldEntities dcYasen, string id)
        {
            return (decimal?) dcYasen.Ato.FirstOrDefault(x => x.Code == id)?.Marka ?? 0;
        }

        #endregion
    }
}
