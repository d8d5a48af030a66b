/*
 * Holds one queue entry, keyed by id, that refers to two message types and a server login and owns
 * collections of channels and parts; its setters keep foreign keys, references, collections and a
 * change tracker consistent. Reference setters run fixups that move the entry between parents'
 * collections and copy the parent's id into nMessageType or cServerLogin. Foreign-key setters go
 * the other way and detach references whose id no longer matches. Child collections are created on
 * demand, and their CollectionChanged handlers set each child's C_Queue, record additions and
 * removals, and hook each child's cascade delete to this entry's tracker. Deletion clears all
 * references and collections, and deserialization suspends fixups until it completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Collections.Specialized;

namespace Data.Galretia.Model.Old
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(C_Queue))]
    [KnownType(typeof(C_MessageType))]
    [KnownType(typeof(C_ServerLogin))]
    [KnownType(typeof(C_QueueChannel))]
    [KnownType(typeof(C_QueuePart))]
    public class C_Queue: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// The only key: its setter is the only guarded one, and Equals and GetHashCode use it
        /// alone.
        /// </summary>
        private string _id;
        private System.DateTime _dDateAdd;
        private string _cKeyID;
        /// <summary>
        /// A single foreign key shared by C_MessageType and C_MessageType1, so both references can
        /// be kept only while their ids are equal.
        /// </summary>
        private short _nMessageType;
        private string _cAbonent;
        private string _cUserID;
        private bool _bIncoming;
        /// <summary>
        /// Foreign key for C_ServerLogin; unlike nMessageType it can be null.
        /// </summary>
        private string _cServerLogin;
        private string _cSourceAbonent;
        private string _keyId2;
        private C_MessageType _c_MessageType;
        private C_MessageType _c_MessageType1;
        private C_ServerLogin _c_ServerLogin;
        /// <summary>
        /// Both child collections are created on first read; the setters that replace them work
        /// only while tracking is off.
        /// </summary>
        private TrackableCollection<C_QueueChannel> _c_QueueChannel;
        private TrackableCollection<C_QueuePart> _c_QueuePart;
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // A tracked entry may change id only while Added; any other state throws
                    // before the field changes.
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
        [DataMember]
        public short nMessageType
        {
            get { return _nMessageType; }
            set
            {
                if (_nMessageType != value)
                {
                    // Unlike the key, a foreign key may change in any state. The prior value goes
                    // to RecordOriginalValue before any reference is touched.
                    ChangeTracker.RecordOriginalValue("nMessageType", _nMessageType);
                    // Each reference whose id differs is detached. Example: C_MessageType has id
                    // 4, C_MessageType1 has id 9, and the value becomes 9; only C_MessageType is
                    // cleared, and its fixup removes this entry from that type's C_Queue.
                    if (!IsDeserializing)
                    {
                        if (this.C_MessageType != null)
                        {
                            if (this.C_MessageType.id != value)
                            {
                                this.C_MessageType = null;
                            }
                        }
                        if (this.C_MessageType1 != null)
                        {
                            if (this.C_MessageType1.id != value)
                            {
                                this.C_MessageType1 = null;
                            }
                        }
                    }
                    // The field is written after the detach, and the detach leaves the key alone
                    // because the fixups change nMessageType only when a reference is attached.
                    _nMessageType = value;
                    OnPropertyChanged("nMessageType");
                }
            }
        }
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
        [DataMember]
        public string cServerLogin
        {
            get { return _cServerLogin; }
            set
            {
                if (_cServerLogin != value)
                {
                    // Same pattern for the login: the old value is recorded, then a login whose id
                    // differs is detached. Setting null therefore detaches any login whose id is
                    // not null.
                    ChangeTracker.RecordOriginalValue("cServerLogin", _cServerLogin);
                    if (!IsDeserializing)
                    {
                        if (this.C_ServerLogin != null)
                        {
                            if (this.C_ServerLogin.id != value)
                            {
                                this.C_ServerLogin = null;
                            }
                        }
                    }
                    _cServerLogin = value;
                    OnPropertyChanged("cServerLogin");
                }
            }
        }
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
        [DataMember]
        public string KeyId2
        {
            get { return _keyId2; }
            set
            {
                if (_keyId2 != value)
                {
                    _keyId2 = value;
                    OnPropertyChanged("KeyId2");
                }
            }
        }
        /// <summary>
        /// Two entries are equal when their ids match. A different type, an entry
        /// mid-deserialization or a null id on either side falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as C_Queue;
                
            if (other == null || this.IsDeserializing)
                return base.Equals(obj);
                
            if (this.id == null || other.id == null)
                return base.Equals(obj);
                
            return (this.id.Equals(other.id));
        }

        /// <summary>
        /// Matches Equals. The id can change only while Added or untracked, which keeps the hash
        /// stable for tracked, saved entries.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.id == null)
                return base.GetHashCode();
    
            return this.id.GetHashCode();
        }
        [DataMember]
        public C_MessageType C_MessageType
        {
            get { return _c_MessageType; }
            set
            {
                // These setters check no identity, so any parent may be assigned in any state; the
                // fixup then overwrites the foreign key.
                if (!ReferenceEquals(_c_MessageType, value))
                {
                    var previousValue = this._c_MessageType;
                    this._c_MessageType = value;
                    // Example: attaching a message type with id 7 sets nMessageType to 7. That
                    // setter then detaches C_MessageType1 if its id is not 7, and
                    // FixupC_MessageType1 removes this entry from that type's C_Queue1.
                    FixupC_MessageType(previousValue);
                    OnNavigationPropertyChanged("C_MessageType");
                }
            }
        }
        [DataMember]
        public C_MessageType C_MessageType1
        {
            get { return _c_MessageType1; }
            set
            {
                if (!ReferenceEquals(_c_MessageType1, value))
                {
                    var previousValue = this._c_MessageType1;
                    this._c_MessageType1 = value;
                    // Pairs with the message type's C_Queue1 collection, not C_Queue, so the two
                    // links stay apart even though they share nMessageType.
                    FixupC_MessageType1(previousValue);
                    OnNavigationPropertyChanged("C_MessageType1");
                }
            }
        }
        [DataMember]
        public C_ServerLogin C_ServerLogin
        {
            get { return _c_ServerLogin; }
            set
            {
                if (!ReferenceEquals(_c_ServerLogin, value))
                {
                    var previousValue = this._c_ServerLogin;
                    this._c_ServerLogin = value;
                    // Called without skipKeys, so assigning null also sets cServerLogin to null.
                    FixupC_ServerLogin(previousValue);
                    OnNavigationPropertyChanged("C_ServerLogin");
                }
            }
        }
        [DataMember]
        public TrackableCollection<C_QueueChannel> C_QueueChannel
        {
            get
            {
                // Created on demand and hooked to FixupC_QueueChannel before it is returned, so
                // every later add or remove goes through the fixup.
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
                    // A whole collection can be replaced only while tracking is off, because a
                    // swap raises no per-item events and so records nothing in the tracker.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The old collection is unhooked, and its children's cascade-delete handlers
                    // are removed from this entry's tracker.
                    if (_c_QueueChannel != null)
                    {
                        _c_QueueChannel.CollectionChanged -= FixupC_QueueChannel;
                        foreach (var item in _c_QueueChannel)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_QueueChannel = value;
                    // The new collection's items get cascade-delete subscriptions but do not pass
                    // through the fixup, so their C_Queue references are not set here.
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
        [DataMember]
        public TrackableCollection<C_QueuePart> C_QueuePart
        {
            get
            {
                // Same on-demand creation and hook as C_QueueChannel, using FixupC_QueuePart.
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
                    // Same rule as C_QueueChannel: replacement only while tracking is off, with
                    // subscriptions moved from the old children to the new ones.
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

        /// <summary>
        /// Scalar changes move Unchanged or Modified entries to Modified, while Added and Deleted
        /// keep their state.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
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
        /// Navigation and collection changes notify listeners without changing the state; fixups
        /// record them instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Listeners subscribe through the interface; the private event is the one field both
        /// notification methods raise.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access and hooked to HandleObjectStateChanging; child
                // cascade-delete handlers also attach to this same tracker.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The state handler moves with the tracker. Cascade subscriptions made on the old
                // tracker are not moved.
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

        /// <summary>
        /// On deletion, every reference is cleared and both child collections are emptied.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Fixups were skipped while the graph was restored; after this point tracking is on for
        /// every change.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Subscribed to another object's ObjectStateChanging, it calls MarkAsDeleted on this entry
        /// when that object moves to Deleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// The references are cleared through their setters so the fixups detach this entry from
        /// each parent; the children are removed with each collection's Clear.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_MessageType = null;
            this.C_MessageType1 = null;
            this.C_ServerLogin = null;
            this.C_QueueChannel.Clear();
            this.C_QueuePart.Clear();
        }

        private void FixupC_MessageType(C_MessageType previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The entry is removed from the old type's C_Queue before joining the new one, so it
            // is listed under at most one message type.
            if (previousValue != null && previousValue.C_Queue.Contains(this))
            {
                previousValue.C_Queue.Remove(this);
            }

            if (this.C_MessageType != null)
            {
                // The Contains check avoids a duplicate when the type's own collection handling
                // added this entry first.
                if (!this.C_MessageType.C_Queue.Contains(this))
                {
                    this.C_MessageType.C_Queue.Add(this);
                }
                // This write goes through the foreign-key setter, which can detach C_MessageType1
                // as in the example above.
                this.nMessageType = this.C_MessageType.id;
            }
            // Reverting to the recorded original reference drops the OriginalValues entry; any
            // other change records the previous reference.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_MessageType") 
                    && (ChangeTracker.OriginalValues["C_MessageType"] == (this.C_MessageType)))
                {
                    ChangeTracker.OriginalValues.Remove("C_MessageType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_MessageType", previousValue);
                }
                // A newly attached type starts tracking so it is tracked along with this entry.
                if (this.C_MessageType != null && !this.C_MessageType.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_MessageType.StartTracking();
                }
            }
        }

        /// <summary>
        /// Mirrors FixupC_MessageType on the C_Queue1 side. Its write to nMessageType detaches
        /// C_MessageType if that type's id differs.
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
                this.nMessageType = this.C_MessageType1.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_MessageType1") 
                    && (ChangeTracker.OriginalValues["C_MessageType1"] == (this.C_MessageType1)))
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
        /// When skipKeys is true and the login is null, cServerLogin keeps its value; otherwise
        /// detaching a login also nulls the key.
        /// </summary>
        private void FixupC_ServerLogin(C_ServerLogin previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.C_Queue.Contains(this))
            {
                previousValue.C_Queue.Remove(this);
            }

            if (this.C_ServerLogin != null)
            {
                if (!this.C_ServerLogin.C_Queue.Contains(this))
                {
                    this.C_ServerLogin.C_Queue.Add(this);
                }
                // Unlike nMessageType, this key is cleared when the reference goes away, because a
                // string can hold null.
                this.cServerLogin = this.C_ServerLogin.id;
            }
            else if(!skipKeys)
            {
                this.cServerLogin = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_ServerLogin") 
                    && (ChangeTracker.OriginalValues["C_ServerLogin"] == (this.C_ServerLogin)))
                {
                    ChangeTracker.OriginalValues.Remove("C_ServerLogin");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_ServerLogin", previousValue);
                }
                if (this.C_ServerLogin != null && !this.C_ServerLogin.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.C_ServerLogin.StartTracking();
                }
            }
        }

        /// <summary>
        /// Move events are ignored because membership does not change. A Replace carries both
        /// NewItems and OldItems, so both loops run for it.
        /// </summary>
        private void FixupC_QueueChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || (e.Action == NotifyCollectionChangedAction.Move))
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (C_QueueChannel item in e.NewItems)
                {
                    // Sets the back-reference on each added child, so the child points at this
                    // entry.
                    item.C_Queue = this;
                    // With tracking on, an untracked child starts tracking and the addition is
                    // recorded under C_QueueChannel.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_QueueChannel", item);
                    }
                    // Subscribes the child's HandleCascadeDelete to this entry's tracker, so
                    // deleting the entry also marks the child deleted.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            if (e.OldItems != null)
            {
                foreach (C_QueueChannel item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so a child
                    // already moved to another entry is left alone.
                    if (ReferenceEquals(item.C_Queue, this))
                    {
                        item.C_Queue = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_QueueChannel", item);
                        // A removed child still in the Added state is only recorded as removed; a
                        // child in any other state is also marked deleted.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    // Unsubscribes the child so a later deletion of this entry no longer cascades
                    // to it.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        /// <summary>
        /// Same steps as FixupC_QueueChannel, applied to parts and recorded under C_QueuePart.
        /// </summary>
        private void FixupC_QueuePart(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || (e.Action == NotifyCollectionChangedAction.Move))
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
                    if (ReferenceEquals(item.C_Queue, this))
                    {
                        item.C_Queue = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_QueuePart", item);
                        // As with channels, only children that are not Added are marked deleted
                        // when removed.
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
}
