/*
 * Holds one avia_22_KrupFire record as a serializable data contract that raises PropertyChanged
 * and carries its own change-tracking state. Scalar setters notify only on a real change and mark
 * a tracked object Modified. Foreign-key setters also record the old key and drop a loaded related
 * object whose id no longer matches. Reference setters call a Fixup method that moves this object
 * between the inverse avia_22_KrupFire collections of the old and new related objects, copies the
 * related id into the key and records the original reference. While deserialization runs,
 * IsDeserializing switches all of this fixup off, and tracking is switched on when it ends.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference keeps object identity in the serialized graph. Each link below is held on both
    /// sides: a related object lists this one, and this one points back. With IsReference these
    /// cycles are written as references instead of being followed again. The KnownType list names
    /// each related type that can appear in that graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(avia_22_KrupFire))]
    [KnownType(typeof(avia_22_Dinamika))]
    [KnownType(typeof(ALO1))]
    [KnownType(typeof(Prinad1))]
    [KnownType(typeof(Les1))]
    [KnownType(typeof(Lesnichestva))]
    [KnownType(typeof(Prich1))]
    [KnownType(typeof(Ter1))]
    [KnownType(typeof(Zona1))]
    [KnownType(typeof(TklStage))]
    public class avia_22_KrupFire : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property, and the only value Equals and GetHashCode use. Once tracking is on, it may
        /// change only while the state is Added. In any other state the setter throws before the
        /// field is touched, so the hash of a tracked object that is not Added stays fixed.
        /// Assigning the current value does nothing and never throws.
        /// </summary>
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
        private string _id;
    
        /// <summary>
        /// This is the plain scalar pattern used by every non-key, non-foreign-key property below.
        /// The field is written and OnPropertyChanged runs only when the new value differs.
        /// Reassigning an equal value therefore neither raises PropertyChanged nor moves the state
        /// to Modified.
        /// </summary>
        [DataMember]
        public string cOKPO
        {
            get
            {
                return _cOKPO;
            }
            set
            {
                if (_cOKPO != value)
                {
                    _cOKPO = value;
                    OnPropertyChanged("cOKPO");
                }
            }
        }
        private string _cOKPO;
    
        /// <summary>
        /// DateTime inequality compares ticks only. Assigning the same instant with a different
        /// Kind counts as unchanged and raises nothing.
        /// </summary>
        [DataMember]
        public System.DateTime dDate
        {
            get
            {
                return _dDate;
            }
            set
            {
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        private System.DateTime _dDate;
    
        /// <summary>
        /// Decimal equality ignores scale, and the same holds for nPl_Obnar, nMStCod, extreme_ball
        /// and nRastMst. Replacing 1.0m with 1.00m counts as no change, so the stored scale stays
        /// 1.0m and no notification is raised.
        /// </summary>
        [DataMember]
        public decimal nNumber
        {
            get
            {
                return _nNumber;
            }
            set
            {
                if (_nNumber != value)
                {
                    _nNumber = value;
                    OnPropertyChanged("nNumber");
                }
            }
        }
        private decimal _nNumber;
    
        /// <summary>
        /// This is the foreign-key pattern shared by pri_kpri, ter, les_kod, pr_kod, zon_kod,
        /// alo_bzo and LesnichestvaId. The old key is recorded on the tracker first. If a loaded
        /// related object has a different id, that reference is set to null, which runs its fixup.
        /// Example: with Prinad1.id "A", assigning "B" sets Prinad1 to null and then stores "B".
        /// </summary>
        [DataMember]
        public string pri_kpri
        {
            get
            {
                return _pri_kpri;
            }
            set
            {
                if (_pri_kpri != value)
                {
                    // The original is recorded before the reference is touched, so the tracker
                    // receives the key as it was before this edit.
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // During deserialization the reference may be read before its key. The
                    // mismatch check is skipped then, so such a reference is not discarded against
                    // a key that has not arrived yet.
                    if (!IsDeserializing)
                    {
                        if (Prinad1 != null && Prinad1.id != value)
                        {
                            Prinad1 = null;
                        }
                    }
                    // FixupPrinad1 does not write pri_kpri when the reference becomes null, so the
                    // key is stored here exactly once.
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }
        private string _pri_kpri;
    
        [DataMember]
        public string ter
        {
            get
            {
                return _ter;
            }
            set
            {
                if (_ter != value)
                {
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    // As with pri_kpri, FixupTer1 leaves ter alone when Ter1 becomes null, so only
                    // this assignment changes the key.
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
        private string _ter;
    
        /// <summary>
        /// Nullable comparison treats null and null as equal and null against a value as different.
        /// Clearing a set value therefore notifies, and clearing an already-null value does not.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPl_Obnar
        {
            get
            {
                return _nPl_Obnar;
            }
            set
            {
                if (_nPl_Obnar != value)
                {
                    _nPl_Obnar = value;
                    OnPropertyChanged("nPl_Obnar");
                }
            }
        }
        private Nullable<decimal> _nPl_Obnar;
    
        [DataMember]
        public string name_lesh
        {
            get
            {
                return _name_lesh;
            }
            set
            {
                if (_name_lesh != value)
                {
                    _name_lesh = value;
                    OnPropertyChanged("name_lesh");
                }
            }
        }
        private string _name_lesh;
    
        [DataMember]
        public string les_kod
        {
            get
            {
                return _les_kod;
            }
            set
            {
                if (_les_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("les_kod", _les_kod);
                    if (!IsDeserializing)
                    {
                        if (Les1 != null && Les1.id != value)
                        {
                            Les1 = null;
                        }
                    }
                    // This line runs after the reference is dropped. Detaching Les1 runs
                    // FixupLes1, which sets les_kod to null through this same setter, and this
                    // line then overwrites that null with the new value. The order must stay as it
                    // is, or the key would end as null.
                    _les_kod = value;
                    OnPropertyChanged("les_kod");
                }
            }
        }
        private string _les_kod;
    
        [DataMember]
        public string pr_kod
        {
            get
            {
                return _pr_kod;
            }
            set
            {
                if (_pr_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("pr_kod", _pr_kod);
                    if (!IsDeserializing)
                    {
                        if (Prich1 != null && Prich1.id != value)
                        {
                            Prich1 = null;
                        }
                    }
                    // Same order as les_kod: the Prich1 fixup clears pr_kod to null first, and
                    // this assignment then leaves the new code in place.
                    _pr_kod = value;
                    OnPropertyChanged("pr_kod");
                }
            }
        }
        private string _pr_kod;
    
        [DataMember]
        public string zon_kod
        {
            get
            {
                return _zon_kod;
            }
            set
            {
                if (_zon_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("zon_kod", _zon_kod);
                    if (!IsDeserializing)
                    {
                        if (Zona1 != null && Zona1.id != value)
                        {
                            Zona1 = null;
                        }
                    }
                    // Same order as les_kod: FixupZona1 clears zon_kod when Zona1 is detached, and
                    // this line then writes the requested value over that null.
                    _zon_kod = value;
                    OnPropertyChanged("zon_kod");
                }
            }
        }
        private string _zon_kod;
    
        [DataMember]
        public string alo_bzo
        {
            get
            {
                return _alo_bzo;
            }
            set
            {
                if (_alo_bzo != value)
                {
                    ChangeTracker.RecordOriginalValue("alo_bzo", _alo_bzo);
                    if (!IsDeserializing)
                    {
                        if (ALO1 != null && ALO1.id != value)
                        {
                            ALO1 = null;
                        }
                    }
                    // Same order as les_kod: the ALO1 fixup nulls alo_bzo during the detach, and
                    // this line then restores the requested value.
                    _alo_bzo = value;
                    OnPropertyChanged("alo_bzo");
                }
            }
        }
        private string _alo_bzo;
    
        [DataMember]
        public Nullable<System.DateTime> dEdit
        {
            get
            {
                return _dEdit;
            }
            set
            {
                if (_dEdit != value)
                {
                    _dEdit = value;
                    OnPropertyChanged("dEdit");
                }
            }
        }
        private Nullable<System.DateTime> _dEdit;
    
        [DataMember]
        public string cEdit
        {
            get
            {
                return _cEdit;
            }
            set
            {
                if (_cEdit != value)
                {
                    _cEdit = value;
                    OnPropertyChanged("cEdit");
                }
            }
        }
        private string _cEdit;
    
        [DataMember]
        public Nullable<bool> lAct
        {
            get
            {
                return _lAct;
            }
            set
            {
                if (_lAct != value)
                {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }
        private Nullable<bool> _lAct;
    
        [DataMember]
        public long id_ISDM
        {
            get
            {
                return _id_ISDM;
            }
            set
            {
                if (_id_ISDM != value)
                {
                    _id_ISDM = value;
                    OnPropertyChanged("id_ISDM");
                }
            }
        }
        private long _id_ISDM;
    
        /// <summary>
        /// Double inequality treats NaN as unequal to itself, and fDolgota behaves the same way.
        /// Assigning NaN while the field already holds NaN still passes the check and raises a
        /// notification each time.
        /// </summary>
        [DataMember]
        public Nullable<double> fShirota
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
        private Nullable<double> _fShirota;
    
        [DataMember]
        public Nullable<double> fDolgota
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
        private Nullable<double> _fDolgota;
    
        [DataMember]
        public Nullable<decimal> nMStCod
        {
            get
            {
                return _nMStCod;
            }
            set
            {
                if (_nMStCod != value)
                {
                    _nMStCod = value;
                    OnPropertyChanged("nMStCod");
                }
            }
        }
        private Nullable<decimal> _nMStCod;
    
        [DataMember]
        public string cMStName
        {
            get
            {
                return _cMStName;
            }
            set
            {
                if (_cMStName != value)
                {
                    _cMStName = value;
                    OnPropertyChanged("cMStName");
                }
            }
        }
        private string _cMStName;
    
        [DataMember]
        public Nullable<decimal> extreme_ball
        {
            get
            {
                return _extreme_ball;
            }
            set
            {
                if (_extreme_ball != value)
                {
                    _extreme_ball = value;
                    OnPropertyChanged("extreme_ball");
                }
            }
        }
        private Nullable<decimal> _extreme_ball;
    
        [DataMember]
        public string extreme_estimation
        {
            get
            {
                return _extreme_estimation;
            }
            set
            {
                if (_extreme_estimation != value)
                {
                    _extreme_estimation = value;
                    OnPropertyChanged("extreme_estimation");
                }
            }
        }
        private string _extreme_estimation;
    
        [DataMember]
        public Nullable<decimal> nRastMst
        {
            get
            {
                return _nRastMst;
            }
            set
            {
                if (_nRastMst != value)
                {
                    _nRastMst = value;
                    OnPropertyChanged("nRastMst");
                }
            }
        }
        private Nullable<decimal> _nRastMst;
    
        [DataMember]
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
                        if (Lesnichestva != null && Lesnichestva.id != value)
                        {
                            Lesnichestva = null;
                        }
                    }
                    // Same order as les_kod: FixupLesnichestva nulls LesnichestvaId during the
                    // detach, and this line then sets the requested id.
                    _lesnichestvaId = value;
                    OnPropertyChanged("LesnichestvaId");
                }
            }
        }
        private string _lesnichestvaId;
    
        /// <summary>
        /// Equality is by id once an id is set, so two distinct instances with the same id are
        /// equal. It falls back to base.Equals, which is reference equality here because the class
        /// derives directly from object. That happens when the other object is not this type, while
        /// this object is being deserialized and its id may not be read yet, or when this id is
        /// null. Only this id is checked for null: a set id compared with an object whose id is
        /// null gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as avia_22_KrupFire;
            if (other == null || IsDeserializing)
                return base.Equals(obj);
    
            if (id == null)
                return base.Equals(other);
    
            return id.Equals(other.id);
        }
    
        /// <summary>
        /// This follows Equals: id's hash when an id is set, otherwise the identity hash. Assigning
        /// an id to an object that is already a key in a hash-based collection changes its hash, so
        /// the object must not be in such a collection when its id is set.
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
        /// The collection is created on first read and hooked to Fixupavia_22_Dinamika, so the
        /// getter never returns null. Replacing the whole collection is allowed only while tracking
        /// is off. The setter moves the CollectionChanged handler from the old collection to the
        /// new one, so edits to the discarded collection no longer reach this object. Items already
        /// inside an assigned collection raise no CollectionChanged, so this setter does not link
        /// them back.
        /// </summary>
        [DataMember]
        public TrackableCollection<avia_22_Dinamika> avia_22_Dinamika
        {
            get
            {
                if (_avia_22_Dinamika == null)
                {
                    _avia_22_Dinamika = new TrackableCollection<avia_22_Dinamika>();
                    _avia_22_Dinamika.CollectionChanged += Fixupavia_22_Dinamika;
                }
                return _avia_22_Dinamika;
            }
            set
            {
                if (!ReferenceEquals(_avia_22_Dinamika, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_22_Dinamika != null)
                    {
                        _avia_22_Dinamika.CollectionChanged -= Fixupavia_22_Dinamika;
                    }
                    _avia_22_Dinamika = value;
                    if (_avia_22_Dinamika != null)
                    {
                        _avia_22_Dinamika.CollectionChanged += Fixupavia_22_Dinamika;
                    }
                    OnNavigationPropertyChanged("avia_22_Dinamika");
                }
            }
        }
        private TrackableCollection<avia_22_Dinamika> _avia_22_Dinamika;
    
        /// <summary>
        /// This is the reference pattern shared by ALO1, Prinad1, Les1, Lesnichestva, Prich1, Ter1
        /// and Zona1. References are compared by identity. The field is written before the fixup,
        /// so the fixup reads the new value through the property and gets the old one as an
        /// argument to unlink from. OnNavigationPropertyChanged does not change the state. Any
        /// Modified state comes from the key setter the fixup calls, and only when the key actually
        /// changes.
        /// </summary>
        [DataMember]
        public ALO1 ALO1
        {
            get
            {
                return _aLO1;
            }
            set
            {
                if (!ReferenceEquals(_aLO1, value))
                {
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    FixupALO1(previousValue);
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }
        private ALO1 _aLO1;
    
        [DataMember]
        public Prinad1 Prinad1
        {
            get
            {
                return _prinad1;
            }
            set
            {
                if (!ReferenceEquals(_prinad1, value))
                {
                    var previousValue = _prinad1;
                    _prinad1 = value;
                    FixupPrinad1(previousValue);
                    OnNavigationPropertyChanged("Prinad1");
                }
            }
        }
        private Prinad1 _prinad1;
    
        [DataMember]
        public Les1 Les1
        {
            get
            {
                return _les1;
            }
            set
            {
                if (!ReferenceEquals(_les1, value))
                {
                    var previousValue = _les1;
                    _les1 = value;
                    FixupLes1(previousValue);
                    OnNavigationPropertyChanged("Les1");
                }
            }
        }
        private Les1 _les1;
    
        [DataMember]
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
    
        [DataMember]
        public Prich1 Prich1
        {
            get
            {
                return _prich1;
            }
            set
            {
                if (!ReferenceEquals(_prich1, value))
                {
                    var previousValue = _prich1;
                    _prich1 = value;
                    FixupPrich1(previousValue);
                    OnNavigationPropertyChanged("Prich1");
                }
            }
        }
        private Prich1 _prich1;
    
        [DataMember]
        public Ter1 Ter1
        {
            get
            {
                return _ter1;
            }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter1 _ter1;
    
        [DataMember]
        public Zona1 Zona1
        {
            get
            {
                return _zona1;
            }
            set
            {
                if (!ReferenceEquals(_zona1, value))
                {
                    var previousValue = _zona1;
                    _zona1 = value;
                    FixupZona1(previousValue);
                    OnNavigationPropertyChanged("Zona1");
                }
            }
        }
        private Zona1 _zona1;
    
        /// <summary>
        /// The lazy creation and replacement rules are the same as for avia_22_Dinamika. Here each
        /// TklStage holds its own avia_22_KrupFire collection rather than a single reference, so
        /// the link is kept as two collections, one on each side.
        /// </summary>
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
        private TrackableCollection<TklStage> _tklStage;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// The object is marked Modified unless it is Added or Deleted, whether or not tracking is
        /// enabled. A new object stays Added and a deleted one stays Deleted after edits, while
        /// Unchanged becomes Modified. Reading ChangeTracker here creates a tracker if there was
        /// none. PropertyChanged is then raised if anyone has subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// This only raises PropertyChanged. It leaves the object's state alone, unlike
        /// OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly over a private event, so outside subscribers must go
        /// through INotifyPropertyChanged. The two On methods above raise the private event
        /// directly.
        /// </summary>
        event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
    
        /// <summary>
        /// The tracker is created on first read, so reading it never returns null. Setting null is
        /// allowed, and the next read then builds a fresh tracker. The ObjectStateChanging handler
        /// moves with every replacement, so only the current tracker can trigger
        /// ClearNavigationProperties. Because it is a DataMember, an incoming tracker reaches this
        /// setter during deserialization and gets the handler attached there.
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
        /// When the state is about to become Deleted, every link is cut first.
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
        /// This is true only between the OnDeserializing and OnDeserialized callbacks. While it is
        /// set, every fixup and every key-mismatch check returns early. The serialized graph
        /// already holds both sides of each link, and the related objects may still be partly read.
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
            // The flag is cleared and tracking is switched on together. Every object that comes
            // through deserialization therefore ends with tracking enabled, whatever state its
            // tracker carried, and later edits are recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Setting each reference to null runs its fixup, which removes this object from that
        /// related object's collection. Every fixup except those for Prinad1 and Ter1 also clears
        /// the matching key. Both collections are cleared through Clear. The method is virtual, so
        /// a subclass can add more links to cut.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.avia_22_Dinamika.Clear();
            this.ALO1 = null;
            this.Prinad1 = null;
            this.Les1 = null;
            this.Lesnichestva = null;
            this.Prich1 = null;
            this.Ter1 = null;
            this.Zona1 = null;
            this.TklStage.Clear();
        }

        /// <summary>
        /// This keeps both sides of the ALO1 link and the alo_bzo key in step. It first removes
        /// this object from the old ALO1's collection, then adds it to the new one unless it is
        /// already there. It then copies the new id into alo_bzo, or clears alo_bzo when ALO1 is
        /// null and skipKeys is false. With tracking on, it then updates the recorded original
        /// reference and starts tracking on the newly linked object.
        /// </summary>
        private void FixupALO1(ALO1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks make these steps idempotent. Calling the fixup when this object
            // is already in the right collection neither removes it twice nor adds a duplicate.
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            if (ALO1 != null)
            {
                if (!ALO1.avia_22_KrupFire.Contains(this))
                {
                    ALO1.avia_22_KrupFire.Add(this);
                }
                // The alo_bzo setter finds ALO1.id equal to the value it receives, so it keeps the
                // ALO1 just assigned. It still records the old key and marks the object Modified
                // when the key differs.
                alo_bzo = ALO1.id;
            }
            else if (!skipKeys)
            {
                alo_bzo = null;
            }
    
            // If the original already recorded equals the current reference, the change has been
            // undone and the entry is dropped. Otherwise the previous reference is recorded.
            // Example: after ALO1 goes from A to B with A recorded, setting it back to A finds A
            // under "ALO1" and removes the entry.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ALO1")
                    && (ChangeTracker.OriginalValues["ALO1"] == ALO1))
                {
                    ChangeTracker.OriginalValues.Remove("ALO1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO1", previousValue);
                }
                // A newly linked object that is not tracked yet has tracking started, so its later
                // edits are recorded as well.
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO1.StartTracking();
                }
            }
        }

        /// <summary>
        /// The steps are the same as in FixupALO1, but there is no skipKeys parameter and no else
        /// branch. When Prinad1 becomes null, pri_kpri keeps its old value, and only a non-null
        /// Prinad1 writes its id into the key.
        /// </summary>
        private void FixupPrinad1(Prinad1 previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            if (Prinad1 != null)
            {
                if (!Prinad1.avia_22_KrupFire.Contains(this))
                {
                    Prinad1.avia_22_KrupFire.Add(this);
                }
                // The pri_kpri setter sees Prinad1.id equal to the new value, so it does not
                // detach the reference that was just set.
                pri_kpri = Prinad1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad1")
                    && (ChangeTracker.OriginalValues["Prinad1"] == Prinad1))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad1", previousValue);
                }
                if (Prinad1 != null && !Prinad1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad1.StartTracking();
                }
            }
        }

        /// <summary>
        /// The steps are the same as in FixupALO1, for Les1 and les_kod. A null Les1 clears les_kod
        /// unless skipKeys is true, and that clearing goes through the les_kod setter, which
        /// records the old key.
        /// </summary>
        private void FixupLes1(Les1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            if (Les1 != null)
            {
                if (!Les1.avia_22_KrupFire.Contains(this))
                {
                    Les1.avia_22_KrupFire.Add(this);
                }
                // The les_kod setter compares against Les1.id, which now matches, so the reference
                // just set stays in place.
                les_kod = Les1.id;
            }
            else if (!skipKeys)
            {
                les_kod = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Les1")
                    && (ChangeTracker.OriginalValues["Les1"] == Les1))
                {
                    ChangeTracker.OriginalValues.Remove("Les1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Les1", previousValue);
                }
                if (Les1 != null && !Les1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Les1.StartTracking();
                }
            }
        }

        /// <summary>
        /// The steps are the same as in FixupALO1, for Lesnichestva and LesnichestvaId. The key is
        /// copied from Lesnichestva.id, or cleared to null when the reference is null and skipKeys
        /// is false.
        /// </summary>
        private void FixupLesnichestva(Lesnichestva previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            if (Lesnichestva != null)
            {
                if (!Lesnichestva.avia_22_KrupFire.Contains(this))
                {
                    Lesnichestva.avia_22_KrupFire.Add(this);
                }
                LesnichestvaId = Lesnichestva.id;
            }
            else if (!skipKeys)
            {
                LesnichestvaId = null;
            }
    
            // The original is recorded under the key "Lesnichestva", which is separate from the
            // "LesnichestvaId" key that the key setter records.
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
        /// The steps are the same as in FixupALO1, for Prich1 and pr_kod, including clearing pr_kod
        /// when Prich1 becomes null and skipKeys is false.
        /// </summary>
        private void FixupPrich1(Prich1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            if (Prich1 != null)
            {
                if (!Prich1.avia_22_KrupFire.Contains(this))
                {
                    Prich1.avia_22_KrupFire.Add(this);
                }
                pr_kod = Prich1.id;
            }
            else if (!skipKeys)
            {
                pr_kod = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prich1")
                    && (ChangeTracker.OriginalValues["Prich1"] == Prich1))
                {
                    ChangeTracker.OriginalValues.Remove("Prich1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prich1", previousValue);
                }
                if (Prich1 != null && !Prich1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prich1.StartTracking();
                }
            }
        }

        /// <summary>
        /// This behaves like FixupPrinad1: a null Ter1 leaves the ter key unchanged, and only a
        /// non-null Ter1 copies its id into ter.
        /// </summary>
        private void FixupTer1(Ter1 previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_22_KrupFire.Contains(this))
                {
                    Ter1.avia_22_KrupFire.Add(this);
                }
                ter = Ter1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        /// <summary>
        /// The steps are the same as in FixupALO1, for Zona1 and zon_kod. The previous Zona1 loses
        /// this object from its collection before the new Zona1 gains it.
        /// </summary>
        private void FixupZona1(Zona1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            if (Zona1 != null)
            {
                if (!Zona1.avia_22_KrupFire.Contains(this))
                {
                    Zona1.avia_22_KrupFire.Add(this);
                }
                zon_kod = Zona1.id;
            }
            else if (!skipKeys)
            {
                zon_kod = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zona1")
                    && (ChangeTracker.OriginalValues["Zona1"] == Zona1))
                {
                    ChangeTracker.OriginalValues.Remove("Zona1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Zona1", previousValue);
                }
                if (Zona1 != null && !Zona1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Zona1.StartTracking();
                }
            }
        }

        /// <summary>
        /// This runs on every CollectionChanged of avia_22_Dinamika. Move is ignored because
        /// reordering changes no link. Added items are processed before removed ones. For a Replace
        /// at one index, the new item is linked first and the old one is unlinked afterwards.
        /// </summary>
        private void Fixupavia_22_Dinamika(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (avia_22_Dinamika item in e.NewItems)
                {
                    // The item's reference is set through its property, not its field, so that
                    // item's own setter logic runs for the new parent.
                    item.avia_22_KrupFire = this;
                    // With tracking on, an untracked item starts tracking first. The addition is
                    // then recorded on this object's tracker under "avia_22_Dinamika".
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_Dinamika", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_22_Dinamika item in e.OldItems)
                {
                    // An item is detached only if it still points at this object. An item that was
                    // already given another parent keeps that parent. The removal is recorded
                    // either way when tracking is on.
                    if (ReferenceEquals(item.avia_22_KrupFire, this))
                    {
                        item.avia_22_KrupFire = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_Dinamika", item);
                    }
                }
            }
        }

        /// <summary>
        /// This is the many-to-many counterpart of Fixupavia_22_Dinamika, with the same skips for
        /// deserialization and Move. Instead of setting a reference, it adds this object to each
        /// new item's avia_22_KrupFire collection and removes it from each removed item's
        /// collection. The Contains checks make a repeated add or remove a no-op, so an item's
        /// collection never holds this object twice.
        /// </summary>
        private void FixupTklStage(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (TklStage item in e.NewItems)
                {
                    if (!item.avia_22_KrupFire.Contains(this))
                    {
                        item.avia_22_KrupFire.Add(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Only this side's tracker records the addition under "TklStage". Any
                        // record on the item's side is left to the item's own tracker.
                        ChangeTracker.RecordAdditionToCollectionProperties("TklStage", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TklStage item in e.OldItems)
                {
                    if (item.avia_22_KrupFire.Contains(this))
                    {
                        item.avia_22_KrupFire.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A removal is recorded even when the item's collection no longer held
                        // this object, because the record reflects the change to this collection,
                        // not to the item's.
                        ChangeTracker.RecordRemovalFromCollectionProperties("TklStage", item);
                    }
                }
            }
        }

        #endregion
    }
}
