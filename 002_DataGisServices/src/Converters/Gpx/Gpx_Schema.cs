/*
 * Defines the classes the XmlSerializer maps to and from GPX: a gpx root holding waypoints and
 * tracks, tracks holding points and a link, plus routes and links. Attributes on each property
 * pick the element or attribute name, and coordinates and elevations are kept as raw text. Most
 * setters follow one pattern: a setter assigns and raises PropertyChanged when the backing field
 * is null or when Equals reports a different value. Bound views therefore see changes made through
 * the properties, but each object raises only its own notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace Data.Gis.Services.Converters.Gpx
{
    /// <summary>
    /// Root of a GPX document, and XmlRoot names the outermost element gpx. Waypoints and tracks
    /// are its child elements, version and creator are its attributes, and Time is a child time
    /// element.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("gpx")]
    public class GpxDocument : INotifyPropertyChanged
    {

        private List<Waypoint> wptField;

        private List<Track2> trkField;

        private string versionField;

        private string creatorField;

        /// <summary>
        /// Starts at DateTime.MinValue. As a non-nullable value it is written as a time element
        /// even when it was never set.
        /// </summary>
        private System.DateTime timeField;

        /// <summary>
        /// Both lists start empty, so items can be added at once without a null check. version and
        /// creator get defaults that a file's own attributes replace when the file is read.
        /// </summary>
        public GpxDocument()
        {
            this.trkField = new List<Track2>();
            this.wptField = new List<Waypoint>();
            this.versionField = "1.1";
            this.creatorField = "Home Brew";
        }

        /// <summary>
        /// XmlElement on a list writes one wpt element per item directly under gpx, with no
        /// wrapping element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("wpt")]
        public List<Waypoint> Waypoints
        {
            get
            {
                return this.wptField;
            }
            set
            {
                // Setter rule used throughout: when the field is null, the value is stored and
                // notified every time, even null over null; otherwise Equals decides. For a List,
                // Equals compares references, so a new list with the same items still replaces the
                // old one and notifies. Adding to or removing from the current list notifies
                // nothing.
                if ((this.wptField != null))
                {
                    if ((this.wptField.Equals(value) == false))
                    {
                        this.wptField = value;
                        OnPropertyChanged("Waypoints");
                    }
                }
                else
                {
                    this.wptField = value;
                    OnPropertyChanged("Waypoints");
                }
            }
        }

        /// <summary>
        /// Each track is written as its own trk element directly under gpx, after the waypoints.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("trk")]
        public List<Track2> Tracks
        {
            get
            {
                return this.trkField;
            }
            set
            {
                if ((this.trkField != null))
                {
                    if ((this.trkField.Equals(value) == false))
                    {
                        this.trkField = value;
                        OnPropertyChanged("Tracks");
                    }
                }
                else
                {
                    this.trkField = value;
                    OnPropertyChanged("Tracks");
                }
            }
        }

        /// <summary>
        /// The name is lower-case to match the attribute it becomes, because XmlAttribute without a
        /// name uses the property name; the same holds for creator.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public string version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                if ((this.versionField != null))
                {
                    // String Equals is ordinal and case-sensitive, so "1.1" over "1.1" raises
                    // nothing, while " 1.1" over "1.1" replaces and notifies.
                    if ((this.versionField.Equals(value) == false))
                    {
                        this.versionField = value;
                        OnPropertyChanged("version");
                    }
                }
                else
                {
                    this.versionField = value;
                    OnPropertyChanged("version");
                }
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public string creator
        {
            get
            {
                return this.creatorField;
            }
            set
            {
                if ((this.creatorField != null))
                {
                    if ((this.creatorField.Equals(value) == false))
                    {
                        this.creatorField = value;
                        OnPropertyChanged("creator");
                    }
                }
                else
                {
                    this.creatorField = value;
                    OnPropertyChanged("creator");
                }
            }
        }

        [System.Xml.Serialization.XmlElement("time")]
        public System.DateTime Time
        {
            get
            {
                return this.timeField;
            }
            set
            {
                // DateTime values compare by value, so assigning the same instant again raises
                // nothing. There is no null branch because a DateTime can't be null.
                if (this.timeField.Equals(value) == false)
                {
                    this.timeField = value;
                    OnPropertyChanged("Time");
                }
            }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name on the calling thread and does nothing when
        /// there is no subscriber. Being public and virtual, it can be called by hand and
        /// overridden in a subclass.
        /// </summary>
        public virtual void OnPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }

    /// <summary>
    /// One GPX waypoint. Its properties map to the ele, time, name, cmt, desc and sym child
    /// elements and to the lat and lon attributes. Route also uses it as its point type.
    /// </summary>
    [System.Xml.Serialization.XmlType("wpt")]
    public class Waypoint : INotifyPropertyChanged
    {

        private string eleField;

        private System.DateTime timeField;

        private string nameField;

        private string cmtField;

        private string descField;


        private string symField;

        private string latField;

        private string lonField;

        /// <summary>
        /// Combined text for display that is never serialized. desc is used unless it is null or
        /// whitespace, then cmt, otherwise null. For example, desc "  " with cmt "Bridge" reads
        /// "Bridge".
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public String Description
        {
            get
            {
                String returnValue = null;
                if (!String.IsNullOrWhiteSpace(this.descField))
                {
                    returnValue = this.descField;
                }
                else if (!String.IsNullOrWhiteSpace(this.cmtField))
                {
                    returnValue = this.cmtField;
                }

                return returnValue;
            }
            // Writes both backing fields directly, so the same text goes out as both cmt and desc,
            // and no PropertyChanged is raised for Comment or DescriptionText. Setting null clears
            // both.
            set
            {
                cmtField = value;
                descField = value;
            }

        }

        /// <summary>
        /// Kept as the raw ele text, with no parsing. A null or whitespace value is what
        /// UpdateElevationData treats as missing when it receives objects with this property.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ele")]
        public string Elevation
        {
            get
            {
                return this.eleField;
            }
            set
            {
                if ((this.eleField != null))
                {
                    if ((this.eleField.Equals(value) == false))
                    {
                        this.eleField = value;
                        OnPropertyChanged("Elevation");
                    }
                }
                else
                {
                    this.eleField = value;
                    OnPropertyChanged("Elevation");
                }
            }
        }

        /// <summary>
        /// Always written as a time element. A waypoint read without one keeps DateTime.MinValue.
        /// </summary>
        [System.Xml.Serialization.XmlElement("time")]
        public System.DateTime Time
        {
            get
            {
                return this.timeField;
            }
            set
            {
                if (this.timeField.Equals(value) == false)
                {
                    this.timeField = value;
                    OnPropertyChanged("Time");
                }
            }
        }

        [System.Xml.Serialization.XmlElement("name")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                if ((this.nameField != null))
                {
                    if ((this.nameField.Equals(value) == false))
                    {
                        this.nameField = value;
                        OnPropertyChanged("Name");
                    }
                }
                else
                {
                    this.nameField = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Comment and DescriptionText map to cmt and desc separately and each notifies under its
        /// own name. Description above reads from and writes to both fields.
        /// </summary>
        [System.Xml.Serialization.XmlElement("cmt")]
        public string Comment
        {
            get
            {
                return this.cmtField;
            }
            set
            {
                if ((this.cmtField != null))
                {
                    if ((this.cmtField.Equals(value) == false))
                    {
                        this.cmtField = value;
                        OnPropertyChanged("Comment");
                    }
                }
                else
                {
                    this.cmtField = value;
                    OnPropertyChanged("Comment");
                }
            }
        }

        [System.Xml.Serialization.XmlElement("desc")]
        public string DescriptionText
        {
            get
            {
                return this.descField;
            }
            set
            {
                if ((this.descField != null))
                {
                    if ((this.descField.Equals(value) == false))
                    {
                        this.descField = value;
                        OnPropertyChanged("DescriptionText");
                    }
                }
                else
                {
                    this.descField = value;
                    OnPropertyChanged("DescriptionText");
                }
            }
        }

        [System.Xml.Serialization.XmlElement("sym")]
        public string Symbol
        {
            get
            {
                return this.symField;
            }
            set
            {
                if ((this.symField != null))
                {
                    if ((this.symField.Equals(value) == false))
                    {
                        this.symField = value;
                        OnPropertyChanged("Symbol");
                    }
                }
                else
                {
                    this.symField = value;
                    OnPropertyChanged("Symbol");
                }
            }
        }

        /// <summary>
        /// Coordinates stay as the attribute text, with no parsing or range check, so surrounding
        /// spaces or a comma decimal pass through unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("lat")]
        public string Latitude
        {
            get
            {
                return this.latField;
            }
            set
            {
                if ((this.latField != null))
                {
                    if ((this.latField.Equals(value) == false))
                    {
                        this.latField = value;
                        OnPropertyChanged("Latitude");
                    }
                }
                else
                {
                    this.latField = value;
                    OnPropertyChanged("Latitude");
                }
            }
        }

        [System.Xml.Serialization.XmlAttribute("lon")]
        public string Longitude
        {
            get
            {
                return this.lonField;
            }
            set
            {
                if ((this.lonField != null))
                {
                    if ((this.lonField.Equals(value) == false))
                    {
                        this.lonField = value;
                        OnPropertyChanged("Longitude");
                    }
                }
                else
                {
                    this.lonField = value;
                    OnPropertyChanged("Longitude");
                }
            }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each class has its own event, so a handler attached to the document hears nothing from
        /// its waypoints or tracks.
        /// </summary>
        public virtual void OnPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }

    /// <summary>
    /// One track point, with lat and lon attributes plus ele and time children. Elevation gives the
    /// ele text as a number for calculations.
    /// </summary>
    [System.Xml.Serialization.XmlType("trkpt")]
    public class TrackPoint :INotifyPropertyChanged
    {

        private string eleField;

        private System.DateTime timeField;

        private string latField;

        private string lonField;

        /// <summary>
        /// Read-only and excluded from XML: only ElevationText round-trips, and this value is
        /// parsed again on every read.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public Double Elevation
        {
            get
            {
                // For example, "1,234.5" reads as 1234.5 because group separators are allowed, and
                // "-12.5e1" reads as -125 because NumberStyles.Float permits a sign, a decimal
                // point and an exponent.
                Double returnValue;
                // Text that is missing or can't be parsed reads as 0, so it can't be told apart
                // from a real height of zero. Parsing uses the invariant culture.
                if(!Double.TryParse(this.eleField, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out returnValue))
                {
                    returnValue = 0;
                }

                return returnValue;
            }
        }

        [System.Xml.Serialization.XmlElement("ele")]
        public string ElevationText
        {
            get
            {
                return this.eleField;
            }
            set
            {
                // Notifies under ElevationText only, so listeners bound to Elevation get no event
                // when the text changes.
                if ((this.eleField != null))
                {
                    if ((this.eleField.Equals(value) == false))
                    {
                        this.eleField = value;
                        OnPropertyChanged("ElevationText");
                    }
                }
                else
                {
                    this.eleField = value;
                    OnPropertyChanged("ElevationText");
                }
            }
        }

        /// <summary>
        /// As with waypoints, a point read without a time element keeps DateTime.MinValue, and the
        /// time is always written back.
        /// </summary>
        [System.Xml.Serialization.XmlElement("time")]
        public System.DateTime Time
        {
            get
            {
                return this.timeField;
            }
            set
            {
                if (this.timeField.Equals(value) == false)
                {
                    this.timeField = value;
                    OnPropertyChanged("Time");
                }
            }
        }

        /// <summary>
        /// lat and lon are stored exactly as given, without parsing or range checks.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("lat")]
        public string Latitude
        {
            get
            {
                return this.latField;
            }
            set
            {
                if ((this.latField != null))
                {
                    if ((this.latField.Equals(value) == false))
                    {
                        this.latField = value;
                        OnPropertyChanged("Latitude");
                    }
                }
                else
                {
                    this.latField = value;
                    OnPropertyChanged("Latitude");
                }
            }
        }

        [System.Xml.Serialization.XmlAttribute("lon")]
        public string Longitude
        {
            get
            {
                return this.lonField;
            }
            set
            {
                if ((this.lonField != null))
                {
                    if ((this.lonField.Equals(value) == false))
                    {
                        this.lonField = value;
                        OnPropertyChanged("Longitude");
                    }
                }
                else
                {
                    this.lonField = value;
                    OnPropertyChanged("Longitude");
                }
            }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }

    /// <summary>
    /// One GPX track holding a name, an optional link and all of its points in a single list.
    /// </summary>
    [System.Xml.Serialization.XmlType("trk")]
    public class Track2 : INotifyPropertyChanged
    {

        private string nameField;

        /// <summary>
        /// Stays null unless set. The serializer leaves out a null reference, so no link element is
        /// written in that case.
        /// </summary>
        private GpxLink linkField;

        private List<TrackPoint> trksegField;

        /// <summary>
        /// The point list starts empty, so trkseg is null only if someone sets it to null.
        /// </summary>
        public Track2()
        {
            this.trksegField = new List<TrackPoint>();
        }

        [System.Xml.Serialization.XmlElement("name")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                if ((this.nameField != null))
                {
                    if ((this.nameField.Equals(value) == false))
                    {
                        this.nameField = value;
                        OnPropertyChanged("Name");
                    }
                }
                else
                {
                    this.nameField = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        [System.Xml.Serialization.XmlElement("link")]
        public GpxLink Link
        {
            get
            {
                return this.linkField;
            }
            set
            {
                // GpxLink doesn't override Equals, so this compares references. Assigning a new
                // link with the same Href still replaces the old one and notifies.
                if ((this.linkField != null))
                {
                    if ((this.linkField.Equals(value) == false))
                    {
                        this.linkField = value;
                        OnPropertyChanged("Link");
                    }
                }
                else
                {
                    this.linkField = value;
                    OnPropertyChanged("Link");
                }
            }
        }

        /// <summary>
        /// With no mapping attribute, the serializer writes this list as a single wrapper element
        /// named after the property, trkseg, so every point of a track sits in one segment.
        /// </summary>
        public List<TrackPoint> trkseg
        {
            get
            {
                return this.trksegField;
            }
            set
            {
                if ((this.trksegField != null))
                {
                    if ((this.trksegField.Equals(value) == false))
                    {
                        this.trksegField = value;
                        OnPropertyChanged("trkseg");
                    }
                }
                else
                {
                    this.trksegField = value;
                    OnPropertyChanged("trkseg");
                }
            }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies only for this track's own properties. Adding points to trkseg raises nothing
        /// here or on the document.
        /// </summary>
        public virtual void OnPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }

    /// <summary>
    /// A GPX route with name, cmt and desc children and its points in rtept. Unlike Waypoint,
    /// Description here maps straight to desc.
    /// </summary>
    [System.Xml.Serialization.XmlType("rte")]
    public class Route : INotifyPropertyChanged
    {

        private string nameField;

        private string cmtField;

        private string descField;

        /// <summary>
        /// Reuses Waypoint as the route point type, so route points carry the same fields and
        /// notifications as waypoints.
        /// </summary>
        private List<Waypoint> rteptField;

        public Route()
        {
            this.rteptField = new List<Waypoint>();
        }

        [System.Xml.Serialization.XmlElement("name")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                if ((this.nameField != null))
                {
                    if ((this.nameField.Equals(value) == false))
                    {
                        this.nameField = value;
                        OnPropertyChanged("Name");
                    }
                }
                else
                {
                    this.nameField = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        [System.Xml.Serialization.XmlElement("cmt")]
        public string Comment
        {
            get
            {
                return this.cmtField;
            }
            set
            {
                if ((this.cmtField != null))
                {
                    if ((this.cmtField.Equals(value) == false))
                    {
                        this.cmtField = value;
                        OnPropertyChanged("Comment");
                    }
                }
                else
                {
                    this.cmtField = value;
                    OnPropertyChanged("Comment");
                }
            }
        }

        [System.Xml.Serialization.XmlElement("desc")]
        public string Description
        {
            get
            {
                return this.descField;
            }
            set
            {
                if ((this.descField != null))
                {
                    if ((this.descField.Equals(value) == false))
                    {
                        this.descField = value;
                        OnPropertyChanged("Description");
                    }
                }
                else
                {
                    this.descField = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Serialized like Track2.trkseg: one wrapper element named after the property, rtept,
        /// holding all the points.
        /// </summary>
        public List<Waypoint> rtept
        {
            get
            {
                return this.rteptField;
            }
            set
            {
                if ((this.rteptField != null))
                {
                    if ((this.rteptField.Equals(value) == false))
                    {
                        this.rteptField = value;
                        OnPropertyChanged("rtept");
                    }
                }
                else
                {
                    this.rteptField = value;
                    OnPropertyChanged("rtept");
                }

            }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The same per-object notification helper as in the other classes.
        /// </summary>
        public virtual void OnPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }

    /// <summary>
    /// A link element that carries only an href attribute.
    /// </summary>
    [System.Xml.Serialization.XmlType("link")]
    public class GpxLink : INotifyPropertyChanged
    {

        private string hrefField;

        /// <summary>
        /// Kept as raw text, with no URL check.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("href")]
        public string Href
        {
            get
            {
                return this.hrefField;
            }
            set
            {
                if ((this.hrefField != null))
                {
                    if ((this.hrefField.Equals(value) == false))
                    {
                        this.hrefField = value;
                        OnPropertyChanged("Href");
                    }
                }
                else
                {
                    this.hrefField = value;
                    OnPropertyChanged("Href");
                }
            }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises only for Href, and only to handlers attached to this link object.
        /// </summary>
        public virtual void OnPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }
}
