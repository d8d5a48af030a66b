/*
 * Abstract base holding the attributes shared by fire records from different sources: location,
 * paired code and display-name strings (LesnichID/Lesnich, SubjID/SubjName and so on), detection
 * and liquidation dates, first area, state and the DataRow it was read from. Every property is a
 * plain get/set over its own backing field with no checks. The constructors in ISDMFire and
 * YasenFire decide which values get filled. Values they leave unset stay at their defaults: null
 * strings, DateTime.MinValue dates and zero numbers.
 */
using System;

namespace Data.Gis.Model.BaseObject
{
    
    public abstract class Fire
    {
        private string _id;
        private string _number;
        private GPSPoint _point;
      
        private string _LesnichID;
        private string _Lesnich;

        private string _UchLesnichID;
        private string _UchLesnich;
        
        /// <summary>
        /// The derived constructors assign these dates only when the source value is present or
        /// parses, so DateTime.MinValue stands for "not known".
        /// </summary>
        private DateTime _dateFirstSee;
        private DateTime _dateLastSee;
        private DateTime _dateLiquidation;
        private int      _areaFirst;
        private string   _state;
        private string   _stateID;
        private string   _SubjID;
        private string   _subjName;
        private string   _LesfondID;
        private string   _LesfondName;
        private string   _ZonaID;
        private string   _ZonaName;
        private string   _city;
        /// <summary>
        /// _azimuth and _udalenie are public so ISDMFire's XML constructor can hand them to
        /// TryParse as out arguments; a failed parse writes 0 into them.
        /// </summary>
        public int       _azimuth;
        public double    _udalenie;
        /// <summary>
        /// Holds the row a derived constructor read from; it stays null for ISDMFire objects built
        /// from XML attributes.
        /// </summary>
        private System.Data.DataRow _sourceRow;


        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Number
        {
            get { return _number; }
            set { _number = value; }
        }
        /// <summary>
        /// In the DataRow constructors this stays null unless both coordinate columns are non-null.
        /// </summary>
        public GPSPoint Point
        {
            get { return _point; }
            set { _point = value; }
        }
        public string LesnichID
        {
            get { return _LesnichID; }
            set { _LesnichID = value; }
        }
        public string Lesnich
        {
            get { return _Lesnich; }
            set { _Lesnich = value; }
        }
        public string UchLesnichID
        {
            get { return _UchLesnichID; }
            set { _UchLesnichID = value; }
        }
        public string UchLesnich
        {
            get { return _UchLesnich; }
            set { _UchLesnich = value; }
        }
        public DateTime DateFirstFix
        {
            get { return _dateFirstSee; }
            set { _dateFirstSee = value; }
        }
        public DateTime DateLastFix
        {
            get { return _dateLastSee; }
            set { _dateLastSee = value; }
        }
        public DateTime DateLiquidation
        {
            get { return _dateLiquidation; }
            set { _dateLiquidation = value; }
        }
        /// <summary>
        /// Whole-number area; a null source column or a failed parse leaves it at 0.
        /// </summary>
        public int AreaFirst
        {
            get { return _areaFirst; }
            set { _areaFirst = value; }
        }
        /// <summary>
        /// State holds display text and StateID holds its code; YasenFire may replace both with
        /// fixed pairs.
        /// </summary>
        public string State
        {
            get { return  _state; }
            set { _state = value; }
        }
        public string StateID
        {
            get { return _stateID; }
            set { _stateID = value; }
        }
        public string SubjID
        {
            get { return _SubjID; }
            set { _SubjID = value; }
        }
        public string SubjName
        {
            get { return _subjName; }
            set { _subjName = value; }
        }
        public string LesfondID
        {
            get { return _LesfondID; }
            set { _LesfondID = value; }
        }
        public string LesfondName
        {
            get { return _LesfondName; }
            set { _LesfondName = value; }
        }
        public string ZonaID
        {
            get { return _ZonaID; }
            set { _ZonaID = value; }
        }
        public string ZonaName
        {
            get { return _ZonaName; }
            set { _ZonaName = value; }
        }
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }
        /// <summary>
        /// Backed by the public _azimuth field, so a value written through either one is seen by
        /// the other.
        /// </summary>
        public int Azimuth
        {
            get { return _azimuth; }
            set { _azimuth = value; }
        }
        public double Udalenie
        {
            get { return _udalenie; }
            set { _udalenie = value; }
        }
        /// <summary>
        /// Callers can go back to the full source row for columns not copied into properties.
        /// </summary>
        public System.Data.DataRow SourceRow
        {
            get { return _sourceRow; }
            set { _sourceRow = value; }
        }
    }
}
