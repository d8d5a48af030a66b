using System;
using System.Runtime.Serialization;

namespace Data.Common.Model
{
    /// <summary>
    /// Row of the Audit set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Audit : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid AuditId { get { return _auditId; } set { if (_auditId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "AuditId"); _auditId = value; OnPropertyChanged("AuditId"); } } }
        private Guid _auditId;

        [DataMember]
        public string ObjectType { get { return _objectType; } set { if (_objectType != value) { _objectType = value; OnPropertyChanged("ObjectType"); } } }
        private string _objectType;

        [DataMember]
        public string ObjectId { get { return _objectId; } set { if (_objectId != value) { _objectId = value; OnPropertyChanged("ObjectId"); } } }
        private string _objectId;

        [DataMember]
        public Nullable<Guid> ObjectGuid { get { return _objectGuid; } set { if (_objectGuid != value) { _objectGuid = value; OnPropertyChanged("ObjectGuid"); } } }
        private Nullable<Guid> _objectGuid;

        [DataMember]
        public Nullable<Guid> UserId { get { return _userId; } set { if (_userId != value) { _userId = value; OnPropertyChanged("UserId"); } } }
        private Nullable<Guid> _userId;

        [DataMember]
        public DateTime Date { get { return _date; } set { if (_date != value) { _date = value; OnPropertyChanged("Date"); } } }
        private DateTime _date;

        [DataMember]
        public int ActionId { get { return _actionId; } set { if (_actionId != value) { _actionId = value; OnPropertyChanged("ActionId"); } } }
        private int _actionId;

        [DataMember]
        public string Remark { get { return _remark; } set { if (_remark != value) { _remark = value; OnPropertyChanged("Remark"); } } }
        private string _remark;

        [DataMember]
        public string Changes { get { return _changes; } set { if (_changes != value) { _changes = value; OnPropertyChanged("Changes"); } } }
        private string _changes;

        [DataMember]
        public string EntityName { get { return _entityName; } set { if (_entityName != value) { _entityName = value; OnPropertyChanged("EntityName"); } } }
        private string _entityName;

        [DataMember]
        public Nullable<Guid> SourceId { get { return _sourceId; } set { if (_sourceId != value) { _sourceId = value; OnPropertyChanged("SourceId"); } } }
        private Nullable<Guid> _sourceId;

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
