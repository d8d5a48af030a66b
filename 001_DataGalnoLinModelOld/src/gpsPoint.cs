using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the gpsPoint set: the columns of its Galretia twin gpsPoint1 or gpsPoint and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class gpsPoint : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string cAbonentID { get { return _cAbonentID; } set { if (_cAbonentID != value) { _cAbonentID = value; OnPropertyChanged("cAbonentID"); } } }
        private string _cAbonentID;

        [DataMember]
        public Nullable<double> nLat { get { return _nLat; } set { if (_nLat != value) { _nLat = value; OnPropertyChanged("nLat"); } } }
        private Nullable<double> _nLat;

        [DataMember]
        public Nullable<double> nLon { get { return _nLon; } set { if (_nLon != value) { _nLon = value; OnPropertyChanged("nLon"); } } }
        private Nullable<double> _nLon;

        [DataMember]
        public Nullable<short> nAlt { get { return _nAlt; } set { if (_nAlt != value) { _nAlt = value; OnPropertyChanged("nAlt"); } } }
        private Nullable<short> _nAlt;

        [DataMember]
        public DateTime dDate { get { return _dDate; } set { if (_dDate != value) { _dDate = value; OnPropertyChanged("dDate"); } } }
        private DateTime _dDate;

        [DataMember]
        public Nullable<decimal> nDirection { get { return _nDirection; } set { if (_nDirection != value) { _nDirection = value; OnPropertyChanged("nDirection"); } } }
        private Nullable<decimal> _nDirection;

        [DataMember]
        public Nullable<decimal> nSpeed { get { return _nSpeed; } set { if (_nSpeed != value) { _nSpeed = value; OnPropertyChanged("nSpeed"); } } }
        private Nullable<decimal> _nSpeed;

        [DataMember]
        public Nullable<byte> nGpsSat { get { return _nGpsSat; } set { if (_nGpsSat != value) { _nGpsSat = value; OnPropertyChanged("nGpsSat"); } } }
        private Nullable<byte> _nGpsSat;

        [DataMember]
        public Nullable<bool> lGpsAct { get { return _lGpsAct; } set { if (_lGpsAct != value) { _lGpsAct = value; OnPropertyChanged("lGpsAct"); } } }
        private Nullable<bool> _lGpsAct;

        [DataMember]
        public Nullable<decimal> nVoltBort { get { return _nVoltBort; } set { if (_nVoltBort != value) { _nVoltBort = value; OnPropertyChanged("nVoltBort"); } } }
        private Nullable<decimal> _nVoltBort;

        [DataMember]
        public Nullable<decimal> nVoltAccum { get { return _nVoltAccum; } set { if (_nVoltAccum != value) { _nVoltAccum = value; OnPropertyChanged("nVoltAccum"); } } }
        private Nullable<decimal> _nVoltAccum;

        [DataMember]
        public Nullable<decimal> Mileage { get { return _mileage; } set { if (_mileage != value) { _mileage = value; OnPropertyChanged("Mileage"); } } }
        private Nullable<decimal> _mileage;

        [DataMember]
        public Nullable<DateTime> dEdit { get { return _dEdit; } set { if (_dEdit != value) { _dEdit = value; OnPropertyChanged("dEdit"); } } }
        private Nullable<DateTime> _dEdit;

        #endregion

        #region Navigation Properties

        [DataMember]
        public C_Abonent C_Abonent
        {
            get { return _c_Abonent; }
            set { if (!ReferenceEquals(_c_Abonent, value)) { var previousValue = _c_Abonent; _c_Abonent = value; FixupC_Abonent(previousValue); OnNavigationPropertyChanged("C_Abonent"); } }
        }
        private C_Abonent _c_Abonent;

        [DataMember]
        public TrackableCollection<gpsEvent> gpsEvent
        {
            get { return _gpsEvent ?? (_gpsEvent = ObjectWithChangeTrackerExtensions.SetCollection(this, _gpsEvent, new TrackableCollection<gpsEvent>(), FixupgpsEvent)); }
            set { if (!ReferenceEquals(_gpsEvent, value)) { _gpsEvent = ObjectWithChangeTrackerExtensions.SetCollection(this, _gpsEvent, value, FixupgpsEvent); OnNavigationPropertyChanged("gpsEvent"); } }
        }
        private TrackableCollection<gpsEvent> _gpsEvent;

        #endregion

        #region ChangeTracking

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            OnNavigationPropertyChanged(propertyName);
        }

        protected virtual void OnNavigationPropertyChanged(String propertyName) { if (_propertyChanged != null) _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); }

        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get { return _changeTracker ?? (ChangeTracker = new ObjectChangeTracker()); }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }

        // A parent that owns this row calls this when it is deleted: the row goes with it.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted(); }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }

        protected virtual void ClearNavigationProperties()
        {
            C_Abonent = null;
            gpsEvent.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupC_Abonent(C_Abonent previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.gpsPoint.Contains(this)) previousValue.gpsPoint.Remove(this);
            if (C_Abonent != null && !C_Abonent.gpsPoint.Contains(this)) C_Abonent.gpsPoint.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_Abonent", previousValue, C_Abonent);
        }

        private void FixupgpsEvent(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<gpsEvent>(this, IsDeserializing, "gpsEvent", e, item => item.gpsPoint = this, item => { if (ReferenceEquals(item.gpsPoint, this)) item.gpsPoint = null; });
        }

        #endregion
    }
}
