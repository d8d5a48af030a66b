/*
 * Holds one serializable record made of a string key, scalar values, string foreign keys and
 * object references to related records, and keeps each key, its reference and the related object's
 * Fires collection consistent with one another. Assigning a reference runs the matching Fixup
 * method, which moves this object from the old owner's Fires collection to the new owner's, copies
 * the new owner's id into the key property and reports the previous reference to the change
 * tracker. Assigning a key drops any reference whose id no longer matches it. Setters notify
 * listeners and mark the tracker Modified, and a transition to Deleted clears every reference.
 * During data-contract deserialization the fixups are suspended, and tracking is switched on once
 * every member has been read.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// The KnownType list lets the data-contract serializer accept each of these related types
    /// wherever it appears in the graph. IsReference=true writes a shared object once and refers to
    /// it by id afterwards. The graph needs this because a related object lists this object in its
    /// Fires collection while this object points back at it, a cycle that plain value serialization
    /// could not write.
    /// </summary>
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Dinamika))]
    [KnownType(typeof(Les))]
    [KnownType(typeof(Lesnichestva))]
    [KnownType(typeof(Pokrov))]
    [KnownType(typeof(Poroda))]
    [KnownType(typeof(Prich))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Spob))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(LesnichestvaLocal))]
    [KnownType(typeof(Settlement))]
    [KnownType(typeof(Zone))]
    [KnownType(typeof(ZoneRegion))]
    [DataContract(IsReference=true)]
    public class Fires : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// The key property. Once the tracker has tracking enabled, the id may change only while
        /// the state is Added. For example, a tracked object in the Modified state throws on any
        /// new id, while assigning its current id does nothing, because the equality check comes
        /// before the rule.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // The rule is tested only for a different value and only when tracking is on;
                    // while tracking is off the id can be set freely.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    // Unlike the foreign-key setters, this setter passes no original value to the
                    // tracker before the change.
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Foreign key paired with the Ter reference. The setter reports the old key to the
        /// tracker, then, outside deserialization, drops a Ter whose id differs from the new key,
        /// so key and reference never name different objects. Example: Ter.id is "A" and TerId is
        /// set to "B": Ter becomes null, FixupTer removes this object from the old Ter's Fires, and
        /// because FixupTer writes no key when the reference is null, _terId then becomes "B".
        /// </summary>
        [DataMember]
        public string TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    // The old key is reported even while deserializing, because this call comes
                    // before the IsDeserializing test.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    if (!IsDeserializing)
                    {
                        // A Ter whose id already equals the new key is kept. This is the case when
                        // FixupTer itself assigns TerId = Ter.id, so the fixup does not undo the
                        // reference it has just set.
                        if (Ter != null && Ter.id != value)
                        {
                            Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
    
        /// <summary>
        /// Plain scalar: an equal value is skipped, and any other value is stored and passed to
        /// OnPropertyChanged, which marks the tracker Modified; no original value is reported.
        /// Decimal equality ignores scale, so assigning 2010.0m over 2010m counts as no change and
        /// the stored value keeps its old scale.
        /// </summary>
        [DataMember]
        public decimal Year
        {
            get { return _year; }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        private decimal _year;
    
        /// <summary>
        /// Follows the same pattern as TerId. FixupLesnichestva has no branch for a null reference,
        /// so after Lesnichestva is set to null this key keeps the previous owner's id until the
        /// key itself is assigned.
        /// </summary>
        [DataMember]
        public string LesnichestvaId
        {
            get { return _lesnichestvaId; }
            set
            {
                if (_lesnichestvaId != value)
                {
                    ChangeTracker.RecordOriginalValue("LesnichestvaId", _lesnichestvaId);
                    if (!IsDeserializing)
                    {
                        if (Lesnichestva != null && Lesnichestva.id != value)
                        {
                            Lesnichestva = null;
                        }
                    }
                    _lesnichestvaId = value;
                    OnPropertyChanged("LesnichestvaId");
                }
            }
        }
        private string _lesnichestvaId;
    
        [DataMember]
        public string LesnichestvaLocalId
        {
            get { return _lesnichestvaLocalId; }
            set
            {
                if (_lesnichestvaLocalId != value)
                {
                    ChangeTracker.RecordOriginalValue("LesnichestvaLocalId", _lesnichestvaLocalId);
                    if (!IsDeserializing)
                    {
                        if (LesnichestvaLocal != null && LesnichestvaLocal.id != value)
                        {
                            LesnichestvaLocal = null;
                        }
                    }
                    _lesnichestvaLocalId = value;
                    OnPropertyChanged("LesnichestvaLocalId");
                }
            }
        }
        private string _lesnichestvaLocalId;
    
        /// <summary>
        /// Setting AloId from "A1" to "B" while ALO.id is "A1" nests calls. The old key "A1" is
        /// reported, then ALO = null runs FixupALO, which removes this object from the old ALO's
        /// Fires and, with skipKeys false, assigns AloId = null. That inner call reports "A1"
        /// again, stores null and notifies. Back here, "B" is stored and notified, so
        /// OnPropertyChanged runs twice.
        /// </summary>
        [DataMember]
        public string AloId
        {
            get { return _aloId; }
            set
            {
                if (_aloId != value)
                {
                    ChangeTracker.RecordOriginalValue("AloId", _aloId);
                    if (!IsDeserializing)
                    {
                        if (ALO != null && ALO.id != value)
                        {
                            ALO = null;
                        }
                    }
                    _aloId = value;
                    OnPropertyChanged("AloId");
                }
            }
        }
        private string _aloId;
    
        [DataMember]
        public decimal Number
        {
            get { return _number; }
            set
            {
                if (_number != value)
                {
                    _number = value;
                    OnPropertyChanged("Number");
                }
            }
        }
        private decimal _number;
    
        /// <summary>
        /// Lifted nullable comparison: null against null is no change, but null against 0 is a
        /// change, so clearing a 0 to null stores null and raises the event.
        /// </summary>
        [DataMember]
        public Nullable<decimal> NumberBig
        {
            get { return _numberBig; }
            set
            {
                if (_numberBig != value)
                {
                    _numberBig = value;
                    OnPropertyChanged("NumberBig");
                }
            }
        }
        private Nullable<decimal> _numberBig;
    
        [DataMember]
        public Nullable<int> NumberIsdm
        {
            get { return _numberIsdm; }
            set
            {
                if (_numberIsdm != value)
                {
                    _numberIsdm = value;
                    OnPropertyChanged("NumberIsdm");
                }
            }
        }
        private Nullable<int> _numberIsdm;
    
        /// <summary>
        /// Clearing Settlement through its property sets this key to null by the same nested path
        /// described for AloId, because FixupSettlement assigns null when skipKeys is false.
        /// </summary>
        [DataMember]
        public string SettlementId
        {
            get { return _settlementId; }
            set
            {
                if (_settlementId != value)
                {
                    ChangeTracker.RecordOriginalValue("SettlementId", _settlementId);
                    if (!IsDeserializing)
                    {
                        if (Settlement != null && Settlement.id != value)
                        {
                            Settlement = null;
                        }
                    }
                    _settlementId = value;
                    OnPropertyChanged("SettlementId");
                }
            }
        }
        private string _settlementId;
    
        [DataMember]
        public Nullable<decimal> Azimut
        {
            get { return _azimut; }
            set
            {
                if (_azimut != value)
                {
                    _azimut = value;
                    OnPropertyChanged("Azimut");
                }
            }
        }
        private Nullable<decimal> _azimut;
    
        [DataMember]
        public Nullable<decimal> Udalen
        {
            get { return _udalen; }
            set
            {
                if (_udalen != value)
                {
                    _udalen = value;
                    OnPropertyChanged("Udalen");
                }
            }
        }
        private Nullable<decimal> _udalen;
    
        /// <summary>
        /// Lifted double comparison treats NaN as unequal to itself, so assigning NaN when the
        /// value is already NaN stores it again and calls OnPropertyChanged each time.
        /// </summary>
        [DataMember]
        public Nullable<double> Latitude
        {
            get { return _latitude; }
            set
            {
                if (_latitude != value)
                {
                    _latitude = value;
                    OnPropertyChanged("Latitude");
                }
            }
        }
        private Nullable<double> _latitude;
    
        [DataMember]
        public Nullable<double> Longitude
        {
            get { return _longitude; }
            set
            {
                if (_longitude != value)
                {
                    _longitude = value;
                    OnPropertyChanged("Longitude");
                }
            }
        }
        private Nullable<double> _longitude;
    
        /// <summary>
        /// Strings compare by value: a different instance with the same characters changes nothing.
        /// Null and the empty string both differ from any set id, so assigning either one drops a
        /// Spob reference that is present.
        /// </summary>
        [DataMember]
        public string SpobId
        {
            get { return _spobId; }
            set
            {
                if (_spobId != value)
                {
                    ChangeTracker.RecordOriginalValue("SpobId", _spobId);
                    if (!IsDeserializing)
                    {
                        if (Spob != null && Spob.id != value)
                        {
                            Spob = null;
                        }
                    }
                    _spobId = value;
                    OnPropertyChanged("SpobId");
                }
            }
        }
        private string _spobId;
    
        /// <summary>
        /// FixupZone writes this key only when a Zone is assigned; setting Zone to null leaves
        /// ZoneId holding the old id.
        /// </summary>
        [DataMember]
        public string ZoneId
        {
            get { return _zoneId; }
            set
            {
                if (_zoneId != value)
                {
                    ChangeTracker.RecordOriginalValue("ZoneId", _zoneId);
                    if (!IsDeserializing)
                    {
                        if (Zone != null && Zone.id != value)
                        {
                            Zone = null;
                        }
                    }
                    _zoneId = value;
                    OnPropertyChanged("ZoneId");
                }
            }
        }
        private string _zoneId;
    
        [DataMember]
        public string LesId
        {
            get { return _lesId; }
            set
            {
                if (_lesId != value)
                {
                    ChangeTracker.RecordOriginalValue("LesId", _lesId);
                    if (!IsDeserializing)
                    {
                        if (Les != null && Les.id != value)
                        {
                            Les = null;
                        }
                    }
                    _lesId = value;
                    OnPropertyChanged("LesId");
                }
            }
        }
        private string _lesId;
    
        [DataMember]
        public Nullable<int> WindAvg
        {
            get { return _windAvg; }
            set
            {
                if (_windAvg != value)
                {
                    _windAvg = value;
                    OnPropertyChanged("WindAvg");
                }
            }
        }
        private Nullable<int> _windAvg;
    
        [DataMember]
        public string PrichId
        {
            get { return _prichId; }
            set
            {
                if (_prichId != value)
                {
                    ChangeTracker.RecordOriginalValue("PrichId", _prichId);
                    if (!IsDeserializing)
                    {
                        if (Prich != null && Prich.id != value)
                        {
                            Prich = null;
                        }
                    }
                    _prichId = value;
                    OnPropertyChanged("PrichId");
                }
            }
        }
        private string _prichId;
    
        /// <summary>
        /// Nullable DateTime equality compares ticks only, so a new value that differs only in
        /// DateTimeKind counts as unchanged and is not stored.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> StartFightDate
        {
            get { return _startFightDate; }
            set
            {
                if (_startFightDate != value)
                {
                    _startFightDate = value;
                    OnPropertyChanged("StartFightDate");
                }
            }
        }
        private Nullable<System.DateTime> _startFightDate;
    
        /// <summary>
        /// Nothing in this class updates DateModify when other properties change. It changes only
        /// when it is assigned directly, and that assignment marks the tracker Modified like any
        /// scalar.
        /// </summary>
        [DataMember]
        public System.DateTime DateModify
        {
            get { return _dateModify; }
            set
            {
                if (_dateModify != value)
                {
                    _dateModify = value;
                    OnPropertyChanged("DateModify");
                }
            }
        }
        private System.DateTime _dateModify;
    
        [DataMember]
        public System.DateTime DateDetect
        {
            get { return _dateDetect; }
            set
            {
                if (_dateDetect != value)
                {
                    _dateDetect = value;
                    OnPropertyChanged("DateDetect");
                }
            }
        }
        private System.DateTime _dateDetect;
    
        [DataMember]
        public decimal AreaDetect
        {
            get { return _areaDetect; }
            set
            {
                if (_areaDetect != value)
                {
                    _areaDetect = value;
                    OnPropertyChanged("AreaDetect");
                }
            }
        }
        private decimal _areaDetect;
    
        [DataMember]
        public string PorodaId
        {
            get { return _porodaId; }
            set
            {
                if (_porodaId != value)
                {
                    ChangeTracker.RecordOriginalValue("PorodaId", _porodaId);
                    if (!IsDeserializing)
                    {
                        if (Poroda != null && Poroda.id != value)
                        {
                            Poroda = null;
                        }
                    }
                    _porodaId = value;
                    OnPropertyChanged("PorodaId");
                }
            }
        }
        private string _porodaId;
    
        [DataMember]
        public string PokrovId
        {
            get { return _pokrovId; }
            set
            {
                if (_pokrovId != value)
                {
                    ChangeTracker.RecordOriginalValue("PokrovId", _pokrovId);
                    if (!IsDeserializing)
                    {
                        if (Pokrov != null && Pokrov.id != value)
                        {
                            Pokrov = null;
                        }
                    }
                    _pokrovId = value;
                    OnPropertyChanged("PokrovId");
                }
            }
        }
        private string _pokrovId;
    
        /// <summary>
        /// As with ZoneId, FixupZoneRegion writes this key only when a ZoneRegion is present, so
        /// clearing the reference keeps the old id.
        /// </summary>
        [DataMember]
        public string ZoneRegionId
        {
            get { return _zoneRegionId; }
            set
            {
                if (_zoneRegionId != value)
                {
                    ChangeTracker.RecordOriginalValue("ZoneRegionId", _zoneRegionId);
                    if (!IsDeserializing)
                    {
                        if (ZoneRegion != null && ZoneRegion.id != value)
                        {
                            ZoneRegion = null;
                        }
                    }
                    _zoneRegionId = value;
                    OnPropertyChanged("ZoneRegionId");
                }
            }
        }
        private string _zoneRegionId;
    
        /// <summary>
        /// FixupPrinad also writes this key only for a non-null Prinad; a cleared reference leaves
        /// PrinadId unchanged.
        /// </summary>
        [DataMember]
        public string PrinadId
        {
            get { return _prinadId; }
            set
            {
                if (_prinadId != value)
                {
                    ChangeTracker.RecordOriginalValue("PrinadId", _prinadId);
                    if (!IsDeserializing)
                    {
                        if (Prinad != null && Prinad.id != value)
                        {
                            Prinad = null;
                        }
                    }
                    _prinadId = value;
                    OnPropertyChanged("PrinadId");
                }
            }
        }
        private string _prinadId;
    
        [DataMember]
        public bool IsConfirmedRds
        {
            get { return _isConfirmedRds; }
            set
            {
                if (_isConfirmedRds != value)
                {
                    _isConfirmedRds = value;
                    OnPropertyChanged("IsConfirmedRds");
                }
            }
        }
        private bool _isConfirmedRds;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Navigation reference. The new object is stored before FixupALO runs, because the fixup
        /// reads ALO as the new owner and receives the old one only as its argument. Identity, not
        /// equality, decides whether anything happens, so an equal but distinct object still runs
        /// the fixup, and the same instance does nothing.
        /// </summary>
        [DataMember]
        public ALO ALO
        {
            get { return _aLO; }
            set
            {
                if (!ReferenceEquals(_aLO, value))
                {
                    var previousValue = _aLO;
                    _aLO = value;
                    FixupALO(previousValue);
                    // Only notifies listeners. Any tracker state change comes from FixupALO
                    // assigning AloId, whose setter calls OnPropertyChanged.
                    OnNavigationPropertyChanged("ALO");
                }
            }
        }
        private ALO _aLO;
    
        /// <summary>
        /// Collection of Dinamika objects that point back here through their Fires property. The
        /// getter creates the collection on first read and hooks FixupDinamika to it, so each later
        /// Add or Remove updates the item's back-reference, its tracking and its cascade-delete
        /// subscription.
        /// </summary>
        [DataMember]
        public TrackableCollection<Dinamika> Dinamika
        {
            get
            {
                if (_dinamika == null)
                {
                    _dinamika = new TrackableCollection<Dinamika>();
                    _dinamika.CollectionChanged += FixupDinamika;
                }
                return _dinamika;
            }
            set
            {
                if (!ReferenceEquals(_dinamika, value))
                {
                    // A whole-collection swap raises no CollectionChanged for its items, so no
                    // per-item addition or removal would be reported to the tracker; the setter
                    // therefore refuses the swap while tracking is on.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Unhooks the old collection and removes each old item's HandleCascadeDelete
                    // from this tracker, so detached items stop reacting to this object's state
                    // changes.
                    if (_dinamika != null)
                    {
                        _dinamika.CollectionChanged -= FixupDinamika;
                        foreach (var item in _dinamika)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _dinamika = value;
                    // Items already in the assigned collection get the cascade handler here, but
                    // FixupDinamika does not run for them, so their Fires property is left as it
                    // was.
                    if (_dinamika != null)
                    {
                        _dinamika.CollectionChanged += FixupDinamika;
                        foreach (var item in _dinamika)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("Dinamika");
                }
            }
        }
        private TrackableCollection<Dinamika> _dinamika;
    
        [DataMember]
        public Les Les
        {
            get { return _les; }
            set
            {
                if (!ReferenceEquals(_les, value))
                {
                    var previousValue = _les;
                    _les = value;
                    FixupLes(previousValue);
                    OnNavigationPropertyChanged("Les");
                }
            }
        }
        private Les _les;
    
        [DataMember]
        public Lesnichestva Lesnichestva
        {
            get { return _lesnichestva; }
            set
            {
                if (!ReferenceEquals(_lesnichestva, value))
                {
                    var previousValue = _lesnichestva;
                    _lesnichestva = value;
                    FixupLesnichestva(previousValue);
                    OnNavigationPropertyChanged("Lesnichestva");
                }
            }
        }
        private Lesnichestva _lesnichestva;
    
        [DataMember]
        public Pokrov Pokrov
        {
            get { return _pokrov; }
            set
            {
                if (!ReferenceEquals(_pokrov, value))
                {
                    var previousValue = _pokrov;
                    _pokrov = value;
                    FixupPokrov(previousValue);
                    OnNavigationPropertyChanged("Pokrov");
                }
            }
        }
        private Pokrov _pokrov;
    
        [DataMember]
        public Poroda Poroda
        {
            get { return _poroda; }
            set
            {
                if (!ReferenceEquals(_poroda, value))
                {
                    var previousValue = _poroda;
                    _poroda = value;
                    FixupPoroda(previousValue);
                    OnNavigationPropertyChanged("Poroda");
                }
            }
        }
        private Poroda _poroda;
    
        [DataMember]
        public Prich Prich
        {
            get { return _prich; }
            set
            {
                if (!ReferenceEquals(_prich, value))
                {
                    var previousValue = _prich;
                    _prich = value;
                    FixupPrich(previousValue);
                    OnNavigationPropertyChanged("Prich");
                }
            }
        }
        private Prich _prich;
    
        [DataMember]
        public Prinad Prinad
        {
            get { return _prinad; }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;
    
        [DataMember]
        public Spob Spob
        {
            get { return _spob; }
            set
            {
                if (!ReferenceEquals(_spob, value))
                {
                    var previousValue = _spob;
                    _spob = value;
                    FixupSpob(previousValue);
                    OnNavigationPropertyChanged("Spob");
                }
            }
        }
        private Spob _spob;
    
        /// <summary>
        /// Setting Ter to null leaves TerId holding the old id, because FixupTer writes the key
        /// only when a Ter is present; only a direct TerId assignment changes it.
        /// </summary>
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;
    
        [DataMember]
        public LesnichestvaLocal LesnichestvaLocal
        {
            get { return _lesnichestvaLocal; }
            set
            {
                if (!ReferenceEquals(_lesnichestvaLocal, value))
                {
                    var previousValue = _lesnichestvaLocal;
                    _lesnichestvaLocal = value;
                    FixupLesnichestvaLocal(previousValue);
                    OnNavigationPropertyChanged("LesnichestvaLocal");
                }
            }
        }
        private LesnichestvaLocal _lesnichestvaLocal;
    
        [DataMember]
        public Settlement Settlement
        {
            get { return _settlement; }
            set
            {
                if (!ReferenceEquals(_settlement, value))
                {
                    var previousValue = _settlement;
                    _settlement = value;
                    FixupSettlement(previousValue);
                    OnNavigationPropertyChanged("Settlement");
                }
            }
        }
        private Settlement _settlement;
    
        [DataMember]
        public Zone Zone
        {
            get { return _zone; }
            set
            {
                if (!ReferenceEquals(_zone, value))
                {
                    var previousValue = _zone;
                    _zone = value;
                    FixupZone(previousValue);
                    OnNavigationPropertyChanged("Zone");
                }
            }
        }
        private Zone _zone;
    
        [DataMember]
        public ZoneRegion ZoneRegion
        {
            get { return _zoneRegion; }
            set
            {
                if (!ReferenceEquals(_zoneRegion, value))
                {
                    var previousValue = _zoneRegion;
                    _zoneRegion = value;
                    FixupZoneRegion(previousValue);
                    OnNavigationPropertyChanged("ZoneRegion");
                }
            }
        }
        private ZoneRegion _zoneRegion;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Called by every scalar and key setter. Added and Deleted are left as they are, so
        /// editing a new object keeps it Added and editing a deleted one does not bring it back.
        /// Any other state becomes Modified, whether or not tracking is enabled, and then any
        /// listeners are notified.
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
        /// Used for reference and collection swaps. It raises the event without touching the
        /// tracker state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so callers must subscribe through an INotifyPropertyChanged
        /// reference. Handlers are stored on the private _propertyChanged event, which both
        /// notification methods raise.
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
        /// Serialized with the object, so the tracker travels with it. The getter creates a tracker
        /// on first use and subscribes HandleObjectStateChanging. The setter moves that
        /// subscription from the old tracker to the new one. After a null assignment, the next read
        /// creates a fresh tracker.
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
                // Only this object's own handler moves. Cascade-delete handlers attached by
                // FixupDinamika or by the Dinamika setter stay on the tracker they were added to.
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
        /// Reacts only to a transition to Deleted; other new states are ignored. Clearing the
        /// references through their properties lets each fixup remove this object from the related
        /// object's Fires collection.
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
        /// True only between OnDeserializingMethod and OnDeserializedMethod. While it is set, the
        /// key setters keep mismatched references and every Fixup method returns at once, so
        /// members read from the stream are stored as they are and no related collection is edited.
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
            IsDeserializing = false;
            // Tracking is enabled only here, after every member has been assigned. From then on
            // the id rule, the collection-swap rule and the fixups' tracker bookkeeping apply.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Each reference is cleared through its property, not its field, so the matching Fixup
        /// runs: this object leaves each owner's Fires collection, and for the fixups that clear
        /// keys, the key becomes null. Dinamika.Clear goes through the getter, which first creates
        /// an empty collection if none exists.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ALO = null;
            Dinamika.Clear();
            Les = null;
            Lesnichestva = null;
            Pokrov = null;
            Poroda = null;
            Prich = null;
            Prinad = null;
            Spob = null;
            Ter = null;
            LesnichestvaLocal = null;
            Settlement = null;
            Zone = null;
            ZoneRegion = null;
        }
    
        /// <summary>
        /// Brings the ALO side in line after the reference changes. It takes this object out of the
        /// previous owner's Fires, adds it to the new owner's Fires, copies the new owner's id into
        /// AloId and reports the change to the tracker. With skipKeys true, clearing the reference
        /// leaves AloId untouched.
        /// </summary>
        private void FixupALO(ALO previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks keep Fires free of duplicates and skip removal when this object
            // is not listed, so running the fixup again changes nothing.
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (ALO != null)
            {
                if (!ALO.Fires.Contains(this))
                {
                    ALO.Fires.Add(this);
                }
                // Assigning AloId runs its setter, which finds ALO.id equal to the new value and
                // keeps the reference. That setter also reports the old key and marks the tracker
                // Modified.
                AloId = ALO.id;
            }
            else if (!skipKeys)
            {
                AloId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // When the reference is set back to the object already held under "ALO" in
                // OriginalValues, that entry is removed and the two changes cancel out; otherwise
                // the previous reference is reported. Example: with original O, setting P passes O
                // to RecordOriginalValue; if O was stored, setting O again finds it and removes
                // the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO") && ChangeTracker.OriginalValues["ALO"] == ALO)
                {
                    ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
                // A newly attached owner that is not yet tracking is started, so objects joined to
                // a tracked graph become tracked as well.
                if (ALO != null && !ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The same steps as FixupALO, applied to Les, LesId and Les.Fires, including the skipKeys
        /// option for leaving the key in place.
        /// </summary>
        private void FixupLes(Les previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (Les != null)
            {
                if (!Les.Fires.Contains(this))
                {
                    Les.Fires.Add(this);
                }
                LesId = Les.id;
            }
            else if (!skipKeys)
            {
                LesId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Les") && ChangeTracker.OriginalValues["Les"] == Les)
                {
                    ChangeTracker.OriginalValues.Remove("Les");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Les", previousValue);
                }
                if (Les != null && !Les.ChangeTracker.ChangeTrackingEnabled)
                {
                    Les.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The same steps as FixupALO, but with no skipKeys parameter and no branch for a null
        /// reference, so this method writes LesnichestvaId only with an owner's id.
        /// </summary>
        private void FixupLesnichestva(Lesnichestva previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (Lesnichestva != null)
            {
                if (!Lesnichestva.Fires.Contains(this))
                {
                    Lesnichestva.Fires.Add(this);
                }
                LesnichestvaId = Lesnichestva.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Lesnichestva") && ChangeTracker.OriginalValues["Lesnichestva"] == Lesnichestva)
                {
                    ChangeTracker.OriginalValues.Remove("Lesnichestva");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Lesnichestva", previousValue);
                }
                if (Lesnichestva != null && !Lesnichestva.ChangeTracker.ChangeTrackingEnabled)
                {
                    Lesnichestva.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The same steps as FixupALO, applied to Pokrov, PokrovId and Pokrov.Fires.
        /// </summary>
        private void FixupPokrov(Pokrov previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (Pokrov != null)
            {
                if (!Pokrov.Fires.Contains(this))
                {
                    Pokrov.Fires.Add(this);
                }
                PokrovId = Pokrov.id;
            }
            else if (!skipKeys)
            {
                PokrovId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Pokrov") && ChangeTracker.OriginalValues["Pokrov"] == Pokrov)
                {
                    ChangeTracker.OriginalValues.Remove("Pokrov");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Pokrov", previousValue);
                }
                if (Pokrov != null && !Pokrov.ChangeTracker.ChangeTrackingEnabled)
                {
                    Pokrov.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The same steps as FixupALO, applied to Poroda, PorodaId and Poroda.Fires.
        /// </summary>
        private void FixupPoroda(Poroda previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (Poroda != null)
            {
                if (!Poroda.Fires.Contains(this))
                {
                    Poroda.Fires.Add(this);
                }
                PorodaId = Poroda.id;
            }
            else if (!skipKeys)
            {
                PorodaId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Poroda") && ChangeTracker.OriginalValues["Poroda"] == Poroda)
                {
                    ChangeTracker.OriginalValues.Remove("Poroda");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Poroda", previousValue);
                }
                if (Poroda != null && !Poroda.ChangeTracker.ChangeTrackingEnabled)
                {
                    Poroda.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The same steps as FixupALO, applied to Prich, PrichId and Prich.Fires.
        /// </summary>
        private void FixupPrich(Prich previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (Prich != null)
            {
                if (!Prich.Fires.Contains(this))
                {
                    Prich.Fires.Add(this);
                }
                PrichId = Prich.id;
            }
            else if (!skipKeys)
            {
                PrichId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prich") && ChangeTracker.OriginalValues["Prich"] == Prich)
                {
                    ChangeTracker.OriginalValues.Remove("Prich");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prich", previousValue);
                }
                if (Prich != null && !Prich.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prich.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Like FixupLesnichestva: there is no skipKeys parameter, and a null Prinad leaves
        /// PrinadId unchanged.
        /// </summary>
        private void FixupPrinad(Prinad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (Prinad != null)
            {
                if (!Prinad.Fires.Contains(this))
                {
                    Prinad.Fires.Add(this);
                }
                PrinadId = Prinad.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad") && ChangeTracker.OriginalValues["Prinad"] == Prinad)
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The same steps as FixupALO, applied to Spob, SpobId and Spob.Fires.
        /// </summary>
        private void FixupSpob(Spob previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (Spob != null)
            {
                if (!Spob.Fires.Contains(this))
                {
                    Spob.Fires.Add(this);
                }
                SpobId = Spob.id;
            }
            else if (!skipKeys)
            {
                SpobId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Spob") && ChangeTracker.OriginalValues["Spob"] == Spob)
                {
                    ChangeTracker.OriginalValues.Remove("Spob");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Spob", previousValue);
                }
                if (Spob != null && !Spob.ChangeTracker.ChangeTrackingEnabled)
                {
                    Spob.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Like FixupLesnichestva, it writes TerId only for a non-null Ter. That is why, in the
        /// TerId example, the new key survives the nested reference clearing.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.Fires.Contains(this))
                {
                    Ter.Fires.Add(this);
                }
                TerId = Ter.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter") && ChangeTracker.OriginalValues["Ter"] == Ter)
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The same steps as FixupALO, applied to LesnichestvaLocal, its key and its Fires
        /// collection.
        /// </summary>
        private void FixupLesnichestvaLocal(LesnichestvaLocal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (LesnichestvaLocal != null)
            {
                if (!LesnichestvaLocal.Fires.Contains(this))
                {
                    LesnichestvaLocal.Fires.Add(this);
                }
                LesnichestvaLocalId = LesnichestvaLocal.id;
            }
            else if (!skipKeys)
            {
                LesnichestvaLocalId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("LesnichestvaLocal") && ChangeTracker.OriginalValues["LesnichestvaLocal"] == LesnichestvaLocal)
                {
                    ChangeTracker.OriginalValues.Remove("LesnichestvaLocal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("LesnichestvaLocal", previousValue);
                }
                if (LesnichestvaLocal != null && !LesnichestvaLocal.ChangeTracker.ChangeTrackingEnabled)
                {
                    LesnichestvaLocal.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The same steps as FixupALO, applied to Settlement, SettlementId and Settlement.Fires.
        /// </summary>
        private void FixupSettlement(Settlement previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (Settlement != null)
            {
                if (!Settlement.Fires.Contains(this))
                {
                    Settlement.Fires.Add(this);
                }
                SettlementId = Settlement.id;
            }
            else if (!skipKeys)
            {
                SettlementId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Settlement") && ChangeTracker.OriginalValues["Settlement"] == Settlement)
                {
                    ChangeTracker.OriginalValues.Remove("Settlement");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Settlement", previousValue);
                }
                if (Settlement != null && !Settlement.ChangeTracker.ChangeTrackingEnabled)
                {
                    Settlement.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Like FixupLesnichestva, there is no skipKeys parameter, and a null Zone leaves ZoneId
        /// unchanged.
        /// </summary>
        private void FixupZone(Zone previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (Zone != null)
            {
                if (!Zone.Fires.Contains(this))
                {
                    Zone.Fires.Add(this);
                }
                ZoneId = Zone.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zone") && ChangeTracker.OriginalValues["Zone"] == Zone)
                {
                    ChangeTracker.OriginalValues.Remove("Zone");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Zone", previousValue);
                }
                if (Zone != null && !Zone.ChangeTracker.ChangeTrackingEnabled)
                {
                    Zone.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Like FixupZone, it writes ZoneRegionId only when a ZoneRegion is present and otherwise
        /// keeps the old key.
        /// </summary>
        private void FixupZoneRegion(ZoneRegion previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires.Contains(this))
            {
                previousValue.Fires.Remove(this);
            }
    
            if (ZoneRegion != null)
            {
                if (!ZoneRegion.Fires.Contains(this))
                {
                    ZoneRegion.Fires.Add(this);
                }
                ZoneRegionId = ZoneRegion.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ZoneRegion") && ChangeTracker.OriginalValues["ZoneRegion"] == ZoneRegion)
                {
                    ChangeTracker.OriginalValues.Remove("ZoneRegion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ZoneRegion", previousValue);
                }
                if (ZoneRegion != null && !ZoneRegion.ChangeTracker.ChangeTrackingEnabled)
                {
                    ZoneRegion.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Handler for the Dinamika collection's CollectionChanged event. Each added item is
        /// pointed at this object, started and reported to the tracker when this object is tracked,
        /// and subscribed to this tracker's state changes. Removed items are undone in the reverse
        /// order of those steps. An event carrying both lists runs the added loop first and then
        /// the removed loop.
        /// </summary>
        private void FixupDinamika(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // NewItems and OldItems are null for events that carry no item list, so each loop runs
            // only when its list is present.
            if (e.NewItems != null)
            {
                foreach (Dinamika item in e.NewItems)
                {
                    // The back-reference is set before the tracking check, so an item added to an
                    // untracked object still points here.
                    item.Fires = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Dinamika", item);
                    }
                    // The subscription is added whether or not tracking is on. Adding the same
                    // item twice subscribes its handler twice, and each removal takes away one of
                    // those subscriptions.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Dinamika item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item that
                    // has already moved to another object keeps its new owner.
                    if (ReferenceEquals(item.Fires, this))
                    {
                        item.Fires = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Dinamika", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion
    }
}
