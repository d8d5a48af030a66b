/*
 * Models a link record that holds a leaseholder key and a LeaseType reference, with the same
 * change-tracking scheme as Leaseholder. Its LeaseholderId is written from outside by
 * Leaseholder.FixupLeaseholderLeaseType, and it keeps no reference back to the leaseholder.
 * FixupLeaseType and the LeaseTypeId setter keep the LeaseType reference and its key in step. The
 * leaseholder subscribes HandleCascadeDelete to its own tracker, so a move to Deleted there marks
 * this record Deleted too.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    [KnownType(typeof(LeaseholderLeaseType))]
    [KnownType(typeof(LeaseType))]
    public class LeaseholderLeaseType: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid LeaseholderLeaseTypeId
        {
            get { return _leaseholderLeaseTypeId; }
            set
            {
                if (_leaseholderLeaseTypeId != value)
                {
                    // While tracked in any state but Added, a different key throws; an equal value
                    // returns early and never throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'LeaseholderLeaseTypeId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _leaseholderLeaseTypeId = value;
                    OnPropertyChanged("LeaseholderLeaseTypeId");
                }
            }
        }
        private System.Guid _leaseholderLeaseTypeId;
    
        [DataMember]
        public System.Guid LeaseholderId
        {
            get { return _leaseholderId; }
            set
            {
                if (_leaseholderId != value)
                {
                    // No reference is checked here, because the class holds only the key of its
                    // leaseholder.
                    ChangeTracker.RecordOriginalValue("LeaseholderId", _leaseholderId);
                    _leaseholderId = value;
                    OnPropertyChanged("LeaseholderId");
                }
            }
        }
        private System.Guid _leaseholderId;
    
        [DataMember]
        public System.Guid LeaseTypeId
        {
            get { return _leaseTypeId; }
            set
            {
                if (_leaseTypeId != value)
                {
                    ChangeTracker.RecordOriginalValue("LeaseTypeId", _leaseTypeId);
                    if (!IsDeserializing)
                    {
                        // Example: with LeaseType.LeaseTypeId = A, setting LeaseTypeId = B drops
                        // LeaseType, and FixupLeaseType records the old reference; setting A again
                        // keeps it.
                        if (LeaseType != null && LeaseType.LeaseTypeId != value)
                        {
                            LeaseType = null;
                        }
                    }
                    _leaseTypeId = value;
                    OnPropertyChanged("LeaseTypeId");
                }
            }
        }
        private System.Guid _leaseTypeId;

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public LeaseType LeaseType
        {
            get { return _leaseType; }
            set
            {
                // The comparison is by reference, so a different instance with the same key still
                // reruns the fixup.
                if (!ReferenceEquals(_leaseType, value))
                {
                    var previousValue = _leaseType;
                    _leaseType = value;
                    FixupLeaseType(previousValue);
                    OnNavigationPropertyChanged("LeaseType");
                }
            }
        }
        private LeaseType _leaseType;

        #endregion
        #region ChangeTracking
        
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept. Any other state becomes Modified on a scalar change,
            // even one that restores an earlier value.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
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
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// The event is implemented explicitly, so it is reachable only through an
        /// INotifyPropertyChanged reference, not on the class type.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily and wired to HandleObjectStateChanging, so it is
                // never null when read.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler moves from the old tracker to the assigned one, so only the current
                // tracker can clear LeaseType.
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
            // On Deleted only LeaseType is cleared; LeaseTypeId and LeaseholderId keep their
            // values.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        public override bool Equals(object obj)
        {
            var other = obj as LeaseholderLeaseType;
            // Until deserialization finishes, or while the key is unset, equality is by reference,
            // so records with unset keys stay distinct.
            if (other == null || this.IsDeserializing || LeaseholderLeaseTypeId == Guid.Empty)
            {
                return base.Equals(obj);
            }

            return LeaseholderLeaseTypeId.Equals(other.LeaseholderLeaseTypeId);
        }

        public override int GetHashCode()
        {
            // The hash follows the key, matching Equals whenever the key is set.
            return LeaseholderLeaseTypeId.GetHashCode();
        }
        
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking starts only after all members are read, so later edits and fixups report to
            // the tracker.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // Any state other than Deleted is ignored, so ordinary edits to the leaseholder leave
            // this record alone.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        
        protected virtual void ClearNavigationProperties()
        {
            LeaseType = null;
        }

        #endregion
        #region Association Fixup
        
        private void FixupLeaseType(LeaseType previousValue)
        {
            // While deserializing, the reference and the key are left as read.
            if (IsDeserializing)
            {
                return;
            }
            
            // The key follows the reference only when one is set; clearing LeaseType leaves
            // LeaseTypeId unchanged. This record is not added to any collection on LeaseType.
            if (LeaseType != null)
            {
                LeaseTypeId = LeaseType.LeaseTypeId;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original LeaseType is the instance now assigned, the edit is
                // undone and the entry removed; otherwise the previous value goes to
                // RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("LeaseType")
                    && ChangeTracker.OriginalValues["LeaseType"] == LeaseType)
                {
                    ChangeTracker.OriginalValues.Remove("LeaseType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("LeaseType", previousValue);
                }
                // A linked LeaseType that is not yet tracking is started along with this record.
                if (LeaseType != null && !LeaseType.ChangeTracker.ChangeTrackingEnabled)
                {
                    LeaseType.StartTracking();
                }
            }
        }

        #endregion
    }
}
