using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the C_DataOwner set: the columns of its Galretia twin C_DataOwner1 or C_DataOwner and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class C_DataOwner : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public short nMessageType { get { return _nMessageType; } set { if (_nMessageType != value) { _nMessageType = value; OnPropertyChanged("nMessageType"); } } }
        private short _nMessageType;

        [DataMember]
        public string cColumnName1 { get { return _cColumnName1; } set { if (_cColumnName1 != value) { _cColumnName1 = value; OnPropertyChanged("cColumnName1"); } } }
        private string _cColumnName1;

        [DataMember]
        public string cColumnName2 { get { return _cColumnName2; } set { if (_cColumnName2 != value) { _cColumnName2 = value; OnPropertyChanged("cColumnName2"); } } }
        private string _cColumnName2;

        #endregion

        #region Navigation Properties

        [DataMember]
        public C_MessageType C_MessageType
        {
            get { return _c_MessageType; }
            set { if (!ReferenceEquals(_c_MessageType, value)) { var previousValue = _c_MessageType; _c_MessageType = value; FixupC_MessageType(previousValue); OnNavigationPropertyChanged("C_MessageType"); } }
        }
        private C_MessageType _c_MessageType;

        #endregion

        #region ChangeTracking

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            OnNavigationPropertyChanged(propertyName);
        }

        protected virtual void OnNavigationPropertyChanged(String propertyName) { if (_propertyChanged != null) _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); }

        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get { return _changeTracker ?? (ChangeTracker = new ObjectChangeTracker()); }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }

        // A parent that owns this row calls this when it is deleted: the row goes with it.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted(); }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }

        protected virtual void ClearNavigationProperties()
        {
            C_MessageType = null;
        }

        #endregion

        #region Association Fixup

        private void FixupC_MessageType(C_MessageType previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.C_DataOwner.Contains(this)) previousValue.C_DataOwner.Remove(this);
            if (C_MessageType != null && !C_MessageType.C_DataOwner.Contains(this)) C_MessageType.C_DataOwner.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_MessageType", previousValue, C_MessageType);
        }

        #endregion
    }
}
