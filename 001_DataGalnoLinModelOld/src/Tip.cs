/*
 * Holds one record with a decimal cod, names, an active flag, a string key id and a year, plus
 * eight collections of Avia_23 rows. Each collection is paired with its own back-reference on
 * Avia_23 (Tip through Tip7). Every setter raises PropertyChanged only on a real change, and
 * scalar changes also move the shared ChangeTracker to Modified unless the object is Added or
 * Deleted. Each collection is created on first read and wired to a fixup handler that keeps its
 * paired back-reference in step and records adds and removals while tracking is on.
 * Deserialization callbacks mute these handlers while the graph loads and switch tracking on
 * afterwards, and a move to Deleted empties all eight collections.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Specialized;
    using System.ComponentModel;
    
    [DataContract(IsReference=true)]
    [KnownType(typeof(Avia_23))]
    public partial class Tip : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Changes are compared by decimal value, so assigning 1.00m over 1.0m counts as equal: no
        /// event is raised and the state is left alone.
        /// </summary>
        [DataMember]
        public decimal cod
        {
            get { return _cod; }
            set
            {
                if (_cod != value)
                {
                    _cod = value;
                    OnPropertyChanged("cod");
                }
            }
        }
        private decimal _cod;
    
        /// <summary>
        /// String inequality compares contents, so assigning equal text held in a different
        /// instance does nothing, while going from null to an empty string counts as a change and
        /// marks the object Modified.
        /// </summary>
        [DataMember]
        public string name
        {
            get { return _name; }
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
    
        /// <summary>
        /// Same change rule as name. A change here or in sokr17 marks the whole object Modified,
        /// not the single field.
        /// </summary>
        [DataMember]
        public string sokr
        {
            get { return _sokr; }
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
    
        [DataMember]
        public string sokr17
        {
            get { return _sokr17; }
            set
            {
                if (_sokr17 != value)
                {
                    _sokr17 = value;
                    OnPropertyChanged("sokr17");
                }
            }
        }
        private string _sokr17;
    
        /// <summary>
        /// Nullable comparison treats null and false as different values, so moving from null to
        /// false raises a change and marks the object Modified.
        /// </summary>
        [DataMember]
        public Nullable<bool> act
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
        private Nullable<bool> _act;
    
        /// <summary>
        /// Part of the object's key. Once tracking is on, it may change only while the state is
        /// Added.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Example: an object tracked in the Unchanged state throws here when id goes
                    // from one value to another. An object in the Added state, or one whose
                    // tracking is still off, accepts the change. Re-assigning the same value never
                    // reaches this check, because the outer comparison fails first.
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
        /// Nullable decimal comparison: null versus 0 counts as a change, while 2.0m versus 2m does
        /// not.
        /// </summary>
        [DataMember]
        public Nullable<decimal> year
        {
            get { return _year; }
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
        /// Paired with the Tip back-reference on each Avia_23. The getter never returns null,
        /// because the first read creates an empty collection and subscribes FixupAvia_23 to it.
        /// </summary>
        [DataMember]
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
                // Assigning the same instance does nothing. A different instance is accepted only
                // while tracking is off.
                if (!ReferenceEquals(_avia_23, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The handler is detached from the old collection so that later edits to it no
                    // longer touch this object's rows or tracker.
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged -= FixupAvia_23;
                    }
                    // Items already inside the assigned collection are not passed through
                    // FixupAvia_23, since only CollectionChanged events raised after the
                    // subscription below reach it.
                    _avia_23 = value;
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged += FixupAvia_23;
                    }
                    // Goes through OnNavigationPropertyChanged, so a collection swap notifies
                    // listeners without marking the object Modified.
                    OnNavigationPropertyChanged("Avia_23");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_23;
    
        /// <summary>
        /// Same lazy-create and swap rules as Avia_23, paired with Avia_23.Tip1 through
        /// FixupAvia_231.
        /// </summary>
        [DataMember]
        public TrackableCollection<Avia_23> Avia_231
        {
            get
            {
                if (_avia_231 == null)
                {
                    _avia_231 = new TrackableCollection<Avia_23>();
                    _avia_231.CollectionChanged += FixupAvia_231;
                }
                return _avia_231;
            }
            set
            {
                if (!ReferenceEquals(_avia_231, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_avia_231 != null)
                    {
                        _avia_231.CollectionChanged -= FixupAvia_231;
                    }
                    _avia_231 = value;
                    if (_avia_231 != null)
                    {
                        _avia_231.CollectionChanged += FixupAvia_231;
                    }
                    OnNavigationPropertyChanged("Avia_231");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_231;
    
        /// <summary>
        /// Same lazy-create and swap rules as Avia_23, paired with Avia_23.Tip2 through
        /// FixupAvia_232.
        /// </summary>
        [DataMember]
        public TrackableCollection<Avia_23> Avia_232
        {
            get
            {
                if (_avia_232 == null)
                {
                    _avia_232 = new TrackableCollection<Avia_23>();
                    _avia_232.CollectionChanged += FixupAvia_232;
                }
                return _avia_232;
            }
            set
            {
                if (!ReferenceEquals(_avia_232, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_avia_232 != null)
                    {
                        _avia_232.CollectionChanged -= FixupAvia_232;
                    }
                    _avia_232 = value;
                    if (_avia_232 != null)
                    {
                        _avia_232.CollectionChanged += FixupAvia_232;
                    }
                    OnNavigationPropertyChanged("Avia_232");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_232;
    
        /// <summary>
        /// Same lazy-create and swap rules as Avia_23, paired with Avia_23.Tip3 through
        /// FixupAvia_233.
        /// </summary>
        [DataMember]
        public TrackableCollection<Avia_23> Avia_233
        {
            get
            {
                if (_avia_233 == null)
                {
                    _avia_233 = new TrackableCollection<Avia_23>();
                    _avia_233.CollectionChanged += FixupAvia_233;
                }
                return _avia_233;
            }
            set
            {
                if (!ReferenceEquals(_avia_233, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_avia_233 != null)
                    {
                        _avia_233.CollectionChanged -= FixupAvia_233;
                    }
                    _avia_233 = value;
                    if (_avia_233 != null)
                    {
                        _avia_233.CollectionChanged += FixupAvia_233;
                    }
                    OnNavigationPropertyChanged("Avia_233");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_233;
    
        /// <summary>
        /// Same lazy-create and swap rules as Avia_23, paired with Avia_23.Tip4 through
        /// FixupAvia_234.
        /// </summary>
        [DataMember]
        public TrackableCollection<Avia_23> Avia_234
        {
            get
            {
                if (_avia_234 == null)
                {
                    _avia_234 = new TrackableCollection<Avia_23>();
                    _avia_234.CollectionChanged += FixupAvia_234;
                }
                return _avia_234;
            }
            set
            {
                if (!ReferenceEquals(_avia_234, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_avia_234 != null)
                    {
                        _avia_234.CollectionChanged -= FixupAvia_234;
                    }
                    _avia_234 = value;
                    if (_avia_234 != null)
                    {
                        _avia_234.CollectionChanged += FixupAvia_234;
                    }
                    OnNavigationPropertyChanged("Avia_234");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_234;
    
        /// <summary>
        /// Same lazy-create and swap rules as Avia_23, paired with Avia_23.Tip5 through
        /// FixupAvia_235.
        /// </summary>
        [DataMember]
        public TrackableCollection<Avia_23> Avia_235
        {
            get
            {
                if (_avia_235 == null)
                {
                    _avia_235 = new TrackableCollection<Avia_23>();
                    _avia_235.CollectionChanged += FixupAvia_235;
                }
                return _avia_235;
            }
            set
            {
                if (!ReferenceEquals(_avia_235, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_avia_235 != null)
                    {
                        _avia_235.CollectionChanged -= FixupAvia_235;
                    }
                    _avia_235 = value;
                    if (_avia_235 != null)
                    {
                        _avia_235.CollectionChanged += FixupAvia_235;
                    }
                    OnNavigationPropertyChanged("Avia_235");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_235;
    
        /// <summary>
        /// Same lazy-create and swap rules as Avia_23, paired with Avia_23.Tip6 through
        /// FixupAvia_236.
        /// </summary>
        [DataMember]
        public TrackableCollection<Avia_23> Avia_236
        {
            get
            {
                if (_avia_236 == null)
                {
                    _avia_236 = new TrackableCollection<Avia_23>();
                    _avia_236.CollectionChanged += FixupAvia_236;
                }
                return _avia_236;
            }
            set
            {
                if (!ReferenceEquals(_avia_236, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_avia_236 != null)
                    {
                        _avia_236.CollectionChanged -= FixupAvia_236;
                    }
                    _avia_236 = value;
                    if (_avia_236 != null)
                    {
                        _avia_236.CollectionChanged += FixupAvia_236;
                    }
                    OnNavigationPropertyChanged("Avia_236");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_236;
    
        /// <summary>
        /// Same lazy-create and swap rules as Avia_23, paired with Avia_23.Tip7 through
        /// FixupAvia_237.
        /// </summary>
        [DataMember]
        public TrackableCollection<Avia_23> Avia_237
        {
            get
            {
                if (_avia_237 == null)
                {
                    _avia_237 = new TrackableCollection<Avia_23>();
                    _avia_237.CollectionChanged += FixupAvia_237;
                }
                return _avia_237;
            }
            set
            {
                if (!ReferenceEquals(_avia_237, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_avia_237 != null)
                    {
                        _avia_237.CollectionChanged -= FixupAvia_237;
                    }
                    _avia_237 = value;
                    if (_avia_237 != null)
                    {
                        _avia_237.CollectionChanged += FixupAvia_237;
                    }
                    OnNavigationPropertyChanged("Avia_237");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_237;

        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged
    
        /// <summary>
        /// Runs for every scalar change. Reading ChangeTracker creates a tracker if none exists, so
        /// this never meets null.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged or Modified becomes Modified, while Added and Deleted are never
            // overwritten by a later edit. Example: a new object in Added state stays Added after
            // its name is set.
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
        /// Used only for collection swaps: listeners are told, but the tracker's state is left as
        /// it was.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so callers subscribe through an INotifyPropertyChanged
        /// reference. The backing event carries no DataMember, so listeners are not serialized with
        /// the entity.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        #endregion
    
        #region IObjectWithChangeTracker Members
        /// <summary>
        /// Serialized with the entity, so its state travels with it. The getter creates a tracker
        /// on first read, which lets every other member use it without a null check.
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
                // The HandleObjectStateChanging subscription moves from the old tracker to the new
                // one, so only the current tracker can trigger clearing. Setting null leaves the
                // next read to create a fresh tracker.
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
    
        #endregion
   
        /// <summary>
        /// Only a transition to Deleted matters: it empties all eight navigation collections. Other
        /// transitions leave them alone.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// True only between the two serializer callbacks below. Each fixup handler returns early
        /// while it is set, so collection events raised while the graph is filled neither rewrite
        /// back-references nor record changes.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        /// <summary>
        /// Called by the serializer before members are read; this is what mutes the fixup handlers.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Called after members are read. Fixups resume and tracking turns on, so from here key
        /// edits outside the Added state and collection swaps throw, and collection edits are
        /// recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Reading each property creates its collection if needed, so Clear never runs on null. The
        /// method is virtual, so a derived type can clear more.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Avia_23.Clear();
            Avia_231.Clear();
            Avia_232.Clear();
            Avia_233.Clear();
            Avia_234.Clear();
            Avia_235.Clear();
            Avia_236.Clear();
            Avia_237.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps Avia_23.Tip in step with membership in Avia_23 and, when tracking is on, records
        /// each change under the name "Avia_23".
        /// </summary>
        private void FixupAvia_23(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // For added items, each gets its Tip pointed here. If this object is tracked, an
            // untracked item starts tracking before the addition is recorded, so the item's own
            // later edits are captured too.
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Tip = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_23", item);
                    }
                }
            }
    
            // For removed items, the back-reference is cleared only if it still points here.
            // Example: an item whose Tip already holds another Tip instance when the removal
            // arrives fails the ReferenceEquals check and keeps that owner.
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Tip, this))
                    {
                        item.Tip = null;
                    }
                    // Removals are recorded only while this object is tracked, matching the rule
                    // for additions.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupAvia_23, but sets and clears Tip1 and records under "Avia_231".
        /// </summary>
        private void FixupAvia_231(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Tip1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_231", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Tip1, this))
                    {
                        item.Tip1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_231", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupAvia_23, but sets and clears Tip2 and records under "Avia_232".
        /// </summary>
        private void FixupAvia_232(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Tip2 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_232", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Tip2, this))
                    {
                        item.Tip2 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_232", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupAvia_23, but sets and clears Tip3 and records under "Avia_233".
        /// </summary>
        private void FixupAvia_233(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Tip3 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_233", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Tip3, this))
                    {
                        item.Tip3 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_233", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupAvia_23, but sets and clears Tip4 and records under "Avia_234".
        /// </summary>
        private void FixupAvia_234(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Tip4 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_234", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Tip4, this))
                    {
                        item.Tip4 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_234", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupAvia_23, but sets and clears Tip5 and records under "Avia_235".
        /// </summary>
        private void FixupAvia_235(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Tip5 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_235", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Tip5, this))
                    {
                        item.Tip5 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_235", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupAvia_23, but sets and clears Tip6 and records under "Avia_236".
        /// </summary>
        private void FixupAvia_236(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Tip6 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_236", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Tip6, this))
                    {
                        item.Tip6 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_236", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupAvia_23, but sets and clears Tip7 and records under "Avia_237". This
        /// is the last of the eight pairings cleared together in ClearNavigationProperties.
        /// </summary>
        private void FixupAvia_237(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Tip7 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_237", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Tip7, this))
                    {
                        item.Tip7 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_237", item);
                    }
                }
            }
        }

        #endregion
    }
}
