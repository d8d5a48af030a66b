/*
 * Holds one weighted link between an RNK and a Meteostation as a serializable self-tracking
 * entity, with its own key, two foreign-key Guids and an optional weight. Setting either reference
 * runs a fixup that moves this object from the old related object's MeteostationDistrict
 * collection into the new one's, copies the related key into DistrictId or MeteostationId and
 * records the previous reference as an original value. Changing a foreign key to a value the
 * current reference does not carry drops that reference. Scalar edits mark the tracker Modified,
 * and while deserializing every fixup is skipped until the callback switches tracking on.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(MeteostationDistrict))]
    [KnownType(typeof(RNK))]
    [KnownType(typeof(Meteostation))]
    public class MeteostationDistrict : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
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
                    // The old key goes to RecordOriginalValue before the field is overwritten,
                    // since after the assignment the prior value is lost.
                    ChangeTracker.RecordOriginalValue("MeteostationId", _meteostationId);
                    // The mismatch check is skipped during deserialization, when the key and the
                    // reference are filled in separately and may not yet agree.
                    if (!IsDeserializing)
                    {
                        // A Meteostation whose MeteostationId differs from the new key is dropped,
                        // which runs FixupMeteostation and removes this link from that station's
                        // collection.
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
        public global::System.Guid DistrictId
        {
            get
            {
                return _districtId;
            }
            set
            {
                if (_districtId != value)
                {
                    // DistrictId is matched against RNK.RnkId, not a property of the same name,
                    // both here and in FixupRNK.
                    ChangeTracker.RecordOriginalValue("DistrictId", _districtId);
                    if (!IsDeserializing)
                    {
                        // Example: RNK carries R; setting DistrictId to S nulls RNK and takes this
                        // link out of its collection, while FixupRNK assigning R keeps the
                        // reference because the ids match.
                        if (this.RNK != null && this.RNK.RnkId != value)
                        {
                            this.RNK = null;
                        }
                    }
                    _districtId = value;
                    OnPropertyChanged("DistrictId");
                }
            }
        }
        private global::System.Guid _districtId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public Nullable<global::System.Double> WeightCoef
        {
            get
            {
                return _weightCoef;
            }
            set
            {
                // Nullable comparison: null to 0.5 or the reverse counts as a change; equal
                // values, including both null, raise nothing, and no original value is recorded
                // for this property.
                if (_weightCoef != value)
                {
                    _weightCoef = value;
                    OnPropertyChanged("WeightCoef");
                }
            }
        }
        private Nullable<global::System.Double> _weightCoef;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public global::System.Guid MeteostationDistrictId
        {
            get
            {
                return _meteostationDistrictId;
            }
            set
            {
                if (_meteostationDistrictId != value)
                {
                    // The key may change only while tracking is off or the entity is still Added;
                    // a tracked entity in any other state throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'MeteostationDistrictId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _meteostationDistrictId = value;
                    OnPropertyChanged("MeteostationDistrictId");
                }
            }
        }
        private global::System.Guid _meteostationDistrictId;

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
            MeteostationDistrict other = obj as MeteostationDistrict;
            // Since the ID is the Primary Key, two objects of the same type
            // are equal when they have the same ID.
            if (other == null || IsDeserializing)
            {
                // A null or non-MeteostationDistrict argument, and any comparison during
                // deserialization, falls back to object.Equals, which is reference equality.
                return base.Equals(obj);
            }
            return MeteostationDistrictId.Equals(other.MeteostationDistrictId);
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
            return MeteostationDistrictId.GetHashCode();
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember()]
        public RNK RNK
        {
            get
            {
                return _rNK;
            }
            set
            {
                if (!ReferenceEquals(_rNK, value))
                {
                    var previousValue = _rNK;
                    // Assigned before FixupRNK, so the fixup sees the new RNK through the property
                    // and the old one as its argument.
                    _rNK = value;
                    FixupRNK(previousValue);
                    // Only listeners are notified here; the tracker state moves to Modified
                    // through the DistrictId assignment inside the fixup, when the key differs.
                    OnNavigationPropertyChanged("RNK");
                }
            }
        }
        private RNK _rNK;
    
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
                // Created lazily and wired to HandleObjectStateChanging at creation, so the first
                // read of ChangeTracker, even from a key setter, yields a tracker bound to this
                // entity.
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
                // this entity's references on deletion.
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
            // When this entity moves to Deleted, both references are nulled, and the fixups take
            // it out of the RNK's and the Meteostation's MeteostationDistrict collections.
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
            // Set before members are read, so fixups and the foreign-key checks stay idle and
            // Equals uses reference equality until deserialization ends.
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
            // Tracking is enabled only after the object is complete, so deserialized values are
            // not recorded as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Clears the navigation properties.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.RNK = null;
            this.Meteostation = null;
        }

        #endregion

        #endregion
        #region Association Fixup
    
        private void FixupRNK(RNK previousValue)
        {
            // Nothing is reconciled while deserializing: neither collection membership nor
            // DistrictId changes.
            if (IsDeserializing)
            {
                return;
            }
    
            // The link leaves the previous RNK's collection only if it is there, so a previous RNK
            // that no longer lists it is left as is.
            if (previousValue != null && previousValue.MeteostationDistrict.Contains(this))
            {
                previousValue.MeteostationDistrict.Remove(this);
            }
    
            if (this.RNK != null)
            {
                // The Contains check stops this link from being added twice when the collection
                // already holds it.
                if (!this.RNK.MeteostationDistrict.Contains(this))
                {
                    this.RNK.MeteostationDistrict.Add(this);
                }
                // After this assignment the DistrictId setter sees RNK.RnkId equal to the value
                // and keeps the reference; setting RNK to null leaves DistrictId at its last
                // value.
                this.DistrictId = this.RNK.RnkId;
            }
            if (this.ChangeTracker.ChangeTrackingEnabled)
            {
                // A reassignment back to the recorded original RNK (reference comparison on
                // object) is a revert and removes the entry; otherwise the previous RNK is
                // recorded. Example: A replaced by B records A; returning to A removes it.
                if (this.ChangeTracker.OriginalValues.ContainsKey("RNK")
                    && (this.ChangeTracker.OriginalValues["RNK"] == this.RNK))
                {
                    this.ChangeTracker.OriginalValues.Remove("RNK");
                }
                else
                {
                    this.ChangeTracker.RecordOriginalValue("RNK", previousValue);
                }
                // A newly attached RNK that is not tracking yet is started, so both ends of the
                // link record edits.
                if (this.RNK != null && !this.RNK.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.RNK.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupRNK for the Meteostation side: collection membership, MeteostationId and
        /// the "Meteostation" original value.
        /// </summary>
        private void FixupMeteostation(Meteostation previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.MeteostationDistrict.Contains(this))
            {
                previousValue.MeteostationDistrict.Remove(this);
            }
    
            if (this.Meteostation != null)
            {
                if (!this.Meteostation.MeteostationDistrict.Contains(this))
                {
                    this.Meteostation.MeteostationDistrict.Add(this);
                }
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
            // Scalar changes mark the entity Modified unless it is Added or Deleted, which keep
            // their state.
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
        /// and live in the private event.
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
    }
}
