/*
 * Event arguments carrying a latitude and longitude pair as doubles, both settable.
 */
using System;


namespace Priravo.Controls.FireControls.Model
{
    public class NeedGisCoordinateEventArgs: EventArgs
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
