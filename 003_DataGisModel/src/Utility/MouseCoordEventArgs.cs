/*
 * Mouse event arguments that also carry the pointer position as a GPSPoint built from the given
 * latitude and longitude.
 */
using System;
using Data.Gis.Model.BaseObject;
using System.Windows.Forms;

namespace Data.Gis.Model.Utility
{
   public class MouseCoordEventArgs:MouseEventArgs
    {
        public GPSPoint GpsLocation { get; private set; }

        public MouseCoordEventArgs(MouseButtons button, Int32 clicks, Int32 x, Int32 y, Int32 delta,Double Lat, Double Lon) :
            base(button, clicks, x, y, delta)
        {
            GpsLocation = new GPSPoint(Lat, Lon);
        }

    }
}
