/*
 * Represents a queued message as a self-tracking entity keyed by a string id, with two message
 * type references and child collections of channels and parts. Scalar setters raise changes that
 * mark the tracker Modified, and the id is locked while tracked unless the object is Added. Both
 * message type references share the single nMessageType value, and each reference fixup copies its
 * type's id into it. The collection fixups point each child's C_Queue back at this queue, record
 * additions and removals, and hook the child's HandleCascadeDelete so that deleting the queue
 * deletes its channels and parts.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [KnownType(typeof(C_MessageType))]
    [KnownType(typeof(C_QueuePart))]
    [DataContract(IsReference=true)]
    [KnownType(typeof(C_QueueChannel))]
    public class C_Queue: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
        /// <summary>
        /// Key of the queue entry; an untracked or Added object may change it, any other tracked
        /// state throws.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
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
        /// Plain scalar: any state may change it, and only a different value reaches
        /// OnPropertyChanged.
        /// </summary>
        [DataMember]
        public System.DateTime dDateAdd
        {
            get { return _dDateAdd; }
            set
            {
                if (_dDateAdd != value)
                {
                    _dDateAdd = value;
                    OnPropertyChanged("dDateAdd");
                }
            }
        }
        private System.DateTime _dDateAdd;
    
        [DataMember]
        public string cKeyID
        {
            get { return _cKeyID; }
            set
            {
                if (_cKeyID != value)
                {
                    _cKeyID = value;
                    OnPropertyChanged("cKeyID");
                }
            }
        }
        private string _cKeyID;
    
        /// <summary>
        /// Foreign key shared by both message type references; unlike the key it may change while
        /// tracked, and its old value is recorded in the tracker before the new one is stored.
        /// </summary>
        [DataMember]
        public short nMessageType
        {
            get { return _nMessageType; }
            set
            {
                if (_nMessageType != value)
                {
                    ChangeTracker.RecordOriginalValue("nMessageType", _nMessageType);
                    // Any reference whose id differs from the new value is dropped. Because the
                    // fixups also write this property, linking one reference can drop the other:
                    // with C_MessageType1 at id 3, assigning a C_MessageType with id 5 sets
                    // nMessageType to 5, which clears C_MessageType1.
                    if (!IsDeserializing)
                    {
                        if (this.C_MessageType != null && this.C_MessageType.id != value)
                        {
                            this.C_MessageType = null;
                        }
                        if (this.C_MessageType1 != null && this.C_MessageType1.id != value)
                        {
                            this.C_MessageType1 = null;
                        }
                    }
                    _nMessageType = value;
                    OnPropertyChanged("nMessageType");
                }
            }
        }
        private short _nMessageType;
    
        [DataMember]
        public string cAbonent
        {
            get { return _cAbonent; }
            set
            {
                if (_cAbonent != value)
                {
                    _cAbonent = value;
                    OnPropertyChanged("cAbonent");
                }
            }
        }
        private string _cAbonent;
    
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
        /// Direction flag, stored like the other scalars with no link to any reference.
        /// </summary>
        [DataMember]
        public bool bIncoming
        {
            get { return _bIncoming; }
            set
            {
                if (_bIncoming != value)
                {
                    _bIncoming = value;
                    OnPropertyChanged("bIncoming");
                }
            }
        }
        private bool _bIncoming;
    
        [DataMember]
        public string cServerLogin
        {
            get { return _cServerLogin; }
            set
            {
                if (_cServerLogin != value)
                {
                    _cServerLogin = value;
                    OnPropertyChanged("cServerLogin");
                }
            }
        }
        private string _cServerLogin;
    
        [DataMember]
        public string cSourceAbonent
        {
            get { return _cSourceAbonent; }
            set
            {
                if (_cSourceAbonent != value)
                {
                    _cSourceAbonent = value;
                    OnPropertyChanged("cSourceAbonent");
                }
            }
        }
        private string _cSourceAbonent;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// No state check guards this setter, unlike the identifying relationship in
        /// C_MessageTypeAbonent; any message type or null may be assigned, and the fixup moves this
        /// queue into that type's C_Queue collection.
        /// </summary>
        [DataMember]
        public C_MessageType C_MessageType
        {
            get { return _c_MessageType; }
            set
            {
                if (!ReferenceEquals(_c_MessageType, value))
                {
                    var previousValue = _c_MessageType;
                    _c_MessageType = value;
                    FixupC_MessageType(previousValue);
                    OnNavigationPropertyChanged("C_MessageType");
                }
            }
        }
        private C_MessageType _c_MessageType;
    
        /// <summary>
        /// Second reference of the same type, held in the message type's C_Queue1 collection and
        /// also driven by nMessageType.
        /// </summary>
        [DataMember]
        public C_MessageType C_MessageType1
        {
            get { return _c_MessageType1; }
            set
            {
                if (!ReferenceEquals(_c_MessageType1, value))
                {
                    var previousValue = _c_MessageType1;
                    _c_MessageType1 = value;
                    FixupC_MessageType1(previousValue);
                    OnNavigationPropertyChanged("C_MessageType1");
                }
            }
        }
        private C_MessageType _c_MessageType1;
    
        /// <summary>
        /// Created on first read with FixupC_QueueChannel hooked to its changes, so adding or
        /// removing channels keeps their back-references, tracking and cascade delete in step.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_QueueChannel> C_QueueChannel
        {
            get
            {
                if (_c_QueueChannel == null)
                {
                    _c_QueueChannel = new TrackableCollection<C_QueueChannel>();
                    _c_QueueChannel.CollectionChanged += FixupC_QueueChannel;
                }
                return _c_QueueChannel;
            }
            set
            {
                if (!ReferenceEquals(_c_QueueChannel, value))
                {
                    // Replacing the whole collection is refused while tracking, since that would
                    // bypass the per-item records of additions and removals.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Handlers move from the old collection and its items to the new one; items of
                    // the new collection are hooked for cascade delete but do not pass through the
                    // fixup, so their C_Queue is not set here.
                    if (_c_QueueChannel != null)
                    {
                        _c_QueueChannel.CollectionChanged -= FixupC_QueueChannel;
                        foreach (var item in _c_QueueChannel)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_QueueChannel = value;
                    if (_c_QueueChannel != null)
                    {
                        _c_QueueChannel.CollectionChanged += FixupC_QueueChannel;
                        foreach (var item in _c_QueueChannel)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_QueueChannel");
                }
            }
        }
        private TrackableCollection<C_QueueChannel> _c_QueueChannel;
    
        /// <summary>
        /// Same lazy creation and replacement rules as C_QueueChannel, with FixupC_QueuePart as the
        /// handler.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_QueuePart> C_QueuePart
        {
            get
            {
                if (_c_QueuePart == null)
                {
                    _c_QueuePart = new TrackableCollection<C_QueuePart>();
                    _c_QueuePart.CollectionChanged += FixupC_QueuePart;
                }
                return _c_QueuePart;
            }
            set
            {
                if (!ReferenceEquals(_c_QueuePart, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_c_QueuePart != null)
                    {
                        _c_QueuePart.CollectionChanged -= FixupC_QueuePart;
                        foreach (var item in _c_QueuePart)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_QueuePart = value;
                    if (_c_QueuePart != null)
                    {
                        _c_QueuePart.CollectionChanged += FixupC_QueuePart;
                        foreach (var item in _c_QueuePart)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_QueuePart");
                }
            }
        }
        private TrackableCollection<C_QueuePart> _c_QueuePart;
        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Scalar changes move the tracker to Modified unless it is Added or Deleted, so a pending
        /// insert or delete is kept; then PropertyChanged is raised.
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
        /// Raises only the event; reference and collection changes reach the tracker through the
        /// fixups instead of the object state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit implementation over a private event, so subscribers must go through
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Created on first read and wired to HandleObjectStateChanging; a replacement tracker
        /// takes over the handler, and the children's cascade-delete hooks stay on whichever
        /// tracker was current when they were added.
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
        /// On a change to Deleted all references and collections are cleared, detaching this queue
        /// from its message types and children.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True between OnDeserializing and OnDeserialized; every fixup returns at once while it is
        /// set, and nMessageType keeps its references.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Tracking is switched on after every deserialization, so the id becomes locked unless the
        /// state is Added.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Fits ObjectStateChanging, the same way this class hooks its children's handlers; when
        /// the watched tracker reports Deleted, this queue is marked deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// References are cleared through their setters so the fixups run; the collections are
        /// emptied in place rather than replaced, which the tracked setters would refuse.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_MessageType = null;
            this.C_MessageType1 = null;
            this.C_QueueChannel.Clear();
            this.C_QueuePart.Clear();
        }
    
        /// <summary>
        /// Moves this queue from the old type's C_Queue collection to the new one's, adding it only
        /// once, and copies the new type's id into nMessageType.
        /// </summary>
        private void FixupC_MessageType(C_MessageType previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.C_Queue.Contains(this))
            {
                previousValue.C_Queue.Remove(this);
            }
            if (this.C_MessageType != null)
            {
                if (!this.C_MessageType.C_Queue.Contains(this))
                {
                    this.C_MessageType.C_Queue.Add(this);
                }
                this.nMessageType = C_MessageType.id;
            }
            // A change back to the recorded original removes the entry; any other change records
            // the previous reference. A new type that is not yet tracking is then started.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_MessageType") 
                    && ChangeTracker.OriginalValues["C_MessageType"] == this.C_MessageType)
                {
                    ChangeTracker.OriginalValues.Remove("C_MessageType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_MessageType", previousValue);
                }
                if (this.C_MessageType != null && !this.C_MessageType.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_MessageType.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupC_MessageType, using the C_Queue1 collection and the C_MessageType1
        /// keys in the tracker.
        /// </summary>
        private void FixupC_MessageType1(C_MessageType previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.C_Queue1.Contains(this))
            {
                previousValue.C_Queue1.Remove(this);
            }
            if (this.C_MessageType1 != null)
            {
                if (!this.C_MessageType1.C_Queue1.Contains(this))
                {
                    this.C_MessageType1.C_Queue1.Add(this);
                }
                // Writing nMessageType here clears C_MessageType when its id differs, the mirror
                // of the case traced at nMessageType.
                this.nMessageType = C_MessageType1.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_MessageType1") 
                    && ChangeTracker.OriginalValues["C_MessageType1"] == this.C_MessageType1)
                {
                    ChangeTracker.OriginalValues.Remove("C_MessageType1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_MessageType1", previousValue);
                }
                if (this.C_MessageType1 != null && !this.C_MessageType1.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_MessageType1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Handles both added and removed channels from a single change event, since one event may
        /// carry NewItems and OldItems together.
        /// </summary>
        private void FixupC_QueueChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (C_QueueChannel item in e.NewItems)
                {
                    // Sets the back-reference, which through the channel's own setter keeps it
                    // linked to this queue.
                    item.C_Queue = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // New children are recorded only while this queue tracks; an untracked
                        // child is started first so later edits to it are recorded.
                        ChangeTracker.RecordAdditionToCollectionProperties("C_QueueChannel", item);
                    }
                    // Subscribed in every tracking state, so deleting this queue marks each
                    // channel deleted through HandleCascadeDelete.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (C_QueueChannel item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so a channel
                    // that has already moved to another queue keeps its new owner.
                    if (ReferenceEquals(item.C_Queue, this))
                    {
                        item.C_Queue = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_QueueChannel", item);
                        // A removed channel that is not Added is marked deleted, so taking it out
                        // of the collection deletes it rather than leaving it without a queue; an
                        // Added one is left as is.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    // Unhooked so a later delete of this queue no longer cascades to the removed
                    // channel.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same handling as FixupC_QueueChannel for parts: back-reference, tracking start, addition
        /// and removal records, and cascade-delete hooks.
        /// </summary>
        private void FixupC_QueuePart(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (C_QueuePart item in e.NewItems)
                {
                    item.C_Queue = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_QueuePart", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (C_QueuePart item in e.OldItems)
                {
                    // Only a part still pointing at this queue loses its back-reference.
                    if (ReferenceEquals(item.C_Queue, this))
                    {
                        item.C_Queue = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_QueuePart", item);
                        // Removing a stored part from the collection deletes it; an Added part is
                        // only detached.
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
