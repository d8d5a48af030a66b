using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the Notification set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Notification : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid NotificationId { get { return _notificationId; } set { if (_notificationId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "NotificationId"); _notificationId = value; OnPropertyChanged("NotificationId"); } } }
        private Guid _notificationId;

        [DataMember]
        public Nullable<Guid> NotificationGroupId { get { return _notificationGroupId; } set { if (_notificationGroupId != value) { _notificationGroupId = value; OnPropertyChanged("NotificationGroupId"); } } }
        private Nullable<Guid> _notificationGroupId;

        [DataMember]
        public string Message { get { return _message; } set { if (_message != value) { _message = value; OnPropertyChanged("Message"); } } }
        private string _message;

        [DataMember]
        public bool IsMass { get { return _isMass; } set { if (_isMass != value) { _isMass = value; OnPropertyChanged("IsMass"); } } }
        private bool _isMass;

        [DataMember]
        public int Level { get { return _level; } set { if (_level != value) { _level = value; OnPropertyChanged("Level"); } } }
        private int _level;

        [DataMember]
        public DateTime Date { get { return _date; } set { if (_date != value) { _date = value; OnPropertyChanged("Date"); } } }
        private DateTime _date;

        [DataMember]
        public string MetaData { get { return _metaData; } set { if (_metaData != value) { _metaData = value; OnPropertyChanged("MetaData"); } } }
        private string _metaData;

        [DataMember]
        public Nullable<Guid> AuditId { get { return _auditId; } set { if (_auditId != value) { _auditId = value; OnPropertyChanged("AuditId"); } } }
        private Nullable<Guid> _auditId;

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
