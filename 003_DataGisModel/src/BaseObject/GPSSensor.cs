/*
 * Sensor event: EventType is fixed to Sensor, SensorGraphID always reads null and ignores writes,
 * and ToBytes yields a one-element array holding zero.
 */
using System;
using System.Xml.Serialization;

namespace Data.Gis.Model.BaseObject
{
    /// <summary>
    /// Датчик
    /// </summary>
    [Serializable()]
    public class GPSSensor : GPSEventBase
    {

        public override GPSEventTypeEnum EventType
        {
            get
            {
                return GPSEventTypeEnum.Sensor;
            }
        }

        public override string SensorGraphID
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public override byte[] ToBytes()
        {
            return new byte[1];
        }
    }
}
