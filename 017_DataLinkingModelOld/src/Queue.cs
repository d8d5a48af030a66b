/*
 * Represents a queue entry with a string key, plain data fields, two MessageType references that
 * both drive the single nMessageType field, a ServerLogin reference that drives cServerLogin, and
 * two child collections, QueueChannel and QueuePart. Reference setters call fixups that move this
 * object between the principals' Queue or Queue1 collections and copy the principal's id into the
 * foreign key. Foreign key setters record the old value and detach any reference whose id no
 * longer matches. The child collections' change handlers set each child's Queue back-reference,
 * record additions and removals, and hook each child's HandleCascadeDelete to this tracker, so
 * deleting the queue deletes its children. IsDeserializing turns all fixups off until
 * OnDeserializedMethod enables tracking.
 */
namespace Data.Linking.Model.Old{
[global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::Data.Linking.Model.Old.ServerLogin))]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::Data.Linking.Model.Old.MessageType))]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::Data.Linking.Model.Old.QueueChannel))]
[global::System.Runtime.Serialization.KnownTypeAttribute(typeof(global::Data.Linking.Model.Old.QueuePart))]
public class Queue : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
{
    #region Primitive Properties
    
    /// <summary>
    /// Key of the entry; once tracking is on, it can change only in the Added state.
    /// </summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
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
                    throw new System.InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                }
                _id = value;
                OnPropertyChanged("id");
            }
        }
    }
    private string _id;
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.DateTime dDateAdd
    {
        get
        {
            return _dDateAdd;
        }
        set
        {
            if (_dDateAdd != value)
            {
                _dDateAdd = value;
                OnPropertyChanged("dDateAdd");
            }
        }
    }
    private global::System.DateTime _dDateAdd;
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string cKeyID
    {
        get
        {
            return _cKeyID;
        }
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
    /// Foreign key shared by MessageType and MessageType1; both fixups write to it.
    /// </summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public short nMessageType
    {
        get
        {
            return _nMessageType;
        }
        set
        {
            if (_nMessageType != value)
            {
    			// The value before the change is recorded first, so the tracker keeps the foreign
    			// key it started with.
    			ChangeTracker.RecordOriginalValue("nMessageType", _nMessageType);
                // Both references are checked because both map to this one field: with both at id
                // 3 and a new value of 4, both are detached.
                if (!IsDeserializing)
                {
                    if (this.MessageType != null && this.MessageType.id != value)
                    {
                        this.MessageType = null;
                    }
                    if (MessageType1 != null && MessageType1.id != value)
                    {
                        MessageType1 = null;
                    }
                }
                _nMessageType = value;
                OnPropertyChanged("nMessageType");
            }
        }
    }
    private short _nMessageType;
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string cAbonent
    {
        get
        {
            return _cAbonent;
        }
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
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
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
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public bool bIncoming
    {
        get
        {
            return _bIncoming;
        }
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
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string cServerLogin
    {
        get
        {
            return _cServerLogin;
        }
        set
        {
            if (_cServerLogin != value)
            {
    			// Same pattern as nMessageType, for the single ServerLogin reference.
    			ChangeTracker.RecordOriginalValue("cServerLogin", _cServerLogin);
                if (!IsDeserializing)
                {
                    if (this.ServerLogin != null && this.ServerLogin.id != value)
                    {
                        this.ServerLogin = null;
                    }
                }
                _cServerLogin = value;
                OnPropertyChanged("cServerLogin");
            }
        }
    }
    private string _cServerLogin;
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string cSourceAbonent
    {
        get
        {
            return _cSourceAbonent;
        }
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
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public string KeyId2
    {
        get
        {
            return _keyId2;
        }
        set
        {
            if (_keyId2 != value)
            {
                _keyId2 = value;
                OnPropertyChanged("KeyId2");
            }
        }
    }
    private string _keyId2;

    #endregion
    #region Navigation Properties
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Data.Linking.Model.Old.MessageType MessageType
    {
        get
        {
            return _messageType;
        }
        set
        {
            // Unlike a key-forming reference, any MessageType may be assigned while tracked; the
            // fixup then rewrites nMessageType to its id.
            if (!global::System.Object.ReferenceEquals(_messageType, value))
            {
                var previousValue = _messageType;
                _messageType = value;
                FixupMessageType(previousValue);
                OnNavigationPropertyChanged("MessageType");
            }
        }
    }
    private global::Data.Linking.Model.Old.MessageType _messageType;
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Data.Linking.Model.Old.MessageType MessageType1
    {
        get
        {
            return _messageType1;
        }
        set
        {
            if (!global::System.Object.ReferenceEquals(_messageType1, value))
            {
                var previousValue = _messageType1;
                _messageType1 = value;
                FixupMessageType1(previousValue);
                OnNavigationPropertyChanged("MessageType1");
            }
        }
    }
    private global::Data.Linking.Model.Old.MessageType _messageType1;
    
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::Data.Linking.Model.Old.ServerLogin ServerLogin
    {
        get
        {
            return _serverLogin;
        }
        set
        {
            if (!global::System.Object.ReferenceEquals(_serverLogin, value))
            {
                var previousValue = _serverLogin;
                _serverLogin = value;
                FixupServerLogin(previousValue);
                OnNavigationPropertyChanged("ServerLogin");
            }
        }
    }
    private global::Data.Linking.Model.Old.ServerLogin _serverLogin;
    
    /// <summary>
    /// Created on first read with FixupQueueChannel hooked, so every add or remove keeps the
    /// child's back-reference and the cascade hook in step.
    /// </summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public TrackableCollection<global::Data.Linking.Model.Old.QueueChannel> QueueChannel
    {
        get
        {
            if (_queueChannel == null)
            {
                _queueChannel = new TrackableCollection<global::Data.Linking.Model.Old.QueueChannel>();
                _queueChannel.CollectionChanged += FixupQueueChannel;
            }
            return _queueChannel;
        }
        set
        {
            if (!global::System.Object.ReferenceEquals(_queueChannel, value))
            {
                // Replacing the whole collection is only allowed with tracking off, because a swap
                // skips the per-item addition and removal records that FixupQueueChannel keeps.
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    throw new global::System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                }
                // Children of the outgoing collection lose the cascade hook, so they are no longer
                // deleted with this queue.
                if (_queueChannel != null)
                {
                    _queueChannel.CollectionChanged -= FixupQueueChannel;
                    foreach (var item in _queueChannel)
                    {
                        ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                    }
                }
                _queueChannel = value;
                // Items already in the incoming collection raise no CollectionChanged, so their
                // cascade hooks are added here; their Queue back-reference is not set by this
                // path.
                if (_queueChannel != null)
                {
                    _queueChannel.CollectionChanged += FixupQueueChannel;
                    foreach (var item in _queueChannel)
                    {
                        ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                    }
                }
                OnNavigationPropertyChanged("QueueChannel");
            }
        }
    }
    private TrackableCollection<global::Data.Linking.Model.Old.QueueChannel> _queueChannel;
    
    /// <summary>
    /// Same lazy creation and swap rules as QueueChannel, applied to QueuePart with FixupQueuePart.
    /// </summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public TrackableCollection<global::Data.Linking.Model.Old.QueuePart> QueuePart
    {
        get
        {
            if (_queuePart == null)
            {
                _queuePart = new TrackableCollection<global::Data.Linking.Model.Old.QueuePart>();
                _queuePart.CollectionChanged += FixupQueuePart;
            }
            return _queuePart;
        }
        set
        {
            if (!global::System.Object.ReferenceEquals(_queuePart, value))
            {
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    throw new global::System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                }
                if (_queuePart != null)
                {
                    _queuePart.CollectionChanged -= FixupQueuePart;
                    foreach (var item in _queuePart)
                    {
                        ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                    }
                }
                _queuePart = value;
                if (_queuePart != null)
                {
                    _queuePart.CollectionChanged += FixupQueuePart;
                    foreach (var item in _queuePart)
                    {
                        ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                    }
                }
                OnNavigationPropertyChanged("QueuePart");
            }
        }
    }
    private TrackableCollection<global::Data.Linking.Model.Old.QueuePart> _queuePart;

    #endregion
    #region ChangeTracking
    
    #region ChangeTracker
    
    /// <summary>
    /// Lazily created and hooked like the other entities' trackers; the handler follows any
    /// replacement tracker.
    /// </summary>
    [global::System.Runtime.Serialization.DataMemberAttribute()]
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

    #region ChangeTrackingMethods
    
    /// <summary>
    /// Unchanged becomes Modified, while Added and Deleted are kept.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName)
    {
        if (ChangeTracker.State != ObjectState.Added && 
            ChangeTracker.State != ObjectState.Deleted)
        {
            ChangeTracker.State = ObjectState.Modified;
        }
        if (_propertyChanged != null)
        {
            _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
    
    /// <summary>
    /// Reference and collection changes notify listeners without touching the state; the fixups
    /// record them.
    /// </summary>
    protected virtual void OnNavigationPropertyChanged(string propertyName)
    {
        if (_propertyChanged != null)
        {
            _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
    
    private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
    
    #endregion
    
    #region ChangeTrackingHelperMethods
    
    /// <summary>
    /// A move to Deleted runs ClearNavigationProperties, which also empties both child collections,
    /// and each child removed there is marked deleted by the collection fixups unless it is Added.
    /// </summary>
    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
        if (e.NewState == ObjectState.Deleted)
        {
            ClearNavigationProperties();
        }
    }
    
    /// <summary>
    /// Subscribed by a principal that lists this entry, so deleting that principal marks this entry
    /// deleted.
    /// </summary>
    internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
    {
        if (e.NewState == ObjectState.Deleted)
        {
            this.MarkAsDeleted();
        }
    }
    
    protected bool IsDeserializing { get; private set; }
    
    [global::System.Runtime.Serialization.OnDeserializingAttribute()]
    public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
    {
        IsDeserializing = true;
    }
    
    [global::System.Runtime.Serialization.OnDeserializedAttribute()]
    public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
    {
        IsDeserializing = false;
        // Tracking begins only after the whole graph is read, so the restored values are not
        // reported as changes.
        ChangeTracker.ChangeTrackingEnabled = true;
    }
    
    /// <summary>
    /// Each null assignment runs its fixup to leave the principal's collection, and each Clear runs
    /// the child fixups through CollectionChanged.
    /// </summary>
    protected virtual void ClearNavigationProperties()
    {
            this.MessageType = null;
            MessageType1 = null;
            this.ServerLogin = null;
            this.QueueChannel.Clear();
            this.QueuePart.Clear();
    }

    #endregion

    #endregion
    #region Association Fixup
    
    /// <summary>
    /// Keeps the MessageType link, its Queue collection and nMessageType in step, then records the
    /// old reference.
    /// </summary>
    private void FixupMessageType(global::Data.Linking.Model.Old.MessageType previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }
        
        // The Contains checks stop a double remove or a duplicate entry in the principal's Queue
        // collection.
        if (previousValue != null && previousValue.Queue.Contains(this))
        {
            previousValue.Queue.Remove(this);
        }
    
        // nMessageType is a non-nullable short, so clearing the reference leaves the key value
        // where it was.
        if (MessageType != null)
        {
            if (!MessageType.Queue.Contains(this))
            {
                MessageType.Queue.Add(this);
            }
            // Example: MessageType1.id is 3 and the new MessageType.id is 4, so nMessageType
            // becomes 4, its setter detaches MessageType1, and only MessageType stays; both
            // references survive only when their ids are equal.
            nMessageType = MessageType.id;
        }
    
    
        if (ChangeTracker.ChangeTrackingEnabled)
        {
            // Returning to the recorded original removes the record instead of recording the
            // return.
            if (ChangeTracker.OriginalValues.ContainsKey("MessageType") 
                    && ChangeTracker.OriginalValues["MessageType"] == MessageType)
            {
                ChangeTracker.OriginalValues.Remove("MessageType");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("MessageType", previousValue);
            }
            // A newly attached principal that is not yet tracked starts tracking along with this
            // entry.
            if (MessageType != null && !MessageType.ChangeTracker.ChangeTrackingEnabled)
            {
                MessageType.StartTracking();
            }
        }
    }
    
    /// <summary>
    /// Same as FixupMessageType, but through MessageType's Queue1 collection and the MessageType1
    /// key.
    /// </summary>
    private void FixupMessageType1(global::Data.Linking.Model.Old.MessageType previousValue)
    {
        if (IsDeserializing)
        {
            return;
        }
        
        if (previousValue != null && previousValue.Queue1.Contains(this))
        {
            previousValue.Queue1.Remove(this);
        }
    
        if (MessageType1 != null)
        {
            if (!MessageType1.Queue1.Contains(this))
            {
                MessageType1.Queue1.Add(this);
            }
            // The same shared field: if MessageType has id 2 and MessageType1 gets id 5,
            // nMessageType becomes 5 and MessageType is detached.
            nMessageType = MessageType1.id;
        }
    
    
        if (ChangeTracker.ChangeTrackingEnabled)
        {
            if (ChangeTracker.OriginalValues.ContainsKey("MessageType1") 
                    && ChangeTracker.OriginalValues["MessageType1"] == MessageType1)
            {
                ChangeTracker.OriginalValues.Remove("MessageType1");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("MessageType1", previousValue);
            }
            if (MessageType1 != null && !MessageType1.ChangeTracker.ChangeTrackingEnabled)
            {
                MessageType1.StartTracking();
            }
        }
    }
    
    /// <summary>
    /// Keeps ServerLogin, its Queue collection and cServerLogin in step; skipKeys, when true, keeps
    /// the key on detach.
    /// </summary>
    private void FixupServerLogin(global::Data.Linking.Model.Old.ServerLogin previousValue, bool skipKeys = false)
    {
        if (IsDeserializing)
        {
            return;
        }
        
        if (previousValue != null && previousValue.Queue.Contains(this))
        {
            previousValue.Queue.Remove(this);
        }
    
        if (ServerLogin != null)
        {
            if (!ServerLogin.Queue.Contains(this))
            {
                ServerLogin.Queue.Add(this);
            }
            cServerLogin = ServerLogin.id;
        }
        else if (!skipKeys)
        {
            // cServerLogin is a string, so detaching the login also clears the key, unlike
            // nMessageType.
            cServerLogin = null;
        }
    
        // Same original-value handling as the other reference fixups.
        if (ChangeTracker.ChangeTrackingEnabled)
        {
            if (ChangeTracker.OriginalValues.ContainsKey("ServerLogin") 
                    && ChangeTracker.OriginalValues["ServerLogin"] == ServerLogin)
            {
                ChangeTracker.OriginalValues.Remove("ServerLogin");
            }
            else
            {
                ChangeTracker.RecordOriginalValue("ServerLogin", previousValue);
            }
            if (ServerLogin != null && !ServerLogin.ChangeTracker.ChangeTrackingEnabled)
            {
                ServerLogin.StartTracking();
            }
        }
    }
    
    /// <summary>
    /// Runs on every change to QueueChannel; fixup is skipped while deserializing, so loaded
    /// children are not re-recorded.
    /// </summary>
    private void FixupQueueChannel(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (IsDeserializing)
        {
            return;
        }
    
        if (e.NewItems != null)
        {
            foreach (Data.Linking.Model.Old.QueueChannel item in e.NewItems)
            {
                // Points each new child at this queue, which keeps both sides of the link in
                // agreement.
                item.Queue = this;
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    // The child is brought into tracking before the addition is recorded, so both
                    // sides track the new link.
                    if (!item.ChangeTracker.ChangeTrackingEnabled)
                    {
                        item.StartTracking();
                    }
                    ChangeTracker.RecordAdditionToCollectionProperties("QueueChannel", item);
                }
                // Hooked whether or not tracking is on, so deleting this queue later also deletes
                // the child.
                ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
            }
        }
    
        if (e.OldItems != null)
        {
            foreach (Data.Linking.Model.Old.QueueChannel item in e.OldItems)
            {
                // The back-reference is cleared only if it still points here, so a child already
                // moved to another queue keeps that link.
                if (ReferenceEquals(item.Queue, this))
                {
                    item.Queue = null;
                }
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    ChangeTracker.RecordRemovalFromCollectionProperties("QueueChannel", item);
                    // A child that was never saved is simply dropped; any other removed child is
                    // marked deleted because it cannot exist without its queue.
                    if (item.ChangeTracker.State != ObjectState.Added)
                    {
                        item.MarkAsDeleted();
                    }
                }
                // The removed child no longer follows this queue's deletion.
                ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
            }
        }
    }
    
    /// <summary>
    /// Same rules as FixupQueueChannel, applied to the QueuePart children and their Queue
    /// back-reference.
    /// </summary>
    private void FixupQueuePart(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (IsDeserializing)
        {
            return;
        }
    
        if (e.NewItems != null)
        {
            foreach (Data.Linking.Model.Old.QueuePart item in e.NewItems)
            {
                item.Queue = this;
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    if (!item.ChangeTracker.ChangeTrackingEnabled)
                    {
                        item.StartTracking();
                    }
                    ChangeTracker.RecordAdditionToCollectionProperties("QueuePart", item);
                }
                ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
            }
        }
    
        if (e.OldItems != null)
        {
            foreach (Data.Linking.Model.Old.QueuePart item in e.OldItems)
            {
                if (ReferenceEquals(item.Queue, this))
                {
                    item.Queue = null;
                }
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    ChangeTracker.RecordRemovalFromCollectionProperties("QueuePart", item);
                    // An Added part is only dropped, while an existing one is marked deleted along
                    // with the recorded removal.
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
