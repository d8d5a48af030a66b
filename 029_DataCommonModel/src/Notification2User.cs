using System;
using System.Runtime.Serialization;

namespace Data.Common.Model
{
    /// <summary>
    /// Row of the Notification2User set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Notification2User : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid Notification2UserId { get { return _notification2UserId; } set { if (_notification2UserId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "Notification2UserId"); _notification2UserId = value; OnPropertyChanged("Notification2UserId"); } } }
        private Guid _notification2UserId;

        [DataMember]
        public Guid NotificationId
        {
            get { return _notificationId; }
            set
            {
                if (_notificationId != value)
                {
                    ChangeTracker.RecordOriginalValue("NotificationId", _notificationId);
                    if (!IsDeserializing && Notification != null && Notification.NotificationId != value) Notification = null;
                    _notificationId = value;
                    OnPropertyChanged("NotificationId");
                }
            }
        }
        private Guid _notificationId;

        [DataMember]
        public Guid UserId
        {
            get { return _userId; }
            set
            {
                if (_userId != value)
                {
                    ChangeTracker.RecordOriginalValue("UserId", _userId);
                    if (!IsDeserializing && User != null && User.UserId != value) User = null;
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }
        private Guid _userId;

        [DataMember]
        public Nullable<DateTime> DateRead { get { return _dateRead; } set { if (_dateRead != value) { _dateRead = value; OnPropertyChanged("DateRead"); } } }
        private Nullable<DateTime> _dateRead;

        [DataMember]
        public Nullable<bool> IsRealRead { get { return _isRealRead; } set { if (_isRealRead != value) { _isRealRead = value; OnPropertyChanged("IsRealRead"); } } }
        private Nullable<bool> _isRealRead;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Notification Notification
        {
            get { return _notification; }
            set { if (!ReferenceEquals(_notification, value)) { var previousValue = _notification; _notification = value; FixupNotification(previousValue); OnNavigationPropertyChanged("Notification"); } }
        }
        private Notification _notification;

        [DataMember]
        public User User
        {
            get { return _user; }
            set { if (!ReferenceEquals(_user, value)) { var previousValue = _user; _user = value; FixupUser(previousValue); OnNavigationPropertyChanged("User"); } }
        }
        private User _user;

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
            Notification = null;
            User = null;
        }

        #endregion

        #region Association Fixup

        private void FixupNotification(Notification previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Notification2User.Contains(this))
            {
                previousValue.Notification2User.Remove(this);
            }
            if (Notification != null)
            {
                if (!Notification.Notification2User.Contains(this))
                {
                    Notification.Notification2User.Add(this);
                }
                NotificationId = Notification.NotificationId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Notification", previousValue, Notification);
        }

        private void FixupUser(User previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Notification2User.Contains(this))
            {
                previousValue.Notification2User.Remove(this);
            }
            if (User != null)
            {
                if (!User.Notification2User.Contains(this))
                {
                    User.Notification2User.Add(this);
                }
                UserId = User.UserId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "User", previousValue, User);
        }

        #endregion
    }
}
