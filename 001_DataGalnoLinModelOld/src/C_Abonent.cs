/*
 * Holds one abonent record as a serializable object that tracks its own changes and keeps both
 * ends of its relations consistent. Scalar setters ignore unchanged values; a real change goes
 * through OnPropertyChanged, which moves the tracker to Modified and raises PropertyChanged. The
 * key property id refuses changes while tracking is on, unless the object is Added. Each child
 * collection is created on first read and wired to a Fixup handler that points added items back at
 * this abonent, starts their tracking, records additions and removals, and for some collections
 * hooks cascade delete. The group reference and the nGroupID key update each other, and the
 * IsDeserializing flag mutes all fixups while the serializer fills the object.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true makes the DataContract serializer keep object identity, so cyclic links
    /// such as abonent to channel and back are written once per object instead of recursing. The
    /// KnownType list lets those related types appear in the serialized graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(C_AbonentGroup))]
    [KnownType(typeof(C_ServerLogin))]
    [KnownType(typeof(C_ServerLoginAbonent))]
    [KnownType(typeof(lastGpsPoint))]
    [KnownType(typeof(C_AbonentChannel))]
    [KnownType(typeof(C_RecievedDataCopy))]
    [KnownType(typeof(Transport))]
    [KnownType(typeof(C_ServerScheduleAbonent))]
    [KnownType(typeof(gpsPoint))]
    public class C_Abonent : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the scalar data members. Each field is written only through its
        /// property, so the tracker state and PropertyChanged stay consistent with the stored
        /// value. On a new instance the value-type fields start at 0 or false, and the Nullable and
        /// string fields start at null.
        /// </summary>
        private String _id;
        private String _cVip;
        private String _cNick;
        /// <summary>
        /// Key mirrored by the C_AbonentGroup reference: FixupC_AbonentGroup copies the group's id
        /// here, and writes null when the reference is cleared.
        /// </summary>
        private Nullable<byte> _nGroupID;
        private String _cName;
        private String _idParent;
        private Nullable<byte> _nMainChannel;
        private Nullable<byte> _nSecondChannel;
        private short _nBlockSize;
        private short _nRepeatCount;
        private Nullable<short> _nFrequencyGPS;
        private Nullable<short> _nBlockGPSSize;
        private String _cRetrans;
        private Nullable<short> _nFrequencyContour;
        private Nullable<short> _nBlockGPSSizeContour;
        private bool _lAbonentTracking;
        private bool _lGpsOptionsSent;
        private byte _nLastRouteNum;
        private short _nTimeToAutoGPS;
        private short _nTimeToStopGPS;
        private short _nTimeAutoRequest;
        private byte _nAboType;
        private String _cAbonInfo;
        private String _cInsideCode;
    
        [DataMember()]
        public String id
        {
            get
            {
                return _id;
            }
            set
            {
                // Assigning an equal string returns without an exception, a state change or an
                // event, even when tracking would otherwise forbid the change.
                if (_id != value)
                {
                    // id is treated as a key. While tracking is enabled it may change only while
                    // the object is in the Added state; in any other state a real change throws
                    // before the field is touched. With tracking disabled, any change is accepted.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        [DataMember()]
        public String cVip
        {
            get
            {
                return _cVip;
            }
            set
            {
                // Every plain scalar property below follows this same pattern. An equal value
                // returns silently; a different value is stored and then passed to
                // OnPropertyChanged. For strings, != compares content, so an equal but separate
                // string instance counts as unchanged.
                if (_cVip != value)
                {
                    _cVip = value;
                    OnPropertyChanged("cVip");
                }
            }
        }
        [DataMember()]
        public String cNick
        {
            get
            {
                return _cNick;
            }
            set
            {
                if (_cNick != value)
                {
                    _cNick = value;
                    OnPropertyChanged("cNick");
                }
            }
        }
        [DataMember()]
        public Nullable<byte> nGroupID
        {
            get
            {
                return _nGroupID;
            }
            set
            {
                if (_nGroupID != value)
                {
                    // The old key is handed to RecordOriginalValue before the field is
                    // overwritten, because after the assignment the previous value would be lost.
                    // This call is made whether or not tracking is enabled.
                    ChangeTracker.RecordOriginalValue("nGroupID", _nGroupID);
                    // While the serializer is filling members, the group reference may be set
                    // before the key arrives. Comparing the two at that point would wrongly drop
                    // the group, so the check waits until deserialization has finished.
                    if (!IsDeserializing)
                    {
                        // A key that no longer matches the loaded group detaches the reference.
                        // Example: the group with id 3 is loaded and nGroupID is set to 5.
                        // C_AbonentGroup becomes null, which runs FixupC_AbonentGroup; that
                        // removes this abonent from group 3's list and writes null through this
                        // setter. The outer assignment below then stores 5, so the final key is 5
                        // and there is no group. Setting 3 again would leave the reference alone.
                        if (C_AbonentGroup != null && C_AbonentGroup.id != value)
                        {
                            C_AbonentGroup = null;
                        }
                    }
                    _nGroupID = value;
                    OnPropertyChanged("nGroupID");
                }
            }
        }
        [DataMember()]
        public String cName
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
        [DataMember()]
        public String idParent
        {
            get
            {
                return _idParent;
            }
            set
            {
                if (_idParent != value)
                {
                    _idParent = value;
                    OnPropertyChanged("idParent");
                }
            }
        }
        [DataMember()]
        public Nullable<byte> nMainChannel
        {
            get
            {
                return _nMainChannel;
            }
            set
            {
                if (_nMainChannel != value)
                {
                    _nMainChannel = value;
                    OnPropertyChanged("nMainChannel");
                }
            }
        }
        [DataMember()]
        public Nullable<byte> nSecondChannel
        {
            get
            {
                return _nSecondChannel;
            }
            set
            {
                if (_nSecondChannel != value)
                {
                    _nSecondChannel = value;
                    OnPropertyChanged("nSecondChannel");
                }
            }
        }
        [DataMember()]
        public short nBlockSize
        {
            get
            {
                return _nBlockSize;
            }
            set
            {
                if (_nBlockSize != value)
                {
                    _nBlockSize = value;
                    OnPropertyChanged("nBlockSize");
                }
            }
        }
        [DataMember()]
        public short nRepeatCount
        {
            get
            {
                return _nRepeatCount;
            }
            set
            {
                if (_nRepeatCount != value)
                {
                    _nRepeatCount = value;
                    OnPropertyChanged("nRepeatCount");
                }
            }
        }
        [DataMember()]
        public Nullable<short> nFrequencyGPS
        {
            get
            {
                return _nFrequencyGPS;
            }
            set
            {
                if (_nFrequencyGPS != value)
                {
                    _nFrequencyGPS = value;
                    OnPropertyChanged("nFrequencyGPS");
                }
            }
        }
        [DataMember()]
        public Nullable<short> nBlockGPSSize
        {
            get
            {
                return _nBlockGPSSize;
            }
            set
            {
                if (_nBlockGPSSize != value)
                {
                    _nBlockGPSSize = value;
                    OnPropertyChanged("nBlockGPSSize");
                }
            }
        }
        [DataMember()]
        public String cRetrans
        {
            get
            {
                return _cRetrans;
            }
            set
            {
                if (_cRetrans != value)
                {
                    _cRetrans = value;
                    OnPropertyChanged("cRetrans");
                }
            }
        }
        [DataMember()]
        public Nullable<short> nFrequencyContour
        {
            get
            {
                return _nFrequencyContour;
            }
            set
            {
                if (_nFrequencyContour != value)
                {
                    _nFrequencyContour = value;
                    OnPropertyChanged("nFrequencyContour");
                }
            }
        }
        [DataMember()]
        public Nullable<short> nBlockGPSSizeContour
        {
            get
            {
                return _nBlockGPSSizeContour;
            }
            set
            {
                if (_nBlockGPSSizeContour != value)
                {
                    _nBlockGPSSizeContour = value;
                    OnPropertyChanged("nBlockGPSSizeContour");
                }
            }
        }
        [DataMember()]
        public bool lAbonentTracking
        {
            get
            {
                return _lAbonentTracking;
            }
            set
            {
                if (_lAbonentTracking != value)
                {
                    _lAbonentTracking = value;
                    OnPropertyChanged("lAbonentTracking");
                }
            }
        }
        [DataMember()]
        public bool lGpsOptionsSent
        {
            get
            {
                return _lGpsOptionsSent;
            }
            set
            {
                if (_lGpsOptionsSent != value)
                {
                    _lGpsOptionsSent = value;
                    OnPropertyChanged("lGpsOptionsSent");
                }
            }
        }
        [DataMember()]
        public byte nLastRouteNum
        {
            get
            {
                return _nLastRouteNum;
            }
            set
            {
                if (_nLastRouteNum != value)
                {
                    _nLastRouteNum = value;
                    OnPropertyChanged("nLastRouteNum");
                }
            }
        }
        [DataMember()]
        public short nTimeToAutoGPS
        {
            get
            {
                return _nTimeToAutoGPS;
            }
            set
            {
                if (_nTimeToAutoGPS != value)
                {
                    _nTimeToAutoGPS = value;
                    OnPropertyChanged("nTimeToAutoGPS");
                }
            }
        }
        [DataMember()]
        public short nTimeToStopGPS
        {
            get
            {
                return _nTimeToStopGPS;
            }
            set
            {
                if (_nTimeToStopGPS != value)
                {
                    _nTimeToStopGPS = value;
                    OnPropertyChanged("nTimeToStopGPS");
                }
            }
        }
        [DataMember()]
        public short nTimeAutoRequest
        {
            get
            {
                return _nTimeAutoRequest;
            }
            set
            {
                if (_nTimeAutoRequest != value)
                {
                    _nTimeAutoRequest = value;
                    OnPropertyChanged("nTimeAutoRequest");
                }
            }
        }
        [DataMember()]
        public byte nAboType
        {
            get
            {
                return _nAboType;
            }
            set
            {
                if (_nAboType != value)
                {
                    _nAboType = value;
                    OnPropertyChanged("nAboType");
                }
            }
        }
        [DataMember()]
        public String cAbonInfo
        {
            get
            {
                return _cAbonInfo;
            }
            set
            {
                if (_cAbonInfo != value)
                {
                    _cAbonInfo = value;
                    OnPropertyChanged("cAbonInfo");
                }
            }
        }
        [DataMember()]
        public String cInsideCode
        {
            get
            {
                return _cInsideCode;
            }
            set
            {
                if (_cInsideCode != value)
                {
                    _cInsideCode = value;
                    OnPropertyChanged("cInsideCode");
                }
            }
        }

        #region Navigation Properties
    
        /// <summary>
        /// Child collection whose items are wired to this abonent's state changes through
        /// HandleCascadeDelete, both here and in FixupC_AbonentChannel.
        /// </summary>
        private TrackableCollection<C_AbonentChannel> _c_AbonentChannel;
        [DataMember()]
        public TrackableCollection<C_AbonentChannel> C_AbonentChannel
        {
            get
            {
                // Created on first read, so the getter never returns null. The handler is
                // subscribed at creation, so every later Add or Remove passes through
                // FixupC_AbonentChannel.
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
                    // Replacing the whole collection is allowed only with tracking off. While
                    // tracking is on, callers must change items through Add and Remove so that
                    // each change is recorded.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The old collection is unhooked, including each item's HandleCascadeDelete
                    // subscription, before the new one is hooked. Items left behind then no longer
                    // react to this abonent's state changes.
                    if (_c_AbonentChannel != null)
                    {
                        _c_AbonentChannel.CollectionChanged -= FixupC_AbonentChannel;
                        foreach (var item in _c_AbonentChannel)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_AbonentChannel = value;
                    // Items already in the incoming collection get their subscriptions, but they
                    // do not pass through FixupC_AbonentChannel. Their C_Abonent back-reference is
                    // therefore not set by this setter.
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
        /// Single parent reference, paired with the nGroupID key.
        /// </summary>
        private C_AbonentGroup _c_AbonentGroup;
        [DataMember()]
        public C_AbonentGroup C_AbonentGroup
        {
            get
            {
                return _c_AbonentGroup;
            }
            set
            {
                // ReferenceEquals means only a different instance triggers fixup; assigning the
                // same group object again does nothing.
                if (!ReferenceEquals(_c_AbonentGroup, value))
                {
                    // The new value is stored first, so that FixupC_AbonentGroup can read the
                    // current group from the property, and the previous one is passed in to be
                    // detached.
                    var previousValue = _c_AbonentGroup;
                    _c_AbonentGroup = value;
                    FixupC_AbonentGroup(previousValue);
                    OnNavigationPropertyChanged("C_AbonentGroup");
                }
            }
        }
    
        /// <summary>
        /// Child collection wired the same way as C_AbonentChannel, including HandleCascadeDelete
        /// subscriptions for its items.
        /// </summary>
        private TrackableCollection<C_RecievedDataCopy> _c_RecievedDataCopy;
        [DataMember()]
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
                // Same replace rules as C_AbonentChannel: tracking must be off, and the old items
                // are unsubscribed before the new items are subscribed.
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
    
        /// <summary>
        /// Unlike C_AbonentChannel, this collection attaches no HandleCascadeDelete subscriptions,
        /// neither in this setter nor in FixupC_ServerLogin.
        /// </summary>
        private TrackableCollection<C_ServerLogin> _c_ServerLogin;
        [DataMember()]
        public TrackableCollection<C_ServerLogin> C_ServerLogin
        {
            get
            {
                if (_c_ServerLogin == null)
                {
                    _c_ServerLogin = new TrackableCollection<C_ServerLogin>();
                    _c_ServerLogin.CollectionChanged += FixupC_ServerLogin;
                }
                return _c_ServerLogin;
            }
            set
            {
                // Only the CollectionChanged handler is moved between the old and new collections;
                // the items themselves are left untouched.
                if (!ReferenceEquals(_c_ServerLogin, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_c_ServerLogin != null)
                    {
                        _c_ServerLogin.CollectionChanged -= FixupC_ServerLogin;
                    }
                    _c_ServerLogin = value;
                    if (_c_ServerLogin != null)
                    {
                        _c_ServerLogin.CollectionChanged += FixupC_ServerLogin;
                    }
                    OnNavigationPropertyChanged("C_ServerLogin");
                }
            }
        }
    
        /// <summary>
        /// Child collection with cascade-delete wiring; its handler also marks removed items as
        /// deleted.
        /// </summary>
        private TrackableCollection<C_ServerLoginAbonent> _c_ServerLoginAbonent;
        [DataMember()]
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
    
        /// <summary>
        /// Child collection handled like C_ServerLoginAbonent: cascade-delete wiring, plus
        /// MarkAsDeleted on removal.
        /// </summary>
        private TrackableCollection<C_ServerScheduleAbonent> _c_ServerScheduleAbonent;
        [DataMember()]
        public TrackableCollection<C_ServerScheduleAbonent> C_ServerScheduleAbonent
        {
            get
            {
                if (_c_ServerScheduleAbonent == null)
                {
                    _c_ServerScheduleAbonent = new TrackableCollection<C_ServerScheduleAbonent>();
                    _c_ServerScheduleAbonent.CollectionChanged += FixupC_ServerScheduleAbonent;
                }
                return _c_ServerScheduleAbonent;
            }
            set
            {
                if (!ReferenceEquals(_c_ServerScheduleAbonent, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_c_ServerScheduleAbonent != null)
                    {
                        _c_ServerScheduleAbonent.CollectionChanged -= FixupC_ServerScheduleAbonent;
                        foreach (var item in _c_ServerScheduleAbonent)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _c_ServerScheduleAbonent = value;
                    if (_c_ServerScheduleAbonent != null)
                    {
                        _c_ServerScheduleAbonent.CollectionChanged += FixupC_ServerScheduleAbonent;
                        foreach (var item in _c_ServerScheduleAbonent)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("C_ServerScheduleAbonent");
                }
            }
        }
    
        /// <summary>
        /// Collection without cascade-delete wiring; FixupgpsPoint only maintains the
        /// back-reference and the recorded additions and removals.
        /// </summary>
        private TrackableCollection<gpsPoint> _gpsPoint;
        [DataMember()]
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
    
        /// <summary>
        /// Same handling as gpsPoint, through FixuplastGpsPoint.
        /// </summary>
        private TrackableCollection<lastGpsPoint> _lastGpsPoint;
        [DataMember()]
        public TrackableCollection<lastGpsPoint> lastGpsPoint
        {
            get
            {
                if (_lastGpsPoint == null)
                {
                    _lastGpsPoint = new TrackableCollection<lastGpsPoint>();
                    _lastGpsPoint.CollectionChanged += FixuplastGpsPoint;
                }
                return _lastGpsPoint;
            }
            set
            {
                if (!ReferenceEquals(_lastGpsPoint, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_lastGpsPoint != null)
                    {
                        _lastGpsPoint.CollectionChanged -= FixuplastGpsPoint;
                    }
                    _lastGpsPoint = value;
                    if (_lastGpsPoint != null)
                    {
                        _lastGpsPoint.CollectionChanged += FixuplastGpsPoint;
                    }
                    OnNavigationPropertyChanged("lastGpsPoint");
                }
            }
        }
    
        /// <summary>
        /// Same handling as gpsPoint, through FixupTransport.
        /// </summary>
        private TrackableCollection<Transport> _transport;
        [DataMember()]
        public TrackableCollection<Transport> Transport
        {
            get
            {
                if (_transport == null)
                {
                    _transport = new TrackableCollection<Transport>();
                    _transport.CollectionChanged += FixupTransport;
                }
                return _transport;
            }
            set
            {
                if (!ReferenceEquals(_transport, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_transport != null)
                    {
                        _transport.CollectionChanged -= FixupTransport;
                    }
                    _transport = value;
                    if (_transport != null)
                    {
                        _transport.CollectionChanged += FixupTransport;
                    }
                    OnNavigationPropertyChanged("Transport");
                }
            }
        }

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// An Added object stays Added and a Deleted object stays Deleted; any other state becomes
        /// Modified. The state is set before the event fires, so handlers already see Modified.
        /// Reading ChangeTracker here creates a tracker if none exists yet.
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
        /// Swaps of references and collections raise PropertyChanged but leave the tracker state
        /// alone. Such changes are recorded instead through OriginalValues and the collection
        /// addition and removal records.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so subscribers must attach through an INotifyPropertyChanged
        /// reference. Handlers go into the private _propertyChanged delegate, which both notify
        /// methods invoke when it is not null.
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
        /// Created lazily on first read, so any access, including the one in OnPropertyChanged,
        /// creates a tracker and hooks HandleObjectStateChanging to it.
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
                // Moves the HandleObjectStateChanging subscription from the old tracker to the new
                // one. Assigning null leaves the object without a tracker until the next read,
                // when the getter creates a fresh one.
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
        /// When the tracker reports a move to Deleted, every relation is cut before the change
        /// completes. The deleted abonent then leaves its group's list and empties its own child
        /// collections.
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
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks. Every
        /// Fixup method and the nGroupID mismatch check return early while it is set.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Called by the DataContract serializer before any member is set, so setters and
        /// collection handlers run in pass-through mode during the read.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Runs after all members have been read. The flag is cleared first, so later edits fix up
        /// normally. Tracking is then switched on for every deserialized abonent, so changes are
        /// recorded from this point, and changing id now throws unless the state is Added.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each collection is read through its property, so a missing collection is created before
        /// it is cleared. Clearing raises CollectionChanged, so any items the collection reports as
        /// removed pass through the matching Fixup handler. Setting C_AbonentGroup to null runs
        /// FixupC_AbonentGroup, which also nulls nGroupID.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            C_AbonentChannel.Clear();
            C_AbonentGroup = null;
            C_RecievedDataCopy.Clear();
            C_ServerLogin.Clear();
            C_ServerLoginAbonent.Clear();
            C_ServerScheduleAbonent.Clear();
            gpsPoint.Clear();
            lastGpsPoint.Clear();
            Transport.Clear();
        }
    
        /// <summary>
        /// Keeps the group's C_Abonent list, the nGroupID key and the tracker's original values
        /// consistent with the reference that was just stored.
        /// </summary>
        private void FixupC_AbonentGroup(C_AbonentGroup previousValue, bool skipKeys = false)
        {
            // Skipped during deserialization so that the graph is left exactly as it was read.
            if (IsDeserializing)
            {
                return;
            }
    
            // Detaches from the old group first. The Contains check avoids calling Remove for an
            // abonent the old group does not list.
            if (previousValue != null && previousValue.C_Abonent.Contains(this))
            {
                previousValue.C_Abonent.Remove(this);
            }
    
            if (C_AbonentGroup != null)
            {
                // Contains guards against listing the abonent twice in the new group.
                if (!C_AbonentGroup.C_Abonent.Contains(this))
                {
                    C_AbonentGroup.C_Abonent.Add(this);
                }
                // Copies the group's id into the key. Because the reference already points at that
                // group, the nGroupID setter finds no mismatch and keeps the reference.
                nGroupID = C_AbonentGroup.id;
            }
            else if (!skipKeys)
            {
                nGroupID = null;
            }
    
            // Reverting to the original group drops the record instead of storing a new one.
            // Example: group A is changed to B; no entry exists yet, so A is recorded. B is then
            // changed back to A; the stored entry equals the current group A, so the entry is
            // removed and no group change remains recorded.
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
                // Tracking spreads along the relation: a newly linked group that is not yet
                // tracked gets StartTracking, so both ends are tracked together.
                if (C_AbonentGroup != null && !C_AbonentGroup.ChangeTracker.ChangeTrackingEnabled)
                {
                    C_AbonentGroup.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// NewItems are handled before OldItems, so a Replace event first attaches the incoming
        /// item and then detaches the outgoing one.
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
                    // Points the child back at this abonent, so both sides of the relation agree
                    // whichever side was edited.
                    item.C_Abonent = this;
                    // With tracking on, an untracked child starts tracking and the addition is
                    // recorded under the property name. With tracking off, only the back-reference
                    // and the subscription below are set.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_AbonentChannel", item);
                    }
                    // This subscription is added regardless of tracking state, so each child's
                    // HandleCascadeDelete hears this abonent's state changes.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_AbonentChannel item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. A child that has
                    // already been reassigned to another abonent keeps its new owner.
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_AbonentChannel", item);
                        // A removed child that is not in the Added state is passed to
                        // MarkAsDeleted. An Added child is only dropped from the collection, and
                        // only its removal is recorded.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    // Unsubscribes the child so it no longer receives this abonent's state changes
                    // after leaving the collection.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupC_AbonentChannel, except that removed items are not passed to
        /// MarkAsDeleted: only the removal is recorded and the cascade-delete subscription is
        /// dropped.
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
                    item.C_Abonent = this;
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
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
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
        /// Sets the back-reference and records additions and removals like the other handlers, but
        /// neither hooks HandleCascadeDelete nor marks removed items as deleted.
        /// </summary>
        private void FixupC_ServerLogin(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_ServerLogin item in e.NewItems)
                {
                    item.C_Abonent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_ServerLogin", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_ServerLogin item in e.OldItems)
                {
                    // Same ownership check as in the other handlers, so a login already moved to
                    // another abonent is not detached from it.
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_ServerLogin", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same sequence as FixupC_AbonentChannel: back-reference, tracking and recording, a
        /// cascade-delete subscription on add, and MarkAsDeleted on removal for items not in the
        /// Added state.
        /// </summary>
        private void FixupC_ServerLoginAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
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
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_ServerLoginAbonent", item);
                        // Removed items that are not Added are marked deleted; Added ones are only
                        // dropped.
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
        /// Same sequence as FixupC_ServerLoginAbonent for the schedule collection, including
        /// MarkAsDeleted and the HandleCascadeDelete subscription.
        /// </summary>
        private void FixupC_ServerScheduleAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (C_ServerScheduleAbonent item in e.NewItems)
                {
                    item.C_Abonent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("C_ServerScheduleAbonent", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (C_ServerScheduleAbonent item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("C_ServerScheduleAbonent", item);
                        // As in the other cascading handlers, an item that is still Added is not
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
        /// Maintains only the back-reference and the recorded additions and removals; points are
        /// neither subscribed to cascade delete nor marked deleted when removed.
        /// </summary>
        private void FixupgpsPoint(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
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
                    // A point moved to another abonent keeps that abonent as its owner.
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
    
        /// <summary>
        /// Same handling as FixupgpsPoint, for the lastGpsPoint collection.
        /// </summary>
        private void FixuplastGpsPoint(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (lastGpsPoint item in e.NewItems)
                {
                    item.C_Abonent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("lastGpsPoint", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (lastGpsPoint item in e.OldItems)
                {
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("lastGpsPoint", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling as FixupgpsPoint, for the Transport collection: no cascade-delete
        /// subscription and no MarkAsDeleted.
        /// </summary>
        private void FixupTransport(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Transport item in e.NewItems)
                {
                    item.C_Abonent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Transport", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Transport item in e.OldItems)
                {
                    // The back-reference is cleared only while it still points at this abonent.
                    if (ReferenceEquals(item.C_Abonent, this))
                    {
                        item.C_Abonent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Only the removal is recorded; the removed transport keeps its own
                        // tracking state.
                        ChangeTracker.RecordRemovalFromCollectionProperties("Transport", item);
                    }
                }
            }
        }

        #endregion

    }
}
