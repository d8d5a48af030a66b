/*
 * Holds one weighted link between a Leshoz and a Meteostation as a serializable self-tracking
 * entity, with its own key, two foreign-key Guids, an optional weight and references to both
 * related objects. Setting a reference runs a fixup that copies the related key into LeshozId or
 * MeteostationId, moves a cascade-delete handler onto the new object's change tracker and records
 * the previous reference as an original value. Setting a foreign key to a value the current
 * reference does not carry drops that reference. Scalar edits mark the tracker Modified, and the
 * deserialization callbacks suspend reconciliation until the object is complete, then enable
 * tracking.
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
    [KnownType(typeof(MeteostationLeshoz))]
    [KnownType(typeof(Leshoz))]
    [KnownType(typeof(Meteostation))]
    public class MeteostationLeshoz : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public global::System.Guid MeteostationLeshozId
        {
            get
            {
                return _meteostationLeshozId;
            }
            set
            {
                if (_meteostationLeshozId != value)
                {
                    // The key may change only while tracking is off or the entity is still Added;
                    // a tracked entity in any other state throws, and a new Added entity can
                    // receive its key freely.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'MeteostationLeshozId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _meteostationLeshozId = value;
                    OnPropertyChanged("MeteostationLeshozId");
                }
            }
        }
        private global::System.Guid _meteostationLeshozId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public global::System.Guid LeshozId
        {
            get
            {
                return _leshozId;
            }
            set
            {
                if (_leshozId != value)
                {
                    // The old key is passed to RecordOriginalValue before the field is
                    // overwritten, because after the assignment the prior value is gone.
                    ChangeTracker.RecordOriginalValue("LeshozId", _leshozId);
                    // While deserializing, the reference and the key are filled in separately and
                    // may not agree yet, so the mismatch check is skipped.
                    if (!IsDeserializing)
                    {
                        // A Leshoz whose LeshozId differs from the new key is dropped, which runs
                        // FixupLeshoz and unhooks the cascade handler. Example: Leshoz carries G;
                        // setting LeshozId to H nulls Leshoz, whereas FixupLeshoz assigning G
                        // keeps it because the ids match.
                        if (this.Leshoz != null && this.Leshoz.LeshozId != value)
                        {
                            this.Leshoz = null;
                        }
                    }
                    _leshozId = value;
                    OnPropertyChanged("LeshozId");
                }
            }
        }
        private global::System.Guid _leshozId;
    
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
                        // Same rule for the Meteostation reference: a differing MeteostationId
                        // drops it and FixupMeteostation unhooks the cascade handler from that
                        // station.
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
        public Nullable<global::System.Double> WeightCoefLeshoz
        {
            get
            {
                return _weightCoefLeshoz;
            }
            set
            {
                // Nullable comparison: null to 0.5 or the reverse counts as a change; equal
                // values, including both null, raise nothing, and no original value is recorded
                // here.
                if (_weightCoefLeshoz != value)
                {
                    _weightCoefLeshoz = value;
                    OnPropertyChanged("WeightCoefLeshoz");
                }
            }
        }
        private Nullable<global::System.Double> _weightCoefLeshoz;
    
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
            MeteostationLeshoz other = obj as MeteostationLeshoz;
            // Since the ID is the Primary Key, two objects of the same type
            // are equal when they have the same ID.
            if (other == null || IsDeserializing)
            {
                // A null or non-MeteostationLeshoz argument, and any comparison made while
                // deserializing, falls back to object.Equals, which is reference equality.
                return base.Equals(obj);
            }
            return MeteostationLeshozId.Equals(other.MeteostationLeshozId);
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
            return MeteostationLeshozId.GetHashCode();
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public Leshoz Leshoz
        {
            get
            {
                return _leshoz;
            }
            set
            {
                if (!ReferenceEquals(_leshoz, value))
                {
                    var previousValue = _leshoz;
                    // The field is set before FixupLeshoz, which reads the new reference through
                    // the property and gets the old one as its argument.
                    _leshoz = value;
                    FixupLeshoz(previousValue);
                    // Navigation changes only notify listeners; the Modified state comes from the
                    // LeshozId assignment inside the fixup when the key differs.
                    OnNavigationPropertyChanged("Leshoz");
                }
            }
        }
        private Leshoz _leshoz;
    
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
                // Created lazily and wired to HandleObjectStateChanging once at creation, so any
                // first read of ChangeTracker yields a tracker bound to this entity.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unhooking from the outgoing tracker stops a replaced tracker from still clearing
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
            // When this entity moves to Deleted, both references are nulled; the fixups then
            // unhook the cascade handlers and record the removed references.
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
            // Set before members are read, so setters and fixups skip reconciliation and Equals
            // uses reference equality until deserialization ends.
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
            // Tracking is enabled only after the whole object is read, so deserialized values are
            // not recorded as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Clears the navigation properties.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Leshoz = null;
            this.Meteostation = null;
        }

        #endregion

        #endregion
        #region Association Fixup
    
        private void FixupLeshoz(Leshoz previousValue)
        {
            if (previousValue != null)
            {
                // The cascade hook moves from the old Leshoz to the new one ahead of the
                // deserialization check, so deserialized links still react to a Leshoz being
                // deleted.
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
    
            if (this.Leshoz != null)
            {
                this.Leshoz.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
            if (IsDeserializing)
            {
                return;
            }
    
            if (this.Leshoz != null)
            {
                // Setting Leshoz to null leaves LeshozId at its last value; only a non-null
                // reference pushes its key here.
                this.LeshozId = this.Leshoz.LeshozId;
            }
            if (this.ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new Leshoz is the recorded original (reference comparison on object), the
                // change is a revert and the entry is removed; otherwise the previous Leshoz is
                // recorded. Example: A replaced by B records A; setting A again removes the entry.
                if (this.ChangeTracker.OriginalValues.ContainsKey("Leshoz")
                    && (this.ChangeTracker.OriginalValues["Leshoz"] == this.Leshoz))
                {
                    this.ChangeTracker.OriginalValues.Remove("Leshoz");
                }
                else
                {
                    this.ChangeTracker.RecordOriginalValue("Leshoz", previousValue);
                }
                // A newly attached Leshoz that is not yet tracking is started, so edits on both
                // ends of the link are recorded.
                if (this.Leshoz != null && !this.Leshoz.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Leshoz.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupLeshoz for the Meteostation reference and MeteostationId, with its own
        /// cascade hook and "Meteostation" original-value entry.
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
        /// Explicit interface implementation: handlers attach only through INotifyPropertyChanged
        /// and are stored in the private event.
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
        /// The fixups attach this to the related Leshoz's and Meteostation's trackers; when either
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
