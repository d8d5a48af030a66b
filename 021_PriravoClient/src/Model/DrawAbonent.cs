/*
 * Presents a C_Abonent as an IDrawMobObject so it can be drawn as a mobile object. The identity
 * members read through to the wrapped abonent on every access. Drawing state such as styles,
 * bitmap, location, visibility, selection and priority is plain settable storage filled by
 * callers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Priravo.Common.Model;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;

namespace Priravo.Client.Model
{
    public class DrawAbonent : IDrawMobObject
    {
        /// <summary>
        /// The abonent must not be null, because ID, Nick, Label, Hint, Name and Number dereference
        /// it without a check.
        /// </summary>
        public DrawAbonent(C_Abonent abonent, NavigationSourceType navigationSource = NavigationSourceType.FireAmbulance)
        {
            Abonent = abonent;
            NavigationSource = navigationSource;
            // Starts as an empty string rather than null.
            AutoCenteringGroup = String.Empty;
        }

        #region IDrawMobObject

        public String ID { get { return Abonent.id; } }
        public String Nick { get { return Abonent.cNick; } }
        /// <summary>
        /// Label, Hint and Name all return the same cName value.
        /// </summary>
        public String Label { get { return Abonent.cName; } }
        public String Hint { get { return Abonent.cName; } }
        public String Name { get { return Abonent.cName; } }
        public Object Style { get; set; }
        public Object TrackStyle { get; set; }
        public Object FlyAreaStyle { get; set; }
        public Boolean IsMoved { get; set; }
        /// <summary> Зарезервировано под ID нескольких Point для объекта: нельзя трогать</summary>
        public Object ID2 { get; set; }

        // IDrawBitmap
        public Bitmap Bitmap { get; set; }
        public String BitmapName { get; set; }
        public Size BitmapSize { get; set; }
        public GPSPoint GPSLocation { get; set; }

        public List<KeyValuePair<String, Object>> NamedProperties { get; set; }

        public Boolean Visible { get; set; }
        #endregion

        /// <summary>
        /// Set only by the constructor, so the identity getters always reflect the abonent passed
        /// in.
        /// </summary>
        public C_Abonent Abonent { get; private set; }
        public String Number { get { return Abonent.cVip; } }

        public String AutoCenteringGroup { get; set; }

        public NavigationSourceType NavigationSource { get; set; }

        public Boolean IsSelected { get; set; }

        public Int32 DrawPriority { get; set; }
    }
}
