using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Common.Model
{
    /// <summary>
    /// Row of the UserGroup set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class UserGroup : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid UserGroupId { get { return _userGroupId; } set { if (_userGroupId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "UserGroupId"); _userGroupId = value; OnPropertyChanged("UserGroupId"); } } }
        private Guid _userGroupId;

        [DataMember]
        public string Name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("Name"); } } }
        private string _name;

        [DataMember]
        public bool Active { get { return _active; } set { if (_active != value) { _active = value; OnPropertyChanged("Active"); } } }
        private bool _active;

        [DataMember]
        public string Description { get { return _description; } set { if (_description != value) { _description = value; OnPropertyChanged("Description"); } } }
        private string _description;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<AccessList> AccessList
        {
            get { return _accessList ?? (_accessList = ObjectWithChangeTrackerExtensions.SetCollection(this, _accessList, new TrackableCollection<AccessList>(), FixupAccessList)); }
            set { if (!ReferenceEquals(_accessList, value)) { _accessList = ObjectWithChangeTrackerExtensions.SetCollection(this, _accessList, value, FixupAccessList); OnNavigationPropertyChanged("AccessList"); } }
        }
        private TrackableCollection<AccessList> _accessList;

        [DataMember]
        public TrackableCollection<User> User
        {
            get { return _user ?? (_user = ObjectWithChangeTrackerExtensions.SetCollection(this, _user, new TrackableCollection<User>(), FixupUser)); }
            set { if (!ReferenceEquals(_user, value)) { _user = ObjectWithChangeTrackerExtensions.SetCollection(this, _user, value, FixupUser); OnNavigationPropertyChanged("User"); } }
        }
        private TrackableCollection<User> _user;

        [DataMember]
        public TrackableCollection<AccessListType> AccessListType
        {
            get { return _accessListType ?? (_accessListType = ObjectWithChangeTrackerExtensions.SetCollection(this, _accessListType, new TrackableCollection<AccessListType>(), FixupAccessListType)); }
            set { if (!ReferenceEquals(_accessListType, value)) { _accessListType = ObjectWithChangeTrackerExtensions.SetCollection(this, _accessListType, value, FixupAccessListType); OnNavigationPropertyChanged("AccessListType"); } }
        }
        private TrackableCollection<AccessListType> _accessListType;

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
            AccessList.Clear();
            User.Clear();
            AccessListType.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupAccessList(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<AccessList>(this, IsDeserializing, "AccessList", e, item => item.UserGroup = this, item => { if (ReferenceEquals(item.UserGroup, this)) item.UserGroup = null; });
        }

        private void FixupUser(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<User>(this, IsDeserializing, "User", e, item => { if (!item.UserGroup.Contains(this)) item.UserGroup.Add(this); }, item => { if (item.UserGroup.Contains(this)) item.UserGroup.Remove(this); });
        }

        private void FixupAccessListType(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<AccessListType>(this, IsDeserializing, "AccessListType", e, item => item.UserGroup = this, item => { if (ReferenceEquals(item.UserGroup, this)) item.UserGroup = null; });
        }

        #endregion
    }
}
