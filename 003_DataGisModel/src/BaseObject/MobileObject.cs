/*
 * A GPSPoint that carries the extra mobile-object data: nickname, track and fly-area styles, a
 * moved flag and a subscriber number.
 */
namespace Data.Gis.Model.BaseObject
{
    public class MobileObject : GPSPoint
    {
        public MobileObject() : base(){}

        #region IDrawMobObject Members

        public string Nick { get; set; }
        public object TrackStyle { get; set; }
        public object FlyAreaStyle { get; set; }
        public bool IsMoved { get; set; }
        public string AbonentNumber { get; set;}
        #endregion
   
    }
}
