/*
 * Represents one avia_13 record as a serializable entity that tracks its own changes. It keeps
 * four parent references (ALO1, Prinad, Ter1, Tip_Podr) and one child collection (avia_13_tech) in
 * step with the key values alo, pri_kpri, ter and nTipPodr. Setting a key drops a loaded parent
 * whose id no longer matches. Setting a parent runs its Fixup method, which moves this object
 * between the parents' avia_13 collections, copies the parent's id into the key and records the
 * old parent with ChangeTracker. Adding or removing a child sets or clears its back reference and
 * its cascade-delete subscription. Fixups are skipped while IsDeserializing is true, and tracking
 * is switched on once deserialization ends.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Linq;

    /// <summary>
    /// IsReference=true makes DataContractSerializer keep object identity, so the cycles between
    /// this object, its parents and its children are written once and restored as shared instances.
    /// The KnownType list names the related types that can appear in the serialized graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(Tip_Podr))]
    [KnownType(typeof(avia_13_tech))]
    public class avia_13: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// The key may change freely while tracking is off or while the entity is Added. Once
        /// tracking is on and the entity is in any other state, a new value throws
        /// InvalidOperationException before the field is touched. Assigning the current value does
        /// nothing.
        /// </summary>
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
                    // Both conditions are needed: an untracked entity, or one still Added, has no
                    // stored row whose key could go stale.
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
        /// Foreign key for Prinad. The old value is passed to RecordOriginalValue before anything
        /// else changes. If a loaded Prinad has a different id, the reference is set to null, which
        /// runs FixupPrinad and takes this object out of that Prinad's avia_13 collection. For
        /// example, with Prinad.id "A", setting pri_kpri to "B" leaves Prinad null and pri_kpri
        /// "B". Setting pri_kpri to the id the loaded Prinad already has keeps the reference.
        /// </summary>
        [DataMember]
        public string pri_kpri
        {
            get
            {
                return _pri_kpri;
            }
            set
            {
                if (_pri_kpri != value)
                {
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // While deserializing, a key restored from the stream must not drop a
                    // reference restored alongside it, so the mismatch check is skipped.
                    if (!IsDeserializing)
                    {
                        if (Prinad != null && Prinad.id != value)
                        {
                            Prinad = null;
                        }
                    }
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }
        private string _pri_kpri;
    
        /// <summary>
        /// Same pattern as pri_kpri, paired with Ter1: a value different from Ter1.id drops Ter1
        /// and removes this object from its avia_13 collection.
        /// </summary>
        [DataMember]
        public string ter
        {
            get
            {
                return _ter;
            }
            set
            {
                if (_ter != value)
                {
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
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
        /// Same pattern as pri_kpri, paired with ALO1 and its avia_13 collection.
        /// </summary>
        [DataMember]
        public string alo
        {
            get
            {
                return _alo;
            }
            set
            {
                if (_alo != value)
                {
                    ChangeTracker.RecordOriginalValue("alo", _alo);
                    if (!IsDeserializing)
                    {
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
    
        /// <summary>
        /// nYear and the properties from cPodr to cPrim are plain values with no reference to keep
        /// in step. Each setter ignores an unchanged value and otherwise calls OnPropertyChanged,
        /// without calling RecordOriginalValue.
        /// </summary>
        [DataMember]
        public decimal nYear
        {
            get
            {
                return _nYear;
            }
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
    
        /// <summary>
        /// Integer foreign key for Tip_Podr, compared with Tip_Podr.id. The old value is recorded
        /// first, and a different value drops Tip_Podr unless deserializing.
        /// </summary>
        [DataMember]
        public int nTipPodr
        {
            get
            {
                return _nTipPodr;
            }
            set
            {
                if (_nTipPodr != value)
                {
                    ChangeTracker.RecordOriginalValue("nTipPodr", _nTipPodr);
                    if (!IsDeserializing)
                    {
                        if (Tip_Podr != null && Tip_Podr.id != value)
                        {
                            Tip_Podr = null;
                        }
                    }
                    _nTipPodr = value;
                    OnPropertyChanged("nTipPodr");
                }
            }
        }
        private int _nTipPodr;
    
        [DataMember]
        public string cPodr
        {
            get
            {
                return _cPodr;
            }
            set
            {
                if (_cPodr != value)
                {
                    _cPodr = value;
                    OnPropertyChanged("cPodr");
                }
            }
        }
        private string _cPodr;
    
        /// <summary>
        /// For Nullable values, != treats two nulls as equal and null against a date as different.
        /// Clearing a set date therefore raises exactly one change, and clearing it again raises
        /// none.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> dtBegRab
        {
            get
            {
                return _dtBegRab;
            }
            set
            {
                if (_dtBegRab != value)
                {
                    _dtBegRab = value;
                    OnPropertyChanged("dtBegRab");
                }
            }
        }
        private Nullable<System.DateTime> _dtBegRab;
    
        [DataMember]
        public Nullable<System.DateTime> dtEndRab
        {
            get
            {
                return _dtEndRab;
            }
            set
            {
                if (_dtEndRab != value)
                {
                    _dtEndRab = value;
                    OnPropertyChanged("dtEndRab");
                }
            }
        }
        private Nullable<System.DateTime> _dtEndRab;
    
        /// <summary>
        /// The Nullable&lt;int&gt; counters below follow the same null comparison as the dates. A
        /// null and a zero count compare as different values.
        /// </summary>
        [DataMember]
        public Nullable<int> nKolPodr
        {
            get
            {
                return _nKolPodr;
            }
            set
            {
                if (_nKolPodr != value)
                {
                    _nKolPodr = value;
                    OnPropertyChanged("nKolPodr");
                }
            }
        }
        private Nullable<int> _nKolPodr;
    
        [DataMember]
        public Nullable<int> nOb
        {
            get
            {
                return _nOb;
            }
            set
            {
                if (_nOb != value)
                {
                    _nOb = value;
                    OnPropertyChanged("nOb");
                }
            }
        }
        private Nullable<int> _nOb;
    
        [DataMember]
        public Nullable<int> nNalAll
        {
            get
            {
                return _nNalAll;
            }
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
    
        [DataMember]
        public Nullable<int> nNalBorba
        {
            get
            {
                return _nNalBorba;
            }
            set
            {
                if (_nNalBorba != value)
                {
                    _nNalBorba = value;
                    OnPropertyChanged("nNalBorba");
                }
            }
        }
        private Nullable<int> _nNalBorba;
    
        [DataMember]
        public Nullable<int> nNalProch
        {
            get
            {
                return _nNalProch;
            }
            set
            {
                if (_nNalProch != value)
                {
                    _nNalProch = value;
                    OnPropertyChanged("nNalProch");
                }
            }
        }
        private Nullable<int> _nNalProch;
    
        [DataMember]
        public Nullable<decimal> nZatr
        {
            get
            {
                return _nZatr;
            }
            set
            {
                if (_nZatr != value)
                {
                    _nZatr = value;
                    OnPropertyChanged("nZatr");
                }
            }
        }
        private Nullable<decimal> _nZatr;
    
        [DataMember]
        public string cPrim
        {
            get
            {
                return _cPrim;
            }
            set
            {
                if (_cPrim != value)
                {
                    _cPrim = value;
                    OnPropertyChanged("cPrim");
                }
            }
        }
        private string _cPrim;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Reference setters compare by identity, not by id, so assigning a different instance with
        /// the same id still runs the fixup. The field is written before FixupALO1 runs, so the
        /// fixup reads the new parent through ALO1 and receives the old one as its argument.
        /// </summary>
        [DataMember]
        public ALO ALO1
        {
            get
            {
                return _aLO1;
            }
            set
            {
                if (!ReferenceEquals(_aLO1, value))
                {
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    FixupALO1(previousValue);
                    // Only PropertyChanged is raised. The entity state is not set to Modified
                    // here; the association change is recorded in FixupALO1 instead.
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }
        private ALO _aLO1;
    
        /// <summary>
        /// Same as ALO1, with FixupPrinad keeping pri_kpri and the parents' avia_13 collections in
        /// step.
        /// </summary>
        [DataMember]
        public Prinad Prinad
        {
            get
            {
                return _prinad;
            }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;
    
        /// <summary>
        /// Same as ALO1, with FixupTer1 keeping ter in step.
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
        /// Same as ALO1, with FixupTip_Podr keeping the integer nTipPodr in step.
        /// </summary>
        [DataMember]
        public Tip_Podr Tip_Podr
        {
            get
            {
                return _tip_Podr;
            }
            set
            {
                if (!ReferenceEquals(_tip_Podr, value))
                {
                    var previousValue = _tip_Podr;
                    _tip_Podr = value;
                    FixupTip_Podr(previousValue);
                    OnNavigationPropertyChanged("Tip_Podr");
                }
            }
        }
        private Tip_Podr _tip_Podr;
    
        /// <summary>
        /// The collection is created on first read, with Fixupavia_13_tech attached. From then on,
        /// every add or remove keeps each child's back reference, the tracker and the
        /// cascade-delete link in step.
        /// </summary>
        [DataMember]
        public TrackableCollection<avia_13_tech> avia_13_tech
        {
            get
            {
                if (_avia_13_tech == null)
                {
                    _avia_13_tech = new TrackableCollection<avia_13_tech>();
                    _avia_13_tech.CollectionChanged += Fixupavia_13_tech;
                }
                return _avia_13_tech;
            }
            set
            {
                // Replacing the collection is refused while tracking is on. Otherwise the fixup
                // handler and each child's HandleCascadeDelete subscription move from the old
                // collection to the new one, so children of a discarded collection no longer
                // follow this object's deletion. Items arriving this way do not get their back
                // reference set, because only CollectionChanged runs the fixup.
                if (!ReferenceEquals(_avia_13_tech, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_13_tech != null)
                    {
                        _avia_13_tech.CollectionChanged -= Fixupavia_13_tech;
                        foreach (var item in _avia_13_tech)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _avia_13_tech = value;
                    if (_avia_13_tech != null)
                    {
                        _avia_13_tech.CollectionChanged += Fixupavia_13_tech;
                        foreach (var item in _avia_13_tech)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("avia_13_tech");
                }
            }
        }
        private TrackableCollection<avia_13_tech> _avia_13_tech;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Moves the entity to Modified unless it is Added or Deleted, so a new entity stays Added
        /// and a deleted one stays Deleted. The state is assigned whether or not
        /// ChangeTrackingEnabled is set. PropertyChanged is then raised for any subscriber.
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
        /// Handlers can attach only through INotifyPropertyChanged. They are stored in the private
        /// delegate that both raise methods invoke.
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
        /// The tracker is created on first access and, as a data member, is serialized with the
        /// entity. During deserialization the setter replaces it, and moves the
        /// HandleObjectStateChanging subscription so only the current tracker's state changes reach
        /// this object. A null assignment leaves no subscription; the next read then creates a
        /// fresh tracker.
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
    
        /// <summary>
        /// A move to Deleted detaches this object from its parents and children. Any other new
        /// state is ignored.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks. The key setters and all
        /// fixups read it so they leave references and collections exactly as the serializer
        /// rebuilds them.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Once the whole graph has been read, tracking is switched on so later edits are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Setting each reference to null runs its fixup, which removes this object from that
        /// parent's avia_13 collection and, under tracking, records the old parent. The key values
        /// are left as they were, because the fixups only copy an id when the new parent is
        /// non-null. The child collection is emptied last.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ALO1 = null;
            Prinad = null;
            Ter1 = null;
            Tip_Podr = null;
            avia_13_tech.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps both sides of the ALO1 association and the alo key in step after the reference
        /// changes, and does nothing while deserializing. The Contains checks stop a removal when
        /// this object is absent and a second add when it is already present.
        /// </summary>
        private void FixupALO1(ALO previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_13.Contains(this))
            {
                previousValue.avia_13.Remove(this);
            }
    
            if (ALO1 != null)
            {
                if (!ALO1.avia_13.Contains(this))
                {
                    ALO1.avia_13.Add(this);
                }
                // Writing alo through its setter does not loop back into this fixup. That setter
                // only drops ALO1 when the ids differ, and here they are made equal.
                if (alo != ALO1.id)
                {
                    alo = ALO1.id;
                }
            }
    
            // With tracking on, a reference set back to the stored original removes the stored
            // entry, so a reverted change leaves nothing recorded. For example, a change from A to
            // B passes A to RecordOriginalValue. If A is what is stored, setting the reference
            // back to A finds it and removes the entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ALO1")
                    && ChangeTracker.OriginalValues["ALO1"] == ALO1)
                {
                    ChangeTracker.OriginalValues.Remove("ALO1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO1", previousValue);
                }
                // A newly attached ALO1 that is not yet tracked has StartTracking called on it, so
                // tracking extends to parents joined to a tracked object.
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupALO1, for Prinad, its avia_13 collection and the pri_kpri key.
        /// </summary>
        private void FixupPrinad(Prinad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_13.Contains(this))
            {
                previousValue.avia_13.Remove(this);
            }
    
            if (Prinad != null)
            {
                if (!Prinad.avia_13.Contains(this))
                {
                    Prinad.avia_13.Add(this);
                }
                if (pri_kpri != Prinad.id)
                {
                    pri_kpri = Prinad.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && ChangeTracker.OriginalValues["Prinad"] == Prinad)
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupALO1, for Ter1, its avia_13 collection and the ter key.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_13.Contains(this))
            {
                previousValue.avia_13.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_13.Contains(this))
                {
                    Ter1.avia_13.Add(this);
                }
                if (ter != Ter1.id)
                {
                    ter = Ter1.id;
                }
            }
    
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
    
        /// <summary>
        /// Same steps as FixupALO1, for Tip_Podr, its avia_13 collection and the integer nTipPodr
        /// key.
        /// </summary>
        private void FixupTip_Podr(Tip_Podr previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_13.Contains(this))
            {
                previousValue.avia_13.Remove(this);
            }
    
            if (Tip_Podr != null)
            {
                if (!Tip_Podr.avia_13.Contains(this))
                {
                    Tip_Podr.avia_13.Add(this);
                }
                if (nTipPodr != Tip_Podr.id)
                {
                    nTipPodr = Tip_Podr.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Tip_Podr")
                    && ChangeTracker.OriginalValues["Tip_Podr"] == Tip_Podr)
                {
                    ChangeTracker.OriginalValues.Remove("Tip_Podr");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Tip_Podr", previousValue);
                }
                if (Tip_Podr != null && !Tip_Podr.ChangeTracker.ChangeTrackingEnabled)
                {
                    Tip_Podr.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs on every CollectionChanged of avia_13_tech. Each added child gets this object as
        /// its parent; if this object is tracked, the child is made tracked and the addition is
        /// recorded. Each removed child is detached and, under tracking, the removal is recorded.
        /// The cascade-delete subscription is added or removed whether or not tracking is on.
        /// </summary>
        private void Fixupavia_13_tech(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_13_tech item in e.NewItems)
                {
                    // Setting the back reference runs the child's Fixupavia_13. That method adds
                    // the child to this collection only if Contains does not already find it, and
                    // copies this id into id_main.
                    item.avia_13 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_13_tech", item);
                    }
                    // Subscribing the child to this tracker lets a move of this object to Deleted
                    // call the child's HandleCascadeDelete.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (avia_13_tech item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here. A child already
                    // moved to another avia_13 keeps its new parent.
                    if (ReferenceEquals(item.avia_13, this))
                    {
                        item.avia_13 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_13_tech", item);
                    }
                    // Once unsubscribed, a removed child is no longer deleted along with this
                    // object.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion
    }
}
