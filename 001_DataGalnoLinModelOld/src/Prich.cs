/*
 * Defines Prich, a data-contract entity that holds scalar values and five collections of child
 * records, and that tracks its own edits through an ObjectChangeTracker while raising
 * property-change notifications. Scalar setters mark the object Modified and notify listeners.
 * Each child collection is created on first read and wired to a fixup handler, which points an
 * added child's Prich back at this object and, when tracking is on, records the addition or
 * removal in the tracker. Fixup is suppressed while the object is being deserialized, and tracking
 * is switched on once deserialization finishes. When the tracker moves to the Deleted state, all
 * five collections are cleared.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true makes the serializer keep object identity, so a child that points back at
    /// this Prich is written once as a reference rather than looping. The KnownType list names the
    /// child types that may appear in the collections, so the serializer can read them.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(avia_22_KrupFire))]
    [KnownType(typeof(Fires))]
    [KnownType(typeof(Fires_temp))]
    [KnownType(typeof(avia_22_KrupFire_temp))]
    [KnownType(typeof(Avia_23))]
    public class Prich: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember()]
        public decimal cod
        {
            get
            {
                return _cod;
            }
            set
            {
                // Each scalar setter compares before assigning, so writing the value it already
                // holds neither raises PropertyChanged nor moves the tracker to Modified. Strings
                // compare by value, so assigning an equal but distinct string is also a no-op.
                if (_cod != value)
                {
                    _cod = value;
                    OnPropertyChanged("cod");
                }
            }
        }
        private decimal _cod;
    
        [DataMember()]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("name");
                }
            }
        }
        private string _name;
    
        [DataMember()]
        public string sokr
        {
            get
            {
                return _sokr;
            }
            set
            {
                if (_sokr != value)
                {
                    _sokr = value;
                    OnPropertyChanged("sokr");
                }
            }
        }
        private string _sokr;
    
        /// <summary>
        /// Because the field is nullable, going from null to false counts as a change and marks the
        /// object Modified, even though both read as "not true".
        /// </summary>
        [DataMember()]
        public Nullable<bool> act
        {
            get
            {
                return _act;
            }
            set
            {
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
        private Nullable<bool> _act;
    
        [DataMember()]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                // The equality check comes first, so assigning the current id never throws, even
                // on a tracked object.
                if (_id != value)
                {
                    // id is treated as part of the key, so it may only change while tracking is
                    // off or the object is still Added. For example, a tracked object in the
                    // Unchanged state throws here, while the same assignment succeeds before
                    // StartTracking or right after the object is created as Added.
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
        public Nullable<decimal> year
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
                    OnPropertyChanged("year");
                }
            }
        }
        private Nullable<decimal> _year;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Each navigation collection is lazily created on first read, so the getter never returns
        /// null and callers can add to it directly.
        /// </summary>
        [DataMember()]
        public TrackableCollection<avia_22_KrupFire> avia_22_KrupFire
        {
            get
            {
                if (_avia_22_KrupFire == null)
                {
                    _avia_22_KrupFire = new TrackableCollection<avia_22_KrupFire>();
                    // Subscribing at creation time means every later Add or Remove on this
                    // collection goes through the fixup handler that keeps the child's Prich link
                    // in step.
                    _avia_22_KrupFire.CollectionChanged += Fixupavia_22_KrupFire;
                }
                return _avia_22_KrupFire;
            }
            set
            {
                // Assigning the same collection instance again does nothing. A different instance,
                // including null, swaps the collection.
                if (!ReferenceEquals(_avia_22_KrupFire, value))
                {
                    // Replacing a whole collection is refused while tracking is on, because the
                    // tracker records only per-item additions and removals, and a swapped
                    // collection would bypass them.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The old collection is unsubscribed before the field is replaced, so later
                    // edits to it no longer run fixup against this object.
                    if (_avia_22_KrupFire != null)
                    {
                        _avia_22_KrupFire.CollectionChanged -= Fixupavia_22_KrupFire;
                    }
                    _avia_22_KrupFire = value;
                    if (_avia_22_KrupFire != null)
                    {
                        _avia_22_KrupFire.CollectionChanged += Fixupavia_22_KrupFire;
                    }
                    // Navigation changes notify listeners but do not mark the object Modified.
                    // Their effect is instead captured item by item in the fixup handlers.
                    OnNavigationPropertyChanged("avia_22_KrupFire");
                }
            }
        }
        private TrackableCollection<avia_22_KrupFire> _avia_22_KrupFire;
    
        [DataMember()]
        public TrackableCollection<avia_22_KrupFire_temp> avia_22_KrupFire_temp
        {
            get
            {
                if (_avia_22_KrupFire_temp == null)
                {
                    _avia_22_KrupFire_temp = new TrackableCollection<avia_22_KrupFire_temp>();
                    _avia_22_KrupFire_temp.CollectionChanged += Fixupavia_22_KrupFire_temp;
                }
                return _avia_22_KrupFire_temp;
            }
            set
            {
                if (!ReferenceEquals(_avia_22_KrupFire_temp, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_22_KrupFire_temp != null)
                    {
                        _avia_22_KrupFire_temp.CollectionChanged -= Fixupavia_22_KrupFire_temp;
                    }
                    _avia_22_KrupFire_temp = value;
                    if (_avia_22_KrupFire_temp != null)
                    {
                        _avia_22_KrupFire_temp.CollectionChanged += Fixupavia_22_KrupFire_temp;
                    }
                    OnNavigationPropertyChanged("avia_22_KrupFire_temp");
                }
            }
        }
        private TrackableCollection<avia_22_KrupFire_temp> _avia_22_KrupFire_temp;
    
        [DataMember()]
        public TrackableCollection<Avia_23> Avia_23
        {
            get
            {
                if (_avia_23 == null)
                {
                    _avia_23 = new TrackableCollection<Avia_23>();
                    _avia_23.CollectionChanged += FixupAvia_23;
                }
                return _avia_23;
            }
            set
            {
                if (!ReferenceEquals(_avia_23, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged -= FixupAvia_23;
                    }
                    _avia_23 = value;
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged += FixupAvia_23;
                    }
                    OnNavigationPropertyChanged("Avia_23");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_23;
    
        [DataMember()]
        public TrackableCollection<Fires> Fires
        {
            get
            {
                if (_fires == null)
                {
                    _fires = new TrackableCollection<Fires>();
                    _fires.CollectionChanged += FixupFires;
                }
                return _fires;
            }
            set
            {
                if (!ReferenceEquals(_fires, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_fires != null)
                    {
                        _fires.CollectionChanged -= FixupFires;
                    }
                    _fires = value;
                    if (_fires != null)
                    {
                        _fires.CollectionChanged += FixupFires;
                    }
                    OnNavigationPropertyChanged("Fires");
                }
            }
        }
        private TrackableCollection<Fires> _fires;
    
        [DataMember()]
        public TrackableCollection<Fires_temp> Fires_temp
        {
            get
            {
                if (_fires_temp == null)
                {
                    _fires_temp = new TrackableCollection<Fires_temp>();
                    _fires_temp.CollectionChanged += FixupFires_temp;
                }
                return _fires_temp;
            }
            set
            {
                if (!ReferenceEquals(_fires_temp, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_fires_temp != null)
                    {
                        _fires_temp.CollectionChanged -= FixupFires_temp;
                    }
                    _fires_temp = value;
                    if (_fires_temp != null)
                    {
                        _fires_temp.CollectionChanged += FixupFires_temp;
                    }
                    OnNavigationPropertyChanged("Fires_temp");
                }
            }
        }
        private TrackableCollection<Fires_temp> _fires_temp;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// The state moves to Modified only from states other than Added and Deleted. An Unchanged
        /// object becomes Modified, while an Added object stays Added, so it is still inserted
        /// rather than updated, and a Deleted one stays Deleted. Notification is raised in every
        /// case.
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
        /// Raises PropertyChanged without touching the tracker state, unlike OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly, so subscribers reach it only through an
        /// INotifyPropertyChanged reference, and both setters raise it through the private backing
        /// event.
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
    
        /// <summary>
        /// The tracker is a data member, so its state travels with the object. Reading it lazily
        /// creates one and hooks the deletion handler, so the getter never returns null.
        /// </summary>
        [DataMember()]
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
                // When a tracker is replaced, the handler moves from the old one to the new one,
                // so only the current tracker's state changes can clear this object's collections.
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
        /// Moving into Deleted empties every child collection through ClearNavigationProperties.
        /// Other transitions are ignored.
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
        /// True only between the OnDeserializing and OnDeserialized callbacks. The fixup handlers
        /// read it to skip their work while collections are filled from the stream.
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
            // The flag is cleared before tracking is enabled, so every collection edit made after
            // deserialization goes through fixup and is recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each collection is read through its property, which may create an empty collection
        /// first. Each Clear then goes through that collection's CollectionChanged subscription.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.avia_22_KrupFire.Clear();
            this.avia_22_KrupFire_temp.Clear();
            this.Avia_23.Clear();
            this.Fires.Clear();
            this.Fires_temp.Clear();
        }
    
        /// <summary>
        /// Keeps a child's Prich link in step with membership in avia_22_KrupFire and records the
        /// change in this object's tracker. The same steps are repeated below for the other four
        /// collections, each with its own property name.
        /// </summary>
        private void Fixupavia_22_KrupFire(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While deserializing, the links come from the serialized graph itself, so nothing is
            // reassigned or recorded.
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_22_KrupFire item in e.NewItems)
                {
                    // Each added child has its Prich set to this object, so the reference on both
                    // sides agrees even when the caller only added to the collection.
                    item.Prich = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A child added to a tracked parent starts tracking too, so its own later
                        // edits are recorded.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The property name passed here must match the collection's name, because
                        // the tracker records additions per collection property.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (avia_22_KrupFire item in e.OldItems)
                {
                    // The link is cleared only if it still points at this object. A child already
                    // moved to another Prich by a prior assignment keeps its new owner.
                    if (ReferenceEquals(item.Prich, this))
                    {
                        item.Prich = null;
                    }
                    // Removals are recorded only while tracking is on. Before that, removing a
                    // child just unlinks it.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same fixup as for avia_22_KrupFire, applied to avia_22_KrupFire_temp and recorded under
        /// that property name.
        /// </summary>
        private void Fixupavia_22_KrupFire_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_22_KrupFire_temp item in e.NewItems)
                {
                    item.Prich = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_KrupFire_temp", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (avia_22_KrupFire_temp item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prich, this))
                    {
                        item.Prich = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire_temp", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same fixup as for avia_22_KrupFire, applied to Avia_23 and recorded under the name
        /// "Avia_23".
        /// </summary>
        private void FixupAvia_23(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Prich = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_23", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prich, this))
                    {
                        item.Prich = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same fixup as for avia_22_KrupFire, applied to Fires and recorded under the name
        /// "Fires".
        /// </summary>
        private void FixupFires(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Fires item in e.NewItems)
                {
                    item.Prich = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Fires", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Fires item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prich, this))
                    {
                        item.Prich = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same fixup as for avia_22_KrupFire, applied to Fires_temp and recorded under the name
        /// "Fires_temp".
        /// </summary>
        private void FixupFires_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Fires_temp item in e.NewItems)
                {
                    item.Prich = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Fires_temp", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Fires_temp item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prich, this))
                    {
                        item.Prich = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires_temp", item);
                    }
                }
            }
        }

        #endregion

    }
}
