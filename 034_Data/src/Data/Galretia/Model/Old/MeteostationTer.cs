/*
 * A change-tracked link entity joining a Ter to a Meteostation through Guid foreign keys,
 * serializable as a data contract. Assigning a foreign key drops a loaded reference whose key no
 * longer matches, and assigning a reference copies its key back into the foreign key, so the two
 * stay aligned without looping. Scalar edits move the shared ObjectChangeTracker to Modified,
 * while reference edits are logged in its OriginalValues. A Ter deletion reaches this entity
 * through a state-change subscription, whereas the Meteostation side is kept in step by editing
 * that station's MeteostationTer collection. While deserializing, most of this fixup is suspended
 * until OnDeserializedMethod turns tracking on.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true makes the serializer keep object identity, so a Ter or Meteostation shared
    /// across the graph is written once and the back-references do not recurse.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(MeteostationTer))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(Meteostation))]
    public class MeteostationTer : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid MeteostationTerId
        {
            get { return _meteostationTerId; }
            set
            {
                if (_meteostationTerId != value)
                {
                    // The key is locked once tracked: with tracking on and the state Modified or
                    // Unchanged, a new Guid throws before the field changes, while an Added entity
                    // or an untracked one may be rekeyed. Assigning the current value skips all of
                    // this.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'MeteostationTerId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _meteostationTerId = value;
                    OnPropertyChanged("MeteostationTerId");
                }
            }
        }
        private System.Guid _meteostationTerId;
    
        [DataMember]
        public System.Guid TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    // The old value is recorded before the write, so the tracker sees the value
                    // from before this edit.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    // A loaded Ter with a different key is detached, which runs FixupTer; when
                    // FixupTer itself assigns TerId = Ter.TerId the keys already match, so this
                    // branch is skipped and the two setters do not call each other forever.
                    if (!IsDeserializing&&Ter != null && Ter.TerId != value)
                    {
                        Ter = null;
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private System.Guid _terId;
    
        [DataMember]
        public System.Guid MeteostationId
        {
            get { return _meteostationId; }
            set
            {
                if (_meteostationId != value)
                {
                    ChangeTracker.RecordOriginalValue("MeteostationId", _meteostationId);
                    // Same pattern as TerId: a Meteostation whose key disagrees is cut loose, and
                    // FixupMeteostation then removes this link from that station's collection.
                    if (!IsDeserializing&&Meteostation != null && Meteostation.MeteostationId != value)
                    {
                        Meteostation = null;
                    }
                    _meteostationId = value;
                    OnPropertyChanged("MeteostationId");
                }
            }
        }
        private System.Guid _meteostationId;
    
        public override bool Equals(object obj) {
  MeteostationTer other = obj as MeteostationTer;
  // Falls back to reference equality while deserializing or while either key is unset.
  if (other == null||IsDeserializing||MeteostationTerId == Guid.Empty||other.MeteostationTerId == Guid.Empty) return base.Equals( obj);
  // Example: two distinct instances both holding the same non-empty key G compare equal here, so
  // collections treat them as one link.
  if (other.MeteostationTerId.Equals(MeteostationTerId) ||  other.MeteostationTerId.Equals(MeteostationTerId)) return true; 
   else return false;
}
        /// <summary>
        /// Only the key feeds the hash, so changing the key of an instance already stored in a
        /// hash-based collection would leave it under the wrong bucket; every instance with an
        /// unset key hashes like Guid.Empty.
        /// </summary>
        public override int GetHashCode()
{
  return MeteostationTerId.GetHashCode();
}
        #endregion
        #region Navigation Properties
    
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                // References are compared by identity, so reassigning the same object does
                // nothing; the field is written before FixupTer runs so the fixup sees the new Ter
                // in the property and the old one in previousValue.
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;
    
        [DataMember]
        public Meteostation Meteostation
        {
            get { return _meteostation; }
            set
            {
                if (!ReferenceEquals(_meteostation, value))
                {
                    var previousValue = _meteostation;
                    _meteostation = value;
                    FixupMeteostation(previousValue);
                    OnNavigationPropertyChanged("Meteostation");
                }
            }
        }
        private Meteostation _meteostation;

        #endregion
        #region Change Tracking
    
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted are kept as they are, since a new or removed row must not be
            // downgraded to an update; any other state becomes Modified, whether or not
            // ChangeTrackingEnabled is set.
            if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                 ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            // Reference changes raise the event but leave State alone; the fixup methods log them
            // in OriginalValues instead.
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
                // The tracker is created on first access, so ChangeTracker is never null when read
                // and the delete handler is always attached.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is moved from the old tracker to the new one, so a replaced tracker
                // no longer calls back into this entity.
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
            if (e.NewState == ObjectState.Deleted)
            {
                // Clearing through the setters runs both fixups, which unhook the cascade handler
                // from the Ter and take this link out of the Meteostation's collection.
                ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // While set, the key setters and fixups skip cross-checks, because the related objects
            // may still be half-built.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on only once the whole object has been read, so the values just
            // restored are not logged as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                // Marking this entity deleted fires its own state change, which reaches
                // HandleObjectStateChanging and clears both references.
                this.MarkAsDeleted();
            }
        }
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
    
        protected virtual void ClearNavigationProperties()
        {
            Ter = null;
            Meteostation = null;
        }

        #endregion
        #region Association Fixup
    
        private void FixupTer(Ter previousValue)
        {
            // The cascade subscription is moved from the old Ter to the new one before the
            // deserialization check, so it is wired even while a graph is being read.
            if (previousValue != null)
            {
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
            
            if (Ter != null)
            {
                Ter.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
            if (IsDeserializing)
            {
                return;
            }
            if (Ter != null)
            {
                // This goes through the TerId setter, which records the old key and sets the state
                // to Modified.
                TerId = Ter.TerId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Ter"], Ter))
                {
                    // Restore original values if relationship is back to unmodified
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    // Save original values
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A Ter newly attached to a tracked link is brought into tracking too, so later
                // edits to it are recorded.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }
    
        private void FixupMeteostation(Meteostation previousValue)
        {
            // Unlike FixupTer, this returns first, so during deserialization neither the station's
            // collection nor any cascade subscription is touched.
            if (IsDeserializing)
            {
                return;
            }
            // The Contains checks keep the station's MeteostationTer collection free of duplicates
            // when both ends are fixed up.
            if (previousValue != null && previousValue.MeteostationTer.Contains(this))
            {
                previousValue.MeteostationTer.Remove(this);
            }
            if (Meteostation != null)
            {
                if (!Meteostation.MeteostationTer.Contains(this))
                {
                    Meteostation.MeteostationTer.Add(this);
                }
                // Copying the key through the MeteostationId setter finds the keys already equal,
                // so the reference just assigned is kept.
                MeteostationId = Meteostation.MeteostationId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Meteostation")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Meteostation"], Meteostation))
                {
                    // Restore original values if relationship is back to unmodified
                    ChangeTracker.OriginalValues.Remove("Meteostation");
                }
                else
                {
                    // Save original values
                    ChangeTracker.RecordOriginalValue("Meteostation", previousValue);
                }
                if (Meteostation != null && !Meteostation.ChangeTracker.ChangeTrackingEnabled)
                {
                    Meteostation.StartTracking();
                }
            }
        }

        #endregion
    }
}
