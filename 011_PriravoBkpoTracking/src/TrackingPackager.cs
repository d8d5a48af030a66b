/*
 * Adapts stored gpsPoint and gpsEvent records to the GPSPoint and GPSLogicalEvent model and hands
 * them to the static NewPackager, returning its byte blocks unchanged. Each public method converts
 * its inputs with the two private helpers and forwards its other arguments in order. The class
 * keeps no state, so its methods can be called in any order.
 */
using Data.Gis.Model.BaseObject;
using Data.Gis.Services.Packager;
using Data.Galretia.Model.Old;
using System.Collections.Generic;

namespace Priravo.Bkpo.Tracking
{
    public class TrackingPackager
    {
        public List<byte[]> PackTrack(IEnumerable<gpsPoint> points, IEnumerable<gpsEvent> events, int blockLenghtInBytes)
        {
            return NewPackager.PackTrack(ConvertGpsPoint(points), //
                    ConvertGpsEvent(events), //
                    blockLenghtInBytes);
        }

        public List<byte[]> PackArea(IEnumerable<gpsPoint> points, IEnumerable<gpsEvent> events)
        {
            return NewPackager.PackArea(ConvertGpsPoint(points), //
                    ConvertGpsEvent(events));
        }

        public List<byte[]> PackTrack(IEnumerable<gpsPoint> points, int blockLenghtInBytes, IEnumerable<gpsEvent> events, bool pointsAreMain)
        {
            return NewPackager.PackTrack(ConvertGpsPoint(points), //
                    blockLenghtInBytes, //
                    ConvertGpsEvent(events), //
                    pointsAreMain);
        }

        /// <summary>
        /// Builds a time-ordered map keyed by each point's dDate. When points share a timestamp,
        /// the first one met is kept and later ones are dropped: points A(10:00:00), B(10:00:00)
        /// and C(10:00:01) give {A, C}.
        /// </summary>
        private SortedDictionary<System.DateTime, GPSPoint> ConvertGpsPoint(IEnumerable<gpsPoint> points)
        {
            SortedDictionary<System.DateTime, GPSPoint> result = new SortedDictionary<System.DateTime, GPSPoint>();

            foreach (var gpspoint in points)
            {
                GPSPoint tempPoint = new GPSPoint
                {
                    ID = gpspoint.id,
                    Latitude = gpspoint.nLat.Value,
                    Longitude = gpspoint.nLon.Value,
                    DateTime = gpspoint.dDate
                };
                if (!result.ContainsKey(gpspoint.dDate))
                {
                    result.Add(gpspoint.dDate, tempPoint);
                }
            }
            return result;
        }

        /// <summary>
        /// Events are kept one for one, in input order and with no de-duplication. Each event gets
        /// a fresh GPSPoint copied from its own attached point, so that point need not be among the
        /// converted track points.
        /// </summary>
        private List<GPSEventBase> ConvertGpsEvent(IEnumerable<gpsEvent> events)
        {
            List<GPSEventBase> result = new List<GPSEventBase>();
            foreach (var gpsevent in events)
            {
                var gpspoint = new GPSPoint
                {
                    ID = gpsevent.gpsPoint.id,
                    Latitude = gpsevent.gpsPoint.nLat.Value,
                    Longitude = gpsevent.gpsPoint.nLon.Value,
                    DateTime = gpsevent.gpsPoint.dDate
                };
                // The sensor graph id is trimmed, so padded values reach the packager without
                // surrounding spaces.
                var logicalEvent = new GPSLogicalEvent(gpsevent.id, gpspoint, gpsevent.cSensorGraphId.Trim()) { TextValue = gpsevent.TextValue };
                result.Add(logicalEvent);
            }
            return result;
        }
    }
}
