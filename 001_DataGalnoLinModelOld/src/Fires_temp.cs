/*
 * Holds one Fires_temp record as a serializable entity that tracks its own changes. Each scalar
 * setter raises PropertyChanged and, through OnPropertyChanged, moves the ChangeTracker state to
 * Modified unless the object is Added or Deleted. Each string foreign key (AloId, LesId, TerId and
 * the rest) is paired with a reference property. A Fixup method keeps each pair and the referenced
 * object's Fires_temp collection in step, and records the prior reference in the tracker's
 * OriginalValues. The Dinamika_temp collection works the other way round: each child is pointed
 * back at this entity as it is added or removed. During data-contract deserialization,
 * IsDeserializing turns all of this off; OnDeserializedMethod then clears the flag and enables
 * tracking, so values read in are not counted as edits.
 */
namespace Data.GalnoLin.Model.Old {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// IsReference=true makes the DataContractSerializer write a shared object once and refer back
    /// to it. The links here need this because they run both ways: this entity points at an ALO,
    /// Ter and so on, and each of those holds a Fires_temp collection that points back. The
    /// KnownType list names the related types that can appear in the serialized graph around this
    /// entity.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Dinamika_temp))]
    [KnownType(typeof(Les))]
    [KnownType(typeof(Lesnichestva))]
    [KnownType(typeof(LesnichestvaLocal))]
    [KnownType(typeof(Pokrov))]
    [KnownType(typeof(Poroda))]
    [KnownType(typeof(Prich))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Settlement))]
    [KnownType(typeof(Spob))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(Zone))]
    [KnownType(typeof(ZoneRegion))]
    public class Fires_temp : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
        /// <summary>
        /// id is the key. Once tracking is enabled, it can only change while the state is Added; in
        /// any other tracked state the setter throws InvalidOperationException. Assigning the value
        /// it already has is a no-op and never throws. Reading ChangeTracker here creates a tracker
        /// if none exists yet, so a fresh object can set id freely, because a new tracker starts
        /// with tracking off.
        /// </summary>
        [DataMember()]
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
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// FiresId has no reference property beside it. Unlike the foreign keys below, its setter
        /// records no original value and clears no loaded object; it only notifies and marks the
        /// state.
        /// </summary>
        [DataMember()]
        public string FiresId
        {
            get
            {
                return _firesId;
            }
            set
            {
                if (_firesId != value)
                {
                    _firesId = value;
                    OnPropertyChanged("FiresId");
                }
            }
        }
        private string _firesId;
    
        /// <summary>
        /// Foreign key paired with Ter. The old key is recorded in the tracker first. Then, outside
        /// deserialization, a loaded Ter whose id differs from the new key is dropped, so the key
        /// and the reference cannot disagree. A key equal to Ter.id keeps Ter, which lets FixupTer
        /// write the key without undoing the reference it has just set.
        /// </summary>
        [DataMember()]
        public string TerId
        {
            get
            {
                return _terId;
            }
            set
            {
                if (_terId != value)
                {
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    if (!IsDeserializing)
                    {
                        if (this.Ter != null && this.Ter.id != value)
                        {
                            this.Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
    
        /// <summary>
        /// Year, Number and the other value-typed scalars compare with != before assigning. Setting
        /// the current value again raises no event and leaves the tracker state as it is.
        /// </summary>
        [DataMember()]
        public decimal Year
        {
            get
            {
                return _year;
            }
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
        /// Same pattern as TerId, paired with Lesnichestva. When the id does not match, the loaded
        /// reference is set to null, and FixupLesnichestva then removes this entity from that
        /// object's Fires_temp collection.
        /// </summary>
        [DataMember()]
        public string LesnichestvaId
        {
            get
            {
                return _lesnichestvaId;
            }
            set
            {
                if (_lesnichestvaId != value)
                {
                    ChangeTracker.RecordOriginalValue("LesnichestvaId", _lesnichestvaId);
                    if (!IsDeserializing)
                    {
                        if (this.Lesnichestva != null && this.Lesnichestva.id != value)
                        {
                            this.Lesnichestva = null;
                        }
                    }
                    _lesnichestvaId = value;
                    OnPropertyChanged("LesnichestvaId");
                }
            }
        }
        private string _lesnichestvaId;
    
        /// <summary>
        /// Same pattern, paired with LesnichestvaLocal. Dropping a mismatching reference runs
        /// FixupLesnichestvaLocal with skipKeys false, which briefly writes null to this key before
        /// the setter stores the new value.
        /// </summary>
        [DataMember()]
        public string LesnichestvaLocalId
        {
            get
            {
                return _lesnichestvaLocalId;
            }
            set
            {
                if (_lesnichestvaLocalId != value)
                {
                    ChangeTracker.RecordOriginalValue("LesnichestvaLocalId", _lesnichestvaLocalId);
                    if (!IsDeserializing)
                    {
                        if (this.LesnichestvaLocal != null && this.LesnichestvaLocal.id != value)
                        {
                            this.LesnichestvaLocal = null;
                        }
                    }
                    _lesnichestvaLocalId = value;
                    OnPropertyChanged("LesnichestvaLocalId");
                }
            }
        }
        private string _lesnichestvaLocalId;
    
        /// <summary>
        /// Example: ALO is loaded with id "A" and AloId is set to "B". The old "A" is recorded, and
        /// ALO is set to null. FixupALO removes this entity from the old ALO's collection and,
        /// because skipKeys is false, sets AloId to null through this same setter. Control then
        /// returns here, _aloId becomes "B", and PropertyChanged fires again. The key ends at "B"
        /// with no reference loaded.
        /// </summary>
        [DataMember()]
        public string AloId
        {
            get
            {
                return _aloId;
            }
            set
            {
                if (_aloId != value)
                {
                    ChangeTracker.RecordOriginalValue("AloId", _aloId);
                    // The mismatch check is skipped while deserializing. At that point the
                    // reference may already hold its deserialized value, and dropping it would
                    // discard data that was just read.
                    if (!IsDeserializing)
                    {
                        if (this.ALO != null && this.ALO.id != value)
                        {
                            this.ALO = null;
                        }
                    }
                    _aloId = value;
                    OnPropertyChanged("AloId");
                }
            }
        }
        private string _aloId;
    
        [DataMember()]
        public decimal Number
        {
            get
            {
                return _number;
            }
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
        /// Nullable comparison with != treats null and any value as different. Changing NumberBig
        /// from null to 0, or back, therefore raises PropertyChanged and marks the entity Modified.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> NumberBig
        {
            get
            {
                return _numberBig;
            }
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
    
        [DataMember()]
        public Nullable<int> NumberIsdm
        {
            get
            {
                return _numberIsdm;
            }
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
        /// Same pattern, paired with Settlement. The RecordOriginalValue call comes before the
        /// mismatch check, so the key the entity held before the edit is what the tracker is given.
        /// </summary>
        [DataMember()]
        public string SettlementId
        {
            get
            {
                return _settlementId;
            }
            set
            {
                if (_settlementId != value)
                {
                    ChangeTracker.RecordOriginalValue("SettlementId", _settlementId);
                    if (!IsDeserializing)
                    {
                        if (this.Settlement != null && this.Settlement.id != value)
                        {
                            this.Settlement = null;
                        }
                    }
                    _settlementId = value;
                    OnPropertyChanged("SettlementId");
                }
            }
        }
        private string _settlementId;
    
        /// <summary>
        /// Azimut and Udalen are plain nullable decimals with no reference beside them. They only
        /// notify and mark the state.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> Azimut
        {
            get
            {
                return _azimut;
            }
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
    
        [DataMember()]
        public Nullable<decimal> Udalen
        {
            get
            {
                return _udalen;
            }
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
        /// Latitude and Longitude are doubles compared with !=. NaN never equals itself, so
        /// assigning NaN over NaN raises PropertyChanged and marks the entity Modified every time.
        /// </summary>
        [DataMember()]
        public Nullable<double> Latitude
        {
            get
            {
                return _latitude;
            }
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
    
        [DataMember()]
        public Nullable<double> Longitude
        {
            get
            {
                return _longitude;
            }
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
        /// Same pattern, paired with Spob. FixupSpob, reached through the Spob property, writes
        /// this key back as Spob.id, so the setter sees a matching id and keeps the reference.
        /// </summary>
        [DataMember()]
        public string SpobId
        {
            get
            {
                return _spobId;
            }
            set
            {
                if (_spobId != value)
                {
                    ChangeTracker.RecordOriginalValue("SpobId", _spobId);
                    if (!IsDeserializing)
                    {
                        if (this.Spob != null && this.Spob.id != value)
                        {
                            this.Spob = null;
                        }
                    }
                    _spobId = value;
                    OnPropertyChanged("SpobId");
                }
            }
        }
        private string _spobId;
    
        /// <summary>
        /// Same pattern, paired with Zone. Clearing Zone through its property does not reach this
        /// setter, because FixupZone writes ZoneId only when a Zone is present.
        /// </summary>
        [DataMember()]
        public string ZoneId
        {
            get
            {
                return _zoneId;
            }
            set
            {
                if (_zoneId != value)
                {
                    ChangeTracker.RecordOriginalValue("ZoneId", _zoneId);
                    if (!IsDeserializing)
                    {
                        if (this.Zone != null && this.Zone.id != value)
                        {
                            this.Zone = null;
                        }
                    }
                    _zoneId = value;
                    OnPropertyChanged("ZoneId");
                }
            }
        }
        private string _zoneId;
    
        /// <summary>
        /// Same pattern, paired with Les. A mismatching id drops Les, whose fixup removes this
        /// entity from Les.Fires_temp before the new key is stored.
        /// </summary>
        [DataMember()]
        public string LesId
        {
            get
            {
                return _lesId;
            }
            set
            {
                if (_lesId != value)
                {
                    ChangeTracker.RecordOriginalValue("LesId", _lesId);
                    if (!IsDeserializing)
                    {
                        if (this.Les != null && this.Les.id != value)
                        {
                            this.Les = null;
                        }
                    }
                    _lesId = value;
                    OnPropertyChanged("LesId");
                }
            }
        }
        private string _lesId;
    
        [DataMember()]
        public Nullable<int> WindAvg
        {
            get
            {
                return _windAvg;
            }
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
    
        /// <summary>
        /// Same pattern, paired with Prich. As with AloId, a mismatch leads to a nested write of
        /// null followed by the new value, so PropertyChanged("PrichId") fires twice.
        /// </summary>
        [DataMember()]
        public string PrichId
        {
            get
            {
                return _prichId;
            }
            set
            {
                if (_prichId != value)
                {
                    ChangeTracker.RecordOriginalValue("PrichId", _prichId);
                    if (!IsDeserializing)
                    {
                        if (this.Prich != null && this.Prich.id != value)
                        {
                            this.Prich = null;
                        }
                    }
                    _prichId = value;
                    OnPropertyChanged("PrichId");
                }
            }
        }
        private string _prichId;
    
        /// <summary>
        /// DateTime equality compares ticks only. Two values that differ only in Kind count as
        /// equal here, and the setter ignores such a change. The same holds for DateModify and
        /// DateDetect.
        /// </summary>
        [DataMember()]
        public Nullable<System.DateTime> StartFightDate
        {
            get
            {
                return _startFightDate;
            }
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
    
        [DataMember()]
        public System.DateTime DateModify
        {
            get
            {
                return _dateModify;
            }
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
    
        [DataMember()]
        public System.DateTime DateDetect
        {
            get
            {
                return _dateDetect;
            }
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
    
        [DataMember()]
        public decimal AreaDetect
        {
            get
            {
                return _areaDetect;
            }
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
    
        /// <summary>
        /// Same pattern, paired with Poroda. A mismatch clears the reference, and the following
        /// assignment stores the key as given.
        /// </summary>
        [DataMember()]
        public string PorodaId
        {
            get
            {
                return _porodaId;
            }
            set
            {
                if (_porodaId != value)
                {
                    ChangeTracker.RecordOriginalValue("PorodaId", _porodaId);
                    if (!IsDeserializing)
                    {
                        if (this.Poroda != null && this.Poroda.id != value)
                        {
                            this.Poroda = null;
                        }
                    }
                    _porodaId = value;
                    OnPropertyChanged("PorodaId");
                }
            }
        }
        private string _porodaId;
    
        /// <summary>
        /// Same pattern, paired with Pokrov.
        /// </summary>
        [DataMember()]
        public string PokrovId
        {
            get
            {
                return _pokrovId;
            }
            set
            {
                if (_pokrovId != value)
                {
                    ChangeTracker.RecordOriginalValue("PokrovId", _pokrovId);
                    if (!IsDeserializing)
                    {
                        if (this.Pokrov != null && this.Pokrov.id != value)
                        {
                            this.Pokrov = null;
                        }
                    }
                    _pokrovId = value;
                    OnPropertyChanged("PokrovId");
                }
            }
        }
        private string _pokrovId;
    
        /// <summary>
        /// Same pattern, paired with ZoneRegion. FixupZoneRegion has no null branch, so a mismatch
        /// clears the reference without a nested write of null to this key.
        /// </summary>
        [DataMember()]
        public string ZoneRegionId
        {
            get
            {
                return _zoneRegionId;
            }
            set
            {
                if (_zoneRegionId != value)
                {
                    ChangeTracker.RecordOriginalValue("ZoneRegionId", _zoneRegionId);
                    if (!IsDeserializing)
                    {
                        if (this.ZoneRegion != null && this.ZoneRegion.id != value)
                        {
                            this.ZoneRegion = null;
                        }
                    }
                    _zoneRegionId = value;
                    OnPropertyChanged("ZoneRegionId");
                }
            }
        }
        private string _zoneRegionId;
    
        /// <summary>
        /// Same pattern, paired with Prinad. As with ZoneRegion, dropping the reference leaves this
        /// key to be set only by the assignment below.
        /// </summary>
        [DataMember()]
        public string PrinadId
        {
            get
            {
                return _prinadId;
            }
            set
            {
                if (_prinadId != value)
                {
                    ChangeTracker.RecordOriginalValue("PrinadId", _prinadId);
                    if (!IsDeserializing)
                    {
                        if (this.Prinad != null && this.Prinad.id != value)
                        {
                            this.Prinad = null;
                        }
                    }
                    _prinadId = value;
                    OnPropertyChanged("PrinadId");
                }
            }
        }
        private string _prinadId;
    
        [DataMember()]
        public bool IsConfirmedRds
        {
            get
            {
                return _isConfirmedRds;
            }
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
        /// Reference properties compare by reference, so assigning a different object with the same
        /// id still runs the fixup. The field is set before FixupALO runs because the fixup reads
        /// ALO as the new value and gets the old one only from previousValue.
        /// OnNavigationPropertyChanged does not touch the state; any state change comes from the
        /// AloId write inside the fixup, and only when the key actually changes.
        /// </summary>
        [DataMember()]
        public ALO ALO
        {
            get
            {
                return _aLO;
            }
            set
            {
                if (!ReferenceEquals(_aLO, value))
                {
                    var previousValue = _aLO;
                    _aLO = value;
                    FixupALO(previousValue);
                    OnNavigationPropertyChanged("ALO");
                }
            }
        }
        private ALO _aLO;
    
        /// <summary>
        /// The collection is created on first read and hooked to FixupDinamika_temp. Reading it
        /// therefore never returns null, and every later Add or Remove on it passes through that
        /// handler.
        /// </summary>
        [DataMember()]
        public TrackableCollection<Dinamika_temp> Dinamika_temp
        {
            get
            {
                if (_dinamika_temp == null)
                {
                    _dinamika_temp = new TrackableCollection<Dinamika_temp>();
                    _dinamika_temp.CollectionChanged += FixupDinamika_temp;
                }
                return _dinamika_temp;
            }
            set
            {
                if (!ReferenceEquals(_dinamika_temp, value))
                {
                    // The whole collection can only be replaced while tracking is off. With
                    // tracking on, the setter throws, because a swap would skip the per-item
                    // addition and removal records kept by FixupDinamika_temp.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The old collection is unhooked from the handler, and each of its items from
                    // this tracker's ObjectStateChanging. The new collection is then hooked the
                    // same way, so only items of the current collection hear this entity's state
                    // changes. The items' own Fires_temp references are not touched by this
                    // setter.
                    if (_dinamika_temp != null)
                    {
                        _dinamika_temp.CollectionChanged -= FixupDinamika_temp;
                        foreach (var item in _dinamika_temp)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _dinamika_temp = value;
                    if (_dinamika_temp != null)
                    {
                        _dinamika_temp.CollectionChanged += FixupDinamika_temp;
                        foreach (var item in _dinamika_temp)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("Dinamika_temp");
                }
            }
        }
        private TrackableCollection<Dinamika_temp> _dinamika_temp;
    
        /// <summary>
        /// Same flow as ALO: store the new reference, run FixupLes with the previous one, then
        /// notify.
        /// </summary>
        [DataMember()]
        public Les Les
        {
            get
            {
                return _les;
            }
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
    
        /// <summary>
        /// Same flow. FixupLesnichestva has no skipKeys parameter, and setting this property to
        /// null leaves LesnichestvaId holding its last value.
        /// </summary>
        [DataMember()]
        public Lesnichestva Lesnichestva
        {
            get
            {
                return _lesnichestva;
            }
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
    
        /// <summary>
        /// Same flow as ALO. Clearing this reference also sets LesnichestvaLocalId to null through
        /// the fixup.
        /// </summary>
        [DataMember()]
        public LesnichestvaLocal LesnichestvaLocal
        {
            get
            {
                return _lesnichestvaLocal;
            }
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
    
        /// <summary>
        /// Same flow as ALO, with PokrovId following the reference, including to null.
        /// </summary>
        [DataMember()]
        public Pokrov Pokrov
        {
            get
            {
                return _pokrov;
            }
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
    
        /// <summary>
        /// Same flow as ALO, with PorodaId following the reference, including to null.
        /// </summary>
        [DataMember()]
        public Poroda Poroda
        {
            get
            {
                return _poroda;
            }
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
    
        /// <summary>
        /// Same flow as ALO, with PrichId following the reference, including to null.
        /// </summary>
        [DataMember()]
        public Prich Prich
        {
            get
            {
                return _prich;
            }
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
    
        /// <summary>
        /// Same flow. As with Lesnichestva, clearing this reference leaves PrinadId unchanged.
        /// </summary>
        [DataMember()]
        public Prinad Prinad
        {
            get
            {
                return _prinad;
            }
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
    
        /// <summary>
        /// Same flow as ALO, with SettlementId following the reference, including to null.
        /// </summary>
        [DataMember()]
        public Settlement Settlement
        {
            get
            {
                return _settlement;
            }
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
    
        /// <summary>
        /// Same flow as ALO, with SpobId following the reference, including to null.
        /// </summary>
        [DataMember()]
        public Spob Spob
        {
            get
            {
                return _spob;
            }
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
        /// Same flow. Clearing Ter leaves TerId unchanged, because FixupTer writes the key only for
        /// a non-null reference.
        /// </summary>
        [DataMember()]
        public Ter Ter
        {
            get
            {
                return _ter;
            }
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
    
        /// <summary>
        /// Same flow. Clearing Zone leaves ZoneId unchanged.
        /// </summary>
        [DataMember()]
        public Zone Zone
        {
            get
            {
                return _zone;
            }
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
    
        /// <summary>
        /// Same flow. Clearing ZoneRegion leaves ZoneRegionId unchanged.
        /// </summary>
        [DataMember()]
        public ZoneRegion ZoneRegion
        {
            get
            {
                return _zoneRegion;
            }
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
        /// Any scalar change moves a state other than Added or Deleted to Modified. Added and
        /// Deleted are kept, so a new object stays an insert and a deleted one stays a delete.
        /// Example: an entity not yet Modified whose Year goes from 2010 to 2011 becomes Modified,
        /// while the same edit on an Added entity leaves it Added. The ChangeTracker getter creates
        /// a tracker on demand, so this method never sees a null tracker.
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
        /// Navigation changes only notify listeners and leave the state alone. The key setter
        /// reached through the fixup handles the state when the key changes.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The event is implemented explicitly, so listeners subscribe through an
        /// INotifyPropertyChanged reference. Add and remove forward to the private delegate that
        /// both raise methods invoke.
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
        /// <summary>
        /// Holds the combined handlers. It is null while nobody is subscribed, which is why both
        /// raise methods test it before invoking.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        
        /// <summary>
        /// The tracker is created lazily on first read and subscribed to HandleObjectStateChanging.
        /// The setter moves that subscription from the old tracker to the new one, so a replaced
        /// tracker no longer clears this entity's references when it goes to Deleted. Setting null
        /// leaves the field null until the next read, which creates a fresh tracker with tracking
        /// off.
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
        /// When the new state is Deleted, every reference is cleared, so this entity leaves each
        /// related object's Fires_temp collection and its Dinamika_temp children are removed. Any
        /// other state change is ignored here.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. The key setters and
        /// every Fixup method check it and skip their relationship work while it is set.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// The serializer calls this before filling members. It turns off fixup so that
        /// deserialized keys and references are stored exactly as read.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        /// <summary>
        /// Runs after all members are filled. Enabling tracking only now means later edits are
        /// recorded while the values just read are not. From here on, id can change only if the
        /// state is Added.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Setting each reference to null runs its fixup, which removes this entity from the
        /// related object's collection. For ALO, Les, LesnichestvaLocal, Pokrov, Poroda, Prich,
        /// Settlement and Spob, that also sets the key to null; Lesnichestva, Prinad, Ter, Zone and
        /// ZoneRegion keep their keys. Dinamika_temp is cleared in place instead of replaced, since
        /// its setter throws while tracking is on.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.ALO = null;
            this.Dinamika_temp.Clear();
            this.Les = null;
            this.Lesnichestva = null;
            this.LesnichestvaLocal = null;
            this.Pokrov = null;
            this.Poroda = null;
            this.Prich = null;
            this.Prinad = null;
            this.Settlement = null;
            this.Spob = null;
            this.Ter = null;
            this.Zone = null;
            this.ZoneRegion = null;
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps three things in step after ALO changes. The old ALO's Fires_temp collection loses
        /// this entity, the new one gains it once, and AloId follows the reference. With skipKeys
        /// false, clearing ALO also clears AloId. The Contains checks avoid duplicates when the
        /// other side already holds this entity.
        /// </summary>
        private void FixupALO(ALO previousValue, bool skipKeys = false)
        {
            // During deserialization both sides are filled by the serializer. The fixup therefore
            // returns at once, leaving collections, keys and original values untouched.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (ALO != null)
            {
                if (!ALO.Fires_temp.Contains(this))
                {
                    ALO.Fires_temp.Add(this);
                }
                // Writing the key goes through the AloId setter. Because ALO.id now equals the
                // value written, that setter keeps the reference just assigned and does not
                // recurse back into clearing it.
                AloId = ALO.id;
            }
            else if (!skipKeys)
            {
                AloId = null;
            }
    
            // With tracking on, setting ALO back to the reference stored under "ALO" in
            // OriginalValues removes that entry, so an undone change no longer shows as one.
            // Otherwise previousValue is recorded. Example: the original is O; setting P records
            // O, and setting O again removes the entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ALO")
                    && (ChangeTracker.OriginalValues["ALO"] == ALO))
                {
                    ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
                // A newly attached ALO whose tracking is not yet enabled gets StartTracking called
                // on it, so the related object is tracked alongside this one.
                if (ALO != null && !ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupALO, applied to Les, LesId and Les.Fires_temp, with the original
        /// value kept under "Les".
        /// </summary>
        private void FixupLes(Les previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (Les != null)
            {
                if (!Les.Fires_temp.Contains(this))
                {
                    Les.Fires_temp.Add(this);
                }
                LesId = Les.id;
            }
            else if (!skipKeys)
            {
                LesId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Les")
                    && (ChangeTracker.OriginalValues["Les"] == Les))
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
        /// Unlike FixupALO, this has no branch for a null reference. LesnichestvaId is written only
        /// when a Lesnichestva is present, so after the reference is cleared the key still holds
        /// its last value.
        /// </summary>
        private void FixupLesnichestva(Lesnichestva previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (Lesnichestva != null)
            {
                if (!Lesnichestva.Fires_temp.Contains(this))
                {
                    Lesnichestva.Fires_temp.Add(this);
                }
                // The LesnichestvaId setter records the old key and, since Lesnichestva.id equals
                // the new value, leaves the reference in place.
                LesnichestvaId = Lesnichestva.id;
            }
    
            // Undo and record logic as in FixupALO, keyed under "Lesnichestva".
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Lesnichestva")
                    && (ChangeTracker.OriginalValues["Lesnichestva"] == Lesnichestva))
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
        /// Same steps as FixupALO for LesnichestvaLocal. A null reference with skipKeys false sets
        /// LesnichestvaLocalId to null.
        /// </summary>
        private void FixupLesnichestvaLocal(LesnichestvaLocal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (LesnichestvaLocal != null)
            {
                if (!LesnichestvaLocal.Fires_temp.Contains(this))
                {
                    LesnichestvaLocal.Fires_temp.Add(this);
                }
                LesnichestvaLocalId = LesnichestvaLocal.id;
            }
            else if (!skipKeys)
            {
                LesnichestvaLocalId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("LesnichestvaLocal")
                    && (ChangeTracker.OriginalValues["LesnichestvaLocal"] == LesnichestvaLocal))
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
        /// Same steps as FixupALO for Pokrov. Example: Pokrov changes from P1 to null, so
        /// P1.Fires_temp loses this entity, PokrovId becomes null, and P1 is recorded under
        /// "Pokrov".
        /// </summary>
        private void FixupPokrov(Pokrov previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (Pokrov != null)
            {
                if (!Pokrov.Fires_temp.Contains(this))
                {
                    Pokrov.Fires_temp.Add(this);
                }
                PokrovId = Pokrov.id;
            }
            else if (!skipKeys)
            {
                PokrovId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Pokrov")
                    && (ChangeTracker.OriginalValues["Pokrov"] == Pokrov))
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
        /// Same steps as FixupALO for Poroda, PorodaId and Poroda.Fires_temp.
        /// </summary>
        private void FixupPoroda(Poroda previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (Poroda != null)
            {
                if (!Poroda.Fires_temp.Contains(this))
                {
                    Poroda.Fires_temp.Add(this);
                }
                PorodaId = Poroda.id;
            }
            else if (!skipKeys)
            {
                PorodaId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Poroda")
                    && (ChangeTracker.OriginalValues["Poroda"] == Poroda))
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
        /// Same steps as FixupALO for Prich, PrichId and Prich.Fires_temp.
        /// </summary>
        private void FixupPrich(Prich previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (Prich != null)
            {
                if (!Prich.Fires_temp.Contains(this))
                {
                    Prich.Fires_temp.Add(this);
                }
                PrichId = Prich.id;
            }
            else if (!skipKeys)
            {
                PrichId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prich")
                    && (ChangeTracker.OriginalValues["Prich"] == Prich))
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
        /// Like FixupLesnichestva, this has no null branch and no skipKeys parameter. PrinadId
        /// changes only when a Prinad is assigned.
        /// </summary>
        private void FixupPrinad(Prinad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (Prinad != null)
            {
                if (!Prinad.Fires_temp.Contains(this))
                {
                    Prinad.Fires_temp.Add(this);
                }
                PrinadId = Prinad.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && (ChangeTracker.OriginalValues["Prinad"] == Prinad))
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
        /// Same steps as FixupALO for Settlement. The previous Settlement loses this entity from
        /// its collection before the new one gains it.
        /// </summary>
        private void FixupSettlement(Settlement previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (Settlement != null)
            {
                if (!Settlement.Fires_temp.Contains(this))
                {
                    Settlement.Fires_temp.Add(this);
                }
                SettlementId = Settlement.id;
            }
            else if (!skipKeys)
            {
                SettlementId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Settlement")
                    && (ChangeTracker.OriginalValues["Settlement"] == Settlement))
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
        /// Same steps as FixupALO for Spob, SpobId and Spob.Fires_temp.
        /// </summary>
        private void FixupSpob(Spob previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (Spob != null)
            {
                if (!Spob.Fires_temp.Contains(this))
                {
                    Spob.Fires_temp.Add(this);
                }
                SpobId = Spob.id;
            }
            else if (!skipKeys)
            {
                SpobId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Spob")
                    && (ChangeTracker.OriginalValues["Spob"] == Spob))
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
        /// No null branch: TerId is updated only when Ter is non-null. Clearing Ter removes this
        /// entity from the old Ter's collection and records it under "Ter", but leaves TerId alone.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.Fires_temp.Contains(this))
                {
                    Ter.Fires_temp.Add(this);
                }
                TerId = Ter.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && (ChangeTracker.OriginalValues["Ter"] == Ter))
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
        /// Same shape as FixupTer, for Zone, ZoneId and Zone.Fires_temp. A null Zone leaves ZoneId
        /// unchanged.
        /// </summary>
        private void FixupZone(Zone previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (Zone != null)
            {
                if (!Zone.Fires_temp.Contains(this))
                {
                    Zone.Fires_temp.Add(this);
                }
                ZoneId = Zone.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zone")
                    && (ChangeTracker.OriginalValues["Zone"] == Zone))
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
        /// Same shape as FixupTer, for ZoneRegion. A null ZoneRegion leaves ZoneRegionId unchanged.
        /// </summary>
        private void FixupZoneRegion(ZoneRegion previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Fires_temp.Contains(this))
            {
                previousValue.Fires_temp.Remove(this);
            }
    
            if (ZoneRegion != null)
            {
                if (!ZoneRegion.Fires_temp.Contains(this))
                {
                    ZoneRegion.Fires_temp.Add(this);
                }
                ZoneRegionId = ZoneRegion.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ZoneRegion")
                    && (ChangeTracker.OriginalValues["ZoneRegion"] == ZoneRegion))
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
        /// Handles each change to the Dinamika_temp collection. It keeps each child's Fires_temp
        /// reference, this tracker's collection records and the cascade subscriptions in step.
        /// </summary>
        private void FixupDinamika_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While deserializing, the handler does nothing. Items the serializer adds are then
            // neither re-pointed, recorded nor subscribed to HandleCascadeDelete.
            if (IsDeserializing)
            {
                return;
            }
    
            // Each added item is pointed at this entity, and tracking is started on it if needed.
            // With tracking on, the addition is recorded under "Dinamika_temp". Either way, the
            // item is subscribed to this tracker's ObjectStateChanging through its
            // HandleCascadeDelete.
            if (e.NewItems != null)
            {
                foreach (Dinamika_temp item in e.NewItems)
                {
                    item.Fires_temp = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                       if (!item.ChangeTracker.ChangeTrackingEnabled)
                       {
                            item.StartTracking();
                       }
                       ChangeTracker.RecordAdditionToCollectionProperties("Dinamika_temp", item);
                    }
                    
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            // A removed item's back-reference is cleared only if it still points here. Example: if
            // item X already refers to another Fires_temp B when this collection drops X, X is
            // left pointing at B.
            if (e.OldItems != null)
            {
                foreach (Dinamika_temp item in e.OldItems)
                {
                    if (ReferenceEquals(item.Fires_temp, this))
                    {
                        item.Fires_temp = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Dinamika_temp", item);
                    }
                    // This unsubscribe matches the subscription made on addition, so a removed
                    // child no longer hears this entity's state changes.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion
    }
}
