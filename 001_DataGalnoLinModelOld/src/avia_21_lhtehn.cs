/*
 * Holds one record of scalar values that serializes through data contracts and tracks its own
 * changes. Every scalar setter ignores an assignment of the value it already holds. Otherwise it
 * stores the value and calls OnPropertyChanged, which marks a tracked object Modified and raises
 * PropertyChanged. Two references, Prinad and Ter1, are kept in step with the key strings pri_kpri
 * and ter and with each related object's avia_21_lhtehn collection by the Fixup methods. While the
 * serializer is filling the object, IsDeserializing turns off that syncing. Once it finishes,
 * change tracking is switched on.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true makes DataContractSerializer keep object identity, so the cycle between
    /// this object and its related objects' avia_21_lhtehn collections serializes without endless
    /// recursion. The KnownType entries let the serializer read the two related types.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Ter))]
    public class avia_21_lhtehn : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // Assigning the same string does nothing, so no event fires and the tracked state
                // does not become Modified.
                if (_id != value)
                {
                    // The key may change only while tracking is off or the object is Added. For
                    // example, a tracked object in the Modified state that gets a new id throws
                    // here, and _id keeps its old value.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "id" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMember]
        public string abonent_id
        {
            get { return _abonent_id; }
            set
            {
                if (_abonent_id != value)
                {
                    _abonent_id = value;
                    OnPropertyChanged("abonent_id");
                }
            }
        }
        private string _abonent_id;
    
        [DataMember]
        public string cOKPO
        {
            get { return _cOKPO; }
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
    
        [DataMember]
        public System.DateTime dDate
        {
            get { return _dDate; }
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
    
        [DataMember]
        public int cKod
        {
            get { return _cKod; }
            set
            {
                if (_cKod != value)
                {
                    _cKod = value;
                    OnPropertyChanged("cKod");
                }
            }
        }
        private int _cKod;
    
        [DataMember]
        public string pri_kpri
        {
            get { return _pri_kpri; }
            set
            {
                if (_pri_kpri != value)
                {
                    // The old key value is handed to the tracker before it is overwritten, so the
                    // tracker gets the value as it was before this assignment.
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // During deserialization the serializer sets the key and the reference
                    // separately, in whatever order it reads them. Comparing them at that point
                    // could throw away a reference that is correct.
                    if (!IsDeserializing)
                    {
                        // A loaded Prinad whose id no longer matches the new key is dropped, so
                        // the reference and the key never point at different rows. Setting it to
                        // null runs FixupPrinad, which removes this object from the old Prinad's
                        // collection. It runs before _pri_kpri changes, and because Prinad is null
                        // by then, the fixup does not write the key back.
                        if (this.Prinad != null && this.Prinad.id != value)
                        {
                            this.Prinad = null;
                        }
                    }
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }
        private string _pri_kpri;
    
        [DataMember]
        public string ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // Same pattern as pri_kpri: record the old key, then drop a Ter1 whose id
                    // disagrees with the new one.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
        private string _ter;
    
        [DataMember]
        public Nullable<int> nKol
        {
            get { return _nKol; }
            set
            {
                // Nullable comparison is lifted, so null equals null but null differs from 0.
                // Changing nKol from null to 0 therefore counts as a change and raises the event.
                if (_nKol != value)
                {
                    _nKol = value;
                    OnPropertyChanged("nKol");
                }
            }
        }
        private Nullable<int> _nKol;
    
        [DataMember]
        public Nullable<int> nKol_Day
        {
            get { return _nKol_Day; }
            set
            {
                if (_nKol_Day != value)
                {
                    _nKol_Day = value;
                    OnPropertyChanged("nKol_Day");
                }
            }
        }
        private Nullable<int> _nKol_Day;
    
        [DataMember]
        public Nullable<int> nLikv
        {
            get { return _nLikv; }
            set
            {
                if (_nLikv != value)
                {
                    _nLikv = value;
                    OnPropertyChanged("nLikv");
                }
            }
        }
        private Nullable<int> _nLikv;
    
        [DataMember]
        public Nullable<int> nLikv_Prev
        {
            get { return _nLikv_Prev; }
            set
            {
                if (_nLikv_Prev != value)
                {
                    _nLikv_Prev = value;
                    OnPropertyChanged("nLikv_Prev");
                }
            }
        }
        private Nullable<int> _nLikv_Prev;
    
        /// <summary>
        /// Decimal comparison is by numeric value, so 1.0m and 1.00m count as equal and assigning
        /// one over the other raises no event.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPl_Ob
        {
            get { return _nPl_Ob; }
            set
            {
                if (_nPl_Ob != value)
                {
                    _nPl_Ob = value;
                    OnPropertyChanged("nPl_Ob");
                }
            }
        }
        private Nullable<decimal> _nPl_Ob;
    
        [DataMember]
        public Nullable<decimal> nPl
        {
            get { return _nPl; }
            set
            {
                if (_nPl != value)
                {
                    _nPl = value;
                    OnPropertyChanged("nPl");
                }
            }
        }
        private Nullable<decimal> _nPl;
    
        [DataMember]
        public Nullable<decimal> nPl_verh
        {
            get { return _nPl_verh; }
            set
            {
                if (_nPl_verh != value)
                {
                    _nPl_verh = value;
                    OnPropertyChanged("nPl_verh");
                }
            }
        }
        private Nullable<decimal> _nPl_verh;
    
        [DataMember]
        public Nullable<decimal> nPl_nepok
        {
            get { return _nPl_nepok; }
            set
            {
                if (_nPl_nepok != value)
                {
                    _nPl_nepok = value;
                    OnPropertyChanged("nPl_nepok");
                }
            }
        }
        private Nullable<decimal> _nPl_nepok;
    
        [DataMember]
        public Nullable<decimal> nPl_neles
        {
            get { return _nPl_neles; }
            set
            {
                if (_nPl_neles != value)
                {
                    _nPl_neles = value;
                    OnPropertyChanged("nPl_neles");
                }
            }
        }
        private Nullable<decimal> _nPl_neles;
    
        [DataMember]
        public Nullable<int> nPeople
        {
            get { return _nPeople; }
            set
            {
                if (_nPeople != value)
                {
                    _nPeople = value;
                    OnPropertyChanged("nPeople");
                }
            }
        }
        private Nullable<int> _nPeople;
    
        [DataMember]
        public Nullable<int> nPDPS
        {
            get { return _nPDPS; }
            set
            {
                if (_nPDPS != value)
                {
                    _nPDPS = value;
                    OnPropertyChanged("nPDPS");
                }
            }
        }
        private Nullable<int> _nPDPS;
    
        [DataMember]
        public Nullable<int> nPriv
        {
            get { return _nPriv; }
            set
            {
                if (_nPriv != value)
                {
                    _nPriv = value;
                    OnPropertyChanged("nPriv");
                }
            }
        }
        private Nullable<int> _nPriv;
    
        [DataMember]
        public Nullable<int> nTech
        {
            get { return _nTech; }
            set
            {
                if (_nTech != value)
                {
                    _nTech = value;
                    OnPropertyChanged("nTech");
                }
            }
        }
        private Nullable<int> _nTech;
    
        [DataMember]
        public Nullable<int> nVS
        {
            get { return _nVS; }
            set
            {
                if (_nVS != value)
                {
                    _nVS = value;
                    OnPropertyChanged("nVS");
                }
            }
        }
        private Nullable<int> _nVS;
    
        [DataMember]
        public Nullable<int> nVert
        {
            get { return _nVert; }
            set
            {
                if (_nVert != value)
                {
                    _nVert = value;
                    OnPropertyChanged("nVert");
                }
            }
        }
        private Nullable<int> _nVert;
    
        [DataMember]
        public Nullable<int> nGot_PDPS
        {
            get { return _nGot_PDPS; }
            set
            {
                if (_nGot_PDPS != value)
                {
                    _nGot_PDPS = value;
                    OnPropertyChanged("nGot_PDPS");
                }
            }
        }
        private Nullable<int> _nGot_PDPS;
    
        [DataMember]
        public Nullable<int> nLesozag
        {
            get { return _nLesozag; }
            set
            {
                if (_nLesozag != value)
                {
                    _nLesozag = value;
                    OnPropertyChanged("nLesozag");
                }
            }
        }
        private Nullable<int> _nLesozag;
    
        [DataMember]
        public Nullable<int> nSelhoz
        {
            get { return _nSelhoz; }
            set
            {
                if (_nSelhoz != value)
                {
                    _nSelhoz = value;
                    OnPropertyChanged("nSelhoz");
                }
            }
        }
        private Nullable<int> _nSelhoz;
    
        [DataMember]
        public Nullable<int> nGroz
        {
            get { return _nGroz; }
            set
            {
                if (_nGroz != value)
                {
                    _nGroz = value;
                    OnPropertyChanged("nGroz");
                }
            }
        }
        private Nullable<int> _nGroz;
    
        [DataMember]
        public Nullable<int> nNasel
        {
            get { return _nNasel; }
            set
            {
                if (_nNasel != value)
                {
                    _nNasel = value;
                    OnPropertyChanged("nNasel");
                }
            }
        }
        private Nullable<int> _nNasel;
    
        [DataMember]
        public Nullable<int> nNeobsl
        {
            get { return _nNeobsl; }
            set
            {
                if (_nNeobsl != value)
                {
                    _nNeobsl = value;
                    OnPropertyChanged("nNeobsl");
                }
            }
        }
        private Nullable<int> _nNeobsl;
    
        /// <summary>
        /// Both null counts as unchanged. Null against any date, or two different dates, counts as
        /// a change.
        /// </summary>
        [DataMember]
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
    
        [DataMember]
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
    
        [DataMember]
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
    
        [DataMember]
        public Nullable<bool> lNew
        {
            get { return _lNew; }
            set
            {
                if (_lNew != value)
                {
                    _lNew = value;
                    OnPropertyChanged("lNew");
                }
            }
        }
        private Nullable<bool> _lNew;

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public Prinad Prinad
        {
            get { return _prinad; }
            set
            {
                // Reference identity is compared, not value equality. A different instance with
                // the same id still goes through fixup and replaces the old reference.
                if (!ReferenceEquals(_prinad, value))
                {
                    // The old reference is passed to the fixup so this object can be removed from
                    // the old owner's collection and the old value can be recorded.
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    // No Modified state is set here directly. The state changes only through the
                    // key setter that FixupPrinad calls when the id differs.
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;
    
        [DataMember]
        public Ter Ter1
        {
            get { return _ter1; }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    // FixupTer1 keeps Ter1.avia_21_lhtehn and the ter key in step, in the same way
                    // FixupPrinad does for Prinad.
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;

        #endregion
    
        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are kept as they are, because a new or removed object must stay new or
        /// removed. Any other state becomes Modified. The state check does not look at
        /// ChangeTrackingEnabled.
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
        /// Raises only the notification. A reference change reaches the tracked state through the
        /// matching key property instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly, so subscribers have to go through the
        /// INotifyPropertyChanged interface to attach handlers.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// The tracker is serialized with the object. Its getter creates a tracker the first time
        /// it is read, so callers never receive null from it.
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
                // The handler is unhooked from the tracker being replaced, so that tracker no
                // longer calls into this object. The new tracker is then hooked, and a null
                // assignment leaves the object without a tracker until the getter creates a fresh
                // one.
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
        /// When the tracker moves to Deleted, both references are cleared. Their fixups take this
        /// object out of the related collections, so a deleted object does not stay reachable from
        /// its former owners.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Set only by the two serialization callbacks below. The key setters and Fixup methods
        /// read it to skip syncing while the object is only partly filled.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// DataContractSerializer calls this before it assigns any members, which turns off
        /// reference and key syncing for the whole read.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after every member has been read. Reading ChangeTracker creates a tracker if the
        /// stream did not hold one, and tracking is then switched on so later edits are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment goes through its setter and fixup, so both inverse collections are
        /// updated and, while tracking is on, the previous references are recorded.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Prinad = null;
            this.Ter1 = null;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps this object in the avia_21_lhtehn collection of exactly the current Prinad, copies
        /// Prinad.id into pri_kpri and records the reference change in the tracker.
        /// </summary>
        private void FixupPrinad(Prinad previousValue)
        {
            // The serializer restores both sides of the link and the key itself, so no syncing
            // happens during a read.
            if (IsDeserializing)
            {
                return;
            }
    
            // Contains is checked first so an object that is not in the old collection is not
            // removed again.
            if (previousValue != null && previousValue.avia_21_lhtehn.Contains(this))
            {
                previousValue.avia_21_lhtehn.Remove(this);
            }
    
            if (Prinad != null)
            {
                // Contains keeps the collection free of duplicate entries when the same Prinad is
                // assigned again.
                if (!Prinad.avia_21_lhtehn.Contains(this))
                {
                    Prinad.avia_21_lhtehn.Add(this);
                }
                // This goes through the pri_kpri setter, which records the old key and marks this
                // object Modified. Inside that setter Prinad.id equals the new value, so the
                // reference is not cleared again.
                if (pri_kpri != Prinad.id)
                {
                    pri_kpri = Prinad.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Assigning back the reference that was first recorded removes the stored entry,
                // so the object no longer counts that reference as changed. For example, with A
                // recorded, setting B and then A again finds A stored and removes it. Any other
                // assignment records previousValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && ChangeTracker.OriginalValues["Prinad"] == Prinad)
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                // A newly attached Prinad that is not yet tracked starts tracking, so later
                // changes to it are recorded along with this object's changes.
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupPrinad, applied to Ter1, the ter key and Ter1.avia_21_lhtehn.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_21_lhtehn.Contains(this))
            {
                previousValue.avia_21_lhtehn.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_21_lhtehn.Contains(this))
                {
                    Ter1.avia_21_lhtehn.Add(this);
                }
                // This goes through the ter setter, so the old key is recorded and the state
                // becomes Modified. Ter1.id already equals the new value there, so Ter1 stays set.
                if (ter != Ter1.id)
                {
                    ter = Ter1.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting Ter1 back to the reference that was first recorded removes the entry, so
                // that reference is no longer counted as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ChangeTracker.OriginalValues["Ter1"] == Ter1)
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // A newly attached Ter that is not yet tracked starts tracking, so its later
                // changes are recorded too.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        #endregion
    }
}
