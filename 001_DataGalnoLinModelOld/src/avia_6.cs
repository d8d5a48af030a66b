/*
 * Holds one entity record whose scalar setters raise change notifications and mark the attached
 * ObjectChangeTracker Modified. The two reference properties, ALO1 and Ter1, are kept in step with
 * the string keys alo and ter and with the avia_6 collections on the referenced objects. Assigning
 * a reference runs a fixup that moves this object from the old object's collection to the new one,
 * copies the new object's id into the key, and records or cancels the original reference in the
 * tracker. During data contract deserialization these fixups and the key-driven clearing are
 * skipped, and tracking is switched on once deserialization ends.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true serializes each instance once and refers back to it, so the cycle formed by
    /// this object and the avia_6 collections that contain it survives a round trip.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Ter))]
    public class avia_6 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // Strings compare by value here, so assigning an equal id does nothing, and no
                // exception or notification occurs.
                if (_id != value)
                {
                    // A key change is refused only while tracking is on and the state is not
                    // Added; an untracked or newly added object may still take a new id.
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
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // The old key goes to the tracker before any comparison, so the record exists
                    // even when the reference is then dropped.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        // A loaded Ter1 whose id no longer matches is dropped so key and reference
                        // cannot disagree; when the new value equals Ter1.id, as when FixupTer1
                        // writes it, the reference is kept.
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
        private string _ter;
    
        [DataMember]
        public string alo
        {
            get { return _alo; }
            set
            {
                if (_alo != value)
                {
                    ChangeTracker.RecordOriginalValue("alo", _alo);
                    if (!IsDeserializing)
                    {
                        // Same rule as ter: a mismatched ALO1 is set to null, which in turn runs
                        // FixupALO1 and removes this object from that collection.
                        if (ALO1 != null && ALO1.id != value)
                        {
                            ALO1 = null;
                        }
                    }
                    _alo = value;
                    OnPropertyChanged("alo");
                }
            }
        }
        private string _alo;
    
        [DataMember]
        public decimal nMes
        {
            get { return _nMes; }
            set
            {
                if (_nMes != value)
                {
                    _nMes = value;
                    OnPropertyChanged("nMes");
                }
            }
        }
        private decimal _nMes;
    
        /// <summary>
        /// The Nullable&lt;int&gt; comparison is lifted, so null to null counts as no change while
        /// null to 0 raises a notification and marks the object Modified.
        /// </summary>
        [DataMember]
        public Nullable<int> nDaysKpo1
        {
            get { return _nDaysKpo1; }
            set
            {
                if (_nDaysKpo1 != value)
                {
                    _nDaysKpo1 = value;
                    OnPropertyChanged("nDaysKpo1");
                }
            }
        }
        private Nullable<int> _nDaysKpo1;
    
        [DataMember]
        public Nullable<int> nFiresKpo1
        {
            get { return _nFiresKpo1; }
            set
            {
                if (_nFiresKpo1 != value)
                {
                    _nFiresKpo1 = value;
                    OnPropertyChanged("nFiresKpo1");
                }
            }
        }
        private Nullable<int> _nFiresKpo1;
    
        [DataMember]
        public Nullable<int> nDaysKpo2
        {
            get { return _nDaysKpo2; }
            set
            {
                if (_nDaysKpo2 != value)
                {
                    _nDaysKpo2 = value;
                    OnPropertyChanged("nDaysKpo2");
                }
            }
        }
        private Nullable<int> _nDaysKpo2;
    
        [DataMember]
        public Nullable<int> nFiresKpo2
        {
            get { return _nFiresKpo2; }
            set
            {
                if (_nFiresKpo2 != value)
                {
                    _nFiresKpo2 = value;
                    OnPropertyChanged("nFiresKpo2");
                }
            }
        }
        private Nullable<int> _nFiresKpo2;
    
        [DataMember]
        public Nullable<int> nDaysKpo3
        {
            get { return _nDaysKpo3; }
            set
            {
                if (_nDaysKpo3 != value)
                {
                    _nDaysKpo3 = value;
                    OnPropertyChanged("nDaysKpo3");
                }
            }
        }
        private Nullable<int> _nDaysKpo3;
    
        [DataMember]
        public Nullable<int> nFiresKpo3
        {
            get { return _nFiresKpo3; }
            set
            {
                if (_nFiresKpo3 != value)
                {
                    _nFiresKpo3 = value;
                    OnPropertyChanged("nFiresKpo3");
                }
            }
        }
        private Nullable<int> _nFiresKpo3;
    
        [DataMember]
        public Nullable<int> nDaysKpo4
        {
            get { return _nDaysKpo4; }
            set
            {
                if (_nDaysKpo4 != value)
                {
                    _nDaysKpo4 = value;
                    OnPropertyChanged("nDaysKpo4");
                }
            }
        }
        private Nullable<int> _nDaysKpo4;
    
        [DataMember]
        public Nullable<int> nFiresKpo4
        {
            get { return _nFiresKpo4; }
            set
            {
                if (_nFiresKpo4 != value)
                {
                    _nFiresKpo4 = value;
                    OnPropertyChanged("nFiresKpo4");
                }
            }
        }
        private Nullable<int> _nFiresKpo4;
    
        [DataMember]
        public Nullable<int> nDaysKpo5
        {
            get { return _nDaysKpo5; }
            set
            {
                if (_nDaysKpo5 != value)
                {
                    _nDaysKpo5 = value;
                    OnPropertyChanged("nDaysKpo5");
                }
            }
        }
        private Nullable<int> _nDaysKpo5;
    
        [DataMember]
        public Nullable<int> nFiresKpo5
        {
            get { return _nFiresKpo5; }
            set
            {
                if (_nFiresKpo5 != value)
                {
                    _nFiresKpo5 = value;
                    OnPropertyChanged("nFiresKpo5");
                }
            }
        }
        private Nullable<int> _nFiresKpo5;
    
        [DataMember]
        public Nullable<int> nObnAvia
        {
            get { return _nObnAvia; }
            set
            {
                if (_nObnAvia != value)
                {
                    _nObnAvia = value;
                    OnPropertyChanged("nObnAvia");
                }
            }
        }
        private Nullable<int> _nObnAvia;
    
        [DataMember]
        public decimal nYear
        {
            get { return _nYear; }
            set
            {
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
        private decimal _nYear;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public ALO ALO1
        {
            get { return _aLO1; }
            set
            {
                // The check is by reference, so assigning a different instance with the same id
                // still runs the fixup.
                if (!ReferenceEquals(_aLO1, value))
                {
                    // The field is written before the fixup runs, so the fixup reads the new
                    // object through ALO1 and the old one through previousValue.
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    FixupALO1(previousValue);
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }
        private ALO _aLO1;
    
        [DataMember]
        public Ter Ter1
        {
            get { return _ter1; }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Unchanged or Modified becomes Modified, while Added and Deleted are kept, so a new
        /// object is still inserted and a deleted one still removed.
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
        /// A reference change alone does not set Modified; the key setter that the fixup calls does
        /// that when the id actually changes.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly, so listeners must subscribe through an
        /// INotifyPropertyChanged reference.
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
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily on first access, and the delete handler is
                // attached at that point.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is removed from the old tracker so its later state changes can no
                // longer clear this object's references; null is accepted, and the next get
                // creates a fresh tracker.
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
            // Clearing both references on Deleted runs both fixups, which take this object out of
            // the referenced objects' avia_6 collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        
        #region Association Fixup
    
        /// <summary>
        /// Runs after ALO1 already holds the new value; the steps are: leave the old collection,
        /// join the new one, copy the key, then update the tracker.
        /// </summary>
        private void FixupALO1(ALO previousValue)
        {
            // Skipped while deserializing, because the serialized collections and key already
            // carry the state that this would rebuild.
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.avia_6.Contains(this))
            {
                previousValue.avia_6.Remove(this);
            }
    
            if (ALO1 != null)
            {
                if (!ALO1.avia_6.Contains(this))
                {
                    ALO1.avia_6.Add(this);
                }
                // Setting alo to ALO1.id passes the setter's check at ALO1, so the reference
                // survives; assigning null leaves alo as it was.
                if (alo != ALO1.id)
                {
                    alo = ALO1.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original cancels the record: A changed to B records
                // A, and B changed back to A finds A stored and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO1")
                    && ChangeTracker.OriginalValues["ALO1"] == ALO1)
                {
                    ChangeTracker.OriginalValues.Remove("ALO1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO1", previousValue);
                }
                // A newly attached object that is not yet tracked gets tracking started, so its
                // own later changes are recorded too.
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupALO1 for Ter1, keeping ter and the avia_6 collection of the referenced
        /// object in step.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.avia_6.Contains(this))
            {
                previousValue.avia_6.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_6.Contains(this))
                {
                    Ter1.avia_6.Add(this);
                }
                // Writing ter through its setter records the old key and, because the value now
                // equals Ter1.id, keeps Ter1.
                if (ter != Ter1.id)
                {
                    ter = Ter1.id;
                }
            }
    
            // Original-value bookkeeping for Ter1 follows the same cancel-on-return rule as for
            // ALO1.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ChangeTracker.OriginalValues["Ter1"] == Ter1)
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        #endregion

        #region Deserialization Methods
    
        /// <summary>
        /// Set before any member is filled, so the key setters and fixups run during restore do not
        /// clear or rewire references.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;    
            // Tracking is switched on after every deserialization, whatever its state was when the
            // object was serialized.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Only the two deserialization callbacks change this flag; subclasses can read it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #endregion
        #region Navigation Property Change Tracking
    
        /// <summary>
        /// Each assignment to null runs its fixup; subclasses that override this should still clear
        /// both references so deletion detaches the object from both collections.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ALO1 = null;
            Ter1 = null;
        }

        #endregion

    }
}
