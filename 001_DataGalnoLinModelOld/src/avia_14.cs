/*
 * Holds one avia_14 record as a data-contract object that tracks its own changes and keeps its
 * links to an education, a Ter and a set of MarkaAdmission objects in step on both sides. Scalar
 * setters ignore equal values and report real changes through OnPropertyChanged, which also marks
 * the object Modified unless it is Added or Deleted. The key setters ter and nKatObraz drop a
 * linked object whose id no longer matches. The navigation setters run fixup methods that update
 * the other side's avia_14 collection and copy its id back into the key. While deserializing,
 * IsDeserializing turns fixup off, and once deserialization ends, tracking is switched on.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    

    /// <summary>
    /// The KnownType list lets the data contract serializer accept the related types reached
    /// through the navigation properties. IsReference=true writes shared objects once and refers to
    /// them after that, so the cycle of this object inside education.avia_14 pointing back here
    /// does not recurse forever.
    /// </summary>
    [KnownType(typeof (education))]
    [KnownType(typeof (Ter))]
    [KnownType(typeof (MarkaAdmission))]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class avia_14: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // The id key property is included in the DTO, so it can not be changed if the dto is
                    // going to be tracked
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // This line runs only when tracking is off or the object is Added. Even with
                    // tracking off, OnPropertyChanged still turns any state other than Added or
                    // Deleted into Modified.
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// This is the key that matches Ter1.id. FixupTer1 writes Ter1.id into it, and writing it
        /// directly can detach Ter1.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // The old value goes to the tracker before the field is overwritten, so the
                    // tracker sees the value from before the change.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        // Outside deserialization, the key and the navigation object must agree.
                        // If Ter1.id is "A" and ter is set to "B", Ter1 is set to null, FixupTer1
                        // takes this object out of that Ter's avia_14, and then ter becomes "B".
                        // When FixupTer1 itself writes ter = Ter1.id, the ids match and Ter1 is
                        // kept, so the two setters do not loop.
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
    
        /// <summary>
        /// The scalar properties from here down share one pattern: an equal value does nothing, and
        /// a different value is stored and then reported.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal nYear
        {
            get { return _nYear; }
            set
            {
                // Decimal equality is numeric, so if the field holds 1.0m and 1.00m is assigned,
                // nothing changes and the scale of the old value stays.
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
        private decimal _nYear;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FIO
        {
            get { return _fIO; }
            set
            {
                // String inequality is ordinal and case-sensitive, so a value that differs only in
                // letter case counts as a change and marks the object Modified.
                if (_fIO != value)
                {
                    _fIO = value;
                    OnPropertyChanged("FIO");
                }
            }
        }
        private string _fIO;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime nDrYear
        {
            get { return _nDrYear; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs only in its Kind
                // counts as unchanged and is not stored.
                if (_nDrYear != value)
                {
                    _nDrYear = value;
                    OnPropertyChanged("nDrYear");
                }
            }
        }
        private System.DateTime _nDrYear;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string cDolg
        {
            get { return _cDolg; }
            set
            {
                if (_cDolg != value)
                {
                    _cDolg = value;
                    OnPropertyChanged("cDolg");
                }
            }
        }
        private string _cDolg;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<decimal> nClass
        {
            get { return _nClass; }
            set
            {
                // The lifted != treats two nulls as equal and null against a number as different,
                // so assigning null twice raises one notification.
                if (_nClass != value)
                {
                    _nClass = value;
                    OnPropertyChanged("nClass");
                }
            }
        }
        private Nullable<decimal> _nClass;
    
        /// <summary>
        /// This is the key that matches education.id. It follows the same rules as ter: it records
        /// the original value and detaches a mismatched education.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int nKatObraz
        {
            get { return _nKatObraz; }
            set
            {
                if (_nKatObraz != value)
                {
                    ChangeTracker.RecordOriginalValue("nKatObraz", _nKatObraz);
                    if (!IsDeserializing)
                    {
                        // If education.id is 3 and nKatObraz is set to 7, education becomes null
                        // before 7 is stored. When Fixupeducation copies education.id in, the ids
                        // are equal and the link is kept.
                        if (education != null && education.id != value)
                        {
                            education = null;
                        }
                    }
                    _nKatObraz = value;
                    OnPropertyChanged("nKatObraz");
                }
            }
        }
        private int _nKatObraz;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string cObraz
        {
            get { return _cObraz; }
            set
            {
                if (_cObraz != value)
                {
                    _cObraz = value;
                    OnPropertyChanged("cObraz");
                }
            }
        }
        private string _cObraz;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<System.DateTime> dVypusk
        {
            get { return _dVypusk; }
            set
            {
                if (_dVypusk != value)
                {
                    _dVypusk = value;
                    OnPropertyChanged("dVypusk");
                }
            }
        }
        private Nullable<System.DateTime> _dVypusk;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nStag
        {
            get { return _nStag; }
            set
            {
                if (_nStag != value)
                {
                    _nStag = value;
                    OnPropertyChanged("nStag");
                }
            }
        }
        private Nullable<int> _nStag;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nStagLetnab
        {
            get { return _nStagLetnab; }
            set
            {
                if (_nStagLetnab != value)
                {
                    _nStagLetnab = value;
                    OnPropertyChanged("nStagLetnab");
                }
            }
        }
        private Nullable<int> _nStagLetnab;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nNalAll
        {
            get { return _nNalAll; }
            set
            {
                if (_nNalAll != value)
                {
                    _nNalAll = value;
                    OnPropertyChanged("nNalAll");
                }
            }
        }
        private Nullable<int> _nNalAll;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> nNalOhr
        {
            get { return _nNalOhr; }
            set
            {
                if (_nNalOhr != value)
                {
                    _nNalOhr = value;
                    OnPropertyChanged("nNalOhr");
                }
            }
        }
        private Nullable<int> _nNalOhr;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<bool> AviaPatrolAdmission
        {
            get { return _aviaPatrolAdmission; }
            set
            {
                // These nullable flags have three states, and moving from null to false counts as
                // a change.
                if (_aviaPatrolAdmission != value)
                {
                    _aviaPatrolAdmission = value;
                    OnPropertyChanged("AviaPatrolAdmission");
                }
            }
        }
        private Nullable<bool> _aviaPatrolAdmission;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<bool> PpsAdmission
        {
            get { return _ppsAdmission; }
            set
            {
                if (_ppsAdmission != value)
                {
                    _ppsAdmission = value;
                    OnPropertyChanged("PpsAdmission");
                }
            }
        }
        private Nullable<bool> _ppsAdmission;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<bool> DpsAdmission
        {
            get { return _dpsAdmission; }
            set
            {
                if (_dpsAdmission != value)
                {
                    _dpsAdmission = value;
                    OnPropertyChanged("DpsAdmission");
                }
            }
        }
        private Nullable<bool> _dpsAdmission;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<bool> VsuAdmission
        {
            get { return _vsuAdmission; }
            set
            {
                if (_vsuAdmission != value)
                {
                    _vsuAdmission = value;
                    OnPropertyChanged("VsuAdmission");
                }
            }
        }
        private Nullable<bool> _vsuAdmission;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<bool> OsadkiAdmission
        {
            get { return _osadkiAdmission; }
            set
            {
                if (_osadkiAdmission != value)
                {
                    _osadkiAdmission = value;
                    OnPropertyChanged("OsadkiAdmission");
                }
            }
        }
        private Nullable<bool> _osadkiAdmission;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<decimal> LetnabYear
        {
            get { return _letnabYear; }
            set
            {
                if (_letnabYear != value)
                {
                    _letnabYear = value;
                    OnPropertyChanged("LetnabYear");
                }
            }
        }
        private Nullable<decimal> _letnabYear;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<decimal> YearKpk
        {
            get { return _yearKpk; }
            set
            {
                if (_yearKpk != value)
                {
                    _yearKpk = value;
                    OnPropertyChanged("YearKpk");
                }
            }
        }
        private Nullable<decimal> _yearKpk;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NameKpk
        {
            get { return _nameKpk; }
            set
            {
                if (_nameKpk != value)
                {
                    _nameKpk = value;
                    OnPropertyChanged("NameKpk");
                }
            }
        }
        private string _nameKpk;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SeatKpk
        {
            get { return _seatKpk; }
            set
            {
                if (_seatKpk != value)
                {
                    _seatKpk = value;
                    OnPropertyChanged("SeatKpk");
                }
            }
        }
        private string _seatKpk;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<decimal> YearVlek
        {
            get { return _yearVlek; }
            set
            {
                if (_yearVlek != value)
                {
                    _yearVlek = value;
                    OnPropertyChanged("YearVlek");
                }
            }
        }
        private Nullable<decimal> _yearVlek;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NameVlek
        {
            get { return _nameVlek; }
            set
            {
                if (_nameVlek != value)
                {
                    _nameVlek = value;
                    OnPropertyChanged("NameVlek");
                }
            }
        }
        private string _nameVlek;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SeatVlek
        {
            get { return _seatVlek; }
            set
            {
                if (_seatVlek != value)
                {
                    _seatVlek = value;
                    OnPropertyChanged("SeatVlek");
                }
            }
        }
        private string _seatVlek;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Navigation setters compare references, not values. Two distinct objects with the same id
        /// still count as a change and go through fixup.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public education education
        {
            get { return _education; }
            set
            {
                if (!ReferenceEquals(_education, value))
                {
                    var previousValue = _education;
                    _education = value;
                    // The field is assigned before fixup, because Fixupeducation reads the new
                    // value through the property and needs previousValue to undo the old link.
                    Fixupeducation(previousValue);
                    // Navigation changes do not mark the object Modified. The relationship change
                    // is recorded as an original value inside the fixup instead.
                    OnNavigationPropertyChanged("education");
                }
            }
        }
        private education _education;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
    
        /// <summary>
        /// The getter never returns null. The first read builds an empty collection and wires
        /// FixupMarkaAdmission, so each later Add or Remove updates the item's back reference.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<MarkaAdmission> MarkaAdmission
        {
            get
            {
                if (_markaAdmission == null)
                {
                    _markaAdmission = new TrackableCollection<MarkaAdmission>();
                    _markaAdmission.CollectionChanged += FixupMarkaAdmission;
                }
                return _markaAdmission;
            }
            set
            {
                if (!ReferenceEquals(_markaAdmission, value))
                {
                    // Swapping in a whole collection raises no CollectionChanged, so no additions
                    // or removals would be recorded. For that reason it is refused while tracking
                    // is on.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
					
                    // The old collection and its items are unhooked, so discarded items no longer
                    // get cascade-delete calls when this object's state changes.
                    if (_markaAdmission != null)
                    {
                        _markaAdmission.CollectionChanged -= FixupMarkaAdmission;
                        foreach (var markaAdmission in _markaAdmission)
                        {
                            ChangeTracker.ObjectStateChanging -= markaAdmission.HandleCascadeDelete;
                        }
                    }
                    _markaAdmission = value;
                    // Items that are already in the new collection are hooked for cascade delete
                    // here. Their avia_14 back reference is not set, because no CollectionChanged
                    // event fires for them.
                    if (_markaAdmission != null)
                    {
                        _markaAdmission.CollectionChanged += FixupMarkaAdmission;
                        foreach (var markaAdmission in _markaAdmission)
                        {
                            ChangeTracker.ObjectStateChanging += markaAdmission.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("MarkaAdmission");
                }
            }
        }
        private TrackableCollection<MarkaAdmission> _markaAdmission;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Scalar edits move the state to Modified, but an Added object stays Added and a Deleted
        /// object stays Deleted. Listeners are notified only if at least one is attached.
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
        /// Unlike OnPropertyChanged, this leaves ChangeTracker.State as it is and only notifies
        /// listeners.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly, so subscribers must go through the
        /// INotifyPropertyChanged interface. Both OnPropertyChanged and OnNavigationPropertyChanged
        /// raise it.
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
        /// The tracker is created on first read and is serialized with the object. Because the
        /// getter is lazy, every setter that touches ChangeTracker creates one if it is missing.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
                // The subscription moves with the tracker, so a replaced tracker no longer clears
                // this object's navigation. Assigning null just lets the next read build a fresh
                // tracker.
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
        /// When the tracker is about to move to Deleted, every link is dropped. Each fixup then
        /// removes this object from the related avia_14 collections and records the old references.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// The serializer calls this before it fills members, so setters that run during
        /// deserialization see IsDeserializing as true and skip all fixup.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // After deserialization the object starts tracking at once. Later edits are therefore
            // recorded, but the values just read in are not.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Setting education and Ter1 to null runs their fixups, which leave nKatObraz and ter at
        /// their old values, because the keys are copied only from a non-null object.
        /// MarkaAdmission is emptied in place rather than replaced, so the tracking-enabled check
        /// in its setter is not hit.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            education = null;
            Ter1 = null;
            MarkaAdmission.Clear();
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// The steps run in this order: unlink from the old education, link to the new one and copy
        /// its key, then record the relationship change.
        /// </summary>
        private void Fixupeducation(education previousValue)
        {
            if (IsDeserializing)
            {
                // we're in the middle of deserialization and we do not want fixup to run.
                // the dto will already have both sides of any relationship set.
                return;
            }
            // The Contains check keeps this step harmless when the previous education no longer
            // lists this object.
            if (previousValue != null && previousValue.avia_14.Contains(this))
            {
                previousValue.avia_14.Remove(this);
            }
            
            if (education != null)
            {
                // The Contains check stops a duplicate entry when the other side has already added
                // this object.
                if (!education.avia_14.Contains(this))
                {
                    education.avia_14.Add(this);
                }
                // This goes through the nKatObraz setter, so the original key is recorded. For
                // example, if education.id is 5, then nKatObraz becomes 5 and education stays,
                // because the ids match.
                nKatObraz = education.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // A change that returns the link to its recorded original cancels out. Moving from
                // A to B records A; moving back from B to A finds A recorded, removes it, and
                // leaves no pending change.
                if (ChangeTracker.OriginalValues.ContainsKey("education")
                    && ReferenceEquals(ChangeTracker.OriginalValues["education"], education))
                {
                    ChangeTracker.OriginalValues.Remove("education");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("education", previousValue);
                }
                // The newly linked education starts tracking too, so its own edits are recorded
                // along with this object's.
                if (education != null && !education.ChangeTracker.ChangeTrackingEnabled)
                {
                    education.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// This mirrors Fixupeducation for Ter1. It takes this object out of the previous Ter's
        /// avia_14, adds it to the new one, copies Ter1.id into ter through its setter, and records
        /// or cancels the original value in the same way.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                // we're in the middle of deserialization and we do not want fixup to run.
                // the dto will already have both sides of any relationship set.
                return;
            }
            if (previousValue != null && previousValue.avia_14.Contains(this))
            {
                previousValue.avia_14.Remove(this);
            }
            
            if (Ter1 != null)
            {
                if (!Ter1.avia_14.Contains(this))
                {
                    Ter1.avia_14.Add(this);
                }
                ter = Ter1.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Ter1"], Ter1))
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
    
        /// <summary>
        /// This runs on every change to the MarkaAdmission collection. New items are tied to this
        /// object and old items are released.
        /// </summary>
        private void FixupMarkaAdmission(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                // we're in the middle of deserialization and we do not want fixup to run.
                // the dto will already have both sides of any relationship set.
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (MarkaAdmission item in e.NewItems)
                {
                    // This sets the item's side of the link, so the relationship can be read from
                    // either end.
                    item.avia_14 = this;
                    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // An item whose tracking is off is first told to start tracking, and then
                        // the addition is recorded under the collection's name.
                        ChangeTracker.RecordAdditionToCollectionProperties("MarkaAdmission", item);
                    }
                    // The cascade-delete subscription is made whether or not tracking is on, so
                    // items react to this object's state changes either way.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (MarkaAdmission item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here, so an item that
                    // already points to another avia_14 keeps that link.
                    if (ReferenceEquals(item.avia_14, this))
                    {
                        item.avia_14 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MarkaAdmission", item);
                    }
                    // Unsubscribing stops a removed item from reacting to later state changes of
                    // this object.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion

    }
}
