/*
 * Represents one sub-channel record as a self-tracking entity. It has plain scalar columns, two
 * single references (Channel and ServerServer) with matching foreign keys, and seven child
 * collections, and every change goes through one ObjectChangeTracker. Setting a reference runs a
 * fixup that keeps the parent's ChannelSub collection and this entity's foreign key in step and
 * records the previous reference as an original value. Adding to or removing from a child
 * collection runs a collection fixup that sets the child's back reference, starts tracking it,
 * records the change, and for most collections hooks the child into cascade deletes. During
 * data-contract deserialization the IsDeserializing flag makes these fixups do nothing, and
 * tracking is switched on once deserialization ends.
 */
using System;
using System.Data.Objects;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Collections.Generic;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// IsReference makes the data-contract serializer keep object identity, so shared and circular
    /// references in the graph survive; the KnownType list names every related entity type that can
    /// appear in the navigation properties.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof (AbonentChannel))]
    [KnownType(typeof (AbonentRouting))]
    [KnownType(typeof (Channel))]
    [KnownType(typeof (QueueChannel))]
    [KnownType(typeof (QueueInPart))]
    [KnownType(typeof (QueuePart))]
    [KnownType(typeof (ServerEmailOpts))]
    [KnownType(typeof (ServerLoginChannel))]
    [KnownType(typeof (ServerServer))]
    public class ChannelSub : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property; once tracking is on, only an entity in the Added state may change it. For
        /// example, a tracked Unchanged entity with id 1 throws when set to 2, while a newly added
        /// one accepts the change.
        /// </summary>
        [DataMember]
        public byte id
        {
            get { return _id; }
            set
            {
                // Assigning the value already held does nothing, so it neither marks the entity
                // Modified nor raises PropertyChanged.
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    // OnPropertyChanged moves the tracker to Modified unless the entity is Added
                    // or Deleted, then raises PropertyChanged.
                    OnPropertyChanged("id");
                }
            }
        }
        private byte _id;
    
        /// <summary>
        /// Foreign key to Channel; its old value is recorded in the tracker before it changes.
        /// </summary>
        [DataMember]
        public string idChannel
        {
            get { return _idChannel; }
            set
            {
                if (_idChannel != value)
                {
                    ChangeTracker.RecordOriginalValue("idChannel", _idChannel);
                    // While deserializing, both the key and the Channel reference come from the
                    // stream, so the check is skipped to keep a reference that has already been
                    // restored.
                    if (!IsDeserializing)
                    {
                        // A reference to a Channel whose id differs from the new key is dropped.
                        // Example: Channel.id is "A" and idChannel is set to "B": Channel = null
                        // runs FixupChannel, which sets idChannel to null through this setter.
                        // Control then returns here and the next line stores "B", leaving
                        // idChannel "B" and Channel null.
                        if (Channel != null && Channel.id != value)
                        {
                            Channel = null;
                        }
                    }
                    _idChannel = value;
                    OnPropertyChanged("idChannel");
                }
            }
        }
        private string _idChannel;
    
        /// <summary>
        /// Plain column; unlike the key and foreign-key setters it records no original value and
        /// relies only on OnPropertyChanged to mark the entity Modified.
        /// </summary>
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
        private string _cName;
    
        [DataMember]
        public string cDeviceNum
        {
            get { return _cDeviceNum; }
            set
            {
                if (_cDeviceNum != value)
                {
                    _cDeviceNum = value;
                    OnPropertyChanged("cDeviceNum");
                }
            }
        }
        private string _cDeviceNum;
    
        [DataMember]
        public string idSubChannel
        {
            get { return _idSubChannel; }
            set
            {
                if (_idSubChannel != value)
                {
                    _idSubChannel = value;
                    OnPropertyChanged("idSubChannel");
                }
            }
        }
        private string _idSubChannel;
    
        /// <summary>
        /// Foreign key to ServerServer, with the same original-value recording and reference check
        /// as idChannel.
        /// </summary>
        [DataMember]
        public byte idServer
        {
            get { return _idServer; }
            set
            {
                if (_idServer != value)
                {
                    ChangeTracker.RecordOriginalValue("idServer", _idServer);
                    if (!IsDeserializing)
                    {
                        // When the referenced ServerServer has another id, the reference is
                        // cleared. FixupServerServer leaves idServer alone when the reference
                        // becomes null, so the next line alone decides the stored key.
                        if (ServerServer != null && ServerServer.id != value)
                        {
                            ServerServer = null;
                        }
                    }
                    _idServer = value;
                    OnPropertyChanged("idServer");
                }
            }
        }
        private byte _idServer;
    
        [DataMember]
        public bool lActive
        {
            get { return _lActive; }
            set
            {
                if (_lActive != value)
                {
                    _lActive = value;
                    OnPropertyChanged("lActive");
                }
            }
        }
        private bool _lActive;
    
        [DataMember]
        public string cLocalComPort
        {
            get { return _cLocalComPort; }
            set
            {
                if (_cLocalComPort != value)
                {
                    _cLocalComPort = value;
                    OnPropertyChanged("cLocalComPort");
                }
            }
        }
        private string _cLocalComPort;
    
        [DataMember]
        public string xmlSets
        {
            get { return _xmlSets; }
            set
            {
                if (_xmlSets != value)
                {
                    _xmlSets = value;
                    OnPropertyChanged("xmlSets");
                }
            }
        }
        private string _xmlSets;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The collection is created on first read with its fixup handler already attached, so
        /// items added through this getter always go through FixupAbonentChannel.
        /// </summary>
        [DataMember]
        public TrackableCollection<AbonentChannel> AbonentChannel
        {
            get
            {
                if (_abonentChannel == null)
                {
                    _abonentChannel = new TrackableCollection<AbonentChannel>();
                    _abonentChannel.CollectionChanged += FixupAbonentChannel;
                }
                return _abonentChannel;
            }
            // Replacing the whole collection moves the fixup handler and each item's
            // cascade-delete subscription from the old collection to the new one; items in the new
            // collection get no back reference or tracking from this setter.
            set
            {
                if (!ReferenceEquals(_abonentChannel, value))
                {
                    // The fixup records additions and removals only as single collection changes,
                    // so swapping in a different collection instance is refused while tracking is
                    // on.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_abonentChannel != null)
                    {
                        _abonentChannel.CollectionChanged -= FixupAbonentChannel;
    					foreach (var item in _abonentChannel)
    					{
    						ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
    					}
                    }
                    _abonentChannel = value;
                    if (_abonentChannel != null)
                    {
                        _abonentChannel.CollectionChanged += FixupAbonentChannel;
    					foreach (var item in _abonentChannel)
    					{
    						ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
    					}
                    }
                    OnNavigationPropertyChanged("AbonentChannel");
                }
            }
        }
        private TrackableCollection<AbonentChannel> _abonentChannel;
    
        /// <summary>
        /// Unlike the other child collections, neither this setter nor FixupAbonentRouting
        /// subscribes items to cascade delete.
        /// </summary>
        [DataMember]
        public TrackableCollection<AbonentRouting> AbonentRouting
        {
            get
            {
                if (_abonentRouting == null)
                {
                    _abonentRouting = new TrackableCollection<AbonentRouting>();
                    _abonentRouting.CollectionChanged += FixupAbonentRouting;
                }
                return _abonentRouting;
            }
            set
            {
                if (!ReferenceEquals(_abonentRouting, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_abonentRouting != null)
                    {
                        _abonentRouting.CollectionChanged -= FixupAbonentRouting;
                    }
                    _abonentRouting = value;
                    if (_abonentRouting != null)
                    {
                        _abonentRouting.CollectionChanged += FixupAbonentRouting;
                    }
                    OnNavigationPropertyChanged("AbonentRouting");
                }
            }
        }
        private TrackableCollection<AbonentRouting> _abonentRouting;
    
        /// <summary>
        /// The new value is stored before FixupChannel runs, so the fixup reads the new reference
        /// from Channel and gets the old one as its argument.
        /// </summary>
        [DataMember]
        public Channel Channel
        {
            get { return _channel; }
            set
            {
                if (!ReferenceEquals(_channel, value))
                {
                    var previousValue = _channel;
                    _channel = value;
                    // The fixup updates both parents' ChannelSub collections and idChannel, and
                    // records the change in the tracker.
                    FixupChannel(previousValue);
                    OnNavigationPropertyChanged("Channel");
                }
            }
        }
        private Channel _channel;
    
        /// <summary>
        /// Same ordering as Channel: store the new reference first, then fix up the collections and
        /// idServer from the previous value.
        /// </summary>
        [DataMember]
        public ServerServer ServerServer
        {
            get { return _serverServer; }
            set
            {
                if (!ReferenceEquals(_serverServer, value))
                {
                    var previousValue = _serverServer;
                    _serverServer = value;
                    FixupServerServer(previousValue);
                    OnNavigationPropertyChanged("ServerServer");
                }
            }
        }
        private ServerServer _serverServer;
    
        [DataMember]
        public TrackableCollection<QueueChannel> QueueChannel
        {
            get
            {
                if (_queueChannel == null)
                {
                    _queueChannel = new TrackableCollection<QueueChannel>();
                    _queueChannel.CollectionChanged += FixupQueueChannel;
                }
                return _queueChannel;
            }
            set
            {
                if (!ReferenceEquals(_queueChannel, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_queueChannel != null)
                    {
                        _queueChannel.CollectionChanged -= FixupQueueChannel;
    					foreach (var item in _queueChannel)
    					{
    						ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
    					}
                    }
                    _queueChannel = value;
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
        private TrackableCollection<QueueChannel> _queueChannel;
    
        [DataMember]
        public TrackableCollection<QueueInPart> QueueInPart
        {
            get
            {
                if (_queueInPart == null)
                {
                    _queueInPart = new TrackableCollection<QueueInPart>();
                    _queueInPart.CollectionChanged += FixupQueueInPart;
                }
                return _queueInPart;
            }
            set
            {
                if (!ReferenceEquals(_queueInPart, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_queueInPart != null)
                    {
                        _queueInPart.CollectionChanged -= FixupQueueInPart;
    					foreach (var item in _queueInPart)
    					{
    						ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
    					}
                    }
                    _queueInPart = value;
                    if (_queueInPart != null)
                    {
                        _queueInPart.CollectionChanged += FixupQueueInPart;
    					foreach (var item in _queueInPart)
    					{
    						ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
    					}
                    }
                    OnNavigationPropertyChanged("QueueInPart");
                }
            }
        }
        private TrackableCollection<QueueInPart> _queueInPart;
    
        [DataMember]
        public TrackableCollection<QueuePart> QueuePart
        {
            get
            {
                if (_queuePart == null)
                {
                    _queuePart = new TrackableCollection<QueuePart>();
                    _queuePart.CollectionChanged += FixupQueuePart;
                }
                return _queuePart;
            }
            set
            {
                if (!ReferenceEquals(_queuePart, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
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
        private TrackableCollection<QueuePart> _queuePart;
    
        [DataMember]
        public TrackableCollection<ServerEmailOpts> ServerEmailOpts
        {
            get
            {
                if (_serverEmailOpts == null)
                {
                    _serverEmailOpts = new TrackableCollection<ServerEmailOpts>();
                    _serverEmailOpts.CollectionChanged += FixupServerEmailOpts;
                }
                return _serverEmailOpts;
            }
            set
            {
                if (!ReferenceEquals(_serverEmailOpts, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_serverEmailOpts != null)
                    {
                        _serverEmailOpts.CollectionChanged -= FixupServerEmailOpts;
    					foreach (var item in _serverEmailOpts)
    					{
    						ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
    					}
                    }
                    _serverEmailOpts = value;
                    if (_serverEmailOpts != null)
                    {
                        _serverEmailOpts.CollectionChanged += FixupServerEmailOpts;
    					foreach (var item in _serverEmailOpts)
    					{
    						ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
    					}
                    }
                    OnNavigationPropertyChanged("ServerEmailOpts");
                }
            }
        }
        private TrackableCollection<ServerEmailOpts> _serverEmailOpts;
    
        [DataMember]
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
    					foreach (var item in _serverLoginChannel)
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

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Used for scalar changes. Added and Deleted entities keep their state, and any other
        /// state becomes Modified; the event is raised in every case.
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
        /// Used for navigation changes; it only raises the event, since the fixup methods already
        /// record these changes in the tracker.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Explicit interface event that forwards subscriptions to the private _propertyChanged
        /// event, which both notification methods invoke.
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
        private ObjectChangeTracker _changeTracker;
        
        /// <summary>
        /// The tracker is created on first access and is also a data member, so deserialization
        /// assigns it through the setter. The setter moves the HandleObjectStateChanging
        /// subscription to the new tracker so that deleting this entity still clears its relations.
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
        /// When this entity is about to become Deleted, all its navigation properties are cleared,
        /// which runs the fixups and detaches it from its parents and children.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        // This entity type is the dependent end in at least one association that performs cascade deletes.
        // This event handler will process notifications that occur when the principal end is deleted.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        
        /// <summary>
        /// True between OnDeserializingMethod and OnDeserializedMethod; the foreign-key setters and
        /// every fixup check it so that restoring the graph does not rewrite relations or record
        /// changes.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking is switched on after the graph is restored, so an entity received through
            // serialization starts recording changes at once.
            IsDeserializing = false;
    	    ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each collection's Clear goes through its CollectionChanged fixup, and setting Channel
        /// and ServerServer to null runs their fixups, which take this entity out of those parents'
        /// ChannelSub collections.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.AbonentChannel.Clear();
            this.AbonentRouting.Clear();
            this.Channel = null;
            this.ServerServer = null;
            this.QueueChannel.Clear();
            this.QueueInPart.Clear();
            this.QueuePart.Clear();
            this.ServerEmailOpts.Clear();
            this.ServerLoginChannel.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps the Channel side of the relation consistent after the reference changes: leave the
        /// old parent's collection, join the new one, copy the key, then update the original-value
        /// record. With skipKeys true a null Channel leaves idChannel unchanged; the Channel setter
        /// uses the default false.
        /// </summary>
        private void FixupChannel(Channel previousValue, bool skipKeys = false)
        {
            // During deserialization the parent's collection and the key are restored from the
            // stream, so nothing is fixed up.
            if (IsDeserializing) return;
            // The Contains checks make each step do nothing when the collection already has the
            // wanted state, so calls from either side of the relation add no duplicates.
            if (previousValue != null && previousValue.ChannelSub.Contains(this))
            {
                previousValue.ChannelSub.Remove(this);
            }
    
            if (Channel != null)
            {
                if (!Channel.ChannelSub.Contains(this))
                {
                    Channel.ChannelSub.Add(this);
                }
                // Setting the key goes through the idChannel setter; because Channel.id now equals
                // the new value, that setter keeps the reference.
                idChannel = Channel.id;
            }
            else if (!skipKeys)
            {
                idChannel = null;
            }
    
            // If the reference returns to the value recorded as original, the record is removed so
            // the relation no longer shows a change; otherwise the previous reference is recorded.
            // Example: after changing from channel A to B the record holds A, and setting A again
            // removes it.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Channel") 
                    && ChangeTracker.OriginalValues["Channel"] == Channel)
                {
                    ChangeTracker.OriginalValues.Remove("Channel");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Channel", previousValue);
                }
                // A newly referenced Channel that is not yet tracked starts tracking, so it joins
                // the same tracked graph as this entity.
                if (Channel != null && !Channel.ChangeTracker.ChangeTrackingEnabled)
                {
                    Channel.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupChannel, except that a null ServerServer leaves idServer unchanged,
        /// because the byte key cannot be null.
        /// </summary>
        private void FixupServerServer(ServerServer previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.ChannelSub.Contains(this))
            {
                previousValue.ChannelSub.Remove(this);
            }
    
            if (ServerServer != null)
            {
                if (!ServerServer.ChannelSub.Contains(this))
                {
                    ServerServer.ChannelSub.Add(this);
                }
                idServer = ServerServer.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ServerServer") 
                    && ChangeTracker.OriginalValues["ServerServer"] == ServerServer)
                {
                    ChangeTracker.OriginalValues.Remove("ServerServer");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ServerServer", previousValue);
                }
                if (ServerServer != null && !ServerServer.ChangeTracker.ChangeTrackingEnabled)
                {
                    ServerServer.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// For each added item: set its back reference to this entity, start tracking it when this
        /// entity tracks, record the addition, and subscribe it to this entity's state changes for
        /// cascade delete. For each removed item: undo the back reference, record the removal, and
        /// unsubscribe it.
        /// </summary>
        private void FixupAbonentChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
    		if (e.NewItems != null)
    		{
                foreach (AbonentChannel item in e.NewItems)
    			{
    				item.ChannelSub = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("AbonentChannel", item);
                    }
    				// When this entity's tracker goes to Deleted, the child's HandleCascadeDelete
    				// runs and marks the child deleted too.
    				ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
    			}
    		}
    		if (e.OldItems != null)
    		{
                foreach (AbonentChannel item in e.OldItems)
    			{
    				// The back reference is cleared only if it still points here; an item already
    				// reassigned to another ChannelSub keeps its new parent.
    				if (ReferenceEquals(item.ChannelSub, this))
    				{
    					item.ChannelSub = null;
    				}
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
    				    ChangeTracker.RecordRemovalFromCollectionProperties("AbonentChannel", item);
                        // A removed item that was only added and never persisted is just dropped;
                        // any other removed item is marked deleted, so removing it from this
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
        /// Keeps the back reference and tracking records in step like the other fixups, but removed
        /// items are not marked deleted and no cascade-delete subscription is made, so
        /// AbonentRouting rows outlive their removal from this collection.
        /// </summary>
        private void FixupAbonentRouting(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
    		if (e.NewItems != null)
    		{
                foreach (AbonentRouting item in e.NewItems)
    			{
    				item.ChannelSub = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("AbonentRouting", item);
                    }
    			}
    		}
    		if (e.OldItems != null)
    		{
                foreach (AbonentRouting item in e.OldItems)
    			{
    				// The same check on the back reference as in FixupAbonentChannel protects an
    				// item that another ChannelSub already owns.
    				if (ReferenceEquals(item.ChannelSub, this))
    				{
    					item.ChannelSub = null;
    				}
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
    				    ChangeTracker.RecordRemovalFromCollectionProperties("AbonentRouting", item);
                    }
    			}
    		}
        }
    
        /// <summary>
        /// Same pattern as FixupAbonentChannel: the back reference, tracking, the recorded change
        /// and the cascade-delete subscription, and tracked removed items that are not Added are
        /// marked deleted.
        /// </summary>
        private void FixupQueueChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
    		if (e.NewItems != null)
    		{
                foreach (QueueChannel item in e.NewItems)
    			{
    				item.ChannelSub = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("QueueChannel", item);
                    }
    				ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
    			}
    		}
    		if (e.OldItems != null)
    		{
                foreach (QueueChannel item in e.OldItems)
    			{
    				if (ReferenceEquals(item.ChannelSub, this))
    				{
    					item.ChannelSub = null;
    				}
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
    				    ChangeTracker.RecordRemovalFromCollectionProperties("QueueChannel", item);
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
        /// Same pattern as FixupAbonentChannel for QueueInPart items, including marking removed,
        /// already persisted items as deleted.
        /// </summary>
        private void FixupQueueInPart(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
    		if (e.NewItems != null)
    		{
                foreach (QueueInPart item in e.NewItems)
    			{
    				item.ChannelSub = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("QueueInPart", item);
                    }
    				ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
    			}
    		}
    		if (e.OldItems != null)
    		{
                foreach (QueueInPart item in e.OldItems)
    			{
    				if (ReferenceEquals(item.ChannelSub, this))
    				{
    					item.ChannelSub = null;
    				}
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
    				    ChangeTracker.RecordRemovalFromCollectionProperties("QueueInPart", item);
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
        /// Same pattern as FixupAbonentChannel for QueuePart items, including the cascade-delete
        /// subscription and the deletion of removed, non-Added items.
        /// </summary>
        private void FixupQueuePart(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
    		if (e.NewItems != null)
    		{
                foreach (QueuePart item in e.NewItems)
    			{
    				item.ChannelSub = this;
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
                foreach (QueuePart item in e.OldItems)
    			{
    				if (ReferenceEquals(item.ChannelSub, this))
    				{
    					item.ChannelSub = null;
    				}
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
    				    ChangeTracker.RecordRemovalFromCollectionProperties("QueuePart", item);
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
        /// Items are subscribed to cascade delete like the others, but a removed item is only
        /// recorded as removed and keeps its state instead of being marked deleted.
        /// </summary>
        private void FixupServerEmailOpts(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
    		if (e.NewItems != null)
    		{
                foreach (ServerEmailOpts item in e.NewItems)
    			{
    				item.ChannelSub = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ServerEmailOpts", item);
                    }
    				ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
    			}
    		}
    		if (e.OldItems != null)
    		{
                foreach (ServerEmailOpts item in e.OldItems)
    			{
    				if (ReferenceEquals(item.ChannelSub, this))
    				{
    					item.ChannelSub = null;
    				}
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
    				    ChangeTracker.RecordRemovalFromCollectionProperties("ServerEmailOpts", item);
                    }
    				ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
    			}
    		}
        }
    
        /// <summary>
        /// Same pattern as FixupAbonentChannel for ServerLoginChannel items: removed items that are
        /// not Added are marked deleted while tracking, and every removed item is unsubscribed from
        /// cascade delete.
        /// </summary>
        private void FixupServerLoginChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing) return;
    		if (e.NewItems != null)
    		{
                foreach (ServerLoginChannel item in e.NewItems)
    			{
    				item.ChannelSub = this;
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
    				if (ReferenceEquals(item.ChannelSub, this))
    				{
    					item.ChannelSub = null;
    				}
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
    				    ChangeTracker.RecordRemovalFromCollectionProperties("ServerLoginChannel", item);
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
