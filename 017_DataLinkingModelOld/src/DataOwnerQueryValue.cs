using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// Row of the DataOwnerQueryValue set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class DataOwnerQueryValue : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid DataOwnerQueryValueId { get { return _dataOwnerQueryValueId; } set { if (_dataOwnerQueryValueId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "DataOwnerQueryValueId"); _dataOwnerQueryValueId = value; OnPropertyChanged("DataOwnerQueryValueId"); } } }
        private Guid _dataOwnerQueryValueId;

        [DataMember]
        public Guid DataOwnerQueryId { get { return _dataOwnerQueryId; } set { if (_dataOwnerQueryId != value) { ChangeTracker.RecordOriginalValue("DataOwnerQueryId", _dataOwnerQueryId); if (!IsDeserializing && DataOwnerQuery != null && DataOwnerQuery.DataOwnerQueryId != value) DataOwnerQuery = null; _dataOwnerQueryId = value; OnPropertyChanged("DataOwnerQueryId"); } } }
        private Guid _dataOwnerQueryId;

        [DataMember]
        public string Property1Value { get { return _property1Value; } set { if (_property1Value != value) { _property1Value = value; OnPropertyChanged("Property1Value"); } } }
        private string _property1Value;

        [DataMember]
        public string Property2Value { get { return _property2Value; } set { if (_property2Value != value) { _property2Value = value; OnPropertyChanged("Property2Value"); } } }
        private string _property2Value;

        [DataMember]
        public string Property3Value { get { return _property3Value; } set { if (_property3Value != value) { _property3Value = value; OnPropertyChanged("Property3Value"); } } }
        private string _property3Value;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<DataOwnerQueryAbonent> DataOwnerQueryAbonent
        {
            get { return _dataOwnerQueryAbonent ?? (_dataOwnerQueryAbonent = ObjectWithChangeTrackerExtensions.SetCollection(this, _dataOwnerQueryAbonent, new TrackableCollection<DataOwnerQueryAbonent>(), FixupDataOwnerQueryAbonent)); }
            set { if (!ReferenceEquals(_dataOwnerQueryAbonent, value)) { _dataOwnerQueryAbonent = ObjectWithChangeTrackerExtensions.SetCollection(this, _dataOwnerQueryAbonent, value, FixupDataOwnerQueryAbonent); OnNavigationPropertyChanged("DataOwnerQueryAbonent"); } }
        }
        private TrackableCollection<DataOwnerQueryAbonent> _dataOwnerQueryAbonent;

        [DataMember]
        public DataOwnerQuery DataOwnerQuery
        {
            get { return _dataOwnerQuery; }
            set { if (!ReferenceEquals(_dataOwnerQuery, value)) { var previousValue = _dataOwnerQuery; _dataOwnerQuery = value; FixupDataOwnerQuery(previousValue); OnNavigationPropertyChanged("DataOwnerQuery"); } }
        }
        private DataOwnerQuery _dataOwnerQuery;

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
            DataOwnerQueryAbonent.Clear();
            DataOwnerQuery = null;
        }

        #endregion

        #region Association Fixup

        private void FixupDataOwnerQuery(DataOwnerQuery previousValue)
        {
            if (IsDeserializing) return;
            if (DataOwnerQuery != null)
            {
                DataOwnerQueryId = DataOwnerQuery.DataOwnerQueryId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "DataOwnerQuery", previousValue, DataOwnerQuery);
        }

        private void FixupDataOwnerQueryAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<DataOwnerQueryAbonent>(this, IsDeserializing, "DataOwnerQueryAbonent", e, item => item.DataOwnerQueryValue = this, item => { if (ReferenceEquals(item.DataOwnerQueryValue, this)) item.DataOwnerQueryValue = null; });
        }

        #endregion
    }
}
