/*
 * Holds one access-list entry (a key, an object reference given as ObjectId, ObjectType and
 * ObjectGuid, an AccessActionId and a UserGroupId) and keeps it in step with its change tracker
 * and its UserGroup. Every property setter runs only on a real change. Scalar setters call
 * OnPropertyChanged, which marks the tracker Modified and raises PropertyChanged. Setting
 * UserGroup or UserGroupId goes through FixupUserGroup, which keeps the group's AccessList
 * collection, the foreign key and the tracker's original values consistent. The serialization
 * callbacks suspend that fixup while an instance is being read and switch tracking on once it is
 * complete.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using Torsalin;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference = true makes the serializer write shared instances as references, so the
    /// AccessList–UserGroup cycle (this.UserGroup and UserGroup.AccessList) is emitted once instead
    /// of recursing.
    /// </summary>
    [KnownType(typeof(AccessList))]
    [KnownType(typeof(UserGroup))]
    [DataContract(IsReference = true)]
    public class AccessList : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid AccessListId
        {
            get { return _accessListId; }
            set
            {
                if (_accessListId != value)
                {
                    // A key may change only while untracked or in the Added state. For example,
                    // setting a new Guid on a tracked Unchanged entry throws here, and the stored
                    // key stays as it was.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'AccessListId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _accessListId = value;
                    OnPropertyChanged("AccessListId");
                }
            }
        }
        private System.Guid _accessListId;
    
        [DataMember]
        public string ObjectId
        {
            get { return _objectId; }
            set
            {
                if (_objectId != value)
                {
                    _objectId = value;
                    OnPropertyChanged("ObjectId");
                }
            }
        }
        private string _objectId;
    
        [DataMember]
        public string ObjectType
        {
            get { return _objectType; }
            set
            {
                if (_objectType != value)
                {
                    _objectType = value;
                    OnPropertyChanged("ObjectType");
                }
            }
        }
        private string _objectType;
    
        [DataMember]
        public int AccessActionId
        {
            get { return _accessActionId; }
            set
            {
                if (_accessActionId != value)
                {
                    _accessActionId = value;
                    OnPropertyChanged("AccessActionId");
                }
            }
        }
        private int _accessActionId;
    
        [DataMember]
        public System.Guid UserGroupId
        {
            get { return _userGroupId; }
            set
            {
                if (_userGroupId != value)
                {
                    // The old foreign key is handed to the tracker before the field is
                    // overwritten, so the value from before the change is what it receives.
                    ChangeTracker.RecordOriginalValue("UserGroupId", _userGroupId);
                    // Drops a loaded UserGroup whose key no longer matches, so the reference and
                    // UserGroupId never point at different groups. This is skipped while
                    // deserializing because the members being restored are not yet consistent with
                    // each other.
                    if (!IsDeserializing)
                    {
                        if (UserGroup != null && UserGroup.UserGroupId != value)
                        {
                            UserGroup = null;
                        }
                    }
                    _userGroupId = value;
                    OnPropertyChanged("UserGroupId");
                }
            }
        }
        private System.Guid _userGroupId;
    
        [DataMember]
        public Nullable<System.Guid> ObjectGuid
        {
            get { return _objectGuid; }
            set
            {
                if (_objectGuid != value)
                {
                    _objectGuid = value;
                    OnPropertyChanged("ObjectGuid");
                }
            }
        }
        private Nullable<System.Guid> _objectGuid;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public UserGroup UserGroup
        {
            get { return _userGroup; }
            set
            {
                // Identity is compared rather than Equals, because Equals matches by key and would
                // treat two distinct instances with the same key as no change.
                if (!ReferenceEquals(_userGroup, value))
                {
                    var previousValue = _userGroup;
                    _userGroup = value;
                    // Fixup runs before the event, so listeners already see the group's collection
                    // and UserGroupId updated.
                    FixupUserGroup(previousValue);
                    OnNavigationPropertyChanged("UserGroup");
                }
            }
        }
        private UserGroup _userGroup;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged becomes Modified, while Added and Deleted are kept, so a new or removed
            // entry is not downgraded to an update.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Does not touch the tracker state. A reference change reaches it through the UserGroupId
        /// setter that FixupUserGroup calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily and subscribed once, so the first read of
                // ChangeTracker from anywhere wires up deletion handling.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is detached from the old tracker so that a replaced tracker can no
                // longer clear this entity's navigation properties.
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // On deletion the UserGroup is set to null, which through FixupUserGroup removes this
            // entry from the group's AccessList.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Association Fixup
    
        private void FixupUserGroup(UserGroup previousValue)
        {
            // During deserialization the collections and keys are restored directly, so no
            // cross-updates are made.
            if (IsDeserializing)
            {
                return;
            }
    
            // Keeps both sides of the association matched: the entry leaves the old group's
            // collection, joins the new one, and copies the new group's key into UserGroupId.
            if (previousValue != null && previousValue.AccessList.Contains(this))
            {
                previousValue.AccessList.Remove(this);
            }
    
            if (UserGroup != null)
            {
                if (!UserGroup.AccessList.Contains(this))
                {
                    UserGroup.AccessList.Add(this);
                }
                if (UserGroupId != UserGroup.UserGroupId)
                {
                    UserGroupId = UserGroup.UserGroupId;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reverting to the recorded original drops the entry. For example, changing the
                // group from A to B passes A to RecordOriginalValue, and changing it back from B
                // to A then removes the "UserGroup" entry.
                if (ChangeTracker.OriginalValues.ContainsKey("UserGroup")
                    && (ChangeTracker.OriginalValues["UserGroup"] == UserGroup))
                {
                    ChangeTracker.OriginalValues.Remove("UserGroup");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UserGroup", previousValue);
                }
                // A newly attached group that is not yet tracked starts tracking, so both ends of
                // the link are tracked.
                if (UserGroup != null && !UserGroup.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)UserGroup).StartTracking();
                }
            }
        }

        #endregion

        #region Overriden methods

        public override bool Equals(object obj)
        {
            var other = obj as AccessList;
            // While deserializing, the key may not be set yet, so reference equality is used;
            // otherwise keyed collections could merge distinct objects. The same holds for an unset key.
            if (other == null || IsDeserializing || AccessListId == Guid.Empty)
            {
                return base.Equals(obj);
            }
 
            if (AccessListId != other.AccessListId) { return false; }
 
            return true;
        }
 
        /// <summary>
        /// Uses only the key. All instances with an unset key share one hash, which stays
        /// consistent with Equals, because those instances fall back to reference equality.
        /// </summary>
        public override int GetHashCode()
        {
            return AccessListId.GetHashCode();
        }

        #endregion
    
        #region Serialization
        /// <summary>
        /// This flag is true only between the OnDeserializing and OnDeserialized callbacks, and it
        /// gates fixup, the UserGroupId side effects and key-based equality.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
 
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
 
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only after every member has been read, so restoring the key does not
            // hit the key-change guard.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            UserGroup = null;
        }

        #endregion
    }
}
