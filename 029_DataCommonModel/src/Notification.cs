using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Common.Model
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
        public Nullable<Guid> NotificationGroupId
        {
            get { return _notificationGroupId; }
            set
            {
                if (_notificationGroupId != value)
                {
                    ChangeTracker.RecordOriginalValue("NotificationGroupId", _notificationGroupId);
                    if (!IsDeserializing && NotificationGroup != null && NotificationGroup.NotificationGroupId != value) NotificationGroup = null;
                    _notificationGroupId = value;
                    OnPropertyChanged("NotificationGroupId");
                }
            }
        }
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

        #region Navigation Properties

        [DataMember]
        public NotificationGroup NotificationGroup
        {
            get { return _notificationGroup; }
            set { if (!ReferenceEquals(_notificationGroup, value)) { var previousValue = _notificationGroup; _notificationGroup = value; FixupNotificationGroup(previousValue); OnNavigationPropertyChanged("NotificationGroup"); } }
        }
        private NotificationGroup _notificationGroup;

        [DataMember]
        public TrackableCollection<Notification2User> Notification2User
        {
            get { return _notification2User ?? (_notification2User = ObjectWithChangeTrackerExtensions.SetCollection(this, _notification2User, new TrackableCollection<Notification2User>(), FixupNotification2User)); }
            set { if (!ReferenceEquals(_notification2User, value)) { _notification2User = ObjectWithChangeTrackerExtensions.SetCollection(this, _notification2User, value, FixupNotification2User); OnNavigationPropertyChanged("Notification2User"); } }
        }
        private TrackableCollection<Notification2User> _notification2User;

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
            NotificationGroup = null;
            Notification2User.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupNotificationGroup(NotificationGroup previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Notification.Contains(this))
            {
                previousValue.Notification.Remove(this);
            }
            if (NotificationGroup != null)
            {
                if (!NotificationGroup.Notification.Contains(this))
                {
                    NotificationGroup.Notification.Add(this);
                }
                NotificationGroupId = NotificationGroup.NotificationGroupId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "NotificationGroup", previousValue, NotificationGroup);
        }

        private void FixupNotification2User(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Notification2User>(this, IsDeserializing, "Notification2User", e, item => item.Notification = this, item => { if (ReferenceEquals(item.Notification, this)) item.Notification = null; });
        }

        #endregion
    }
}
