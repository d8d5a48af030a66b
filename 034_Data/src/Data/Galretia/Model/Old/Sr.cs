using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the Sr set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Sr : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public decimal sr_kod { get { return _sr_kod; } set { if (_sr_kod != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "sr_kod"); _sr_kod = value; OnPropertyChanged("sr_kod"); } } }
        private decimal _sr_kod;

        [DataMember]
        public string sr_name { get { return _sr_name; } set { if (_sr_name != value) { _sr_name = value; OnPropertyChanged("sr_name"); } } }
        private string _sr_name;

        [DataMember]
        public string sr_sokr { get { return _sr_sokr; } set { if (_sr_sokr != value) { _sr_sokr = value; OnPropertyChanged("sr_sokr"); } } }
        private string _sr_sokr;

        [DataMember]
        public Nullable<decimal> act { get { return _act; } set { if (_act != value) { _act = value; OnPropertyChanged("act"); } } }
        private Nullable<decimal> _act;

        [DataMember]
        public Nullable<Guid> FireFightingResourceId { get { return _fireFightingResourceId; } set { if (_fireFightingResourceId != value) { _fireFightingResourceId = value; OnPropertyChanged("FireFightingResourceId"); } } }
        private Nullable<Guid> _fireFightingResourceId;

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
        }

        #endregion
    }
}
