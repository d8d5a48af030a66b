/*
 * Sr is a serializable entity that holds scalar values, a string key `id`, and eight collections
 * of Avia_23 items, and it keeps a change-tracking state in step with edits. Scalar setters do
 * nothing when the new value equals the old one; otherwise they store it, move the tracker to
 * Modified unless it is Added or Deleted, and raise PropertyChanged. Each collection is created on
 * first read and wired to its own Fixup handler, which points an added item's matching
 * back-reference (Sr, Sr1 … Sr7) at this object and clears it on removal. While tracking is
 * enabled, the Fixup handlers also record each addition and removal. IsDeserializing switches the
 * Fixup handlers off while data is read in, and tracking is switched on once reading finishes. A
 * move to the Deleted state clears all eight collections.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// KnownType lets the data-contract serializer accept Avia_23 instances in the collections
    /// below; IsReference=true writes each shared object once and keeps identity, which matters
    /// because items hold references back to this object.
    /// </summary>
    [KnownType(typeof(Avia_23))]
    [DataContract(IsReference=true)]
    public class Sr: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Every scalar setter follows one pattern: compare, store, then call OnPropertyChanged. An
        /// assignment of an equal value neither marks the object Modified nor raises an event.
        /// </summary>
        [DataMember]
        public decimal cod
        {
            get { return _cod; }
            set
            {
                // Decimal equality ignores scale, so if 1.0 is stored, assigning 1.00 counts as
                // equal; the stored value stays 1.0 and no notification is raised.
                if (_cod != value)
                {
                    _cod = value;
                    OnPropertyChanged("cod");
                }
            }
        }
        private decimal _cod;
    
        [DataMember]
        public string name
        {
            get { return _name; }
            set
            {
                // String inequality compares by value, so an equal string from another instance is
                // a no-op, while null to "" counts as a change.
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
                // The lifted comparison treats null as distinct from both true and false, so null
                // to false is a change and marks the object Modified.
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
        private Nullable<bool> _act;
    
        /// <summary>
        /// id is the object's key; it can be set freely until tracking is enabled, and afterwards
        /// only while the state is Added.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // The equality test runs before the key guard, so assigning the same id to a
                // tracked object never throws.
                if (_id != value)
                {
                    // Either condition lifts the guard. For example, a newly constructed object
                    // (tracking off) or one in Added state may change id, but one in Unchanged or
                    // Modified state with tracking on throws.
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
                // The nullable decimal comparison treats null as different from 0, so null to 0 is
                // a change.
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
        /// The getter never returns null. It builds an empty collection on first access and
        /// subscribes FixupAvia_23, so items added to it get their Sr set to this object.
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
                // The setter acts only on a different instance. It throws while tracking is
                // enabled, so collections can be swapped only before tracking starts.
                if (!ReferenceEquals(_avia_23, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The handler is unsubscribed from the old collection first; otherwise later
                    // edits to a discarded collection would still rewrite back-references to this
                    // object.
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged -= FixupAvia_23;
                    }
                    // Assigning null is allowed, and the next read of the getter creates a fresh
                    // empty collection. Items already inside an assigned collection do not pass
                    // through FixupAvia_23, so this setter does not set their Sr.
                    _avia_23 = value;
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged += FixupAvia_23;
                    }
                    // Navigation changes go through OnNavigationPropertyChanged, which raises the
                    // event without touching the tracker state.
                    OnNavigationPropertyChanged("Avia_23");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_23;
    
        /// <summary>
        /// Same pattern as Avia_23, wired to FixupAvia_231, which maintains each item's Sr1.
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
        /// Same pattern, wired to FixupAvia_232 and each item's Sr2.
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
        /// Same pattern, wired to FixupAvia_233 and each item's Sr3.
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
        /// Same pattern, wired to FixupAvia_234 and each item's Sr4.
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
        /// Same pattern, wired to FixupAvia_235 and each item's Sr5.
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
        /// Same pattern, wired to FixupAvia_236 and each item's Sr6.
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
        /// Same pattern, wired to FixupAvia_237 and each item's Sr7.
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
    
        /// <summary>
        /// Called by every scalar setter after the value is stored. Added and Deleted states are
        /// kept as they are, and any other state becomes Modified. This method does not check
        /// ChangeTrackingEnabled itself, and reading ChangeTracker creates a tracker if none exists
        /// yet.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // The event is raised only when someone has subscribed. Listeners get the property
            // name exactly as passed in, e.g. "cod".
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Collection swaps only notify listeners. Tracked changes to collection contents are
        /// recorded by the Fixup handlers instead.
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
        /// INotifyPropertyChanged reference; the handlers are stored in the private
        /// _propertyChanged field.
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
        /// <summary>
        /// This field has no DataMember attribute, so subscribers are not part of the serialized
        /// data.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
    
        /// <summary>
        /// The tracker is serialized with the entity, so its state and recorded changes travel with
        /// it. The getter creates a tracker on first use, and every tracker this object holds is
        /// subscribed to HandleObjectStateChanging.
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
            // When the tracker is replaced, the handler moves from the old tracker to the new one,
            // so only the current tracker's state changes reach this object. Setting null is
            // allowed, and the next read builds a new tracker.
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
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Reacts only to a move into Deleted; other transitions pass through unchanged.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                // Clear is called on each of the eight collections. Any CollectionChanged events
                // this raises go through the Fixup handlers, which act on the NewItems and
                // OldItems lists those events carry.
                ClearNavigationProperties();
            }
        }

        #endregion

        #region ComplexTypes


        #endregion

        #region Association Fixup

        /// <summary>
        /// While this is true, all eight Fixup handlers return at once, so items loaded from a
        /// stream do not have back-references rewritten or additions recorded. The setter is
        /// private, so only the two serialization callbacks below change it.
        /// </summary>
        protected bool IsDeserializing
        {
            get;
            private set;
        }
        /// <summary>
        /// The serializer calls this before any member is populated, so the flag is up while the
        /// collections are being filled.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after every member has been read in. From then on, Fixup handlers run again, the
        /// key id is fixed unless the state is Added, and collection setters throw.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Reading ChangeTracker here creates a tracker if the stream carried none, so tracking
            // can be enabled on it.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Reads each collection through its getter, so a collection that was never used is created
        /// empty before it is cleared, and no null reaches Clear.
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
    
        /// <summary>
        /// Keeps each item's Sr consistent with membership in Avia_23 and records changes. For a
        /// moved item, adding it to B sets item.Sr to B first; when it is then removed from A,
        /// item.Sr no longer equals A, so it is left pointing at B.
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
                    // The back-reference is set for every added item, whether or not tracking is
                    // on, so the object graph stays consistent even when changes are not being
                    // recorded.
                    item.Sr = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // An added item that is not yet tracked has tracking started before its
                        // addition is recorded, so both sides of the link are tracked together.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is recorded under the property name "Avia_23", which is how
                        // the tracker tells these eight collections apart.
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_23", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    // Sr is cleared only while it still points at this object, so a reference
                    // already taken over by another owner is not lost.
                    if (ReferenceEquals(item.Sr, this))
                    {
                        item.Sr = null;
                    }
                    // Removals are recorded only while tracking is enabled; untracked removals
                    // only update the back-reference.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupAvia_23, but for Avia_231 and each item's Sr1, recorded under
        /// "Avia_231".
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
                    item.Sr1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_231", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Sr1, this))
                    {
                        item.Sr1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_231", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps for Avia_232 and each item's Sr2, recorded under "Avia_232".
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
                    item.Sr2 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_232", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Sr2, this))
                    {
                        item.Sr2 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_232", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps for Avia_233 and each item's Sr3, recorded under "Avia_233".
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
                    item.Sr3 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_233", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Sr3, this))
                    {
                        item.Sr3 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_233", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps for Avia_234 and each item's Sr4, recorded under "Avia_234".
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
                    item.Sr4 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_234", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Sr4, this))
                    {
                        item.Sr4 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_234", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps for Avia_235 and each item's Sr5, recorded under "Avia_235".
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
                    item.Sr5 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_235", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Sr5, this))
                    {
                        item.Sr5 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_235", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps for Avia_236 and each item's Sr6, recorded under "Avia_236".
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
                    item.Sr6 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_236", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Sr6, this))
                    {
                        item.Sr6 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_236", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps for Avia_237 and each item's Sr7, recorded under "Avia_237".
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
                    item.Sr7 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_237", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    // As in the other handlers, Sr7 is nulled only while it still refers to this
                    // object, so an item already moved to another owner keeps its new reference.
                    if (ReferenceEquals(item.Sr7, this))
                    {
                        item.Sr7 = null;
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
