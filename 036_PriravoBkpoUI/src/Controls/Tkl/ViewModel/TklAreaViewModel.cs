/*
 * Wraps one flight area for display, with all values set once in the constructor. Its points are
 * copied into GPSPoint values, and a GPSFlyArea is computed from them with the Perimetr method.
 * The flight duration is taken from the stop and start times, and the area and edge length are
 * rounded to two decimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using Data.Gis.Model;
using Data.Gis.Model.BaseObject;

namespace Priravo.Bkpo.UI.Controls.Tkl.ViewModel
{
    public sealed class TklAreaViewModel
    {
        List<GPSPoint> gpsPoints;

        public GPSFlyArea GpsFlArea { get; private set; }


        public TimeSpan TimeFlight { get; set; }

        public DateTime DateStop { get; set; }

        public double Area { get; set; }

        public double EdgeLenght { get; set; }

        public TklFlightArea FlArea { get; private set; }


        public TklAreaViewModel(TklFlightArea flArea)
        {
            gpsPoints = flArea.GpsPoints.Select(x => new GPSPoint(x.Latitude, x.Longitude, x.TimeStamp) 
            ).ToList();
            GpsFlArea = GPSFlyAreaFromServices.GetByGPSPoints(gpsPoints, GMCalcMethods.Perimetr);
            // This is negative if DateStop is earlier than DateStart, since no check is made.
            TimeFlight= flArea.DateStop - flArea.DateStart;
            DateStop = flArea.DateStop;
            // For example, a computed 3.14159 is shown as 3.14.
            Area = Math.Round(GpsFlArea.Area,2);
            EdgeLenght = Math.Round(GpsFlArea.EdgeLength,2);
            FlArea = flArea;
        }
    }
}
