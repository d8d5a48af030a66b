/*
 * Models an availability-resources record for change tracking and DataContract serialization. It
 * holds a Guid key, a date, a link to a Ter kept both as TerId and as a reference, and three child
 * collections of aircraft, people and technic availability. Primitive setters raise change
 * notifications and move the object to Modified. The Fixup methods keep keys, references and the
 * children's back-references in step, and report each link change to the ObjectChangeTracker.
 * Deleting the object through its tracker clears its links and, through handlers each child
 * subscribes, cascades the delete to the children. While deserializing, all reconciliation is
 * paused, and tracking is switched on once the object is complete.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true keeps object identity in the serialized graph, so the cycle between this
    /// object and its children, which point back through their AvailabilityResources property, is
    /// written once instead of recursing. The KnownType list names the types reachable from its
    /// members.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(AvailabilityResources))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(AvailabilityAircraft))]
    [KnownType(typeof(AvailabilityPeople))]
    [KnownType(typeof(AvailabilityTechnic))]
    public class AvailabilityResources: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public System.Guid AvailabilityResourcesId
        {
            get
            { return _availabilityResourcesId; }
            set
            {
                // Assigning the value already held is a no-op, so it neither throws nor raises
                // PropertyChanged.
                if (_availabilityResourcesId != value)
                {
                    // The key may change freely while tracking is off or the object is still
                    // Added; a tracked object in any other state, for example Modified, throws
                    // here instead of taking a new identity.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'AvailabilityResourcesId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _availabilityResourcesId = value;
                    OnPropertyChanged("AvailabilityResourcesId");
                }
            }
        }
        private System.Guid _availabilityResourcesId;
    
        [DataMember]
        public System.Guid TerId
        {
            get
            { return _terId; }
            set
            {
                if (_terId != value)
                {
                    // The old foreign key is handed to the tracker before it is overwritten.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    // Outside deserialization, a Ter reference whose TerId differs from the new
                    // value is dropped, so reference and key cannot disagree. Setting Ter to null
                    // runs FixupTer, which leaves TerId alone when Ter is null, so this does not
                    // loop back here.
                    if (!IsDeserializing)
                    {
                        if (Ter != null && Ter.TerId != value)
                        {
                            Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private System.Guid _terId;
    
        [DataMember]
        public System.DateTime Date
        {
            get
            { return _date; }
            set
            {
                // Date records no original value; its change reaches the tracker only through
                // OnPropertyChanged.
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged("Date");
                }
            }
        }
        private System.DateTime _date;
    
        public override bool Equals(object obj)
        {
            var other = obj as AvailabilityResources;
            // Null, objects of another type and any comparison made during deserialization fall
            // back to object.Equals, that is, reference identity.
            if (other == null || IsDeserializing)
                return base.Equals(obj);

            // Instances are compared by AvailabilityResourcesId, so two distinct objects holding
            // the same key are equal.
            if (!(this.AvailabilityResourcesId.Equals(null)))
                return this.AvailabilityResourcesId.Equals(other.AvailabilityResourcesId);
            else
                return this.AvailabilityResourcesId.Equals(null);
        }
    
        public override int GetHashCode()
        {
            // The hash comes from AvailabilityResourcesId, matching Equals, so objects equal by
            // key share a hash.
            if (!(this.AvailabilityResourcesId.Equals(null)))
                return this.AvailabilityResourcesId.GetHashCode();
            else
                return this.AvailabilityResourcesId.GetHashCode();
        }

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public Ter Ter
        {
            get
            { return _ter; }
            set
            {
                // Compared by reference rather than Equals, so swapping in a different instance
                // with the same key still runs the fixup.
                if (!ReferenceEquals(_ter, value))
                {
    
                    // The field is assigned before FixupTer runs, and the old value is passed in
                    // so the fixup can record it as the original.
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;
    
        [DataMember]
        public TrackableCollection<AvailabilityAircraft> AvailabilityAircraft
        {
            get
            {
                // Created on first read and wired to FixupAvailabilityAircraft, so adding or
                // removing through this collection updates each child's back-reference and the
                // tracker.
                if (_availabilityAircraft == null)
                {
                    _availabilityAircraft = new TrackableCollection<AvailabilityAircraft>();
                    _availabilityAircraft.CollectionChanged += FixupAvailabilityAircraft;
                }
                return _availabilityAircraft;
            }
            set
            {
                if (!ReferenceEquals(_availabilityAircraft, value))
                {
                    // Replacing the whole collection is only allowed while tracking is off.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The fixup handler and each item's cascade-delete subscription move from the
                    // old collection to the new one. After the swap, deleting this object cascades
                    // only to items of the assigned collection.
                    if (_availabilityAircraft != null)
                    {
                        _availabilityAircraft.CollectionChanged -= FixupAvailabilityAircraft;
                        foreach (var item in _availabilityAircraft)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _availabilityAircraft = value;
                    if (_availabilityAircraft != null)
                    {
                        _availabilityAircraft.CollectionChanged += FixupAvailabilityAircraft;
                        foreach (var item in _availabilityAircraft)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("AvailabilityAircraft");
                }
            }
        }
        private TrackableCollection<AvailabilityAircraft> _availabilityAircraft;
    
        [DataMember]
        public TrackableCollection<AvailabilityPeople> AvailabilityPeople
        {
            get
            {
                // Same lazy creation and wiring as AvailabilityAircraft, with
                // FixupAvailabilityPeople as the handler.
                if (_availabilityPeople == null)
                {
                    _availabilityPeople = new TrackableCollection<AvailabilityPeople>();
                    _availabilityPeople.CollectionChanged += FixupAvailabilityPeople;
                }
                return _availabilityPeople;
            }
            set
            {
                if (!ReferenceEquals(_availabilityPeople, value))
                {
                    // Same rule and handler swap as the AvailabilityAircraft setter.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_availabilityPeople != null)
                    {
                        _availabilityPeople.CollectionChanged -= FixupAvailabilityPeople;
                        foreach (var item in _availabilityPeople)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _availabilityPeople = value;
                    if (_availabilityPeople != null)
                    {
                        _availabilityPeople.CollectionChanged += FixupAvailabilityPeople;
                        foreach (var item in _availabilityPeople)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("AvailabilityPeople");
                }
            }
        }
        private TrackableCollection<AvailabilityPeople> _availabilityPeople;
    
        [DataMember]
        public TrackableCollection<AvailabilityTechnic> AvailabilityTechnic
        {
            get
            {
                // Same lazy creation and wiring as AvailabilityAircraft, with
                // FixupAvailabilityTechnic as the handler.
                if (_availabilityTechnic == null)
                {
                    _availabilityTechnic = new TrackableCollection<AvailabilityTechnic>();
                    _availabilityTechnic.CollectionChanged += FixupAvailabilityTechnic;
                }
                return _availabilityTechnic;
            }
            set
            {
                if (!ReferenceEquals(_availabilityTechnic, value))
                {
                    // Same rule and handler swap as the AvailabilityAircraft setter.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_availabilityTechnic != null)
                    {
                        _availabilityTechnic.CollectionChanged -= FixupAvailabilityTechnic;
                        foreach (var item in _availabilityTechnic)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _availabilityTechnic = value;
                    if (_availabilityTechnic != null)
                    {
                        _availabilityTechnic.CollectionChanged += FixupAvailabilityTechnic;
                        foreach (var item in _availabilityTechnic)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("AvailabilityTechnic");
                }
            }
        }
        private TrackableCollection<AvailabilityTechnic> _availabilityTechnic;

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // An Added object stays Added and a Deleted one stays Deleted. Any other state, for
            // example Unchanged, becomes Modified on a primitive property change.
            if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Navigation changes only notify listeners and leave the state alone; the fixup methods
        /// report them to the tracker as original values or as collection additions and removals.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The backing event is private and exposed only through the explicit interface
        /// implementation, so listeners subscribe through an INotifyPropertyChanged reference.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // A tracker is created on first access and this object subscribes to its state
                // changes, so an object built in code gets one without setup.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Assigning a tracker, as the serializer does for this DataMember, moves the
                // HandleObjectStateChanging subscription from the old tracker to the new one.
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
        /// Handles the internal object tracking state change event to clear navigation properties when the object is deleted.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a transition to Deleted clears links; other state changes pass through.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Deserialization Methods
    
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. While set, setters and
        /// fixups keep restored values as they arrive instead of reconciling keys and references.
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
            // Tracking is enabled once all members are restored, so a received object records
            // later edits without an explicit start.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        #endregion
        #region Private Methods
    
        /// <summary>
        /// Clears the navigation properties when the object is marked as deleted.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // With tracking on, setting Ter to null runs FixupTer, which records the previous Ter
            // but keeps TerId. Clearing each collection goes through the CollectionChanged handler
            // the getter attached.
            Ter = null;
            AvailabilityAircraft.Clear();
            AvailabilityPeople.Clear();
            AvailabilityTechnic.Clear();
        }

        #endregion
        #region Association Fixup
    
        private void FixupTer(Ter previousValue)
        {
            // During deserialization the serializer restores Ter and TerId itself, so nothing is
            // derived or recorded.
            if (IsDeserializing)
            {
                return;
            }
    
            // A non-null Ter dictates TerId; on null the key keeps its last value. For example,
            // assigning a Ter whose TerId is G sets TerId to G, and the TerId setter then finds
            // Ter.TerId equal to G and keeps the reference.
            if (Ter != null)
            {
                TerId = Ter.TerId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original equals the new Ter, the change has been undone and the
                // entry is dropped; otherwise the previous Ter is recorded. For example, changing
                // A to B records A, and changing back to A removes that record.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ChangeTracker.OriginalValues["Ter"] == Ter)
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A newly linked Ter that is not yet tracked starts tracking, so its own edits are
                // recorded too.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }
    
        private void FixupAvailabilityAircraft(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Move only reorders items without changing membership, so there is nothing to fix up.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                // Each added child gets this object as its parent. If this object is tracked, the
                // child starts tracking and is recorded as an addition. Its cascade-delete handler
                // is attached even when tracking is off.
                foreach (AvailabilityAircraft item in e.NewItems)
                {
                    item.AvailabilityResources = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("AvailabilityAircraft", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (AvailabilityAircraft item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. A child moved by
                    // assigning it a new parent is removed from this collection but keeps the new
                    // parent.
                    if (ReferenceEquals(item.AvailabilityResources, this))
                    {
                        item.AvailabilityResources = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("AvailabilityAircraft", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        private void FixupAvailabilityPeople(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same steps as FixupAvailabilityAircraft, applied to AvailabilityPeople items.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (AvailabilityPeople item in e.NewItems)
                {
                    item.AvailabilityResources = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("AvailabilityPeople", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (AvailabilityPeople item in e.OldItems)
                {
                    if (ReferenceEquals(item.AvailabilityResources, this))
                    {
                        item.AvailabilityResources = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("AvailabilityPeople", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        private void FixupAvailabilityTechnic(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same steps as FixupAvailabilityAircraft, applied to AvailabilityTechnic items.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (AvailabilityTechnic item in e.NewItems)
                {
                    // Trace for r.AvailabilityTechnic.Add(t): this sets t.AvailabilityResources to
                    // r. The fixup on t finds t already in the collection, skips the add and
                    // copies r's key into t.AvailabilityResourcesId.
                    item.AvailabilityResources = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("AvailabilityTechnic", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (AvailabilityTechnic item in e.OldItems)
                {
                    // Trace for t.AvailabilityResources = r2 while t is in r: t's fixup removes t
                    // from r, and this handler sees t already pointing at r2, so it leaves that
                    // link alone.
                    if (ReferenceEquals(item.AvailabilityResources, this))
                    {
                        item.AvailabilityResources = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("AvailabilityTechnic", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion
    }
}
