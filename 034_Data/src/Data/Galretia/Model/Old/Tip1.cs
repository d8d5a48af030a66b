using System;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using Data.Galretia.Model.Old;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference keeps object identity during serialization, so shared and circular links between
    /// this entry and its Avia_23 records come back as the same instances instead of copies.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Tip1))]
    [KnownType(typeof(Avia_23))]    
    public class Tip1: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public decimal cod
        {
            get { return _cod; }
            set
            {
                    // Assigning an equal value is ignored, so the entry is not marked Modified by
                    // a write that does not change anything.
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
        /// Nullable, so an entry can have no active flag at all; the value null is kept separate
        /// from false.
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
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                    if (_id != value)
                    {
                        // The id is the key. It may change only while tracking is off or the entry
                        // is still Added; once the entry is tracked as Unchanged, Modified or
                        // Deleted, a new key would no longer match the stored row.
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
        /// Nullable decimal; a missing year stays null and is not turned into zero.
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
    
        [DataMember]
        public TrackableCollection<Avia_23> Avia_23
        {
            // The getter creates the list on first read and attaches the fixup handler, so every
            // list that can be reached always raises fixup.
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
                // Assigning the same list again does nothing, so the handler is not attached
                // twice.
                if (!ReferenceEquals(_avia_23, value))
                {
                    // The whole list may be replaced only while tracking is off, for example while
                    // building or deserializing. Swapping it while tracking is on would bypass the
                    // recorded additions and removals.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The handler is moved from the old list to the new one, so the old list stops
                    // updating this entry. Assigning null leaves the property without a handler
                    // until the getter creates a new empty list.
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged -= FixupAvia_23;
                    }
                    _avia_23 = value;
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged += FixupAvia_23;
                    }
                    // Only the change notice is sent. Replacing a list does not mark the entry
                    // Modified, unlike a change to a scalar property.
                    OnNavigationPropertyChanged("Avia_23");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_23;
    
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
        /// Any change to a scalar property marks the entry Modified, unless it is Added or Deleted,
        /// because those states must stay as they are to be sent correctly.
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
        /// The event is implemented explicitly, so subscribers must go through
        /// INotifyPropertyChanged. Both scalar and navigation changes raise it.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// The tracker is serialized with the entry, so its state and recorded collection changes
        /// reach the other side. The getter creates a tracker on first read, so it is never null.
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
            // The handler is moved to the new tracker so that a delete is still noticed. Setting
            // null leaves the entry without a handler until the getter creates a new tracker.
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
        /// When the entry turns Deleted, every linked record is detached first. Each Clear goes
        /// through the fixup handlers, so the records lose their back-reference and the removals
        /// are recorded.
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
        /// Raised before the members are filled in. The fixup handlers and Equals check this flag,
        /// so rebuilding the collections does not set back-references again or record changes.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking is switched on only after the whole graph has been read. That way the
        /// deserialized items are taken as the starting state, not as new additions or
        /// modifications.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// The order of the eight Clear calls does not matter, because each list has its own
        /// handler and its own back-reference. Reading each property creates an empty list if none
        /// exists yet, so nothing here meets a null.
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
    
        private void FixupAvia_23(object sender, NotifyCollectionChangedEventArgs e)
        {
            // we want to ignore relationship changes when the entity is tracked as a complex object or is being deserialized.
            // For complex objects, this method is called when the complex object is added or removed from a collection navigation property, but
            // we don't want to consider this as an actual relationship change.  Instead, we will treat that as a property change on the
            // complex object.  For deserialization, the create instance methods will set up the initial state of the graph, and do not need to be done again.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    // Adding to this list always makes this entry the record's Tip1 reference,
                    // even if the record pointed to another entry before. Keep this on the list
                    // side so that both ends stay in step.
                    item.Tip1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A record added to a tracked entry must be tracked too, or its own
                        // changes would be lost when the graph is sent. Tracking is started before
                        // the addition is recorded.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Additions and removals are recorded under the property name. This name
                        // must match the navigation property exactly, or the tracker will not
                        // apply the change to the right list.
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_23", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. If the record
                    // has already been moved to another entry, that newer link is left alone.
                    if (ReferenceEquals(item.Tip1, this))
                    {
                        item.Tip1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    } 
                }
            }
        }
        private void FixupAvia_231(object sender, NotifyCollectionChangedEventArgs e)
        {
            // we want to ignore relationship changes when the entity is tracked as a complex object or is being deserialized.
            // For complex objects, this method is called when the complex object is added or removed from a collection navigation property, but
            // we don't want to consider this as an actual relationship change.  Instead, we will treat that as a property change on the
            // complex object.  For deserialization, the create instance methods will set up the initial state of the graph, and do not need to be done again.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    // Same rule as Avia_23, but for the Tip11 back-reference. Each of the eight
                    // lists sets its own reference on the record, so one record can belong to
                    // several lists of the same entry at the same time.
                    item.Tip11 = this;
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
                    // Only a back-reference that still points here is cleared, as in the other
                    // lists.
                    if (ReferenceEquals(item.Tip11, this))
                    {
                        item.Tip11 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_231", item);
                    } 
                }
            }
        }
        private void FixupAvia_232(object sender, NotifyCollectionChangedEventArgs e)
        {
            // we want to ignore relationship changes when the entity is tracked as a complex object or is being deserialized.
            // For complex objects, this method is called when the complex object is added or removed from a collection navigation property, but
            // we don't want to consider this as an actual relationship change.  Instead, we will treat that as a property change on the
            // complex object.  For deserialization, the create instance methods will set up the initial state of the graph, and do not need to be done again.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    // The Avia_232 list always owns the record's Tip12 reference.
                    item.Tip12 = this;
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
                    if (ReferenceEquals(item.Tip12, this))
                    {
                        item.Tip12 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_232", item);
                    } 
                }
            }
        }
        private void FixupAvia_233(object sender, NotifyCollectionChangedEventArgs e)
        {
            // we want to ignore relationship changes when the entity is tracked as a complex object or is being deserialized.
            // For complex objects, this method is called when the complex object is added or removed from a collection navigation property, but
            // we don't want to consider this as an actual relationship change.  Instead, we will treat that as a property change on the
            // complex object.  For deserialization, the create instance methods will set up the initial state of the graph, and do not need to be done again.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    // The Avia_233 list always owns the record's Tip13 reference.
                    item.Tip13 = this;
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
                    if (ReferenceEquals(item.Tip13, this))
                    {
                        item.Tip13 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_233", item);
                    } 
                }
            }
        }
        private void FixupAvia_234(object sender, NotifyCollectionChangedEventArgs e)
        {
            // we want to ignore relationship changes when the entity is tracked as a complex object or is being deserialized.
            // For complex objects, this method is called when the complex object is added or removed from a collection navigation property, but
            // we don't want to consider this as an actual relationship change.  Instead, we will treat that as a property change on the
            // complex object.  For deserialization, the create instance methods will set up the initial state of the graph, and do not need to be done again.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    // The Avia_234 list always owns the record's Tip14 reference.
                    item.Tip14 = this;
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
                    if (ReferenceEquals(item.Tip14, this))
                    {
                        item.Tip14 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_234", item);
                    } 
                }
            }
        }
        private void FixupAvia_235(object sender, NotifyCollectionChangedEventArgs e)
        {
            // we want to ignore relationship changes when the entity is tracked as a complex object or is being deserialized.
            // For complex objects, this method is called when the complex object is added or removed from a collection navigation property, but
            // we don't want to consider this as an actual relationship change.  Instead, we will treat that as a property change on the
            // complex object.  For deserialization, the create instance methods will set up the initial state of the graph, and do not need to be done again.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    // The Avia_235 list always owns the record's Tip15 reference.
                    item.Tip15 = this;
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
                    if (ReferenceEquals(item.Tip15, this))
                    {
                        item.Tip15 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_235", item);
                    } 
                }
            }
        }
        private void FixupAvia_236(object sender, NotifyCollectionChangedEventArgs e)
        {
            // we want to ignore relationship changes when the entity is tracked as a complex object or is being deserialized.
            // For complex objects, this method is called when the complex object is added or removed from a collection navigation property, but
            // we don't want to consider this as an actual relationship change.  Instead, we will treat that as a property change on the
            // complex object.  For deserialization, the create instance methods will set up the initial state of the graph, and do not need to be done again.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    // The Avia_236 list always owns the record's Tip16 reference.
                    item.Tip16 = this;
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
                    if (ReferenceEquals(item.Tip16, this))
                    {
                        item.Tip16 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_236", item);
                    } 
                }
            }
        }
        private void FixupAvia_237(object sender, NotifyCollectionChangedEventArgs e)
        {
            // we want to ignore relationship changes when the entity is tracked as a complex object or is being deserialized.
            // For complex objects, this method is called when the complex object is added or removed from a collection navigation property, but
            // we don't want to consider this as an actual relationship change.  Instead, we will treat that as a property change on the
            // complex object.  For deserialization, the create instance methods will set up the initial state of the graph, and do not need to be done again.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    // The Avia_237 list always owns the record's Tip17 reference.
                    item.Tip17 = this;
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
                    if (ReferenceEquals(item.Tip17, this))
                    {
                        item.Tip17 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_237", item);
                    } 
                }
            }
        }

        #endregion

        /// <summary>
        /// Two entries with the same non-null id count as equal, even if they are different
        /// instances, so a graph can hold one entry per key. While deserializing, or when the other
        /// object is not a Tip1, this falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Tip1;        
            if (other == null || IsDeserializing) return base.Equals(obj);
            // A null id means the key is not yet assigned, so only the same instance can be equal;
            // otherwise every new entry would match every other new entry.
            if (this.id == null) return base.Equals(obj);
            return this.id.Equals(other.id);
        }
        
        /// <summary>
        /// Matches Equals: entries with the same id give the same hash code, and an entry without
        /// an id uses the object's own hash code. The id setter refuses changes while the entry is
        /// tracked and not Added, which keeps this hash fixed for tracked entries that are already
        /// in sets or dictionaries.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.id == null) return base.GetHashCode();
            return this.id.GetHashCode(); 
        }
    }
}
