/*
 * Models a technic-availability entry that belongs to an AvailabilityResources record, with a
 * count and links to a TechnicType and a FireFightingFormation. Each link is held both as a Guid
 * key and as a navigation reference. Setters keep each key and reference in agreement and report
 * changes to the ObjectChangeTracker. The AvailabilityResources fixup also keeps this entry in the
 * parent's AvailabilityTechnic collection, working with the parent's collection handler. The
 * parent subscribes HandleCascadeDelete to its own tracker, so deleting the parent marks this
 * entry deleted. Deserialization pauses the reconciliation and enables tracking at the end.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true preserves shared parent, type and formation instances across serialization;
    /// the KnownType list names the types reachable from its members.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(AvailabilityTechnic))]
    [KnownType(typeof(AvailabilityResources))]
    [KnownType(typeof(TechnicType))]
    [KnownType(typeof(FireFightingFormation))]
    public class AvailabilityTechnic: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid AvailabilityTechnicId
        {
            get
            { return _availabilityTechnicId; }
            set
            {
                // Assigning the value already held skips the whole block. Otherwise the key is
                // refused only for a tracked object outside the Added state.
                if (_availabilityTechnicId != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'AvailabilityTechnicId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _availabilityTechnicId = value;
                    OnPropertyChanged("AvailabilityTechnicId");
                }
            }
        }
        private System.Guid _availabilityTechnicId;
    
        [DataMember]
        public System.Guid AvailabilityResourcesId
        {
            get
            { return _availabilityResourcesId; }
            set
            {
                if (_availabilityResourcesId != value)
                {
                    // The previous parent key goes to the tracker before the change.
                    ChangeTracker.RecordOriginalValue("AvailabilityResourcesId", _availabilityResourcesId);
                    // A parent whose key differs from the new value is detached. That runs
                    // FixupAvailabilityResources, which removes this entry from the old parent's
                    // AvailabilityTechnic collection and, with the reference now null, leaves this
                    // key alone.
                    if (!IsDeserializing)
                    {
                        if (AvailabilityResources != null && AvailabilityResources.AvailabilityResourcesId != value)
                        {
                            AvailabilityResources = null;
                        }
                    }
                    _availabilityResourcesId = value;
                    OnPropertyChanged("AvailabilityResourcesId");
                }
            }
        }
        private System.Guid _availabilityResourcesId;
    
        [DataMember]
        public System.Guid TechnicTypeId
        {
            get
            { return _technicTypeId; }
            set
            {
                if (_technicTypeId != value)
                {
                    // Same key-and-reference reconciliation as AvailabilityResourcesId, applied to
                    // TechnicType.
                    ChangeTracker.RecordOriginalValue("TechnicTypeId", _technicTypeId);
                    if (!IsDeserializing)
                    {
                        if (TechnicType != null && TechnicType.TechnicTypeId != value)
                        {
                            TechnicType = null;
                        }
                    }
                    _technicTypeId = value;
                    OnPropertyChanged("TechnicTypeId");
                }
            }
        }
        private System.Guid _technicTypeId;
    
        [DataMember]
        public int Count
        {
            get
            { return _count; }
            set
            {
                // Any int is stored as given; a change marks the object Modified unless it is
                // Added or Deleted.
                if (_count != value)
                {
                    _count = value;
                    OnPropertyChanged("Count");
                }
            }
        }
        private int _count;
    
        [DataMember]
        public System.Guid FireFightingFormationId
        {
            get
            { return _fireFightingFormationId; }
            set
            {
                if (_fireFightingFormationId != value)
                {
                    // Same key-and-reference reconciliation as AvailabilityResourcesId, applied to
                    // FireFightingFormation.
                    ChangeTracker.RecordOriginalValue("FireFightingFormationId", _fireFightingFormationId);
                    if (!IsDeserializing)
                    {
                        if (FireFightingFormation != null && FireFightingFormation.FireFightingFormationId != value)
                        {
                            FireFightingFormation = null;
                        }
                    }
                    _fireFightingFormationId = value;
                    OnPropertyChanged("FireFightingFormationId");
                }
            }
        }
        private System.Guid _fireFightingFormationId;
    
        public override bool Equals(object obj)
        {
            var other = obj as AvailabilityTechnic;
            // Null, other types and comparisons during deserialization use reference identity
            // through object.Equals.
            if (other == null || IsDeserializing)
                return base.Equals(obj);

            // An empty key is not yet assigned, so such objects compare by reference.
            if (this.AvailabilityTechnicId != Guid.Empty)
                return this.AvailabilityTechnicId.Equals(other.AvailabilityTechnicId);
            else
                return ReferenceEquals(this, other);
        }
    
        public override int GetHashCode()
        {
            // The hash follows Equals: the key's hash once a key is assigned, the identity hash
            // while the key is Guid.Empty.
            if (this.AvailabilityTechnicId != Guid.Empty)
                return this.AvailabilityTechnicId.GetHashCode();
            else
                return base.GetHashCode();
        }

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public AvailabilityResources AvailabilityResources
        {
            get
            { return _availabilityResources; }
            set
            {
                // The comparison is by reference, and the field is set before the fixup. When the
                // fixup adds this entry to the parent's collection, the parent's handler assigns
                // the same parent back; this setter then sees no change, which stops the cycle.
                if (!ReferenceEquals(_availabilityResources, value))
                {
    
                    var previousValue = _availabilityResources;
                    _availabilityResources = value;
                    FixupAvailabilityResources(previousValue);
                    OnNavigationPropertyChanged("AvailabilityResources");
                }
            }
        }
        private AvailabilityResources _availabilityResources;
    
        [DataMember]
        public TechnicType TechnicType
        {
            get
            { return _technicType; }
            set
            {
                if (!ReferenceEquals(_technicType, value))
                {
    
                    // The previous value is kept for the fixup's original-value record.
                    var previousValue = _technicType;
                    _technicType = value;
                    FixupTechnicType(previousValue);
                    OnNavigationPropertyChanged("TechnicType");
                }
            }
        }
        private TechnicType _technicType;
    
        [DataMember]
        public FireFightingFormation FireFightingFormation
        {
            get
            { return _fireFightingFormation; }
            set
            {
                if (!ReferenceEquals(_fireFightingFormation, value))
                {
    
                    // The previous value is kept for the fixup's original-value record.
                    var previousValue = _fireFightingFormation;
                    _fireFightingFormation = value;
                    FixupFireFightingFormation(previousValue);
                    OnNavigationPropertyChanged("FireFightingFormation");
                }
            }
        }
        private FireFightingFormation _fireFightingFormation;

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept; any other state becomes Modified on a primitive property
            // change.
            if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            // Navigation changes notify listeners only; the fixups report them to the tracker.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Listeners subscribe through an INotifyPropertyChanged reference, since the backing event
        /// is private.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // A tracker is created and subscribed on first access.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Swapping trackers moves the HandleObjectStateChanging subscription to the new
                // one.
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
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Handles the internal object tracking state change event to clear navigation properties when the object is deleted.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a transition to Deleted clears the links.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Deserialization Methods
    
        /// <summary>
        /// Set only while the serializer fills this object; setters and fixups then keep restored
        /// values as they arrive.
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
            // Tracking is enabled once all members are restored.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        #endregion
        #region State Management
    
        /// <summary>
        /// The parent's FixupAvailabilityTechnic subscribes this to the parent's
        /// ObjectStateChanging, and removes it when this entry leaves the collection. When the
        /// parent moves to Deleted, this entry is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion
    
        #region Private Methods
    
        /// <summary>
        /// Clears the navigation properties when the object is marked as deleted.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Setting AvailabilityResources to null takes this entry out of the parent's
            // collection through the fixup. All three keys keep their last values.
            AvailabilityResources = null;
            TechnicType = null;
            FireFightingFormation = null;
        }

        #endregion
        #region Association Fixup
    
        private void FixupAvailabilityResources(AvailabilityResources previousValue)
        {
            // During deserialization the serializer restores links and collections itself.
            if (IsDeserializing)
            {
                return;
            }
    
            // Leaving the old parent: the Contains check prevents a second removal when the
            // parent's own handler started this change.
            if (previousValue != null && previousValue.AvailabilityTechnic.Contains(this))
            {
                previousValue.AvailabilityTechnic.Remove(this);
            }
    
            // Joining the new parent: the Contains check prevents a second add when the parent's
            // collection started the change. Trace for t.AvailabilityResources = r:
            // r.AvailabilityTechnic gains t, r's handler assigns r to t again, which is a no-op,
            // and AvailabilityResourcesId then takes r's key.
            if (AvailabilityResources != null)
            {
                if (!AvailabilityResources.AvailabilityTechnic.Contains(this))
                {
                    AvailabilityResources.AvailabilityTechnic.Add(this);
                }
                AvailabilityResourcesId = AvailabilityResources.AvailabilityResourcesId;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Re-linking the originally recorded parent drops the original-value entry; any
                // other change records the previous parent.
                if (ChangeTracker.OriginalValues.ContainsKey("AvailabilityResources")
                    && ChangeTracker.OriginalValues["AvailabilityResources"] == AvailabilityResources)
                {
                    ChangeTracker.OriginalValues.Remove("AvailabilityResources");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("AvailabilityResources", previousValue);
                }
                // A newly linked parent that is not yet tracked starts tracking too.
                if (AvailabilityResources != null && !AvailabilityResources.ChangeTracker.ChangeTrackingEnabled)
                {
                    AvailabilityResources.StartTracking();
                }
            }
        }
    
        private void FixupTechnicType(TechnicType previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // TechnicTypeId follows a non-null TechnicType; clearing the reference keeps the key.
            if (TechnicType != null)
            {
                TechnicTypeId = TechnicType.TechnicTypeId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Changing back to the recorded original removes the entry; otherwise the previous
                // TechnicType is recorded. For example, A to B records A, and B back to A clears
                // it.
                if (ChangeTracker.OriginalValues.ContainsKey("TechnicType")
                    && ChangeTracker.OriginalValues["TechnicType"] == TechnicType)
                {
                    ChangeTracker.OriginalValues.Remove("TechnicType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TechnicType", previousValue);
                }
                // A newly linked TechnicType that is not yet tracked starts tracking.
                if (TechnicType != null && !TechnicType.ChangeTracker.ChangeTrackingEnabled)
                {
                    TechnicType.StartTracking();
                }
            }
        }
    
        private void FixupFireFightingFormation(FireFightingFormation previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // FireFightingFormationId follows a non-null FireFightingFormation; clearing the
            // reference keeps the key.
            if (FireFightingFormation != null)
            {
                FireFightingFormationId = FireFightingFormation.FireFightingFormationId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same undo-or-record rule as for TechnicType.
                if (ChangeTracker.OriginalValues.ContainsKey("FireFightingFormation")
                    && ChangeTracker.OriginalValues["FireFightingFormation"] == FireFightingFormation)
                {
                    ChangeTracker.OriginalValues.Remove("FireFightingFormation");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FireFightingFormation", previousValue);
                }
                if (FireFightingFormation != null && !FireFightingFormation.ChangeTracker.ChangeTrackingEnabled)
                {
                    FireFightingFormation.StartTracking();
                }
            }
        }

        #endregion
    }
}
