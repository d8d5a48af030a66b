using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the AccessListType set: the columns of its Galretia twin AccessListType1 or AccessListType and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class AccessListType : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid AccessListTypeId { get { return _accessListTypeId; } set { if (_accessListTypeId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "AccessListTypeId"); _accessListTypeId = value; OnPropertyChanged("AccessListTypeId"); } } }
        private Guid _accessListTypeId;

        [DataMember]
        public int AccessActionId { get { return _accessActionId; } set { if (_accessActionId != value) { _accessActionId = value; OnPropertyChanged("AccessActionId"); } } }
        private int _accessActionId;

        [DataMember]
        public Guid UserGroupId { get { return _userGroupId; } set { if (_userGroupId != value) { _userGroupId = value; OnPropertyChanged("UserGroupId"); } } }
        private Guid _userGroupId;

        [DataMember]
        public int ACLTypeId { get { return _aCLTypeId; } set { if (_aCLTypeId != value) { _aCLTypeId = value; OnPropertyChanged("ACLTypeId"); } } }
        private int _aCLTypeId;

        [DataMember]
        public string ObjectType { get { return _objectType; } set { if (_objectType != value) { _objectType = value; OnPropertyChanged("ObjectType"); } } }
        private string _objectType;

        [DataMember]
        public string PatternObjectType { get { return _patternObjectType; } set { if (_patternObjectType != value) { _patternObjectType = value; OnPropertyChanged("PatternObjectType"); } } }
        private string _patternObjectType;

        [DataMember]
        public string PatternObjectId { get { return _patternObjectId; } set { if (_patternObjectId != value) { _patternObjectId = value; OnPropertyChanged("PatternObjectId"); } } }
        private string _patternObjectId;

        [DataMember]
        public Nullable<Guid> PatternObjectGuid { get { return _patternObjectGuid; } set { if (_patternObjectGuid != value) { _patternObjectGuid = value; OnPropertyChanged("PatternObjectGuid"); } } }
        private Nullable<Guid> _patternObjectGuid;

        #endregion

        #region Navigation Properties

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
        }

        #endregion
    }
}
