using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the RoutePoint set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class RoutePoint : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid Id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "Id"); _id = value; OnPropertyChanged("Id"); } } }
        private Guid _id;

        [DataMember]
        public string Name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("Name"); } } }
        private string _name;

        [DataMember]
        public Nullable<decimal> Latitude { get { return _latitude; } set { if (_latitude != value) { _latitude = value; OnPropertyChanged("Latitude"); } } }
        private Nullable<decimal> _latitude;

        [DataMember]
        public Nullable<decimal> Longitude { get { return _longitude; } set { if (_longitude != value) { _longitude = value; OnPropertyChanged("Longitude"); } } }
        private Nullable<decimal> _longitude;

        [DataMember]
        public Nullable<decimal> MagneticDeclination { get { return _magneticDeclination; } set { if (_magneticDeclination != value) { _magneticDeclination = value; OnPropertyChanged("MagneticDeclination"); } } }
        private Nullable<decimal> _magneticDeclination;

        [DataMember]
        public Nullable<bool> IsAirField { get { return _isAirField; } set { if (_isAirField != value) { _isAirField = value; OnPropertyChanged("IsAirField"); } } }
        private Nullable<bool> _isAirField;

        [DataMember]
        public Nullable<decimal> ExcessKTA { get { return _excessKTA; } set { if (_excessKTA != value) { _excessKTA = value; OnPropertyChanged("ExcessKTA"); } } }
        private Nullable<decimal> _excessKTA;

        [DataMember]
        public Nullable<decimal> LengthVPP { get { return _lengthVPP; } set { if (_lengthVPP != value) { _lengthVPP = value; OnPropertyChanged("LengthVPP"); } } }
        private Nullable<decimal> _lengthVPP;

        [DataMember]
        public Nullable<decimal> CoverVPP { get { return _coverVPP; } set { if (_coverVPP != value) { _coverVPP = value; OnPropertyChanged("CoverVPP"); } } }
        private Nullable<decimal> _coverVPP;

        [DataMember]
        public Nullable<decimal> CallDPRM { get { return _callDPRM; } set { if (_callDPRM != value) { _callDPRM = value; OnPropertyChanged("CallDPRM"); } } }
        private Nullable<decimal> _callDPRM;

        [DataMember]
        public Nullable<decimal> FrequencyDPRM { get { return _frequencyDPRM; } set { if (_frequencyDPRM != value) { _frequencyDPRM = value; OnPropertyChanged("FrequencyDPRM"); } } }
        private Nullable<decimal> _frequencyDPRM;

        [DataMember]
        public Nullable<decimal> StartCourse { get { return _startCourse; } set { if (_startCourse != value) { _startCourse = value; OnPropertyChanged("StartCourse"); } } }
        private Nullable<decimal> _startCourse;

        [DataMember]
        public bool IsActive { get { return _isActive; } set { if (_isActive != value) { _isActive = value; OnPropertyChanged("IsActive"); } } }
        private bool _isActive;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<FlightLogLandingPoint> FlightLogLandingPoint
        {
            get { return _flightLogLandingPoint ?? (_flightLogLandingPoint = ObjectWithChangeTrackerExtensions.SetCollection(this, _flightLogLandingPoint, new TrackableCollection<FlightLogLandingPoint>(), FixupFlightLogLandingPoint)); }
            set { if (!ReferenceEquals(_flightLogLandingPoint, value)) { _flightLogLandingPoint = ObjectWithChangeTrackerExtensions.SetCollection(this, _flightLogLandingPoint, value, FixupFlightLogLandingPoint); OnNavigationPropertyChanged("FlightLogLandingPoint"); } }
        }
        private TrackableCollection<FlightLogLandingPoint> _flightLogLandingPoint;

        [DataMember]
        public TrackableCollection<RouteSegment> RouteSegment
        {
            get { return _routeSegment ?? (_routeSegment = ObjectWithChangeTrackerExtensions.SetCollection(this, _routeSegment, new TrackableCollection<RouteSegment>(), FixupRouteSegment)); }
            set { if (!ReferenceEquals(_routeSegment, value)) { _routeSegment = ObjectWithChangeTrackerExtensions.SetCollection(this, _routeSegment, value, FixupRouteSegment); OnNavigationPropertyChanged("RouteSegment"); } }
        }
        private TrackableCollection<RouteSegment> _routeSegment;

        [DataMember]
        public TrackableCollection<RouteSegment> RouteSegment1
        {
            get { return _routeSegment1 ?? (_routeSegment1 = ObjectWithChangeTrackerExtensions.SetCollection(this, _routeSegment1, new TrackableCollection<RouteSegment>(), FixupRouteSegment1)); }
            set { if (!ReferenceEquals(_routeSegment1, value)) { _routeSegment1 = ObjectWithChangeTrackerExtensions.SetCollection(this, _routeSegment1, value, FixupRouteSegment1); OnNavigationPropertyChanged("RouteSegment1"); } }
        }
        private TrackableCollection<RouteSegment> _routeSegment1;

        #endregion

        #region ChangeTracking

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            OnNavigationPropertyChanged(propertyName);
        }

        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null) _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get { return _changeTracker ?? (ChangeTracker = new ObjectChangeTracker()); }
            set
            {
                if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                _changeTracker = value;
                if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted) ClearNavigationProperties();
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }

        protected virtual void ClearNavigationProperties()
        {
            FlightLogLandingPoint.Clear();
            RouteSegment.Clear();
            RouteSegment1.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupFlightLogLandingPoint(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<FlightLogLandingPoint>(this, IsDeserializing, "FlightLogLandingPoint", e, item => item.RoutePoint = this, item => { if (ReferenceEquals(item.RoutePoint, this)) item.RoutePoint = null; });
        }

        private void FixupRouteSegment(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<RouteSegment>(this, IsDeserializing, "RouteSegment", e, item => item.RoutePoint = this, item => { if (ReferenceEquals(item.RoutePoint, this)) item.RoutePoint = null; });
        }

        private void FixupRouteSegment1(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<RouteSegment>(this, IsDeserializing, "RouteSegment1", e, item => item.RoutePoint1 = this, item => { if (ReferenceEquals(item.RoutePoint1, this)) item.RoutePoint1 = null; });
        }

        #endregion
    }
}
