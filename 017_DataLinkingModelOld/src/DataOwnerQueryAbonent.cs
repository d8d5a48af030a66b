using System;
using System.Runtime.Serialization;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// Row of the DataOwnerQueryAbonent set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class DataOwnerQueryAbonent : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid DataOwnerQueryAbonentId { get { return _dataOwnerQueryAbonentId; } set { if (_dataOwnerQueryAbonentId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "DataOwnerQueryAbonentId"); _dataOwnerQueryAbonentId = value; OnPropertyChanged("DataOwnerQueryAbonentId"); } } }
        private Guid _dataOwnerQueryAbonentId;

        [DataMember]
        public Guid DataOwnerQueryValueId { get { return _dataOwnerQueryValueId; } set { if (_dataOwnerQueryValueId != value) { ChangeTracker.RecordOriginalValue("DataOwnerQueryValueId", _dataOwnerQueryValueId); if (!IsDeserializing && DataOwnerQueryValue != null && DataOwnerQueryValue.DataOwnerQueryValueId != value) DataOwnerQueryValue = null; _dataOwnerQueryValueId = value; OnPropertyChanged("DataOwnerQueryValueId"); } } }
        private Guid _dataOwnerQueryValueId;

        [DataMember]
        public string AbonentId
        {
            get { return _abonentId; }
            set
            {
                if (_abonentId != value)
                {
                    ChangeTracker.RecordOriginalValue("AbonentId", _abonentId);
                    if (!IsDeserializing && C_Abonent != null && C_Abonent.id != value) C_Abonent = null;
                    _abonentId = value;
                    OnPropertyChanged("AbonentId");
                }
            }
        }
        private string _abonentId;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Abonent C_Abonent
        {
            get { return _c_Abonent; }
            set { if (!ReferenceEquals(_c_Abonent, value)) { var previousValue = _c_Abonent; _c_Abonent = value; FixupC_Abonent(previousValue); OnNavigationPropertyChanged("C_Abonent"); } }
        }
        private Abonent _c_Abonent;

        [DataMember]
        public DataOwnerQueryValue DataOwnerQueryValue
        {
            get { return _dataOwnerQueryValue; }
            set { if (!ReferenceEquals(_dataOwnerQueryValue, value)) { var previousValue = _dataOwnerQueryValue; _dataOwnerQueryValue = value; FixupDataOwnerQueryValue(previousValue); OnNavigationPropertyChanged("DataOwnerQueryValue"); } }
        }
        private DataOwnerQueryValue _dataOwnerQueryValue;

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
            C_Abonent = null;
            DataOwnerQueryValue = null;
        }

        #endregion

        #region Association Fixup

        private void FixupC_Abonent(Abonent previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.DataOwnerQueryAbonent.Contains(this))
            {
                previousValue.DataOwnerQueryAbonent.Remove(this);
            }
            if (C_Abonent != null)
            {
                if (!C_Abonent.DataOwnerQueryAbonent.Contains(this))
                {
                    C_Abonent.DataOwnerQueryAbonent.Add(this);
                }
                AbonentId = C_Abonent.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_Abonent", previousValue, C_Abonent);
        }

        private void FixupDataOwnerQueryValue(DataOwnerQueryValue previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.DataOwnerQueryAbonent.Contains(this))
            {
                previousValue.DataOwnerQueryAbonent.Remove(this);
            }
            if (DataOwnerQueryValue != null)
            {
                if (!DataOwnerQueryValue.DataOwnerQueryAbonent.Contains(this))
                {
                    DataOwnerQueryValue.DataOwnerQueryAbonent.Add(this);
                }
                DataOwnerQueryValueId = DataOwnerQueryValue.DataOwnerQueryValueId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "DataOwnerQueryValue", previousValue, DataOwnerQueryValue);
        }

        #endregion
    }
}
