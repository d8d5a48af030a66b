/*
 * Links a District to an EmergencySituations record together with an IsDeclared flag, and keeps
 * its own change-tracking state. Setting a foreign-key string drops a reference whose id differs.
 * Setting a reference runs a fixup that updates the EmergencyDistrict collection on both the old
 * and new object, copies the new key and records the original reference. Tracker events for
 * Deleted clear both references, and serializer callbacks pause the fixups until deserialization
 * ends.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// With IsReference the serializer writes each shared District or EmergencySituations object
    /// once and refers back to it, which handles the back-links held in their EmergencyDistrict
    /// collections.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Data.GalnoLin.Model.Old.District))]
    [KnownType(typeof(Data.GalnoLin.Model.Old.EmergencySituations))]
    public class EmergencyDistrict: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string EmergencyDistrictId
        {
            get { return _emergencyDistrictId; }
            set
            {
                if (_emergencyDistrictId != value)
                {
                    // The key is frozen for tracked entities that are not Added, so an attempt to
                    // re-key a stored row throws instead of silently changing identity.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'EmergencyDistrictId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _emergencyDistrictId = value;
                    OnPropertyChanged("EmergencyDistrictId");
                }
            }
        }
        private string _emergencyDistrictId;
    
        [DataMember]
        public string EmergencySituationsId
        {
            get { return _emergencySituationsId; }
            set
            {
                if (_emergencySituationsId != value)
                {
                    // The tracker receives the value from before this assignment.
                    ChangeTracker.RecordOriginalValue("EmergencySituationsId", _emergencySituationsId);
                    if (!IsDeserializing)
                    {
                        // A reference that points elsewhere is dropped. If EmergencySituations.id
                        // is "S1" and "S2" is assigned, the reference becomes null, this entity
                        // leaves S1's collection, and the field then holds "S2".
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
        public string DistrictId
        {
            get { return _districtId; }
            set
            {
                if (_districtId != value)
                {
                    ChangeTracker.RecordOriginalValue("DistrictId", _districtId);
                    if (!IsDeserializing)
                    {
                        // Same rule for District; when FixupDistrict later assigns
                        // District.DistrictId, the ids agree and the reference stays.
                        if (District != null && District.DistrictId != value)
                        {
                            District = null;
                        }
                    }
                    _districtId = value;
                    OnPropertyChanged("DistrictId");
                }
            }
        }
        private string _districtId;
    
        [DataMember]
        public bool IsDeclared
        {
            get { return _isDeclared; }
            set
            {
                // A plain bool comparison, so only a flip from false to true or back raises the
                // change and sets Modified.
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
        public Data.GalnoLin.Model.Old.District District
        {
            get { return _district; }
            set
            {
                // Reference comparison decides whether anything happens. The new value is stored
                // before FixupDistrict so the fixup sees both the old and the new District.
                if (!ReferenceEquals(_district, value))
                {
                    var previousValue = _district;
                    _district = value;
                    FixupDistrict(previousValue);
                    OnNavigationPropertyChanged("District");
                }
            }
        }
        private Data.GalnoLin.Model.Old.District _district;
    
        [DataMember]
        public Data.GalnoLin.Model.Old.EmergencySituations EmergencySituations
        {
            get { return _emergencySituations; }
            set
            {
                if (!ReferenceEquals(_emergencySituations, value))
                {
                    var previousValue = _emergencySituations;
                    _emergencySituations = value;
                    FixupEmergencySituations(previousValue);
                    OnNavigationPropertyChanged("EmergencySituations");
                }
            }
        }
        private Data.GalnoLin.Model.Old.EmergencySituations _emergencySituations;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // An Unchanged or Modified entity becomes Modified, while Added and Deleted are left
            // as they are.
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
        /// Raises the notification only; a change of reference does not by itself move the state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Handlers attach through the interface only; the private delegate is what both raise
        /// methods invoke.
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
                // The first access builds a tracker and subscribes HandleObjectStateChanging to
                // it.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // A replaced tracker is unsubscribed before the new one is hooked, so state
                // changes on the old tracker no longer reach this entity.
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
        /// A move to Deleted nulls District and EmergencySituations, which through the fixups
        /// removes this entity from both EmergencyDistrict collections.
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
        /// Set by OnDeserializingMethod and cleared by OnDeserializedMethod.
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
            // Tracking starts only after deserialization, so the key guard and the reference
            // bookkeeping apply to later edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// When the sender reports a new state of Deleted, this entity calls MarkAsDeleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// Each null assignment goes through its setter and fixup, so collections are updated along
        /// the way.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            District = null;
            EmergencySituations = null;
        }
    
        private void FixupDistrict(District previousValue)
        {
            // No collection or key updates happen while the serializer is filling members.
            if (IsDeserializing)
            {
                return;
            }
    
            // The entity is removed from the old District's EmergencyDistrict collection only if
            // present, and added to the new one only if absent.
            if (previousValue != null && previousValue.EmergencyDistrict.Contains(this))
            {
                previousValue.EmergencyDistrict.Remove(this);
            }
    
            if (District != null)
            {
                if (!District.EmergencyDistrict.Contains(this))
                {
                    District.EmergencyDistrict.Add(this);
                }
    
                // The copy goes only one way, from the reference to the key; a null District
                // leaves DistrictId unchanged.
                DistrictId = District.DistrictId;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The original entry is removed when the reference returns to its recorded
                // original, and otherwise the previous District is recorded. A to B records A, and
                // B back to A removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("District")
                    && ChangeTracker.OriginalValues["District"] == District)
                {
                    ChangeTracker.OriginalValues.Remove("District");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("District", previousValue);
                }
                // An attached District that is not yet tracking is started.
                if (District != null && !District.ChangeTracker.ChangeTrackingEnabled)
                {
                    District.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Follows the same order as FixupDistrict: leave the old collection, join the new one,
        /// copy the key, then update the original values under "EmergencySituations".
        /// </summary>
        private void FixupEmergencySituations(EmergencySituations previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.EmergencyDistrict.Contains(this))
            {
                previousValue.EmergencyDistrict.Remove(this);
            }
    
            if (EmergencySituations != null)
            {
                if (!EmergencySituations.EmergencyDistrict.Contains(this))
                {
                    EmergencySituations.EmergencyDistrict.Add(this);
                }
    
                // This assignment meets the matching-id case in the EmergencySituationsId setter,
                // so the reference is kept.
                EmergencySituationsId = EmergencySituations.id;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("EmergencySituations")
                    && ChangeTracker.OriginalValues["EmergencySituations"] == EmergencySituations)
                {
                    ChangeTracker.OriginalValues.Remove("EmergencySituations");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("EmergencySituations", previousValue);
                }
                if (EmergencySituations != null && !EmergencySituations.ChangeTracker.ChangeTrackingEnabled)
                {
                    EmergencySituations.StartTracking();
                }
            }
        }
    }
}
