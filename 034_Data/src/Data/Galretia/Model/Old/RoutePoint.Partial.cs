using Torsalin.Common.Attributes;

namespace Data.Galretia.Model.Old
{
    public partial class RoutePoint
    {
        /// <summary>
        /// Display text of the coordinates, set by the lists; not mapped to storage and left out of auditing.
        /// </summary>
        [NotVisibleForAudit(true)]
        public string LatitudePartial { get; set; }

        [NotVisibleForAudit(true)]
        public string LongitutePartial { get; set; }
    }
}
