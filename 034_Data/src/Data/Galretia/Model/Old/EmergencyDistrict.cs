/*
 * Ties an EmergencyInfo to an RNK as a serializable entity that tracks its own changes, with its
 * own Guid key, two foreign-key Guids and the two matching navigations. Both foreign keys are
 * non-nullable, so clearing a navigation unlinks this object from that side's EmergencyDistrict
 * collection but leaves the Guid in place. Scalar setters feed OnPropertyChanged, which marks the
 * tracker Modified unless it is Added or Deleted. Navigation setters run Fixup methods that update
 * collections, copy keys and record original values. The serializer callbacks bracket an
 * IsDeserializing phase in which fixups are skipped, and tracking is switched on when it ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Preserving references lets the cycle between this object and the related collections that
    /// contain it serialize without repetition.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(EmergencyDistrict))]
    [KnownType(typeof(RNK))]
    [KnownType(typeof(EmergencyInfo))]
    public class EmergencyDistrict: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid EmergencyDistrictId
        {
            get { return _emergencyDistrictId; }
            set
            {
                if (_emergencyDistrictId != value)
                {
                    // Once tracked in any state but Added, a differing key throws and the field
                    // keeps its old value.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'EmergencyDistrictId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    _emergencyDistrictId = value;
                    OnPropertyChanged("EmergencyDistrictId");
                }
            }
        }
        private System.Guid _emergencyDistrictId;
    
        [DataMember]
        public System.Guid EmergencyInfoId
        {
            get { return _emergencyInfoId; }
            set
            {
                if (_emergencyInfoId != value)
                {
                    // The original value is captured before a mismatching navigation is dropped or
                    // the field changes.
                    ChangeTracker.RecordOriginalValue("EmergencyInfoId", _emergencyInfoId);
                    if (!IsDeserializing)
                    {
                        // If the loaded EmergencyInfo has another id, it is dropped; its fixup
                        // does not touch this key, so the requested value is what gets stored.
                        if (EmergencyInfo != null && EmergencyInfo.EmergencyInfoId != value)
                        {
                            EmergencyInfo = null;
                        }
                    }
                    _emergencyInfoId = value;
                    OnPropertyChanged("EmergencyInfoId");
                }
            }
        }
        private System.Guid _emergencyInfoId;
    
        [DataMember]
        public System.Guid MunicipalDistrictId
        {
            get { return _municipalDistrictId; }
            set
            {
                if (_municipalDistrictId != value)
                {
                    ChangeTracker.RecordOriginalValue("MunicipalDistrictId", _municipalDistrictId);
                    if (!IsDeserializing)
                    {
                        // Example: RNK has RnkId X and Y is assigned. RNK is set to null, and
                        // because FixupRNK here has no key-clearing branch, only this setter
                        // writes the field, storing Y.
                        if (RNK != null && RNK.RnkId != value)
                        {
                            RNK = null;
                        }
                    }
                    _municipalDistrictId = value;
                    OnPropertyChanged("MunicipalDistrictId");
                }
            }
        }
        private System.Guid _municipalDistrictId;

        #endregion
        #region Identity

        /// <summary>
        /// Example: both keys empty gives true only for the same instance. Equal non-empty keys
        /// give true. One empty key and one set key compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as EmergencyDistrict;

            if (ReferenceEquals(null, other))
                return base.Equals(obj);

            // While loading, keys may not be read yet, so only the same instance counts as equal.
            if (IsDeserializing)
                return base.Equals(obj);

            if (EmergencyDistrictId == Guid.Empty && other.EmergencyDistrictId == Guid.Empty)
                return ReferenceEquals(this, other);

            var idComparison = EmergencyDistrictId.Equals(other.EmergencyDistrictId);

            return idComparison;
        }

        /// <summary>
        /// The hash comes from the key alone, so the key must not change while the object is held
        /// in a hash-based collection.
        /// </summary>
        public override int GetHashCode()
        {
            var idValue = EmergencyDistrictId;
            
            return idValue.GetHashCode();
        }

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public RNK RNK
        {
            get { return _rNK; }
            set
            {
                // Reference comparison means a different instance with the same key still triggers
                // the fixup and the notification.
                if (!ReferenceEquals(_rNK, value))
                {
                    var previousValue = _rNK;
                    _rNK = value;
                    FixupRNK(previousValue);
                    OnNavigationPropertyChanged("RNK");
                }
            }
        }
        private RNK _rNK;
    
        [DataMember]
        public EmergencyInfo EmergencyInfo
        {
            get { return _emergencyInfo; }
            set
            {
                if (!ReferenceEquals(_emergencyInfo, value))
                {
                    var previousValue = _emergencyInfo;
                    _emergencyInfo = value;
                    FixupEmergencyInfo(previousValue);
                    OnNavigationPropertyChanged("EmergencyInfo");
                }
            }
        }
        private EmergencyInfo _emergencyInfo;

        #endregion
        #region ChangeTracking
        
        #region INotifyPropertyChanged
	    /// <summary>
	    /// Handlers are reachable only through the INotifyPropertyChanged interface.
	    /// </summary>
	    private event PropertyChangedEventHandler _propertyChanged;
	    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
	    {
	        add { _propertyChanged += value; }
	        remove { _propertyChanged -= value; }
	    }
	    protected virtual void OnPropertyChanged(String propertyName)
	    {
	        // Unchanged becomes Modified, while Added and Deleted stay as they are.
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
        #endregion
        #region ObjectState
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The first read builds and subscribes a tracker, and every setter reads it.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moving the subscription keeps only the current tracker able to clear navigations
                // on delete.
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

    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
        // Both navigations are cleared on delete, but MunicipalDistrictId and EmergencyInfoId keep
        // their Guids.
        if (e.NewState == ObjectState.Deleted)
        {
            ClearNavigationProperties();
        }
    }
    #endregion

    #endregion
    #region Serialization Info
        protected bool IsDeserializing { get; private set; }

    [OnDeserializing]
    public void OnDeserializingMethod(StreamingContext context)
    {
        // Flags the loading phase so fixups and navigation clearing stay idle.
        IsDeserializing = true;
    }

    [OnDeserialized]
    public void OnDeserializedMethod(StreamingContext context)
    {
        IsDeserializing = false;
        // Tracking begins after loading, so later edits are recorded.
        ChangeTracker.ChangeTrackingEnabled = true;
    }

        /// <summary>
        /// Attached to another object's ObjectStateChanging, this marks this object deleted when
        /// that one moves to Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
			if(e.NewState == ObjectState.Deleted) this.MarkAsDeleted();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Each assignment runs a fixup that removes this object from the old side's collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            RNK = null;
            EmergencyInfo = null;
        }
    /// <summary>
    /// A null RNK leaves MunicipalDistrictId unchanged, because the non-nullable key has nothing to
    /// reset to.
    /// </summary>
    private void FixupRNK(RNK previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }

    	// The Contains checks avoid removing an absent object and adding a duplicate.
    	if (previousValue != null && previousValue.EmergencyDistrict.Contains(this))
        {
            previousValue.EmergencyDistrict.Remove(this);
        }
    
        if (RNK != null)
        {
            if (!RNK.EmergencyDistrict.Contains(this))
            {
                RNK.EmergencyDistrict.Add(this);
            }
	        // The copied id matches RNK.RnkId, so the key setter leaves RNK attached.
	        MunicipalDistrictId = RNK.RnkId;
        }

	    if (ChangeTracker.ChangeTrackingEnabled)
	    {
	        // Reverting to the recorded original removes the entry; any other change records the
	        // previous value.
	        if (ChangeTracker.OriginalValues.ContainsKey("RNK") 
                && ChangeTracker.OriginalValues["RNK"] == RNK)
	        {
	            ChangeTracker.OriginalValues.Remove("RNK");
	        }
	        else
            {
                ChangeTracker.RecordOriginalValue("RNK", previousValue);
            }
	        // An untracked related RNK starts tracking so its changes are recorded too.
	        if (RNK != null && !RNK.ChangeTracker.ChangeTrackingEnabled)
	        {
                RNK.StartTracking();
            }
        }
    }
    
    private void FixupEmergencyInfo(EmergencyInfo previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }

    	if (previousValue != null && previousValue.EmergencyDistrict.Contains(this))
        {
            previousValue.EmergencyDistrict.Remove(this);
        }
    
        if (EmergencyInfo != null)
        {
            if (!EmergencyInfo.EmergencyDistrict.Contains(this))
            {
                EmergencyInfo.EmergencyDistrict.Add(this);
            }
	        // EmergencyInfoId is copied only when an EmergencyInfo is present.
	        EmergencyInfoId = EmergencyInfo.EmergencyInfoId;
        }

	    if (ChangeTracker.ChangeTrackingEnabled)
	    {
	        // The same revert check applies to EmergencyInfo: restoring the first value clears the
	        // record.
	        if (ChangeTracker.OriginalValues.ContainsKey("EmergencyInfo") 
                && ChangeTracker.OriginalValues["EmergencyInfo"] == EmergencyInfo)
	        {
	            ChangeTracker.OriginalValues.Remove("EmergencyInfo");
	        }
	        else
            {
                ChangeTracker.RecordOriginalValue("EmergencyInfo", previousValue);
            }
	        // Tracking is started on a related EmergencyInfo that is not yet tracking.
	        if (EmergencyInfo != null && !EmergencyInfo.ChangeTracker.ChangeTrackingEnabled)
	        {
                EmergencyInfo.StartTracking();
            }
        }
    }

        #endregion
    }
}
