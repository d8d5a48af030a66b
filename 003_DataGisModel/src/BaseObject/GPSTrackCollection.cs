/*
 * A plain ordered, index-addressable collection of GPSTrack objects with no added behavior.
 */
using System.Collections.ObjectModel;

namespace Data.Gis.Model.BaseObject
{
    public class GPSTrackCollection : Collection<GPSTrack>
    {
    }
}
