/*
 * Defines a serializable record that carries its own change tracker, so edits made away from the
 * data store are recorded and reported. Scalar setters raise change notifications that move the
 * tracker to Modified. Foreign-key setters also record their original value and drop a navigation
 * object whose key no longer matches. Navigation setters run a fixup that copies the related
 * object's key into the foreign-key property, keeps the Dinamika side's TechnicWork collection in
 * step, and records the prior reference. Fixups and key-driven clearing are skipped while
 * deserializing, and tracking is switched on once deserialization finishes.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
using Torsalin.Common.Attributes;
    /// <summary>
    /// IsReference=true makes the data-contract serializer write a shared instance once and refer
    /// back to it, which the two-way link between this object and Dinamika.TechnicWork needs in
    /// order to serialize without endless recursion.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(TechnicWork))]
    [KnownType(typeof(PeopleType))]
    [KnownType(typeof(TechnicType))]
    [KnownType(typeof(Dinamika))]
    [KnownType(typeof(FireFightingFormation))]
    public class TechnicWork : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    

        [DataMember]
        public System.Guid TechnicWorkId
        {
            get { return _technicWorkId; }
            set
            {
                // An equal value returns early, so reassigning the same key raises no event and
                // does not mark the object Modified.
                if (_technicWorkId != value)
                {
                    // The key may change freely while tracking is off or the object is Added; once
                    // a tracked object is Unchanged, Modified or Deleted, any different value
                    // throws before the field is touched.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'TechnicWorkId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _technicWorkId = value;
                    OnPropertyChanged("TechnicWorkId");
                }
            }
        }
        private System.Guid _technicWorkId;
    
        [DataMember]
        public string ExternalId
        {
            get { return _externalId; }
            set
            {
                if (_externalId != value)
                {
                    // Plain scalar: nothing goes into OriginalValues, and OnPropertyChanged alone
                    // marks the object Modified.
                    _externalId = value;
                    OnPropertyChanged("ExternalId");
                }
            }
        }
        private string _externalId;
    
        [DataMember]
        public string DinamikaId
        {
            get { return _dinamikaId; }
            set
            {
                if (_dinamikaId != value)
                {
                    // The outgoing key is handed to the tracker before the field is overwritten,
                    // so it can keep the value from before the edit.
                    ChangeTracker.RecordOriginalValue("DinamikaId", _dinamikaId);
                    // While deserializing, the serializer may set the Dinamika reference before
                    // this key, and clearing it here would throw that reference away.
                    if (!IsDeserializing)
                    {
                        // A loaded Dinamika whose id differs from the new key no longer matches
                        // and is dropped. With old "A" and new "B", setting Dinamika to null runs
                        // FixupDinamika, which removes this object from the old collection and
                        // sets DinamikaId to null through this setter; the assignment below then
                        // stores "B".
                        if (Dinamika != null && Dinamika.id != value)
                        {
                            Dinamika = null;
                        }
                    }
                    _dinamikaId = value;
                    OnPropertyChanged("DinamikaId");
                }
            }
        }
        private string _dinamikaId;
    
        [DataMember]
        public Nullable<System.Guid> PeopleTypeId
        {
            get { return _peopleTypeId; }
            set
            {
                if (_peopleTypeId != value)
                {
                    ChangeTracker.RecordOriginalValue("PeopleTypeId", _peopleTypeId);
                    if (!IsDeserializing)
                    {
                        // Same rule as DinamikaId: a new key, including null, that differs from
                        // the loaded PeopleType's key drops that reference, and the assignment
                        // below then overrides the null written by the fixup.
                        if (PeopleType != null && PeopleType.PeopleTypeId != value)
                        {
                            PeopleType = null;
                        }
                    }
                    _peopleTypeId = value;
                    OnPropertyChanged("PeopleTypeId");
                }
            }
        }
        private Nullable<System.Guid> _peopleTypeId;
    
        [DataMember]
        public System.Guid TechnicTypeId
        {
            get { return _technicTypeId; }
            set
            {
                if (_technicTypeId != value)
                {
                    ChangeTracker.RecordOriginalValue("TechnicTypeId", _technicTypeId);
                    if (!IsDeserializing)
                    {
                        // Clearing TechnicType here leaves the key alone, because FixupTechnicType
                        // only writes TechnicTypeId when a TechnicType is present.
                        if (TechnicType != null && TechnicType.TechnicTypeId != value)
                        {
                            TechnicType = null;
                        }
                    }
                    _technicTypeId = value;
                    OnPropertyChanged("TechnicTypeId");
                }
            }
        }
        private System.Guid _technicTypeId;
    
        [DataMember]
        public Nullable<short> Amount
        {
            get { return _amount; }
            set
            {
                // Nullable comparison is lifted: null to null counts as equal and does nothing,
                // and null to 0 counts as a change.
                if (_amount != value)
                {
                    _amount = value;
                    OnPropertyChanged("Amount");
                }
            }
        }
        private Nullable<short> _amount;
    
        [DataMember]
        public Nullable<short> Required
        {
            get { return _required; }
            set
            {
                if (_required != value)
                {
                    _required = value;
                    OnPropertyChanged("Required");
                }
            }
        }
        private Nullable<short> _required;
    
        [DataMember]
        public Nullable<System.DateTime> DateModify
        {
            get { return _dateModify; }
            set
            {
                // Copy fills this with DateTime.Now, the local clock time at the moment of
                // copying.
                if (_dateModify != value)
                {
                    _dateModify = value;
                    OnPropertyChanged("DateModify");
                }
            }
        }
        private Nullable<System.DateTime> _dateModify;
    
        [DataMember]
        public Nullable<short> Planned
        {
            get { return _planned; }
            set
            {
                if (_planned != value)
                {
                    _planned = value;
                    OnPropertyChanged("Planned");
                }
            }
        }
        private Nullable<short> _planned;
    
        [DataMember]
        public Nullable<System.Guid> FireFightingFormationId
        {
            get { return _fireFightingFormationId; }
            set
            {
                if (_fireFightingFormationId != value)
                {
                    ChangeTracker.RecordOriginalValue("FireFightingFormationId", _fireFightingFormationId);
                    if (!IsDeserializing)
                    {
                        if (FireFightingFormation != null && FireFightingFormation.FireFightingFormationId != value)
                        {
                            FireFightingFormation = null;
                        }
                    }
                    _fireFightingFormationId = value;
                    OnPropertyChanged("FireFightingFormationId");
                }
            }
        }
        private Nullable<System.Guid> _fireFightingFormationId;
    
        /// <summary>
        /// Kind of fire-fighting equipment; with TechnicType and TechnicOwnerTypeId it tells one technic record from another.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> FireFightingEquipmentTypeId
        {
            get { return _fireFightingEquipmentTypeId; }
            set
            {
                if (_fireFightingEquipmentTypeId != value)
                {
                    _fireFightingEquipmentTypeId = value;
                    OnPropertyChanged("FireFightingEquipmentTypeId");
                }
            }
        }
        private Nullable<System.Guid> _fireFightingEquipmentTypeId;
    
        /// <summary>
        /// Kind of owner of the technic.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> TechnicOwnerTypeId
        {
            get { return _technicOwnerTypeId; }
            set
            {
                if (_technicOwnerTypeId != value)
                {
                    _technicOwnerTypeId = value;
                    OnPropertyChanged("TechnicOwnerTypeId");
                }
            }
        }
        private Nullable<System.Guid> _technicOwnerTypeId;

        #endregion

        /// <summary>
        /// Builds a new record with a fresh TechnicWorkId and DateModify set to now. It carries
        /// over Amount, ExternalId, Required and the PeopleType and TechnicType references, so both
        /// objects share those related instances. Dinamika, FireFightingFormation, Planned and the
        /// equipment and owner type ids stay at their defaults. Because PeopleType is assigned
        /// before PeopleTypeId, the fixup has already set the key, and the explicit key assignment
        /// that follows is a no-op.
        /// </summary>
        public TechnicWork Copy()
        {
            var copy = new TechnicWork
                       {
                           Amount = Amount,
                           DateModify = DateTime.Now,
                           ExternalId = ExternalId,
                           PeopleType = PeopleType,
                           PeopleTypeId = PeopleTypeId,
                           Required = Required,
                           TechnicType = TechnicType,
                           TechnicTypeId = TechnicTypeId,
                           TechnicWorkId = Guid.NewGuid()
                       };

            return copy;
        }
        #region Navigation Properties

        [NotVisibleForAudit(true)]
        public string DisplayName
        {
            get
            {
                // Joins the parts that have values: Name "X", Amount 3 and Required 5 give "X,
                // работает: 3, требуется: 5". With TechnicType and Amount both null and Required
                // 5, the result is ", требуется: 5".
                return (TechnicType != null ? TechnicType.Name + ", " : "") +
                       (Amount.HasValue ? "работает: " + Amount : "") +
                       (Required.HasValue ? ", требуется: " + Required : "");
            }
        }

        public override string ToString()
        {
            // Delegates to DisplayName, so any list or binding that falls back to ToString shows
            // the same text.
            return DisplayName;
        }

        [DataMember]
        public PeopleType PeopleType
        {
            get { return _peopleType; }
            set
            {
                // References are compared by identity, not by Equals, so a different instance with
                // the same key still counts as a change and reruns the fixup.
                if (!ReferenceEquals(_peopleType, value))
                {
                    var previousValue = _peopleType;
                    // The field is set before the fixup runs, because the fixup reads the new
                    // value from the property and receives the old one as its argument.
                    _peopleType = value;
                    FixupPeopleType(previousValue);
                    // Navigation notifications leave the tracker state alone; the object becomes
                    // Modified only if the fixup changes the foreign key.
                    OnNavigationPropertyChanged("PeopleType");
                }
            }
        }
        private PeopleType _peopleType;
    
        [DataMember]
        public TechnicType TechnicType
        {
            get { return _technicType; }
            set
            {
                if (!ReferenceEquals(_technicType, value))
                {
                    var previousValue = _technicType;
                    _technicType = value;
                    FixupTechnicType(previousValue);
                    OnNavigationPropertyChanged("TechnicType");
                }
            }
        }
        private TechnicType _technicType;
    
        [DataMember]
        public Dinamika Dinamika
        {
            get { return _dinamika; }
            set
            {
                if (!ReferenceEquals(_dinamika, value))
                {
                    var previousValue = _dinamika;
                    _dinamika = value;
                    FixupDinamika(previousValue);
                    OnNavigationPropertyChanged("Dinamika");
                }
            }
        }
        private Dinamika _dinamika;
    
        [DataMember]
        public FireFightingFormation FireFightingFormation
        {
            get { return _fireFightingFormation; }
            set
            {
                if (!ReferenceEquals(_fireFightingFormation, value))
                {
                    var previousValue = _fireFightingFormation;
                    _fireFightingFormation = value;
                    FixupFireFightingFormation(previousValue);
                    OnNavigationPropertyChanged("FireFightingFormation");
                }
            }
        }
        private FireFightingFormation _fireFightingFormation;

        #endregion

        #region ChangeTracking
    
        #region Change Tracking Methods
    
        /// <summary>
        /// Added and Deleted are kept as they are, and Unchanged or Modified becomes Modified. The
        /// state is updated before the event fires, so handlers already see the new state.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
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
        /// Explicit implementation: subscribers reach the event only through an
        /// INotifyPropertyChanged reference, and it forwards to the private backing event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        #endregion
    
        #region IObjectWithChangeTracker Members
    
        /// <summary>
        /// Created on first read, so the getter never returns null. The getter subscribes to the
        /// state-changing event only when it creates the tracker, which keeps the handler from
        /// being attached twice.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Detaching from the outgoing tracker stops it from calling back into this object
                // after replacement. A null assignment is allowed, and the next read creates a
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
            // Moving to Deleted clears every reference. Through the fixups this nulls the nullable
            // keys and removes this object from Dinamika.TechnicWork, while TechnicTypeId keeps
            // its value.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        #endregion
    
        #region Private Helpers
    
        /// <summary>
        /// Set true by the OnDeserializing callback and false by the OnDeserialized callback. While
        /// it is true, the fixups return at once and the key setters do not drop references, so
        /// serialized keys and references are taken as they arrive.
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
            // An object that arrives through deserialization starts recording changes from this
            // point on, after all its members are in place.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Its signature fits ObjectStateChanging, so attaching it to another object's tracker
        /// makes that object's move to Deleted also call MarkAsDeleted on this one.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// Each null assignment runs the matching navigation setter and fixup, so keys and the
        /// Dinamika collection are updated as well. It is virtual, so a subclass can clear more.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            PeopleType = null;
            TechnicType = null;
            Dinamika = null;
            FireFightingFormation = null;
        }
    
        /// <summary>
        /// With skipKeys true, a null reference leaves PeopleTypeId unchanged; with the default
        /// false, the key is set to null.
        /// </summary>
        private void FixupPeopleType(PeopleType previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The key is written through its setter. The setter finds PeopleType.PeopleTypeId
            // equal to the new value, so it does not clear the reference that was just set.
            if (PeopleType != null)
            {
                PeopleTypeId = PeopleType.PeopleTypeId;
            }
            else if (!skipKeys)
            {
                PeopleTypeId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting a reference back to the recorded original removes the entry, so the edit
                // no longer shows. Going from P1 to P2 records P1; going back from P2 to P1 finds
                // P1 recorded and deletes the "PeopleType" entry.
                if (ChangeTracker.OriginalValues.ContainsKey("PeopleType")
                    && ChangeTracker.OriginalValues["PeopleType"] == PeopleType)
                {
                    ChangeTracker.OriginalValues.Remove("PeopleType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("PeopleType", previousValue);
                }
                // A related object that is not yet tracking starts now, so edits to it are
                // recorded along with edits to this one.
                if (PeopleType != null && !PeopleType.ChangeTracker.ChangeTrackingEnabled)
                {
                    PeopleType.StartTracking();
                }
            }
        }
    
        private void FixupTechnicType(TechnicType previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // TechnicTypeId is a non-nullable Guid, so there is no branch that clears it: setting
            // TechnicType to null keeps the last key.
            if (TechnicType != null)
            {
                TechnicTypeId = TechnicType.TechnicTypeId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TechnicType")
                    && ChangeTracker.OriginalValues["TechnicType"] == TechnicType)
                {
                    ChangeTracker.OriginalValues.Remove("TechnicType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TechnicType", previousValue);
                }
                if (TechnicType != null && !TechnicType.ChangeTracker.ChangeTrackingEnabled)
                {
                    TechnicType.StartTracking();
                }
            }
        }
    
        private void FixupDinamika(Dinamika previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The link runs both ways. This object leaves the previous Dinamika's TechnicWork
            // collection and joins the new one's, with Contains guarding against removing an
            // absent entry or adding a duplicate.
            if (previousValue != null && previousValue.TechnicWork.Contains(this))
            {
                previousValue.TechnicWork.Remove(this);
            }
    
            if (Dinamika != null)
            {
                if (!Dinamika.TechnicWork.Contains(this))
                {
                    Dinamika.TechnicWork.Add(this);
                }
                // Written through the setter, which finds Dinamika.id equal to the new key and so
                // keeps the reference just set.
                DinamikaId = Dinamika.id;
            }
            else if (!skipKeys)
            {
                DinamikaId = null;
            }
    
            // Same original-value bookkeeping as PeopleType, kept under the "Dinamika" entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Dinamika")
                    && ChangeTracker.OriginalValues["Dinamika"] == Dinamika)
                {
                    ChangeTracker.OriginalValues.Remove("Dinamika");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Dinamika", previousValue);
                }
                if (Dinamika != null && !Dinamika.ChangeTracker.ChangeTrackingEnabled)
                {
                    Dinamika.StartTracking();
                }
            }
        }
    
        private void FixupFireFightingFormation(FireFightingFormation previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Same key handling as PeopleType: copy the formation's key, or set it to null when
            // the reference is cleared and skipKeys is false.
            if (FireFightingFormation != null)
            {
                FireFightingFormationId = FireFightingFormation.FireFightingFormationId;
            }
            else if (!skipKeys)
            {
                FireFightingFormationId = null;
            }
    
            // Records or drops the "FireFightingFormation" original value and starts tracking on a
            // newly attached formation, as the other fixups do.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("FireFightingFormation")
                    && ChangeTracker.OriginalValues["FireFightingFormation"] == FireFightingFormation)
                {
                    ChangeTracker.OriginalValues.Remove("FireFightingFormation");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FireFightingFormation", previousValue);
                }
                if (FireFightingFormation != null && !FireFightingFormation.ChangeTracker.ChangeTrackingEnabled)
                {
                    FireFightingFormation.StartTracking();
                }
            }
        }

        #endregion

        #region Equals and GetHashCode support
    
        // Equals must be overridden if we override GetHashCode so that we can compare instances based on their value rather than their reference.
        // Doing "dto1.Equals(dto2)" will call this overridden method so instances are compared by value.
        public override bool Equals(object obj)
        {
            // The 'as' keyword returns null if obj (on the right) is not the same type as TechnicWork (on the left)
            var other = obj as TechnicWork;
            // Since we are going to compare properties in this type we should ensure that the other object is not null and is not deserializing,
            // and that this object has a key: new rows without one are compared by reference
            if (other == null || IsDeserializing || TechnicWorkId == Guid.Empty)
            {
                // Since the obj is either null, is not the same type as TechnicWork or cannot be compared by key yet, we simply return the default comparison
                return base.Equals(obj);
            }

            // The key property defines the unique identity of this instance
            if (TechnicWorkId.Equals(other.TechnicWorkId))
            {
                // Only the key is compared, so two instances with the same non-empty TechnicWorkId
                // are equal even when every other property differs.
                return true;
            }
            else
            {
                return false;
            }
        }

        // GetHashCode must be overridden since we override Equals.  Whenever Equals returns true for two objects then the GetHashCode values for those instances must also be the same value.
        public override int GetHashCode()
        {
            // The key property determines the hash for this instance
            return TechnicWorkId.GetHashCode();
        }

        #endregion
    
        #endregion

    }
}
