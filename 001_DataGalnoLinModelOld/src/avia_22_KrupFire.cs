/*
 * Defines a serializable entity that tracks its own changes. Scalar setters raise PropertyChanged
 * and, through OnPropertyChanged, move the ChangeTracker state to Modified, while the key property
 * id refuses changes once tracking is on unless the entity is Added. Each foreign-key string
 * records its original value and drops a loaded navigation whose id no longer matches. Each
 * single-reference navigation setter runs a Fixup method that keeps the related object's
 * avia_22_KrupFire collection in step, writes the related id into the key and records the old
 * navigation for the tracker. The avia_22_Dinamika collection handler sets each child's
 * back-reference and hooks the child's HandleCascadeDelete to this tracker; IsDeserializing
 * suspends the fixup until OnDeserializedMethod turns tracking on.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// The KnownType list lets DataContractSerializer accept instances of these related types
    /// wherever they appear in the graph. IsReference=true makes it write each shared object once
    /// and refer to it by id afterwards. That matters because every navigation here points at an
    /// object whose avia_22_KrupFire collection points back at this one, so the graph contains
    /// cycles.
    /// </summary>
    [KnownType(typeof(avia_22_Dinamika))]
    [DataContractAttribute(IsReference=true)]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Lesnichestva))]
    [KnownType(typeof(Zona))]
    [KnownType(typeof(Les))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Prich))]
    [KnownType(typeof(Ter))]
    public class avia_22_KrupFire : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMemberAttribute()]
        public string id
        {
            get { return _id; }
            set
            {
                // String != compares contents, so assigning an equal string built elsewhere is a
                // no-op. It raises no event and cannot trip the key check below.
                if (_id != value)
                {
                    // This is the only scalar setter that checks tracking. With tracking on, the
                    // key can change only in the Added state; an Unchanged or Modified entity
                    // throws here and _id keeps its old value. With tracking off, the assignment
                    // goes through unchecked.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                        
                    }
                    _id = value;
                    // OnPropertyChanged also flips an Unchanged entity to Modified, so even a key
                    // change made while the entity is still Added is never recorded as an original
                    // value.
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMemberAttribute()]
        public string cOKPO
        {
            get { return _cOKPO; }
            set
            {
                // Plain scalars record no original value. Their only tracking effect is the state
                // change made inside OnPropertyChanged.
                if (_cOKPO != value)
                {
                    _cOKPO = value;
                    OnPropertyChanged("cOKPO");
                }
            }
        }
        private string _cOKPO;
    
        [DataMemberAttribute()]
        public System.DateTime dDate
        {
            get { return _dDate; }
            set
            {
                // DateTime equality compares ticks only. Assigning the same instant with a
                // different Kind is therefore treated as no change.
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        private System.DateTime _dDate;
    
        [DataMemberAttribute()]
        public decimal nNumber
        {
            get { return _nNumber; }
            set
            {
                // Decimal equality is numeric, so replacing 1.0m with 1.00m is skipped here. The
                // stored scale stays that of the earlier value.
                if (_nNumber != value)
                {
                    _nNumber = value;
                    OnPropertyChanged("nNumber");
                }
            }
        }
        private decimal _nNumber;
    
        [DataMemberAttribute()]
        public string pri_kpri
        {
            get { return _pri_kpri; }
            set
            {
                if (_pri_kpri != value)
                {
                    // This is the foreign-key pattern shared by pri_kpri, ter, les_kod, pr_kod,
                    // zon_kod, alo_bzo and LesnichestvaId. It records the key's value before the
                    // overwrite, then drops a loaded navigation whose id disagrees with the new
                    // key, so the key and the reference never point at different rows.
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // During deserialization, keys and navigations arrive in whatever order the
                    // serializer assigns members. Clearing here would discard a navigation the
                    // serializer has just set.
                    if (!IsDeserializing)
                    {
                        if (this.Prinad != null && this.Prinad.id != value)
                        {
                            // FixupPrinad has no branch that nulls the key when Prinad becomes
                            // null. This assignment therefore only detaches the old Prinad and
                            // does not re-enter this setter.
                            this.Prinad = null;
                        }
                    }
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }
        private string _pri_kpri;
    
        [DataMemberAttribute()]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        if (Ter1 != null && Ter1.id != value)
                        {
                            // As with Prinad, FixupTer1 leaves ter untouched when Ter1 becomes
                            // null, so only the old Ter1's avia_22_KrupFire collection changes
                            // here.
                            Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
        private string _ter;
    
        [DataMemberAttribute()]
        public Nullable<decimal> nPl_Obnar
        {
            get { return _nPl_Obnar; }
            set
            {
                // Lifted != on Nullable treats null versus a value as different and two nulls as
                // equal. Clearing an already-null value raises nothing.
                if (_nPl_Obnar != value)
                {
                    _nPl_Obnar = value;
                    OnPropertyChanged("nPl_Obnar");
                }
            }
        }
        private Nullable<decimal> _nPl_Obnar;
    
        [DataMemberAttribute()]
        public string name_lesh
        {
            get { return _name_lesh; }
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
    
        [DataMemberAttribute()]
        public string les_kod
        {
            get { return _les_kod; }
            set
            {
                if (_les_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("les_kod", _les_kod);
                    if (!IsDeserializing)
                    {
                        if (this.Les != null && this.Les.id != value)
                        {
                            // Setting Les to null runs FixupLes, which nulls les_kod through this
                            // same setter before the next line stores the new value. For example,
                            // with _les_kod "A", Les.id "A" and a new value "B": the nested call
                            // stores null and notifies, then the outer call stores "B" and
                            // notifies again.
                            this.Les = null;
                        }
                    }
                    _les_kod = value;
                    OnPropertyChanged("les_kod");
                }
            }
        }
        private string _les_kod;
    
        [DataMemberAttribute()]
        public string pr_kod
        {
            get { return _pr_kod; }
            set
            {
                if (_pr_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("pr_kod", _pr_kod);
                    if (!IsDeserializing)
                    {
                        if (this.Prich != null && this.Prich.id != value)
                        {
                            this.Prich = null;
                        }
                    }
                    _pr_kod = value;
                    OnPropertyChanged("pr_kod");
                }
            }
        }
        private string _pr_kod;
    
        [DataMemberAttribute()]
        public string zon_kod
        {
            get { return _zon_kod; }
            set
            {
                if (_zon_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("zon_kod", _zon_kod);
                    if (!IsDeserializing)
                    {
                        if (this.Zona != null && this.Zona.id != value)
                        {
                            // Same re-entrant trace as les_kod: FixupZona nulls zon_kod first,
                            // then the next line stores the new value.
                            this.Zona = null;
                        }
                    }
                    _zon_kod = value;
                    OnPropertyChanged("zon_kod");
                }
            }
        }
        private string _zon_kod;
    
        [DataMemberAttribute()]
        public string alo_bzo
        {
            get { return _alo_bzo; }
            set
            {
                if (_alo_bzo != value)
                {
                    ChangeTracker.RecordOriginalValue("alo_bzo", _alo_bzo);
                    if (!IsDeserializing)
                    {
                        if (this.ALO != null && this.ALO.id != value)
                        {
                            // Same re-entrant trace as les_kod: FixupALO briefly sets alo_bzo to
                            // null before the new value is stored.
                            this.ALO = null;
                        }
                    }
                    _alo_bzo = value;
                    OnPropertyChanged("alo_bzo");
                }
            }
        }
        private string _alo_bzo;
    
        [DataMemberAttribute()]
        public Nullable<System.DateTime> dEdit
        {
            get { return _dEdit; }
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
    
        [DataMemberAttribute()]
        public string cEdit
        {
            get { return _cEdit; }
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
    
        [DataMemberAttribute()]
        public Nullable<bool> lAct
        {
            get { return _lAct; }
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
    
        [DataMemberAttribute()]
        public long id_ISDM
        {
            get { return _id_ISDM; }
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
    
        [DataMemberAttribute()]
        public Nullable<double> fShirota
        {
            get { return _fShirota; }
            set
            {
                // NaN never equals itself under double comparison. Assigning NaN to a property
                // already holding NaN still passes this check, raises PropertyChanged and marks
                // the entity Modified.
                if (_fShirota != value)
                {
                    _fShirota = value;
                    OnPropertyChanged("fShirota");
                }
            }
        }
        private Nullable<double> _fShirota;
    
        [DataMemberAttribute()]
        public Nullable<double> fDolgota
        {
            get { return _fDolgota; }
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
    
        [DataMemberAttribute()]
        public Nullable<decimal> nMStCod
        {
            get { return _nMStCod; }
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
    
        [DataMemberAttribute()]
        public string cMStName
        {
            get { return _cMStName; }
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
    
        [DataMemberAttribute()]
        public Nullable<decimal> extreme_ball
        {
            get { return _extreme_ball; }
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
    
        [DataMemberAttribute()]
        public string extreme_estimation
        {
            get { return _extreme_estimation; }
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
    
        [DataMemberAttribute()]
        public Nullable<decimal> nRastMst
        {
            get { return _nRastMst; }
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
    
        [DataMemberAttribute()]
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
                        if (this.Lesnichestva != null && this.Lesnichestva.id != value)
                        {
                            // Same re-entrant trace as les_kod: FixupLesnichestva nulls
                            // LesnichestvaId before this setter stores the new value.
                            this.Lesnichestva = null;
                        }
                    }
                    _lesnichestvaId = value;
                    OnPropertyChanged("LesnichestvaId");
                }
            }
        }
        private string _lesnichestvaId;

        #endregion
        #region Navigation Properties
    
        [DataMemberAttribute()]
        public ALO ALO
        {
            get
            {
                return _aLO;
            }
            set
            {
                // The comparison is by reference, so a different instance carrying the same id
                // still counts as a change and runs the full fixup.
                if (!ReferenceEquals(_aLO, value))
                {
                    var previousValue = _aLO;
                    _aLO = value;
                    // The fixup must run after _aLO holds the new value, because FixupALO reads
                    // ALO to decide what to attach and which id to copy into alo_bzo.
                    FixupALO(previousValue);
                    // Navigation changes notify without touching the state directly. The entity
                    // becomes Modified through the key assignment inside the fixup instead.
                    OnNavigationPropertyChanged("ALO");
                }
            }
        }
        private ALO _aLO;
    
        [DataMemberAttribute()]
        public TrackableCollection<avia_22_Dinamika> avia_22_Dinamika
        {
            get
            {
                // The collection is created on first read and subscribed at once, so callers such
                // as ClearNavigationProperties can use it without a null check, and no child is
                // added without passing through Fixupavia_22_Dinamika.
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
                    // Swapping the whole collection is allowed only while tracking is off. With
                    // tracking on, additions and removals are recorded per item, and a wholesale
                    // swap would bypass that bookkeeping.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The handlers move from the old collection and its items to the new ones. A
                    // child left in the old collection no longer follows this entity into a
                    // cascade delete.
                    if (_avia_22_Dinamika != null)
                    {
                        _avia_22_Dinamika.CollectionChanged -= Fixupavia_22_Dinamika;
                        foreach (var item in _avia_22_Dinamika)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    // Replacing the collection raises no CollectionChanged. Items already in the
                    // new collection get their cascade-delete hook from the loop below, but their
                    // avia_22_KrupFire back-reference is not set by this setter.
                    _avia_22_Dinamika = value;
                    if (_avia_22_Dinamika != null)
                    {
                        _avia_22_Dinamika.CollectionChanged += Fixupavia_22_Dinamika;
                        foreach (var item in _avia_22_Dinamika)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("avia_22_Dinamika");
                }
            }
        }
        private TrackableCollection<avia_22_Dinamika> _avia_22_Dinamika;
    
        [DataMemberAttribute()]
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
    
        [DataMemberAttribute()]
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
    
        [DataMemberAttribute()]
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
    
        [DataMemberAttribute()]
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
    
        [DataMemberAttribute()]
        public Ter Ter1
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
        private Ter _ter1;
    
        [DataMemberAttribute()]
        public Zona Zona
        {
            get
            {
                return _zona;
            }
            set
            {
                if (!ReferenceEquals(_zona, value))
                {
                    var previousValue = _zona;
                    _zona = value;
                    FixupZona(previousValue);
                    OnNavigationPropertyChanged("Zona");
                }
            }
        }
        private Zona _zona;

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added stays Added so the entity is still inserted, and Deleted stays Deleted so a
            // late property write cannot revive it. Any other state becomes Modified. This code
            // writes State whether or not ChangeTrackingEnabled is set.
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
        /// The handler list sits in a private event exposed only through an explicit
        /// INotifyPropertyChanged implementation. Subscribers must reach it through the interface,
        /// and both raise methods read this field.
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
        
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// The tracker is a data member, so its state and recorded values travel with the entity
        /// through serialization. The getter creates one on first use, so ChangeTracker is never
        /// null when read.
        /// </summary>
        [DataMemberAttribute()]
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
                // The setter moves only this entity's own state-changing handler to the new
                // tracker. Child HandleCascadeDelete hooks stay on whichever tracker they were
                // added to.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When the entity is marked Deleted, all navigations are cleared. Each related object
            // then drops this entity from its avia_22_KrupFire collection, and the foreign keys,
            // except pri_kpri and ter, are set to null by the fixups.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// The flag is set by the OnDeserializing callback before any member is read and cleared
        /// after the last one. Every Fixup method and every foreign-key setter checks it, to avoid
        /// rewiring a half-built graph.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on unconditionally once the graph is complete, so edits made to
            // a deserialized entity are recorded from then on.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Each assignment goes through its property setter and Fixup method. Clearing the
        /// collection relies on the CollectionChanged event to reach Fixupavia_22_Dinamika, which
        /// detaches the children.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ALO = null;
            avia_22_Dinamika.Clear();
            Prinad = null;
            Les = null;
            Lesnichestva = null;
            Prich = null;
            Ter1 = null;
            Zona = null;
        }

        #endregion
        #region Association Fixup
    
        private void FixupALO(ALO previousValue, bool skipKeys = false)
        {
            // While deserializing, the serializer sets both sides of the association itself, so
            // touching the inverse collection or the key here would duplicate or overwrite that
            // work.
            if (IsDeserializing)
            {
                return;
            }
            // The Contains checks make both steps idempotent. Running the fixup when this entity
            // is already absent from the old list, or already present in the new one, neither
            // fails nor adds a duplicate.
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            if (ALO != null)
            {
                if (!ALO.avia_22_KrupFire.Contains(this))
                {
                    ALO.avia_22_KrupFire.Add(this);
                }
                // The id is copied through the alo_bzo setter, so the original key is recorded and
                // the entity becomes Modified. Because ALO.id now equals the key, that setter
                // keeps the navigation. For example, ALO.id "X" replacing an alo_bzo of "Y" stores
                // "X" and leaves ALO attached.
                alo_bzo = ALO.id;
            }
            else if(!skipKeys)
            {
                alo_bzo = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original for ALO is the value now being assigned back, the
                // change has been undone and the entry is dropped. For example, changing A to B
                // records A, and changing B back to A removes the record, so no net change
                // remains.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO")
                    && ChangeTracker.OriginalValues["ALO"] == ALO)
                {
                    ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
                // A newly attached related object gets tracking turned on, so later edits to it
                // are recorded as well.
                if (ALO != null && !ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO.StartTracking();
                }
            }
        }
        
        private void FixupPrinad(Prinad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            // Unlike FixupALO, there is no branch for a null Prinad, so pri_kpri keeps its last
            // value after the navigation is cleared.
            if (Prinad != null)
            {
                if (!Prinad.avia_22_KrupFire.Contains(this))
                {
                    Prinad.avia_22_KrupFire.Add(this);
                }
                // Writing pri_kpri through its setter records the old key and, since the ids now
                // match, leaves the navigation in place.
                pri_kpri = Prinad.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same original-value bookkeeping as FixupALO, under the key "Prinad".
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && ChangeTracker.OriginalValues["Prinad"] == Prinad)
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
        
        private void FixupLes(Les previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            // Same steps as FixupALO, with les_kod as the key that follows the navigation.
            if (Les != null)
            {
                if (!Les.avia_22_KrupFire.Contains(this))
                {
                    Les.avia_22_KrupFire.Add(this);
                }
                les_kod = Les.id;
            }
            else if(!skipKeys)
            {
                les_kod = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Les")
                    && ChangeTracker.OriginalValues["Les"] == Les)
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
    
            // Same steps as FixupALO, with LesnichestvaId as the key that follows the navigation.
            if (Lesnichestva != null)
            {
                if (!Lesnichestva.avia_22_KrupFire.Contains(this))
                {
                    Lesnichestva.avia_22_KrupFire.Add(this);
                }
                LesnichestvaId = Lesnichestva.id;
            }
            else if(!skipKeys)
            {
                LesnichestvaId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Lesnichestva")
                    && ChangeTracker.OriginalValues["Lesnichestva"] == Lesnichestva)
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
        
        private void FixupPrich(Prich previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            // Same steps as FixupALO, with pr_kod as the key that follows the navigation.
            if (Prich != null)
            {
                if (!Prich.avia_22_KrupFire.Contains(this))
                {
                    Prich.avia_22_KrupFire.Add(this);
                }
                pr_kod = Prich.id;
            }
            else if(!skipKeys)
            {
                pr_kod = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prich")
                    && ChangeTracker.OriginalValues["Prich"] == Prich)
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
        
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            // Like FixupPrinad, this has no null branch: clearing Ter1 leaves ter unchanged, and a
            // non-null Ter1 copies its id into ter.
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
                // Original values are recorded under the property name "Ter1", not the key name
                // "ter".
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ChangeTracker.OriginalValues["Ter1"] == Ter1)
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
        
        private void FixupZona(Zona previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.avia_22_KrupFire.Contains(this))
            {
                previousValue.avia_22_KrupFire.Remove(this);
            }
    
            // Same steps as FixupALO, with zon_kod as the key that follows the navigation.
            if (Zona != null)
            {
                if (!Zona.avia_22_KrupFire.Contains(this))
                {
                    Zona.avia_22_KrupFire.Add(this);
                }
                zon_kod = Zona.id;
            }
            else if(!skipKeys)
            {
                zon_kod = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zona")
                    && ChangeTracker.OriginalValues["Zona"] == Zona)
                {
                    ChangeTracker.OriginalValues.Remove("Zona");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Zona", previousValue);
                }
                if (Zona != null && !Zona.ChangeTracker.ChangeTrackingEnabled)
                {
                    Zona.StartTracking();
                }
            }
        }
        
        private void Fixupavia_22_Dinamika(object sender, NotifyCollectionChangedEventArgs e)
        {
            // During deserialization, the children's back-references come from the serialized
            // graph, and cascade hooks are not added for them here.
            if (IsDeserializing)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (avia_22_Dinamika item in e.NewItems)
                {
                    // Setting the back-reference keeps the child side consistent with the
                    // collection the child was just put in.
                    item.avia_22_KrupFire = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is recorded only while tracking is on. Children added
                        // earlier are not listed as added to this entity.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_Dinamika", item);
                    }
                    // The cascade-delete hook is added whether or not tracking is on, so a child
                    // added before tracking still follows this entity when it is deleted.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            // A Replace event carries both lists. New items are wired first, then old items are
            // unwired.
            if (e.OldItems != null)
            {
                foreach (avia_22_Dinamika item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. A child already
                    // moved to another parent keeps that parent when this collection's removal
                    // event arrives later.
                    if (ReferenceEquals(item.avia_22_KrupFire, this))
                    {
                        item.avia_22_KrupFire = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_Dinamika", item);
                    }
                    // Removing the hook stops a deleted parent from cascading into a child it no
                    // longer holds.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion
    }
}
