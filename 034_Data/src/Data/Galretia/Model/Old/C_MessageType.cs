/*
 * Holds one message type as a serializable entity that tracks its own changes and owns five
 * related collections: data owners, abonent links, two queue lists and received data copies.
 * Scalar setters mark the tracker Modified through OnPropertyChanged. Each collection is created
 * lazily and wired to its own fixup handler, which sets or clears the item's back reference to
 * this type and records the change once tracking is on. Items in every collection except C_Queue1
 * also subscribe HandleCascadeDelete to this type's tracker, and a move to Deleted clears all five
 * collections. Deserialization suppresses fixups and id equality, then turns tracking on.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections.Specialized;

namespace Data.Galretia.Model.Old
{
        /// <summary>
        /// KnownType names each related entity type that can appear in the navigation collections,
        /// so the serializer can read them. IsReference keeps shared instances and back references
        /// as single objects instead of copies.
        /// </summary>
        [DataContract(IsReference = true)]
    [KnownType(typeof(C_MessageType))]
    [KnownType(typeof(C_DataOwner))]
    [KnownType(typeof(C_MessageTypeAbonent))]
    [KnownType(typeof(C_Queue))]
    [KnownType(typeof(C_RecievedDataCopy))]
            public class C_MessageType: IObjectWithChangeTracker, INotifyPropertyChanged
        {
                private short _id;
    
        [DataMember]
        public short id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // id is the key. With tracking enabled it may change only in the Added state.
                    // For example, on an Unchanged, tracked type, setting id from 5 to 6 throws,
                    // while setting 5 again is a no-op because the equality check runs first.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "id" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        
        private string _cName;
    
        [DataMember]
        public string cName
        {
            get { return _cName; }
            set
            {
                if (_cName != value)
                {
                    _cName = value;
                    OnPropertyChanged("cName");
                }
            }
        }
        
        private string _cTable;
    
        [DataMember]
        public string cTable
        {
            get { return _cTable; }
            set
            {
                if (_cTable != value)
                {
                    _cTable = value;
                    OnPropertyChanged("cTable");
                }
            }
        }
        
        private bool _lShowInQueue;
    
        [DataMember]
        public bool lShowInQueue
        {
            get { return _lShowInQueue; }
            set
            {
                if (_lShowInQueue != value)
                {
                    _lShowInQueue = value;
                    OnPropertyChanged("lShowInQueue");
                }
            }
        }
        
        private string _sDataField;
    
        [DataMember]
        public string sDataField
        {
            get { return _sDataField; }
            set
            {
                if (_sDataField != value)
                {
                    _sDataField = value;
                    OnPropertyChanged("sDataField");
                }
            }
        }
        
        /// <summary>
        /// The != comparison is lifted over Nullable, so null to 3 and 3 to null both count as
        /// changes and raise an event, while null to null does not.
        /// </summary>
        private Nullable<short> _nVipType;
    
        [DataMember]
        public Nullable<short> nVipType
        {
            get { return _nVipType; }
            set
            {
                if (_nVipType != value)
                {
                    _nVipType = value;
                    OnPropertyChanged("nVipType");
                }
            }
        }
        
        private string _cOrderByClause;
    
        [DataMember]
        public string cOrderByClause
        {
            get { return _cOrderByClause; }
            set
            {
                if (_cOrderByClause != value)
                {
                    _cOrderByClause = value;
                    OnPropertyChanged("cOrderByClause");
                }
            }
        }
        
        private bool _lUseTempTable;
    
        [DataMember]
        public bool lUseTempTable
        {
            get { return _lUseTempTable; }
            set
            {
                if (_lUseTempTable != value)
                {
                    _lUseTempTable = value;
                    OnPropertyChanged("lUseTempTable");
                }
            }
        }



/// <summary>
/// Equality is by id only between two C_MessageType instances outside deserialization. Any other
/// object, or a call made mid-read, falls back to reference equality.
/// </summary>
public override bool Equals(object obj)
{
            var other = obj as C_MessageType;
            if (other == null)
                    return base.Equals(obj);

    if (IsDeserializing)
        return base.Equals(obj);
    
	        var CurrentValue = this.id;
            if (CurrentValue == null)
                    return base.Equals(obj);

             return CurrentValue.Equals(other.id);
}

/// <summary>
/// The hash comes from id so that it matches Equals. Keep id fixed while the instance is stored in
/// a hash-based collection, since a new id gives a new hash.
/// </summary>
public override int GetHashCode()
{
	        var CurrentValue = this.id;
            if (CurrentValue == null)
                    return base.GetHashCode();

             return CurrentValue.GetHashCode();
}
#region Navigation Properties
    
                private TrackableCollection<C_DataOwner> _c_DataOwner;
                [DataMember]
                public TrackableCollection<C_DataOwner> C_DataOwner
                {
                    // The collection is created on first read and hooked to FixupC_DataOwner, so
                    // adds made through it set each owner's back reference.
                    get
                    {
                        if (_c_DataOwner == null)
                        {
                            _c_DataOwner = new TrackableCollection<C_DataOwner>();
                            _c_DataOwner.CollectionChanged += FixupC_DataOwner;
                        }
                        return _c_DataOwner;
                    }
                    set
                    {
                        // Swapping the collection is refused while tracking is on. Otherwise the
                        // fixup handler and every item's HandleCascadeDelete subscription move
                        // from the old collection's items to the new ones, so only items in the
                        // current collection react to this type's state changes. Items in the new
                        // collection do not get their C_MessageType set here.
                        if (!ReferenceEquals(_c_DataOwner, value))
                        {
                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                            }
    
                            if (_c_DataOwner != null)
                            {
                                _c_DataOwner.CollectionChanged -= FixupC_DataOwner;
                                foreach (var item in _c_DataOwner)
                                {
                					ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                                }
                            }
                            _c_DataOwner = value;
                            if (_c_DataOwner != null)
                            {
                                _c_DataOwner.CollectionChanged += FixupC_DataOwner;
                                foreach (var item in _c_DataOwner)
                                {
                					ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                                }
                            }
                            OnNavigationPropertyChanged("C_DataOwner");
                        }
                    }
                }
        
                private TrackableCollection<C_MessageTypeAbonent> _c_MessageTypeAbonent;
                [DataMember]
                public TrackableCollection<C_MessageTypeAbonent> C_MessageTypeAbonent
                {
                    get
                    {
                        if (_c_MessageTypeAbonent == null)
                        {
                            _c_MessageTypeAbonent = new TrackableCollection<C_MessageTypeAbonent>();
                            _c_MessageTypeAbonent.CollectionChanged += FixupC_MessageTypeAbonent;
                        }
                        return _c_MessageTypeAbonent;
                    }
                    set
                    {
                        // This follows the same swap rules as C_DataOwner: it throws while
                        // tracking, and the fixup handler and the per-item cascade-delete
                        // subscriptions move to the new collection.
                        if (!ReferenceEquals(_c_MessageTypeAbonent, value))
                        {
                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                            }
    
                            if (_c_MessageTypeAbonent != null)
                            {
                                _c_MessageTypeAbonent.CollectionChanged -= FixupC_MessageTypeAbonent;
                                foreach (var item in _c_MessageTypeAbonent)
                                {
                					ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                                }
                            }
                            _c_MessageTypeAbonent = value;
                            if (_c_MessageTypeAbonent != null)
                            {
                                _c_MessageTypeAbonent.CollectionChanged += FixupC_MessageTypeAbonent;
                                foreach (var item in _c_MessageTypeAbonent)
                                {
                					ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                                }
                            }
                            OnNavigationPropertyChanged("C_MessageTypeAbonent");
                        }
                    }
                }
        
                private TrackableCollection<C_Queue> _c_Queue;
                [DataMember]
                public TrackableCollection<C_Queue> C_Queue
                {
                    get
                    {
                        if (_c_Queue == null)
                        {
                            _c_Queue = new TrackableCollection<C_Queue>();
                            _c_Queue.CollectionChanged += FixupC_Queue;
                        }
                        return _c_Queue;
                    }
                    set
                    {
                        // This follows the same swap rules as the other cascade-linked
                        // collections. Items here point back through C_MessageType.
                        if (!ReferenceEquals(_c_Queue, value))
                        {
                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                            }
    
                            if (_c_Queue != null)
                            {
                                _c_Queue.CollectionChanged -= FixupC_Queue;
                                foreach (var item in _c_Queue)
                                {
                					ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                                }
                            }
                            _c_Queue = value;
                            if (_c_Queue != null)
                            {
                                _c_Queue.CollectionChanged += FixupC_Queue;
                                foreach (var item in _c_Queue)
                                {
                					ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                                }
                            }
                            OnNavigationPropertyChanged("C_Queue");
                        }
                    }
                }
        
                /// <summary>
                /// This is a second list of queues, linked through each queue's C_MessageType1
                /// rather than C_MessageType. Its items get no cascade-delete subscription, neither
                /// in this setter nor in FixupC_Queue1.
                /// </summary>
                private TrackableCollection<C_Queue> _c_Queue1;
                [DataMember]
                public TrackableCollection<C_Queue> C_Queue1
                {
                    get
                    {
                        if (_c_Queue1 == null)
                        {
                            _c_Queue1 = new TrackableCollection<C_Queue>();
                            _c_Queue1.CollectionChanged += FixupC_Queue1;
                        }
                        return _c_Queue1;
                    }
                    set
                    {
                        // Only the fixup handler moves on a swap; there are no per-item
                        // subscriptions to move, matching FixupC_Queue1.
                        if (!ReferenceEquals(_c_Queue1, value))
                        {
                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                            }
    
                            if (_c_Queue1 != null)
                            {
                                _c_Queue1.CollectionChanged -= FixupC_Queue1;
                            }
                            _c_Queue1 = value;
                            if (_c_Queue1 != null)
                            {
                                _c_Queue1.CollectionChanged += FixupC_Queue1;
                            }
                            OnNavigationPropertyChanged("C_Queue1");
                        }
                    }
                }
        
                private TrackableCollection<C_RecievedDataCopy> _c_RecievedDataCopy;
                [DataMember]
                public TrackableCollection<C_RecievedDataCopy> C_RecievedDataCopy
                {
                    get
                    {
                        if (_c_RecievedDataCopy == null)
                        {
                            _c_RecievedDataCopy = new TrackableCollection<C_RecievedDataCopy>();
                            _c_RecievedDataCopy.CollectionChanged += FixupC_RecievedDataCopy;
                        }
                        return _c_RecievedDataCopy;
                    }
                    set
                    {
                        // This follows the same swap rules as C_DataOwner, including moving each
                        // item's HandleCascadeDelete subscription.
                        if (!ReferenceEquals(_c_RecievedDataCopy, value))
                        {
                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                            }
    
                            if (_c_RecievedDataCopy != null)
                            {
                                _c_RecievedDataCopy.CollectionChanged -= FixupC_RecievedDataCopy;
                                foreach (var item in _c_RecievedDataCopy)
                                {
                					ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                                }
                            }
                            _c_RecievedDataCopy = value;
                            if (_c_RecievedDataCopy != null)
                            {
                                _c_RecievedDataCopy.CollectionChanged += FixupC_RecievedDataCopy;
                                foreach (var item in _c_RecievedDataCopy)
                                {
                					ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                                }
                            }
                            OnNavigationPropertyChanged("C_RecievedDataCopy");
                        }
                    }
                }

#endregion
    
		/// <summary>
		/// Scalar edits mark the type Modified unless it is Added or Deleted. For example,
		/// Unchanged becomes Modified, while Deleted stays Deleted, so a pending delete is not
		/// turned into an update. Listeners then receive the property name.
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
		/// Collection swaps use this path, which notifies listeners but leaves the tracker state
		/// unchanged.
		/// </summary>
		protected virtual void OnNavigationPropertyChanged(String propertyName)
		{
		    if (_propertyChanged != null)
		    {
		        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		    }
		}

     /// <summary>
     /// The interface event is backed by the private _propertyChanged, which both notify methods
     /// invoke.
     /// </summary>
     event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add { _propertyChanged += value; }
        remove { _propertyChanged -= value; }
    }
    private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// The tracker is created lazily with HandleObjectStateChanging attached. The setter moves
        /// that handler when the tracker is replaced, so clearing on delete keeps working with an
        /// assigned tracker. Item cascade handlers are subscribed to the tracker current at the
        /// time of subscription and do not move with it.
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
        /// When this type's tracker moves to Deleted, all related collections are emptied.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
            private ObjectChangeTracker _changeTracker;
        #region ChangeTracking 
            /// <summary>
            /// This is true only between the serializer's OnDeserializing and OnDeserialized
            /// callbacks.
            /// </summary>
            protected bool IsDeserializing { get; private set; }
    
    /// <summary>
    /// This is set before members are read, so fixups do nothing and Equals uses identity while the
    /// graph is partly built.
    /// </summary>
    [OnDeserializing]
    public void OnDeserializingMethod(StreamingContext context)
    {
                            IsDeserializing = true;
    }
    
    /// <summary>
    /// Reading ChangeTracker here creates a tracker if none was read. Tracking is then enabled, so
    /// from this point on key edits are guarded and collection changes are recorded.
    /// </summary>
    [OnDeserialized]
    public void OnDeserializedMethod(StreamingContext context)
    {
                    IsDeserializing = false;
                    ChangeTracker.ChangeTrackingEnabled = true;
    }
    
    
    /// <summary>
    /// Every navigation collection is emptied, including C_Queue1, whose items have no cascade
    /// handler. This runs when the type moves to Deleted.
    /// </summary>
    protected virtual void ClearNavigationProperties()
    {
            C_DataOwner.Clear();
            C_MessageTypeAbonent.Clear();
            C_Queue.Clear();
            C_Queue1.Clear();
            C_RecievedDataCopy.Clear();
    }
        #endregion
    #region Association Fixup
    
        /// <summary>
        /// Owners are one-to-many children. Each added owner gets this type as its C_MessageType.
        /// If this type is tracked, the owner is put under tracking when needed and the addition is
        /// logged. Its HandleCascadeDelete is then subscribed to this type's tracker.
        /// </summary>
        private void FixupC_DataOwner(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
            }
            else
            {
                if (e.NewItems != null)
                {
                    foreach (C_DataOwner item in e.NewItems)
                    {
                        item.C_MessageType = this;
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (item.ChangeTracker.ChangeTrackingEnabled == false)
                            {
                                item.StartTracking();
                            }
                            ChangeTracker.RecordAdditionToCollectionProperties("C_DataOwner", item);
                        }
        				// The subscription is made whether or not tracking is on, and is undone on
        				// removal, so each owner in the collection is subscribed once per add.
        				ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                    }
                }
    
                if (e.OldItems != null)
                {
                    foreach (C_DataOwner item in e.OldItems)
                    {
                        // ReferenceEquals, not Equals, is used: the back reference is cleared only
                        // if it still points to this very instance. An owner already moved to
                        // another type, even one with the same id, keeps its new parent.
                        if (ReferenceEquals(item.C_MessageType, this))
                        {
                            item.C_MessageType = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            ChangeTracker.RecordRemovalFromCollectionProperties("C_DataOwner", item);
                        }
        				// This undoes the subscription from the add branch, so removed owners stop
        				// reacting to this type's state.
        				ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                    }
                }
            }
        }
        /// <summary>
        /// Abonent links follow the same add and remove steps as owners. In addition, a removal
        /// while tracked deletes the link itself.
        /// </summary>
        private void FixupC_MessageTypeAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
            }
            else
            {
                if (e.NewItems != null)
                {
                    foreach (C_MessageTypeAbonent item in e.NewItems)
                    {
                        item.C_MessageType = this;
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (item.ChangeTracker.ChangeTrackingEnabled == false)
                            {
                                item.StartTracking();
                            }
                            ChangeTracker.RecordAdditionToCollectionProperties("C_MessageTypeAbonent", item);
                        }
        				ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                    }
                }
    
                if (e.OldItems != null)
                {
                    foreach (C_MessageTypeAbonent item in e.OldItems)
                    {
                        if (ReferenceEquals(item.C_MessageType, this))
                        {
                            item.C_MessageType = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            ChangeTracker.RecordRemovalFromCollectionProperties("C_MessageTypeAbonent", item);
                            // A link that is not Added is marked deleted: for example, an
                            // Unchanged or Modified link becomes Deleted when taken out of the
                            // collection. An Added link is only detached and gets no delete mark.
                            if (item.ChangeTracker.State != ObjectState.Added)
                            {
                                item.MarkAsDeleted();
                            }
                        }
        				ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                    }
                }
            }
        }
        /// <summary>
        /// Queues in C_Queue point back through C_MessageType and get the same add, remove and
        /// cascade-subscription steps as owners.
        /// </summary>
        private void FixupC_Queue(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
            }
            else
            {
                if (e.NewItems != null)
                {
                    foreach (C_Queue item in e.NewItems)
                    {
                        item.C_MessageType = this;
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (item.ChangeTracker.ChangeTrackingEnabled == false)
                            {
                                item.StartTracking();
                            }
                            ChangeTracker.RecordAdditionToCollectionProperties("C_Queue", item);
                        }
        				ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                    }
                }
    
                if (e.OldItems != null)
                {
                    foreach (C_Queue item in e.OldItems)
                    {
                        if (ReferenceEquals(item.C_MessageType, this))
                        {
                            item.C_MessageType = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            ChangeTracker.RecordRemovalFromCollectionProperties("C_Queue", item);
                        }
        				ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                    }
                }
            }
        }
        /// <summary>
        /// Queues in C_Queue1 point back through C_MessageType1. They are tracked and logged like
        /// the others, but no cascade-delete handler is attached or removed.
        /// </summary>
        private void FixupC_Queue1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
            }
            else
            {
                if (e.NewItems != null)
                {
                    foreach (C_Queue item in e.NewItems)
                    {
                        item.C_MessageType1 = this;
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (item.ChangeTracker.ChangeTrackingEnabled == false)
                            {
                                item.StartTracking();
                            }
                            ChangeTracker.RecordAdditionToCollectionProperties("C_Queue1", item);
                        }
                    }
                }
    
                if (e.OldItems != null)
                {
                    foreach (C_Queue item in e.OldItems)
                    {
                        // Only a queue whose C_MessageType1 is still this instance is detached.
                        // Its C_MessageType link to a type is not touched.
                        if (ReferenceEquals(item.C_MessageType1, this))
                        {
                            item.C_MessageType1 = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            ChangeTracker.RecordRemovalFromCollectionProperties("C_Queue1", item);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Received data copies get the same handling as owners: the back reference is set or
        /// cleared, the change is logged when tracking, and the cascade handler is subscribed or
        /// unsubscribed.
        /// </summary>
        private void FixupC_RecievedDataCopy(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
            }
            else
            {
                if (e.NewItems != null)
                {
                    foreach (C_RecievedDataCopy item in e.NewItems)
                    {
                        item.C_MessageType = this;
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (item.ChangeTracker.ChangeTrackingEnabled == false)
                            {
                                item.StartTracking();
                            }
                            ChangeTracker.RecordAdditionToCollectionProperties("C_RecievedDataCopy", item);
                        }
        				ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                    }
                }
    
                if (e.OldItems != null)
                {
                    foreach (C_RecievedDataCopy item in e.OldItems)
                    {
                        // The back reference is cleared only when it still points to this
                        // instance, so a copy already reassigned elsewhere is left alone.
                        if (ReferenceEquals(item.C_MessageType, this))
                        {
                            item.C_MessageType = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            ChangeTracker.RecordRemovalFromCollectionProperties("C_RecievedDataCopy", item);
                        }
        				ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                    }
                }
            }
        }

#endregion

       }
}
