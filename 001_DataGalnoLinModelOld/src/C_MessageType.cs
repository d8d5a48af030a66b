/*
 * Defines a tracked message-type entity whose scalar columns and seven child collections keep
 * themselves and their children in step. Each scalar setter raises a change notification and moves
 * the tracker to Modified. Each collection raises CollectionChanged into a fixup handler, which
 * points the child back at this object, starts tracking the child, records the change in the
 * tracker and, for most collections, subscribes the child's HandleCascadeDelete to this object's
 * ObjectStateChanging. When the tracker reports a move to Deleted, every collection is cleared.
 * While deserialization runs, the fixups do nothing; tracking is enabled once it ends.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Collections.Specialized;
    
    
    /// <summary>
    /// IsReference=true makes the data contract serializer write each object once and refer to it
    /// by id after that, so the cycle between this entity and children that point back at it can be
    /// serialized. The KnownType list names the related entity types the serializer may meet in the
    /// graph.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(C_Queue))]
    [KnownType(typeof(C_RecievedDataCopy))]
    [KnownType(typeof(C_RecivedDataModify))]
    [KnownType(typeof(C_MessageTypeAbonent))]
    [KnownType(typeof(C_Journal))]
    [KnownType(typeof(C_DataOwner))]
    public class C_MessageType : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property. Assigning the value it already holds does nothing. A different value is
        /// accepted only while tracking is off or the entity is Added: a tracked Unchanged entity
        /// changing id from 5 to 6 throws, and setting 5 to 5 does not.
        /// </summary>
        [DataMember]
        public short id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // The equality check above runs first, so re-assigning the same key never
                    // throws, even on a tracked entity.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    // OnPropertyChanged also moves an Unchanged or Modified entity to Modified, so
                    // a key change on an Added entity leaves it Added.
                    OnPropertyChanged("id");
                }
            }
        }
        private short _id;
    
        /// <summary>
        /// String setters compare with the string != operator, which compares by value: "abc"
        /// replaced with an equal "abc" raises nothing, while null replaced with "" counts as a
        /// change.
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
        private string _cTable;
    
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
        private bool _lShowInQueue;
    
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
        private string _sDataField;
    
        /// <summary>
        /// Nullable comparison treats null and 0 as different, so going from null to 0 raises a
        /// change, and null to null does not.
        /// </summary>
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
        private Nullable<short> _nVipType;
    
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
        private string _cOrderByClause;
    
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
        private bool _lUseTempTable;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The first read creates an empty collection and attaches FixupC_DataOwner, so children
        /// added through the getter are wired to this entity at once. Replacing the whole
        /// collection is allowed only while tracking is off. The setter moves the fixup handler and
        /// each child's HandleCascadeDelete subscription from the old collection to the new one.
        /// Children already in the assigned collection do not go through the fixup, so their back
        /// reference is left as it was.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_DataOwner> C_DataOwner
        {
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
                // Assigning the instance already held is a no-op, so re-setting the same
                // collection neither throws nor raises a notification.
                if (!ReferenceEquals(_c_DataOwner, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_c_DataOwner != null)
                    {
                        _c_DataOwner.CollectionChanged -= FixupC_DataOwner;
                        // Detaching the old children's handlers keeps them from reacting to this
                        // entity's later state changes once they are no longer in its collection.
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
                    // Navigation changes only raise PropertyChanged; unlike scalar changes, they
                    // leave the tracker state as it is.
                    OnNavigationPropertyChanged("C_DataOwner");
                }
            }
        }
        private TrackableCollection<C_DataOwner> _c_DataOwner;
    
        /// <summary>
        /// Same lazy creation and guarded replacement as C_DataOwner; children are wired through
        /// FixupC_Journal.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_Journal> C_Journal
        {
            get
            {
                if (_c_Journal == null)
                {
                    _c_Journal = new TrackableCollection<C_Journal>();
                    _c_Journal.CollectionChanged += FixupC_Journal;
                }
                return _c_Journal;
            }
            set
            {
                if (!ReferenceEquals(_c_Journal, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_c_Journal != null)
                    {
                        _c_Journal.CollectionChanged -= FixupC_Journal;
                        foreach (var item in _c_Journal)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_Journal = value;
                    if (_c_Journal != null)
                    {
                        _c_Journal.CollectionChanged += FixupC_Journal;
                        foreach (var item in _c_Journal)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_Journal");
                }
            }
        }
        private TrackableCollection<C_Journal> _c_Journal;
    
        /// <summary>
        /// Same pattern as C_DataOwner. Its fixup also marks removed children as deleted while
        /// tracking is on.
        /// </summary>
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
        private TrackableCollection<C_MessageTypeAbonent> _c_MessageTypeAbonent;
    
        /// <summary>
        /// First of two C_Queue collections. Children in this one are linked through their
        /// C_MessageType property.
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
        private TrackableCollection<C_Queue> _c_Queue;
    
        /// <summary>
        /// Second collection of C_Queue, linked through each child's C_MessageType1. Unlike the
        /// other collections, neither this setter nor FixupC_Queue1 subscribes the children's
        /// HandleCascadeDelete, so a Deleted state on this entity reaches these children only
        /// through ClearNavigationProperties.
        /// </summary>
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
        private TrackableCollection<C_Queue> _c_Queue1;
    
        /// <summary>
        /// Same pattern as C_DataOwner, wired through FixupC_RecievedDataCopy.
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
        /// Same pattern as C_DataOwner, wired through FixupC_RecivedDataModify.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_RecivedDataModify> C_RecivedDataModify
        {
            get
            {
                if (_c_RecivedDataModify == null)
                {
                    _c_RecivedDataModify = new TrackableCollection<C_RecivedDataModify>();
                    _c_RecivedDataModify.CollectionChanged += FixupC_RecivedDataModify;
                }
                return _c_RecivedDataModify;
            }
            set
            {
                if (!ReferenceEquals(_c_RecivedDataModify, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_c_RecivedDataModify != null)
                    {
                        _c_RecivedDataModify.CollectionChanged -= FixupC_RecivedDataModify;
                        foreach (var item in _c_RecivedDataModify)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_RecivedDataModify = value;
                    if (_c_RecivedDataModify != null)
                    {
                        _c_RecivedDataModify.CollectionChanged += FixupC_RecivedDataModify;
                        foreach (var item in _c_RecivedDataModify)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_RecivedDataModify");
                }
            }
        }
        private TrackableCollection<C_RecivedDataModify> _c_RecivedDataModify;
    
        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Used by every scalar setter. An entity in any state other than Added or Deleted becomes
        /// Modified, whether or not ChangeTrackingEnabled is set. An Added entity stays Added so
        /// that it is still treated as new, and a Deleted one stays Deleted. The event is then
        /// raised to any subscribers.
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
        /// Raises the notification without touching the tracker, because collection edits are
        /// recorded separately by the fixup handlers through RecordAddition/RecordRemoval.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit interface implementation: callers must hold the entity as
        /// INotifyPropertyChanged to subscribe, while both raise methods fire the private event.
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
        /// Serialized with the entity so that tracking state travels with it. The first read
        /// creates a tracker and subscribes HandleObjectStateChanging. The setter moves that
        /// subscription from the old tracker to the new one, so only the current tracker can
        /// trigger the delete cleanup.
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
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Reacts before the state change is applied. Moving to Deleted empties every child
        /// collection, so the children are detached through their fixups; any other new state is
        /// ignored.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; every fixup handler
        /// checks it and returns at once.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        /// <summary>
        /// The serializer calls this before filling the members. Collections filled during
        /// deserialization therefore do not reassign back references, record changes or start
        /// tracking children, because the serialized graph already carries those.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializingAttribute()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        /// <summary>
        /// After the graph is rebuilt, tracking is switched on. From then on, changing the key of a
        /// non-Added entity or replacing a collection throws until tracking is turned off again.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Reading each property creates any collection that is still null, so the Clear calls
        /// never hit null. Virtual so that a subclass can clear more state.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            C_DataOwner.Clear();
            C_Journal.Clear();
            C_MessageTypeAbonent.Clear();
            C_Queue.Clear();
            C_Queue1.Clear();
            C_RecievedDataCopy.Clear();
            C_RecivedDataModify.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Handles both parts of a change event. Each added child gets its back reference set to
        /// this entity. If this entity is tracking, the child is made to track too and the addition
        /// is recorded. The child's cascade handler is then subscribed. Each removed child has its
        /// back reference cleared only if it still points here, the removal is recorded while
        /// tracking, and the handler is unsubscribed.
        /// </summary>
        private void FixupC_DataOwner(object sender, NotifyCollectionChangedEventArgs e)
        {
            // During deserialization the graph arrives already linked, so the fixup is skipped.
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_DataOwner item in e.NewItems)
                {
                    item.C_MessageType = this;
                    // The child starts tracking before the addition is recorded, so that the
                    // child's own later changes are captured as well.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_DataOwner", item);
                    }
                    // The subscription is made even when tracking is off, so that a later Deleted
                    // state on this entity still reaches the child.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_DataOwner item in e.OldItems)
                {
                    // If the child has already been moved to another parent, for example from A to
                    // B so that it points to B, removing it from A leaves its reference to B
                    // intact.
                    if (ReferenceEquals(item.C_MessageType, this))
                    {
                        item.C_MessageType = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_DataOwner", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        /// <summary>
        /// Same steps as FixupC_DataOwner, recorded under the "C_Journal" property name.
        /// </summary>
        private void FixupC_Journal(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_Journal item in e.NewItems)
                {
                    item.C_MessageType = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_Journal", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_Journal item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_MessageType, this))
                    {
                        item.C_MessageType = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_Journal", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        /// <summary>
        /// Same steps as FixupC_DataOwner, except that removing a child while tracking also marks
        /// that child as deleted.
        /// </summary>
        private void FixupC_MessageTypeAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_MessageTypeAbonent item in e.NewItems)
                {
                    item.C_MessageType = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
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
                        // A removed child that was loaded, and so is Unchanged or Modified,
                        // becomes Deleted, so that removal from this collection means deletion. A
                        // child still Added was never stored, so it is only dropped.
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
        /// Same steps as FixupC_DataOwner for the first C_Queue collection, through C_MessageType.
        /// </summary>
        private void FixupC_Queue(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_Queue item in e.NewItems)
                {
                    item.C_MessageType = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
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
        /// <summary>
        /// Works like the other fixups but sets and clears C_MessageType1 and records under
        /// "C_Queue1". It never subscribes or unsubscribes HandleCascadeDelete, which matches the
        /// C_Queue1 setter.
        /// </summary>
        private void FixupC_Queue1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_Queue item in e.NewItems)
                {
                    item.C_MessageType1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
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
                    // Cleared only when the child still points at this entity, so a child already
                    // moved to another parent keeps that link.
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
        /// <summary>
        /// Same steps as FixupC_DataOwner, recorded under "C_RecievedDataCopy".
        /// </summary>
        private void FixupC_RecievedDataCopy(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_RecievedDataCopy item in e.NewItems)
                {
                    item.C_MessageType = this;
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
        /// <summary>
        /// Same steps as FixupC_DataOwner, recorded under "C_RecivedDataModify".
        /// </summary>
        private void FixupC_RecivedDataModify(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_RecivedDataModify item in e.NewItems)
                {
                    item.C_MessageType = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_RecivedDataModify", item);
                    }
                    // Subscribed whether or not tracking is on; the matching unsubscribe in the
                    // removal branch keeps each child subscribed once per membership.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_RecivedDataModify item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_MessageType, this))
                    {
                        item.C_MessageType = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_RecivedDataModify", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion
    }
}
