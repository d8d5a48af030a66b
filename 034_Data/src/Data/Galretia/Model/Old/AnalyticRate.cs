using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the AnalyticRate set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class AnalyticRate : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid AnalyticRateId { get { return _analyticRateId; } set { if (_analyticRateId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "AnalyticRateId"); _analyticRateId = value; OnPropertyChanged("AnalyticRateId"); } } }
        private Guid _analyticRateId;

        [DataMember]
        public Guid TerId { get { return _terId; } set { if (_terId != value) { _terId = value; OnPropertyChanged("TerId"); } } }
        private Guid _terId;

        [DataMember]
        public DateTime Date { get { return _date; } set { if (_date != value) { _date = value; OnPropertyChanged("Date"); } } }
        private DateTime _date;

        [DataMember]
        public Nullable<int> ActiveFire { get { return _activeFire; } set { if (_activeFire != value) { _activeFire = value; OnPropertyChanged("ActiveFire"); } } }
        private Nullable<int> _activeFire;

        [DataMember]
        public Nullable<int> FoundThisDayFire { get { return _foundThisDayFire; } set { if (_foundThisDayFire != value) { _foundThisDayFire = value; OnPropertyChanged("FoundThisDayFire"); } } }
        private Nullable<int> _foundThisDayFire;

        [DataMember]
        public Nullable<int> LokFire { get { return _lokFire; } set { if (_lokFire != value) { _lokFire = value; OnPropertyChanged("LokFire"); } } }
        private Nullable<int> _lokFire;

        [DataMember]
        public Nullable<int> LikvFire { get { return _likvFire; } set { if (_likvFire != value) { _likvFire = value; OnPropertyChanged("LikvFire"); } } }
        private Nullable<int> _likvFire;

        [DataMember]
        public Nullable<int> LikvPrevDateFire { get { return _likvPrevDateFire; } set { if (_likvPrevDateFire != value) { _likvPrevDateFire = value; OnPropertyChanged("LikvPrevDateFire"); } } }
        private Nullable<int> _likvPrevDateFire;

        [DataMember]
        public Nullable<int> BigFire { get { return _bigFire; } set { if (_bigFire != value) { _bigFire = value; OnPropertyChanged("BigFire"); } } }
        private Nullable<int> _bigFire;

        [DataMember]
        public Nullable<decimal> FoundSquare { get { return _foundSquare; } set { if (_foundSquare != value) { _foundSquare = value; OnPropertyChanged("FoundSquare"); } } }
        private Nullable<decimal> _foundSquare;

        [DataMember]
        public Nullable<decimal> PokSquare { get { return _pokSquare; } set { if (_pokSquare != value) { _pokSquare = value; OnPropertyChanged("PokSquare"); } } }
        private Nullable<decimal> _pokSquare;

        [DataMember]
        public Nullable<decimal> NepokSquare { get { return _nepokSquare; } set { if (_nepokSquare != value) { _nepokSquare = value; OnPropertyChanged("NepokSquare"); } } }
        private Nullable<decimal> _nepokSquare;

        [DataMember]
        public Nullable<decimal> VerhSquare { get { return _verhSquare; } set { if (_verhSquare != value) { _verhSquare = value; OnPropertyChanged("VerhSquare"); } } }
        private Nullable<decimal> _verhSquare;

        [DataMember]
        public Nullable<decimal> NelesSquare { get { return _nelesSquare; } set { if (_nelesSquare != value) { _nelesSquare = value; OnPropertyChanged("NelesSquare"); } } }
        private Nullable<decimal> _nelesSquare;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Region the rates belong to (TerId).
        /// </summary>
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    _ter = value;
                    if (value != null && !IsDeserializing) TerId = value.TerId;
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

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
            Ter = null;
        }

        #endregion
    }
}
