using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
namespace Data.Galretia.Model.Old
{
    #region Сущности

    [DataContract(IsReference=true)]
    [KnownType(typeof(ISDMFire))]
    [KnownType(typeof(ISDMFireExclusionReason))]
    [KnownType(typeof(ISDMFireState))]
    [KnownType(typeof(ISDMFireZona))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(TklStage))]
    [KnownType(typeof(Leshoz))]
    public class ISDMFire : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Скалярные свойства
    
        private string _id;
        [DataMember]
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
        private string _cNumber;
        [DataMember]
        public string cNumber
        {
            get
            {
                return _cNumber;
            }
            set
            {
                if (_cNumber != value)
                {
                    _cNumber = value;
                    OnPropertyChanged("cNumber");
                }
            }
        }
        private double _fShirota;
        [DataMember]
        public double fShirota
        {
            get
            {
                return _fShirota;
            }
            set
            {
                if (_fShirota != value)
                {
                    _fShirota = value;
                    OnPropertyChanged("fShirota");
                }
            }
        }
        private double _fDolgota;
        [DataMember]
        public double fDolgota
        {
            get
            {
                return _fDolgota;
            }
            set
            {
                if (_fDolgota != value)
                {
                    _fDolgota = value;
                    OnPropertyChanged("fDolgota");
                }
            }
        }
        private string _cCity;
        [DataMember]
        public string cCity
        {
            get
            {
                return _cCity;
            }
            set
            {
                if (_cCity != value)
                {
                    _cCity = value;
                    OnPropertyChanged("cCity");
                }
            }
        }
        private string _cCod_lx;
        [DataMember]
        public string cCod_lx
        {
            get
            {
                return _cCod_lx;
            }
            set
            {
                if (_cCod_lx != value)
                {
                    _cCod_lx = value;
                    OnPropertyChanged("cCod_lx");
                }
            }
        }
        private string _kod_LV_unikalniy;
        [DataMember]
        public string kod_LV_unikalniy
        {
            get
            {
                return _kod_LV_unikalniy;
            }
            set
            {
                if (_kod_LV_unikalniy != value)
                {
                    _kod_LV_unikalniy = value;
                    OnPropertyChanged("kod_LV_unikalniy");
                }
            }
        }
        private Nullable<decimal> _iAzimuth;
        [DataMember]
        public Nullable<decimal> iAzimuth
        {
            get
            {
                return _iAzimuth;
            }
            set
            {
                if (_iAzimuth != value)
                {
                    _iAzimuth = value;
                    OnPropertyChanged("iAzimuth");
                }
            }
        }
        private Nullable<decimal> _fUdalen;
        [DataMember]
        public Nullable<decimal> fUdalen
        {
            get
            {
                return _fUdalen;
            }
            set
            {
                if (_fUdalen != value)
                {
                    _fUdalen = value;
                    OnPropertyChanged("fUdalen");
                }
            }
        }
        private System.DateTime _firstFixDate;
        [DataMember]
        public System.DateTime FirstFixDate
        {
            get
            {
                return _firstFixDate;
            }
            set
            {
                if (_firstFixDate != value)
                {
                    _firstFixDate = value;
                    OnPropertyChanged("FirstFixDate");
                }
            }
        }
        private Nullable<System.DateTime> _lastFixDate;
        [DataMember]
        public Nullable<System.DateTime> LastFixDate
        {
            get
            {
                return _lastFixDate;
            }
            set
            {
                if (_lastFixDate != value)
                {
                    _lastFixDate = value;
                    OnPropertyChanged("LastFixDate");
                }
            }
        }
        private decimal _fixArea;
        [DataMember]
        public decimal FixArea
        {
            get
            {
                return _fixArea;
            }
            set
            {
                if (_fixArea != value)
                {
                    _fixArea = value;
                    OnPropertyChanged("FixArea");
                }
            }
        }
        private int _cCodState;
        [DataMember]
        public int cCodState
        {
            get
            {
                return _cCodState;
            }
            set
            {
                if (_cCodState != value)
                {
                    ChangeTracker.RecordOriginalValue("cCodState", _cCodState);
                    if (!IsDeserializing)
                    {
                        if (this.ISDMFireState != null && this.ISDMFireState.cod != value)
                        {
                            this.ISDMFireState = null;
                        }
                    }
                    _cCodState = value;
                    OnPropertyChanged("cCodState");
                }
            }
        }
        private Nullable<int> _iSDMFireZonaId;
        [DataMember]
        public Nullable<int> ISDMFireZonaId
        {
            get
            {
                return _iSDMFireZonaId;
            }
            set
            {
                if (_iSDMFireZonaId != value)
                {
                    ChangeTracker.RecordOriginalValue("ISDMFireZonaId", _iSDMFireZonaId);
                    if (!IsDeserializing)
                    {
                        if (this.ISDMFireZona != null && this.ISDMFireZona.Id != value)
                        {
                            this.ISDMFireZona = null;
                        }
                    }
                    _iSDMFireZonaId = value;
                    OnPropertyChanged("ISDMFireZonaId");
                }
            }
        }
        private Nullable<byte> _iSDMFireExclusionReasonId;
        [DataMember]
        public Nullable<byte> ISDMFireExclusionReasonId
        {
            get
            {
                return _iSDMFireExclusionReasonId;
            }
            set
            {
                if (_iSDMFireExclusionReasonId != value)
                {
                    ChangeTracker.RecordOriginalValue("ISDMFireExclusionReasonId", _iSDMFireExclusionReasonId);
                    if (!IsDeserializing)
                    {
                        if (this.ISDMFireExclusionReason != null && this.ISDMFireExclusionReason.Id != value)
                        {
                            this.ISDMFireExclusionReason = null;
                        }
                    }
                    _iSDMFireExclusionReasonId = value;
                    OnPropertyChanged("ISDMFireExclusionReasonId");
                }
            }
        }
        private Nullable<System.DateTime> _liqDate;
        [DataMember]
        public Nullable<System.DateTime> LiqDate
        {
            get
            {
                return _liqDate;
            }
            set
            {
                if (_liqDate != value)
                {
                    _liqDate = value;
                    OnPropertyChanged("LiqDate");
                }
            }
        }
        private decimal _areaAll;
        [DataMember]
        public decimal AreaAll
        {
            get
            {
                return _areaAll;
            }
            set
            {
                if (_areaAll != value)
                {
                    _areaAll = value;
                    OnPropertyChanged("AreaAll");
                }
            }
        }
        private Nullable<decimal> _areaPokr;
        [DataMember]
        public Nullable<decimal> AreaPokr
        {
            get
            {
                return _areaPokr;
            }
            set
            {
                if (_areaPokr != value)
                {
                    _areaPokr = value;
                    OnPropertyChanged("AreaPokr");
                }
            }
        }
        private string _leshozPartName;
        [DataMember]
        public string LeshozPartName
        {
            get
            {
                return _leshozPartName;
            }
            set
            {
                if (_leshozPartName != value)
                {
                    _leshozPartName = value;
                    OnPropertyChanged("LeshozPartName");
                }
            }
        }
        private string _uchLeshozName;
        [DataMember]
        public string UchLeshozName
        {
            get
            {
                return _uchLeshozName;
            }
            set
            {
                if (_uchLeshozName != value)
                {
                    _uchLeshozName = value;
                    OnPropertyChanged("UchLeshozName");
                }
            }
        }
        private string _kvartal;
        [DataMember]
        public string Kvartal
        {
            get
            {
                return _kvartal;
            }
            set
            {
                if (_kvartal != value)
                {
                    _kvartal = value;
                    OnPropertyChanged("Kvartal");
                }
            }
        }
        private Nullable<int> _cCodStateOnDate;
        [DataMember]
        public Nullable<int> cCodStateOnDate
        {
            get
            {
                return _cCodStateOnDate;
            }
            set
            {
                if (_cCodStateOnDate != value)
                {
                    ChangeTracker.RecordOriginalValue("cCodStateOnDate", _cCodStateOnDate);
                    if (!IsDeserializing)
                    {
                        if (this.ISDMFireState1 != null && this.ISDMFireState1.cod != value)
                        {
                            this.ISDMFireState1 = null;
                        }
                    }
                    _cCodStateOnDate = value;
                    OnPropertyChanged("cCodStateOnDate");
                }
            }
        }
        private Nullable<bool> _bStateOnDateName;
        [DataMember]
        public Nullable<bool> bStateOnDateName
        {
            get
            {
                return _bStateOnDateName;
            }
            set
            {
                if (_bStateOnDateName != value)
                {
                    _bStateOnDateName = value;
                    OnPropertyChanged("bStateOnDateName");
                }
            }
        }
        private string _cComment;
        [DataMember]
        public string cComment
        {
            get
            {
                return _cComment;
            }
            set
            {
                if (_cComment != value)
                {
                    _cComment = value;
                    OnPropertyChanged("cComment");
                }
            }
        }
        private string _uniqISDM;
        [DataMember]
        public string uniqISDM
        {
            get
            {
                return _uniqISDM;
            }
            set
            {
                if (_uniqISDM != value)
                {
                    _uniqISDM = value;
                    OnPropertyChanged("uniqISDM");
                }
            }
        }
        private byte[] _poly_wkb;
        [DataMember]
        public byte[] poly_wkb
        {
            get
            {
                return _poly_wkb;
            }
            set
            {
                if (_poly_wkb != value)
                {
                    _poly_wkb = value;
                    OnPropertyChanged("poly_wkb");
                }
            }
        }
        private Nullable<decimal> _areaTotal;
        [DataMember]
        public Nullable<decimal> areaTotal
        {
            get
            {
                return _areaTotal;
            }
            set
            {
                if (_areaTotal != value)
                {
                    _areaTotal = value;
                    OnPropertyChanged("areaTotal");
                }
            }
        }
        private Nullable<decimal> _areaLesTotal;
        [DataMember]
        public Nullable<decimal> areaLesTotal
        {
            get
            {
                return _areaLesTotal;
            }
            set
            {
                if (_areaLesTotal != value)
                {
                    _areaLesTotal = value;
                    OnPropertyChanged("areaLesTotal");
                }
            }
        }
        private Nullable<decimal> _areaLesFondTotal;
        [DataMember]
        public Nullable<decimal> areaLesFondTotal
        {
            get
            {
                return _areaLesFondTotal;
            }
            set
            {
                if (_areaLesFondTotal != value)
                {
                    _areaLesFondTotal = value;
                    OnPropertyChanged("areaLesFondTotal");
                }
            }
        }
        private Nullable<decimal> _areaLesFondLesTotal;
        [DataMember]
        public Nullable<decimal> areaLesFondLesTotal
        {
            get
            {
                return _areaLesFondLesTotal;
            }
            set
            {
                if (_areaLesFondLesTotal != value)
                {
                    _areaLesFondLesTotal = value;
                    OnPropertyChanged("areaLesFondLesTotal");
                }
            }
        }
        private Nullable<decimal> _areaLesFond;
        [DataMember]
        public Nullable<decimal> areaLesFond
        {
            get
            {
                return _areaLesFond;
            }
            set
            {
                if (_areaLesFond != value)
                {
                    _areaLesFond = value;
                    OnPropertyChanged("areaLesFond");
                }
            }
        }
        private Nullable<decimal> _areaLesFondLes;
        [DataMember]
        public Nullable<decimal> areaLesFondLes
        {
            get
            {
                return _areaLesFondLes;
            }
            set
            {
                if (_areaLesFondLes != value)
                {
                    _areaLesFondLes = value;
                    OnPropertyChanged("areaLesFondLes");
                }
            }
        }
        private System.Guid _terId;
        [DataMember]
        public System.Guid TerId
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
                        if (this.Ter != null && this.Ter.TerId != value)
                        {
                            this.Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private Nullable<System.Guid> _leshozId;
        [DataMember]
        public Nullable<System.Guid> LeshozId
        {
            get
            {
                return _leshozId;
            }
            set
            {
                if (_leshozId != value)
                {
                    ChangeTracker.RecordOriginalValue("LeshozId", _leshozId);
                    if (!IsDeserializing)
                    {
                        if (this.Leshoz != null && this.Leshoz.LeshozId != value)
                        {
                            this.Leshoz = null;
                        }
                    }
                    _leshozId = value;
                    OnPropertyChanged("LeshozId");
                }
            }
        }

        #endregion
        #region Навигационные свойства
    
        public override bool Equals(object obj)
        {
            var other = obj as ISDMFire;
            if (other == null || IsDeserializing)
                return base.Equals(obj);
            if (id == null)
                return base.Equals(obj);
            return id.Equals(other.id);
        }
        
        public override int GetHashCode()
        {
            if (id == null)
                return base.GetHashCode();
            return id.GetHashCode();
        }
        private ISDMFireExclusionReason _iSDMFireExclusionReason;
        [DataMember]
        public ISDMFireExclusionReason ISDMFireExclusionReason
        {
            get
            {
                return _iSDMFireExclusionReason;
            }
            set
            {
                if (!ReferenceEquals(_iSDMFireExclusionReason, value))
                {
                    var previousValue = _iSDMFireExclusionReason;
                    _iSDMFireExclusionReason = value;
                    FixupISDMFireExclusionReason(previousValue);
                    OnNavigationPropertyChanged("ISDMFireExclusionReason");
                }
            }
        }
        private ISDMFireState _iSDMFireState;
        [DataMember]
        public ISDMFireState ISDMFireState
        {
            get
            {
                return _iSDMFireState;
            }
            set
            {
                if (!ReferenceEquals(_iSDMFireState, value))
                {
                    var previousValue = _iSDMFireState;
                    _iSDMFireState = value;
                    FixupISDMFireState(previousValue);
                    OnNavigationPropertyChanged("ISDMFireState");
                }
            }
        }

        private ISDMFireState _iSDMFireState1;
        [DataMember]
        public ISDMFireState ISDMFireState1
        {
            get
            {
                return _iSDMFireState1;
            }
            set
            {
                if (!ReferenceEquals(_iSDMFireState1, value))
                {
                    var previousValue = _iSDMFireState1;
                    _iSDMFireState1 = value;
                    FixupISDMFireState1(previousValue);
                    OnNavigationPropertyChanged("ISDMFireState1");
                }
            }
        }
        private ISDMFireZona _iSDMFireZona;
        [DataMember]
        public ISDMFireZona ISDMFireZona
        {
            get
            {
                return _iSDMFireZona;
            }
            set
            {
                if (!ReferenceEquals(_iSDMFireZona, value))
                {
                    var previousValue = _iSDMFireZona;
                    _iSDMFireZona = value;
                    FixupISDMFireZona(previousValue);
                    OnNavigationPropertyChanged("ISDMFireZona");
                }
            }
        }
        private Ter _ter;
        [DataMember]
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
        private TrackableCollection<TklStage> _tklStage;
        [DataMember]
        public TrackableCollection<TklStage> TklStage
        {
            get
            {
                if (_tklStage == null)
                {
                    _tklStage = new TrackableCollection<TklStage>();
                    _tklStage.CollectionChanged += FixupTklStage;
                }
                return _tklStage;
            }
            set
            {
                if (!ReferenceEquals(_tklStage, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_tklStage != null)
                    {
                        _tklStage.CollectionChanged -= FixupTklStage;
                    }
                    _tklStage = value;
                    if (_tklStage != null)
                    {
                        _tklStage.CollectionChanged += FixupTklStage;
                    }
                    OnNavigationPropertyChanged("TklStage");
                }
            }
        }
        private Leshoz _leshoz;
        [DataMember]
        public Leshoz Leshoz
        {
            get
            {
                return _leshoz;
            }
            set
            {
                if (!ReferenceEquals(_leshoz, value))
                {
                    var previousValue = _leshoz;
                    _leshoz = value;
                    FixupLeshoz(previousValue);
                    OnNavigationPropertyChanged("Leshoz");
                }
            }
        }
        #endregion
        #region ChangeTracking
    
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
    
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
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
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            ISDMFireExclusionReason = null;
            ISDMFireState = null;
            ISDMFireState1 = null;
            ISDMFireZona = null;
            Ter = null;
            TklStage.Clear();
            Leshoz = null;
        }

        private void FixupISDMFireExclusionReason(ISDMFireExclusionReason previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.ISDMFire.Contains(this))
            {
                previousValue.ISDMFire.Remove(this);
            }
    
            if (ISDMFireExclusionReason != null)
            {
                if (!ISDMFireExclusionReason.ISDMFire.Contains(this))
                {
                    ISDMFireExclusionReason.ISDMFire.Add(this);
                }
    
                ISDMFireExclusionReasonId = ISDMFireExclusionReason.Id;
            }
            else if (!skipKeys)
            {
                ISDMFireExclusionReasonId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ISDMFireExclusionReason") 
                    && ChangeTracker.OriginalValues["ISDMFireExclusionReason"] == ISDMFireExclusionReason)
                {
                    ChangeTracker.OriginalValues.Remove("ISDMFireExclusionReason");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ISDMFireExclusionReason", previousValue);
                }
                if (ISDMFireExclusionReason != null && !ISDMFireExclusionReason.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)ISDMFireExclusionReason).StartTracking();
                }
            }
        }

        private void FixupISDMFireState(ISDMFireState previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (ISDMFireState != null)
            {
                cCodState = ISDMFireState.cod;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ISDMFireState") 
                    && ChangeTracker.OriginalValues["ISDMFireState"] == ISDMFireState)
                {
                    ChangeTracker.OriginalValues.Remove("ISDMFireState");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ISDMFireState", previousValue);
                }
                if (ISDMFireState != null && !ISDMFireState.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)ISDMFireState).StartTracking();
                }
            }
        }

        private void FixupISDMFireState1(ISDMFireState previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (ISDMFireState1 != null)
            {
                cCodStateOnDate = ISDMFireState1.cod;
            }
            else if (!skipKeys)
            {
                cCodStateOnDate = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ISDMFireState1") 
                    && ChangeTracker.OriginalValues["ISDMFireState1"] == ISDMFireState1)
                {
                    ChangeTracker.OriginalValues.Remove("ISDMFireState1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ISDMFireState1", previousValue);
                }
                if (ISDMFireState1 != null && !ISDMFireState1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)ISDMFireState1).StartTracking();
                }
            }
        }
    
        private void FixupISDMFireZona(ISDMFireZona previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (ISDMFireZona != null)
            {
                ISDMFireZonaId = ISDMFireZona.Id;
            }
            else if (!skipKeys)
            {
                ISDMFireZonaId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ISDMFireZona") 
                    && ChangeTracker.OriginalValues["ISDMFireZona"] == ISDMFireZona)
                {
                    ChangeTracker.OriginalValues.Remove("ISDMFireZona");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ISDMFireZona", previousValue);
                }
                if (ISDMFireZona != null && !ISDMFireZona.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)ISDMFireZona).StartTracking();
                }
            }
        }
    
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Ter != null)
            {
                TerId = Ter.TerId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter") 
                    && ChangeTracker.OriginalValues["Ter"] == Ter)
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)Ter).StartTracking();
                }
            }
        }
    
        private void FixupLeshoz(Leshoz previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Leshoz != null)
            {
                LeshozId = Leshoz.LeshozId;
            }
            else if (!skipKeys)
            {
                LeshozId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Leshoz") 
                    && ChangeTracker.OriginalValues["Leshoz"] == Leshoz)
                {
                    ChangeTracker.OriginalValues.Remove("Leshoz");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Leshoz", previousValue);
                }
                if (Leshoz != null && !Leshoz.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)Leshoz).StartTracking();
                }
            }
        }
    
        private void FixupTklStage(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (TklStage item in e.NewItems)
                {
                    if (!item.ISDMFire.Contains(this))
                    {
                        item.ISDMFire.Add(this);
                    }
                    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TklStage", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TklStage item in e.OldItems)
                {
                    if (item.ISDMFire.Contains(this))
                    {
                        item.ISDMFire.Remove(this);
                    }
                    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TklStage", item);
                    }
                }
            }
        }

        #endregion
    }

    #endregion
}
