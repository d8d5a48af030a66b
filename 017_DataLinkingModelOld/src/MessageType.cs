/*
 * Defines an entity that tracks its own changes and is serialized as a data contract, with scalar
 * fields and six child collections whose members point back to it. Scalar setters raise change
 * notification and move the tracker to Modified, while the key property refuses changes once
 * tracking has begun. Each collection is created on first read and wired to a fixup handler, and
 * that handler keeps each child's back-reference, the tracker's add and remove records, and
 * cascade-delete subscriptions in step with the collection's contents. A Deleted state change
 * clears the collections, and deserialization suppresses fixup until the graph is complete, then
 * switches tracking on.
 */
namespace Data.Linking.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// IsReference=true makes the serializer keep object identity, so the cycle formed when a
    /// child's back-reference points to this instance is written once and restored as shared
    /// references. The KnownType entries let those related types appear in the serialized graph.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [KnownType(typeof(RecivedDataModify))]
    [KnownType(typeof(MessageTypeAbonent))]
    [KnownType(typeof(RecievedDataCopy))]
    [KnownType(typeof(DataOwner))]
    [KnownType(typeof(Queue))]
    public class MessageType : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// The key property: it may change freely before tracking starts or while the object is in
        /// the Added state, but not once the object is tracked in another state.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public short id
        {
            get
            {
                return _id;
            }
            set
            {
                // Writing the current value is a no-op. For example, setting 5 over 5 returns
                // without checks, notification or state change, even on a tracked Unchanged
                // object.
                if (_id != value)
                {
                    // Reading ChangeTracker creates a tracker if none exists yet. An untracked
                    // object skips this guard. A tracked object that is Unchanged, Modified or
                    // Deleted throws when the value actually differs.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    // Goes through OnPropertyChanged, so besides notifying listeners this can move
                    // the tracker state to Modified.
                    OnPropertyChanged("id");
                }
            }
        }
        private short _id;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string cName
        {
            get
            {
                return _cName;
            }
            set
            {
                // String inequality here compares contents, not references, so assigning an equal
                // string built elsewhere raises no notification and leaves the state alone.
                if (_cName != value)
                {
                    _cName = value;
                    OnPropertyChanged("cName");
                }
            }
        }
        private string _cName;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string cTable
        {
            get
            {
                return _cTable;
            }
            set
            {
                if (_cTable != value)
                {
                    _cTable = value;
                    OnPropertyChanged("cTable");
                }
            }
        }
        private string _cTable;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool lShowInQueue
        {
            get
            {
                return _lShowInQueue;
            }
            set
            {
                if (_lShowInQueue != value)
                {
                    _lShowInQueue = value;
                    OnPropertyChanged("lShowInQueue");
                }
            }
        }
        private bool _lShowInQueue;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string sDataField
        {
            get
            {
                return _sDataField;
            }
            set
            {
                if (_sDataField != value)
                {
                    _sDataField = value;
                    OnPropertyChanged("sDataField");
                }
            }
        }
        private string _sDataField;
    
        /// <summary>
        /// Nullable column: null and a value compare as different, so going from null to 0 or from
        /// 0 to null counts as a change.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<short> nVipType
        {
            get
            {
                return _nVipType;
            }
            set
            {
                // Lifted comparison: two nulls are equal, so setting null over null does nothing.
                if (_nVipType != value)
                {
                    _nVipType = value;
                    OnPropertyChanged("nVipType");
                }
            }
        }
        private Nullable<short> _nVipType;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string cOrderByClause
        {
            get
            {
                return _cOrderByClause;
            }
            set
            {
                if (_cOrderByClause != value)
                {
                    _cOrderByClause = value;
                    OnPropertyChanged("cOrderByClause");
                }
            }
        }
        private string _cOrderByClause;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool lUseTempTable
        {
            get
            {
                return _lUseTempTable;
            }
            set
            {
                if (_lUseTempTable != value)
                {
                    _lUseTempTable = value;
                    OnPropertyChanged("lUseTempTable");
                }
            }
        }
        private bool _lUseTempTable;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Children on the other side of this association. Their MessageType reference is kept
        /// pointing at this instance by FixupDataOwner.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<DataOwner> DataOwner
        {
            get
            {
                // Lazy creation means the getter never returns null, and the fixup handler is
                // attached to every collection created here.
                if (_dataOwner == null)
                {
                    _dataOwner = new TrackableCollection<DataOwner>();
                    _dataOwner.CollectionChanged += FixupDataOwner;
                }
                return _dataOwner;
            }
            set
            {
                // Assigning the same collection instance again does nothing. Only a different
                // instance, or null, goes through the rewiring below.
                if (!ReferenceEquals(_dataOwner, value))
                {
                    // Swapping the whole collection is allowed only before tracking is on, because
                    // a swap raises no CollectionChanged and so no add or remove would be
                    // recorded.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Detaches the old collection first so later edits to it no longer reach this
                    // object, and its items stop receiving this tracker's state changes.
                    if (_dataOwner != null)
                    {
                        _dataOwner.CollectionChanged -= FixupDataOwner;
                        foreach (DataOwner item in _dataOwner)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    // Items already in the assigned collection raise no CollectionChanged, so
                    // their MessageType is not set here. Only later adds and removes go through
                    // FixupDataOwner.
                    _dataOwner = value;
                    // A null value is stored as is, and the next read of the getter replaces it
                    // with a fresh empty collection.
                    if (_dataOwner != null)
                    {
                        _dataOwner.CollectionChanged += FixupDataOwner;
                        foreach (DataOwner item in _dataOwner)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // Notifies listeners without marking the object Modified, unlike the scalar
                    // setters.
                    OnNavigationPropertyChanged("DataOwner");
                }
            }
        }
        private TrackableCollection<DataOwner> _dataOwner;
    
        /// <summary>
        /// Same wiring as DataOwner. Its fixup differs: removing an existing child while tracking
        /// also marks that child deleted.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<MessageTypeAbonent> MessageTypeAbonent
        {
            get
            {
                if (_messageTypeAbonent == null)
                {
                    _messageTypeAbonent = new TrackableCollection<MessageTypeAbonent>();
                    _messageTypeAbonent.CollectionChanged += FixupMessageTypeAbonent;
                }
                return _messageTypeAbonent;
            }
            set
            {
                if (!ReferenceEquals(_messageTypeAbonent, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_messageTypeAbonent != null)
                    {
                        _messageTypeAbonent.CollectionChanged -= FixupMessageTypeAbonent;
                        foreach (MessageTypeAbonent item in _messageTypeAbonent)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _messageTypeAbonent = value;
                    if (_messageTypeAbonent != null)
                    {
                        _messageTypeAbonent.CollectionChanged += FixupMessageTypeAbonent;
                        foreach (MessageTypeAbonent item in _messageTypeAbonent)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("MessageTypeAbonent");
                }
            }
        }
        private TrackableCollection<MessageTypeAbonent> _messageTypeAbonent;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<Queue> Queue
        {
            get
            {
                if (_queue == null)
                {
                    _queue = new TrackableCollection<Queue>();
                    _queue.CollectionChanged += FixupQueue;
                }
                return _queue;
            }
            set
            {
                if (!ReferenceEquals(_queue, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_queue != null)
                    {
                        _queue.CollectionChanged -= FixupQueue;
                        foreach (Queue item in _queue)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _queue = value;
                    if (_queue != null)
                    {
                        _queue.CollectionChanged += FixupQueue;
                        foreach (Queue item in _queue)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("Queue");
                }
            }
        }
        private TrackableCollection<Queue> _queue;
    
        /// <summary>
        /// Second collection of Queue items, tied through each item's MessageType1 instead of
        /// MessageType.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<Queue> Queue1
        {
            get
            {
                if (_queue1 == null)
                {
                    _queue1 = new TrackableCollection<Queue>();
                    _queue1.CollectionChanged += FixupQueue1;
                }
                return _queue1;
            }
            set
            {
                if (!ReferenceEquals(_queue1, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Unlike the other collection setters, no cascade-delete handlers are moved
                    // here, matching FixupQueue1, which never subscribes them.
                    if (_queue1 != null)
                    {
                        _queue1.CollectionChanged -= FixupQueue1;
                    }
                    _queue1 = value;
                    if (_queue1 != null)
                    {
                        _queue1.CollectionChanged += FixupQueue1;
                    }
                    OnNavigationPropertyChanged("Queue1");
                }
            }
        }
        private TrackableCollection<Queue> _queue1;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<RecievedDataCopy> RecievedDataCopy
        {
            get
            {
                if (_recievedDataCopy == null)
                {
                    _recievedDataCopy = new TrackableCollection<RecievedDataCopy>();
                    _recievedDataCopy.CollectionChanged += FixupRecievedDataCopy;
                }
                return _recievedDataCopy;
            }
            set
            {
                if (!ReferenceEquals(_recievedDataCopy, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_recievedDataCopy != null)
                    {
                        _recievedDataCopy.CollectionChanged -= FixupRecievedDataCopy;
                        foreach (RecievedDataCopy item in _recievedDataCopy)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _recievedDataCopy = value;
                    if (_recievedDataCopy != null)
                    {
                        _recievedDataCopy.CollectionChanged += FixupRecievedDataCopy;
                        foreach (RecievedDataCopy item in _recievedDataCopy)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("RecievedDataCopy");
                }
            }
        }
        private TrackableCollection<RecievedDataCopy> _recievedDataCopy;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<RecivedDataModify> RecivedDataModify
        {
            get
            {
                if (_recivedDataModify == null)
                {
                    _recivedDataModify = new TrackableCollection<RecivedDataModify>();
                    _recivedDataModify.CollectionChanged += FixupRecivedDataModify;
                }
                return _recivedDataModify;
            }
            set
            {
                if (!ReferenceEquals(_recivedDataModify, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_recivedDataModify != null)
                    {
                        _recivedDataModify.CollectionChanged -= FixupRecivedDataModify;
                        foreach (RecivedDataModify item in _recivedDataModify)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _recivedDataModify = value;
                    if (_recivedDataModify != null)
                    {
                        _recivedDataModify.CollectionChanged += FixupRecivedDataModify;
                        foreach (RecivedDataModify item in _recivedDataModify)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("RecivedDataModify");
                }
            }
        }
        private TrackableCollection<RecivedDataModify> _recivedDataModify;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Scalar change path: updates tracker state before raising PropertyChanged, so a listener
        /// that reads the state already sees Modified.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged or Modified becomes Modified. Added stays Added so the object is still
            // inserted, and Deleted stays Deleted so an edit cannot revive it.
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
        /// Navigation changes only notify. Their effect on persistence is recorded through the
        /// tracker's collection records in the fixup handlers, not through the object state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit implementation, so handlers attach through an INotifyPropertyChanged reference;
        /// the backing event is private.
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
        /// Held separately so the ObjectStateChanging subscription can be moved when the tracker is
        /// replaced.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Serialized with the entity, so tracking state and recorded collection changes travel
        /// with it.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Lazily creating the tracker hooks HandleObjectStateChanging at the same time, so
                // a Deleted transition always clears navigation collections.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Moves the subscription to the new tracker. Handlers that children registered on the
            // old tracker through HandleCascadeDelete are not moved.
            set
            {
                // Detaching first keeps a discarded tracker from still reaching this object when
                // its state changes.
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
        /// Reacts only to a transition into Deleted; every other state change is ignored here.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True between the two serialization callbacks; every fixup handler checks it and returns
        /// early.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Runs before the serializer fills members, so collections populated during reading skip
        /// fixup and do not overwrite back-references that come from the serialized graph.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserializingAttribute()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Runs after all members are read, so the graph is complete before tracking starts.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on after deserialization, so later key edits throw and later
            // collection edits are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Each collection is read through its getter, so one that was never created is created
        /// empty and then cleared.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            DataOwner.Clear();
            MessageTypeAbonent.Clear();
            Queue.Clear();
            Queue1.Clear();
            RecievedDataCopy.Clear();
            RecivedDataModify.Clear();
        }
    
        /// <summary>
        /// Keeps the DataOwner collection and each child's MessageType in step. It is called for
        /// every CollectionChanged on the current collection.
        /// </summary>
        private void FixupDataOwner(object sender, NotifyCollectionChangedEventArgs e)
        {
            // During deserialization both ends of the association are read from the stream, so
            // running fixup would repeat that work and record changes that did not happen.
            if (IsDeserializing)
            {
                return;
            }
    
            // NewItems is null for events that add nothing, so the check guards the loop rather
            // than an empty list.
            if (e.NewItems != null)
            {
                foreach (DataOwner item in e.NewItems)
                {
                    // The back-reference is set first, whether or not this object is tracked.
                    item.MessageType = this;
                    // The child's tracking starts if it is not already on, so a parent being
                    // tracked implies its newly added children are tracked as well.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The tracker records the item under the collection's property name, so
                        // the add can be replayed when changes are applied.
                        ChangeTracker.RecordAdditionToCollectionProperties("DataOwner", item);
                    }
                    // From here on, each state change of this object's tracker is passed to the
                    // child's HandleCascadeDelete.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (DataOwner item in e.OldItems)
                {
                    // Clears the back-reference only when it still points here. If the child was
                    // already moved to another parent, that link is left alone.
                    if (ReferenceEquals(item.MessageType, this))
                    {
                        item.MessageType = null;
                    }
                    // Untracked objects record nothing and only keep the references consistent.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DataOwner", item);
                    }
                    // Undoes the subscription made on add, so a removed child no longer hears
                    // about this object's deletion.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        private void FixupMessageTypeAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (MessageTypeAbonent item in e.NewItems)
                {
                    item.MessageType = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MessageTypeAbonent", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            // Removal here goes further than in the other fixups: a tracked removal also deletes
            // the child.
            if (e.OldItems != null)
            {
                foreach (MessageTypeAbonent item in e.OldItems)
                {
                    if (ReferenceEquals(item.MessageType, this))
                    {
                        item.MessageType = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MessageTypeAbonent", item);
                        // A child still in Added is not marked deleted, since it was never stored.
                        // For example, a child added and then removed before saving is just
                        // dropped, while a stored child is flagged for deletion.
                        if (item.ChangeTracker.State != ObjectState.Added)
                            item.MarkAsDeleted();
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Fixup for the Queue collection, kept in step through each item's MessageType.
        /// </summary>
        private void FixupQueue(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Queue item in e.NewItems)
                {
                    item.MessageType = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Queue", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Queue item in e.OldItems)
                {
                    if (ReferenceEquals(item.MessageType, this))
                    {
                        item.MessageType = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Queue", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Fixup for Queue1 through each item's MessageType1. Unlike the other handlers it neither
        /// subscribes nor removes HandleCascadeDelete, so a change in this object's state is not
        /// passed on to these items.
        /// </summary>
        private void FixupQueue1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Queue item in e.NewItems)
                {
                    // A Queue item can be in both Queue and Queue1 of the same or different
                    // parents, because the two collections use separate references.
                    item.MessageType1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Queue1", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Queue item in e.OldItems)
                {
                    // As elsewhere, only a back-reference that still points at this object is
                    // cleared on removal.
                    if (ReferenceEquals(item.MessageType1, this))
                    {
                        item.MessageType1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Queue1", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for RecievedDataCopy: sets back-references, records tracked adds and removals, and
        /// moves cascade-delete subscriptions.
        /// </summary>
        private void FixupRecievedDataCopy(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (RecievedDataCopy item in e.NewItems)
                {
                    item.MessageType = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("RecievedDataCopy", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (RecievedDataCopy item in e.OldItems)
                {
                    if (ReferenceEquals(item.MessageType, this))
                    {
                        item.MessageType = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("RecievedDataCopy", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Fixup for RecivedDataModify, following the same pattern. Removal records the change but
        /// does not mark the child deleted.
        /// </summary>
        private void FixupRecivedDataModify(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (RecivedDataModify item in e.NewItems)
                {
                    item.MessageType = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("RecivedDataModify", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (RecivedDataModify item in e.OldItems)
                {
                    if (ReferenceEquals(item.MessageType, this))
                    {
                        item.MessageType = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("RecivedDataModify", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion
    
    }
}
