using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the FireForecast set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class FireForecast : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid Id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "Id"); _id = value; OnPropertyChanged("Id"); } } }
        private Guid _id;

        [DataMember]
        public string Name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("Name"); } } }
        private string _name;

        [DataMember]
        public Nullable<DateTime> StartDate { get { return _startDate; } set { if (_startDate != value) { _startDate = value; OnPropertyChanged("StartDate"); } } }
        private Nullable<DateTime> _startDate;

        [DataMember]
        public Nullable<decimal> HourCount { get { return _hourCount; } set { if (_hourCount != value) { _hourCount = value; OnPropertyChanged("HourCount"); } } }
        private Nullable<decimal> _hourCount;

        [DataMember]
        public Nullable<decimal> ArcMinimumLength { get { return _arcMinimumLength; } set { if (_arcMinimumLength != value) { _arcMinimumLength = value; OnPropertyChanged("ArcMinimumLength"); } } }
        private Nullable<decimal> _arcMinimumLength;

        [DataMember]
        public Nullable<decimal> ForecastTimeIncrement { get { return _forecastTimeIncrement; } set { if (_forecastTimeIncrement != value) { _forecastTimeIncrement = value; OnPropertyChanged("ForecastTimeIncrement"); } } }
        private Nullable<decimal> _forecastTimeIncrement;

        [DataMember]
        public Nullable<double> Temperature { get { return _temperature; } set { if (_temperature != value) { _temperature = value; OnPropertyChanged("Temperature"); } } }
        private Nullable<double> _temperature;

        [DataMember]
        public Nullable<decimal> Dewpoint { get { return _dewpoint; } set { if (_dewpoint != value) { _dewpoint = value; OnPropertyChanged("Dewpoint"); } } }
        private Nullable<decimal> _dewpoint;

        [DataMember]
        public Nullable<decimal> WindSpeed { get { return _windSpeed; } set { if (_windSpeed != value) { _windSpeed = value; OnPropertyChanged("WindSpeed"); } } }
        private Nullable<decimal> _windSpeed;

        [DataMember]
        public Nullable<decimal> WindAngle { get { return _windAngle; } set { if (_windAngle != value) { _windAngle = value; OnPropertyChanged("WindAngle"); } } }
        private Nullable<decimal> _windAngle;

        [DataMember]
        public string FiresId { get { return _firesId; } set { if (_firesId != value) { _firesId = value; OnPropertyChanged("FiresId"); } } }
        private string _firesId;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Fires Fires
        {
            get { return _fires; }
            set { if (!ReferenceEquals(_fires, value)) { var previousValue = _fires; _fires = value; FixupFires(previousValue); OnNavigationPropertyChanged("Fires"); } }
        }
        private Fires _fires;

        [DataMember]
        public TrackableCollection<FireForecastIteration> FireForecastIteration
        {
            get
            {
                if (_fireForecastIteration == null)
                {
                    _fireForecastIteration = new TrackableCollection<FireForecastIteration>();
                    _fireForecastIteration.CollectionChanged += FixupFireForecastIteration;
                }
                return _fireForecastIteration;
            }
        }
        private TrackableCollection<FireForecastIteration> _fireForecastIteration;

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
            Fires = null;
            FireForecastIteration.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupFires(Fires previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.FireForecast.Contains(this))
            {
                previousValue.FireForecast.Remove(this);
            }
            if (Fires != null)
            {
                if (!Fires.FireForecast.Contains(this))
                {
                    Fires.FireForecast.Add(this);
                }
                FiresId = Fires.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Fires", previousValue, Fires);
        }

        private void FixupFireForecastIteration(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (FireForecastIteration item in e.NewItems)
                {
                    item.FireForecast = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FireForecastIteration", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (FireForecastIteration item in e.OldItems)
                {
                    if (ReferenceEquals(item.FireForecast, this))
                    {
                        item.FireForecast = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FireForecastIteration", item);
                    }
                }
            }
        }

        #endregion
    }
}
