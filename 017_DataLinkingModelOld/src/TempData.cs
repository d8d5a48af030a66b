using System;
using System.Runtime.Serialization;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// Row of the TempData set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class TempData : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid TempDataId { get { return _tempDataId; } set { if (_tempDataId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "TempDataId"); _tempDataId = value; OnPropertyChanged("TempDataId"); } } }
        private Guid _tempDataId;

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

        [DataMember]
        public string Data { get { return _data; } set { if (_data != value) { _data = value; OnPropertyChanged("Data"); } } }
        private string _data;

        [DataMember]
        public DateTime Date { get { return _date; } set { if (_date != value) { _date = value; OnPropertyChanged("Date"); } } }
        private DateTime _date;

        [DataMember]
        public string ObjectType { get { return _objectType; } set { if (_objectType != value) { _objectType = value; OnPropertyChanged("ObjectType"); } } }
        private string _objectType;

        [DataMember]
        public string ObjectId { get { return _objectId; } set { if (_objectId != value) { _objectId = value; OnPropertyChanged("ObjectId"); } } }
        private string _objectId;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Abonent C_Abonent
        {
            get { return _c_Abonent; }
            set { if (!ReferenceEquals(_c_Abonent, value)) { var previousValue = _c_Abonent; _c_Abonent = value; FixupC_Abonent(previousValue); OnNavigationPropertyChanged("C_Abonent"); } }
        }
        private Abonent _c_Abonent;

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

        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted();
        }

        protected virtual void ClearNavigationProperties()
        {
            C_Abonent = null;
        }

        #endregion

        #region Association Fixup

        private void FixupC_Abonent(Abonent previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.TempData.Contains(this))
            {
                previousValue.TempData.Remove(this);
            }
            if (C_Abonent != null)
            {
                if (!C_Abonent.TempData.Contains(this))
                {
                    C_Abonent.TempData.Add(this);
                }
                AbonentId = C_Abonent.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_Abonent", previousValue, C_Abonent);
        }

        #endregion
    }
}
