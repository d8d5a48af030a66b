/*
 * Nalet is a change-tracked, data-contract-serializable entity. Each scalar setter ignores
 * assignments of an equal value; otherwise it stores the value and calls OnPropertyChanged, which
 * marks the tracker Modified and raises PropertyChanged. The two key properties Id_VS and AloId
 * are kept consistent with their reference navigations VS and ALO through FixupVS and FixupALO.
 * Each collection navigation reports its changes to a Fixup handler, which sets the child's
 * back-reference, starts tracking the child and records the addition or removal. The
 * IsDeserializing flag suppresses all of this fixup while the serializer fills the object, and
 * tracking is switched on once deserialization ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Data.Objects;
using System.Linq;
using System.Runtime.Serialization;
using Torsalin.Common.Attributes;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// The KnownType list lets the data-contract serializer resolve every related type reachable
    /// from this graph. IsReference=true makes shared instances, such as a child whose Nalet points
    /// back here, serialize once by reference, so the cycles are kept instead of being expanded.
    /// </summary>
    [KnownType(typeof(Nalet))]
    [KnownType(typeof(NaletGruppa))]
    [KnownType(typeof(NaletLich))]
    [KnownType(typeof(NaletOsmotr))]
    [KnownType(typeof(NaletWork))]
    [KnownType(typeof(VS))]
    [KnownType(typeof(FlightLog))]
    [KnownType(typeof(ALO))]
    [DataContract(IsReference=true)]
    public class Nalet: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// This is the key used by Equals and GetHashCode. A tracked entity may change it only
        /// while in the Added state; for example, a tracked Unchanged entity with id "A" throws
        /// when set to "B". Assigning the current value is a no-op even when tracked.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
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
        /// Like the other plain scalars, a different value goes through OnPropertyChanged, so an
        /// Unchanged entity becomes Modified; assigning the same value raises nothing.
        /// </summary>
        [DataMember]
        public string cZayavka
        {
            get { return _cZayavka; }
            set
            {
                if (_cZayavka != value)
                {
                    _cZayavka = value;
                    OnPropertyChanged("cZayavka");
                }
            }
        }
        private string _cZayavka;
    
        [DataMember]
        public Nullable<System.DateTime> dZayavka
        {
            get { return _dZayavka; }
            set
            {
                // Nullable inequality treats null and null as equal, and null and any date as
                // different, so clearing an already-empty date does nothing.
                if (_dZayavka != value)
                {
                    _dZayavka = value;
                    OnPropertyChanged("dZayavka");
                }
            }
        }
        private Nullable<System.DateTime> _dZayavka;
    
        [DataMember]
        public Nullable<System.DateTime> dPolet
        {
            get { return _dPolet; }
            set
            {
                if (_dPolet != value)
                {
                    _dPolet = value;
                    OnPropertyChanged("dPolet");
                }
            }
        }
        private Nullable<System.DateTime> _dPolet;
    
        /// <summary>
        /// This is the foreign key behind the VS navigation. It is read by FixupVS and written by
        /// it whenever a non-null VS is attached.
        /// </summary>
        [DataMember]
        public string Id_VS
        {
            get { return _id_VS; }
            set
            {
                if (_id_VS != value)
                {
                    // The old key is handed to the tracker before it is overwritten, so the prior
                    // value is available to whoever persists the change.
                    ChangeTracker.RecordOriginalValue("Id_VS", _id_VS);
                    // While deserializing, the key and the navigation arrive as stored and are not
                    // cross-checked against each other.
                    if (!IsDeserializing)
                    {
                        // A loaded VS whose id differs from the new key would contradict it, so it
                        // is dropped. VS = null runs FixupVS, which removes this entity from that
                        // VS.Nalet and, because VS is now null, leaves Id_VS alone; the assignment
                        // below then stores the new key.
                        if (VS != null && VS.id != value)
                        {
                            VS = null;
                        }
                    }
                    _id_VS = value;
                    OnPropertyChanged("Id_VS");
                }
            }
        }
        private string _id_VS;
    
        [DataMember]
        public Nullable<System.DateTime> dEdit
        {
            get { return _dEdit; }
            set
            {
                if (_dEdit != value)
                {
                    _dEdit = value;
                    OnPropertyChanged("dEdit");
                }
            }
        }
        private Nullable<System.DateTime> _dEdit;
    
        [DataMember]
        public Nullable<System.DateTime> DateEnd
        {
            get { return _dateEnd; }
            set
            {
                if (_dateEnd != value)
                {
                    _dateEnd = value;
                    OnPropertyChanged("DateEnd");
                }
            }
        }
        private Nullable<System.DateTime> _dateEnd;
    
        /// <summary>
        /// This is the foreign key behind ALO, kept in step by FixupALO.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> AloId
        {
            get { return _aloId; }
            set
            {
                if (_aloId != value)
                {
                    ChangeTracker.RecordOriginalValue("AloId", _aloId);
                    if (!IsDeserializing)
                    {
                        // Dropping a mismatched ALO runs FixupALO, which sets AloId to null
                        // through this same setter before the outer call stores value. For
                        // example, an AloId of G1 set to G2 while ALO is loaded goes G1, then
                        // null, then G2, so the final value is the one assigned and
                        // PropertyChanged("AloId") fires twice.
                        if (ALO != null && ALO.AloId != value)
                        {
                            ALO = null;
                        }
                    }
                    _aloId = value;
                    OnPropertyChanged("AloId");
                }
            }
        }
        private Nullable<System.Guid> _aloId;

        #endregion

        #region Custom Equality

        /// <summary>
        /// Two Nalet instances are equal when both have a non-null id and the ids match. Reference
        /// equality is used when the other object is not a Nalet, during deserialization, or when
        /// this id is null. A null other.id against a non-null id gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Nalet;
            if (other == null || IsDeserializing)
                return base.Equals(obj);

            // Collection Contains and Remove, as used in FixupVS, go through this override, so
            // another instance with the same id counts as the same entity.
            if (id == null)
                return base.Equals(obj);

            return id.Equals(other.id);
        }

        /// <summary>
        /// The hash follows the id, so an entity must not have its id changed while it sits in a
        /// hash-based set or dictionary. A null id falls back to the reference hash to match the
        /// reference-equality branch in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (id == null)
                return base.GetHashCode();

            return id.GetHashCode();
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// This collection is the child side of the NaletGruppa relation. Its membership changes
        /// are routed through FixupNaletGruppa, and each member's HandleCascadeDelete listens to
        /// this entity's state changes.
        /// </summary>
        [DataMember]
        public TrackableCollection<NaletGruppa> NaletGruppa
        {
            // The first read creates an empty collection and hooks the fixup handler, so the
            // getter never returns null.
            get
            {
                if (_naletGruppa == null)
                {
                    _naletGruppa = new TrackableCollection<NaletGruppa>();
                    _naletGruppa.CollectionChanged += FixupNaletGruppa;
                }
                return _naletGruppa;
            }
            // Replacing the whole collection is allowed only while tracking is off, for example
            // during deserialization. It moves the CollectionChanged and cascade-delete
            // subscriptions from the old set to the new one. Items already in the new collection
            // raise no CollectionChanged, so their back-reference is not set here.
            set
            {
                if (!ReferenceEquals(_naletGruppa, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_naletGruppa != null)
                    {
                        _naletGruppa.CollectionChanged -= FixupNaletGruppa;
                        foreach (var item in _naletGruppa)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _naletGruppa = value;
                    if (_naletGruppa != null)
                    {
                        _naletGruppa.CollectionChanged += FixupNaletGruppa;
                        foreach (var item in _naletGruppa)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("NaletGruppa");
                }
            }
        }
        private TrackableCollection<NaletGruppa> _naletGruppa;
    
        /// <summary>
        /// This uses the same lazy-create, fixup and cascade-delete pattern as NaletGruppa, routed
        /// through FixupNaletLich.
        /// </summary>
        [DataMember]
        public TrackableCollection<NaletLich> NaletLich
        {
            get
            {
                if (_naletLich == null)
                {
                    _naletLich = new TrackableCollection<NaletLich>();
                    _naletLich.CollectionChanged += FixupNaletLich;
                }
                return _naletLich;
            }
            set
            {
                if (!ReferenceEquals(_naletLich, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_naletLich != null)
                    {
                        _naletLich.CollectionChanged -= FixupNaletLich;
                        foreach (var item in _naletLich)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _naletLich = value;
                    if (_naletLich != null)
                    {
                        _naletLich.CollectionChanged += FixupNaletLich;
                        foreach (var item in _naletLich)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("NaletLich");
                }
            }
        }
        private TrackableCollection<NaletLich> _naletLich;
    
        /// <summary>
        /// This uses the same pattern as NaletGruppa, routed through FixupNaletOsmotr.
        /// </summary>
        [DataMember]
        public TrackableCollection<NaletOsmotr> NaletOsmotr
        {
            get
            {
                if (_naletOsmotr == null)
                {
                    _naletOsmotr = new TrackableCollection<NaletOsmotr>();
                    _naletOsmotr.CollectionChanged += FixupNaletOsmotr;
                }
                return _naletOsmotr;
            }
            set
            {
                if (!ReferenceEquals(_naletOsmotr, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_naletOsmotr != null)
                    {
                        _naletOsmotr.CollectionChanged -= FixupNaletOsmotr;
                        foreach (var item in _naletOsmotr)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _naletOsmotr = value;
                    if (_naletOsmotr != null)
                    {
                        _naletOsmotr.CollectionChanged += FixupNaletOsmotr;
                        foreach (var item in _naletOsmotr)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("NaletOsmotr");
                }
            }
        }
        private TrackableCollection<NaletOsmotr> _naletOsmotr;
    
        /// <summary>
        /// This uses the same pattern as NaletGruppa, routed through FixupNaletWork.
        /// </summary>
        [DataMember]
        public TrackableCollection<NaletWork> NaletWork
        {
            get
            {
                if (_naletWork == null)
                {
                    _naletWork = new TrackableCollection<NaletWork>();
                    _naletWork.CollectionChanged += FixupNaletWork;
                }
                return _naletWork;
            }
            set
            {
                if (!ReferenceEquals(_naletWork, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_naletWork != null)
                    {
                        _naletWork.CollectionChanged -= FixupNaletWork;
                        foreach (var item in _naletWork)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _naletWork = value;
                    if (_naletWork != null)
                    {
                        _naletWork.CollectionChanged += FixupNaletWork;
                        foreach (var item in _naletWork)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("NaletWork");
                }
            }
        }
        private TrackableCollection<NaletWork> _naletWork;
    
        /// <summary>
        /// Assigning a different instance calls FixupVS with the old value. That moves this entity
        /// between the two VS.Nalet collections, copies the new VS.id into Id_VS and records the
        /// previous reference.
        /// </summary>
        [DataMember]
        public VS VS
        {
            get { return _vS; }
            set
            {
                if (!ReferenceEquals(_vS, value))
                {
                    var previousValue = _vS;
                    _vS = value;
                    FixupVS(previousValue);
                    OnNavigationPropertyChanged("VS");
                }
            }
        }
        private VS _vS;
    
        /// <summary>
        /// Unlike the other collections, FlightLog items are not subscribed to cascade deletion, in
        /// either this setter or FixupFlightLog. They only get their back-reference and the
        /// tracker's addition or removal record.
        /// </summary>
        [DataMember]
        public TrackableCollection<FlightLog> FlightLog
        {
            get
            {
                if (_flightLog == null)
                {
                    _flightLog = new TrackableCollection<FlightLog>();
                    _flightLog.CollectionChanged += FixupFlightLog;
                }
                return _flightLog;
            }
            set
            {
                if (!ReferenceEquals(_flightLog, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_flightLog != null)
                    {
                        _flightLog.CollectionChanged -= FixupFlightLog;
                    }
                    _flightLog = value;
                    if (_flightLog != null)
                    {
                        _flightLog.CollectionChanged += FixupFlightLog;
                    }
                    OnNavigationPropertyChanged("FlightLog");
                }
            }
        }
        private TrackableCollection<FlightLog> _flightLog;
    
        /// <summary>
        /// Assigning a different instance calls FixupALO, which syncs AloId. Unlike VS, no
        /// collection on the ALO side is updated.
        /// </summary>
        [DataMember]
        public ALO ALO
        {
            get { return _aLO; }
            set
            {
                if (!ReferenceEquals(_aLO, value))
                {
                    var previousValue = _aLO;
                    _aLO = value;
                    FixupALO(previousValue);
                    OnNavigationPropertyChanged("ALO");
                }
            }
        }
        private ALO _aLO;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// An Unchanged or Modified entity becomes Modified, while Added and Deleted are kept so
        /// that an insert or delete is not downgraded. This method assigns the state without
        /// checking ChangeTrackingEnabled itself.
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
        /// A navigation change only raises the event and leaves the state alone; the fixup methods
        /// record it in OriginalValues instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// The public event's add and remove forward here, and both On methods invoke this backing
        /// field.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// The tracker is created on first access and subscribed to HandleObjectStateChanging.
        /// Because it is a DataMember, a deserialized tracker is assigned through the setter and
        /// gets the same subscription. After it is set to null, the next read builds a fresh one.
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
        /// When this entity is about to become Deleted, its navigations are cleared so that related
        /// objects no longer point to it.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// This is true only between the serializer's OnDeserializing and OnDeserialized callbacks.
        /// While it is set, every Fixup method returns at once, the key setters skip their
        /// navigation checks and Equals falls back to reference equality.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking is turned on once the graph is complete, so a received entity is tracked from
        /// here on, and from then the collection setters throw.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// VS = null runs FixupVS, which only writes Id_VS when VS is non-null, so Id_VS keeps its
        /// value. ALO = null runs FixupALO, which sets AloId to null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            NaletGruppa.Clear();
            NaletLich.Clear();
            NaletOsmotr.Clear();
            NaletWork.Clear();
            VS = null;
            FlightLog.Clear();
            ALO = null;
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// FixupVS keeps both sides of the VS relation and the Id_VS key consistent after the VS
        /// reference changes.
        /// </summary>
        private void FixupVS(VS previousValue)
        {
            // During deserialization both sides are restored as stored, so no fixup is done.
            if (IsDeserializing)
            {
                return;
            }
    
            // The old parent's collection is searched with the id-based Equals above.
            if (previousValue != null && previousValue.Nalet.Contains(this))
            {
                previousValue.Nalet.Remove(this);
            }
    
            // The new parent gains this entity if absent. The key is then copied, and because
            // VS.id now equals the value, the Id_VS setter does not null VS again.
            if (VS != null)
            {
                if (!VS.Nalet.Contains(this))
                {
                    VS.Nalet.Add(this);
                }
                if (Id_VS != VS.id)
                {
                    Id_VS = VS.id;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Switching back to the recorded original removes the entry, which undoes the
                // change. For example, A to B records A; B back to A finds A stored and removes
                // it.
                if (ChangeTracker.OriginalValues.ContainsKey("VS")
                    && (ChangeTracker.OriginalValues["VS"] == VS))
                {
                    ChangeTracker.OriginalValues.Remove("VS");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("VS", previousValue);
                }
                // A newly attached VS is brought under tracking so its own changes are recorded
                // too.
                if (VS != null && !VS.ChangeTracker.ChangeTrackingEnabled)
                {
                    VS.StartTracking();
                }
            }
        }

        /// <summary>
        /// FixupALO syncs AloId with the ALO reference. When skipKeys is true, a null ALO leaves
        /// AloId as it was instead of clearing it.
        /// </summary>
        private void FixupALO(ALO previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (ALO != null)
            {
                if (AloId != ALO.AloId)
                {
                    AloId = ALO.AloId;
                }
            }
            else if (!skipKeys)
            {
                AloId = null;
            }
            // This is the same original-value bookkeeping as in FixupVS, keyed by "ALO".
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ALO")
                    && (ChangeTracker.OriginalValues["ALO"] == ALO))
                {
                    ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
                if (ALO != null && !ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Move actions are ignored because they only reorder items. A Replace supplies both
        /// NewItems and OldItems, so both loops run.
        /// </summary>
        private void FixupNaletGruppa(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action ==  NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (NaletGruppa item in e.NewItems)
                {
                    // Each added child is pointed back at this entity, tracked if this entity is
                    // tracked, and subscribed to its cascade deletion.
                    item.Nalet = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("NaletGruppa", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (NaletGruppa oldItem in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, since the child
                    // may already have been given another parent.
                    if (ReferenceEquals(oldItem.Nalet, this))
                    {
                        oldItem.Nalet = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("NaletGruppa", oldItem);
                    }
                    ChangeTracker.ObjectStateChanging -= oldItem.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// This mirrors FixupNaletGruppa for NaletLich items.
        /// </summary>
        private void FixupNaletLich(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action ==  NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (NaletLich item in e.NewItems)
                {
                    item.Nalet = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("NaletLich", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (NaletLich oldItem in e.OldItems)
                {
                    if (ReferenceEquals(oldItem.Nalet, this))
                    {
                        oldItem.Nalet = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("NaletLich", oldItem);
                    }
                    ChangeTracker.ObjectStateChanging -= oldItem.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// This mirrors FixupNaletGruppa for NaletOsmotr items.
        /// </summary>
        private void FixupNaletOsmotr(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action ==  NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (NaletOsmotr item in e.NewItems)
                {
                    item.Nalet = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("NaletOsmotr", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (NaletOsmotr oldItem in e.OldItems)
                {
                    if (ReferenceEquals(oldItem.Nalet, this))
                    {
                        oldItem.Nalet = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("NaletOsmotr", oldItem);
                    }
                    ChangeTracker.ObjectStateChanging -= oldItem.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// This mirrors FixupNaletGruppa for NaletWork items.
        /// </summary>
        private void FixupNaletWork(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action ==  NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (NaletWork item in e.NewItems)
                {
                    item.Nalet = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("NaletWork", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (NaletWork oldItem in e.OldItems)
                {
                    if (ReferenceEquals(oldItem.Nalet, this))
                    {
                        oldItem.Nalet = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("NaletWork", oldItem);
                    }
                    ChangeTracker.ObjectStateChanging -= oldItem.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// This follows the same steps as FixupNaletGruppa but adds and removes no cascade-delete
        /// handlers.
        /// </summary>
        private void FixupFlightLog(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action ==  NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (FlightLog item in e.NewItems)
                {
                    item.Nalet = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FlightLog", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (FlightLog oldItem in e.OldItems)
                {
                    if (ReferenceEquals(oldItem.Nalet, this))
                    {
                        oldItem.Nalet = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FlightLog", oldItem);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// The setter is private and the property is a DataMember, so outside this class its value
        /// comes in through data-contract deserialization.
        /// </summary>
        [DataMember]
        [NotVisibleForAudit(true)]
        public string alo_bzo
        {
            get;
            private set;
        }

        [NotVisibleForAudit(true)]
        public string DisplayName
        {
            // This is not a DataMember, so it is not serialized. With VS.DisplayName "X" and
            // dPolet null, it yields "X, ". With VS null, it starts with ", ", and the date is
            // formatted with the current culture.
            get { return string.Format("{0}, {1}", VS != null ? VS.DisplayName : "", dPolet); }
        }
    }
}
