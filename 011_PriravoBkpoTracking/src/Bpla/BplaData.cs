/*
 * Plain mutable holder that pairs one gpsPoint with two flags, an integer position, a string
 * identifier and NavigationData; it has no behaviour, so keeping these values consistent is left
 * to the code that fills it.
 */
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.Gps;
using Data.Gis.Model.Utility;
using Data.Gis.Services.Converters;
using Data.Galretia.Model.Old;
using Torsalin.Common.Logging;
using Torsalin.Common.Extensions;
using Torsalin.Common.Management;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;

namespace Priravo.Bkpo.Tracking.Bpla
{
    internal class BplaData
    {
        public gpsPoint Point { get; set; }
        public bool FCont { get; set; }
        public bool FFirePoint { get; set; }
        public int PlacePoint { get; set; }
        public string BplaId { get; set; }
        public NavigationData NavigationData { get; set; }
    }
}
