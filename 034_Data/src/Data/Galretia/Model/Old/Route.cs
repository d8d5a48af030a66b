using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the Route set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Route : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid Id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "Id"); _id = value; OnPropertyChanged("Id"); } } }
        private Guid _id;

        [DataMember]
        public string Name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("Name"); } } }
        private string _name;

        [DataMember]
        public bool IsActive { get { return _isActive; } set { if (_isActive != value) { _isActive = value; OnPropertyChanged("IsActive"); } } }
        private bool _isActive;

        [DataMember]
        public Nullable<decimal> LengthFlight { get { return _lengthFlight; } set { if (_lengthFlight != value) { _lengthFlight = value; OnPropertyChanged("LengthFlight"); } } }
        private Nullable<decimal> _lengthFlight;

        [DataMember]
        public Nullable<decimal> TimeFlight { get { return _timeFlight; } set { if (_timeFlight != value) { _timeFlight = value; OnPropertyChanged("TimeFlight"); } } }
        private Nullable<decimal> _timeFlight;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<FlightLog> FlightLog
        {
            get { return _flightLog ?? (_flightLog = ObjectWithChangeTrackerExtensions.SetCollection(this, _flightLog, new TrackableCollection<FlightLog>(), FixupFlightLog)); }
            set { if (!ReferenceEquals(_flightLog, value)) { _flightLog = ObjectWithChangeTrackerExtensions.SetCollection(this, _flightLog, value, FixupFlightLog); OnNavigationPropertyChanged("FlightLog"); } }
        }
        private TrackableCollection<FlightLog> _flightLog;

        /// <summary>
        /// Points of the route with their order (Number).
        /// </summary>
        [DataMember]
        public TrackableCollection<Route2Point> Route2Point
        {
            get { return _route2Point ?? (_route2Point = ObjectWithChangeTrackerExtensions.SetCollection(this, _route2Point, new TrackableCollection<Route2Point>(), FixupRoute2Point)); }
            set { if (!ReferenceEquals(_route2Point, value)) { _route2Point = ObjectWithChangeTrackerExtensions.SetCollection(this, _route2Point, value, FixupRoute2Point); OnNavigationPropertyChanged("Route2Point"); } }
        }
        private TrackableCollection<Route2Point> _route2Point;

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
            FlightLog.Clear();
            Route2Point.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupFlightLog(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<FlightLog>(this, IsDeserializing, "FlightLog", e, item => item.Route = this, item => { if (ReferenceEquals(item.Route, this)) item.Route = null; });
        }

        private void FixupRoute2Point(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Route2Point>(this, IsDeserializing, "Route2Point", e, item => item.Route = this, item => { if (ReferenceEquals(item.Route, this)) item.Route = null; });
        }

        #endregion
    }
}
