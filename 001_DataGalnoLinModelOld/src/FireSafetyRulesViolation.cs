/*
 * Holds one record of integer counts and decimal amounts under a string id, linked to a single
 * Ter, and keeps itself ready for data-contract serialization with its own change tracking. Each
 * scalar setter returns early on an equal value; otherwise it stores the value and calls
 * OnPropertyChanged, which marks the tracker Modified unless the state is Added or Deleted, and
 * notifies listeners. The Ter reference and the TerId string are kept in step. Assigning Ter runs
 * FixupTer, which moves this object between the old and new Ter's FireSafetyRulesViolation
 * collections, copies the id into TerId and records the prior Ter. Assigning a TerId that differs
 * from the attached Ter's id drops the reference. The IsDeserializing flag suspends all relinking
 * between the serializer's OnDeserializing and OnDeserialized callbacks, and tracking is switched
 * on once restoration ends.
 */
namespace Data.GalnoLin.Model.Old {    
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// IsReference=true makes the serializer write a shared object once and refer back to it, which
    /// the two-way link needs: Ter's FireSafetyRulesViolation collection points back here, and
    /// without it the graph would cycle. KnownType lets Ter instances appear in the serialized
    /// graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Ter))]
    public class FireSafetyRulesViolation : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember()]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                // String != is an ordinal, case-sensitive value comparison, so re-assigning an
                // equal key, even on a tracked object, returns here before the guard and never
                // throws, while changing "A" to "a" counts as a change.
                if (_id != value)
                {
                    // The guard only applies while tracking is on and the state is not Added, so a
                    // new object or an untracked one can still be given another key;
                    // OnPropertyChanged then leaves an Added state as Added.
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
    
        [DataMember()]
        public string TerId
        {
            get
            {
                return _terId;
            }
            set
            {
                if (_terId != value)
                {
                    // The old key string is handed to the tracker before anything else changes, so
                    // the prior value is captured even if the Ter reference is cleared just below.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    // While IsDeserializing is set the reference is left alone, so a TerId
                    // restored from the stream never drops a Ter restored in the same pass.
                    if (!IsDeserializing)
                    {
                        // If the attached Ter's id differs from the new key, the reference is
                        // cleared so the two cannot disagree; the Ter setter then runs FixupTer,
                        // which takes this object out of that Ter's collection and, since Ter is
                        // now null, does not write TerId back. Example: Ter.id is "5" and TerId is
                        // set to "7", so Ter becomes null, then _terId becomes "7". When FixupTer
                        // itself assigns TerId = Ter.id the ids already match, so this branch is
                        // skipped and the two setters do not call each other in a loop.
                        if (Ter != null && Ter.id != value)
                        {
                            Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
    
        [DataMember()]
        public System.DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                // DateTime != compares ticks only, so a value with the same ticks but a different
                // Kind is treated as unchanged, raises nothing, and the stored Kind stays as it
                // was.
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged("Date");
                }
            }
        }
        private System.DateTime _date;
    
        [DataMember()]
        public Nullable<int> Raid
        {
            get
            {
                return _raid;
            }
            set
            {
                // Comparison on Nullable<int> is lifted. Null to null is equal and returns early,
                // while null to 0 differs and raises a change, so clearing a count and setting it
                // to zero are distinct edits.
                if (_raid != value)
                {
                    _raid = value;
                    OnPropertyChanged("Raid");
                }
            }
        }
        private Nullable<int> _raid;
    
        [DataMember()]
        public Nullable<int> Violation
        {
            get
            {
                return _violation;
            }
            set
            {
                if (_violation != value)
                {
                    _violation = value;
                    OnPropertyChanged("Violation");
                }
            }
        }
        private Nullable<int> _violation;
    
        [DataMember()]
        public Nullable<int> AdminTotalCount
        {
            get
            {
                return _adminTotalCount;
            }
            set
            {
                if (_adminTotalCount != value)
                {
                    _adminTotalCount = value;
                    OnPropertyChanged("AdminTotalCount");
                }
            }
        }
        private Nullable<int> _adminTotalCount;
    
        [DataMember()]
        public Nullable<int> AdminCitizenCount
        {
            get
            {
                return _adminCitizenCount;
            }
            set
            {
                if (_adminCitizenCount != value)
                {
                    _adminCitizenCount = value;
                    OnPropertyChanged("AdminCitizenCount");
                }
            }
        }
        private Nullable<int> _adminCitizenCount;
    
        [DataMember()]
        public Nullable<decimal> AdminCitizenCost
        {
            get
            {
                return _adminCitizenCost;
            }
            set
            {
                // Decimal equality ignores scale, so replacing 1.0m with 1.00m counts as
                // unchanged, no event is raised and the old scale stays stored; the other decimal
                // members behave the same way.
                if (_adminCitizenCost != value)
                {
                    _adminCitizenCost = value;
                    OnPropertyChanged("AdminCitizenCost");
                }
            }
        }
        private Nullable<decimal> _adminCitizenCost;
    
        [DataMember()]
        public Nullable<int> AdminOfficialCount
        {
            get
            {
                return _adminOfficialCount;
            }
            set
            {
                if (_adminOfficialCount != value)
                {
                    _adminOfficialCount = value;
                    OnPropertyChanged("AdminOfficialCount");
                }
            }
        }
        private Nullable<int> _adminOfficialCount;
    
        [DataMember()]
        public Nullable<decimal> AdminOfficialCost
        {
            get
            {
                return _adminOfficialCost;
            }
            set
            {
                if (_adminOfficialCost != value)
                {
                    _adminOfficialCost = value;
                    OnPropertyChanged("AdminOfficialCost");
                }
            }
        }
        private Nullable<decimal> _adminOfficialCost;
    
        [DataMember()]
        public Nullable<int> AdminJuridicCount
        {
            get
            {
                return _adminJuridicCount;
            }
            set
            {
                if (_adminJuridicCount != value)
                {
                    _adminJuridicCount = value;
                    OnPropertyChanged("AdminJuridicCount");
                }
            }
        }
        private Nullable<int> _adminJuridicCount;
    
        [DataMember()]
        public Nullable<decimal> AdminJuridicCost
        {
            get
            {
                return _adminJuridicCost;
            }
            set
            {
                if (_adminJuridicCost != value)
                {
                    _adminJuridicCost = value;
                    OnPropertyChanged("AdminJuridicCost");
                }
            }
        }
        private Nullable<decimal> _adminJuridicCost;
    
        [DataMember()]
        public Nullable<int> AdminPart1Count
        {
            get
            {
                return _adminPart1Count;
            }
            set
            {
                if (_adminPart1Count != value)
                {
                    _adminPart1Count = value;
                    OnPropertyChanged("AdminPart1Count");
                }
            }
        }
        private Nullable<int> _adminPart1Count;
    
        [DataMember()]
        public Nullable<decimal> AdminPart1Cost
        {
            get
            {
                return _adminPart1Cost;
            }
            set
            {
                if (_adminPart1Cost != value)
                {
                    _adminPart1Cost = value;
                    OnPropertyChanged("AdminPart1Cost");
                }
            }
        }
        private Nullable<decimal> _adminPart1Cost;
    
        [DataMember()]
        public Nullable<int> AdminPart2Count
        {
            get
            {
                return _adminPart2Count;
            }
            set
            {
                if (_adminPart2Count != value)
                {
                    _adminPart2Count = value;
                    OnPropertyChanged("AdminPart2Count");
                }
            }
        }
        private Nullable<int> _adminPart2Count;
    
        [DataMember()]
        public Nullable<decimal> AdminPart2Cost
        {
            get
            {
                return _adminPart2Cost;
            }
            set
            {
                if (_adminPart2Cost != value)
                {
                    _adminPart2Cost = value;
                    OnPropertyChanged("AdminPart2Cost");
                }
            }
        }
        private Nullable<decimal> _adminPart2Cost;
    
        [DataMember()]
        public Nullable<int> AdminPart3Count
        {
            get
            {
                return _adminPart3Count;
            }
            set
            {
                if (_adminPart3Count != value)
                {
                    _adminPart3Count = value;
                    OnPropertyChanged("AdminPart3Count");
                }
            }
        }
        private Nullable<int> _adminPart3Count;
    
        [DataMember()]
        public Nullable<decimal> AdminPart3Cost
        {
            get
            {
                return _adminPart3Cost;
            }
            set
            {
                if (_adminPart3Cost != value)
                {
                    _adminPart3Cost = value;
                    OnPropertyChanged("AdminPart3Cost");
                }
            }
        }
        private Nullable<decimal> _adminPart3Cost;
    
        [DataMember()]
        public Nullable<int> AdminPart4Count
        {
            get
            {
                return _adminPart4Count;
            }
            set
            {
                if (_adminPart4Count != value)
                {
                    _adminPart4Count = value;
                    OnPropertyChanged("AdminPart4Count");
                }
            }
        }
        private Nullable<int> _adminPart4Count;
    
        [DataMember()]
        public Nullable<decimal> AdminPart4Cost
        {
            get
            {
                return _adminPart4Cost;
            }
            set
            {
                if (_adminPart4Cost != value)
                {
                    _adminPart4Cost = value;
                    OnPropertyChanged("AdminPart4Cost");
                }
            }
        }
        private Nullable<decimal> _adminPart4Cost;
    
        [DataMember()]
        public Nullable<int> CompetMaterial
        {
            get
            {
                return _competMaterial;
            }
            set
            {
                if (_competMaterial != value)
                {
                    _competMaterial = value;
                    OnPropertyChanged("CompetMaterial");
                }
            }
        }
        private Nullable<int> _competMaterial;
    
        [DataMember()]
        public Nullable<int> CompetCrimCase
        {
            get
            {
                return _competCrimCase;
            }
            set
            {
                if (_competCrimCase != value)
                {
                    _competCrimCase = value;
                    OnPropertyChanged("CompetCrimCase");
                }
            }
        }
        private Nullable<int> _competCrimCase;
    
        [DataMember()]
        public Nullable<int> CompetCrimPart3Count
        {
            get
            {
                return _competCrimPart3Count;
            }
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
            get
            {
                return _competCrimPart4Count;
            }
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
        public Nullable<int> CompetPunishPerson
        {
            get
            {
                return _competPunishPerson;
            }
            set
            {
                if (_competPunishPerson != value)
                {
                    _competPunishPerson = value;
                    OnPropertyChanged("CompetPunishPerson");
                }
            }
        }
        private Nullable<int> _competPunishPerson;
    
        [DataMember()]
        public Nullable<int> CompetDeny
        {
            get
            {
                return _competDeny;
            }
            set
            {
                if (_competDeny != value)
                {
                    _competDeny = value;
                    OnPropertyChanged("CompetDeny");
                }
            }
        }
        private Nullable<int> _competDeny;
    
        [DataMember()]
        public Nullable<int> CompetAppeal
        {
            get
            {
                return _competAppeal;
            }
            set
            {
                if (_competAppeal != value)
                {
                    _competAppeal = value;
                    OnPropertyChanged("CompetAppeal");
                }
            }
        }
        private Nullable<int> _competAppeal;
    
        [DataMember()]
        public Nullable<int> CompetAppealResult
        {
            get
            {
                return _competAppealResult;
            }
            set
            {
                if (_competAppealResult != value)
                {
                    _competAppealResult = value;
                    OnPropertyChanged("CompetAppealResult");
                }
            }
        }
        private Nullable<int> _competAppealResult;
    
        [DataMember()]
        public Nullable<int> InquiryMaterial
        {
            get
            {
                return _inquiryMaterial;
            }
            set
            {
                if (_inquiryMaterial != value)
                {
                    _inquiryMaterial = value;
                    OnPropertyChanged("InquiryMaterial");
                }
            }
        }
        private Nullable<int> _inquiryMaterial;
    
        [DataMember()]
        public Nullable<int> InquiryCrimCase
        {
            get
            {
                return _inquiryCrimCase;
            }
            set
            {
                if (_inquiryCrimCase != value)
                {
                    _inquiryCrimCase = value;
                    OnPropertyChanged("InquiryCrimCase");
                }
            }
        }
        private Nullable<int> _inquiryCrimCase;
    
        [DataMember()]
        public Nullable<int> InquiryCrimPart1Count
        {
            get
            {
                return _inquiryCrimPart1Count;
            }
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
            get
            {
                return _inquiryCrimPart2Count;
            }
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
        public Nullable<int> InquiryPunishPerson
        {
            get
            {
                return _inquiryPunishPerson;
            }
            set
            {
                if (_inquiryPunishPerson != value)
                {
                    _inquiryPunishPerson = value;
                    OnPropertyChanged("InquiryPunishPerson");
                }
            }
        }
        private Nullable<int> _inquiryPunishPerson;
    
        [DataMember()]
        public Nullable<int> InquiryDeny
        {
            get
            {
                return _inquiryDeny;
            }
            set
            {
                if (_inquiryDeny != value)
                {
                    _inquiryDeny = value;
                    OnPropertyChanged("InquiryDeny");
                }
            }
        }
        private Nullable<int> _inquiryDeny;
    
        [DataMember()]
        public Nullable<int> InquiryAppeal
        {
            get
            {
                return _inquiryAppeal;
            }
            set
            {
                if (_inquiryAppeal != value)
                {
                    _inquiryAppeal = value;
                    OnPropertyChanged("InquiryAppeal");
                }
            }
        }
        private Nullable<int> _inquiryAppeal;
    
        [DataMember()]
        public Nullable<int> InquiryAppealResult
        {
            get
            {
                return _inquiryAppealResult;
            }
            set
            {
                if (_inquiryAppealResult != value)
                {
                    _inquiryAppealResult = value;
                    OnPropertyChanged("InquiryAppealResult");
                }
            }
        }
        private Nullable<int> _inquiryAppealResult;
    
        [DataMember()]
        public Nullable<decimal> TortAction
        {
            get
            {
                return _tortAction;
            }
            set
            {
                if (_tortAction != value)
                {
                    _tortAction = value;
                    OnPropertyChanged("TortAction");
                }
            }
        }
        private Nullable<decimal> _tortAction;
    
        [DataMember()]
        public Nullable<decimal> CompensVolunt
        {
            get
            {
                return _compensVolunt;
            }
            set
            {
                if (_compensVolunt != value)
                {
                    _compensVolunt = value;
                    OnPropertyChanged("CompensVolunt");
                }
            }
        }
        private Nullable<decimal> _compensVolunt;
    
        [DataMember()]
        public Nullable<decimal> CourtDirect
        {
            get
            {
                return _courtDirect;
            }
            set
            {
                if (_courtDirect != value)
                {
                    _courtDirect = value;
                    OnPropertyChanged("CourtDirect");
                }
            }
        }
        private Nullable<decimal> _courtDirect;
    
        [DataMember()]
        public Nullable<decimal> CourtDeny
        {
            get
            {
                return _courtDeny;
            }
            set
            {
                if (_courtDeny != value)
                {
                    _courtDeny = value;
                    OnPropertyChanged("CourtDeny");
                }
            }
        }
        private Nullable<decimal> _courtDeny;
    
        [DataMember()]
        public Nullable<decimal> CourtOrder
        {
            get
            {
                return _courtOrder;
            }
            set
            {
                if (_courtOrder != value)
                {
                    _courtOrder = value;
                    OnPropertyChanged("CourtOrder");
                }
            }
        }
        private Nullable<decimal> _courtOrder;
    
        [DataMember()]
        public Nullable<decimal> CourtDecision
        {
            get
            {
                return _courtDecision;
            }
            set
            {
                if (_courtDecision != value)
                {
                    _courtDecision = value;
                    OnPropertyChanged("CourtDecision");
                }
            }
        }
        private Nullable<decimal> _courtDecision;
    
        [DataMember()]
        public bool IsConfirm
        {
            get
            {
                return _isConfirm;
            }
            set
            {
                // A plain bool, unlike the nullable counts, so it cannot hold an unset value; a
                // new object starts at false and the first change to true marks the tracker
                // Modified.
                if (_isConfirm != value)
                {
                    _isConfirm = value;
                    OnPropertyChanged("IsConfirm");
                }
            }
        }
        private bool _isConfirm;

        #endregion


        #region Navigation Properties
    
        [DataMember()]
        public Ter Ter
        {
            get
            {
                return _ter;
            }
            set
            {
                // ReferenceEquals decides whether the link changed, so assigning a different Ter
                // instance that carries the same id still runs the full fixup.
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    // The field is written before FixupTer runs because the fixup reads Ter to
                    // find the new collection and id, and needs previousValue to detach from the
                    // old one.
                    _ter = value;
                    FixupTer(previousValue);
                    // This bypasses OnPropertyChanged, so changing only the reference does not by
                    // itself mark the tracker Modified; the TerId assignment inside FixupTer does
                    // so through the TerId setter when the id actually changes, and setting Ter to
                    // null leaves TerId untouched.
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Called by every scalar setter in this class after the field is stored. States other than
        /// Added and Deleted become Modified, so an Added object stays Added and a Deleted one is
        /// not revived by an edit; subscribers are then told the property name.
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
        /// Only notifies listeners and leaves the tracker state as it is.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so handlers can be attached only through an
        /// INotifyPropertyChanged reference; they go onto the private _propertyChanged delegate
        /// that both raise methods invoke.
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
        private ObjectChangeTracker _changeTracker;
    
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The setters and FixupTer all read ChangeTracker, and this lazy creation means
                // the getter never returns null: after null is assigned, the next read builds a
                // fresh tracker and wires it to HandleObjectStateChanging at once.
                if (_changeTracker == null) {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is detached from the old tracker before the swap, so a replaced
                // tracker can no longer clear this object's link when it moves to Deleted, and it
                // is attached to the new one; assigning null only detaches. A tracker restored by
                // the serializer also arrives through this setter and gets the handler here.
                if(_changeTracker != null) {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null) {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When the tracker announces a move to Deleted, the Ter link is cleared, which through
            // FixupTer removes this object from that Ter's collection and records the old Ter as
            // an original value.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; FixupTer and the
        /// TerId setter check it to skip relinking while members are being restored.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is turned on once all members are in place, so edits made after
            // deserialization are recorded against the restored state.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Virtual so a derived type can clear further links; here Ter is the only one, and setting
        /// it to null goes through the normal fixup rather than touching the field directly.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Ter = null;
        }
    
        private void FixupTer(Ter previousValue)
        {
            // While restoring, both ends of the link come from the stream, so nothing is moved or
            // recorded and TerId keeps its restored value.
            if (IsDeserializing)
            {
                return;
            }
    
            // Each step checks membership before removing or adding, so a repeated call neither
            // adds a second entry to the collection nor tries to remove one that is not there.
            if (previousValue != null && previousValue.FireSafetyRulesViolation.Contains(this))
            {
                previousValue.FireSafetyRulesViolation.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.FireSafetyRulesViolation.Contains(this))
                {
                    Ter.FireSafetyRulesViolation.Add(this);
                }
                // TerId is overwritten with the new Ter's id through the TerId setter; because the
                // ids then match, that setter does not clear Ter again.
                TerId = Ter.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The == here compares object references. If the recorded original Ter is the one
                // just assigned, the link is back at its starting value and the entry is removed;
                // otherwise the previous Ter is recorded. Example: starting from A with no entry,
                // setting B records A; setting A again finds A stored and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter") 
                    && (ChangeTracker.OriginalValues["Ter"] == Ter))
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A newly linked Ter that is not tracking yet is started, so both ends of the link
                // are tracked together while this object is.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }

        #endregion

    }
}
