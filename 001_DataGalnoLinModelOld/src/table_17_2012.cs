/*
 * Holds one keyed record: a string id, a decimal Year, nullable integer counts and two text
 * values, tied to a single Ter object through both the Ter string and the Ter1 reference. Each
 * primitive setter ignores an equal value and otherwise calls OnPropertyChanged, which moves the
 * lazily created ChangeTracker to Modified unless it is Added or Deleted, then raises
 * PropertyChanged. Assigning Ter1 runs FixupTer1, which moves this object between Ter objects'
 * table_17_2012 collections, copies the referenced id into Ter and records the original reference.
 * The OnDeserializing and OnDeserialized callbacks open a window in which that fixup is skipped,
 * and switch tracking on when it closes.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference=true makes the data contract serializer keep object identity, so this row and
    /// the Ter collection that holds it serialize as shared references and not as endless nested
    /// copies; KnownType lets a Ter appear in Ter1.
    /// </summary>
    [KnownType(typeof(Ter))]
    [DataContract(IsReference=true)]
    public class table_17_2012 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        private string _id;
        private string _ter;
        private decimal _year;
        private int? _fireRequest;
        private int? _fireRequestConsidered;
        private int? _fellingRequest;
        private int? _fellingRequestConsidered;
        private int? _ecologyRequest;
        private int? _ecologyRequestConsidered;
        private int? _complaintRequest;
        private int? _complaintRequestConsidered;
        private int? _contactRequest;
        private int? _contactRequestConsidered;
        private int? _otherRequest;
        private int? _otherRequestConsidered;
        private int? _countAllRing;
        private int? _otherRingCalls;
        private string _makingSteps;
        private string _result;
        private Ter _ter1;
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    // Key guard: once tracking is on and the state is anything but Added
                    // (Unchanged, Modified or Deleted), a different id throws. An untracked or
                    // Added object may change it freely, and an equal id never reaches this check
                    // because of the comparison above.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        [DataMember]
        public string Ter
        {
            get
            {
                return _ter;
            }
            set
            {
                if (_ter != value)
                {
                    // The old foreign-key string is passed to RecordOriginalValue before _ter is
                    // overwritten, so the tracker receives the value as it stood before this
                    // assignment.
                    ChangeTracker.RecordOriginalValue("Ter", _ter);
                    // While deserializing, Ter1 may already hold a reference read from the stream,
                    // and this check would drop it before the matching Ter string arrives, so it
                    // is skipped.
                    if (!IsDeserializing)
                    {
                        // Keeps key and reference in step. If Ter1.id is "A" and Ter is set to
                        // "B", Ter1 becomes null, which runs FixupTer1 and removes this row from
                        // that Ter's collection, and Ter then ends as "B". When FixupTer1 itself
                        // assigns Ter1.id here, the ids match and the reference is kept.
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("Ter");
                }
            }
        }
        [DataMember]
        public decimal Year
        {
            get
            {
                return _year;
            }
            set
            {
                // Every plain setter returns without effect on an equal value: no Modified state
                // and no event. Decimal equality is numeric, so assigning 2012.0m over 2012m
                // counts as no change.
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        [DataMember]
        public int? FireRequest
        {
            get
            {
                return _fireRequest;
            }
            set
            {
                // Nullable comparison is lifted: null against null is equal, but null against 0 is
                // not, so clearing a count of 0 to null marks the object Modified and raises the
                // event.
                if (_fireRequest != value)
                {
                    _fireRequest = value;
                    OnPropertyChanged("FireRequest");
                }
            }
        }
        [DataMember]
        public int? FireRequestConsidered
        {
            get
            {
                return _fireRequestConsidered;
            }
            set
            {
                if (_fireRequestConsidered != value)
                {
                    _fireRequestConsidered = value;
                    OnPropertyChanged("FireRequestConsidered");
                }
            }
        }
        [DataMember]
        public int? FellingRequest
        {
            get
            {
                return _fellingRequest;
            }
            set
            {
                if (_fellingRequest != value)
                {
                    _fellingRequest = value;
                    OnPropertyChanged("FellingRequest");
                }
            }
        }
        [DataMember]
        public int? FellingRequestConsidered
        {
            get
            {
                return _fellingRequestConsidered;
            }
            set
            {
                if (_fellingRequestConsidered != value)
                {
                    _fellingRequestConsidered = value;
                    OnPropertyChanged("FellingRequestConsidered");
                }
            }
        }
        [DataMember]
        public int? EcologyRequest
        {
            get
            {
                return _ecologyRequest;
            }
            set
            {
                if (_ecologyRequest != value)
                {
                    _ecologyRequest = value;
                    OnPropertyChanged("EcologyRequest");
                }
            }
        }
        [DataMember]
        public int? EcologyRequestConsidered
        {
            get
            {
                return _ecologyRequestConsidered;
            }
            set
            {
                if (_ecologyRequestConsidered != value)
                {
                    _ecologyRequestConsidered = value;
                    OnPropertyChanged("EcologyRequestConsidered");
                }
            }
        }
        [DataMember]
        public int? ComplaintRequest
        {
            get
            {
                return _complaintRequest;
            }
            set
            {
                if (_complaintRequest != value)
                {
                    _complaintRequest = value;
                    OnPropertyChanged("ComplaintRequest");
                }
            }
        }
        [DataMember]
        public int? ComplaintRequestConsidered
        {
            get
            {
                return _complaintRequestConsidered;
            }
            set
            {
                if (_complaintRequestConsidered != value)
                {
                    _complaintRequestConsidered = value;
                    OnPropertyChanged("ComplaintRequestConsidered");
                }
            }
        }
        [DataMember]
        public int? ContactRequest
        {
            get
            {
                return _contactRequest;
            }
            set
            {
                if (_contactRequest != value)
                {
                    _contactRequest = value;
                    OnPropertyChanged("ContactRequest");
                }
            }
        }
        [DataMember]
        public int? ContactRequestConsidered
        {
            get
            {
                return _contactRequestConsidered;
            }
            set
            {
                if (_contactRequestConsidered != value)
                {
                    _contactRequestConsidered = value;
                    OnPropertyChanged("ContactRequestConsidered");
                }
            }
        }
        [DataMember]
        public int? OtherRequest
        {
            get
            {
                return _otherRequest;
            }
            set
            {
                if (_otherRequest != value)
                {
                    _otherRequest = value;
                    OnPropertyChanged("OtherRequest");
                }
            }
        }
        [DataMember]
        public int? OtherRequestConsidered
        {
            get
            {
                return _otherRequestConsidered;
            }
            set
            {
                if (_otherRequestConsidered != value)
                {
                    _otherRequestConsidered = value;
                    OnPropertyChanged("OtherRequestConsidered");
                }
            }
        }
        [DataMember]
        public int? CountAllRing
        {
            get
            {
                return _countAllRing;
            }
            set
            {
                if (_countAllRing != value)
                {
                    _countAllRing = value;
                    OnPropertyChanged("CountAllRing");
                }
            }
        }
        [DataMember]
        public int? OtherRingCalls
        {
            get
            {
                return _otherRingCalls;
            }
            set
            {
                if (_otherRingCalls != value)
                {
                    _otherRingCalls = value;
                    OnPropertyChanged("OtherRingCalls");
                }
            }
        }
        [DataMember]
        public string MakingSteps
        {
            get
            {
                return _makingSteps;
            }
            set
            {
                // String != compares contents, so an equal string from another instance is no
                // change, while null and "" count as different.
                if (_makingSteps != value)
                {
                    _makingSteps = value;
                    OnPropertyChanged("MakingSteps");
                }
            }
        }
        [DataMember]
        public string Result
        {
            get
            {
                return _result;
            }
            set
            {
                if (_result != value)
                {
                    _result = value;
                    OnPropertyChanged("Result");
                }
            }
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Reference to the Ter this row belongs to; the Ter string holds the matching key.
        /// </summary>
        [DataMember]
        public Ter Ter1
        {
            get
            {
                return _ter1;
            }
            set
            {
                // Reference equality is used, so a different Ter instance carrying the same id
                // still counts as a change and runs the fixup.
                if (!ReferenceEquals(_ter1, value))
                {
                    // The old reference is captured before the field is overwritten so FixupTer1
                    // can detach this row from it.
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    // The navigation notifier leaves the tracker state alone; the object becomes
                    // Modified only through the Ter assignment inside FixupTer1, and only when
                    // that id actually differs.
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }

        #endregion
        /// <summary>
        /// Added and Deleted are preserved so a new object is still handled as new and a removed
        /// one stays removed; Unchanged or Modified becomes Modified. Reading ChangeTracker here
        /// creates a tracker if none exists.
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
        /// Raises the same event as OnPropertyChanged but leaves the tracker state untouched.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// Handlers live in this private event, reachable only through an INotifyPropertyChanged
        /// reference; it carries no DataMember, so subscribers are not serialized with the object.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        #endregion

        #region ChangeTracking
        /// <summary>
        /// The getter never returns null: a missing tracker is created on first read. The setter
        /// moves the HandleObjectStateChanging subscription from the old tracker to the new one, so
        /// only the current tracker can clear this object's references.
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
    
        /// <summary>
        /// When the tracker moves to Deleted, the references are cleared, which through FixupTer1
        /// takes this row out of its Ter's collection. The Ter string is left as it was, because
        /// the fixup copies an id only when Ter1 is not null.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion

        #region Association Fixup
    
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; the Ter setter and
        /// FixupTer1 consult it to skip consistency work.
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
            // Once deserialized, the object is tracked, so from then on its id can change only
            // while it is in the Added state.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Cleared through the property, not the field, so the fixup runs and the Ter side's
            // collection is updated.
            Ter1 = null;
        }
    
        private void FixupTer1(Ter previousValue)
        {
            // The serialized graph already carries both ends of the link, so no collection, key or
            // original-value changes are made while reading it.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check lets detaching succeed even when the old Ter's collection no
            // longer holds this row.
            if (previousValue != null && previousValue.table_17_2012.Contains(this))
            {
                previousValue.table_17_2012.Remove(this);
            }
    
            if (Ter1 != null)
            {
                // Guarding the Add keeps the collection free of duplicate entries for this row.
                if (!Ter1.table_17_2012.Contains(this))
                {
                    Ter1.table_17_2012.Add(this);
                }
                // Copies the key; the Ter setter then sees Ter1.id equal to the value and keeps
                // the reference. A null Ter1 leaves Ter unchanged.
                Ter = Ter1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Returning to the originally recorded reference cancels the change: with original
                // A, setting B records A, and setting A again removes the entry. Any other change
                // records the previous reference. The == here compares references.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ChangeTracker.OriginalValues["Ter1"] == Ter1)
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // A referenced Ter that is not yet tracking is switched on through StartTracking.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        #endregion
    }
}
