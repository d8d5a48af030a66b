/*
 * Defines a serializable entity that keeps its own change state and keeps both ends of its
 * associations in step. Scalar setters call OnPropertyChanged, which moves the ObjectChangeTracker
 * state to Modified unless the object is Added or Deleted. The two foreign-key setters also record
 * the old key and drop a loaded related object whose key no longer matches. Reference setters
 * store the new object and then call a Fixup method, which moves this entity between the related
 * objects' EmergencySituations collections, copies keys across and records original values; the
 * collection properties run similar fixups from their CollectionChanged events. While
 * IsDeserializing is true, between the OnDeserializing and OnDeserialized callbacks, every fixup
 * returns at once, and tracking is switched on once reading ends.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference keeps object identity in the serialized graph, so the two-way links between this
    /// entity, its Ter and its child collections are written as references rather than endless
    /// nesting; the KnownType attributes register the related entity types with the data contract
    /// serializer.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(EmergencyLesnichestva))]
    [KnownType(typeof(EmergencySituationType))]
    [KnownType(typeof(EmergencyDistrict))]
    public class EmergencySituations : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Key changes are allowed only while tracking is off or the object is still
                    // Added; for example, setting id from "1" to "2" on a tracked Unchanged entity
                    // throws, while the same change on an Added entity goes through and the entity
                    // stays Added.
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
        public string id_ter
        {
            get { return _id_ter; }
            set
            {
                if (_id_ter != value)
                {
                    // The old key is handed to the tracker before the field changes, so the value
                    // recorded is the one the entity held before this assignment.
                    ChangeTracker.RecordOriginalValue("id_ter", _id_ter);
                    // Outside deserialization, a loaded Ter whose id differs from the new key is
                    // dropped. With Ter.id "A" and a new id_ter "B", Ter becomes null, and
                    // FixupTer then removes this entity from the old Ter's EmergencySituations.
                    // During deserialization the step is skipped, so the order in which Ter and
                    // id_ter are read cannot make one undo the other.
                    if (!IsDeserializing)
                    {
                        if (Ter != null && Ter.id != value)
                        {
                            Ter = null;
                        }
                    }
                    _id_ter = value;
                    OnPropertyChanged("id_ter");
                }
            }
        }
        private string _id_ter;
    
        [DataMember]
        public System.DateTime dDate
        {
            get { return _dDate; }
            set
            {
                // Every scalar setter compares first, so assigning an equal value neither raises
                // PropertyChanged nor marks the entity Modified.
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        private System.DateTime _dDate;
    
        [DataMember]
        public Nullable<int> nDistrictCHS
        {
            get { return _nDistrictCHS; }
            set
            {
                // The lifted != treats null and a value as different and two nulls as equal, so
                // going from null to 0 counts as a change, while assigning null over null does
                // not.
                if (_nDistrictCHS != value)
                {
                    _nDistrictCHS = value;
                    OnPropertyChanged("nDistrictCHS");
                }
            }
        }
        private Nullable<int> _nDistrictCHS;
    
        [DataMember]
        public Nullable<int> nDistrictZapret
        {
            get { return _nDistrictZapret; }
            set
            {
                if (_nDistrictZapret != value)
                {
                    _nDistrictZapret = value;
                    OnPropertyChanged("nDistrictZapret");
                }
            }
        }
        private Nullable<int> _nDistrictZapret;
    
        [DataMember]
        public Nullable<int> nDead
        {
            get { return _nDead; }
            set
            {
                if (_nDead != value)
                {
                    _nDead = value;
                    OnPropertyChanged("nDead");
                }
            }
        }
        private Nullable<int> _nDead;
    
        [DataMember]
        public Nullable<int> nInjured
        {
            get { return _nInjured; }
            set
            {
                if (_nInjured != value)
                {
                    _nInjured = value;
                    OnPropertyChanged("nInjured");
                }
            }
        }
        private Nullable<int> _nInjured;
    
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
        public string cEdit
        {
            get { return _cEdit; }
            set
            {
                if (_cEdit != value)
                {
                    _cEdit = value;
                    OnPropertyChanged("cEdit");
                }
            }
        }
        private string _cEdit;
    
        [DataMember]
        public Nullable<bool> lAct
        {
            get { return _lAct; }
            set
            {
                if (_lAct != value)
                {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }
        private Nullable<bool> _lAct;
    
        [DataMember]
        public string cLogin
        {
            get { return _cLogin; }
            set
            {
                if (_cLogin != value)
                {
                    _cLogin = value;
                    OnPropertyChanged("cLogin");
                }
            }
        }
        private string _cLogin;
    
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
    
        [DataMember]
        public string EmergencySituationTypeId
        {
            get { return _emergencySituationTypeId; }
            set
            {
                if (_emergencySituationTypeId != value)
                {
                    // Same pattern as id_ter: the old key is recorded first, and outside
                    // deserialization a loaded EmergencySituationType with a different key is
                    // dropped, which lets its fixup detach this entity from that type's
                    // EmergencySituations.
                    ChangeTracker.RecordOriginalValue("EmergencySituationTypeId", _emergencySituationTypeId);
                    if (!IsDeserializing)
                    {
                        if (EmergencySituationType != null && EmergencySituationType.EmergencySituationTypeId != value)
                        {
                            EmergencySituationType = null;
                        }
                    }
                    _emergencySituationTypeId = value;
                    OnPropertyChanged("EmergencySituationTypeId");
                }
            }
        }
        private string _emergencySituationTypeId;
    
        [DataMember]
        public Nullable<System.DateTime> DateBegin
        {
            get { return _dateBegin; }
            set
            {
                if (_dateBegin != value)
                {
                    _dateBegin = value;
                    OnPropertyChanged("DateBegin");
                }
            }
        }
        private Nullable<System.DateTime> _dateBegin;
    
        [DataMember]
        public string ActBegin
        {
            get { return _actBegin; }
            set
            {
                if (_actBegin != value)
                {
                    _actBegin = value;
                    OnPropertyChanged("ActBegin");
                }
            }
        }
        private string _actBegin;
    
        [DataMember]
        public string ActEnd
        {
            get { return _actEnd; }
            set
            {
                if (_actEnd != value)
                {
                    _actEnd = value;
                    OnPropertyChanged("ActEnd");
                }
            }
        }
        private string _actEnd;
    
        [DataMember]
        public Nullable<int> Crush
        {
            get { return _crush; }
            set
            {
                if (_crush != value)
                {
                    _crush = value;
                    OnPropertyChanged("Crush");
                }
            }
        }
        private Nullable<int> _crush;
    
        [DataMember]
        public bool IsAllTerritory
        {
            get { return _isAllTerritory; }
            set
            {
                if (_isAllTerritory != value)
                {
                    _isAllTerritory = value;
                    OnPropertyChanged("IsAllTerritory");
                }
            }
        }
        private bool _isAllTerritory;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                // Because _ter is assigned before FixupTer runs, a nested assignment of the same
                // Ter made while the other end is being updated stops at this ReferenceEquals
                // check instead of looping.
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    // Unlike OnPropertyChanged, this call only notifies listeners and leaves the
                    // tracker state alone; the association change is kept instead through the
                    // original values that FixupTer records.
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;
    
        [DataMember]
        public TrackableCollection<EmergencyDistrict> EmergencyDistrict
        {
            get
            {
                // The collection is created on first read and hooked to FixupEmergencyDistrict at
                // once, so every item added from then on gets its back-reference and tracking set
                // up.
                if (_emergencyDistrict == null)
                {
                    _emergencyDistrict = new TrackableCollection<EmergencyDistrict>();
                    _emergencyDistrict.CollectionChanged += FixupEmergencyDistrict;
                }
                return _emergencyDistrict;
            }
            set
            {
                if (!ReferenceEquals(_emergencyDistrict, value))
                {
                    // Replacing the whole collection is refused while tracking is on, because a
                    // swap records no additions or removals in the tracker.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    // Handlers move with the collection. The old instance and each of its items
                    // are unhooked from this entity's events, and the new instance and each of its
                    // items are hooked, so no item keeps reacting to this entity's state after it
                    // leaves.
                    if (_emergencyDistrict != null)
                    {
                        _emergencyDistrict.CollectionChanged -= FixupEmergencyDistrict;
                        foreach (var item in _emergencyDistrict)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _emergencyDistrict = value;
                    if (_emergencyDistrict != null)
                    {
                        _emergencyDistrict.CollectionChanged += FixupEmergencyDistrict;
                        foreach (var item in _emergencyDistrict)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("EmergencyDistrict");
                }
            }
        }
        private TrackableCollection<EmergencyDistrict> _emergencyDistrict;
    
        [DataMember]
        public TrackableCollection<EmergencyLesnichestva> EmergencyLesnichestva
        {
            get
            {
                if (_emergencyLesnichestva == null)
                {
                    _emergencyLesnichestva = new TrackableCollection<EmergencyLesnichestva>();
                    _emergencyLesnichestva.CollectionChanged += FixupEmergencyLesnichestva;
                }
                return _emergencyLesnichestva;
            }
            set
            {
                if (!ReferenceEquals(_emergencyLesnichestva, value))
                {
                    // Same rules as the EmergencyDistrict setter: the swap is refused while
                    // tracking is on, and the handlers move from the old collection and its items
                    // to the new ones.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    if (_emergencyLesnichestva != null)
                    {
                        _emergencyLesnichestva.CollectionChanged -= FixupEmergencyLesnichestva;
                        foreach (var item in _emergencyLesnichestva)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _emergencyLesnichestva = value;
                    if (_emergencyLesnichestva != null)
                    {
                        _emergencyLesnichestva.CollectionChanged += FixupEmergencyLesnichestva;
                        foreach (var item in _emergencyLesnichestva)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("EmergencyLesnichestva");
                }
            }
        }
        private TrackableCollection<EmergencyLesnichestva> _emergencyLesnichestva;
    
        [DataMember]
        public EmergencySituationType EmergencySituationType
        {
            get { return _emergencySituationType; }
            set
            {
                if (!ReferenceEquals(_emergencySituationType, value))
                {
                    var previousValue = _emergencySituationType;
                    _emergencySituationType = value;
                    FixupEmergencySituationType(previousValue);
                    OnNavigationPropertyChanged("EmergencySituationType");
                }
            }
        }
        private EmergencySituationType _emergencySituationType;

        #endregion
 
        #region ChangeTracking
   
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged or Modified entities become Modified. An Added entity stays Added and a
            // Deleted one stays Deleted, so editing a new or removed entity does not change what
            // the tracker will report for it.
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
        /// The event is implemented explicitly, so subscribers reach it only through the
        /// INotifyPropertyChanged interface; both notification methods raise the private backing
        /// event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily and subscribed to at once, so the delete handling
                // in HandleObjectStateChanging is wired whether the tracker comes from here or
                // from the setter.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Swapping trackers moves the subscription, so an old tracker no longer triggers
                // ClearNavigationProperties. Assigning null leaves no tracker, and the next read
                // of the getter creates a fresh one.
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
            // Only a move to Deleted detaches the entity; this handler ignores every other
            // transition.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True only between the two serialization callbacks below; the four fixups and the id_ter
        /// and EmergencySituationTypeId setters check it to skip their work on the other ends of
        /// the associations.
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
            // The flag is cleared before tracking is switched on, so a deserialized entity is
            // tracked straight away and later assignments run the full fixup.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Ter and EmergencySituationType are nulled through their setters, so their fixups
            // remove this entity from those objects' EmergencySituations; the two child
            // collections are emptied in place.
            Ter = null;
            EmergencyDistrict.Clear();
            EmergencyLesnichestva.Clear();
            EmergencySituationType = null;
        }

        #endregion

        #region Association Fixup
    
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Contains is checked before Remove and Add, so an entry that was already removed or
            // added on the other end is left alone.
            if (previousValue != null && previousValue.EmergencySituations.Contains(this))
            {
                previousValue.EmergencySituations.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.EmergencySituations.Contains(this))
                {
                    Ter.EmergencySituations.Add(this);
                }
                // The key follows the object: once Ter is set to an object with id "A", id_ter
                // becomes "A" and the id_ter setter runs again; there Ter.id already matches, so
                // Ter is kept.
                if (id_ter != Ter.id)
                {
                    id_ter = Ter.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original for "Ter" is the object now assigned, the change has been
                // undone and the entry is removed; otherwise previousValue goes to
                // RecordOriginalValue. For example, with original Ter X, setting Y records X; if
                // the entry holds X, setting X again removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ChangeTracker.OriginalValues["Ter"] == Ter)
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A newly attached Ter that is not yet tracked is switched to tracking, so both
                // ends of the association are tracked together.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupTer for the type reference, with one difference: when the reference becomes
        /// null and skipKeys is false, EmergencySituationTypeId is also set to null.
        /// </summary>
        private void FixupEmergencySituationType(EmergencySituationType previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.EmergencySituations.Contains(this))
            {
                previousValue.EmergencySituations.Remove(this);
            }
    
            if (EmergencySituationType != null)
            {
                if (!EmergencySituationType.EmergencySituations.Contains(this))
                {
                    EmergencySituationType.EmergencySituations.Add(this);
                }
                if (EmergencySituationTypeId != EmergencySituationType.EmergencySituationTypeId)
                {
                    EmergencySituationTypeId = EmergencySituationType.EmergencySituationTypeId;
                }
            }
            else if (!skipKeys)
            {
                EmergencySituationTypeId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("EmergencySituationType")
                    && ChangeTracker.OriginalValues["EmergencySituationType"] == EmergencySituationType)
                {
                    ChangeTracker.OriginalValues.Remove("EmergencySituationType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("EmergencySituationType", previousValue);
                }
                if (EmergencySituationType != null && !EmergencySituationType.ChangeTracker.ChangeTrackingEnabled)
                {
                    EmergencySituationType.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs on each change to the EmergencyDistrict collection. New and old items are handled
        /// in the same call, new items first, so an event that carries both lists is processed as
        /// additions and removals.
        /// </summary>
        private void FixupEmergencyDistrict(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (EmergencyDistrict item in e.NewItems)
                {
                    // Each added item gets this entity as its EmergencySituations back-reference.
                    // When this entity is tracked, the item is switched to tracking too, and the
                    // addition is recorded under the property name.
                    item.EmergencySituations = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EmergencyDistrict", item);
                    }
                    // The cascade subscription is made whether or not tracking is on, so an item
                    // attached before tracking starts still receives this entity's later state
                    // changes.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (EmergencyDistrict item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item that
                    // has already moved to another parent keeps its new one.
                    if (ReferenceEquals(item.EmergencySituations, this))
                    {
                        item.EmergencySituations = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmergencyDistrict", item);
                    }
                    // Removal always unhooks the item from this entity's state changes, matching
                    // the subscription made on every addition.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupEmergencyDistrict for the EmergencyLesnichestva collection, with
        /// additions and removals recorded under this property's own name.
        /// </summary>
        private void FixupEmergencyLesnichestva(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (EmergencyLesnichestva item in e.NewItems)
                {
                    item.EmergencySituations = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EmergencyLesnichestva", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (EmergencyLesnichestva item in e.OldItems)
                {
                    // As above, an item's back-reference is cleared only while it still points at
                    // this entity.
                    if (ReferenceEquals(item.EmergencySituations, this))
                    {
                        item.EmergencySituations = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmergencyLesnichestva", item);
                    }
                    // The item is unhooked whether or not tracking is on, so no removed item keeps
                    // reacting to this entity's state changes.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion

    }
}
