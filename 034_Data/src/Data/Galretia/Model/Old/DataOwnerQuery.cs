using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the DataOwnerQuery set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class DataOwnerQuery : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid DataOwnerQueryId { get { return _dataOwnerQueryId; } set { if (_dataOwnerQueryId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "DataOwnerQueryId"); _dataOwnerQueryId = value; OnPropertyChanged("DataOwnerQueryId"); } } }
        private Guid _dataOwnerQueryId;

        [DataMember]
        public string EntityType { get { return _entityType; } set { if (_entityType != value) { _entityType = value; OnPropertyChanged("EntityType"); } } }
        private string _entityType;

        [DataMember]
        public string Property1Name { get { return _property1Name; } set { if (_property1Name != value) { _property1Name = value; OnPropertyChanged("Property1Name"); } } }
        private string _property1Name;

        [DataMember]
        public string Property2Name { get { return _property2Name; } set { if (_property2Name != value) { _property2Name = value; OnPropertyChanged("Property2Name"); } } }
        private string _property2Name;

        [DataMember]
        public string Property3Name { get { return _property3Name; } set { if (_property3Name != value) { _property3Name = value; OnPropertyChanged("Property3Name"); } } }
        private string _property3Name;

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
