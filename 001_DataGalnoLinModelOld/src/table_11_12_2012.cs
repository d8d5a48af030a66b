/*
 * table_11_12_2012 is a serializable self-tracking entity with two reference navigations,
 * ParachuteProp and Ter, each tied to a string key field, plus one child collection,
 * table_11_12_2012_Other. Primitive setters ignore equal values and otherwise call
 * OnPropertyChanged, which marks the entity Modified unless it is Added or Deleted. Setting a
 * reference runs a Fixup method that moves this row between the related objects' table_11_12_2012
 * collections, copies the key and records the original. The collection's CollectionChanged handler
 * sets each child's back reference, records additions and removals, and subscribes the child's
 * HandleCascadeDelete to this entity's state changes. All of this is skipped while IsDeserializing
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;
namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [KnownType(typeof(Ter))]
    [KnownType(typeof(ParachuteProp))]
    [KnownType(typeof(table_11_12_2012_Other))]
	[DataContract(IsReference=true)]
    public class table_11_12_2012: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key of the entity. With tracking on, it may change only in the Added state; otherwise
        /// the setter throws and leaves the field untouched.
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
                // String != compares by value, so an equal string is ignored. Null and an empty
                // string count as different.
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Key field for Ter. If Ter is attached with a different id, writing a new TerId sets Ter
        /// to null, and FixupTer then removes this row from that object's table_11_12_2012. The
        /// check is skipped while deserializing so the two values cannot undo each other.
        /// </summary>
        [DataMember]
        public string TerId
        {
            get
            {
                return _terId;
            }
            set
            {
                if (_terId != value)
                {
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    if (!IsDeserializing)
                    {
                        if (Ter != null && Ter.id != value)
                        {
                            Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
    
        /// <summary>
        /// Year, the counts and the info strings below only mark the entity Modified. None of them
        /// passes the old value to RecordOriginalValue.
        /// </summary>
        [DataMember]
        public short Year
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
                    OnPropertyChanged("Year");
                }
            }
        }
        private short _year;
    
        /// <summary>
        /// Key field for ParachuteProp. When deciding whether to detach, it is compared against
        /// ParachuteProp.ParachutePropId.
        /// </summary>
        [DataMember]
        public string ParachutePropId
        {
            get
            {
                return _parachutePropId;
            }
            set
            {
                if (_parachutePropId != value)
                {
                    ChangeTracker.RecordOriginalValue("ParachutePropId", _parachutePropId);
                    if (!IsDeserializing)
                    {
                        // Example: ParachuteProp holds "P1" and the field is set to "P2". The
                        // navigation is set to null first, and only then does the field become
                        // "P2". When FixupParachuteProp writes the key itself, the values match
                        // and nothing is detached.
                        if (ParachuteProp != null && ParachuteProp.ParachutePropId != value)
                        {
                            ParachuteProp = null;
                        }
                    }
                    _parachutePropId = value;
                    OnPropertyChanged("ParachutePropId");
                }
            }
        }
        private string _parachutePropId;
    
        [DataMember]
        public short PrimaryRefusalCount
        {
            get
            {
                return _primaryRefusalCount;
            }
            set
            {
                if (_primaryRefusalCount != value)
                {
                    _primaryRefusalCount = value;
                    OnPropertyChanged("PrimaryRefusalCount");
                }
            }
        }
        private short _primaryRefusalCount;
    
        [DataMember]
        public string PrimaryRefusalInfo
        {
            get
            {
                return _primaryRefusalInfo;
            }
            set
            {
                if (_primaryRefusalInfo != value)
                {
                    _primaryRefusalInfo = value;
                    OnPropertyChanged("PrimaryRefusalInfo");
                }
            }
        }
        private string _primaryRefusalInfo;
    
        /// <summary>
        /// The lifted comparison treats null and null as no change but null and 0 as a change. So 0
        /// and null are stored and reported as different values.
        /// </summary>
        [DataMember]
        public Nullable<short> SecondaryUseCount
        {
            get
            {
                return _secondaryUseCount;
            }
            set
            {
                if (_secondaryUseCount != value)
                {
                    _secondaryUseCount = value;
                    OnPropertyChanged("SecondaryUseCount");
                }
            }
        }
        private Nullable<short> _secondaryUseCount;
    
        [DataMember]
        public Nullable<short> SecondaryRefusalCount
        {
            get
            {
                return _secondaryRefusalCount;
            }
            set
            {
                if (_secondaryRefusalCount != value)
                {
                    _secondaryRefusalCount = value;
                    OnPropertyChanged("SecondaryRefusalCount");
                }
            }
        }
        private Nullable<short> _secondaryRefusalCount;
    
        [DataMember]
        public string SecondaryRefusalInfo
        {
            get
            {
                return _secondaryRefusalInfo;
            }
            set
            {
                if (_secondaryRefusalInfo != value)
                {
                    _secondaryRefusalInfo = value;
                    OnPropertyChanged("SecondaryRefusalInfo");
                }
            }
        }
        private string _secondaryRefusalInfo;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Compared by reference, so reassigning the same instance is a no-op. Otherwise the field
        /// is set before FixupParachuteProp runs, and the fixup reads the new value through the
        /// property.
        /// </summary>
        [DataMember]
        public ParachuteProp ParachuteProp
        {
            get
            {
                return _parachuteProp;
            }
            set
            {
                if (!ReferenceEquals(_parachuteProp, value))
                {
                    var previousValue = _parachuteProp;
                    _parachuteProp = value;
                    FixupParachuteProp(previousValue);
                    OnNavigationPropertyChanged("ParachuteProp");
                }
            }
        }
        private ParachuteProp _parachuteProp;
    
        /// <summary>
        /// Child collection, created on first read with CollectionChanged wired to
        /// Fixuptable_11_12_2012_Other. The getter never returns null, and every add or remove that
        /// raises CollectionChanged passes through that handler.
        /// </summary>
        [DataMember]
        public TrackableCollection<table_11_12_2012_Other> table_11_12_2012_Other
        {
            get
            {
                if (_table_11_12_2012_Other == null)
                {
                    _table_11_12_2012_Other = new TrackableCollection<table_11_12_2012_Other>();
                    _table_11_12_2012_Other.CollectionChanged += Fixuptable_11_12_2012_Other;
                }
                return _table_11_12_2012_Other;
            }
            set
            {
                if (!ReferenceEquals(_table_11_12_2012_Other, value))
                {
                    // Swapping the whole collection is refused while tracking is on, since a swap
                    // records no additions or removals.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The old collection loses its handler, and each of its items stops listening
                    // for cascade delete; the new collection and its items are then wired the same
                    // way. Items already in the new collection get no back reference here; only
                    // items added later pass through the handler.
                    if (_table_11_12_2012_Other != null)
                    {
                        _table_11_12_2012_Other.CollectionChanged -= Fixuptable_11_12_2012_Other;
                        foreach (var item in _table_11_12_2012_Other)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _table_11_12_2012_Other = value;
                    if (_table_11_12_2012_Other != null)
                    {
                        _table_11_12_2012_Other.CollectionChanged += Fixuptable_11_12_2012_Other;
                        foreach (var item in _table_11_12_2012_Other)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("table_11_12_2012_Other");
                }
            }
        }
        private TrackableCollection<table_11_12_2012_Other> _table_11_12_2012_Other;
    
        /// <summary>
        /// Navigation for Ter. FixupTer keeps it in step with TerId, and the setter works like the
        /// one for ParachuteProp.
        /// </summary>
        [DataMember]
        public Ter Ter
        {
            get
            {
                return _ter;
            }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

        #endregion

    #region ChangeTracking
        #region INotifyPropertyChanged
        /// <summary>
        /// Primitive changes set State to Modified unless the entity is Added or Deleted, which are
        /// kept as they are. The tracker is created here if it does not exist yet.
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
        /// Navigation and collection changes only notify and leave State alone.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly, so subscribers must attach through an INotifyPropertyChanged
        /// reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion
        
        #region ChangeTracking
    
        /// <summary>
        /// Serialized with the entity. The getter creates a tracker on first read, so it never
        /// returns null, and wires that tracker to HandleObjectStateChanging.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if(_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moves the ObjectStateChanging subscription to the new tracker. Null is allowed,
                // and the next read then creates a fresh tracker.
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
        /// On a move to Deleted, both references are detached and the child collection is emptied.
        /// The children's HandleCascadeDelete handlers are attached to this same
        /// ObjectStateChanging event.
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
        /// True only between OnDeserializingMethod and OnDeserializedMethod. While it is set, every
        /// Fixup method and both key-field detach checks do nothing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {    	
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Once reading ends, linking is back on and tracking is enabled. From then on, key changes
        /// are refused unless the entity is Added.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each step goes through a setter or the collection's change event, so related objects and
        /// children are unlinked by the same code as a manual edit. The getter creates the
        /// collection first if needed, so Clear never runs on null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ParachuteProp = null;
            table_11_12_2012_Other.Clear();
            Ter = null;
        }

        /// <summary>
        /// Moves this row from the previous ParachuteProp's table_11_12_2012 to the new one's and
        /// copies the key into ParachutePropId. It then updates the recorded original and starts
        /// tracking the new object if it is not tracked yet.
        /// </summary>
        private void FixupParachuteProp(ParachuteProp previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }	
    
            // The Contains checks mean this row is never removed twice or listed twice.
            if (previousValue != null && previousValue.table_11_12_2012.Contains(this))
            {
                previousValue.table_11_12_2012.Remove(this);
            }
    
            if (ParachuteProp != null)
            {
                if (!ParachuteProp.table_11_12_2012.Contains(this))
                {
                    ParachuteProp.table_11_12_2012.Add(this);
                }
    
                // Goes through the ParachutePropId setter. Because the values now match, the
                // navigation is kept, and the setter records the old key and marks Modified only
                // if the key changed. A null navigation leaves the key as it was.
                ParachutePropId = ParachuteProp.ParachutePropId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The == here compares references. Example: the reference goes from A to B and
                // back to A while the recorded entry still holds A; the entry then equals the
                // current value and is dropped, so no change is reported.
                if (ChangeTracker.OriginalValues.ContainsKey("ParachuteProp")
                    && (ChangeTracker.OriginalValues["ParachuteProp"] == ParachuteProp))
                {
                    // Original value is the same as the new value, so we don't record modification
                    ChangeTracker.OriginalValues.Remove("ParachuteProp");
                }
                else
                {
                    // Store the original value
                    ChangeTracker.RecordOriginalValue("ParachuteProp", previousValue);
                }
    
                if (ParachuteProp != null && !ParachuteProp.ChangeTracker.ChangeTrackingEnabled)
                {
                    ParachuteProp.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupParachuteProp, applied to Ter and writing Ter.id into TerId.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }	
    
            if (previousValue != null && previousValue.table_11_12_2012.Contains(this))
            {
                previousValue.table_11_12_2012.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.table_11_12_2012.Contains(this))
                {
                    Ter.table_11_12_2012.Add(this);
                }
    
                TerId = Ter.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && (ChangeTracker.OriginalValues["Ter"] == Ter))
                {
                    // Original value is the same as the new value, so we don't record modification
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    // Store the original value
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
    
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Nothing here runs while deserializing, so items read in that phase get no back
        /// reference, tracking or cascade subscription from this handler.
        /// </summary>
        private void Fixuptable_11_12_2012_Other(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_11_12_2012_Other item in e.NewItems)
                {
                    // Gives the child its back reference so both sides point at each other.
                    item.table_11_12_2012 = this;
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The child is started on tracking before its addition is recorded, so
                        // both sides are tracked when the record is made.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_11_12_2012_Other", item);
                    }
                    // The subscription is made whether or not tracking is on, so a child added to
                    // an untracked parent still hears this entity's state changes.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_11_12_2012_Other item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here. If the child has
                    // already been attached to another parent, that link is left alone.
                    if (ReferenceEquals(item.table_11_12_2012, this))
                    {
                        item.table_11_12_2012 = null;
                    }
                    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_11_12_2012_Other", item);
                    }
                    // A removed child stops listening for this entity's state changes, matching
                    // the subscription made on add.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion
    #endregion
    
    }
}
