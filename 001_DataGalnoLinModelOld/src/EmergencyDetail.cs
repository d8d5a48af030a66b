/*
 * Holds one record that ties an Emergency to a District, with four nullable counts and a note, and
 * carries its own change tracker so it can travel through serialization. Primitive setters act
 * only on a real change and go through OnPropertyChanged, which marks the entity Modified. Keys
 * and references are kept in step both ways: a key that no longer matches drops the reference, and
 * setting a reference copies its key and moves this entity between EmergencyDetail collections in
 * the Fixup methods. IsDeserializing is switched on and off by the serializer callbacks and
 * suspends that syncing while it is on.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference keeps object identity during serialization, so the cycle through the
    /// EmergencyDetail collections of District and Emergency is written once; the KnownType entries
    /// admit those two types.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Data.GalnoLin.Model.Old.District))]
    [KnownType(typeof(Data.GalnoLin.Model.Old.Emergency))]
    public class EmergencyDetail: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Once tracking is on, the key may change only while the entity is Added;
                    // assigning an equal string never reaches this check.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMember]
        public string EmergencyId
        {
            get { return _emergencyId; }
            set
            {
                if (_emergencyId != value)
                {
                    // The old key is passed to the tracker before the reference below may be
                    // cleared.
                    ChangeTracker.RecordOriginalValue("EmergencyId", _emergencyId);
                    if (!IsDeserializing)
                    {
                        // A loaded Emergency whose id differs from the new key is detached. With
                        // Emergency.id "A" and value "B", Emergency becomes null, FixupEmergency
                        // removes this entity from A's collection, and then the field takes "B".
                        // This check is skipped during deserialization.
                        if (Emergency != null && Emergency.id != value)
                        {
                            Emergency = null;
                        }
                    }
                    _emergencyId = value;
                    OnPropertyChanged("EmergencyId");
                }
            }
        }
        private string _emergencyId;
    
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
                        // When FixupDistrict writes DistrictId from District.DistrictId the ids
                        // match, so this check does not null the reference that is being synced
                        // from.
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
        public Nullable<int> Kpo
        {
            get { return _kpo; }
            set
            {
                // The comparison is the lifted nullable one: null to null is no change, but null
                // to 0 is a change and marks the entity Modified. The same holds for Dead, Injured
                // and Crush.
                if (_kpo != value)
                {
                    _kpo = value;
                    OnPropertyChanged("Kpo");
                }
            }
        }
        private Nullable<int> _kpo;
    
        [DataMember]
        public Nullable<int> Dead
        {
            get { return _dead; }
            set
            {
                if (_dead != value)
                {
                    _dead = value;
                    OnPropertyChanged("Dead");
                }
            }
        }
        private Nullable<int> _dead;
    
        [DataMember]
        public Nullable<int> Injured
        {
            get { return _injured; }
            set
            {
                if (_injured != value)
                {
                    _injured = value;
                    OnPropertyChanged("Injured");
                }
            }
        }
        private Nullable<int> _injured;
    
        [DataMember]
        public Nullable<int> Crush
        {
            get { return _crush; }
            set
            {
                if (_crush != value)
                {
                    _crush = value;
                    OnPropertyChanged("Crush");
                }
            }
        }
        private Nullable<int> _crush;
    
        [DataMember]
        public string Note
        {
            get { return _note; }
            set
            {
                if (_note != value)
                {
                    _note = value;
                    OnPropertyChanged("Note");
                }
            }
        }
        private string _note;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Data.GalnoLin.Model.Old.District District
        {
            get { return _district; }
            set
            {
                // Work happens only when the new value is a different object by reference. The
                // field is stored before FixupDistrict runs, so the fixup reads the new District
                // and receives the old one as its argument.
                if (!ReferenceEquals(_district, value))
                {
                    var previousValue = _district;
                    _district = value;
                    FixupDistrict(previousValue);
                    // This raise leaves the state alone; the entity becomes Modified only if the
                    // fixup actually changed DistrictId.
                    OnNavigationPropertyChanged("District");
                }
            }
        }
        private Data.GalnoLin.Model.Old.District _district;
    
        [DataMember]
        public Data.GalnoLin.Model.Old.Emergency Emergency
        {
            get { return _emergency; }
            set
            {
                if (!ReferenceEquals(_emergency, value))
                {
                    var previousValue = _emergency;
                    _emergency = value;
                    FixupEmergency(previousValue);
                    OnNavigationPropertyChanged("Emergency");
                }
            }
        }
        private Data.GalnoLin.Model.Old.Emergency _emergency;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted keep their state, and any other state becomes Modified before
            // subscribers hear of the change.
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
        /// The event is implemented explicitly, so handlers can attach only through an
        /// INotifyPropertyChanged reference.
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
                // The tracker is created lazily, so the setters above never see a null tracker,
                // and it is wired to HandleObjectStateChanging at once.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The old tracker is unhooked first, so only the current one can clear this
                // entity's references. A null assignment leaves no tracker hooked until the getter
                // makes a new one.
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
        /// A move to Deleted clears both references, and their fixups take this entity out of the
        /// related EmergencyDetail collections; DistrictId and EmergencyId keep their values.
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
        /// This is true only between the two serializer callbacks; while it is set, the fixups and
        /// the key-mismatch checks do nothing.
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
            // From here on, the key guard and the original-value bookkeeping in the fixups apply.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Has the ObjectStateChanging handler signature: when the sender's new state is Deleted,
        /// this entity is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        protected virtual void ClearNavigationProperties()
        {
            District = null;
            Emergency = null;
        }
    
        private void FixupDistrict(District previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The entity leaves the old District's collection before it joins the new one, and the
            // Contains checks prevent a double removal or a duplicate entry.
            if (previousValue != null && previousValue.EmergencyDetail.Contains(this))
            {
                previousValue.EmergencyDetail.Remove(this);
            }
    
            if (District != null)
            {
                if (!District.EmergencyDetail.Contains(this))
                {
                    District.EmergencyDetail.Add(this);
                }
    
                // The key is copied only for a non-null District, so clearing the reference leaves
                // DistrictId as it was.
                DistrictId = District.DistrictId;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to the recorded original removes the entry, because
                // the change is undone; otherwise the previous reference is recorded. D1 to D2
                // records D1, and D2 back to D1 finds D1 stored and removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("District")
                    && ChangeTracker.OriginalValues["District"] == District)
                {
                    ChangeTracker.OriginalValues.Remove("District");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("District", previousValue);
                }
                // A newly attached District that is not yet tracked starts tracking too.
                if (District != null && !District.ChangeTracker.ChangeTrackingEnabled)
                {
                    District.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Follows the same steps as FixupDistrict, with Emergency.id copied into EmergencyId and
        /// bookkeeping kept under the key "Emergency".
        /// </summary>
        private void FixupEmergency(Emergency previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.EmergencyDetail.Contains(this))
            {
                previousValue.EmergencyDetail.Remove(this);
            }
    
            if (Emergency != null)
            {
                if (!Emergency.EmergencyDetail.Contains(this))
                {
                    Emergency.EmergencyDetail.Add(this);
                }
    
                EmergencyId = Emergency.id;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Emergency")
                    && ChangeTracker.OriginalValues["Emergency"] == Emergency)
                {
                    ChangeTracker.OriginalValues.Remove("Emergency");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Emergency", previousValue);
                }
                if (Emergency != null && !Emergency.ChangeTracker.ChangeTrackingEnabled)
                {
                    Emergency.StartTracking();
                }
            }
        }
    }
}
