/*
 * Holds one people-work row as a serializable, self-tracking entity. It counts people with
 * nullable short values and links a PeopleType, a Dinamika and a FireFightingFormation, each by
 * key and by object reference. Scalar setters raise PropertyChanged and move the shared
 * ChangeTracker to Modified. Navigation setters call a Fixup method that copies the related
 * entity's key into the foreign-key property, keeps Dinamika.PeopleWork in step and records the
 * original reference; key setters in turn drop a reference whose key no longer matches. Data
 * contract deserialization sets IsDeserializing, which turns these rules off until
 * OnDeserializedMethod enables change tracking.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference = true makes the serializer keep object identity, so a row reached again through
    /// Dinamika.PeopleWork is written once and restored as the same instance rather than as a
    /// second copy.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(PeopleWork))]
    [KnownType(typeof(PeopleType))]
    [KnownType(typeof(Dinamika))]
    [KnownType(typeof(FireFightingFormation))]
    public class PeopleWork : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns a new row with the same counts, flags, ExternalId and PeopleType, a fresh
        /// PeopleWorkId and DateModify set to the current local time. DinamikaId,
        /// FireFightingFormationId, Planned and the Dinamika and FireFightingFormation references
        /// are not copied, so the copy is not added to any Dinamika.PeopleWork collection.
        /// </summary>
        public PeopleWork Copy()
        {
            // Initializer assignments run in written order. Setting PeopleType runs
            // FixupPeopleType, which already writes PeopleTypeId, so the PeopleTypeId assignment
            // that follows finds the same value and does nothing. When PeopleType is null, the key
            // is taken from the source instead.
            return new PeopleWork()
            {
                ByAviabase = ByAviabase,
                DateModify = DateTime.Now,
                Delivered = Delivered,
                DeliveredAir = DeliveredAir,
                Exported = Exported,
                ExternalId = ExternalId,
                PeopleType = PeopleType,
                PeopleTypeId = PeopleTypeId,
                Required = Required,
                Working = Working,
                PeopleWorkId = Guid.NewGuid(),
            };
        }
        #region Primitive Properties

        #region Custom

        [Torsalin.Common.Attributes.NotVisibleForAudit(true)]
        public string DisplayName
        {
            get
            {
                // Joins the type name and the non-null counts into one label. For a type named A
                // with Delivered 5, Working 3 and Required 7, it yields "A, доставлено: 5,
                // работает: 3, требуется: 7". Each part is skipped when its value is null, and the
                // separator before the Required part belongs to that part.
                return (this.PeopleType != null ? this.PeopleType.Name + ", " : "")
                        + (this.Delivered.HasValue ? "доставлено: " + this.Delivered.ToString() + ", " : "")
                        + (this.Working.HasValue ? "работает: " + this.Working.ToString() : "")
                        + (this.Required.HasValue ? ", требуется: " + this.Required.ToString() : "");
            }
        }
        /// <summary>
        /// Delegates to DisplayName, so the string form of a row is the same label.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName;
        }

        #endregion

        [DataMember]
        public global::System.Guid PeopleWorkId
        {
            get
            {
                return _peopleWorkId;
            }
            set
            {
                if (_peopleWorkId != value)
                {
                    // Once tracking is enabled, the key may change only while the row is Added; in
                    // any other state the change throws. An untracked row can take any Guid.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'PeopleWorkId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _peopleWorkId = value;
                    OnPropertyChanged("PeopleWorkId");
                }
            }
        }
        private global::System.Guid _peopleWorkId;

        [DataMember]
        public global::System.String ExternalId
        {
            get
            {
                return _externalId;
            }
            set
            {
                if (_externalId != value)
                {
                    _externalId = value;
                    OnPropertyChanged("ExternalId");
                }
            }
        }
        private global::System.String _externalId;

        [DataMember]
        public global::System.String DinamikaId
        {
            get
            {
                return _dinamikaId;
            }
            set
            {
                if (_dinamikaId != value)
                {
                    // The old key is recorded first. The stored Dinamika is then dropped if its id
                    // differs from the new key, so the reference never points at a different row
                    // than DinamikaId. During deserialization the reference is left alone while
                    // members are still being filled in.
                    ChangeTracker.RecordOriginalValue("DinamikaId", _dinamikaId);
                    if (!IsDeserializing)
                    {
                        if (Dinamika != null && Dinamika.id != value)
                        {
                            // Setting Dinamika to null runs FixupDinamika, which re-enters this
                            // setter with null before the outer call stores the value. Example:
                            // with Dinamika.id "a" and new key "b", DinamikaId goes to null and
                            // then to "b", and listeners see two changes.
                            Dinamika = null;
                        }
                    }
                    _dinamikaId = value;
                    OnPropertyChanged("DinamikaId");
                }
            }
        }
        private global::System.String _dinamikaId;

        /// <summary>
        /// The count setters compare with the stored value first, so assigning an equal value
        /// neither raises PropertyChanged nor marks the row Modified.
        /// </summary>
        [DataMember]
        public global::System.Nullable<short> Delivered
        {
            get
            {
                return _delivered;
            }
            set
            {
                if (_delivered != value)
                {
                    _delivered = value;
                    OnPropertyChanged("Delivered");
                }
            }
        }
        private global::System.Nullable<short> _delivered;

        [DataMember]
        public global::System.Nullable<short> Working
        {
            get
            {
                return _working;
            }
            set
            {
                if (_working != value)
                {
                    _working = value;
                    OnPropertyChanged("Working");
                }
            }
        }
        private global::System.Nullable<short> _working;

        [DataMember]
        public global::System.Nullable<short> Required
        {
            get
            {
                return _required;
            }
            set
            {
                if (_required != value)
                {
                    _required = value;
                    OnPropertyChanged("Required");
                }
            }
        }
        private global::System.Nullable<short> _required;

        [DataMember]
        public global::System.Nullable<short> Exported
        {
            get
            {
                return _exported;
            }
            set
            {
                if (_exported != value)
                {
                    _exported = value;
                    OnPropertyChanged("Exported");
                }
            }
        }
        private global::System.Nullable<short> _exported;

        [DataMember]
        public global::System.Nullable<short> DeliveredAir
        {
            get
            {
                return _deliveredAir;
            }
            set
            {
                if (_deliveredAir != value)
                {
                    _deliveredAir = value;
                    OnPropertyChanged("DeliveredAir");
                }
            }
        }
        private global::System.Nullable<short> _deliveredAir;

        [DataMember]
        public global::System.Boolean ByAviabase
        {
            get
            {
                return _byAviabase;
            }
            set
            {
                if (_byAviabase != value)
                {
                    _byAviabase = value;
                    OnPropertyChanged("ByAviabase");
                }
            }
        }
        private global::System.Boolean _byAviabase;

        /// <summary>
        /// Within this class only Copy assigns DateModify; the other setters leave it as it is.
        /// </summary>
        [DataMember]
        public global::System.Nullable<global::System.DateTime> DateModify
        {
            get
            {
                return _dateModify;
            }
            set
            {
                if (_dateModify != value)
                {
                    _dateModify = value;
                    OnPropertyChanged("DateModify");
                }
            }
        }
        private global::System.Nullable<global::System.DateTime> _dateModify;

        [DataMember]
        public global::System.Guid PeopleTypeId
        {
            get
            {
                return _peopleTypeId;
            }
            set
            {
                if (_peopleTypeId != value)
                {
                    // Follows the same key-versus-reference rule as DinamikaId. FixupPeopleType
                    // never writes the key when PeopleType becomes null, so dropping the reference
                    // here causes no nested key update.
                    ChangeTracker.RecordOriginalValue("PeopleTypeId", _peopleTypeId);
                    if (!IsDeserializing)
                    {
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
        private global::System.Guid _peopleTypeId;

        /// <summary>
        /// Planned is serialized and tracked like the other counts, but DisplayName and Copy do not
        /// use it.
        /// </summary>
        [DataMember]
        public global::System.Nullable<short> Planned
        {
            get
            {
                return _planned;
            }
            set
            {
                if (_planned != value)
                {
                    _planned = value;
                    OnPropertyChanged("Planned");
                }
            }
        }
        private global::System.Nullable<short> _planned;

        [DataMember]
        public global::System.Nullable<global::System.Guid> FireFightingFormationId
        {
            get
            {
                return _fireFightingFormationId;
            }
            set
            {
                if (_fireFightingFormationId != value)
                {
                    // Works like DinamikaId on a nullable Guid. A mismatching
                    // FireFightingFormation is dropped, and its fixup re-enters this setter with
                    // null before the new key is stored.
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
        private global::System.Nullable<global::System.Guid> _fireFightingFormationId;

        #endregion
        #region Custom

        /// <summary>
        /// While deserializing, reference equality is used, because PeopleWorkId may still be
        /// unset. The same holds for a new row whose PeopleWorkId is not yet assigned.
        /// </summary>
        public override bool Equals(object obj)
        {
            PeopleWork other = obj as PeopleWork;
            // Non-PeopleWork arguments, including null, fall back to object reference equality.
            if (other == null)
                return base.Equals(obj);
            if (IsDeserializing || PeopleWorkId == Guid.Empty)
                return base.Equals(obj);

            return this.PeopleWorkId.Equals(other.PeopleWorkId);
        }

        /// <summary>
        /// Always hashes PeopleWorkId, so every row whose key is still Guid.Empty shares one hash
        /// code, and a row's hash code changes when its key is assigned. Rows that are equal by
        /// reference have the same key and therefore the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.PeopleWorkId.GetHashCode();
        }

        #endregion
        #region Navigation Properties

        [DataMember]
        public PeopleType PeopleType
        {
            get
            {
                return _peopleType;
            }
            set
            {
                // The reference check keeps a repeated assignment of the same PeopleType from
                // running the fixup again. The field is set before FixupPeopleType so the fixup
                // reads the new value through the property. OnNavigationPropertyChanged then
                // notifies listeners without touching the tracker state.
                if (!ReferenceEquals(_peopleType, value))
                {
                    var previousValue = _peopleType;
                    _peopleType = value;
                    FixupPeopleType(previousValue);
                    OnNavigationPropertyChanged("PeopleType");
                }
            }
        }
        private PeopleType _peopleType;

        [DataMember]
        public Dinamika Dinamika
        {
            get
            {
                return _dinamika;
            }
            set
            {
                // Uses the same order as PeopleType. FixupDinamika also moves this row from the
                // old Dinamika.PeopleWork collection to the new one.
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
            get
            {
                return _fireFightingFormation;
            }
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
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // A scalar change on a row in any state other than Added or Deleted marks it Modified.
            // Added and Deleted are kept as they are, so a new row stays Added and a deleted row
            // stays Deleted.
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
        /// Navigation changes only notify listeners. Any state change they cause comes from the
        /// foreign-key setter that the fixup calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The public add and remove forward to the private _propertyChanged field, which both
        /// raise methods invoke.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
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
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first access and subscribed to ObjectStateChanging, so the
            // first setter call or any other use of ChangeTracker gets a tracker.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Moves the ObjectStateChanging subscription from the old tracker to the new one, so
            // only the current tracker drives ClearNavigationProperties. Assigning null leaves the
            // row without a tracker until the getter creates one.
            set
            {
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
            // Entering Deleted clears all three references. Through the fixups, this removes the
            // row from its Dinamika's PeopleWork collection and sets DinamikaId and
            // FireFightingFormationId to null, while PeopleTypeId keeps its value.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
         
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before members are assigned, so key setters skip their reference checks and
            // every fixup returns at once while the object graph is being rebuilt.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Restores the normal key and reference rules and switches tracking on for the
            // restored row.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        /// <summary>
        /// Passes a Deleted state from the event's sender on to this row through MarkAsDeleted.
        /// Other state changes are ignored.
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
            this.PeopleType = null;
            this.Dinamika = null;
            this.FireFightingFormation = null;
        }
    
        private void FixupPeopleType(PeopleType previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // PeopleType has no back collection here, so only the key is copied. A null reference
            // leaves PeopleTypeId unchanged, because the key is a non-nullable Guid.
            if (PeopleType != null)
            {
                PeopleTypeId = PeopleType.PeopleTypeId;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the recorded original, the value is back where it
                // started and the entry is removed; otherwise the value before this change is
                // recorded. Example: A to B records A, and a later B to A finds A recorded and
                // removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("PeopleType") && (object)ChangeTracker.OriginalValues["PeopleType"] == (object)PeopleType)
                {
                    ChangeTracker.OriginalValues.Remove("PeopleType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("PeopleType", previousValue);
                }
                // A newly attached PeopleType whose tracker is not enabled is started on tracking.
                if (PeopleType != null && !PeopleType.ChangeTracker.ChangeTrackingEnabled)
                {
                    PeopleType.StartTracking();
                }
            }
        }
    
        private void FixupDinamika(Dinamika previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Keeps the inverse collection in step. The row leaves the previous Dinamika's
            // PeopleWork collection and joins the new one, and the Contains checks keep it from
            // being added twice.
            if (previousValue != null && previousValue.PeopleWork.Contains(this))
            {
                previousValue.PeopleWork.Remove(this);
            }
    
            if (Dinamika != null)
            {
                if (!Dinamika.PeopleWork.Contains(this))
                {
                    Dinamika.PeopleWork.Add(this);
                }
                // Copies the reference's id into DinamikaId. The DinamikaId setter then sees
                // matching ids and keeps the reference.
                DinamikaId = Dinamika.id;
            }
            else if (!skipKeys)
            {
                // skipKeys is false by default and is never passed as true in this class, so
                // removing the reference also clears the key. Passing true would keep DinamikaId.
                DinamikaId = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Dinamika") && (object)ChangeTracker.OriginalValues["Dinamika"] == (object)Dinamika)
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
    
            // No collection on FireFightingFormation is updated here. Only the nullable key
            // follows the reference, and it is cleared when the reference is removed unless
            // skipKeys is true.
            if (FireFightingFormation != null)
            {
                FireFightingFormationId = FireFightingFormation.FireFightingFormationId;
            }
            else if (!skipKeys)
            {
                FireFightingFormationId = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("FireFightingFormation") && (object)ChangeTracker.OriginalValues["FireFightingFormation"] == (object)FireFightingFormation)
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

    }
}
