/*
 * Flattens a gpsEvent into settable public properties for XML and JSON serialization. The
 * constructor copies each value one to one and keeps the source event in a property both
 * serializers ignore.
 */
using Data.Galretia.Model.Old;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Priravo.Common.Model.GpsTrackSerializableProxy
{
    public class GpsEventProxy
    {
        [XmlIgnore, JsonIgnore]
        public gpsEvent GpsEvent { get; private set; }

        public string id { get; set; }

        public string cGpsPointId { get; set; }

        public byte nType { get; set; }

        public string cSensorGraphId { get; set; }

        public decimal? nValue { get; set; }

        public string IdGpsGRE { get; set; }

        public string TextValue { get; set; }

        /// <summary>
        /// A null argument throws NullReferenceException at the first field read. No value is
        /// converted, so a null nValue stays null.
        /// </summary>
        public GpsEventProxy(gpsEvent gpsEvent)
        {
            this.GpsEvent = gpsEvent;
            this.id = gpsEvent.id;
            this.cGpsPointId = gpsEvent.cGpsPointId;
            this.nType = gpsEvent.nType;
            this.cSensorGraphId = gpsEvent.cSensorGraphId;
            this.nValue = gpsEvent.nValue;
            this.IdGpsGRE = gpsEvent.IdGpsGRE;
            this.TextValue = gpsEvent.TextValue;
        }
    }
}
