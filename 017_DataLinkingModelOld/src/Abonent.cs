/*
 * Defines Abonent, a serializable entity that tracks its own changes and keeps its links to
 * related objects consistent in both directions. Its scalar setters raise PropertyChanged and move
 * the ChangeTracker state to Modified. Two single references, AbonentGroup and the parent
 * C_Abonent2, are kept in step with their keys nGroupID and idParent and with the matching
 * collection on the other side. Six lazily created collections use CollectionChanged handlers to
 * set each item's back-reference, record additions and removals, and wire cascade-delete handlers.
 * Fixups are skipped while IsDeserializing is true, and tracking is switched on once
 * deserialization completes.
 */
namespace Data.Linking.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// KnownType lists the related types the DataContract serializer may meet in the object graph.
    /// IsReference=true keeps object identity, so each shared instance is written once. This lets
    /// the cycles here serialize: this object sits in AbonentGroup.Abonent, and it links to its
    /// parent through C_Abonent2 and C_Abonent1.
    /// </summary>
    [KnownType(typeof(AbonentChannel))]
    [KnownType(typeof(DataOwnerQueryAbonent))]
    [KnownType(typeof(AbonentGroup))]
    [KnownType(typeof(Abonent))]
    [KnownType(typeof(ServerLoginAbonent))]
    [KnownType(typeof(ServerScheduleAbonent))]
    [DataContract(IsReference=true)]
    [KnownType(typeof(TempData))]
    public class Abonent: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for the key. The setter below allows changes only while the object is
        /// untracked or still in the Added state.
        /// </summary>
        private string _id;
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // The equality check runs first, so reassigning the same id never throws. For
                    // example, a tracked object in the Unchanged state throws on a new id, while a
                    // freshly Added one accepts it. Key changes are not passed to
                    // RecordOriginalValue, unlike the two foreign keys.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        /// <summary>
        /// Plain scalar properties such as this one share one pattern: they compare with the
        /// current value and return when it is equal. Otherwise they store the value and call
        /// OnPropertyChanged, which also marks the object Modified. For strings, != compares
        /// contents, so assigning an equal string from another source raises nothing.
        /// </summary>
        private string _cVip;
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
        private string _cNick;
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
        /// <summary>
        /// Foreign key that mirrors AbonentGroup.id. FixupAbonentGroup writes it whenever the group
        /// reference changes.
        /// </summary>
        private Nullable<byte> _nGroupID;
        [DataMember]
        public Nullable<byte> nGroupID
        {
            get { return _nGroupID; }
            set
            {
                // Nullable comparison treats null and null as equal and null and any number as
                // unequal, so clearing an already null key does nothing.
                if (_nGroupID != value)
                {
                    // The old key is handed to the tracker before it is overwritten, so the
                    // recorded value is the one from before this assignment.
                    ChangeTracker.RecordOriginalValue("nGroupID", _nGroupID);
                    if (!IsDeserializing)
                    {
                        // Setting a key that no longer matches the loaded group drops the
                        // reference. Trace it with the group's id at 3 and a new value of 5.
                        // Nulling AbonentGroup runs FixupAbonentGroup, which removes this object
                        // from the old group's Abonent collection and re-enters this setter with
                        // null. The outer call then stores 5, so the key ends as 5 with no
                        // reference. This is skipped during deserialization so that keys and
                        // references arriving in any order are not cleared.
                        if (AbonentGroup != null && AbonentGroup.id != value)
                        {
                            AbonentGroup = null;
                        }
                    }
                    _nGroupID = value;
                    OnPropertyChanged("nGroupID");
                }
            }
        }
        private string _cName;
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
        /// <summary>
        /// Foreign key that mirrors the parent's id in C_Abonent2. FixupC_Abonent2 writes it
        /// whenever the parent reference changes.
        /// </summary>
        private string _idParent;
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
                        // This works like the nGroupID check. A new idParent that differs from the
                        // loaded parent's id clears C_Abonent2. That fixup removes this object
                        // from the parent's C_Abonent1 and sets idParent to null before the outer
                        // setter stores the new value.
                        if (C_Abonent2 != null && C_Abonent2.id != value)
                        {
                            C_Abonent2 = null;
                        }
                    }
                    _idParent = value;
                    OnPropertyChanged("idParent");
                }
            }
        }
        private Nullable<byte> _nMainChannel;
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
        private Nullable<byte> _nSecondChannel;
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
        /// <summary>
        /// Non-nullable numeric and bool fields start at 0 or false. Assigning 0 to a fresh object
        /// therefore equals the current value and neither raises PropertyChanged nor changes the
        /// tracker state.
        /// </summary>
        private short _nBlockSize;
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
        private short _nRepeatCount;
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
        private Nullable<short> _nFrequencyGPS;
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
        private Nullable<short> _nBlockGPSSize;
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
        private string _cRetrans;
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
        private Nullable<short> _nFrequencyContour;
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
        private Nullable<short> _nBlockGPSSizeContour;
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
        private bool _lAbonentTracking;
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
        private bool _lGpsOptionsSent;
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
        private byte _nLastRouteNum;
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
        /// <summary>
        /// The three short timing fields below carry no range checks; any short value, including
        /// negative ones, is stored as given.
        /// </summary>
        private short _nTimeToAutoGPS;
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
        private short _nTimeToStopGPS;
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
        private short _nTimeAutoRequest;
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
        /// <summary>
        /// Stored as a byte with no validation, so 0 to 255 are all accepted.
        /// </summary>
        private byte _nAboType;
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
        private string _cAbonInfo;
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
        private string _cInsideCode;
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
        /// <summary>
        /// Reference to the group that lists this object in its Abonent collection. The setter
        /// stores the new value before calling FixupAbonentGroup, so the fixup reads the new group
        /// through the property and receives the old one as an argument. ReferenceEquals makes
        /// assigning the same instance a no-op, which ends the back-and-forth updates between the
        /// two sides.
        /// </summary>
        private AbonentGroup _abonentGroup;
        [DataMember]
        public AbonentGroup AbonentGroup
        {
            get { return _abonentGroup; }
            set
            {
                if (!ReferenceEquals(_abonentGroup, value))
                {
                    var previousValue = _abonentGroup;
                    _abonentGroup = value;
                    // The fixup runs before notification, so listeners see nGroupID already
                    // updated when the AbonentGroup change is announced.
                    FixupAbonentGroup(previousValue);
                    OnNavigationPropertyChanged("AbonentGroup");
                }
            }
        }
        /// <summary>
        /// The collection is created on first read with its fixup handler attached, so the getter
        /// never returns null and reading it on a fresh object yields an empty collection.
        /// </summary>
        private TrackableCollection<ServerLoginAbonent> _serverLoginAbonent;
        [DataMember]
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
            // Replacing the whole collection is allowed only while tracking is off. It moves the
            // fixup handler and each item's cascade-delete subscription from the old collection to
            // the new one. The items in the new collection do not pass through
            // FixupServerLoginAbonent, so their Abonent property is left as it was.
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
                        foreach (var item in _serverLoginAbonent)
                        {
                            // Each item's HandleCascadeDelete is subscribed to this object's
                            // ObjectStateChanging, so this abonent's state changes are passed on
                            // to that item.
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
        /// <summary>
        /// Same lazy-create and replace rules as ServerLoginAbonent, including the moving of
        /// cascade-delete subscriptions.
        /// </summary>
        private TrackableCollection<ServerScheduleAbonent> _serverScheduleAbonent;
        [DataMember]
        public TrackableCollection<ServerScheduleAbonent> ServerScheduleAbonent
        {
            get
            {
                if (_serverScheduleAbonent == null)
                {
                    _serverScheduleAbonent = new TrackableCollection<ServerScheduleAbonent>();
                    _serverScheduleAbonent.CollectionChanged += FixupServerScheduleAbonent;
                }
                return _serverScheduleAbonent;
            }
            set
            {
                if (!ReferenceEquals(_serverScheduleAbonent, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_serverScheduleAbonent != null)
                    {
                        _serverScheduleAbonent.CollectionChanged -= FixupServerScheduleAbonent;
                        foreach (var item in _serverScheduleAbonent)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _serverScheduleAbonent = value;
                    if (_serverScheduleAbonent != null)
                    {
                        _serverScheduleAbonent.CollectionChanged += FixupServerScheduleAbonent;
                        foreach (var item in _serverScheduleAbonent)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("ServerScheduleAbonent");
                }
            }
        }
        /// <summary>
        /// Children in the self-reference: these are the Abonent objects whose C_Abonent2 is this
        /// object. Unlike the dependent collections, the setter moves only the fixup handler,
        /// because children are never subscribed for cascade delete.
        /// </summary>
        private TrackableCollection<Abonent> _c_Abonent1;
        [DataMember]
        public TrackableCollection<Abonent> C_Abonent1
        {
            get
            {
                if (_c_Abonent1 == null)
                {
                    _c_Abonent1 = new TrackableCollection<Abonent>();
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
        /// <summary>
        /// Parent in the self-reference, mirrored by idParent. Setting it runs FixupC_Abonent2,
        /// which moves this object between the parents' C_Abonent1 collections.
        /// </summary>
        private Abonent _c_Abonent2;
        [DataMember]
        public Abonent C_Abonent2
        {
            get { return _c_Abonent2; }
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
        /// <summary>
        /// Same lazy-create and replace rules as ServerLoginAbonent, with each item's
        /// HandleCascadeDelete moved to the new collection's items.
        /// </summary>
        private TrackableCollection<AbonentChannel> _c_AbonentChannel;
        [DataMember]
        public TrackableCollection<AbonentChannel> C_AbonentChannel
        {
            get
            {
                if (_c_AbonentChannel == null)
                {
                    _c_AbonentChannel = new TrackableCollection<AbonentChannel>();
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
        /// <summary>
        /// Like C_Abonent1, the setter moves only the CollectionChanged handler; its items are not
        /// subscribed for cascade delete.
        /// </summary>
        private TrackableCollection<DataOwnerQueryAbonent> _dataOwnerQueryAbonent;
        [DataMember]
        public TrackableCollection<DataOwnerQueryAbonent> DataOwnerQueryAbonent
        {
            get
            {
                if (_dataOwnerQueryAbonent == null)
                {
                    _dataOwnerQueryAbonent = new TrackableCollection<DataOwnerQueryAbonent>();
                    _dataOwnerQueryAbonent.CollectionChanged += FixupDataOwnerQueryAbonent;
                }
                return _dataOwnerQueryAbonent;
            }
            set
            {
                if (!ReferenceEquals(_dataOwnerQueryAbonent, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_dataOwnerQueryAbonent != null)
                    {
                        _dataOwnerQueryAbonent.CollectionChanged -= FixupDataOwnerQueryAbonent;
                    }
                    _dataOwnerQueryAbonent = value;
                    if (_dataOwnerQueryAbonent != null)
                    {
                        _dataOwnerQueryAbonent.CollectionChanged += FixupDataOwnerQueryAbonent;
                    }
                    OnNavigationPropertyChanged("DataOwnerQueryAbonent");
                }
            }
        }
        /// <summary>
        /// Its items are subscribed for cascade delete just like ServerLoginAbonent's, and the
        /// setter moves those subscriptions.
        /// </summary>
        private TrackableCollection<TempData> _tempData;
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
    
        /// <summary>
        /// An Added object stays Added and a Deleted one stays Deleted; any other state becomes
        /// Modified. The event is raised only when a subscriber exists.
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
        /// Unlike OnPropertyChanged, this leaves the tracker state untouched. A reference change
        /// marks the object Modified only through the key setter that its fixup calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        #region INotifyPropertyChanged Members
        /// <summary>
        /// The event is private and exposed only through the explicit interface member, so
        /// subscribers must go through an INotifyPropertyChanged reference.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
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
        #endregion
    
        #region ChangeTracking
        /// <summary>
        /// Runs when this object moves to Deleted. Nulling AbonentGroup and C_Abonent2 runs their
        /// fixups, which remove this object from the group's and the parent's collections and set
        /// nGroupID and idParent to null. Each collection is then emptied through its own Clear. It
        /// is virtual, so a subclass can extend the cleanup.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            AbonentGroup = null;
            ServerLoginAbonent.Clear();
            ServerScheduleAbonent.Clear();
            C_Abonent1.Clear();
            C_Abonent2 = null;
            C_AbonentChannel.Clear();
            DataOwnerQueryAbonent.Clear();
            TempData.Clear();
        }
    
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Keeps both sides of the group link in step. It removes this object from the previous
        /// group, adds it to the new one, copies the key, and updates the original-value record
        /// when tracking is on. Within this class it is called only from the AbonentGroup setter
        /// with skipKeys left false. With skipKeys true, clearing the reference would keep
        /// nGroupID.
        /// </summary>
        private void FixupAbonentGroup(AbonentGroup previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks make each step a no-op when the membership is already correct,
            // so repeated calls for the same pair change nothing.
            if (previousValue != null && previousValue.Abonent.Contains(this))
            {
                previousValue.Abonent.Remove(this);
            }
    
            if (AbonentGroup != null)
            {
                if (!AbonentGroup.Abonent.Contains(this))
                {
                    AbonentGroup.Abonent.Add(this);
                }
                // When the key is copied here, AbonentGroup already holds the new group with the
                // same id, so the nGroupID setter's mismatch check does not clear the reference
                // again.
                nGroupID = AbonentGroup.id;
            }
            else if (!skipKeys)
            {
                nGroupID = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Suppose the group changes from A to B and the tracker holds A under
                // "AbonentGroup". Setting it back to A finds the stored A equal to the current
                // value and removes the entry, so the link no longer counts as changed. Any other
                // change records the previous group instead.
                if (ChangeTracker.OriginalValues.ContainsKey("AbonentGroup")
                    && (ChangeTracker.OriginalValues["AbonentGroup"] == AbonentGroup))
                {
                    ChangeTracker.OriginalValues.Remove("AbonentGroup");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("AbonentGroup", previousValue);
                }
                // Tracking spreads along the link: a tracked abonent starts tracking a group it is
                // attached to if that group was not already tracked.
                if (AbonentGroup != null && !AbonentGroup.ChangeTracker.ChangeTrackingEnabled)
                {
                    AbonentGroup.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Works like FixupAbonentGroup for the parent link. Adding this object to the new parent's
        /// C_Abonent1 triggers the parent's FixupC_Abonent1. That handler sets this object's
        /// C_Abonent2 to the same parent, and the setter's ReferenceEquals check turns it into a
        /// no-op, which ends the recursion.
        /// </summary>
        private void FixupC_Abonent2(Abonent previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.C_Abonent1.Contains(this))
            {
                previousValue.C_Abonent1.Remove(this);
            }
    
            if (C_Abonent2 != null)
            {
                if (!C_Abonent2.C_Abonent1.Contains(this))
                {
                    C_Abonent2.C_Abonent1.Add(this);
                }
                // Because C_Abonent2 already holds the new parent, the idParent setter sees a
                // matching id and keeps the reference.
                idParent = C_Abonent2.id;
            }
            else if (!skipKeys)
            {
                idParent = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("C_Abonent2")
                    && (ChangeTracker.OriginalValues["C_Abonent2"] == C_Abonent2))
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
        /// For each added item, it sets the item's back-reference to this object, starts tracking
        /// the item if needed, records the addition, and subscribes the item to cascade delete. For
        /// each removed item, the back-reference is cleared only if the item still points here,
        /// since it may already belong to another abonent. When tracking is on, a removed item that
        /// is not Added is marked deleted, while an Added item is simply dropped. A replace event
        /// fills both NewItems and OldItems, so both loops run.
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
                    item.Abonent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ServerLoginAbonent", item);
                    }
                    // The cascade subscription is made whether or not tracking is on, so it
                    // matches the unsubscription in the removal loop.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ServerLoginAbonent item in e.OldItems)
                {
                    if (ReferenceEquals(item.Abonent, this))
                    {
                        item.Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ServerLoginAbonent", item);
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
        /// Same handling as FixupServerLoginAbonent. A removed item that is not Added is marked
        /// deleted when tracking is on, and its cascade subscription is dropped.
        /// </summary>
        private void FixupServerScheduleAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ServerScheduleAbonent item in e.NewItems)
                {
                    item.Abonent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ServerScheduleAbonent", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ServerScheduleAbonent item in e.OldItems)
                {
                    if (ReferenceEquals(item.Abonent, this))
                    {
                        item.Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ServerScheduleAbonent", item);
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
        /// Adding a child sets its C_Abonent2 to this object. The child's FixupC_Abonent2 then
        /// removes it from any previous parent's C_Abonent1, finds it already present here, and
        /// copies this id into the child's idParent. Removing a child only clears its parent
        /// reference and records the removal. Children are neither marked deleted nor wired for
        /// cascade delete.
        /// </summary>
        private void FixupC_Abonent1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Abonent item in e.NewItems)
                {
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
                foreach (Abonent item in e.OldItems)
                {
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
        /// Dependent channels follow the ServerLoginAbonent rules. They get a back-reference,
        /// tracking, and a cascade subscription on add. On removal, those not Added are marked
        /// deleted when tracking is on.
        /// </summary>
        private void FixupC_AbonentChannel(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (AbonentChannel item in e.NewItems)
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
                foreach (AbonentChannel item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_AbonentChannel", item);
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
        /// Items here only get their C_Abonent reference set or cleared and the change recorded.
        /// Removal never marks them deleted, and no cascade subscription is made.
        /// </summary>
        private void FixupDataOwnerQueryAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (DataOwnerQueryAbonent item in e.NewItems)
                {
                    item.C_Abonent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DataOwnerQueryAbonent", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (DataOwnerQueryAbonent item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DataOwnerQueryAbonent", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Items are wired for cascade delete like the dependent collections, but removing one only
        /// clears its reference and records the removal; it is not marked deleted.
        /// </summary>
        private void FixupTempData(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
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
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        #endregion
        /// <summary>
        /// The tracker is created on first access and HandleObjectStateChanging is attached to it,
        /// so every property setter that touches ChangeTracker has one to use. Assigning a new
        /// tracker moves only that handler. Cascade-delete handlers that items attached earlier
        /// stay on the previous tracker.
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
        /// Only the transition to Deleted is acted on. Clearing the navigation properties then
        /// detaches this object from its group, parent, children and dependents.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// True only between the two serialization callbacks below. Every fixup and the
        /// key-versus-reference checks consult it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        /// <summary>
        /// The DataContract serializer calls this before it sets members. Setters running during
        /// deserialization therefore store references and keys as received, without fixups
        /// rewriting either side.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Once the graph is complete, the flag is cleared and tracking is enabled. Later key
        /// changes on a non-Added object then throw, and collection replacement is refused.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #region методы
        /// <summary>
        /// Returns cNick when it is neither null nor empty, otherwise cName. For example, a cNick
        /// of "" with a cName of "X" gives "X". If both are empty or null, cName's value, possibly
        /// null, is returned.
        /// </summary>
        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(this.cNick))
                    return this.cNick;
                else
                    return this.cName;
            }
        }
        #endregion
    }
}
