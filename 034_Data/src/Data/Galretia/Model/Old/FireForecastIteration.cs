using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the FireForecastIteration set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class FireForecastIteration : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid Id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "Id"); _id = value; OnPropertyChanged("Id"); } } }
        private Guid _id;

        [DataMember]
        public DateTime Date { get { return _date; } set { if (_date != value) { _date = value; OnPropertyChanged("Date"); } } }
        private DateTime _date;

        [DataMember]
        public string WktPolygon { get { return _wktPolygon; } set { if (_wktPolygon != value) { _wktPolygon = value; OnPropertyChanged("WktPolygon"); } } }
        private string _wktPolygon;

        [DataMember]
        public Guid FireForecastId { get { return _fireForecastId; } set { if (_fireForecastId != value) { _fireForecastId = value; OnPropertyChanged("FireForecastId"); } } }
        private Guid _fireForecastId;

        [DataMember]
        public Nullable<double> Area { get { return _area; } set { if (_area != value) { _area = value; OnPropertyChanged("Area"); } } }
        private Nullable<double> _area;

        #endregion

        #region Navigation Properties

        [DataMember]
        public FireForecast FireForecast
        {
            get { return _fireForecast; }
            set { if (!ReferenceEquals(_fireForecast, value)) { var previousValue = _fireForecast; _fireForecast = value; FixupFireForecast(previousValue); OnNavigationPropertyChanged("FireForecast"); } }
        }
        private FireForecast _fireForecast;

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
            FireForecast = null;
        }

        #endregion

        #region Association Fixup

        private void FixupFireForecast(FireForecast previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.FireForecastIteration.Contains(this))
            {
                previousValue.FireForecastIteration.Remove(this);
            }
            if (FireForecast != null)
            {
                if (!FireForecast.FireForecastIteration.Contains(this))
                {
                    FireForecast.FireForecastIteration.Add(this);
                }
                FireForecastId = FireForecast.Id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "FireForecast", previousValue, FireForecast);
        }

        #endregion
    }
}
