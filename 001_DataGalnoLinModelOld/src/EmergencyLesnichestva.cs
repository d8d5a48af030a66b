/*
 * Joins an EmergencySituations record to a Lesnichestva record with an IsDeclared flag and tracks
 * its own changes. Foreign-key setters clear a reference whose id no longer matches. Reference
 * setters call a fixup that moves this entity between EmergencyLesnichestva collections, writes
 * the key back and keeps original values. A Deleted state clears both references, and the fixups
 * stay idle between the serializer callbacks.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference lets the serializer keep the shared EmergencySituations and Lesnichestva
    /// objects, and the back-links in their EmergencyLesnichestva collections, as single instances;
    /// KnownType admits both types.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Data.GalnoLin.Model.Old.EmergencySituations))]
    [KnownType(typeof(Lesnichestva))]
    public class EmergencyLesnichestva: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string EmergencyLesnichestvaId
        {
            get { return _emergencyLesnichestvaId; }
            set
            {
                if (_emergencyLesnichestvaId != value)
                {
                    // When tracking is enabled, only an Added entity may take a new key; otherwise
                    // the setter throws and the field keeps its old value.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'EmergencyLesnichestvaId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _emergencyLesnichestvaId = value;
                    OnPropertyChanged("EmergencyLesnichestvaId");
                }
            }
        }
        private string _emergencyLesnichestvaId;
    
        [DataMember]
        public string EmergencySituationsId
        {
            get { return _emergencySituationsId; }
            set
            {
                if (_emergencySituationsId != value)
                {
                    // The old value is handed to the tracker first, before the reference check can
                    // change anything.
                    ChangeTracker.RecordOriginalValue("EmergencySituationsId", _emergencySituationsId);
                    if (!IsDeserializing)
                    {
                        // If EmergencySituations.id is "E1" and "E2" arrives, the reference is
                        // nulled, this entity leaves E1's collection, and the field becomes "E2".
                        // During deserialization the reference is left untouched.
                        if (EmergencySituations != null && EmergencySituations.id != value)
                        {
                            EmergencySituations = null;
                        }
                    }
                    _emergencySituationsId = value;
                    OnPropertyChanged("EmergencySituationsId");
                }
            }
        }
        private string _emergencySituationsId;
    
        [DataMember]
        public string LesnichestvaId
        {
            get { return _lesnichestvaId; }
            set
            {
                if (_lesnichestvaId != value)
                {
                    ChangeTracker.RecordOriginalValue("LesnichestvaId", _lesnichestvaId);
                    if (!IsDeserializing)
                    {
                        // Same rule for Lesnichestva, compared against Lesnichestva.id.
                        if (Lesnichestva != null && Lesnichestva.id != value)
                        {
                            Lesnichestva = null;
                        }
                    }
                    _lesnichestvaId = value;
                    OnPropertyChanged("LesnichestvaId");
                }
            }
        }
        private string _lesnichestvaId;
    
        [DataMember]
        public bool IsDeclared
        {
            get { return _isDeclared; }
            set
            {
                // A change of the flag in either direction counts as an edit and marks the entity
                // Modified.
                if (_isDeclared != value)
                {
                    _isDeclared = value;
                    OnPropertyChanged("IsDeclared");
                }
            }
        }
        private bool _isDeclared;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Data.GalnoLin.Model.Old.EmergencySituations EmergencySituations
        {
            get { return _emergencySituations; }
            set
            {
                // Only a different object triggers the fixup; the field is updated first so the
                // fixup reads the new value and receives the old one.
                if (!ReferenceEquals(_emergencySituations, value))
                {
                    var previousValue = _emergencySituations;
                    _emergencySituations = value;
                    FixupEmergencySituations(previousValue);
                    // Notifies without touching the state; a Modified state comes only from the
                    // key that the fixup may write.
                    OnNavigationPropertyChanged("EmergencySituations");
                }
            }
        }
        private Data.GalnoLin.Model.Old.EmergencySituations _emergencySituations;
    
        [DataMember]
        public Data.GalnoLin.Model.Old.Lesnichestva Lesnichestva
        {
            get { return _lesnichestva; }
            set
            {
                if (!ReferenceEquals(_lesnichestva, value))
                {
                    var previousValue = _lesnichestva;
                    _lesnichestva = value;
                    FixupLesnichestva(previousValue);
                    OnNavigationPropertyChanged("Lesnichestva");
                }
            }
        }
        private Data.GalnoLin.Model.Old.Lesnichestva _lesnichestva;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted states survive edits, and every other state turns into Modified.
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
        /// Navigation changes use this method so that they do not mark the entity Modified
        /// directly.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is reachable only through a cast to INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        #endregion
        #region IObjectWithChangeTracker Members

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The lazily created tracker is subscribed immediately, so a Deleted transition is
                // handled even if no tracker was assigned.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Swapping trackers moves the subscription, keeping exactly one tracker connected
                // when the value is non-null.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;

        #endregion
        #region Private Methods
    
        /// <summary>
        /// Clearing the references on Deleted takes this entity out of the EmergencyLesnichestva
        /// collections on both sides.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion
    
        #endregion

        /// <summary>
        /// Guards the fixups and foreign-key checks while the serializer sets members.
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
            // Enabling tracking after deserialization makes the key guard and reference
            // bookkeeping take effect.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Marks this entity deleted when the sender is about to become Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// Both assignments run through the setters, so each fixup detaches this entity from its
        /// old object.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            EmergencySituations = null;
            Lesnichestva = null;
        }
    
        private void FixupEmergencySituations(EmergencySituations previousValue)
        {
            // Skipped while deserializing, so serialized collections are not altered.
            if (IsDeserializing)
            {
                return;
            }
    
            // Removes this entity from the old object's collection before adding it to the new
            // one, and the Contains checks prevent duplicates.
            if (previousValue != null && previousValue.EmergencyLesnichestva.Contains(this))
            {
                previousValue.EmergencyLesnichestva.Remove(this);
            }
    
            if (EmergencySituations != null)
            {
                if (!EmergencySituations.EmergencyLesnichestva.Contains(this))
                {
                    EmergencySituations.EmergencyLesnichestva.Add(this);
                }
    
                // Writes the key from the reference; the matching id keeps the setter from nulling
                // EmergencySituations again.
                EmergencySituationsId = EmergencySituations.id;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the recorded original drops the entry; any other move records the
                // previous EmergencySituations. X to Y records X, and Y back to X removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("EmergencySituations")
                    && ChangeTracker.OriginalValues["EmergencySituations"] == EmergencySituations)
                {
                    ChangeTracker.OriginalValues.Remove("EmergencySituations");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("EmergencySituations", previousValue);
                }
                // Starts tracking on a newly attached EmergencySituations that is not yet tracked.
                if (EmergencySituations != null && !EmergencySituations.ChangeTracker.ChangeTrackingEnabled)
                {
                    EmergencySituations.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupEmergencySituations for Lesnichestva, with bookkeeping under the key
        /// "Lesnichestva".
        /// </summary>
        private void FixupLesnichestva(Lesnichestva previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.EmergencyLesnichestva.Contains(this))
            {
                previousValue.EmergencyLesnichestva.Remove(this);
            }
    
            if (Lesnichestva != null)
            {
                if (!Lesnichestva.EmergencyLesnichestva.Contains(this))
                {
                    Lesnichestva.EmergencyLesnichestva.Add(this);
                }
    
                // A null Lesnichestva leaves LesnichestvaId as it was; only a non-null reference
                // overwrites the key.
                LesnichestvaId = Lesnichestva.id;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Lesnichestva")
                    && ChangeTracker.OriginalValues["Lesnichestva"] == Lesnichestva)
                {
                    ChangeTracker.OriginalValues.Remove("Lesnichestva");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Lesnichestva", previousValue);
                }
                if (Lesnichestva != null && !Lesnichestva.ChangeTracker.ChangeTrackingEnabled)
                {
                    Lesnichestva.StartTracking();
                }
            }
        }
    }
}
