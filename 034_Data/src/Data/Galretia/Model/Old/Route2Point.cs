using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the Route2Point set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Route2Point : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid Id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "Id"); _id = value; OnPropertyChanged("Id"); } } }
        private Guid _id;

        [DataMember]
        public Guid RouteId { get { return _routeId; } set { if (_routeId != value) { _routeId = value; OnPropertyChanged("RouteId"); } } }
        private Guid _routeId;

        [DataMember]
        public Guid RoutePointId { get { return _routePointId; } set { if (_routePointId != value) { _routePointId = value; OnPropertyChanged("RoutePointId"); } } }
        private Guid _routePointId;

        [DataMember]
        public Nullable<short> Number { get { return _number; } set { if (_number != value) { _number = value; OnPropertyChanged("Number"); } } }
        private Nullable<short> _number;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Route Route
        {
            get { return _route; }
            set { if (!ReferenceEquals(_route, value)) { _route = value; if (value != null && !IsDeserializing) RouteId = value.Id; OnNavigationPropertyChanged("Route"); } }
        }
        private Route _route;

        [DataMember]
        public RoutePoint RoutePoint
        {
            get { return _routePoint; }
            set { if (!ReferenceEquals(_routePoint, value)) { _routePoint = value; if (value != null && !IsDeserializing) RoutePointId = value.Id; OnNavigationPropertyChanged("RoutePoint"); } }
        }
        private RoutePoint _routePoint;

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
            Route = null;
            RoutePoint = null;
        }

        #endregion
    }
}
