/*
 * Holds one district record as a self-tracking entity that crosses a DataContract serializer
 * boundary and still reports what changed. Scalar setters skip equal values, then mark the entity
 * Modified and raise PropertyChanged. The key setter refuses changes while tracking is on unless
 * the entity is Added. Each navigation collection is created on first read with a fixup handler
 * that keeps the children's RNK back-reference and this entity's tracker records in step, and two
 * of them also wire child cascade-delete handlers onto this entity's tracker. Deserialization
 * suspends fixups and key-based equality, then switches tracking on; moving to Deleted empties the
 * navigation collections.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Data.Objects.DataClasses;
using Torsalin.Common.Attributes;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference = true makes the serializer write shared objects once and keep cycles, which
    /// matters because children hold an RNK back-reference to this object. The KnownType list names
    /// the types the serializer accepts in this graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(RNK))]
    [KnownType(typeof(LeshozPartRNK))]
    [KnownType(typeof(Leshoz))]
    [KnownType(typeof(Okatok))]
    [KnownType(typeof(EmergencyAffect))]
    [KnownType(typeof(EmergencyDistrict))]
    [KnownType(typeof(MeteostationDistrict))]
    public class RNK: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// Unlike the navigation collections below, this one is not created lazily, has no
        /// CollectionChanged handler and is not emptied by ClearNavigationProperties. With only a
        /// private setter it stays null until deserialization or code in this class assigns it.
        /// </summary>
        [DataMember]
        [NotVisibleForAudit(true)]
        public TrackableCollection<Fires> Fires { get; private set; }
        #region Primitive Properties
    
        /// <summary>
        /// Every scalar setter follows one pattern: compare, store, then OnPropertyChanged.
        /// Assigning the current value does nothing, so state is not touched. Example: rn_kod is
        /// "01" on an Unchanged entity; setting "01" changes nothing, while setting "02" stores it
        /// and moves the entity to Modified.
        /// </summary>
        [DataMember]
        public string rn_kod
        {
            get { return _rn_kod; }
            set
            {
                if (_rn_kod != value)
                {
                    _rn_kod = value;
                    OnPropertyChanged("rn_kod");
                }
            }
        }
        private string _rn_kod;
    
        [DataMember]
        public string rn_name
        {
            get { return _rn_name; }
            set
            {
                if (_rn_name != value)
                {
                    _rn_name = value;
                    OnPropertyChanged("rn_name");
                }
            }
        }
        private string _rn_name;
    
        /// <summary>
        /// The nullable != is lifted: null to null is no change, while null to 0 counts as a change
        /// and marks the entity Modified.
        /// </summary>
        [DataMember]
        public Nullable<decimal> act
        {
            get { return _act; }
            set
            {
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
        private Nullable<decimal> _act;
    
        /// <summary>
        /// Whether the district is in use (1), read with act by the Okatok list.
        /// </summary>
        [DataMember]
        public Nullable<decimal> isUsed
        {
            get { return _isUsed; }
            set
            {
                if (_isUsed != value)
                {
                    _isUsed = value;
                    OnPropertyChanged("isUsed");
                }
            }
        }
        private Nullable<decimal> _isUsed;
    
        /// <summary>
        /// DateTime != compares ticks only, so assigning the same instant with a different
        /// DateTimeKind counts as unchanged and the stored Kind stays as it was.
        /// </summary>
        [DataMember]
        public System.DateTime DateModify
        {
            get { return _dateModify; }
            set
            {
                if (_dateModify != value)
                {
                    _dateModify = value;
                    OnPropertyChanged("DateModify");
                }
            }
        }
        private System.DateTime _dateModify;
    
        [DataMember]
        public string TerCode
        {
            get { return _terCode; }
            set
            {
                if (_terCode != value)
                {
                    _terCode = value;
                    OnPropertyChanged("TerCode");
                }
            }
        }
        private string _terCode;
    
        [DataMember]
        public System.Guid RnkId
        {
            get { return _rnkId; }
            set
            {
                if (_rnkId != value)
                {
                    // The key may change only while tracking is off or while the entity is Added.
                    // For a tracked entity in any other state the throw happens before anything is
                    // stored, so no event fires and the state is not touched.
                    if(ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'RnkId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _rnkId = value;
                    OnPropertyChanged("RnkId");
                }
            }
        }
        private System.Guid _rnkId;
    
        [DataMember]
        public string Oktmo
        {
            get { return _oktmo; }
            set
            {
                if (_oktmo != value)
                {
                    _oktmo = value;
                    OnPropertyChanged("Oktmo");
                }
            }
        }
        private string _oktmo;

        /// <summary>
        /// Two RNK instances are equal when their RnkId values match, so a separately deserialized
        /// copy equals the tracked one. A non-RNK argument, null, or any call made while this
        /// instance is still deserializing falls back to object.Equals, which is reference
        /// identity, because RnkId may not be assigned yet at that point.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as RNK;
            if (other == null || IsDeserializing)
                return base.Equals(obj);
    
            return this.RnkId.Equals(other.RnkId);
        }
    
        /// <summary>
        /// The hash follows RnkId even during deserialization; that stays consistent with the
        /// reference-equality fallback because one object has one RnkId. Change RnkId only while
        /// the object is outside hashed collections, or lookups will use the old bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return this.RnkId.GetHashCode();
        }
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The getter creates the collection on first read and hooks FixupLeshozPartRNK, so reading
        /// never returns null and every later add or remove goes through the fixup.
        /// </summary>
        [DataMember]
        public TrackableCollection<LeshozPartRNK> LeshozPartRNK
        {
            get
            {
                if (_leshozPartRNK == null)
                {
                    _leshozPartRNK = new TrackableCollection<LeshozPartRNK>();
                    _leshozPartRNK.CollectionChanged += FixupLeshozPartRNK;
                }
                return _leshozPartRNK;
            }
            set
            {
                // Replacing the collection is allowed only while tracking is off. The old
                // collection loses the fixup handler and its items' cascade-delete handlers come
                // off this tracker; the new one gets both. Items already in the new collection are
                // not passed through the fixup, so their RNK back-reference and the tracker
                // records are left as they are. Assigning null is allowed; the next read creates a
                // new empty collection.
                if (!ReferenceEquals(_leshozPartRNK, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_leshozPartRNK != null)
                    {
                        _leshozPartRNK.CollectionChanged -= FixupLeshozPartRNK;
                        foreach (var item in _leshozPartRNK)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _leshozPartRNK = value;
                    if (_leshozPartRNK != null)
                    {
                        _leshozPartRNK.CollectionChanged += FixupLeshozPartRNK;
                        foreach (var item in _leshozPartRNK)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // Only raises PropertyChanged; swapping a collection does not move the entity
                    // to Modified the way scalar setters do.
                    OnNavigationPropertyChanged("LeshozPartRNK");
                }
            }
        }
        private TrackableCollection<LeshozPartRNK> _leshozPartRNK;
    
        /// <summary>
        /// Same lazy creation and swap rule as LeshozPartRNK, but no HandleCascadeDelete of any
        /// Leshoz item is attached to or detached from this tracker.
        /// </summary>
        [DataMember]
        public TrackableCollection<Leshoz> Leshoz
        {
            get
            {
                if (_leshoz == null)
                {
                    _leshoz = new TrackableCollection<Leshoz>();
                    _leshoz.CollectionChanged += FixupLeshoz;
                }
                return _leshoz;
            }
            set
            {
                if (!ReferenceEquals(_leshoz, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_leshoz != null)
                    {
                        _leshoz.CollectionChanged -= FixupLeshoz;
                    }
                    _leshoz = value;
                    if (_leshoz != null)
                    {
                        _leshoz.CollectionChanged += FixupLeshoz;
                    }
                    OnNavigationPropertyChanged("Leshoz");
                }
            }
        }
        private TrackableCollection<Leshoz> _leshoz;
    
        /// <summary>
        /// Same lazy creation and swap rule as Leshoz, with no cascade-delete wiring.
        /// </summary>
        [DataMember]
        public TrackableCollection<Okatok> Okatok
        {
            get
            {
                if (_okatok == null)
                {
                    _okatok = new TrackableCollection<Okatok>();
                    _okatok.CollectionChanged += FixupOkatok;
                }
                return _okatok;
            }
            set
            {
                if (!ReferenceEquals(_okatok, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_okatok != null)
                    {
                        _okatok.CollectionChanged -= FixupOkatok;
                    }
                    _okatok = value;
                    if (_okatok != null)
                    {
                        _okatok.CollectionChanged += FixupOkatok;
                    }
                    OnNavigationPropertyChanged("Okatok");
                }
            }
        }
        private TrackableCollection<Okatok> _okatok;
    
        /// <summary>
        /// Same lazy creation and swap rule as Leshoz, with no cascade-delete wiring.
        /// </summary>
        [DataMember]
        public TrackableCollection<EmergencyAffect> EmergencyAffect
        {
            get
            {
                if (_emergencyAffect == null)
                {
                    _emergencyAffect = new TrackableCollection<EmergencyAffect>();
                    _emergencyAffect.CollectionChanged += FixupEmergencyAffect;
                }
                return _emergencyAffect;
            }
            set
            {
                if (!ReferenceEquals(_emergencyAffect, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_emergencyAffect != null)
                    {
                        _emergencyAffect.CollectionChanged -= FixupEmergencyAffect;
                    }
                    _emergencyAffect = value;
                    if (_emergencyAffect != null)
                    {
                        _emergencyAffect.CollectionChanged += FixupEmergencyAffect;
                    }
                    OnNavigationPropertyChanged("EmergencyAffect");
                }
            }
        }
        private TrackableCollection<EmergencyAffect> _emergencyAffect;
    
        /// <summary>
        /// Like LeshozPartRNK, swapping this collection also moves each item's HandleCascadeDelete
        /// between the old and new contents on this entity's tracker.
        /// </summary>
        [DataMember]
        public TrackableCollection<EmergencyDistrict> EmergencyDistrict
        {
            get
            {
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
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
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
    
        /// <summary>
        /// Same lazy creation and swap rule as Leshoz, with no cascade-delete wiring.
        /// </summary>
        [DataMember]
        public TrackableCollection<MeteostationDistrict> MeteostationDistrict
        {
            get
            {
                if (_meteostationDistrict == null)
                {
                    _meteostationDistrict = new TrackableCollection<MeteostationDistrict>();
                    _meteostationDistrict.CollectionChanged += FixupMeteostationDistrict;
                }
                return _meteostationDistrict;
            }
            set
            {
                if (!ReferenceEquals(_meteostationDistrict, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_meteostationDistrict != null)
                    {
                        _meteostationDistrict.CollectionChanged -= FixupMeteostationDistrict;
                    }
                    _meteostationDistrict = value;
                    if (_meteostationDistrict != null)
                    {
                        _meteostationDistrict.CollectionChanged += FixupMeteostationDistrict;
                    }
                    OnNavigationPropertyChanged("MeteostationDistrict");
                }
            }
        }
        private TrackableCollection<MeteostationDistrict> _meteostationDistrict;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are kept because replacing them with Modified would lose the pending
        /// insert or delete. Any other state, Unchanged included, becomes Modified. This method
        /// does not look at ChangeTrackingEnabled, so the state is assigned either way.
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
        /// Explicit implementation: subscribers must go through an INotifyPropertyChanged
        /// reference. Handlers land in the private delegate that both On...Changed methods invoke.
        /// That field has no DataMember, so subscriptions are not serialized.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Serialized with the entity, so its state and recorded collection changes travel with the
        /// object. The getter creates a tracker on first read, so it is never null when read. The
        /// setter moves the HandleObjectStateChanging subscription from the old tracker to the new
        /// one; assigning null detaches it and the next read creates a fresh tracker.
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
        /// When this entity is about to become Deleted, its navigation collections are emptied
        /// through Clear, so any removals they report reach the matching Fixup handlers. Other
        /// transitions are ignored.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Not a DataMember, so it is not serialized; it is true only between the two serialization
        /// callbacks below.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Runs before any member is assigned, so while members are being set the Fixup handlers
        /// return at once and Equals uses reference identity while RnkId may still be unset.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// After all members are in place the flag drops and tracking is switched on. From then on,
        /// until tracking is turned off again, key changes throw unless the entity is Added, and
        /// navigation collections can only be edited, not replaced.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Reading each property creates any missing collection first, so no Clear call hits null.
        /// Fires is not included and keeps its contents. Subclasses may override to clear more.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            LeshozPartRNK.Clear();
            Leshoz.Clear();
            Okatok.Clear();
            EmergencyAffect.Clear();
            EmergencyDistrict.Clear();
            MeteostationDistrict.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps the child's back-reference, this entity's tracker and the cascade-delete wiring in
        /// step with LeshozPartRNK. Move only reorders, so it changes no relationship and is
        /// ignored. During deserialization it is skipped, so items the serializer inserts are
        /// neither re-parented nor recorded.
        /// </summary>
        private void FixupLeshozPartRNK(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            // For a Replace both branches run, the new items before the old ones.
            if (e.NewItems != null)
            {
                foreach (LeshozPartRNK item in e.NewItems)
                {
                    // Points the child at this RNK whatever it referenced before, so an item added
                    // here from another RNK now names this one.
                    item.RNK = this;
                    // With tracking on, an untracked child is started first so its own later
                    // changes are captured, then the addition is logged under the property name.
                    // With tracking off nothing is logged and the child is left untracked.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("LeshozPartRNK", item);
                    }
                    // Subscribed whether or not tracking is on, so this child's
                    // HandleCascadeDelete is called on every ObjectStateChanging raised by this
                    // tracker. Adding the same item twice subscribes it twice.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (LeshozPartRNK item in e.OldItems)
                {
                    // Clears the back-reference only if the child still points here, so a child
                    // already reassigned to another RNK keeps its new parent.
                    if (ReferenceEquals(item.RNK, this))
                    {
                        item.RNK = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("LeshozPartRNK", item);
                    }
                    // Removes one subscription per removal; for an item that was never subscribed
                    // this does nothing.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupLeshozPartRNK minus the cascade-delete subscription. The tracker
        /// records are filed under the literal "Leshoz", which is not checked against the property
        /// name.
        /// </summary>
        private void FixupLeshoz(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Leshoz item in e.NewItems)
                {
                    item.RNK = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Leshoz", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Leshoz item in e.OldItems)
                {
                    // Only a child that still points here is detached, for the same reason as in
                    // FixupLeshozPartRNK.
                    if (ReferenceEquals(item.RNK, this))
                    {
                        item.RNK = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Leshoz", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same shape as FixupLeshoz for the Okatok collection; additions and removals are recorded
        /// under the literal "Okatok".
        /// </summary>
        private void FixupOkatok(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Okatok item in e.NewItems)
                {
                    // Points the child at this RNK whatever it referenced before.
                    item.RNK = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Okatok", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Okatok item in e.OldItems)
                {
                    if (ReferenceEquals(item.RNK, this))
                    {
                        item.RNK = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Okatok", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same shape as FixupLeshoz for EmergencyAffect: back-reference, optional tracking and
        /// records, no cascade-delete wiring.
        /// </summary>
        private void FixupEmergencyAffect(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (EmergencyAffect item in e.NewItems)
                {
                    item.RNK = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EmergencyAffect", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (EmergencyAffect item in e.OldItems)
                {
                    // Only a child that still points here is detached, so a child already moved to
                    // another RNK keeps its new parent.
                    if (ReferenceEquals(item.RNK, this))
                    {
                        item.RNK = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmergencyAffect", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same shape as FixupLeshozPartRNK: besides the back-reference and tracker records, each
        /// added child's HandleCascadeDelete is attached to this entity's tracker and each removed
        /// child's is detached.
        /// </summary>
        private void FixupEmergencyDistrict(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (EmergencyDistrict item in e.NewItems)
                {
                    item.RNK = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EmergencyDistrict", item);
                    }
                    // Attached whether or not tracking is on; adding the same item twice attaches
                    // it twice.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (EmergencyDistrict item in e.OldItems)
                {
                    if (ReferenceEquals(item.RNK, this))
                    {
                        item.RNK = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmergencyDistrict", item);
                    }
                    // Detaches one subscription for this child; for a child that was never
                    // attached this does nothing.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same shape as FixupLeshoz for MeteostationDistrict, recorded under the literal
        /// "MeteostationDistrict", with no cascade-delete wiring.
        /// </summary>
        private void FixupMeteostationDistrict(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (MeteostationDistrict item in e.NewItems)
                {
                    item.RNK = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MeteostationDistrict", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (MeteostationDistrict item in e.OldItems)
                {
                    // Only a child that still points here is detached, so a child already moved to
                    // another RNK keeps its new parent.
                    if (ReferenceEquals(item.RNK, this))
                    {
                        item.RNK = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MeteostationDistrict", item);
                    }
                }
            }
        }

        #endregion
    }
}
