/*
 * Holds one record of counts and money amounts that belongs, through FirePreventionLiabilityId, to
 * a parent FirePreventionLiability, and tracks its own edits so it can be serialized as a data
 * contract and report its changes. Each scalar setter ignores an unchanged value, then calls
 * OnPropertyChanged, which raises PropertyChanged and moves the tracker's state to Modified unless
 * it is Added or Deleted. The link to the parent is kept in step from both sides: setting the
 * navigation property adds this record to the parent's FireLiability collection and copies the
 * parent key, and setting a different key drops a parent that no longer matches. An
 * IsDeserializing flag, raised and lowered by the serialization callbacks, suspends that fixup and
 * key-based equality while a graph is being read, and tracking is switched on once reading ends.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference keeps object identity in the serialized graph, so a parent and this record are
    /// written once and restored as the same instances, although each points at the other through
    /// FireLiability and FirePreventionLiability. The KnownType entries let the serializer accept
    /// both this type and the parent type where they appear in the graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(FireLiability))]
    [KnownType(typeof(FirePreventionLiability))]
    public class FireLiability : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property. Setting the same value is always a no-op, because the equality check comes
        /// first. Once tracking is enabled, a different value is accepted only while the state is
        /// Added and throws in every other state. Unlike FirePreventionLiabilityId, it passes no
        /// original value to the tracker.
        /// </summary>
        [DataMember()]
        public System.Guid FireLiabilityId
        {
            get { return _fireLiabilityId; }
            set
            {
                if (_fireLiabilityId != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && (ChangeTracker.State != ObjectState.Added))
                    {
                        throw new System.InvalidOperationException("The property 'FireLiabilityId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _fireLiabilityId = value;
                    OnPropertyChanged("FireLiabilityId");
                }
            }
        }
        private System.Guid _fireLiabilityId;
    
        [DataMember()]
        public System.Guid FirePreventionLiabilityId
        {
            get { return _firePreventionLiabilityId; }
            set
            {
                if (_firePreventionLiabilityId != value)
                {
                    // The old key goes to the tracker before anything else changes, so the value
                    // from before the edit is the one handed over.
                    ChangeTracker.RecordOriginalValue("FirePreventionLiabilityId", _firePreventionLiabilityId);
                    // Skipped while deserializing, because the parent object may only be partly
                    // read at that point and comparing its key could drop a link that is about to
                    // match.
                    if (!IsDeserializing)
                    {
                        // A key that no longer matches the loaded parent clears the navigation
                        // property, and that runs the fixup which removes this record from the old
                        // parent's collection. For example, with parent key P and new value Q, the
                        // parent becomes null and then the field becomes Q. A matching key, as
                        // when the fixup copies the parent key in here, leaves the parent in
                        // place.
                        if (FirePreventionLiability != null && FirePreventionLiability.FirePreventionLiabilityId != value)
                        {
                            FirePreventionLiability = null;
                        }
                    }
                    // Written after any clearing above, so the navigation fixup has finished
                    // before the new key is stored and announced.
                    _firePreventionLiabilityId = value;
                    OnPropertyChanged("FirePreventionLiabilityId");
                }
            }
        }
        private System.Guid _firePreventionLiabilityId;
    
        /// <summary>
        /// The nullable properties compare with lifted equality: null to 5 counts as a change and
        /// raises the event, while null to null or 5 to 5 does nothing. These setters pass no
        /// original value to the tracker, so only the Modified state shows that they changed.
        /// </summary>
        [DataMember()]
        public Nullable<int> RaidCount
        {
            get { return _raidCount; }
            set
            {
                if (_raidCount != value)
                {
                    _raidCount = value;
                    OnPropertyChanged("RaidCount");
                }
            }
        }
        private Nullable<int> _raidCount;
    
        [DataMember()]
        public Nullable<int> ViolationCount
        {
            get { return _violationCount; }
            set
            {
                if (_violationCount != value)
                {
                    _violationCount = value;
                    OnPropertyChanged("ViolationCount");
                }
            }
        }
        private Nullable<int> _violationCount;
    
        /// <summary>
        /// The administrative-fine values below follow the same changed-only pattern, each a
        /// separate nullable field with no check against any other property.
        /// </summary>
        [DataMember()]
        public Nullable<int> AdminFineTotalCount
        {
            get { return _adminFineTotalCount; }
            set
            {
                if (_adminFineTotalCount != value)
                {
                    _adminFineTotalCount = value;
                    OnPropertyChanged("AdminFineTotalCount");
                }
            }
        }
        private Nullable<int> _adminFineTotalCount;
    
        [DataMember()]
        public Nullable<int> AdminFineCitizenCount
        {
            get { return _adminFineCitizenCount; }
            set
            {
                if (_adminFineCitizenCount != value)
                {
                    _adminFineCitizenCount = value;
                    OnPropertyChanged("AdminFineCitizenCount");
                }
            }
        }
        private Nullable<int> _adminFineCitizenCount;
    
        /// <summary>
        /// Decimal equality ignores scale, so changing 1.0 to 1.00 is treated as no change: neither
        /// the stored value nor the state is updated and no event is raised.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> AdminFineCitizenCost
        {
            get { return _adminFineCitizenCost; }
            set
            {
                if (_adminFineCitizenCost != value)
                {
                    _adminFineCitizenCost = value;
                    OnPropertyChanged("AdminFineCitizenCost");
                }
            }
        }
        private Nullable<decimal> _adminFineCitizenCost;
    
        [DataMember()]
        public Nullable<int> AdminFineOfficialCount
        {
            get { return _adminFineOfficialCount; }
            set
            {
                if (_adminFineOfficialCount != value)
                {
                    _adminFineOfficialCount = value;
                    OnPropertyChanged("AdminFineOfficialCount");
                }
            }
        }
        private Nullable<int> _adminFineOfficialCount;
    
        [DataMember()]
        public Nullable<decimal> AdminFineOfficialCost
        {
            get { return _adminFineOfficialCost; }
            set
            {
                if (_adminFineOfficialCost != value)
                {
                    _adminFineOfficialCost = value;
                    OnPropertyChanged("AdminFineOfficialCost");
                }
            }
        }
        private Nullable<decimal> _adminFineOfficialCost;
    
        [DataMember()]
        public Nullable<int> AdminFineJuridicCount
        {
            get { return _adminFineJuridicCount; }
            set
            {
                if (_adminFineJuridicCount != value)
                {
                    _adminFineJuridicCount = value;
                    OnPropertyChanged("AdminFineJuridicCount");
                }
            }
        }
        private Nullable<int> _adminFineJuridicCount;
    
        [DataMember()]
        public Nullable<decimal> AdminFineJuridicCost
        {
            get { return _adminFineJuridicCost; }
            set
            {
                if (_adminFineJuridicCost != value)
                {
                    _adminFineJuridicCost = value;
                    OnPropertyChanged("AdminFineJuridicCost");
                }
            }
        }
        private Nullable<decimal> _adminFineJuridicCost;
    
        /// <summary>
        /// Like the fine counts and costs above, the numbered Part counts and costs are independent
        /// of each other, and no setter enforces a relation between them.
        /// </summary>
        [DataMember()]
        public Nullable<int> AdminFinePart1Count
        {
            get { return _adminFinePart1Count; }
            set
            {
                if (_adminFinePart1Count != value)
                {
                    _adminFinePart1Count = value;
                    OnPropertyChanged("AdminFinePart1Count");
                }
            }
        }
        private Nullable<int> _adminFinePart1Count;
    
        [DataMember()]
        public Nullable<decimal> AdminFinePart1Cost
        {
            get { return _adminFinePart1Cost; }
            set
            {
                if (_adminFinePart1Cost != value)
                {
                    _adminFinePart1Cost = value;
                    OnPropertyChanged("AdminFinePart1Cost");
                }
            }
        }
        private Nullable<decimal> _adminFinePart1Cost;
    
        [DataMember()]
        public Nullable<int> AdminFinePart2Count
        {
            get { return _adminFinePart2Count; }
            set
            {
                if (_adminFinePart2Count != value)
                {
                    _adminFinePart2Count = value;
                    OnPropertyChanged("AdminFinePart2Count");
                }
            }
        }
        private Nullable<int> _adminFinePart2Count;
    
        [DataMember()]
        public Nullable<decimal> AdminFinePart2Cost
        {
            get { return _adminFinePart2Cost; }
            set
            {
                if (_adminFinePart2Cost != value)
                {
                    _adminFinePart2Cost = value;
                    OnPropertyChanged("AdminFinePart2Cost");
                }
            }
        }
        private Nullable<decimal> _adminFinePart2Cost;
    
        [DataMember()]
        public Nullable<int> AdminFinePart3Count
        {
            get { return _adminFinePart3Count; }
            set
            {
                if (_adminFinePart3Count != value)
                {
                    _adminFinePart3Count = value;
                    OnPropertyChanged("AdminFinePart3Count");
                }
            }
        }
        private Nullable<int> _adminFinePart3Count;
    
        [DataMember()]
        public Nullable<decimal> AdminFinePart3Cost
        {
            get { return _adminFinePart3Cost; }
            set
            {
                if (_adminFinePart3Cost != value)
                {
                    _adminFinePart3Cost = value;
                    OnPropertyChanged("AdminFinePart3Cost");
                }
            }
        }
        private Nullable<decimal> _adminFinePart3Cost;
    
        [DataMember()]
        public Nullable<int> AdminFinePart4Count
        {
            get { return _adminFinePart4Count; }
            set
            {
                if (_adminFinePart4Count != value)
                {
                    _adminFinePart4Count = value;
                    OnPropertyChanged("AdminFinePart4Count");
                }
            }
        }
        private Nullable<int> _adminFinePart4Count;
    
        [DataMember()]
        public Nullable<decimal> AdminFinePart4Cost
        {
            get { return _adminFinePart4Cost; }
            set
            {
                if (_adminFinePart4Cost != value)
                {
                    _adminFinePart4Cost = value;
                    OnPropertyChanged("AdminFinePart4Cost");
                }
            }
        }
        private Nullable<decimal> _adminFinePart4Cost;
    
        /// <summary>
        /// This group of counts has the same rule as the others: setting a value to what it already
        /// holds raises no event and leaves the tracker state alone.
        /// </summary>
        [DataMember()]
        public Nullable<int> CompetMaterialCount
        {
            get { return _competMaterialCount; }
            set
            {
                if (_competMaterialCount != value)
                {
                    _competMaterialCount = value;
                    OnPropertyChanged("CompetMaterialCount");
                }
            }
        }
        private Nullable<int> _competMaterialCount;
    
        [DataMember()]
        public Nullable<int> CompetCrimCaseCount
        {
            get { return _competCrimCaseCount; }
            set
            {
                if (_competCrimCaseCount != value)
                {
                    _competCrimCaseCount = value;
                    OnPropertyChanged("CompetCrimCaseCount");
                }
            }
        }
        private Nullable<int> _competCrimCaseCount;
    
        [DataMember()]
        public Nullable<int> CompetCrimPart3Count
        {
            get { return _competCrimPart3Count; }
            set
            {
                if (_competCrimPart3Count != value)
                {
                    _competCrimPart3Count = value;
                    OnPropertyChanged("CompetCrimPart3Count");
                }
            }
        }
        private Nullable<int> _competCrimPart3Count;
    
        [DataMember()]
        public Nullable<int> CompetCrimPart4Count
        {
            get { return _competCrimPart4Count; }
            set
            {
                if (_competCrimPart4Count != value)
                {
                    _competCrimPart4Count = value;
                    OnPropertyChanged("CompetCrimPart4Count");
                }
            }
        }
        private Nullable<int> _competCrimPart4Count;
    
        [DataMember()]
        public Nullable<int> CompetPunishPersonCount
        {
            get { return _competPunishPersonCount; }
            set
            {
                if (_competPunishPersonCount != value)
                {
                    _competPunishPersonCount = value;
                    OnPropertyChanged("CompetPunishPersonCount");
                }
            }
        }
        private Nullable<int> _competPunishPersonCount;
    
        [DataMember()]
        public Nullable<int> CompetRefusalProceedCount
        {
            get { return _competRefusalProceedCount; }
            set
            {
                if (_competRefusalProceedCount != value)
                {
                    _competRefusalProceedCount = value;
                    OnPropertyChanged("CompetRefusalProceedCount");
                }
            }
        }
        private Nullable<int> _competRefusalProceedCount;
    
        [DataMember()]
        public Nullable<int> CompetAppealCount
        {
            get { return _competAppealCount; }
            set
            {
                if (_competAppealCount != value)
                {
                    _competAppealCount = value;
                    OnPropertyChanged("CompetAppealCount");
                }
            }
        }
        private Nullable<int> _competAppealCount;
    
        [DataMember()]
        public Nullable<int> CompetAppealResultCount
        {
            get { return _competAppealResultCount; }
            set
            {
                if (_competAppealResultCount != value)
                {
                    _competAppealResultCount = value;
                    OnPropertyChanged("CompetAppealResultCount");
                }
            }
        }
        private Nullable<int> _competAppealResultCount;
    
        /// <summary>
        /// These counts follow the same pattern. Any change, including a change to null, marks the
        /// record Modified unless it is Added or Deleted.
        /// </summary>
        [DataMember()]
        public Nullable<int> InquiryMaterialCount
        {
            get { return _inquiryMaterialCount; }
            set
            {
                if (_inquiryMaterialCount != value)
                {
                    _inquiryMaterialCount = value;
                    OnPropertyChanged("InquiryMaterialCount");
                }
            }
        }
        private Nullable<int> _inquiryMaterialCount;
    
        [DataMember()]
        public Nullable<int> InquiryCrimCaseCount
        {
            get { return _inquiryCrimCaseCount; }
            set
            {
                if (_inquiryCrimCaseCount != value)
                {
                    _inquiryCrimCaseCount = value;
                    OnPropertyChanged("InquiryCrimCaseCount");
                }
            }
        }
        private Nullable<int> _inquiryCrimCaseCount;
    
        [DataMember()]
        public Nullable<int> InquiryCrimPart1Count
        {
            get { return _inquiryCrimPart1Count; }
            set
            {
                if (_inquiryCrimPart1Count != value)
                {
                    _inquiryCrimPart1Count = value;
                    OnPropertyChanged("InquiryCrimPart1Count");
                }
            }
        }
        private Nullable<int> _inquiryCrimPart1Count;
    
        [DataMember()]
        public Nullable<int> InquiryCrimPart2Count
        {
            get { return _inquiryCrimPart2Count; }
            set
            {
                if (_inquiryCrimPart2Count != value)
                {
                    _inquiryCrimPart2Count = value;
                    OnPropertyChanged("InquiryCrimPart2Count");
                }
            }
        }
        private Nullable<int> _inquiryCrimPart2Count;
    
        [DataMember()]
        public Nullable<int> InquiryPunishPersonCount
        {
            get { return _inquiryPunishPersonCount; }
            set
            {
                if (_inquiryPunishPersonCount != value)
                {
                    _inquiryPunishPersonCount = value;
                    OnPropertyChanged("InquiryPunishPersonCount");
                }
            }
        }
        private Nullable<int> _inquiryPunishPersonCount;
    
        [DataMember()]
        public Nullable<int> InquiryRefusalProceedCount
        {
            get { return _inquiryRefusalProceedCount; }
            set
            {
                if (_inquiryRefusalProceedCount != value)
                {
                    _inquiryRefusalProceedCount = value;
                    OnPropertyChanged("InquiryRefusalProceedCount");
                }
            }
        }
        private Nullable<int> _inquiryRefusalProceedCount;
    
        [DataMember()]
        public Nullable<int> InquiryAppealCount
        {
            get { return _inquiryAppealCount; }
            set
            {
                if (_inquiryAppealCount != value)
                {
                    _inquiryAppealCount = value;
                    OnPropertyChanged("InquiryAppealCount");
                }
            }
        }
        private Nullable<int> _inquiryAppealCount;
    
        [DataMember()]
        public Nullable<int> InquiryAppealResultCount
        {
            get { return _inquiryAppealResultCount; }
            set
            {
                if (_inquiryAppealResultCount != value)
                {
                    _inquiryAppealResultCount = value;
                    OnPropertyChanged("InquiryAppealResultCount");
                }
            }
        }
        private Nullable<int> _inquiryAppealResultCount;
    
        /// <summary>
        /// The amounts below are nullable decimals with the same changed-only setter. A value
        /// restored to its earlier amount still leaves the state as Modified, because no original
        /// value is kept to compare with.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> TortActionBroughCost
        {
            get { return _tortActionBroughCost; }
            set
            {
                if (_tortActionBroughCost != value)
                {
                    _tortActionBroughCost = value;
                    OnPropertyChanged("TortActionBroughCost");
                }
            }
        }
        private Nullable<decimal> _tortActionBroughCost;
    
        [DataMember()]
        public Nullable<decimal> TortFreeCompensCost
        {
            get { return _tortFreeCompensCost; }
            set
            {
                if (_tortFreeCompensCost != value)
                {
                    _tortFreeCompensCost = value;
                    OnPropertyChanged("TortFreeCompensCost");
                }
            }
        }
        private Nullable<decimal> _tortFreeCompensCost;
    
        [DataMember()]
        public Nullable<decimal> TortActionCost
        {
            get { return _tortActionCost; }
            set
            {
                if (_tortActionCost != value)
                {
                    _tortActionCost = value;
                    OnPropertyChanged("TortActionCost");
                }
            }
        }
        private Nullable<decimal> _tortActionCost;
    
        [DataMember()]
        public Nullable<decimal> TortCourtDenyCost
        {
            get { return _tortCourtDenyCost; }
            set
            {
                if (_tortCourtDenyCost != value)
                {
                    _tortCourtDenyCost = value;
                    OnPropertyChanged("TortCourtDenyCost");
                }
            }
        }
        private Nullable<decimal> _tortCourtDenyCost;
    
        [DataMember()]
        public Nullable<decimal> TortCourtAwardCost
        {
            get { return _tortCourtAwardCost; }
            set
            {
                if (_tortCourtAwardCost != value)
                {
                    _tortCourtAwardCost = value;
                    OnPropertyChanged("TortCourtAwardCost");
                }
            }
        }
        private Nullable<decimal> _tortCourtAwardCost;
    
        [DataMember()]
        public Nullable<decimal> TortCourtCompensCost
        {
            get { return _tortCourtCompensCost; }
            set
            {
                if (_tortCourtCompensCost != value)
                {
                    _tortCourtCompensCost = value;
                    OnPropertyChanged("TortCourtCompensCost");
                }
            }
        }
        private Nullable<decimal> _tortCourtCompensCost;

        #endregion

        #region Equality

        public override bool Equals(object obj)
        {
            var other = obj as FireLiability;
            // While deserializing, the key may not be set yet, so reference equality is used.
            // Without this, objects that are not yet filled in would all share the empty Guid and
            // compare equal. Anything that is not a FireLiability also falls back to the base
            // comparison, as does any record whose key has not been assigned yet.
            if (other == null || IsDeserializing || FireLiabilityId == Guid.Empty || other.FireLiabilityId == Guid.Empty)
                return base.Equals(obj);
            // Two different instances with the same non-empty key are equal, for example a copy
            // read from a stream and one already in memory.
            return this.FireLiabilityId.Equals(other.FireLiabilityId);
        }

        /// <summary>
        /// The hash always comes from FireLiabilityId, even when Equals falls back to the base
        /// comparison. Every record whose key is still empty therefore shares one hash, and a
        /// record's hash changes when its key is assigned, so the key should be settled before the
        /// record goes into a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            return this.FireLiabilityId.GetHashCode();
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Navigation to the parent. The setter compares references, so assigning an equal but
        /// different instance still counts as a change.
        /// </summary>
        [DataMember()]
        public FirePreventionLiability FirePreventionLiability
        {
            get { return _firePreventionLiability; }
            set
            {
                if (!ReferenceEquals(_firePreventionLiability, value))
                {
                    // The old parent is kept so the fixup can take this record out of its
                    // collection and record it as the original value.
                    var previousValue = _firePreventionLiability;
                    // Stored before the fixup runs, so when the fixup copies the parent key
                    // through the FirePreventionLiabilityId setter, that setter's mismatch check
                    // sees the new parent with a matching key and does not clear it again.
                    _firePreventionLiability = value;
                    FixupFirePreventionLiability(previousValue);
                    // A navigation change only raises PropertyChanged. Any state change comes from
                    // the key copy made during the fixup.
                    OnNavigationPropertyChanged("FirePreventionLiability");
                }
            }
        }
        private FirePreventionLiability _firePreventionLiability;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Used by every scalar setter. Added and Deleted are kept as they are, and any other state
        /// becomes Modified, including when the change came from the fixup copying a key.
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
    
        /// <summary>
        /// Unlike OnPropertyChanged, this leaves the tracker state untouched.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly, so subscribers must attach through an
        /// INotifyPropertyChanged reference and not through the class type.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Stays null until someone subscribes, which is why both raise methods check it first.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// The tracker is a data member, so deserialization can replace it through the setter.
        /// Reading the property creates a tracker on first use, so it never returns null unless
        /// null was assigned.
        /// </summary>
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    // Subscribing here means a tracker made on first use also reports a move to
                    // Deleted back to this record.
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unhooking the old tracker stops its later state changes from clearing this
                // record's parent link once it has been replaced.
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

        /// <summary>
        /// On a move to Deleted, clearing the navigation runs the fixup, which takes this record
        /// out of its parent's FireLiability collection and, while tracking is on, records the old
        /// parent as the original value.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// True from the OnDeserializing callback until the OnDeserialized callback. The key
        /// setter, the fixup and Equals all check it to avoid acting on a half-read graph.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after the whole object has been read, so from here on fixup and key-based equality
        /// apply normally.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on for every deserialized record, which also makes the key
            // setter's rule about the Added state apply from this point.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Virtual so derived types can clear further links. This class has only the one parent
        /// reference to clear.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            FirePreventionLiability = null;
        }

        #endregion

        #region Association Fixup
    
        private void FixupFirePreventionLiability(FirePreventionLiability previousValue)
        {
            // While reading, both sides of the link are restored by the serializer itself, so
            // changing either collection or key here would interfere with objects that are still
            // incomplete.
            if (IsDeserializing)
            {
                return;
            }
    
            // The old parent's collection is checked first, so the removal only happens when this
            // record is actually in it.
            if (previousValue != null && previousValue.FireLiability.Contains(this))
            {
                previousValue.FireLiability.Remove(this);
            }
    
            if (FirePreventionLiability != null)
            {
                // The Contains check stops a duplicate entry when the parent's collection already
                // holds this record, for example when the link was made from the collection side.
                if (!FirePreventionLiability.FireLiability.Contains(this))
                {
                    FirePreventionLiability.FireLiability.Add(this);
                }
                // The copy goes through the FirePreventionLiabilityId setter, which passes the old
                // key to the tracker, finds the new parent matching, stores the key and marks the
                // record Modified.
                if (FirePreventionLiabilityId != FirePreventionLiability.FirePreventionLiabilityId)
                {
                    FirePreventionLiabilityId = FirePreventionLiability.FirePreventionLiabilityId;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original matches the current parent, the link has been put back
                // and the entry is dropped. For example, parent A is set to B, which records A,
                // and is then set back to A: the stored A equals the current A, so the entry is
                // removed.
                if (ChangeTracker.OriginalValues.ContainsKey("FirePreventionLiability")
                    && (ChangeTracker.OriginalValues["FirePreventionLiability"] == FirePreventionLiability))
                {
                    ChangeTracker.OriginalValues.Remove("FirePreventionLiability");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FirePreventionLiability", previousValue);
                }
                // A newly linked parent whose own tracking is off is started, so it is tracked
                // from the same point as this record.
                if (FirePreventionLiability != null && !FirePreventionLiability.ChangeTracker.ChangeTrackingEnabled)
                {
                    FirePreventionLiability.StartTracking();
                }
            }
        }

        #endregion

    }
}
