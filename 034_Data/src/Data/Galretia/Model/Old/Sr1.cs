#pragma warning disable 1591

namespace Data.Galretia.Model.Old
{
    #region Using Directives
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    
    #endregion
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Sr1))]
    [KnownType(typeof(Avia_23))]
    public class Sr1 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Serialized as a data member. Assigning the value it already holds does nothing: no event
        /// is raised and the tracker state is left as it was.
        /// </summary>
        [DataMember]
        public decimal cod
        {
            get { return _cod; }
            set
            {
                // Decimal equality is numeric, so changing 1.0m to 1.00m counts as no change and
                // raises nothing.
                if (_cod != value)
                {
                    _cod = value;
                    OnPropertyChanged("cod");
                }
            }
        }
        /// <summary>
        /// Starts at 0 until a value is assigned or deserialized.
        /// </summary>
        private decimal _cod;
    
        [DataMember]
        public string name
        {
            get { return _name; }
            set
            {
                // String inequality compares contents, so assigning an equal string from a
                // different instance is a no-op. Null and "" count as different values.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("name");
                }
            }
        }
        private string _name;
    
        [DataMember]
        public string sokr
        {
            get { return _sokr; }
            set
            {
                // Same rule as name: only a change in content triggers OnPropertyChanged.
                if (_sokr != value)
                {
                    _sokr = value;
                    OnPropertyChanged("sokr");
                }
            }
        }
        private string _sokr;
    
        [DataMember]
        public string sokr5
        {
            get { return _sokr5; }
            set
            {
                // Compared by content like the other string properties.
                if (_sokr5 != value)
                {
                    _sokr5 = value;
                    OnPropertyChanged("sokr5");
                }
            }
        }
        private string _sokr5;
    
        [DataMember]
        public Nullable<bool> act
        {
            get { return _act; }
            set
            {
                // Null, false and true are three distinct values here, so going from null to false
                // raises a change.
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
        private Nullable<bool> _act;
    
        /// <summary>
        /// The key value: Equals and GetHashCode are based on it whenever it is not null.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Key changes are refused only when tracking is on and the object is not
                    // Added. With tracking off, for example before OnDeserializedMethod runs, any
                    // value is accepted. Example: tracking on, state Unchanged, "A" set to "B"
                    // throws before the field changes, so no event fires.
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
        public Nullable<decimal> year
        {
            get { return _year; }
            set
            {
                // Null and 0 differ. 2020 and 2020.0 are equal as decimals, so that assignment is
                // skipped.
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("year");
                }
            }
        }
        private Nullable<decimal> _year;
    
        /// <summary>
        /// Two separate instances whose ids are both "X" compare equal. If obj is not an Sr1, this
        /// object is deserializing or its own id is null, the check falls back to reference
        /// identity. A non-null id against another's null id gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            Sr1 other = obj as Sr1;
            if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }
            if (id == null)
            {
                return base.Equals(obj);
            }
            return id.Equals(other.id);
        }
    
        /// <summary>
        /// Kept in step with Equals: the id's hash when id is set, otherwise the identity hash of
        /// the instance.
        /// </summary>
        public override int GetHashCode()
        {
            if (id == null)
            {
                return base.GetHashCode();
            }
            return id.GetHashCode();
        }
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The getter never returns null. It subscribes FixupAvia_23 once, at the moment it creates
        /// the empty collection.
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
                // Acts only when a different instance is assigned, and throws while tracking is
                // enabled, so whole collections can be replaced only before tracking starts. The
                // old collection is unhooked so its later changes no longer reach FixupAvia_23.
                // Items already inside the new collection raise no CollectionChanged, so their
                // back-references are not set by this setter. Assigning null is allowed, and the
                // next read creates a fresh empty collection.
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
                    // Raises only PropertyChanged and leaves the tracker state alone. Membership
                    // changes are reported to the tracker by the fixup handlers.
                    OnNavigationPropertyChanged("Avia_23");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_23;
    
        /// <summary>
        /// Same creation and replacement rules as Avia_23, but wired to FixupAvia_231, which
        /// maintains the item's Sr11 reference.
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
                // Replacing the collection is refused while tracking is on, and the handler moves
                // from the old instance to the new one.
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
        /// Same pattern, wired to FixupAvia_232 and the item's Sr12.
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
        /// Same pattern, wired to FixupAvia_233 and the item's Sr13.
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
        /// Same pattern, wired to FixupAvia_234 and the item's Sr14.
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
        /// Same pattern, wired to FixupAvia_235 and the item's Sr15.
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
        /// Same pattern, wired to FixupAvia_236 and the item's Sr16.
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
        /// Same pattern, wired to FixupAvia_237 and the item's Sr17.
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
                // Replacement rules match the other seven collections.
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
        /// Added stays Added and Deleted stays Deleted, so a new object is not turned into Modified
        /// and a deleted one is not revived. Any other state becomes Modified. This runs whether or
        /// not tracking is enabled, and reading ChangeTracker creates a tracker if none exists yet.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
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
        /// Unlike OnPropertyChanged, this never touches the tracker state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
        /// interface to attach a handler.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Null while nobody is subscribed, which is why both raisers check it before invoking.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
    
        #endregion
        #region IObjectWithChangeTracker
    
        /// <summary>
        /// Serialized with the object, so its state travels with it. The getter creates a tracker
        /// on first use, which means callers never see null.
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
                // Moving the ObjectStateChanging subscription keeps exactly the current tracker
                // wired to HandleObjectStateChanging, so a replaced tracker can no longer clear
                // this object's collections.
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
        /// This method applies only to reference type properties and does not apply to collection properties.
        /// Reference types should be tested to see if it is still attached to a context or not.  If it is not attached, then
        /// the child object should also be marked as deleted.
        /// Collections are handled by the FixupNavigationProeprties.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only the move to Deleted acts. Every other transition is ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        #endregion
        #region IExtendedDataObject
    
        /// <summary>
        /// This method is used to determine if we are in a serialization event.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Called when the object is deserializing.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before members are filled in, so collection additions made while loading skip
            // the fixups and Equals uses reference identity.
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Called when the object is done deserializing.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared first, then tracking is switched on, so every change after
            // loading is checked and recorded. If no tracker was deserialized, the getter creates
            // one here.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion
        /// <summary>
        /// Clear the reference from the child object and mark it as deleted
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Each getter creates an empty collection if needed, so no call meets null. Any items
            // a collection reports as removed pass through its Fixup handler, which drops their
            // back-reference.
            Avia_23.Clear();
            Avia_231.Clear();
            Avia_232.Clear();
            Avia_233.Clear();
            Avia_234.Clear();
            Avia_235.Clear();
            Avia_236.Clear();
            Avia_237.Clear();
        }
    
        #region Association Fixup
    
        /// <summary>
        /// Move only reorders items and leaves membership unchanged, so nothing needs fixing. While
        /// deserializing, both ends are filled in from the stream instead.
        /// </summary>
        private void FixupAvia_23(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                // Each added item is pointed back at this object through Sr1.
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Sr1 = this;
                    // When this object is tracked, an untracked item starts tracking too, so both
                    // ends of the link record their changes.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
    
                        // The string must match the property name exactly, since it is the name
                        // the tracker receives for this collection.
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_23", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    // Cleared only if the item still points here. An item that has already been
                    // given another owner keeps that owner: if item.Sr1 is B and this is A,
                    // removal from A leaves Sr1 as B.
                    if (ReferenceEquals(item.Sr1, this))
                    {
                        item.Sr1 = null;
                    }
                    // Removals are reported only while tracking is on, mirroring the additions
                    // above.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupAvia_23, applied to the item's Sr11 reference and reported as
        /// "Avia_231".
        /// </summary>
        private void FixupAvia_231(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    // Added items get this object as their Sr11.
                    item.Sr11 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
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
                    // Sr11 is cleared only when it still refers to this instance.
                    if (ReferenceEquals(item.Sr11, this))
                    {
                        item.Sr11 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_231", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow, for the item's Sr12 reference and the name "Avia_232".
        /// </summary>
        private void FixupAvia_232(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Sr12 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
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
                    // Leaves Sr12 alone if the item already belongs to another object.
                    if (ReferenceEquals(item.Sr12, this))
                    {
                        item.Sr12 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_232", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow, for the item's Sr13 reference and the name "Avia_233".
        /// </summary>
        private void FixupAvia_233(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Sr13 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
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
                    // Sr13 is cleared only when it still points here.
                    if (ReferenceEquals(item.Sr13, this))
                    {
                        item.Sr13 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_233", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow, for the item's Sr14 reference and the name "Avia_234".
        /// </summary>
        private void FixupAvia_234(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Sr14 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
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
                    // Sr14 is cleared only when it still points here.
                    if (ReferenceEquals(item.Sr14, this))
                    {
                        item.Sr14 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_234", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow, for the item's Sr15 reference and the name "Avia_235".
        /// </summary>
        private void FixupAvia_235(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Sr15 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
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
                    // Sr15 is cleared only when it still points here.
                    if (ReferenceEquals(item.Sr15, this))
                    {
                        item.Sr15 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_235", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow, for the item's Sr16 reference and the name "Avia_236".
        /// </summary>
        private void FixupAvia_236(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Sr16 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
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
                    // Sr16 is cleared only when it still points here.
                    if (ReferenceEquals(item.Sr16, this))
                    {
                        item.Sr16 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_236", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same flow, for the item's Sr17 reference and the name "Avia_237". Reorders and loading
        /// are ignored, as in the other handlers.
        /// </summary>
        private void FixupAvia_237(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    // Added items get this object as their Sr17. Tracking on the item starts only
                    // if this object is tracked.
                    item.Sr17 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (item.ChangeTracker.ChangeTrackingEnabled == false)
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
                    // Sr17 is cleared only when it still points here, and the removal is reported
                    // only while tracking is on.
                    if (ReferenceEquals(item.Sr17, this))
                    {
                        item.Sr17 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_237", item);
                    }
                }
            }
        }
    
        #endregion
        #endregion
    }
}
