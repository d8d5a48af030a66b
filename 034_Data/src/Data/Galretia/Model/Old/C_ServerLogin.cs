/*
 * Holds one server login record as a serializable entity: a string key `id`, a set of scalar
 * settings, and four child collections of related entities, all wired to an `ObjectChangeTracker`.
 * Scalar setters move the tracker to Modified and raise PropertyChanged. Adding or removing a
 * child fires that collection's fixup handler, which sets the child's back-reference to this
 * login, starts tracking on the child, passes the change to the tracker and hooks the child's
 * cascade-delete handler. When the tracker moves to Deleted, all four collections are emptied.
 * Deserialization hooks switch fixup off while the serializer fills members and turn tracking on
 * once it finishes.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// `IsReference=true` makes the data-contract serializer write each object once and refer back
    /// to it afterwards, so a login and the children pointing back at it can round-trip as a graph
    /// with cycles. The `KnownType` list names the related entity types that may appear in that
    /// graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(C_ServerLogin))]
    [KnownType(typeof(C_Queue))]
    [KnownType(typeof(C_RecievedDataCopy))]
    [KnownType(typeof(C_ServerLoginChannel))]
    [KnownType(typeof(C_ServerLoginAbonent))]
    public class C_ServerLogin: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property. Equals and GetHashCode are built from it, so changing it on an object
        /// already stored in a hash set or dictionary moves it to a different bucket.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // A key change is allowed only while tracking is off or the object is still
                    // Added. For example, on a tracked login in Unchanged state, setting `id` from
                    // "A" to "B" throws, while the same assignment on a new Added login goes
                    // through.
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
        public System.DateTime dDateCreated
        {
            get { return _dDateCreated; }
            set
            {
                // The same-value guard appears in every scalar setter of this class. Assigning the
                // current value raises no event and leaves the tracker state as it is.
                if (_dDateCreated != value)
                {
                    _dDateCreated = value;
                    OnPropertyChanged("dDateCreated");
                }
            }
        }
        private System.DateTime _dDateCreated;
    
        [DataMember]
        public string cAbonentID
        {
            get { return _cAbonentID; }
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
    
        /// <summary>
        /// This value and the two byte fields below it hold 0 to 255. A cast from a wider integer
        /// wraps silently unless it runs in a checked context.
        /// </summary>
        [DataMember]
        public byte nTypeOfSend
        {
            get { return _nTypeOfSend; }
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
    
        [DataMember]
        public byte nTypeOfSendLimit
        {
            get { return _nTypeOfSendLimit; }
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
    
        [DataMember]
        public byte nSendCount
        {
            get { return _nSendCount; }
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
    
        /// <summary>
        /// Short range is -32768 to 32767.
        /// </summary>
        [DataMember]
        public short nMaxSendTime
        {
            get { return _nMaxSendTime; }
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
    
        [DataMember]
        public string cHost
        {
            get { return _cHost; }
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
    
        [DataMember]
        public System.DateTime dLastLogin
        {
            get { return _dLastLogin; }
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
    
        [DataMember]
        public bool lSendWhenBecomePossible
        {
            get { return _lSendWhenBecomePossible; }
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
    
        [DataMember]
        public bool lMain
        {
            get { return _lMain; }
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
    
        [DataMember]
        public string cUserID
        {
            get { return _cUserID; }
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

        /// <summary>
        /// When both ids are set, equality is by `id`. Otherwise, or while this object is being
        /// deserialized, it falls back to reference equality, because the key may not have been
        /// read yet.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as C_ServerLogin;
    
            // Anything that is not a C_ServerLogin, including null, goes through `base.Equals`,
            // which for null returns false.
            if (other == null || this.IsDeserializing)
                return base.Equals(obj);
            if (this.id == null)
            return base.Equals(obj);
    
            // String.Equals compares ordinally and is case-sensitive, so "abc" and "ABC" are
            // different logins. If `other.id` is null, the result is false.
            return this.id.Equals(other.id);
        }
    
        /// <summary>
        /// Must agree with Equals. Equal non-null ids give equal hashes, and a null id falls back
        /// to the per-instance hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.id == null)
                return base.GetHashCode();
    
            return this.id.GetHashCode();
        }
    	
        #endregion
        #region Navigation Properties
        
        /// <summary>
        /// Child collection of C_Queue items. The getter creates it on first read, so it never
        /// returns null, and it subscribes FixupC_Queue so every add or remove keeps the child's
        /// back-reference and the tracker in step.
        /// </summary>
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
                if (!ReferenceEquals(_c_Queue, value))
                {
                    // Swapping the whole collection is only allowed while tracking is off. With
                    // tracking on, changes must go through Add/Remove so that the fixup handler
                    // sees each one.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // Unhooks the old collection and each of its items from this login's tracker,
                    // so the items no longer cascade-delete with it.
                    if (_c_Queue != null)
                    {
                        _c_Queue.CollectionChanged -= FixupC_Queue;
                        foreach (var item in _c_Queue)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_Queue = value;
                    // Items already in the new collection get their cascade-delete handler hooked,
                    // but their back-reference is not set here. FixupC_Queue only runs on later
                    // CollectionChanged events.
                    if (_c_Queue != null)
                    {
                        _c_Queue.CollectionChanged += FixupC_Queue;
                        foreach (var item in _c_Queue)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // Raises PropertyChanged without touching the tracker state, unlike
                    // OnPropertyChanged.
                    OnNavigationPropertyChanged("C_Queue");
                }
            }
        }
        private TrackableCollection<C_Queue> _c_Queue;
    
        /// <summary>
        /// Same lazy creation, swap rule and handler wiring as C_Queue, using
        /// FixupC_RecievedDataCopy.
        /// </summary>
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
        private TrackableCollection<C_RecievedDataCopy> _c_RecievedDataCopy;
    
        /// <summary>
        /// Same pattern as C_Queue. Its fixup handler also calls MarkAsDeleted on removed children
        /// that were not newly Added.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_ServerLoginChannel> C_ServerLoginChannel
        {
            get
            {
                if (_c_ServerLoginChannel == null)
                {
                    _c_ServerLoginChannel = new TrackableCollection<C_ServerLoginChannel>();
                    _c_ServerLoginChannel.CollectionChanged += FixupC_ServerLoginChannel;
                }
                return _c_ServerLoginChannel;
            }
            set
            {
                if (!ReferenceEquals(_c_ServerLoginChannel, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_c_ServerLoginChannel != null)
                    {
                        _c_ServerLoginChannel.CollectionChanged -= FixupC_ServerLoginChannel;
                        foreach (var item in _c_ServerLoginChannel)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_ServerLoginChannel = value;
                    if (_c_ServerLoginChannel != null)
                    {
                        _c_ServerLoginChannel.CollectionChanged += FixupC_ServerLoginChannel;
                        foreach (var item in _c_ServerLoginChannel)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_ServerLoginChannel");
                }
            }
        }
        private TrackableCollection<C_ServerLoginChannel> _c_ServerLoginChannel;
    
        /// <summary>
        /// Same pattern as C_ServerLoginChannel. Removing a non-Added child under tracking marks
        /// that child deleted.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_ServerLoginAbonent> C_ServerLoginAbonent
        {
            get
            {
                if (_c_ServerLoginAbonent == null)
                {
                    _c_ServerLoginAbonent = new TrackableCollection<C_ServerLoginAbonent>();
                    _c_ServerLoginAbonent.CollectionChanged += FixupC_ServerLoginAbonent;
                }
                return _c_ServerLoginAbonent;
            }
            set
            {
                if (!ReferenceEquals(_c_ServerLoginAbonent, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_c_ServerLoginAbonent != null)
                    {
                        _c_ServerLoginAbonent.CollectionChanged -= FixupC_ServerLoginAbonent;
                        foreach (var item in _c_ServerLoginAbonent)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_ServerLoginAbonent = value;
                    if (_c_ServerLoginAbonent != null)
                    {
                        _c_ServerLoginAbonent.CollectionChanged += FixupC_ServerLoginAbonent;
                        foreach (var item in _c_ServerLoginAbonent)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_ServerLoginAbonent");
                }
            }
        }
        private TrackableCollection<C_ServerLoginAbonent> _c_ServerLoginAbonent;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Called by every scalar setter after the value is stored, so listeners read the new
        /// value.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged or Modified becomes Modified. Added and Deleted are kept, so a new object
            // stays an insert and a deleted one stays a delete. This runs even when tracking is
            // disabled.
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
        /// Used for navigation changes, which the fixup methods report to the tracker on their own.
        /// This method therefore only notifies listeners.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The event is implemented explicitly, so subscribers must go through the
        /// INotifyPropertyChanged interface. The private event field is what gets raised.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    	    
        /// <summary>
        /// Serialized with the entity so state and recorded changes travel with it. The getter
        /// creates a tracker on first use, so it is never null through this property.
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
                // Moves the Deleted-state handler from the old tracker to the new one, so a
                // replaced tracker stops driving this object.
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
        /// When the tracker is about to enter Deleted, all four child collections are emptied.
        /// Their fixup handlers then detach the children.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
    	#endregion
    	#region Serialization Handling
    	/// <summary>
    	/// True only between OnDeserializingMethod and OnDeserializedMethod. Fixup handlers and
    	/// Equals check it to skip graph wiring and key-based equality while members are only
    	/// partly assigned.
    	/// </summary>
    	protected bool IsDeserializing { get; private set; }
    	
            
            /// <summary>
            /// Runs before the serializer assigns any member, so collection events raised while
            /// filling the collections are ignored by the fixup handlers.
            /// </summary>
            [OnDeserializing]
    	public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    	
    	[OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on only after deserialization, so key setters and navigation
            // swaps are guarded from this point on.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    	#endregion
    	#region ClearNavigationProperties
    	/// <summary>
    	/// Each Clear raises CollectionChanged on that collection, and the matching fixup handler
    	/// decides what happens to the removed children.
    	/// </summary>
    	protected virtual void ClearNavigationProperties()
        {
            this.C_Queue.Clear();
            this.C_RecievedDataCopy.Clear();
            this.C_ServerLoginChannel.Clear();
            this.C_ServerLoginAbonent.Clear();
        }
        #endregion
    	#region Association Fixup
    	
        /// <summary>
        /// Handles CollectionChanged for C_Queue. Returns early while deserializing, then processes
        /// added items before removed items.
        /// </summary>
        private void FixupC_Queue(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // A Move only reorders the list and changes no membership, so there is nothing to fix
            // up.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_Queue item in e.NewItems)
                {
                    // Points the child back at this login, so both ends of the link agree no
                    // matter which end was changed.
                    item.C_ServerLogin = this;
                    // Under tracking, a child that is not yet tracked is started before the
                    // addition is recorded, so later edits to it are also captured.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_Queue", item);
                    }
                    // Subscribes the child to this login's state changes so it hears when the
                    // login is deleted. The removal branch takes the handler off again.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_Queue item in e.OldItems)
                {
                    // Clears the back-reference only if it still points here. A child that has
                    // already been assigned to another login keeps that link.
                    if (ReferenceEquals(item.C_ServerLogin, this))
                    {
                        item.C_ServerLogin = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_Queue", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupC_Queue, applied to the C_RecievedDataCopy collection. A removed
        /// child is unlinked and its removal recorded, but it is not marked deleted.
        /// </summary>
        private void FixupC_RecievedDataCopy(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_RecievedDataCopy item in e.NewItems)
                {
                    item.C_ServerLogin = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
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
                    if (ReferenceEquals(item.C_ServerLogin, this))
                    {
                        item.C_ServerLogin = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_RecievedDataCopy", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same as FixupC_Queue for additions. On removal under tracking, it also deletes the
        /// child.
        /// </summary>
        private void FixupC_ServerLoginChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_ServerLoginChannel item in e.NewItems)
                {
                    item.C_ServerLogin = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_ServerLoginChannel", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_ServerLoginChannel item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_ServerLogin, this))
                    {
                        item.C_ServerLogin = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_ServerLoginChannel", item);
                        // A child in Added state was never stored, so it is only dropped. Any
                        // other state is marked deleted, so removing a tracked channel from this
                        // collection deletes it.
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
        /// Mirrors FixupC_ServerLoginChannel. Removing a tracked, non-Added C_ServerLoginAbonent
        /// marks it deleted. C_ServerLoginAbonent.ClearNavigationProperties reaches this path when
        /// that entry is itself deleted.
        /// </summary>
        private void FixupC_ServerLoginAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_ServerLoginAbonent item in e.NewItems)
                {
                    item.C_ServerLogin = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_ServerLoginAbonent", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_ServerLoginAbonent item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_ServerLogin, this))
                    {
                        item.C_ServerLogin = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_ServerLoginAbonent", item);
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
    }
}
