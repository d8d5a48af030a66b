/*
 * Defines two self-tracking entities, ServerLogin and ServerLoginAbonent, as data contracts that
 * keep object references when serialized. ServerLogin owns four child collections that are created
 * on first read. Each collection's change event runs a fixup handler, which sets the child's
 * back-reference, records additions and removals on ServerLogin's ChangeTracker, and hooks the
 * child's cascade-delete handler to ServerLogin's state changes. ServerLoginAbonent holds Abonent
 * and ServerLogin references plus the matching key strings: assigning a reference adds the item to
 * the parent's collection and copies the parent id into the key, and changing a key drops a
 * reference that no longer matches. While deserialization runs, a flag turns all fixup off;
 * tracking is switched on once it ends.
 */
namespace Data.Linking.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;

    
    /// <summary>
    /// There are no comments for ServerLogin in the schema.
    /// </summary>
    /// <KeyProperties>
    /// id
    /// </KeyProperties>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [KnownType(typeof(ServerLoginAbonent))]
    [KnownType(typeof(Queue))]
    [KnownType(typeof(RecievedDataCopy))]
    [KnownType(typeof(ServerLoginChannel))]
    public class ServerLogin: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property, listed in KeyProperties above. Strings compare by value, so assigning an
        /// equal string does nothing. Once tracking is on, a different value throws unless the
        /// entity is still Added.
        /// </summary>
        [DataMember()]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    // OnPropertyChanged also moves the entity to Modified from any state other
                    // than Added or Deleted. The same holds for every scalar setter below.
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMember()]
        public System.DateTime dDateCreated
        {
            get
            {
                return _dDateCreated;
            }
            set
            {
                // As in every scalar setter here, assigning the current value returns early, so it
                // neither raises PropertyChanged nor marks the entity Modified.
                if (_dDateCreated != value)
                {
                    _dDateCreated = value;
                    OnPropertyChanged("dDateCreated");
                }
            }
        }
        private System.DateTime _dDateCreated;
    
        [DataMember()]
        public string cAbonentID
        {
            get
            {
                return _cAbonentID;
            }
            set
            {
                if (_cAbonentID != value)
                {
                    _cAbonentID = value;
                    OnPropertyChanged("cAbonentID");
                }
            }
        }
        private string _cAbonentID;
    
        [DataMember()]
        public byte nTypeOfSend
        {
            get
            {
                return _nTypeOfSend;
            }
            set
            {
                if (_nTypeOfSend != value)
                {
                    _nTypeOfSend = value;
                    OnPropertyChanged("nTypeOfSend");
                }
            }
        }
        private byte _nTypeOfSend;
    
        [DataMember()]
        public byte nTypeOfSendLimit
        {
            get
            {
                return _nTypeOfSendLimit;
            }
            set
            {
                if (_nTypeOfSendLimit != value)
                {
                    _nTypeOfSendLimit = value;
                    OnPropertyChanged("nTypeOfSendLimit");
                }
            }
        }
        private byte _nTypeOfSendLimit;
    
        [DataMember()]
        public byte nSendCount
        {
            get
            {
                return _nSendCount;
            }
            set
            {
                if (_nSendCount != value)
                {
                    _nSendCount = value;
                    OnPropertyChanged("nSendCount");
                }
            }
        }
        private byte _nSendCount;
    
        [DataMember()]
        public short nMaxSendTime
        {
            get
            {
                return _nMaxSendTime;
            }
            set
            {
                if (_nMaxSendTime != value)
                {
                    _nMaxSendTime = value;
                    OnPropertyChanged("nMaxSendTime");
                }
            }
        }
        private short _nMaxSendTime;
    
        [DataMember()]
        public string cHost
        {
            get
            {
                return _cHost;
            }
            set
            {
                if (_cHost != value)
                {
                    _cHost = value;
                    OnPropertyChanged("cHost");
                }
            }
        }
        private string _cHost;
    
        [DataMember()]
        public System.DateTime dLastLogin
        {
            get
            {
                return _dLastLogin;
            }
            set
            {
                if (_dLastLogin != value)
                {
                    _dLastLogin = value;
                    OnPropertyChanged("dLastLogin");
                }
            }
        }
        private System.DateTime _dLastLogin;
    
        [DataMember()]
        public bool lSendWhenBecomePossible
        {
            get
            {
                return _lSendWhenBecomePossible;
            }
            set
            {
                if (_lSendWhenBecomePossible != value)
                {
                    _lSendWhenBecomePossible = value;
                    OnPropertyChanged("lSendWhenBecomePossible");
                }
            }
        }
        private bool _lSendWhenBecomePossible;
    
        [DataMember()]
        public bool lMain
        {
            get
            {
                return _lMain;
            }
            set
            {
                if (_lMain != value)
                {
                    _lMain = value;
                    OnPropertyChanged("lMain");
                }
            }
        }
        private bool _lMain;
    
        [DataMember()]
        public string cUserID
        {
            get
            {
                return _cUserID;
            }
            set
            {
                if (_cUserID != value)
                {
                    _cUserID = value;
                    OnPropertyChanged("cUserID");
                }
            }
        }
        private string _cUserID;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Created on first read with FixupQueue attached, so any read, including
        /// ClearNavigationProperties, creates an empty collection if none exists. Adding to this
        /// collection is how a Queue gets attached to this ServerLogin.
        /// </summary>
        [DataMember()]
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
                // Only a different collection instance counts as a change. Assigning the same
                // instance leaves all subscriptions untouched.
                if (!ReferenceEquals(_queue, value))
                {
                    // Swapping a whole collection records no additions or removals, so it is
                    // allowed only while tracking is off, for example before OnDeserializedMethod
                    // turns tracking on.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Detaches the outgoing collection: its fixup handler and every member's
                    // cascade-delete subscription are removed from this entity.
                    if (_queue != null)
                    {
                        _queue.CollectionChanged -= FixupQueue;
                        foreach(var item in _queue)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    // Items already in the incoming collection do not pass through FixupQueue, so
                    // their ServerLogin back-reference stays as it was. Only their cascade-delete
                    // handlers get wired to this entity's tracker.
                    _queue = value;
                    if (_queue != null)
                    {
                        _queue.CollectionChanged += FixupQueue;
                        foreach (var item in _queue)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // Uses OnNavigationPropertyChanged, which notifies listeners without marking
                    // this entity Modified.
                    OnNavigationPropertyChanged("Queue");
                }
            }
        }
        private TrackableCollection<Queue> _queue;
    
        /// <summary>
        /// Same lazy creation and swap rules as Queue, wired to FixupRecievedDataCopy. Removing an
        /// item only detaches it.
        /// </summary>
        [DataMember()]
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
                        foreach(var item in _recievedDataCopy)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _recievedDataCopy = value;
                    if (_recievedDataCopy != null)
                    {
                        _recievedDataCopy.CollectionChanged += FixupRecievedDataCopy;
                        foreach (var item in _recievedDataCopy)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("RecievedDataCopy");
                }
            }
        }
        private TrackableCollection<RecievedDataCopy> _recievedDataCopy;
    
        /// <summary>
        /// Same lazy creation and swap rules as Queue, wired to FixupServerLoginChannel. Removing
        /// an item while tracking also marks it deleted.
        /// </summary>
        [DataMember()]
        public TrackableCollection<ServerLoginChannel> ServerLoginChannel
        {
            get
            {
                if (_serverLoginChannel == null)
                {
                    _serverLoginChannel = new TrackableCollection<ServerLoginChannel>();
                    _serverLoginChannel.CollectionChanged += FixupServerLoginChannel;
                }
                return _serverLoginChannel;
            }
            set
            {
                if (!ReferenceEquals(_serverLoginChannel, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_serverLoginChannel != null)
                    {
                        _serverLoginChannel.CollectionChanged -= FixupServerLoginChannel;
                        foreach(var item in _serverLoginChannel)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _serverLoginChannel = value;
                    if (_serverLoginChannel != null)
                    {
                        _serverLoginChannel.CollectionChanged += FixupServerLoginChannel;
                        foreach (var item in _serverLoginChannel)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("ServerLoginChannel");
                }
            }
        }
        private TrackableCollection<ServerLoginChannel> _serverLoginChannel;
    
        /// <summary>
        /// Same lazy creation and swap rules as Queue, wired to FixupServerLoginAbonent. Items
        /// removed while tracking are marked deleted, and items added get their cServerLoginID set
        /// from this id.
        /// </summary>
        [DataMember()]
        public TrackableCollection<ServerLoginAbonent> ServerLoginAbonent
        {
            get
            {
                if (_serverLoginAbonent == null)
                {
                    _serverLoginAbonent = new TrackableCollection<ServerLoginAbonent>();
                    _serverLoginAbonent.CollectionChanged += FixupServerLoginAbonent;
                }
                return _serverLoginAbonent;
            }
            set
            {
                if (!ReferenceEquals(_serverLoginAbonent, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_serverLoginAbonent != null)
                    {
                        _serverLoginAbonent.CollectionChanged -= FixupServerLoginAbonent;
                        foreach(var item in _serverLoginAbonent)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _serverLoginAbonent = value;
                    if (_serverLoginAbonent != null)
                    {
                        _serverLoginAbonent.CollectionChanged += FixupServerLoginAbonent;
                        foreach (var item in _serverLoginAbonent)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("ServerLoginAbonent");
                }
            }
        }
        private TrackableCollection<ServerLoginAbonent> _serverLoginAbonent;

        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Reading ChangeTracker here creates a tracker if none exists. The state check does not
        /// test ChangeTrackingEnabled, so an Unchanged entity becomes Modified even when tracking
        /// is off. Added and Deleted are left as they are, so editing an Added entity keeps it
        /// Added.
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
        /// Only raises PropertyChanged. Relationship changes are recorded by the fixup handlers
        /// instead of through a Modified state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so listeners must subscribe through an INotifyPropertyChanged
        /// reference. Both notification helpers raise the private backing event.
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
    
        #endregion
    
        #region IObjectWithChangeTracker Members
    
        /// <summary>
        /// Created on first read with HandleObjectStateChanging attached. A tracker assigned
        /// through the setter gets the handler moved onto it. After null is assigned, the next read
        /// creates a fresh tracker.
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
        /// When this entity's tracker reports a move to Deleted, every child collection is emptied
        /// so the fixup handlers detach the children.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Clears the navigation properties.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Each Clear goes through CollectionChanged to the matching Fixup handler. For every
            // removal the collection reports, that handler clears the back-reference and records
            // the removal while tracking; for ServerLoginChannel and ServerLoginAbonent it also
            // marks the child deleted.
            Queue.Clear();
            RecievedDataCopy.Clear();
            ServerLoginChannel.Clear();
            ServerLoginAbonent.Clear();
        }

        #region Association Fixup
    
        /// <summary>
        /// Keeps both ends of the ServerLogin–Queue relationship in step whenever the Queue
        /// collection changes, and keeps this entity's tracker records and cascade subscriptions
        /// matching the membership.
        /// </summary>
        private void FixupQueue(object sender, NotifyCollectionChangedEventArgs e)
        {
            // During deserialization membership changes are ignored: no back-reference, tracking
            // record or cascade subscription is made for them.
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Queue item in e.NewItems)
                {
                    // Points the new child at this entity, so an item that was added directly to
                    // the collection gets its parent reference set.
                    item.ServerLogin = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A tracking parent brings an untracked child into tracking before
                        // recording the addition under the property name "Queue".
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Queue", item);
                    }
                    // Subscribed whether or not tracking is on. When this entity's tracker raises
                    // ObjectStateChanging, the child's HandleCascadeDelete is called with the same
                    // event arguments.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Queue item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. A child already
                    // moved to another ServerLogin keeps its new parent.
                    if (ReferenceEquals(item.ServerLogin, this))
                    {
                        item.ServerLogin = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Queue", item);
                    }
                    // Unsubscribing stops any later state change of this entity from reaching the
                    // removed child.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupQueue, for the RecievedDataCopy collection. Removed items are detached
        /// and recorded but not marked deleted.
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
                    item.ServerLogin = this;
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
                    if (ReferenceEquals(item.ServerLogin, this))
                    {
                        item.ServerLogin = null;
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
        /// Same flow as FixupQueue for ServerLoginChannel, except that a removal while tracking
        /// also marks the child deleted.
        /// </summary>
        private void FixupServerLoginChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ServerLoginChannel item in e.NewItems)
                {
                    item.ServerLogin = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ServerLoginChannel", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ServerLoginChannel item in e.OldItems)
                {
                    if (ReferenceEquals(item.ServerLogin, this))
                    {
                        item.ServerLogin = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ServerLoginChannel", item);
                        // A removed child that is not Added is marked deleted. An Added child
                        // keeps its state.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same flow as FixupQueue for ServerLoginAbonent, whose key includes cServerLoginID. Here
        /// the fixup on the item's side is visible, and removal while tracking deletes the item.
        /// </summary>
        private void FixupServerLoginAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ServerLoginAbonent item in e.NewItems)
                {
                    // This runs the item's ServerLogin setter and FixupServerLogin. That fixup
                    // finds the item already in this collection, so it is not added twice, and it
                    // copies this id into cServerLoginID. Example: an untracked item with
                    // cServerLoginID "x" added to a ServerLogin with id "y" ends with
                    // cServerLoginID "y". A tracked, non-Added item whose key differs throws in
                    // that setter instead.
                    item.ServerLogin = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ServerLoginAbonent", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ServerLoginAbonent item in e.OldItems)
                {
                    // Setting null runs the item's FixupServerLogin with this entity as the
                    // previous value. The item is already gone from this collection, so that fixup
                    // does not remove it again.
                    if (ReferenceEquals(item.ServerLogin, this))
                    {
                        item.ServerLogin = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ServerLoginAbonent", item);
                        // Removing the reference does not clear the item's cServerLoginID. Under
                        // tracking, an item that was not Added is marked deleted rather than left
                        // orphaned with that key.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        #endregion
    
        /// <summary>
        /// Ensures that the object exits the tracking state properly when deserialization completes.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any data member is assigned, so the fixup handlers return early and the
            // key setters skip their reference checks for the rest of deserialization.
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Ensures that the object exits the tracking state properly when deserialization completes.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // From here on, collection setters throw and later edits are recorded. The flag is
            // cleared first, so fixup handlers run for changes made after this point.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Only the two serialization callbacks change this flag. Every fixup handler checks it
        /// first.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #endregion
    
    }
    
    /// <summary>
    /// There are no comments for ServerLoginAbonent in the schema.
    /// </summary>
    /// <KeyProperties>
    /// cServerLoginID, idAbonent
    /// </KeyProperties>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [KnownType(typeof(Abonent))]
    [KnownType(typeof(ServerLogin))]
    public class ServerLoginAbonent: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// First part of the composite key, together with idAbonent. It is guarded like
        /// ServerLogin.id: once tracking is on, only an Added item may change it.
        /// </summary>
        [DataMember()]
        public string cServerLoginID
        {
            get
            {
                return _cServerLoginID;
            }
            set
            {
                if (_cServerLoginID != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'cServerLoginID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Outside deserialization, a key that no longer matches the referenced
                    // ServerLogin drops the reference, so the key and the navigation never
                    // disagree. Example: with ServerLogin.id "A", assigning "B" sets ServerLogin
                    // to null and FixupServerLogin removes this item from A's collection;
                    // assigning "A" changes nothing.
                    if (!IsDeserializing)
                    {
                        // When FixupServerLogin copies ServerLogin.id into this key, the ids
                        // already match here, so the reference is kept and the two setters do not
                        // loop.
                        if (ServerLogin != null && ServerLogin.id != value)
                        {
                            ServerLogin = null;
                        }
                    }
                    _cServerLoginID = value;
                    OnPropertyChanged("cServerLoginID");
                }
            }
        }
        private string _cServerLoginID;
    
        [DataMember()]
        public string idAbonent
        {
            get
            {
                return _idAbonent;
            }
            set
            {
                if (_idAbonent != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'idAbonent' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Same rule as for cServerLoginID, applied to the Abonent reference. A
                    // mismatched idAbonent drops Abonent, and FixupAbonent then removes this item
                    // from that Abonent's collection.
                    if (!IsDeserializing)
                    {
                        if (Abonent != null && Abonent.id != value)
                        {
                            Abonent = null;
                        }
                    }
                    _idAbonent = value;
                    OnPropertyChanged("idAbonent");
                }
            }
        }
        private string _idAbonent;
    
        [DataMember()]
        public bool lState
        {
            get
            {
                return _lState;
            }
            set
            {
                if (_lState != value)
                {
                    _lState = value;
                    OnPropertyChanged("lState");
                }
            }
        }
        private bool _lState;
    
        /// <summary>
        /// Not in the KeyProperties list, so unlike the two key strings it can change in any state.
        /// It only marks the item Modified.
        /// </summary>
        [DataMember()]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private int _id;
    
        [DataMember()]
        public byte nSortOrder
        {
            get
            {
                return _nSortOrder;
            }
            set
            {
                if (_nSortOrder != value)
                {
                    _nSortOrder = value;
                    OnPropertyChanged("nSortOrder");
                }
            }
        }
        private byte _nSortOrder;
    
        [DataMember()]
        public bool lSelected
        {
            get
            {
                return _lSelected;
            }
            set
            {
                if (_lSelected != value)
                {
                    _lSelected = value;
                    OnPropertyChanged("lSelected");
                }
            }
        }
        private bool _lSelected;

        #endregion
        #region Navigation Properties
    
        [DataMember()]
        public Abonent Abonent
        {
            get
            {
                return _abonent;
            }
            set
            {
                if (!ReferenceEquals(_abonent, value))
                {
                    // Once tracked and not Added, the reference may be cleared or pointed at an
                    // Abonent whose id equals idAbonent, but not at one that would change the key.
                    // Example: with idAbonent "5", another Abonent with id "5" or null is
                    // accepted, and one with id "6" throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && idAbonent != value.id )
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    // The field is updated before FixupAbonent runs. The fixup reads the new
                    // reference from the property and gets the old one as its argument; the
                    // notification is raised only after both sides agree.
                    var previousValue = _abonent;
                    _abonent = value;
                    FixupAbonent(previousValue);
                    OnNavigationPropertyChanged("Abonent");
                }
            }
        }
        private Abonent _abonent;
    
        [DataMember()]
        public ServerLogin ServerLogin
        {
            get
            {
                return _serverLogin;
            }
            set
            {
                if (!ReferenceEquals(_serverLogin, value))
                {
                    // Same identifying-relationship rule as Abonent, compared against
                    // cServerLoginID.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && value != null && cServerLoginID != value.id )
                    {
                        throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                    }
                    var previousValue = _serverLogin;
                    _serverLogin = value;
                    FixupServerLogin(previousValue);
                    OnNavigationPropertyChanged("ServerLogin");
                }
            }
        }
        private ServerLogin _serverLogin;

        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Same state rule as ServerLogin.OnPropertyChanged. Key values copied in by a fixup also
        /// pass through here and mark a non-Added item Modified.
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
        /// Explicit implementation, as on ServerLogin: subscribe through an INotifyPropertyChanged
        /// reference.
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
    
        #endregion
    
        #region IObjectWithChangeTracker Members
    
        /// <summary>
        /// Lazily created and handler-wired exactly as ServerLogin.ChangeTracker.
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
        /// When this item moves to Deleted, both references are cleared, so it leaves the
        /// collections of the Abonent and ServerLogin it pointed to.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// FixupServerLoginAbonent subscribes this handler to the owning ServerLogin's tracker, so
        /// it reacts to the parent's transition, not this item's. A parent moving to Deleted marks
        /// this item deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// Clears the navigation properties.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Null always passes the setters' identifying-relationship check. Each assignment runs
            // the fixup that removes this item from the old parent's collection and records the
            // original reference while tracking.
            Abonent = null;
            ServerLogin = null;
        }

        #region Association Fixup
    
        /// <summary>
        /// Brings the Abonent side and idAbonent in line with the new reference, and records the
        /// change while tracking. It returns early during deserialization.
        /// </summary>
        private void FixupAbonent(Abonent previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks skip a Remove or Add that the collection side has already done,
            // which stops the two fixups from calling each other again.
            if (previousValue != null && previousValue.ServerLoginAbonent.Contains(this))
            {
                previousValue.ServerLoginAbonent.Remove(this);
            }
    
            if (Abonent != null)
            {
                if (!Abonent.ServerLoginAbonent.Contains(this))
                {
                    Abonent.ServerLoginAbonent.Add(this);
                }
                // Copies the parent's id into the key; the idAbonent setter then sees a matching
                // Abonent and keeps the reference. For a tracked item that is not Added, the
                // setter's guard has already required equal ids, so this only writes for Added or
                // untracked items.
                if (idAbonent != Abonent.id)
                {
                    idAbonent = Abonent.id;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original removes the entry, so a change followed by
                // its undo leaves no original value. Example: switching A to B records A;
                // switching B back to A finds A equal to the current Abonent and removes
                // "Abonent".
                if (ChangeTracker.OriginalValues.ContainsKey("Abonent")
                    && ChangeTracker.OriginalValues["Abonent"] == Abonent)
                {
                    ChangeTracker.OriginalValues.Remove("Abonent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Abonent", previousValue);
                }
                // A tracking dependent also starts tracking on the Abonent it now points to.
                if (Abonent != null && !Abonent.ChangeTracker.ChangeTrackingEnabled)
                {
                    Abonent.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirror of FixupAbonent for the ServerLogin reference and cServerLoginID.
        /// </summary>
        private void FixupServerLogin(ServerLogin previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Removing this item runs the previous parent's FixupServerLoginAbonent. That handler
            // leaves the back-reference alone because it has already been replaced. If that parent
            // is tracking and this item is not Added, the removal marks this item deleted.
            if (previousValue != null && previousValue.ServerLoginAbonent.Contains(this))
            {
                previousValue.ServerLoginAbonent.Remove(this);
            }
    
            if (ServerLogin != null)
            {
                if (!ServerLogin.ServerLoginAbonent.Contains(this))
                {
                    ServerLogin.ServerLoginAbonent.Add(this);
                }
                // Like idAbonent above, this write only happens when this item is Added or
                // untracked. The cServerLoginID setter then keeps the reference, because the ids
                // now match.
                if(cServerLoginID != ServerLogin.id)
                {
                    cServerLoginID = ServerLogin.id;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same revert rule as for "Abonent": restoring the original ServerLogin removes
                // its original-value entry.
                if (ChangeTracker.OriginalValues.ContainsKey("ServerLogin")
                    && ChangeTracker.OriginalValues["ServerLogin"] == ServerLogin)
                {
                    ChangeTracker.OriginalValues.Remove("ServerLogin");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ServerLogin", previousValue);
                }
                // A tracking dependent brings its new ServerLogin into tracking.
                if (ServerLogin != null && !ServerLogin.ChangeTracker.ChangeTrackingEnabled)
                {
                    ServerLogin.StartTracking();
                }
            }
        }

        #endregion
    
        /// <summary>
        /// Ensures that the object exits the tracking state properly when deserialization completes.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before members are assigned, so the fixups and key-setter checks stay inactive
            // while both sides of each relationship are being filled in.
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Ensures that the object exits the tracking state properly when deserialization completes.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only after deserialization has finished, so key and reference
            // assignments made while reading are not recorded or rejected.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Only the serialization callbacks change this flag. FixupAbonent, FixupServerLogin and
        /// both key setters check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #endregion
    
    }
}
