/*
 * Defines a graphics-type event with no sensor identifier that serialises to a single zero byte.
 * AreaType records whether its area is a rectangle or a polygon, and the rectangle subclass adds a
 * left-top point.
 */
using System;

using System.Xml.Serialization;

namespace Data.Gis.Model.BaseObject
{
    [Serializable()]
    public class GPSGraphEvent : GPSEventBase
    {
        [Serializable()]
        public enum GPSGraphEventAreaEnum
        { 
            Rectangle,
            Polygon
        }

        public GPSGraphEventAreaEnum AreaType;

        public override GPSEventTypeEnum EventType
        {
            get
            {
                return GPSEventTypeEnum.Graphics;
            }
        }

        /// <summary>
        /// Writes are discarded, so reads always return null whatever was assigned.
        /// </summary>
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

    public class GPSGraphEventRectangle : GPSGraphEvent
    {
        public GPSPoint LeftTopPoint;
    }
}
