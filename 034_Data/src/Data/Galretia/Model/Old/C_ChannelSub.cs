/*
 * Models one sub-channel record that keeps itself consistent with its related records and notes
 * its own changes so they can be saved later. Scalar setters raise change notification and move
 * the tracker from Unchanged to Modified. The idChannel key and the C_Channel reference are kept
 * in step through FixupC_Channel. Each child collection is created on first read and wired to a
 * Fixup handler that sets the child's back-reference, starts its tracking and records the addition
 * or removal; in five of the six collections it also ties the child to this entity's deletion
 * through HandleCascadeDelete. While data-contract deserialization runs, IsDeserializing suspends
 * all of this wiring, and tracking is switched on once it finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Data.EntityClient;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference = true makes the data-contract serializer keep object identity, so the cycle
    /// between this entity and its C_Channel (whose C_ChannelSub collection holds this entity) is
    /// written once and comes back as the same instances. KnownType lists the related types that
    /// may appear in the serialized graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(C_ChannelSub))]
    [KnownType(typeof(C_AbonentChannel))]
    [KnownType(typeof(C_AbonentRouting))]
    [KnownType(typeof(C_Channel))]
    [KnownType(typeof(C_QueueChannel))]
    [KnownType(typeof(C_QueueInPart))]
    [KnownType(typeof(C_QueuePart))]
    [KnownType(typeof(C_ServerLoginChannel))]
    public class C_ChannelSub: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property. Equals and GetHashCode compare on it alone, and the tracker guards it
        /// against change once the entity is tracked.
        /// </summary>
        [DataMember]
        public byte id
        {
            get { return _id; }
            set
            {
                // Assigning the current value returns early, so a no-op assignment raises no
                // notification and never marks the entity Modified.
                if (_id != value)
                {
                    // A tracked entity may change its key only while it is Added. For example,
                    // with tracking on and state Unchanged, setting id from 3 to 4 throws. In
                    // state Added the 4 is stored, and the state stays Added because
                    // OnPropertyChanged leaves Added alone.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private byte _id;
    
        [DataMember]
        public string idChannel
        {
            get { return _idChannel; }
            set
            {
                if (_idChannel != value)
                {
                    // The old value is recorded before anything else changes, so the tracker keeps
                    // the key as it was before this edit.
                    ChangeTracker.RecordOriginalValue("idChannel", _idChannel);
                    // While deserializing, the reference and the key are restored as separate
                    // members, so the link must not be cut while the graph is still half built.
                    if (!IsDeserializing)
                    {
                        // If the loaded channel no longer matches the new key, the reference is
                        // dropped so the two cannot disagree. Clearing it runs FixupC_Channel,
                        // which removes this entity from the old channel's C_ChannelSub. Because
                        // the reference is now null, FixupC_Channel also sets idChannel to null
                        // through this same setter. The assignment that follows then overwrites
                        // that null with the new value, which is why it must come after the
                        // clearing.
                        if (C_Channel != null && C_Channel.id != value)
                        {
                            C_Channel = null;
                        }
                    }
                    _idChannel = value;
                    OnPropertyChanged("idChannel");
                }
            }
        }
        private string _idChannel;
    
        /// <summary>
        /// Plain scalar. Changes only notify and mark Modified. Unlike idChannel, no original value
        /// is recorded here, and the same holds for the other scalars below.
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
    
        /// <summary>
        /// Kept as a plain string. Nothing in this class reads or parses its contents.
        /// </summary>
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

        /// <summary>
        /// Two sub-channels are equal when their ids match, whatever their other fields hold. For
        /// anything that is not a C_ChannelSub, or while deserializing, the call falls back to
        /// object equality, which means reference identity.
        /// </summary>
        public override bool Equals(object obj){
            C_ChannelSub other = obj as C_ChannelSub;
            if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }                     
            if (id != other.id) {
                return false;
            }                
            return true;
        }
    
        /// <summary>
        /// The hash comes from id alone, to match Equals. XOR with 0 leaves the value unchanged, so
        /// for id 7 the hash is 7, since a byte hashes to its own value.
        /// </summary>
        public override int GetHashCode(){
       	    int hashcode = 0;            
            hashcode = hashcode ^ id.GetHashCode();            
            return hashcode;
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Children in this collection point back here through their C_ChannelSub property, which
        /// FixupC_AbonentChannel sets and clears.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_AbonentChannel> C_AbonentChannel
        {
            get
            {
                // The collection is created on first read, so callers never get null and the fixup
                // handler is attached before any item can be added.
                if (_c_AbonentChannel == null)
                {
                    _c_AbonentChannel = new TrackableCollection<C_AbonentChannel>();
                    _c_AbonentChannel.CollectionChanged += FixupC_AbonentChannel;
                }
                return _c_AbonentChannel;
            }
            set
            {
                // Assigning the same instance does nothing, so handlers are not detached and
                // attached again.
                if (!ReferenceEquals(_c_AbonentChannel, value))
                {
                    // A whole collection may be replaced only while tracking is off. Under
                    // tracking, changes must go through Add and Remove so that the fixup handler
                    // can record each one.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The old collection is detached: its fixup stops running, and its children no
                    // longer follow this entity into the Deleted state.
                    if (_c_AbonentChannel != null)
                    {
                        _c_AbonentChannel.CollectionChanged -= FixupC_AbonentChannel;
                        foreach (var item in _c_AbonentChannel)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_AbonentChannel = value;
                    // Items already in the new collection are only subscribed for cascade delete.
                    // They do not pass through the fixup handler, so their back-references are not
                    // set and no additions are recorded for them.
                    if (_c_AbonentChannel != null)
                    {
                        _c_AbonentChannel.CollectionChanged += FixupC_AbonentChannel;
                        foreach (var item in _c_AbonentChannel)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // This raises only the property notification; the entity's state is left
                    // unchanged.
                    OnNavigationPropertyChanged("C_AbonentChannel");
                }
            }
        }
        private TrackableCollection<C_AbonentChannel> _c_AbonentChannel;
    
        /// <summary>
        /// The setter moves only the fixup handler. No cascade-delete subscriptions are made, which
        /// matches FixupC_AbonentRouting, since it never subscribes its items either.
        /// </summary>
        [DataMember]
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
        /// Single parent reference, mirrored by the idChannel key.
        /// </summary>
        [DataMember]
        public C_Channel C_Channel
        {
            get
            {
                return _c_Channel;
            }
            set
            {
                // The new value is stored before FixupC_Channel runs, because the fixup reads the
                // current C_Channel to add this entity to it and to copy its key. The previous
                // value is passed in so the fixup can remove this entity from the old parent.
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
        /// Same lazy creation, setter rule and cascade wiring as C_AbonentChannel, kept in step by
        /// FixupC_QueueChannel.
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
    
        /// <summary>
        /// Same pattern as C_AbonentChannel, kept in step by FixupC_QueueInPart.
        /// </summary>
        [DataMember]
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
    
        /// <summary>
        /// Same pattern as C_AbonentChannel, kept in step by FixupC_QueuePart.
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
    
        /// <summary>
        /// Same pattern as C_AbonentChannel, kept in step by FixupC_ServerLoginChannel.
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

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Unchanged or Modified becomes Modified, whether or not tracking is enabled. Added stays
        /// Added so the entity is still treated as new, and Deleted stays Deleted so an edit does
        /// not bring the entity back.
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
        /// Relationship changes are recorded by the Fixup methods, not by the entity's state, so
        /// this only notifies listeners.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
        /// interface. Handlers are stored in the private event below, which both notification
        /// methods raise.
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
        /// The tracker is a data member, so state and recorded original values travel with the
        /// entity. It is created on first read, so code here can use it without a null check.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    // Hooking the tracker's own state changes lets a deletion of this entity clear
                    // its links.
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // The HandleObjectStateChanging subscription moves from the old tracker to the new
            // one. Assigning null is allowed; the next read then creates a fresh tracker.
            set
            {
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Runs on this entity's own state transitions. Only a move to Deleted acts, by detaching
        /// the entity from all its relatives.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    	
        /// <summary>
        /// Set only by the two serialization callbacks below. The Fixup methods, the idChannel
        /// setter and Equals check it to suspend their normal behaviour.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    	
        /// <summary>
        /// The serializer calls this before reading any member of the object, so every setter that
        /// runs during the read sees the flag set.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    	
        /// <summary>
        /// The flag is cleared before tracking is enabled, so any later change follows the normal
        /// fixup and tracking path.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    		
        /// <summary>
        /// Used on DetectChanges to ensure that when a parent with a new signature is Deleted, all 
        /// children will also be marked as Deleted, and therefore included in the update request
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            // This handler is attached to the parent's tracker by the Fixup methods and the
            // collection setters. When the parent moves to Deleted this child is marked deleted
            // too; any other transition is ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
    		
        /// <summary>
        /// Virtual, so a derived type can add its own links to clear.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_AbonentChannel.Clear();
            this.C_AbonentRouting.Clear();
            // Setting C_Channel to null runs FixupC_Channel, which removes this entity from the
            // channel's C_ChannelSub and sets idChannel to null.
            this.C_Channel = null;
            this.C_QueueChannel.Clear();
            this.C_QueueInPart.Clear();
            this.C_QueuePart.Clear();
            this.C_ServerLoginChannel.Clear();
        }

        /// <summary>
        /// Fixes up the reference on this entity when the reference with the foreign key properties has changed.
        /// </summary>
        private void FixupC_Channel(C_Channel previousValue, bool skipKeys = false)
        {
            // During deserialization both ends of the relationship are restored as they were
            // stored, so no back-linking or key copying happens.
            if (IsDeserializing)
            {
                return;
            }
        
            // This entity is taken out of the old parent's collection so it is no longer listed
            // under two channels.
            if (previousValue != null && previousValue.C_ChannelSub.Contains(this))
            {
                previousValue.C_ChannelSub.Remove(this);
            }
        
            if (C_Channel != null)
            {
                // The Contains check avoids a duplicate entry when the link was first made from
                // the channel's side through its collection.
                if (!C_Channel.C_ChannelSub.Contains(this))
                {
                    C_Channel.C_ChannelSub.Add(this);
                }
                // The key is copied from the new parent, and only when it differs so that no
                // needless Modified state is set. For example, if the channel's id is "A" and
                // idChannel holds "B", idChannel becomes "A", the setter records "B" as the
                // original value, and the entity turns Modified.
                if (idChannel != C_Channel.id)
                {
                    idChannel = C_Channel.id;
                }
            }
            else if (!skipKeys)
            {
                // A null reference also clears the key unless skipKeys is true. The only call made
                // in this class uses the default false.
                idChannel = null;
            }
        
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // A reference that returns to its recorded original drops the entry, so it no
                // longer counts as a change. For example, changing the channel from A to B records
                // A; changing it back from B to A finds A stored, equal to the current value, and
                // removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("C_Channel") 
                    && (ChangeTracker.OriginalValues["C_Channel"] == C_Channel))
                {
                    ChangeTracker.OriginalValues.Remove("C_Channel");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_Channel", previousValue);
                }
                // The new parent joins tracking, so its own later changes are recorded as well.
                if (C_Channel != null && !C_Channel.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_Channel.StartTracking();
                }
            }
        }        
    
        /// <summary>
        /// Runs on every change to the C_AbonentChannel collection and mirrors it onto the children
        /// and the tracker.
        /// </summary>
        private void FixupC_AbonentChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            // A move only reorders items. Membership is unchanged, so there is nothing to link or
            // record.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
        
            if (e.NewItems != null)
            {
                foreach (C_AbonentChannel item in e.NewItems)
                {
                    // The child's back-reference is pointed here, so both ends of the relationship
                    // agree whichever side was edited.
                    item.C_ChannelSub = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // An added child starts tracking when this entity is tracked, so its later
                        // edits are recorded too.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_AbonentChannel", item);
                    }
                    // The cascade subscription is made whether or not tracking is on, so deleting
                    // this entity later also marks the child deleted.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
        
            if (e.OldItems != null)
            {
                foreach (C_AbonentChannel item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. If the child has
                    // already been given another sub-channel, that link is kept.
                    if (ReferenceEquals(item.C_ChannelSub, this))
                    {
                        item.C_ChannelSub = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_AbonentChannel", item);
                        // A removed child that is not new is marked deleted, so removing it from
                        // the collection leads to its deletion when saved. A child in the Added
                        // state is left as it is.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    // The subscription is removed so that a later deletion of this entity no
                    // longer cascades to the removed child.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }        
    
        /// <summary>
        /// Same linking and recording as FixupC_AbonentChannel. Removed items are only unlinked and
        /// recorded, though: they are neither marked deleted nor subscribed for cascade delete.
        /// </summary>
        private void FixupC_AbonentRouting(object sender, NotifyCollectionChangedEventArgs e)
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
        /// Same steps as FixupC_AbonentChannel, applied to C_QueueChannel items.
        /// </summary>
        private void FixupC_QueueChannel(object sender, NotifyCollectionChangedEventArgs e)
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
                            // Removing an existing queue channel from this collection marks it
                            // deleted.
                            item.MarkAsDeleted();
                        }
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }        
    
        /// <summary>
        /// Same steps as FixupC_AbonentChannel, applied to C_QueueInPart items.
        /// </summary>
        private void FixupC_QueueInPart(object sender, NotifyCollectionChangedEventArgs e)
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
        /// Same steps as FixupC_AbonentChannel, applied to C_QueuePart items.
        /// </summary>
        private void FixupC_QueuePart(object sender, NotifyCollectionChangedEventArgs e)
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
        /// Same steps as FixupC_AbonentChannel, applied to C_ServerLoginChannel items.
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
                        // The removal is recorded before the item is marked deleted, so the
                        // tracker holds both the broken link and the child's deletion.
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
