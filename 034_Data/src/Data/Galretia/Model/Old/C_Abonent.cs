/*
 * Holds one record keyed by a string id: a set of scalar settings, a link to a group, a link to a
 * parent record of the same type, and several child collections. Scalar setters ignore equal
 * values, otherwise store and notify, marking the entity Modified. The two key setters, nGroupID
 * and idParent, also record the original value and drop a loaded reference whose id no longer
 * matches. Reference setters and collection-changed handlers run fixup methods that keep both ends
 * of each link in step and report additions, removals and original values to the change tracker.
 * From OnDeserializing to OnDeserialized all fixups are suspended; afterwards tracking is switched
 * on. A move to Deleted clears every link.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true makes the serializer write each object once and refer back to it, so the
    /// cycles this type forms can round-trip: a group or parent lists this object, and this object
    /// points back.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(C_Abonent))]
    [KnownType(typeof(C_AbonentGroup))]
    [KnownType(typeof(C_ServerLoginAbonent))]
    [KnownType(typeof(gpsPoint))]
    [KnownType(typeof(C_Abonent))]
    [KnownType(typeof(C_AbonentChannel))]
    [KnownType(typeof(TempData))]
    public class C_Abonent: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Primary key, and the basis of Equals and GetHashCode. Once tracking is enabled it may
        /// change only while State is Added; otherwise the setter throws InvalidOperationException
        /// before storing anything.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // The equality test comes first, so setting the current value is a no-op in every
                // state, even when tracking would forbid a change.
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
        /// Like the other plain scalars that follow, this setter ignores an equal value and
        /// otherwise stores it and calls OnPropertyChanged, which flags the entity Modified. Of all
        /// the scalars, only nGroupID and idParent also record an original value and touch a
        /// navigation reference.
        /// </summary>
        [DataMember]
        public string cVip
        {
            get { return _cVip; }
            set
            {
                if (_cVip != value)
                {
                    _cVip = value;
                    OnPropertyChanged("cVip");
                }
            }
        }
        private string _cVip;
    
        [DataMember]
        public string cNick
        {
            get { return _cNick; }
            set
            {
                if (_cNick != value)
                {
                    _cNick = value;
                    OnPropertyChanged("cNick");
                }
            }
        }
        private string _cNick;
    
        /// <summary>
        /// Foreign key mirroring C_AbonentGroup.id; FixupC_AbonentGroup writes it whenever the
        /// group reference changes.
        /// </summary>
        [DataMember]
        public Nullable<byte> nGroupID
        {
            get { return _nGroupID; }
            set
            {
                // Lifted comparison on nullable bytes: null equals null, so re-setting null does
                // nothing, while null and 0 count as different.
                if (_nGroupID != value)
                {
                    // The old key goes to the tracker while _nGroupID still holds it, before the
                    // new value is stored.
                    ChangeTracker.RecordOriginalValue("nGroupID", _nGroupID);
                    if (!IsDeserializing)
                    {
                        // A loaded group with a different id is dropped, so the key and the
                        // reference cannot disagree. Dropping it runs FixupC_AbonentGroup, which
                        // removes this from the group's C_Abonent and sets nGroupID to null
                        // through this same setter before the outer call stores the new value.
                        // Example: group id 3 is loaded and nGroupID is set to 5. The key goes 3,
                        // null, 5, and PropertyChanged for nGroupID is raised twice. This step is
                        // skipped while deserializing.
                        if (this.C_AbonentGroup != null && this.C_AbonentGroup.id != value)
                        {
                            this.C_AbonentGroup = null;
                        }
                    }
                    _nGroupID = value;
                    OnPropertyChanged("nGroupID");
                }
            }
        }
        private Nullable<byte> _nGroupID;
    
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
    
        /// <summary>
        /// Foreign key to the parent record of the same type. FixupC_Abonent2 copies it from
        /// C_Abonent2.id, and the setter follows the same steps as nGroupID.
        /// </summary>
        [DataMember]
        public string idParent
        {
            get { return _idParent; }
            set
            {
                if (_idParent != value)
                {
                    ChangeTracker.RecordOriginalValue("idParent", _idParent);
                    if (!IsDeserializing)
                    {
                        // A loaded parent whose id differs from the new value is dropped. That
                        // runs FixupC_Abonent2, which takes this out of the old parent's
                        // C_Abonent1 and sets idParent to null before the outer call stores the
                        // new value.
                        if (this.C_Abonent2 != null && this.C_Abonent2.id != value)
                        {
                            this.C_Abonent2 = null;
                        }
                    }
                    _idParent = value;
                    OnPropertyChanged("idParent");
                }
            }
        }
        private string _idParent;
    
        [DataMember]
        public Nullable<byte> nMainChannel
        {
            get { return _nMainChannel; }
            set
            {
                if (_nMainChannel != value)
                {
                    _nMainChannel = value;
                    OnPropertyChanged("nMainChannel");
                }
            }
        }
        private Nullable<byte> _nMainChannel;
    
        [DataMember]
        public Nullable<byte> nSecondChannel
        {
            get { return _nSecondChannel; }
            set
            {
                if (_nSecondChannel != value)
                {
                    _nSecondChannel = value;
                    OnPropertyChanged("nSecondChannel");
                }
            }
        }
        private Nullable<byte> _nSecondChannel;
    
        /// <summary>
        /// Non-nullable, so an entity built without a value holds 0 here, while the Nullable fields
        /// start as null.
        /// </summary>
        [DataMember]
        public short nBlockSize
        {
            get { return _nBlockSize; }
            set
            {
                if (_nBlockSize != value)
                {
                    _nBlockSize = value;
                    OnPropertyChanged("nBlockSize");
                }
            }
        }
        private short _nBlockSize;
    
        [DataMember]
        public short nRepeatCount
        {
            get { return _nRepeatCount; }
            set
            {
                if (_nRepeatCount != value)
                {
                    _nRepeatCount = value;
                    OnPropertyChanged("nRepeatCount");
                }
            }
        }
        private short _nRepeatCount;
    
        [DataMember]
        public Nullable<short> nFrequencyGPS
        {
            get { return _nFrequencyGPS; }
            set
            {
                if (_nFrequencyGPS != value)
                {
                    _nFrequencyGPS = value;
                    OnPropertyChanged("nFrequencyGPS");
                }
            }
        }
        private Nullable<short> _nFrequencyGPS;
    
        [DataMember]
        public Nullable<short> nBlockGPSSize
        {
            get { return _nBlockGPSSize; }
            set
            {
                if (_nBlockGPSSize != value)
                {
                    _nBlockGPSSize = value;
                    OnPropertyChanged("nBlockGPSSize");
                }
            }
        }
        private Nullable<short> _nBlockGPSSize;
    
        [DataMember]
        public string cRetrans
        {
            get { return _cRetrans; }
            set
            {
                if (_cRetrans != value)
                {
                    _cRetrans = value;
                    OnPropertyChanged("cRetrans");
                }
            }
        }
        private string _cRetrans;
    
        [DataMember]
        public Nullable<short> nFrequencyContour
        {
            get { return _nFrequencyContour; }
            set
            {
                if (_nFrequencyContour != value)
                {
                    _nFrequencyContour = value;
                    OnPropertyChanged("nFrequencyContour");
                }
            }
        }
        private Nullable<short> _nFrequencyContour;
    
        [DataMember]
        public Nullable<short> nBlockGPSSizeContour
        {
            get { return _nBlockGPSSizeContour; }
            set
            {
                if (_nBlockGPSSizeContour != value)
                {
                    _nBlockGPSSizeContour = value;
                    OnPropertyChanged("nBlockGPSSizeContour");
                }
            }
        }
        private Nullable<short> _nBlockGPSSizeContour;
    
        [DataMember]
        public bool lAbonentTracking
        {
            get { return _lAbonentTracking; }
            set
            {
                if (_lAbonentTracking != value)
                {
                    _lAbonentTracking = value;
                    OnPropertyChanged("lAbonentTracking");
                }
            }
        }
        private bool _lAbonentTracking;
    
        [DataMember]
        public bool lGpsOptionsSent
        {
            get { return _lGpsOptionsSent; }
            set
            {
                if (_lGpsOptionsSent != value)
                {
                    _lGpsOptionsSent = value;
                    OnPropertyChanged("lGpsOptionsSent");
                }
            }
        }
        private bool _lGpsOptionsSent;
    
        [DataMember]
        public byte nLastRouteNum
        {
            get { return _nLastRouteNum; }
            set
            {
                if (_nLastRouteNum != value)
                {
                    _nLastRouteNum = value;
                    OnPropertyChanged("nLastRouteNum");
                }
            }
        }
        private byte _nLastRouteNum;
    
        [DataMember]
        public short nTimeToAutoGPS
        {
            get { return _nTimeToAutoGPS; }
            set
            {
                if (_nTimeToAutoGPS != value)
                {
                    _nTimeToAutoGPS = value;
                    OnPropertyChanged("nTimeToAutoGPS");
                }
            }
        }
        private short _nTimeToAutoGPS;
    
        [DataMember]
        public short nTimeToStopGPS
        {
            get { return _nTimeToStopGPS; }
            set
            {
                if (_nTimeToStopGPS != value)
                {
                    _nTimeToStopGPS = value;
                    OnPropertyChanged("nTimeToStopGPS");
                }
            }
        }
        private short _nTimeToStopGPS;
    
        [DataMember]
        public short nTimeAutoRequest
        {
            get { return _nTimeAutoRequest; }
            set
            {
                if (_nTimeAutoRequest != value)
                {
                    _nTimeAutoRequest = value;
                    OnPropertyChanged("nTimeAutoRequest");
                }
            }
        }
        private short _nTimeAutoRequest;
    
        [DataMember]
        public byte nAboType
        {
            get { return _nAboType; }
            set
            {
                if (_nAboType != value)
                {
                    _nAboType = value;
                    OnPropertyChanged("nAboType");
                }
            }
        }
        private byte _nAboType;
    
        [DataMember]
        public string cAbonInfo
        {
            get { return _cAbonInfo; }
            set
            {
                if (_cAbonInfo != value)
                {
                    _cAbonInfo = value;
                    OnPropertyChanged("cAbonInfo");
                }
            }
        }
        private string _cAbonInfo;
    
        [DataMember]
        public string cInsideCode
        {
            get { return _cInsideCode; }
            set
            {
                if (_cInsideCode != value)
                {
                    _cInsideCode = value;
                    OnPropertyChanged("cInsideCode");
                }
            }
        }
        private string _cInsideCode;

        #endregion


        #region Object State Management
    
        /// <summary>
        /// Two instances are equal when both carry the same non-null id, compared ordinally and
        /// case-sensitively. A separately loaded copy of the same row therefore matches this one.
        /// Reference equality is used instead when obj is not a C_Abonent, when this object is
        /// mid-deserialization, or when this id is null. If only other.id is null, the result is
        /// false. Example: ids "A" and "A" give true, "a" and "A" give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as C_Abonent;
            if (other == null || this.IsDeserializing)
                return base.Equals(obj);
            if (id == null)
                return base.Equals(obj);
            return this.id.Equals(other.id);
    
        }
    
        /// <summary>
        /// Agrees with Equals: id-equal instances share a hash, and a null id falls back to the
        /// reference hash. Because the hash follows id, an instance stored in a hashed set and then
        /// given a new id (allowed while untracked or Added) is no longer found there.
        /// </summary>
        public override int GetHashCode()
        {
            if (id == null)
                return base.GetHashCode();
            return id.GetHashCode();
        }

        #endregion


        #region Navigation Properties
    
        /// <summary>
        /// The group this record belongs to. The inverse side is the group's C_Abonent collection,
        /// and the key side is nGroupID.
        /// </summary>
        [DataMember]
        public C_AbonentGroup C_AbonentGroup
        {
            get
            {
                return _c_AbonentGroup;
            }
            set
            {
                // Reference comparison, not Equals. Assigning an id-equal but different instance
                // still counts as a change and runs the fixup.
                if (!ReferenceEquals(_c_AbonentGroup, value))
                {
                    // The old group is kept so the fixup can remove this from its collection and
                    // record it as the original value.
                    var previousValue = _c_AbonentGroup;
                    _c_AbonentGroup = value;
                    // The fixup runs before the notification, so listeners already see the group's
                    // collection and nGroupID updated.
                    FixupC_AbonentGroup(previousValue);
                    OnNavigationPropertyChanged("C_AbonentGroup");
                }
            }
        }
        private C_AbonentGroup _c_AbonentGroup;
    
        /// <summary>
        /// Owned children. The getter creates the collection on first read and hooks
        /// FixupC_ServerLoginAbonent, so every later add or remove is mirrored onto the child and
        /// the tracker.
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
                    // Replacing the whole collection is refused once tracking is on. The
                    // replacement would raise no per-item events, so no additions or removals
                    // would be recorded.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The handler and the items' cascade-delete subscriptions move from the old
                    // collection to the new one. Assigning a collection raises no
                    // CollectionChanged, so items already in the new collection do not get their
                    // C_Abonent set or their tracking started here.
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
    
        /// <summary>
        /// This setter moves only the CollectionChanged handler. Unlike the owned collections,
        /// gpsPoint items are not subscribed to cascade delete, either here or in FixupgpsPoint.
        /// </summary>
        [DataMember]
        public TrackableCollection<gpsPoint> gpsPoint
        {
            get
            {
                if (_gpsPoint == null)
                {
                    _gpsPoint = new TrackableCollection<gpsPoint>();
                    _gpsPoint.CollectionChanged += FixupgpsPoint;
                }
                return _gpsPoint;
            }
            set
            {
                if (!ReferenceEquals(_gpsPoint, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_gpsPoint != null)
                    {
                        _gpsPoint.CollectionChanged -= FixupgpsPoint;
                    }
                    _gpsPoint = value;
                    if (_gpsPoint != null)
                    {
                        _gpsPoint.CollectionChanged += FixupgpsPoint;
                    }
                    OnNavigationPropertyChanged("gpsPoint");
                }
            }
        }
        private TrackableCollection<gpsPoint> _gpsPoint;
    
        /// <summary>
        /// Child records: each item's C_Abonent2 and idParent point back here. As with gpsPoint, no
        /// cascade-delete subscriptions are kept for these items.
        /// </summary>
        [DataMember]
        public TrackableCollection<C_Abonent> C_Abonent1
        {
            get
            {
                if (_c_Abonent1 == null)
                {
                    _c_Abonent1 = new TrackableCollection<C_Abonent>();
                    _c_Abonent1.CollectionChanged += FixupC_Abonent1;
                }
                return _c_Abonent1;
            }
            set
            {
                if (!ReferenceEquals(_c_Abonent1, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_c_Abonent1 != null)
                    {
                        _c_Abonent1.CollectionChanged -= FixupC_Abonent1;
                    }
                    _c_Abonent1 = value;
                    if (_c_Abonent1 != null)
                    {
                        _c_Abonent1.CollectionChanged += FixupC_Abonent1;
                    }
                    OnNavigationPropertyChanged("C_Abonent1");
                }
            }
        }
        private TrackableCollection<C_Abonent> _c_Abonent1;
    
        /// <summary>
        /// The parent of this record. It is the inverse of the parent's C_Abonent1, with idParent
        /// as the key.
        /// </summary>
        [DataMember]
        public C_Abonent C_Abonent2
        {
            get
            {
                return _c_Abonent2;
            }
            set
            {
                if (!ReferenceEquals(_c_Abonent2, value))
                {
                    var previousValue = _c_Abonent2;
                    _c_Abonent2 = value;
                    FixupC_Abonent2(previousValue);
                    OnNavigationPropertyChanged("C_Abonent2");
                }
            }
        }
        private C_Abonent _c_Abonent2;
    
        /// <summary>
        /// Owned like C_ServerLoginAbonent: items are subscribed to cascade delete and, under
        /// tracking, marked deleted when removed unless still Added.
        /// </summary>
        [DataMember]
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
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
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
        /// Items get cascade-delete subscriptions, but removing one under tracking only records the
        /// removal and does not mark it deleted.
        /// </summary>
        [DataMember]
        public TrackableCollection<TempData> TempData
        {
            get
            {
                if (_tempData == null)
                {
                    _tempData = new TrackableCollection<TempData>();
                    _tempData.CollectionChanged += FixupTempData;
                }
                return _tempData;
            }
            set
            {
                if (!ReferenceEquals(_tempData, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_tempData != null)
                    {
                        _tempData.CollectionChanged -= FixupTempData;
                        foreach (var item in _tempData)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _tempData = value;
                    if (_tempData != null)
                    {
                        _tempData.CollectionChanged += FixupTempData;
                        foreach (var item in _tempData)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("TempData");
                }
            }
        }
        private TrackableCollection<TempData> _tempData;

        #endregion

        #region ChangeTracking
    
        #region Change Tracking Methods
        
        /// <summary>
        /// A scalar change moves the entity to Modified from any state except Added and Deleted, so
        /// a new row stays an insert and a deleted row stays a delete. This happens whether or not
        /// ChangeTrackingEnabled is set. Reading ChangeTracker here creates a tracker if none
        /// exists.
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
        /// Navigation changes only notify. Their effect on the tracker is recorded by the fixup
        /// methods and by the foreign-key setters those methods call.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Explicit implementation: listeners subscribe through an INotifyPropertyChanged
        /// reference, and both raising methods invoke the private backing event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    	private ObjectChangeTracker _changeTracker;
        
        /// <summary>
        /// Created on first read and hooked to HandleObjectStateChanging. The setter moves that
        /// hook from the old tracker to the new one. A tracker assigned later, including by the
        /// serializer through this DataMember, therefore still triggers ClearNavigationProperties
        /// on delete. Setting null leaves the next read to create a fresh tracker.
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
        /// Deletion detaches this entity from its group, its parent and every child collection.
        /// Items of the owned collections are also subscribed to this same event through their
        /// HandleCascadeDelete.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// True from OnDeserializing until OnDeserialized. While it is set, every fixup method
        /// returns at once and the key setters keep mismatched references, so the graph is restored
        /// as written without rewiring. Equals also falls back to reference equality during this
        /// time.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        /// <summary>
        /// Tracking is switched on once the object is complete. From here on, key changes throw
        /// unless the entity is Added, and collection replacement throws.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Setting the two references to null runs their fixups. These remove this from the group's
        /// C_Abonent and the parent's C_Abonent1, and set nGroupID and idParent to null. Each Clear
        /// goes through the collection getter, so a collection not yet read is created, with its
        /// handler attached, just to be cleared.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.C_AbonentGroup = null;
            this.C_ServerLoginAbonent.Clear();
            this.gpsPoint.Clear();
            this.C_Abonent1.Clear();
            this.C_Abonent2 = null;
            this.C_AbonentChannel.Clear();
            this.TempData.Clear();
        }

        #endregion

        #region Association Fixup
        
        /// <summary>
        /// Keeps the group's collection and the key in step with the C_AbonentGroup reference.
        /// Example: moving from group 3 to group 7 removes this from group 3's C_Abonent, adds it
        /// to group 7's if absent, and sets nGroupID to 7. The nGroupID setter then keeps the
        /// reference because its id matches. With skipKeys true, a null reference leaves nGroupID
        /// as it was.
        /// </summary>
        private void FixupC_AbonentGroup(C_AbonentGroup previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Contains uses the id-based Equals; the removal itself takes out only this instance.
            if (previousValue != null && previousValue.C_Abonent.Contains(this))
            {
                RemoveThisInstance(previousValue.C_Abonent);
            }
        
            if (C_AbonentGroup != null)
            {
                // The id-based Contains check avoids adding this a second time, or adding it
                // beside an id-equal copy already listed.
                if (!C_AbonentGroup.C_Abonent.Contains(this))
                {
                    C_AbonentGroup.C_Abonent.Add(this);
                }
                nGroupID = C_AbonentGroup.id;
            }
            else if (!skipKeys)
            {
                nGroupID = null;
            }
    
            // Original-value bookkeeping for the reference. If the tracker already holds the value
            // now being restored, the entry is removed. So A to B and back to A, where the first
            // step stored A, ends with no recorded change; otherwise previousValue is recorded.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_AbonentGroup")
                    && ChangeTracker.OriginalValues["C_AbonentGroup"] == C_AbonentGroup)
                {
                    ChangeTracker.OriginalValues.Remove("C_AbonentGroup");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_AbonentGroup", previousValue);
                }
                // A group newly attached to a tracked entity is brought under tracking too.
                if (C_AbonentGroup != null && !C_AbonentGroup.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_AbonentGroup.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Same steps as FixupC_AbonentGroup, for the self-reference to the parent. Adding this to
        /// the new parent's C_Abonent1 runs that parent's FixupC_Abonent1, which sets
        /// this.C_Abonent2 to the parent again. That is already the same reference, so the setter
        /// does nothing and the recursion stops.
        /// </summary>
        private void FixupC_Abonent2(C_Abonent previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Contains uses the id-based Equals; the removal itself takes only this instance out
            // of the old parent's children.
            if (previousValue != null && previousValue.C_Abonent1.Contains(this))
            {
                RemoveThisInstance(previousValue.C_Abonent1);
            }
        
            if (C_Abonent2 != null)
            {
                if (!C_Abonent2.C_Abonent1.Contains(this))
                {
                    C_Abonent2.C_Abonent1.Add(this);
                }
                // The idParent setter now sees a parent whose id equals the new value, so it
                // leaves C_Abonent2 in place.
                idParent = C_Abonent2.id;
            }
            else if (!skipKeys)
            {
                idParent = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same undo-aware recording as for the group reference: a return to the stored
                // original removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("C_Abonent2")
                    && ChangeTracker.OriginalValues["C_Abonent2"] == C_Abonent2)
                {
                    ChangeTracker.OriginalValues.Remove("C_Abonent2");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("C_Abonent2", previousValue);
                }
                if (C_Abonent2 != null && !C_Abonent2.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_Abonent2.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Removes the first entry that is this very instance, then stops. An id-equal copy is left
        /// in place, and a list without this instance is unchanged. Example: for [copy with id "A",
        /// this], Contains matches at index 0, but only index 1 is removed.
        /// </summary>
        private void RemoveThisInstance(IList<C_Abonent> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(list[i], this))
                {
                    list.RemoveAt(i);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Mirrors edits of C_ServerLoginAbonent onto the children and the tracker. A Replace event
        /// carries both NewItems and OldItems and goes through both branches. Move is skipped
        /// because membership does not change.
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
                // Each added child gets this as its C_Abonent and, if this entity is tracked, is
                // brought under tracking and recorded as an addition. It is then subscribed to
                // this entity's state changes for cascade delete. The subscription is made even
                // while tracking is off, and an item added twice is subscribed twice.
                foreach (C_ServerLoginAbonent item in e.NewItems)
                {
                    item.C_Abonent = this;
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
                    // The back-reference is cleared only if it still points here, so a child
                    // already moved to another record keeps its new owner.
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_ServerLoginAbonent", item);
                        // Under tracking, removing an owned child marks it deleted, unless it is
                        // still Added; then only the removal is recorded.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    // Unsubscribed whether or not tracking is on, matching the unconditional
                    // subscription on add.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        
        /// <summary>
        /// Same as the owned-collection handler, but without cascade-delete subscriptions. Removing
        /// a point under tracking only records the removal and leaves the point's own state alone.
        /// </summary>
        private void FixupgpsPoint(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (gpsPoint item in e.NewItems)
                {
                    item.C_Abonent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("gpsPoint", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (gpsPoint item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("gpsPoint", item);
                    }
                }
            }
        }
        
        private void FixupC_Abonent1(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (C_Abonent item in e.NewItems)
                {
                    // Setting C_Abonent2 runs the child's FixupC_Abonent2. It removes the child
                    // from its previous parent's C_Abonent1, finds it already in this collection
                    // so does not add it again, and copies this id into the child's idParent.
                    item.C_Abonent2 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_Abonent1", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_Abonent item in e.OldItems)
                {
                    // Only children still pointing here are detached. Detaching runs their
                    // FixupC_Abonent2, which sets their idParent to null.
                    if (ReferenceEquals(item.C_Abonent2, this))
                    {
                        item.C_Abonent2 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_Abonent1", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same steps as FixupC_ServerLoginAbonent: on add, back-reference, tracking and
        /// cascade-delete subscription; on remove, back-reference cleared, removal recorded and
        /// non-Added items marked deleted.
        /// </summary>
        private void FixupC_AbonentChannel(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (C_AbonentChannel item in e.NewItems)
                {
                    item.C_Abonent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_AbonentChannel", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_AbonentChannel item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_AbonentChannel", item);
                        // An item removed while still Added is only recorded as removed, not
                        // marked deleted.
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
        /// Adds are handled as for the owned collections, including the cascade-delete
        /// subscription. Removals clear the back-reference and record the removal but, unlike
        /// C_AbonentChannel, do not mark the item deleted.
        /// </summary>
        private void FixupTempData(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (TempData item in e.NewItems)
                {
                    item.C_Abonent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TempData", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TempData item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TempData", item);
                    }
                    // Unsubscribed whether or not tracking is on, so a removed item no longer
                    // reacts to this entity's deletion.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion

        #endregion
    }
}
