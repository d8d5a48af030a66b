/*
 * Defines a serializable, self-tracking entity that holds figures for one Ter and one Year:
 * counts, hours and Square values, each paired with a free-text note, plus a confirmation flag.
 * Every primitive setter ignores an equal value; otherwise it stores the value and calls
 * OnPropertyChanged, which marks the shared ObjectChangeTracker as Modified unless the object is
 * Added or Deleted, and then raises PropertyChanged. The Ter reference and the TerId key are kept
 * in step. Assigning Ter runs FixupTer, which moves this object between the old and new Ter's
 * GroundFireControl collections and copies Ter.id into TerId. Assigning a TerId that differs from
 * the attached Ter's id detaches that Ter. While data-contract deserialization runs,
 * IsDeserializing suppresses this fixup, and tracking is switched on once the object has been
 * read.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    /// <summary>
    /// IsReference=true makes the data-contract serializer write a shared object once and refer to
    /// it afterwards, so the cycle between this object and its Ter, whose GroundFireControl
    /// collection points back here, can serialize; KnownType lets the Ter member be read back as a
    /// Ter.
    /// </summary>
    [KnownType(typeof(Ter))]
    [DataContractAttribute(IsReference=true)]
    public class GroundFireControl : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
        /// <summary>
        /// Key property: once tracking is enabled, a change is refused with
        /// InvalidOperationException unless the state is Added, and the throw comes before the
        /// assignment so _id keeps its old value. With tracking off, or on a new Added object, the
        /// key can be set freely; strings compare by content, so assigning an equal id does
        /// nothing.
        /// </summary>
        [DataMemberAttribute()]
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
    
        /// <summary>
        /// Foreign key to the Ter. The old value is recorded in the tracker before anything else
        /// changes. If an attached Ter has a different id, the reference is dropped first. Example:
        /// Ter.id is "A" and TerId is set to "B", so Ter becomes null, FixupTer removes this object
        /// from A's GroundFireControl collection, and then _terId becomes "B".
        /// </summary>
        [DataMemberAttribute()]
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
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    // During deserialization the serializer may fill Ter before TerId, and
                    // comparing them at that point would drop a reference that was just read, so
                    // the check is skipped.
                    if (!IsDeserializing)
                    {
                        // When FixupTer itself writes TerId = Ter.id the ids match, so this branch
                        // never undoes the assignment that triggered it.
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
    
        /// <summary>
        /// Non-nullable, so a new object holds 0 until it is assigned. Decimal equality ignores
        /// scale, so changing 2020 to 2020.0 raises no notification and the stored 2020 stays.
        /// </summary>
        [DataMemberAttribute()]
        public decimal Year
        {
            get
            {
                return _year;
            }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        private decimal _year;
    
        /// <summary>
        /// Note properties compare strings by content with !=, so null and the empty string are
        /// different values and switching between them counts as a change.
        /// </summary>
        [DataMemberAttribute()]
        public string InstitutionNote
        {
            get
            {
                return _institutionNote;
            }
            set
            {
                if (_institutionNote != value)
                {
                    _institutionNote = value;
                    OnPropertyChanged("InstitutionNote");
                }
            }
        }
        private string _institutionNote;
    
        /// <summary>
        /// Nullable comparison: null to null and equal values are no-ops, while null to 0 counts as
        /// a change because a null and a non-null value never compare equal.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<decimal> Square
        {
            get
            {
                return _square;
            }
            set
            {
                if (_square != value)
                {
                    _square = value;
                    OnPropertyChanged("Square");
                }
            }
        }
        private Nullable<decimal> _square;
    
        [DataMemberAttribute()]
        public string SquareNote
        {
            get
            {
                return _squareNote;
            }
            set
            {
                if (_squareNote != value)
                {
                    _squareNote = value;
                    OnPropertyChanged("SquareNote");
                }
            }
        }
        private string _squareNote;
    
        /// <summary>
        /// Like every count and hour property that follows, this is a plain value paired with a
        /// Note string; the two change independently, and setting one never touches the other.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<int> GroundTransportCount
        {
            get
            {
                return _groundTransportCount;
            }
            set
            {
                if (_groundTransportCount != value)
                {
                    _groundTransportCount = value;
                    OnPropertyChanged("GroundTransportCount");
                }
            }
        }
        private Nullable<int> _groundTransportCount;
    
        [DataMemberAttribute()]
        public string GroundTransportCountNote
        {
            get
            {
                return _groundTransportCountNote;
            }
            set
            {
                if (_groundTransportCountNote != value)
                {
                    _groundTransportCountNote = value;
                    OnPropertyChanged("GroundTransportCountNote");
                }
            }
        }
        private string _groundTransportCountNote;
    
        [DataMemberAttribute()]
        public Nullable<int> GroundTransportHour
        {
            get
            {
                return _groundTransportHour;
            }
            set
            {
                if (_groundTransportHour != value)
                {
                    _groundTransportHour = value;
                    OnPropertyChanged("GroundTransportHour");
                }
            }
        }
        private Nullable<int> _groundTransportHour;
    
        [DataMemberAttribute()]
        public string GroundTransportHourNote
        {
            get
            {
                return _groundTransportHourNote;
            }
            set
            {
                if (_groundTransportHourNote != value)
                {
                    _groundTransportHourNote = value;
                    OnPropertyChanged("GroundTransportHourNote");
                }
            }
        }
        private string _groundTransportHourNote;
    
        [DataMemberAttribute()]
        public Nullable<int> WaterTransportCount
        {
            get
            {
                return _waterTransportCount;
            }
            set
            {
                if (_waterTransportCount != value)
                {
                    _waterTransportCount = value;
                    OnPropertyChanged("WaterTransportCount");
                }
            }
        }
        private Nullable<int> _waterTransportCount;
    
        [DataMemberAttribute()]
        public string WaterTransportCountNote
        {
            get
            {
                return _waterTransportCountNote;
            }
            set
            {
                if (_waterTransportCountNote != value)
                {
                    _waterTransportCountNote = value;
                    OnPropertyChanged("WaterTransportCountNote");
                }
            }
        }
        private string _waterTransportCountNote;
    
        [DataMemberAttribute()]
        public Nullable<int> WaterTransportHour
        {
            get
            {
                return _waterTransportHour;
            }
            set
            {
                if (_waterTransportHour != value)
                {
                    _waterTransportHour = value;
                    OnPropertyChanged("WaterTransportHour");
                }
            }
        }
        private Nullable<int> _waterTransportHour;
    
        [DataMemberAttribute()]
        public string WaterTransportHourNote
        {
            get
            {
                return _waterTransportHourNote;
            }
            set
            {
                if (_waterTransportHourNote != value)
                {
                    _waterTransportHourNote = value;
                    OnPropertyChanged("WaterTransportHourNote");
                }
            }
        }
        private string _waterTransportHourNote;
    
        [DataMemberAttribute()]
        public Nullable<int> Detected
        {
            get
            {
                return _detected;
            }
            set
            {
                if (_detected != value)
                {
                    _detected = value;
                    OnPropertyChanged("Detected");
                }
            }
        }
        private Nullable<int> _detected;
    
        [DataMemberAttribute()]
        public string DetectedNote
        {
            get
            {
                return _detectedNote;
            }
            set
            {
                if (_detectedNote != value)
                {
                    _detectedNote = value;
                    OnPropertyChanged("DetectedNote");
                }
            }
        }
        private string _detectedNote;
    
        [DataMemberAttribute()]
        public Nullable<int> Work
        {
            get
            {
                return _work;
            }
            set
            {
                if (_work != value)
                {
                    _work = value;
                    OnPropertyChanged("Work");
                }
            }
        }
        private Nullable<int> _work;
    
        [DataMemberAttribute()]
        public string WorkNote
        {
            get
            {
                return _workNote;
            }
            set
            {
                if (_workNote != value)
                {
                    _workNote = value;
                    OnPropertyChanged("WorkNote");
                }
            }
        }
        private string _workNote;
    
        /// <summary>
        /// LiquidCount, LiquidSquare and the Self and Outside variants below are each stored on
        /// their own; nothing in this class relates the Self and Outside figures to the totals.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<int> LiquidCount
        {
            get
            {
                return _liquidCount;
            }
            set
            {
                if (_liquidCount != value)
                {
                    _liquidCount = value;
                    OnPropertyChanged("LiquidCount");
                }
            }
        }
        private Nullable<int> _liquidCount;
    
        [DataMemberAttribute()]
        public string LiquidCountNote
        {
            get
            {
                return _liquidCountNote;
            }
            set
            {
                if (_liquidCountNote != value)
                {
                    _liquidCountNote = value;
                    OnPropertyChanged("LiquidCountNote");
                }
            }
        }
        private string _liquidCountNote;
    
        [DataMemberAttribute()]
        public Nullable<decimal> LiquidSquare
        {
            get
            {
                return _liquidSquare;
            }
            set
            {
                if (_liquidSquare != value)
                {
                    _liquidSquare = value;
                    OnPropertyChanged("LiquidSquare");
                }
            }
        }
        private Nullable<decimal> _liquidSquare;
    
        [DataMemberAttribute()]
        public string LiquidSquareNote
        {
            get
            {
                return _liquidSquareNote;
            }
            set
            {
                if (_liquidSquareNote != value)
                {
                    _liquidSquareNote = value;
                    OnPropertyChanged("LiquidSquareNote");
                }
            }
        }
        private string _liquidSquareNote;
    
        [DataMemberAttribute()]
        public Nullable<int> LiquidSelfCount
        {
            get
            {
                return _liquidSelfCount;
            }
            set
            {
                if (_liquidSelfCount != value)
                {
                    _liquidSelfCount = value;
                    OnPropertyChanged("LiquidSelfCount");
                }
            }
        }
        private Nullable<int> _liquidSelfCount;
    
        [DataMemberAttribute()]
        public string LiquidSelfCountNote
        {
            get
            {
                return _liquidSelfCountNote;
            }
            set
            {
                if (_liquidSelfCountNote != value)
                {
                    _liquidSelfCountNote = value;
                    OnPropertyChanged("LiquidSelfCountNote");
                }
            }
        }
        private string _liquidSelfCountNote;
    
        [DataMemberAttribute()]
        public Nullable<decimal> LiquidSelfSquare
        {
            get
            {
                return _liquidSelfSquare;
            }
            set
            {
                if (_liquidSelfSquare != value)
                {
                    _liquidSelfSquare = value;
                    OnPropertyChanged("LiquidSelfSquare");
                }
            }
        }
        private Nullable<decimal> _liquidSelfSquare;
    
        [DataMemberAttribute()]
        public string LiquidSelfSquareNote
        {
            get
            {
                return _liquidSelfSquareNote;
            }
            set
            {
                if (_liquidSelfSquareNote != value)
                {
                    _liquidSelfSquareNote = value;
                    OnPropertyChanged("LiquidSelfSquareNote");
                }
            }
        }
        private string _liquidSelfSquareNote;
    
        [DataMemberAttribute()]
        public Nullable<int> LiquidOutsideCount
        {
            get
            {
                return _liquidOutsideCount;
            }
            set
            {
                if (_liquidOutsideCount != value)
                {
                    _liquidOutsideCount = value;
                    OnPropertyChanged("LiquidOutsideCount");
                }
            }
        }
        private Nullable<int> _liquidOutsideCount;
    
        [DataMemberAttribute()]
        public string LiquidOutsideCountNote
        {
            get
            {
                return _liquidOutsideCountNote;
            }
            set
            {
                if (_liquidOutsideCountNote != value)
                {
                    _liquidOutsideCountNote = value;
                    OnPropertyChanged("LiquidOutsideCountNote");
                }
            }
        }
        private string _liquidOutsideCountNote;
    
        [DataMemberAttribute()]
        public Nullable<decimal> LiquidOutsideSquare
        {
            get
            {
                return _liquidOutsideSquare;
            }
            set
            {
                if (_liquidOutsideSquare != value)
                {
                    _liquidOutsideSquare = value;
                    OnPropertyChanged("LiquidOutsideSquare");
                }
            }
        }
        private Nullable<decimal> _liquidOutsideSquare;
    
        [DataMemberAttribute()]
        public string LiquidOutsideSquareNote
        {
            get
            {
                return _liquidOutsideSquareNote;
            }
            set
            {
                if (_liquidOutsideSquareNote != value)
                {
                    _liquidOutsideSquareNote = value;
                    OnPropertyChanged("LiquidOutsideSquareNote");
                }
            }
        }
        private string _liquidOutsideSquareNote;
    
        /// <summary>
        /// A plain bool, so it defaults to false and cannot express an unset state the way the
        /// nullable figures can.
        /// </summary>
        [DataMemberAttribute()]
        public bool IsFdsConfirm
        {
            get
            {
                return _isFdsConfirm;
            }
            set
            {
                if (_isFdsConfirm != value)
                {
                    _isFdsConfirm = value;
                    OnPropertyChanged("IsFdsConfirm");
                }
            }
        }
        private bool _isFdsConfirm;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Reference equality decides whether anything changes, so assigning a different Ter
        /// instance with the same id still runs the fixup. The field is written before FixupTer
        /// runs because the fixup reads the new value through the Ter property and gets the old one
        /// as previousValue.
        /// </summary>
        [DataMemberAttribute()]
        public Ter Ter
        {
            get
            {
                return _ter;
            }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    // Navigation changes only raise PropertyChanged. The tracker moves to Modified
                    // only if FixupTer's write to TerId actually changes the key; setting Ter to
                    // null leaves TerId and the state as they are.
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are kept so that an edit does not turn an insert or a delete into an
        /// update; any other state, including Unchanged, becomes Modified before listeners are
        /// notified.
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
        /// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
        /// interface. The handlers live in the private _propertyChanged event, which both change
        /// methods invoke.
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
    
        /// <summary>
        /// Created on first read and wired to HandleObjectStateChanging, so every caller sees a
        /// tracker, including the key check in the id setter. The setter moves the subscription
        /// from the old tracker to the new one, so a replaced tracker that enters Deleted no longer
        /// clears this object's Ter. Null is accepted, and the next read then creates a fresh
        /// tracker.
        /// </summary>
        [DataMemberAttribute()]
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
    
        /// <summary>
        /// When the tracker announces a move to Deleted, dropping Ter detaches this object from its
        /// Ter's GroundFireControl collection through FixupTer.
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
        /// Keeps both sides of the association consistent. The previous Ter loses this object from
        /// its collection, and the new Ter gains it; the Contains checks stop repeated calls from
        /// removing twice or adding duplicates. TerId is then overwritten with the new Ter's id.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            // Skipped during deserialization so that filling Ter from incoming data does not edit
            // collections or record original values.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.GroundFireControl.Contains(this))
            {
                previousValue.GroundFireControl.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.GroundFireControl.Contains(this))
                {
                    Ter.GroundFireControl.Add(this);
                }
                TerId = Ter.id;
            }
            // Original-value bookkeeping: if the recorded original Ter equals the current one, the
            // reference is back where it started and the entry is removed; otherwise the previous
            // reference is recorded. Example: the original is T1 and setting T2 records T1;
            // setting T1 again then finds T1 stored and removes the entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && (ChangeTracker.OriginalValues["Ter"] == Ter))
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A Ter attached to a tracked object gets StartTracking called if it is not yet
                // tracking, so its later edits are recorded as well.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }

        #endregion
        #region Deserialization Methods
    
        /// <summary>
        /// The serializer calls this before any member is read; the flag it sets makes the TerId
        /// setter and FixupTer skip association fixup while fields are filled.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// The serializer calls this after all members are read. It re-enables fixup and switches
        /// tracking on, so changes made after deserialization are recorded even if the object was
        /// not tracking when it was written.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// The setter is private, so only the two serialization callbacks change the flag.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #endregion
        #region NavigationProperty Helper Methods
    
        /// <summary>
        /// Virtual so a derived type can clear further references; here it only clears Ter, which
        /// runs the same fixup as any other assignment.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Ter = null;
        }

        #endregion
    }
}
