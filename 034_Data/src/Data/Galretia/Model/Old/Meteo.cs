using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the Meteo set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Meteo : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid MeteoId { get { return _meteoId; } set { if (_meteoId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "MeteoId"); _meteoId = value; OnPropertyChanged("MeteoId"); } } }
        private Guid _meteoId;

        [DataMember]
        public Guid MeteostationId { get { return _meteostationId; } set { if (_meteostationId != value) { _meteostationId = value; OnPropertyChanged("MeteostationId"); } } }
        private Guid _meteostationId;

        [DataMember]
        public DateTime Date { get { return _date; } set { if (_date != value) { _date = value; OnPropertyChanged("Date"); } } }
        private DateTime _date;

        [DataMember]
        public Nullable<decimal> KPPONesterov { get { return _kPPONesterov; } set { if (_kPPONesterov != value) { _kPPONesterov = value; OnPropertyChanged("KPPONesterov"); } } }
        private Nullable<decimal> _kPPONesterov;

        [DataMember]
        public Nullable<decimal> KPONesterov { get { return _kPONesterov; } set { if (_kPONesterov != value) { _kPONesterov = value; OnPropertyChanged("KPONesterov"); } } }
        private Nullable<decimal> _kPONesterov;

        [DataMember]
        public Nullable<decimal> KPPOPV1 { get { return _kPPOPV1; } set { if (_kPPOPV1 != value) { _kPPOPV1 = value; OnPropertyChanged("KPPOPV1"); } } }
        private Nullable<decimal> _kPPOPV1;

        [DataMember]
        public Nullable<decimal> KPOPV1 { get { return _kPOPV1; } set { if (_kPOPV1 != value) { _kPOPV1 = value; OnPropertyChanged("KPOPV1"); } } }
        private Nullable<decimal> _kPOPV1;

        [DataMember]
        public Nullable<decimal> KPPOPV2 { get { return _kPPOPV2; } set { if (_kPPOPV2 != value) { _kPPOPV2 = value; OnPropertyChanged("KPPOPV2"); } } }
        private Nullable<decimal> _kPPOPV2;

        [DataMember]
        public Nullable<decimal> KPOPV2 { get { return _kPOPV2; } set { if (_kPOPV2 != value) { _kPOPV2 = value; OnPropertyChanged("KPOPV2"); } } }
        private Nullable<decimal> _kPOPV2;

        [DataMember]
        public Nullable<decimal> Precipitation { get { return _precipitation; } set { if (_precipitation != value) { _precipitation = value; OnPropertyChanged("Precipitation"); } } }
        private Nullable<decimal> _precipitation;

        [DataMember]
        public Nullable<double> Temperature { get { return _temperature; } set { if (_temperature != value) { _temperature = value; OnPropertyChanged("Temperature"); } } }
        private Nullable<double> _temperature;

        [DataMember]
        public Nullable<double> DewPoint { get { return _dewPoint; } set { if (_dewPoint != value) { _dewPoint = value; OnPropertyChanged("DewPoint"); } } }
        private Nullable<double> _dewPoint;

        [DataMember]
        public Nullable<int> WindAvg { get { return _windAvg; } set { if (_windAvg != value) { _windAvg = value; OnPropertyChanged("WindAvg"); } } }
        private Nullable<int> _windAvg;

        [DataMember]
        public Nullable<bool> IsForecast { get { return _isForecast; } set { if (_isForecast != value) { _isForecast = value; OnPropertyChanged("IsForecast"); } } }
        private Nullable<bool> _isForecast;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Meteostation Meteostation
        {
            get { return _meteostation; }
            set { if (!ReferenceEquals(_meteostation, value)) { var previousValue = _meteostation; _meteostation = value; FixupMeteostation(previousValue); OnNavigationPropertyChanged("Meteostation"); } }
        }
        private Meteostation _meteostation;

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
            Meteostation = null;
        }

        #endregion

        #region Association Fixup

        private void FixupMeteostation(Meteostation previousValue)
        {
            if (IsDeserializing) return;
            if (Meteostation != null)
            {
                MeteostationId = Meteostation.MeteostationId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Meteostation", previousValue, Meteostation);
        }

        #endregion
    }
}
