/*
 * Holds one C_ChannelSub row as a serializable entity that tracks its own changes: scalar columns,
 * two parent references (C_Channel and C_ServerServer) and seven child collections. Setters keep
 * both ends of each association in step: changing a parent reference moves this object between the
 * parents' C_ChannelSub collections and copies the parent id into idChannel or idServer, while
 * adding to or removing from a child collection sets or clears the child's C_ChannelSub. One
 * ObjectChangeTracker holds state, original values and collection edits; scalar changes mark the
 * object Modified unless it is Added or Deleted, and a switch to Deleted clears the associations
 * and cascades deletion to children in all collections but C_AbonentRouting. While DataContract
 * deserialization runs the fixup methods do nothing, and tracking is switched on once it
 * completes.
 */
using System;
using System.Data.Objects;
using System.Data.EntityClient;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// KnownType lists the related entity types the DataContract serializer may meet in this
    /// object's graph; IsReference=true makes it write object references, so the back links between
    /// this object and its parents and children serialize as one shared graph rather than as
    /// endless nested copies.
    /// </summary>
    [KnownType(typeof(C_AbonentChannel))]
    [KnownType(typeof(C_AbonentRouting))]
    [KnownType(typeof(C_Channel))]
    [KnownType(typeof(C_ServerEmailOpts))]
    [KnownType(typeof(C_ServerLoginChannel))]
    [KnownType(typeof(C_ServerServer))]
    [KnownType(typeof(C_QueueChannel))]
    [KnownType(typeof(C_QueueInPart))]
    [KnownType(typeof(C_QueuePart))]
    [DataContract(IsReference=true)]
    public class C_ChannelSub: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key column. With tracking on, the setter accepts a new value only while the state is
        /// Added and throws for any other state, so a stored row's key cannot be changed. With
        /// tracking off, for example while an object is being built, it can be set freely. Setting
        /// the same value does nothing, and a real change goes through OnPropertyChanged, which
        /// leaves an Added object Added.
        /// </summary>
        [DataMember()]
        public byte id
        {
            get
            {
                return _id;
            }
            set
            {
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
        private byte _id;
    
        [DataMember()]
        public string idChannel
        {
            get
            {
                return _idChannel;
            }
            set
            {
                // Foreign key to C_Channel. The old value goes to the tracker first so the change
                // can be reported. Outside deserialization, if the loaded C_Channel reference has
                // an id other than the new key, the reference is dropped so key and reference
                // never disagree. Example: idChannel is "A" with a C_Channel whose id is "A";
                // setting "B" nulls C_Channel, whose fixup removes this object from that channel's
                // C_ChannelSub and re-enters this setter with null, and the outer call then stores
                // "B".
                if (_idChannel != value)
                {
                    ChangeTracker.RecordOriginalValue("idChannel", _idChannel);
                    if (!IsDeserializing)
                    {
                        if (this.C_Channel != null)
                        {
                            if (this.C_Channel.id != value)
                            {
                                this.C_Channel = null;
                            }
                        }
                    }
                    _idChannel = value;
                    OnPropertyChanged("idChannel");
                }
            }
        }
        private string _idChannel;
    
        /// <summary>
        /// cName, cDeviceNum, idSubChannel, lActive, cLocalComPort and xmlSets are plain columns:
        /// the setter ignores an unchanged value and otherwise stores it and calls
        /// OnPropertyChanged. Unlike the two foreign keys, no original value is recorded for them
        /// and no reference is touched.
        /// </summary>
        [DataMember()]
        public string cName
        {
            get
            {
                return _cName;
            }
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
    
        [DataMember()]
        public string cDeviceNum
        {
            get
            {
                return _cDeviceNum;
            }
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
    
        [DataMember()]
        public string idSubChannel
        {
            get
            {
                return _idSubChannel;
            }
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
    
        [DataMember()]
        public byte idServer
        {
            get
            {
                return _idServer;
            }
            set
            {
                if (_idServer != value)
                {
                    // Same pattern as idChannel, for the C_ServerServer link. Example: idServer is
                    // 3 and C_ServerServer.id is 3; setting 5 clears the reference, which removes
                    // this object from that server's C_ChannelSub, and because a byte key cannot
                    // be emptied the fixup leaves idServer at 3 until this setter stores 5.
                    ChangeTracker.RecordOriginalValue("idServer", _idServer);
                    if (!IsDeserializing)
                    {
                        if (this.C_ServerServer != null)
                        {
                            if (this.C_ServerServer.id != value)
                            {
                                this.C_ServerServer = null;
                            }
                        }
                    }
                    _idServer = value;
                    OnPropertyChanged("idServer");
                }
            }
        }
        private byte _idServer;
    
        [DataMember()]
        public bool lActive
        {
            get
            {
                return _lActive;
            }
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
    
        [DataMember()]
        public string cLocalComPort
        {
            get
            {
                return _cLocalComPort;
            }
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
    
        [DataMember()]
        public string xmlSets
        {
            get
            {
                return _xmlSets;
            }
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
        /// Children whose C_ChannelSub points here. The getter creates the collection on first read
        /// and hooks FixupC_AbonentChannel, so reading it never yields null and later adds and
        /// removes keep each item's back reference in step.
        /// </summary>
        [DataMember()]
        public TrackableCollection<C_AbonentChannel> C_AbonentChannel
        {
            get
            {
                if (_c_AbonentChannel == null)
                {
                    _c_AbonentChannel = new TrackableCollection<C_AbonentChannel>();
                    _c_AbonentChannel.CollectionChanged += FixupC_AbonentChannel;
                }
                return _c_AbonentChannel;
            }
            set
            {
                if (!ReferenceEquals(_c_AbonentChannel, value))
                {
                    // Replacing the whole collection is allowed only while tracking is off,
                    // because the swap itself is not recorded as additions or removals; with
                    // tracking on, items must be added and removed one by one instead.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The old collection is unhooked and its items' cascade-delete handlers are
                    // removed from this tracker before the new collection is hooked. Items already
                    // in the new collection raise no CollectionChanged, so their C_ChannelSub is
                    // not set by this setter; they only get the cascade handler.
                    if (_c_AbonentChannel != null)
                    {
                        _c_AbonentChannel.CollectionChanged -= FixupC_AbonentChannel;
                        foreach (var item in _c_AbonentChannel)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_AbonentChannel = value;
                    if (_c_AbonentChannel != null)
                    {
                        _c_AbonentChannel.CollectionChanged += FixupC_AbonentChannel;
                        foreach (var item in _c_AbonentChannel)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_AbonentChannel");
                }
            }
        }
        private TrackableCollection<C_AbonentChannel> _c_AbonentChannel;
    
        /// <summary>
        /// Unlike the other collections, C_AbonentRouting items are not tied to this object's
        /// cascade delete: neither this setter nor FixupC_AbonentRouting subscribes their
        /// HandleCascadeDelete.
        /// </summary>
        [DataMember()]
        public TrackableCollection<C_AbonentRouting> C_AbonentRouting
        {
            get
            {
                if (_c_AbonentRouting == null)
                {
                    _c_AbonentRouting = new TrackableCollection<C_AbonentRouting>();
                    _c_AbonentRouting.CollectionChanged += FixupC_AbonentRouting;
                }
                return _c_AbonentRouting;
            }
            set
            {
                if (!ReferenceEquals(_c_AbonentRouting, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_c_AbonentRouting != null)
                    {
                        _c_AbonentRouting.CollectionChanged -= FixupC_AbonentRouting;
                    }
                    _c_AbonentRouting = value;
                    if (_c_AbonentRouting != null)
                    {
                        _c_AbonentRouting.CollectionChanged += FixupC_AbonentRouting;
                    }
                    OnNavigationPropertyChanged("C_AbonentRouting");
                }
            }
        }
        private TrackableCollection<C_AbonentRouting> _c_AbonentRouting;
    
        /// <summary>
        /// Parent channel. The field is assigned before FixupC_Channel runs, so the fixup reads the
        /// new parent through C_Channel and receives the old one as previousValue; in the reverse
        /// order it would see the old parent twice.
        /// </summary>
        [DataMember()]
        public C_Channel C_Channel
        {
            get
            {
                return _c_Channel;
            }
            set
            {
                if (!ReferenceEquals(_c_Channel, value))
                {
                    var previousValue = _c_Channel;
                    _c_Channel = value;
                    FixupC_Channel(previousValue);
                    OnNavigationPropertyChanged("C_Channel");
                }
            }
        }
        private C_Channel _c_Channel;
    
        /// <summary>
        /// Parent server, kept in step through FixupC_ServerServer in the same order as C_Channel.
        /// </summary>
        [DataMember()]
        public C_ServerServer C_ServerServer
        {
            get
            {
                return _c_ServerServer;
            }
            set
            {
                if (!ReferenceEquals(_c_ServerServer, value))
                {
                    var previousValue = _c_ServerServer;
                    _c_ServerServer = value;
                    FixupC_ServerServer(previousValue);
                    OnNavigationPropertyChanged("C_ServerServer");
                }
            }
        }
        private C_ServerServer _c_ServerServer;
    
        /// <summary>
        /// C_QueueChannel, C_QueueInPart, C_QueuePart, C_ServerEmailOpts and C_ServerLoginChannel
        /// follow the same lazy creation and swap rules as C_AbonentChannel, each with its own
        /// fixup handler and cascade-delete wiring.
        /// </summary>
        [DataMember()]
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
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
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
    
        [DataMember()]
        public TrackableCollection<C_QueueInPart> C_QueueInPart
        {
            get
            {
                if (_c_QueueInPart == null)
                {
                    _c_QueueInPart = new TrackableCollection<C_QueueInPart>();
                    _c_QueueInPart.CollectionChanged += FixupC_QueueInPart;
                }
                return _c_QueueInPart;
            }
            set
            {
                if (!ReferenceEquals(_c_QueueInPart, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_c_QueueInPart != null)
                    {
                        _c_QueueInPart.CollectionChanged -= FixupC_QueueInPart;
                        foreach (var item in _c_QueueInPart)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_QueueInPart = value;
                    if (_c_QueueInPart != null)
                    {
                        _c_QueueInPart.CollectionChanged += FixupC_QueueInPart;
                        foreach (var item in _c_QueueInPart)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_QueueInPart");
                }
            }
        }
        private TrackableCollection<C_QueueInPart> _c_QueueInPart;
    
        [DataMember()]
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
    
        [DataMember()]
        public TrackableCollection<C_ServerEmailOpts> C_ServerEmailOpts
        {
            get
            {
                if (_c_ServerEmailOpts == null)
                {
                    _c_ServerEmailOpts = new TrackableCollection<C_ServerEmailOpts>();
                    _c_ServerEmailOpts.CollectionChanged += FixupC_ServerEmailOpts;
                }
                return _c_ServerEmailOpts;
            }
            set
            {
                if (!ReferenceEquals(_c_ServerEmailOpts, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_c_ServerEmailOpts != null)
                    {
                        _c_ServerEmailOpts.CollectionChanged -= FixupC_ServerEmailOpts;
                        foreach (var item in _c_ServerEmailOpts)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_ServerEmailOpts = value;
                    if (_c_ServerEmailOpts != null)
                    {
                        _c_ServerEmailOpts.CollectionChanged += FixupC_ServerEmailOpts;
                        foreach (var item in _c_ServerEmailOpts)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_ServerEmailOpts");
                }
            }
        }
        private TrackableCollection<C_ServerEmailOpts> _c_ServerEmailOpts;
    
        [DataMember()]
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

        #endregion
        #region Change Tracking
    
        #region Property Change

        /// <summary>
        /// Called by scalar setters after a real change. Any state other than Added or Deleted
        /// becomes Modified, so an Added object stays Added and a Deleted one stays Deleted. The
        /// state changes before listeners are told, so a PropertyChanged handler already sees it.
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
        /// Used by reference and collection setters: it only notifies listeners and leaves the
        /// state alone, since association changes are recorded separately by the fixup methods as
        /// original values and collection additions or removals.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// PropertyChanged is implemented explicitly, so subscribers reach it only through
        /// INotifyPropertyChanged; the private event behind it is what both notifier methods raise.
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
    
        /// <summary>
        /// The tracker is created on first read and hooked to HandleObjectStateChanging, so the
        /// setters above always find a live instance. As a DataMember it travels with the object,
        /// carrying state and recorded changes across a serialization round trip.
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
                // A new tracker takes over the deletion handler from the old one; after setting
                // null, the next read of the getter creates a fresh tracker.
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
        /// When this object is about to become Deleted its associations are cleared, which through
        /// the reference setters detaches it from both parents.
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
        /// True between OnDeserializingMethod and OnDeserializedMethod. Every fixup method returns
        /// at once while it is set, and the two key setters skip their reference check, so setters
        /// only store what the stream holds and add no links of their own while the graph is half
        /// built.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // The OnDeserializing callback runs before any member is read from the stream, so the
            // flag is already set when the first setter runs.
            IsDeserializing = true;
        }
    
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Once the graph is complete, tracking is switched on whatever its state was on the
            // sending side, so the received object records changes from here on.
            IsDeserializing = false;
    
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Cascade handler for this object as a child: another entity can subscribe it to its own
        /// tracker's ObjectStateChanging, and when that state turns Deleted this object is marked
        /// deleted too. This file subscribes the children's versions of this handler to this
        /// object's tracker.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    
        /// <summary>
        /// Nulls both parent references and empties all seven child collections. Nulling C_Channel
        /// and C_ServerServer runs their fixups, which remove this object from the parents'
        /// C_ChannelSub collections; idChannel becomes null while idServer keeps its byte value.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            C_AbonentChannel.Clear();
            C_AbonentRouting.Clear();
            C_Channel = null;
            C_ServerServer = null;
            C_QueueChannel.Clear();
            C_QueueInPart.Clear();
            C_QueuePart.Clear();
            C_ServerEmailOpts.Clear();
            C_ServerLoginChannel.Clear();
        }

        /// <summary>
        /// Keeps the C_Channel association consistent after the field changes: it drops this object
        /// from the previous channel's C_ChannelSub, adds it to the new channel's if missing,
        /// copies the channel id into idChannel (or sets null when the reference is cleared and
        /// skipKeys is false), then reports the reference change to the tracker. The Contains
        /// checks prevent a duplicate add or a useless remove when the parent collection already
        /// reflects the change.
        /// </summary>
        private void FixupC_Channel(C_Channel previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_ChannelSub.Contains(this))
            {
                previousValue.C_ChannelSub.Remove(this);
            }
    
            if (C_Channel != null)
            {
                if (!C_Channel.C_ChannelSub.Contains(this))
                {
                    C_Channel.C_ChannelSub.Add(this);
                }
                if (true)
                {
                    // This goes through the idChannel setter; since C_Channel.id now equals the
                    // new value, that setter keeps the reference.
                    idChannel = C_Channel.id;
                }
            }
            else if (!skipKeys)
            {
                idChannel = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the stored original, the change has been undone and
                // the entry is removed; otherwise previousValue goes to RecordOriginalValue.
                // Example with tracking on: moving from channel P to Q passes P; if P is what gets
                // stored, moving back to P finds it and removes the entry, so no reference change
                // remains.
                if (ChangeTracker.OriginalValues.ContainsKey("C_Channel")
                    && ChangeTracker.OriginalValues["C_Channel"] == C_Channel)
                {
                    ChangeTracker.OriginalValues.Remove("C_Channel");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_Channel", previousValue);
                }
                // A newly linked parent starts tracking too, so its later edits are recorded along
                // with this object's.
                if (C_Channel != null && !C_Channel.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_Channel.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupC_Channel for the server link, except that clearing the reference
        /// leaves idServer alone, since a byte key cannot be emptied.
        /// </summary>
        private void FixupC_ServerServer(C_ServerServer previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_ChannelSub.Contains(this))
            {
                previousValue.C_ChannelSub.Remove(this);
            }
    
            if (C_ServerServer != null)
            {
                if (!C_ServerServer.C_ChannelSub.Contains(this))
                {
                    C_ServerServer.C_ChannelSub.Add(this);
                }
                if (true)
                {
                    idServer = C_ServerServer.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_ServerServer")
                    && ChangeTracker.OriginalValues["C_ServerServer"] == C_ServerServer)
                {
                    ChangeTracker.OriginalValues.Remove("C_ServerServer");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_ServerServer", previousValue);
                }
                if (C_ServerServer != null && !C_ServerServer.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_ServerServer.StartTracking();
                }
            }
        }

        /// <summary>
        /// Runs when items are added to or removed from C_AbonentChannel. Added items get their
        /// C_ChannelSub pointed here, start tracking if this object tracks, are recorded as
        /// additions and are hooked to this object's cascade delete; removed items are unlinked,
        /// recorded as removals, marked deleted unless still Added, and unhooked.
        /// </summary>
        private void FixupC_AbonentChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_AbonentChannel item in e.NewItems)
                {
                    item.C_ChannelSub = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_AbonentChannel", item);
                    }
                    // The cascade hook is attached whether or not tracking is on at the time of
                    // the add, so a later delete of this object still reaches the item.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_AbonentChannel item in e.OldItems)
                {
                    // The back reference is cleared only if it still points here; an item already
                    // moved to another C_ChannelSub keeps its new parent.
                    if (ReferenceEquals(item.C_ChannelSub, this))
                    {
                        item.C_ChannelSub = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_AbonentChannel", item);
                        // With tracking on, removal from this collection deletes the item unless
                        // it is in the Added state; an Added item is only unlinked.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    // Unhooking stops a later delete of this object from deleting an item that has
                    // left the collection.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        /// <summary>
        /// Handles C_AbonentRouting like the other collections, but removed items are only unlinked
        /// and recorded as removals: they are not marked deleted, and no cascade handler is hooked
        /// or unhooked.
        /// </summary>
        private void FixupC_AbonentRouting(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_AbonentRouting item in e.NewItems)
                {
                    item.C_ChannelSub = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_AbonentRouting", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_AbonentRouting item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_ChannelSub, this))
                    {
                        item.C_ChannelSub = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_AbonentRouting", item);
                    }
                }
            }
        }

        /// <summary>
        /// Same handling as FixupC_AbonentChannel, for C_QueueChannel items: removal with tracking
        /// on deletes items that are not Added.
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
                    item.C_ChannelSub = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_QueueChannel", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_QueueChannel item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_ChannelSub, this))
                    {
                        item.C_ChannelSub = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_QueueChannel", item);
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
        /// Same handling as FixupC_AbonentChannel, for C_QueueInPart items.
        /// </summary>
        private void FixupC_QueueInPart(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_QueueInPart item in e.NewItems)
                {
                    item.C_ChannelSub = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_QueueInPart", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_QueueInPart item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_ChannelSub, this))
                    {
                        item.C_ChannelSub = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_QueueInPart", item);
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
        /// Same handling as FixupC_AbonentChannel, for C_QueuePart items.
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
                    item.C_ChannelSub = this;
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
                    if (ReferenceEquals(item.C_ChannelSub, this))
                    {
                        item.C_ChannelSub = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_QueuePart", item);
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
        /// Like FixupC_AbonentChannel except that a removed C_ServerEmailOpts item is not marked
        /// deleted: it is unlinked, recorded as removed and unhooked, while deleting this object
        /// still cascades to items left in the collection.
        /// </summary>
        private void FixupC_ServerEmailOpts(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_ServerEmailOpts item in e.NewItems)
                {
                    item.C_ChannelSub = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_ServerEmailOpts", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_ServerEmailOpts item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_ChannelSub, this))
                    {
                        item.C_ChannelSub = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_ServerEmailOpts", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        /// <summary>
        /// Same handling as FixupC_AbonentChannel, for C_ServerLoginChannel items: removal with
        /// tracking on deletes items that are not Added.
        /// </summary>
        private void FixupC_ServerLoginChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_ServerLoginChannel item in e.NewItems)
                {
                    item.C_ChannelSub = this;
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
                    if (ReferenceEquals(item.C_ChannelSub, this))
                    {
                        item.C_ChannelSub = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_ServerLoginChannel", item);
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
