/*
 * Holds one row of per-day report figures as plain settable properties with no logic; counts are
 * ints and areas are decimals, and other code sets and reads them.
 */
namespace Priravo.Regional.Server.Report {
    using System.Security.Permissions;
    using System.Runtime.CompilerServices;


    internal class DataTyumenReportInDay {
        public string LeshozName { get; set; }
        
        public int FiresCount { get; set; }
        
        /// <summary>
        /// Areas come as forest and non-forest pairs stored as decimals, so fractional values stay
        /// exact; nothing here sums or cross-checks them.
        /// </summary>
        public decimal ForestArea { get; set; }
        
        public decimal NotForestArea { get; set; }
        
        public int BeginningOfDay { get; set; }
        
        public int NewFires { get; set; }
        
        /// <summary>
        /// The in-day and end-of-day groups each pair a count with its two areas; no property
        /// computes or checks one group from another.
        /// </summary>
        public int LiquidInDayCount { get; set; }
        
        public decimal LiquidInDayForestArea { get; set; }
        
        public decimal LiquidInDayNotForestArea { get; set; }
        
        public int EndOfDayCount { get; set; }
        
        public decimal EndOfDayForestArea { get; set; }
        
        public decimal EndOfDayNotForestArea { get; set; }
        
        public int EndOfDayLocalCount { get; set; }
        
        public decimal EndOfDayLocalForestArea { get; set; }
        
        public decimal EndOfDayLocalNotForestArea { get; set; }
        
        /// <summary>
        /// People and the technic counts below are plain ints with no range check, so negative
        /// values are accepted.
        /// </summary>
        public int People { get; set; }
        public int BuldozerTechnic { get; set; }
        
        public int TracktorTechnic { get; set; }
        
        public int AutoTechnic { get; set; }
        
        public int FireTrackTechnic { get; set; }
        
        public string SubjectCode { get; set; }
        
        /// <summary>
        /// The empty constructor leaves the strings null and every number zero until set.
        /// </summary>
        public DataTyumenReportInDay() {
        }
    }
}
