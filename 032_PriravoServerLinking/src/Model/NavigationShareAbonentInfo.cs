/*
 * Holds, for one abonent, the most recent GPS points and events and when data was last sent. The
 * lists can be filled but not replaced. The time starts at DateTime.MinValue, earlier than any
 * real timestamp.
 */
using System;
using System.Collections.Generic;
using Data.Gis.Model.BaseObject;

namespace Priravo.Server.Linking.Model
{
    public class NavigationShareAbonentInfo
    {
        public IList<GPSPoint> LastPoints { get; private set; }
        public IList<GPSEventBase> LastEvents { get; private set; }
        public DateTime LastTimeDataSent { get; set; }
        public NavigationShareAbonentInfo()
        {
            this.LastPoints = new List<GPSPoint>();
            this.LastEvents = new List<GPSEventBase>();
            this.LastTimeDataSent = DateTime.MinValue;
        }
    }
}
