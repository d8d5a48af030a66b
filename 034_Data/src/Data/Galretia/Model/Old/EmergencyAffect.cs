/*
 * Holds one emergency-affect record as a serializable entity that tracks its own changes. The
 * record has a key, the emergency it belongs to, an optional RNK reference, a date, three nullable
 * counts and a description. Each scalar setter ignores equal values and then calls
 * OnPropertyChanged, which moves an unchanged object to Modified and raises PropertyChanged. The
 * two navigation setters call a Fixup method. It keeps the related EmergencyAffect collection and
 * the matching foreign-key Guid in step and records original values for the tracker. While
 * IsDeserializing is true these fixups and the key-driven clearing of navigations are skipped;
 * OnDeserializedMethod ends that phase and turns tracking on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference=true makes the serializer preserve object identity, so a shared RNK or
    /// EmergencyInfo and the back-references in their collections are written once rather than
    /// repeated.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(EmergencyAffect))]
    [KnownType(typeof(RNK))]
    [KnownType(typeof(EmergencyInfo))]
    public class EmergencyAffect: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid EmergencyAffectId
        {
            get { return _emergencyAffectId; }
            set
            {
                if (_emergencyAffectId != value)
                {
                    // The key may change freely while untracked or Added; in any other tracked
                    // state a differing value throws before the field is touched, and an equal
                    // value never reaches this check.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'EmergencyAffectId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    _emergencyAffectId = value;
                    OnPropertyChanged("EmergencyAffectId");
                }
            }
        }
        private System.Guid _emergencyAffectId;
    
        [DataMember]
        public System.Guid EmergencyInfoId
        {
            get { return _emergencyInfoId; }
            set
            {
                if (_emergencyInfoId != value)
                {
                    // The original value is recorded even while deserializing, before any
                    // navigation is dropped or the field is overwritten.
                    ChangeTracker.RecordOriginalValue("EmergencyInfoId", _emergencyInfoId);
                    if (!IsDeserializing)
                    {
                        // A loaded EmergencyInfo with another id is dropped so key and reference
                        // cannot disagree; that nested fixup leaves EmergencyInfoId alone, and the
                        // line below then stores the requested value.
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
        public System.DateTime EmergencyAffectDate
        {
            get { return _emergencyAffectDate; }
            set
            {
                if (_emergencyAffectDate != value)
                {
                    _emergencyAffectDate = value;
                    OnPropertyChanged("EmergencyAffectDate");
                }
            }
        }
        private System.DateTime _emergencyAffectDate;
    
        [DataMember]
        public Nullable<System.Guid> MunicipalDistrictId
        {
            get { return _municipalDistrictId; }
            set
            {
                if (_municipalDistrictId != value)
                {
                    ChangeTracker.RecordOriginalValue("MunicipalDistrictId", _municipalDistrictId);
                    if (!IsDeserializing)
                    {
                        // Example: RNK has RnkId X and Y is assigned. RNK = null runs FixupRNK,
                        // which sets this property to null through this setter. Control then
                        // returns here and stores Y, ending with Y and no RNK. When FixupRNK
                        // itself assigns RnkId, the ids match and RNK is kept.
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
        private Nullable<System.Guid> _municipalDistrictId;
    
        /// <summary>
        /// Null is kept distinct from zero; a value must fit a short, −32768 to 32767.
        /// </summary>
        [DataMember]
        public Nullable<short> DeadCount
        {
            get { return _deadCount; }
            set
            {
                if (_deadCount != value)
                {
                    _deadCount = value;
                    OnPropertyChanged("DeadCount");
                }
            }
        }
        private Nullable<short> _deadCount;
    
        [DataMember]
        public Nullable<short> InjuredCount
        {
            get { return _injuredCount; }
            set
            {
                if (_injuredCount != value)
                {
                    _injuredCount = value;
                    OnPropertyChanged("InjuredCount");
                }
            }
        }
        private Nullable<short> _injuredCount;
    
        [DataMember]
        public Nullable<short> DamagedCount
        {
            get { return _damagedCount; }
            set
            {
                if (_damagedCount != value)
                {
                    _damagedCount = value;
                    OnPropertyChanged("DamagedCount");
                }
            }
        }
        private Nullable<short> _damagedCount;
    
        [DataMember]
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }
        private string _description;

        #endregion
        #region Identity

        /// <summary>
        /// Equality is by key once deserialized and the key is set. While deserializing, keys may still be unset
        /// (empty Guid), so falling back to reference equality keeps separate objects from
        /// colliding in collections being rebuilt.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast yields null for null or any other type, and those cases fall back to
            // object reference equality.
            var other = obj as EmergencyAffect;

            if (ReferenceEquals(null, other))
                return base.Equals(obj);

            if (IsDeserializing || EmergencyAffectId == Guid.Empty || other.EmergencyAffectId == Guid.Empty)
                return base.Equals(obj);

            var idComparison = EmergencyAffectId.Equals(other.EmergencyAffectId);

            return idComparison;
        }

        /// <summary>
        /// The hash depends only on the key, so the key must stay fixed while the object sits in a
        /// hash-based collection; every instance with an empty key shares one hash.
        /// </summary>
        public override int GetHashCode()
        {
            var idValue = EmergencyAffectId;
            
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
                // Replacement is detected by reference, not Equals, so swapping in another
                // instance with the same key still runs the fixup.
                if (!ReferenceEquals(_rNK, value))
                {
                    var previousValue = _rNK;
                    _rNK = value;
                    // The fixup runs after the field is assigned, so it reads the new RNK through
                    // the property and the old one through its parameter.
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
	    /// The event is exposed only through the explicit interface member, so subscribers must go
	    /// through INotifyPropertyChanged.
	    /// </summary>
	    private event PropertyChangedEventHandler _propertyChanged;
	    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
	    {
	        add { _propertyChanged += value; }
	        remove { _propertyChanged -= value; }
	    }
	    protected virtual void OnPropertyChanged(String propertyName)
	    {
	        // Added and Deleted are preserved, and any other state becomes Modified. Navigation
	        // changes do not pass through here, but the key writes their fixups make do.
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
                // The tracker is created and subscribed lazily on first read; every setter reads
                // it, so any write creates one.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribing first means state changes on a replaced tracker no longer clear
                // this object's navigations. Null is accepted, and the next read then builds a
                // fresh tracker.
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
        // Deleted clears both navigations, which unlinks this object from the related collections
        // and also sets MunicipalDistrictId to null.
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
        // Set before members are read, so setters and fixups can tell loading apart from edits.
        IsDeserializing = true;
    }

    [OnDeserialized]
    public void OnDeserializedMethod(StreamingContext context)
    {
        IsDeserializing = false;
        // Tracking starts only once loading has finished, so edits made afterward are recorded.
        ChangeTracker.ChangeTrackingEnabled = true;
    }

        /// <summary>
        /// When attached to another object's ObjectStateChanging, a move to Deleted there calls
        /// MarkAsDeleted on this object.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
			if(e.NewState == ObjectState.Deleted) this.MarkAsDeleted();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Each null assignment runs its fixup. EmergencyInfoId keeps its value because the Guid
        /// cannot be null and FixupEmergencyInfo has no branch that resets it.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            RNK = null;
            EmergencyInfo = null;
        }
    /// <summary>
    /// With skipKeys true and no RNK, MunicipalDistrictId is left as it is; the setter here always
    /// passes the default false.
    /// </summary>
    private void FixupRNK(RNK previousValue, bool skipKeys = false)
    {
        // While loading, no collection is touched and nothing is recorded; the association stays
        // as stored.
        if (IsDeserializing)
        {
            return;
        }

    	// The Contains checks skip removing an object that is already gone and keep a duplicate
    	// out of the collection.
    	if (previousValue != null && previousValue.EmergencyAffect.Contains(this))
        {
            previousValue.EmergencyAffect.Remove(this);
        }
    
        if (RNK != null)
        {
            if (!RNK.EmergencyAffect.Contains(this))
            {
                RNK.EmergencyAffect.Add(this);
            }
	        // Because the copied id equals RNK.RnkId, the key setter keeps RNK instead of clearing
	        // it.
	        MunicipalDistrictId = RNK.RnkId;
        }
	    else if (!skipKeys)
	    {
	        MunicipalDistrictId = null;
	    }

	    if (ChangeTracker.ChangeTrackingEnabled)
	    {
	        // Example: changing A to B records A. Changing B back to A finds the recorded A equal
	        // to the current value and removes the entry, so the association no longer counts as
	        // changed.
	        if (ChangeTracker.OriginalValues.ContainsKey("RNK") 
                && ChangeTracker.OriginalValues["RNK"] == RNK)
	        {
	            ChangeTracker.OriginalValues.Remove("RNK");
	        }
	        else
            {
                ChangeTracker.RecordOriginalValue("RNK", previousValue);
            }
	        // A related object that is not yet tracking is started, so its own later edits are
	        // recorded.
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

    	if (previousValue != null && previousValue.EmergencyAffect.Contains(this))
        {
            previousValue.EmergencyAffect.Remove(this);
        }
    
        if (EmergencyInfo != null)
        {
            if (!EmergencyInfo.EmergencyAffect.Contains(this))
            {
                EmergencyInfo.EmergencyAffect.Add(this);
            }
	        // The key is copied from the new EmergencyInfo; when it is null there is no else
	        // branch, so EmergencyInfoId keeps its old Guid.
	        EmergencyInfoId = EmergencyInfo.EmergencyInfoId;
        }

	    if (ChangeTracker.ChangeTrackingEnabled)
	    {
	        if (ChangeTracker.OriginalValues.ContainsKey("EmergencyInfo") 
                && ChangeTracker.OriginalValues["EmergencyInfo"] == EmergencyInfo)
	        {
	            ChangeTracker.OriginalValues.Remove("EmergencyInfo");
	        }
	        else
            {
                ChangeTracker.RecordOriginalValue("EmergencyInfo", previousValue);
            }
	        // As with RNK, a related EmergencyInfo that is not tracking is started here.
	        if (EmergencyInfo != null && !EmergencyInfo.ChangeTracker.ChangeTrackingEnabled)
	        {
                EmergencyInfo.StartTracking();
            }
        }
    }

        #endregion
    }
}
