/*
 * Holds one weighted link between an ALO and a Meteostation as a serializable self-tracking
 * entity, with its own key, two foreign-key Guids, an optional weight and references to both
 * related objects. Setting a reference runs a fixup that copies the related object's key into the
 * matching foreign-key property, moves a cascade-delete handler onto the new object's change
 * tracker and records the previous reference as an original value. Setting a foreign key to a
 * value the current reference does not carry drops that reference. Scalar edits mark the tracker
 * Modified, and the deserialization callbacks suspend key and reference reconciliation until the
 * graph is rebuilt, then switch tracking on.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(MeteostationALO))]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Meteostation))]
    public class MeteostationALO : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public global::System.Guid MeteostationAloId
        {
            get
            {
                return _meteostationAloId;
            }
            set
            {
                if (_meteostationAloId != value)
                {
                    // The key may change only while tracking is off or the entity is still Added;
                    // a tracked entity in any other state throws here, and a new Added entity can
                    // be given its key freely.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'MeteostationAloId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _meteostationAloId = value;
                    OnPropertyChanged("MeteostationAloId");
                }
            }
        }
        private global::System.Guid _meteostationAloId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public global::System.Guid AloId
        {
            get
            {
                return _aloId;
            }
            set
            {
                if (_aloId != value)
                {
                    // The old foreign key goes to RecordOriginalValue before the field is
                    // overwritten, because after the assignment the prior value is gone.
                    ChangeTracker.RecordOriginalValue("AloId", _aloId);
                    // During deserialization the reference and the key are filled in separately,
                    // so the mismatch check is skipped to keep a half-filled pair from dropping
                    // the reference.
                    if (!IsDeserializing)
                    {
                        // A reference whose AloId differs from the new key is dropped, which runs
                        // FixupALO and unhooks the cascade handler. Example: ALO carries G;
                        // setting AloId to H nulls ALO, whereas FixupALO assigning G leaves the
                        // reference because the ids match.
                        if (this.ALO != null && this.ALO.AloId != value)
                        {
                            this.ALO = null;
                        }
                    }
                    _aloId = value;
                    OnPropertyChanged("AloId");
                }
            }
        }
        private global::System.Guid _aloId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public global::System.Guid MeteostationId
        {
            get
            {
                return _meteostationId;
            }
            set
            {
                if (_meteostationId != value)
                {
                    ChangeTracker.RecordOriginalValue("MeteostationId", _meteostationId);
                    if (!IsDeserializing)
                    {
                        if (this.Meteostation != null && this.Meteostation.MeteostationId != value)
                        {
                            this.Meteostation = null;
                        }
                    }
                    _meteostationId = value;
                    OnPropertyChanged("MeteostationId");
                }
            }
        }
        private global::System.Guid _meteostationId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public Nullable<global::System.Double> WeightCoefAlo
        {
            get
            {
                return _weightCoefAlo;
            }
            set
            {
                // Nullable comparison: null to 0.5 or 0.5 to null counts as a change, while equal
                // values, including both null, raise nothing; unlike the foreign keys, no original
                // value is recorded here.
                if (_weightCoefAlo != value)
                {
                    _weightCoefAlo = value;
                    OnPropertyChanged("WeightCoefAlo");
                }
            }
        }
        private Nullable<global::System.Double> _weightCoefAlo;
    
        #endregion
        #region Equality

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj" >The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals( object obj )
        {
            MeteostationALO other = obj as MeteostationALO;
            // Since the ID is the Primary Key, two objects of the same type
            // are equal when they have the same ID.
            if (other == null || IsDeserializing)
            {
                // A null or non-MeteostationALO argument, and any comparison made while
                // deserializing, falls back to object.Equals, which is reference equality.
                return base.Equals(obj);
            }
            return MeteostationAloId.Equals(other.MeteostationAloId);
        }
        
        /// <summary>
        /// Returns the hashcode for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // This is the ID, which is the Primary Key, so it should have a unique hashcode.
            return MeteostationAloId.GetHashCode();
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public ALO ALO
        {
            get
            {
                return _aLO;
            }
            set
            {
                if (!ReferenceEquals(_aLO, value))
                {
                    var previousValue = _aLO;
                    // The field is assigned before FixupALO, so the fixup reads the new reference
                    // through the property and receives the old one as its argument.
                    _aLO = value;
                    FixupALO(previousValue);
                    // Navigation changes only notify listeners and leave the tracker state alone;
                    // the state moves to Modified through the AloId assignment inside the fixup,
                    // when the key actually differs.
                    OnNavigationPropertyChanged("ALO");
                }
            }
        }
        private ALO _aLO;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public Meteostation Meteostation
        {
            get
            {
                return _meteostation;
            }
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
        #region ChangeTracking
    
        #region ChangeTracker
    	
        /// <summary>
        /// The ChangeTracker for this entity.
        /// </summary>
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get 
            {
                // Created lazily on first access and wired to HandleObjectStateChanging at
                // creation, so even the key setters' first read of ChangeTracker yields a tracker
                // bound to this entity.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Detaching from the outgoing tracker stops a replaced tracker from still clearing
                // this entity's references when it reports Deleted.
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

        #endregion
        #region ChangeTracking Methods

        /// <summary>
        /// Handles the object state changing event.
        /// </summary>
        /// <param name="sender" >The sender.</param>
        /// <param name="e" >The <see cref="ObjectStateChangingEventArgs" /> instance containing the event data.</param>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When this entity itself moves to Deleted, both references are set to null; each
            // setter's fixup then unhooks the cascade handler and records the removed reference.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether this instance is deserializing.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is deserializing; otherwise, <c>false</c>.
        /// </value>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Called when [deserializing method].
        /// </summary>
        /// <param name="context" >The context.</param>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Raised before members are filled, so setters and fixups skip reconciliation and
            // Equals uses reference equality until OnDeserializedMethod runs.
            IsDeserializing = true;
        }
        
        /// <summary>
        /// Called when [deserialized method].
        /// </summary>
        /// <param name="context" >The context.</param>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {                        
            IsDeserializing = false;
            // Tracking is switched on only after the whole object is read, so values set during
            // deserialization are not recorded as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Clears the navigation properties.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.ALO = null;
            this.Meteostation = null;
        }

        #endregion

        #endregion
        #region Association Fixup
    
        private void FixupALO(ALO previousValue)
        {
            if (previousValue != null)
            {
                // The cascade hook moves from the old ALO to the new one before the
                // deserialization check, so deserialized links still react to an ALO being
                // deleted.
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
    
            if (this.ALO != null)
            {
                this.ALO.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
            if (IsDeserializing)
            {
                return;
            }
    
            if (this.ALO != null)
            {
                // Setting ALO to null leaves AloId at its last value; only a non-null reference
                // pushes its key here.
                this.AloId = this.ALO.AloId;
            }
            if (this.ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference is the recorded original (reference comparison on object),
                // the change is a revert and the entry is removed; otherwise the previous
                // reference is recorded. Example: A replaced by B records A; setting A again finds
                // A stored and removes it.
                if (this.ChangeTracker.OriginalValues.ContainsKey("ALO")
                    && (this.ChangeTracker.OriginalValues["ALO"] == this.ALO))
                {
                    this.ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    this.ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
                // A newly attached ALO that is not yet tracking is started, so edits on both ends
                // of the link are tracked.
                if (this.ALO != null && !this.ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.ALO.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupALO for the Meteostation reference and MeteostationId, including the
        /// cascade hook and the revert detection on the "Meteostation" entry.
        /// </summary>
        private void FixupMeteostation(Meteostation previousValue)
        {
            if (previousValue != null)
            {
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
    
            if (this.Meteostation != null)
            {
                this.Meteostation.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
            if (IsDeserializing)
            {
                return;
            }
    
            if (this.Meteostation != null)
            {
                this.MeteostationId = this.Meteostation.MeteostationId;
            }
            if (this.ChangeTracker.ChangeTrackingEnabled)
            {
                if (this.ChangeTracker.OriginalValues.ContainsKey("Meteostation")
                    && (this.ChangeTracker.OriginalValues["Meteostation"] == this.Meteostation))
                {
                    this.ChangeTracker.OriginalValues.Remove("Meteostation");
                }
                else
                {
                    this.ChangeTracker.RecordOriginalValue("Meteostation", previousValue);
                }
                if (this.Meteostation != null && !this.Meteostation.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Meteostation.StartTracking();
                }
            }
        }

        #endregion

        #region NotifyPropertyChanged
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Any scalar change marks the entity Modified unless it is Added or Deleted, which
            // keep their state.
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
        /// Explicit interface implementation: handlers are reachable only through
        /// INotifyPropertyChanged and are stored in the private event.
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

        #endregion

        #region ObjectStateChanging Callback for cascading delete on 1:1 association

        /// <summary>
        /// Attached to the related ALO's and Meteostation's trackers by the fixups; when either
        /// reports Deleted, this link calls MarkAsDeleted on itself.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion
    }
}
