/*
 * Holds one Leshoz record as a self-tracking entity: scalar and key properties, references to ALO,
 * Prinad, RNK, Ter, Zona and a parent Leshoz, and two collections of LeaseholderLeshoz. Each
 * setter that changes a scalar notifies listeners and, through OnPropertyChanged, moves the
 * ObjectChangeTracker state to Modified. Reference setters call a Fixup method that copies the
 * related entity's key into the matching key property, keeps the other side's collection in step
 * and records original values; key setters in turn drop a reference whose key no longer matches.
 * While IsDeserializing is true these fixups are skipped, and once deserialization ends tracking
 * is switched on. A change to the Deleted state clears the references and both LeaseholderLeshoz
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;


namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference is set, so the data contract serializer keeps object identity and allows cycles,
    /// such as this entity appearing again through its LeaseholderLeshoz items or its Parent chain.
    /// The KnownType list names the related entity types that may appear in a serialized graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Leshoz))]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(RNK))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(Zona))]
    [KnownType(typeof(Leshoz))]
    [KnownType(typeof(LeaseholderLeshoz))]
    public class Leshoz : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Примitive Properties
    
        /// <summary>
        /// Plain scalar pattern used by the simple properties below: assigning a different value
        /// stores it and calls OnPropertyChanged, which notifies and marks the entity Modified;
        /// assigning the value already held does nothing at all.
        /// </summary>
        [DataMember]
        public string cod_leshoz
        {
            get { return _cod_leshoz; }
            set
            {
                if (_cod_leshoz != value)
                {
                    _cod_leshoz = value;
                    OnPropertyChanged("cod_leshoz");
                }
            }
        }
        private string _cod_leshoz;
    
        [DataMember]
        public string cod_lesvo
        {
            get { return _cod_lesvo; }
            set
            {
                if (_cod_lesvo != value)
                {
                    _cod_lesvo = value;
                    OnPropertyChanged("cod_lesvo");
                }
            }
        }
        private string _cod_lesvo;
    
        /// <summary>
        /// Serialized under the name PrinadNew, because the string view PrinadOld takes the
        /// contract name Prinad. This decimal is the key behind the Prinad1 reference and is kept
        /// consistent with it from both directions.
        /// </summary>
        [DataMember(Name = "PrinadNew")]
        public decimal Prinad
        {
            get { return _prinad; }
            set
            {
                if (_prinad != value)
                {
                    // The old value is handed to the tracker before the field changes, while it is
                    // still available.
                    ChangeTracker.RecordOriginalValue("Prinad", _prinad);
                    // During deserialization the key and the reference arrive as separate members,
                    // so the mismatch check is skipped to avoid dropping a reference that is still
                    // being filled in.
                    if (!IsDeserializing)
                    {
                        // A Prinad1 whose pri_kpri differs from the new key is dropped, so the
                        // reference can never point at a different row than the key; the drop runs
                        // FixupPrinad1 with the old reference.
                        if (this.Prinad1 != null && this.Prinad1.pri_kpri != value)
                        {
                            this.Prinad1 = null;
                        }
                    }
                    _prinad = value;
                    OnPropertyChanged("Prinad");
                }
            }
        }
        private decimal _prinad;
    
        [DataMember]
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
    
        /// <summary>
        /// Nullable key for Zona, following the same pattern as Prinad; assigning null also drops
        /// the Zona reference whenever Zona's zon_kod is not null, because the two then compare
        /// unequal.
        /// </summary>
        [DataMember]
        public Nullable<decimal> zon_kod
        {
            get { return _zon_kod; }
            set
            {
                if (_zon_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("zon_kod", _zon_kod);
                    if (!IsDeserializing)
                    {
                        if (this.Zona != null && this.Zona.zon_kod != value)
                        {
                            this.Zona = null;
                        }
                    }
                    _zon_kod = value;
                    OnPropertyChanged("zon_kod");
                }
            }
        }
        private Nullable<decimal> _zon_kod;
    
        [DataMember]
        public Nullable<decimal> LookRoundArea
        {
            get { return _lookRoundArea; }
            set
            {
                if (_lookRoundArea != value)
                {
                    _lookRoundArea = value;
                    OnPropertyChanged("LookRoundArea");
                }
            }
        }
        private Nullable<decimal> _lookRoundArea;
    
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
        public Nullable<bool> IsBaikal
        {
            get { return _isBaikal; }
            set
            {
                if (_isBaikal != value)
                {
                    _isBaikal = value;
                    OnPropertyChanged("IsBaikal");
                }
            }
        }
        private Nullable<bool> _isBaikal;
    
        /// <summary>
        /// Primary key, used by Equals and GetHashCode and copied into ParentId of other rows by
        /// their FixupParent. Unlike the foreign keys it records no original value and drops no
        /// reference.
        /// </summary>
        [DataMember]
        public System.Guid LeshozId
        {
            get { return _leshozId; }
            set
            {
                if (_leshozId != value)
                {
                    // Example: an entity whose tracking is enabled in state Unchanged or Modified
                    // throws on any new LeshozId, while one built with tracking off, or tracked in
                    // state Added, can take any value. Assigning the same value never reaches this
                    // check.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'LeshozId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _leshozId = value;
                    OnPropertyChanged("LeshozId");
                }
            }
        }
        private System.Guid _leshozId;
    
        /// <summary>
        /// Nullable key for ALO, checked against ALO.AloId like the other key properties and
        /// written back by FixupALO whenever ALO is set.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> AloId
        {
            get { return _aloId; }
            set
            {
                if (_aloId != value)
                {
                    ChangeTracker.RecordOriginalValue("AloId", _aloId);
                    if (!IsDeserializing)
                    {
                        // Example: ALO is set with AloId g and AloId is then assigned h. ALO is
                        // set to null here, FixupALO sets AloId to null through this same setter,
                        // and when control returns the outer call stores h, so the entity ends
                        // with no ALO and AloId h.
                        if (this.ALO != null && this.ALO.AloId != value)
                        {
                            this.ALO = null;
                        }
                    }
                    _aloId = value;
                    OnPropertyChanged("AloId");
                }
            }
        }
        private Nullable<System.Guid> _aloId;
    
        [DataMember]
        public short Year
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
        private short _year;
    
        /// <summary>
        /// Non-nullable key for Ter; assigning a value that differs from Ter.TerId drops the Ter
        /// reference, as with the other keys.
        /// </summary>
        [DataMember]
        public System.Guid TerId
        {
            get { return _terId; }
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
        private System.Guid _terId;
    
        /// <summary>
        /// Nullable key for RNK, kept in step by FixupRNK the same way AloId is kept by FixupALO,
        /// including the nested reset to null when a mismatched RNK is dropped.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> RnkId
        {
            get { return _rnkId; }
            set
            {
                if (_rnkId != value)
                {
                    ChangeTracker.RecordOriginalValue("RnkId", _rnkId);
                    if (!IsDeserializing)
                    {
                        if (this.RNK != null && this.RNK.RnkId != value)
                        {
                            this.RNK = null;
                        }
                    }
                    _rnkId = value;
                    OnPropertyChanged("RnkId");
                }
            }
        }
        private Nullable<System.Guid> _rnkId;
    
        [DataMember]
        public string cod_leshoz_1lo
        {
            get { return _cod_leshoz_1lo; }
            set
            {
                if (_cod_leshoz_1lo != value)
                {
                    _cod_leshoz_1lo = value;
                    OnPropertyChanged("cod_leshoz_1lo");
                }
            }
        }
        private string _cod_leshoz_1lo;
    
        [DataMember]
        public string cod_lesvo_1lo
        {
            get { return _cod_lesvo_1lo; }
            set
            {
                if (_cod_lesvo_1lo != value)
                {
                    _cod_lesvo_1lo = value;
                    OnPropertyChanged("cod_lesvo_1lo");
                }
            }
        }
        private string _cod_lesvo_1lo;
    
        [DataMember]
        public string kod_LV_unikalniy
        {
            get { return _kod_LV_unikalniy; }
            set
            {
                if (_kod_LV_unikalniy != value)
                {
                    _kod_LV_unikalniy = value;
                    OnPropertyChanged("kod_LV_unikalniy");
                }
            }
        }
        private string _kod_LV_unikalniy;
    
        /// <summary>
        /// Self-reference key, matched against Parent.LeshozId, so one Leshoz can name another
        /// Leshoz as its parent.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> ParentId
        {
            get { return _parentId; }
            set
            {
                if (_parentId != value)
                {
                    ChangeTracker.RecordOriginalValue("ParentId", _parentId);
                    if (!IsDeserializing)
                    {
                        if (this.Parent != null && this.Parent.LeshozId != value)
                        {
                            this.Parent = null;
                        }
                    }
                    _parentId = value;
                    OnPropertyChanged("ParentId");
                }
            }
        }
        private Nullable<System.Guid> _parentId;
    
        /// <summary>
        /// Nullable key paired with the second Prinad reference, Prinad11, not with Prinad1; on the
        /// Prinad side this row is held in the Leshoz1 collection rather than Leshoz.
        /// </summary>
        [DataMember]
        public Nullable<decimal> ParentPrinad
        {
            get { return _parentPrinad; }
            set
            {
                if (_parentPrinad != value)
                {
                    ChangeTracker.RecordOriginalValue("ParentPrinad", _parentPrinad);
                    if (!IsDeserializing)
                    {
                        if (this.Prinad11 != null && this.Prinad11.pri_kpri != value)
                        {
                            this.Prinad11 = null;
                        }
                    }
                    _parentPrinad = value;
                    OnPropertyChanged("ParentPrinad");
                }
            }
        }
        private Nullable<decimal> _parentPrinad;
    
        [DataMember]
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }
        private bool _isActive;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Reference setters compare by reference, not Equals, so assigning a different instance
        /// with the same AloId still runs the fixup. The field is written before FixupALO runs,
        /// because the fixup reads the new value through the property and receives the old one as
        /// previousValue; OnNavigationPropertyChanged then notifies without touching the state.
        /// </summary>
        [DataMember]
        public Data.Galretia.Model.Old.ALO ALO
        {
            get { return _aLO; }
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
        private Data.Galretia.Model.Old.ALO _aLO;
    
        /// <summary>
        /// First Prinad reference, paired with the Prinad key; FixupPrinad1 keeps this row in
        /// Prinad1.Leshoz.
        /// </summary>
        [DataMember]
        public Data.Galretia.Model.Old.Prinad Prinad1
        {
            get { return _prinad1; }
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
        private Data.Galretia.Model.Old.Prinad _prinad1;
    
        /// <summary>
        /// Reference paired with RnkId; FixupRNK keeps this row in RNK.Leshoz.
        /// </summary>
        [DataMember]
        public Data.Galretia.Model.Old.RNK RNK
        {
            get { return _rNK; }
            set
            {
                if (!ReferenceEquals(_rNK, value))
                {
                    var previousValue = _rNK;
                    _rNK = value;
                    FixupRNK(previousValue);
                    OnNavigationPropertyChanged("RNK");
                }
            }
        }
        private Data.Galretia.Model.Old.RNK _rNK;
    
        /// <summary>
        /// Reference paired with TerId; FixupTer updates only this side.
        /// </summary>
        [DataMember]
        public Data.Galretia.Model.Old.Ter Ter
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
        private Data.Galretia.Model.Old.Ter _ter;
    
        /// <summary>
        /// Reference paired with zon_kod; FixupZona keeps this row in Zona.Leshoz.
        /// </summary>
        [DataMember]
        public Data.Galretia.Model.Old.Zona Zona
        {
            get { return _zona; }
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
        private Data.Galretia.Model.Old.Zona _zona;
    
        /// <summary>
        /// Parent row of the same type, paired with ParentId; FixupParent updates only this side.
        /// </summary>
        [DataMember]
        public Data.Galretia.Model.Old.Leshoz Parent
        {
            get { return _parent; }
            set
            {
                if (!ReferenceEquals(_parent, value))
                {
                    var previousValue = _parent;
                    _parent = value;
                    FixupParent(previousValue);
                    OnNavigationPropertyChanged("Parent");
                }
            }
        }
        private Data.Galretia.Model.Old.Leshoz _parent;
    
        /// <summary>
        /// Second Prinad reference, paired with ParentPrinad; FixupPrinad11 keeps this row in
        /// Prinad11.Leshoz1.
        /// </summary>
        [DataMember]
        public Data.Galretia.Model.Old.Prinad Prinad11
        {
            get { return _prinad11; }
            set
            {
                if (!ReferenceEquals(_prinad11, value))
                {
                    var previousValue = _prinad11;
                    _prinad11 = value;
                    FixupPrinad11(previousValue);
                    OnNavigationPropertyChanged("Prinad11");
                }
            }
        }
        private Data.Galretia.Model.Old.Prinad _prinad11;
    
        /// <summary>
        /// The getter creates the collection on first read and hooks FixupLeaseholderLeshoz, so
        /// reading never returns null and every add or remove goes through the fixup. Replacing the
        /// whole collection is allowed only while tracking is off; the handler moves from the old
        /// instance to the new one so the old one stops affecting this entity. Assigning null is
        /// accepted, and the next read then creates a fresh empty collection.
        /// </summary>
        [DataMember]
        public TrackableCollection<Data.Galretia.Model.Old.LeaseholderLeshoz> LeaseholderLeshoz
        {
            get
            {
                if (_leaseholderLeshoz == null)
                {
                    _leaseholderLeshoz = new TrackableCollection<Data.Galretia.Model.Old.LeaseholderLeshoz>();
                    _leaseholderLeshoz.CollectionChanged += FixupLeaseholderLeshoz;
                }
                return _leaseholderLeshoz;
            }
            set
            {
                if (!ReferenceEquals(_leaseholderLeshoz, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_leaseholderLeshoz != null)
                    {
                        _leaseholderLeshoz.CollectionChanged -= FixupLeaseholderLeshoz;
                    }
                    _leaseholderLeshoz = value;
                    if (_leaseholderLeshoz != null)
                    {
                        _leaseholderLeshoz.CollectionChanged += FixupLeaseholderLeshoz;
                    }
                    OnNavigationPropertyChanged("LeaseholderLeshoz");
                }
            }
        }
        private TrackableCollection<Data.Galretia.Model.Old.LeaseholderLeshoz> _leaseholderLeshoz;
    
        /// <summary>
        /// Second collection of the same item type, wired to FixupLeaseholderLeshoz1, whose items
        /// point back through their Leshoz1 reference rather than Leshoz; the same lazy creation
        /// and replacement rules apply.
        /// </summary>
        [DataMember]
        public TrackableCollection<Data.Galretia.Model.Old.LeaseholderLeshoz> LeaseholderLeshoz1
        {
            get
            {
                if (_leaseholderLeshoz1 == null)
                {
                    _leaseholderLeshoz1 = new TrackableCollection<Data.Galretia.Model.Old.LeaseholderLeshoz>();
                    _leaseholderLeshoz1.CollectionChanged += FixupLeaseholderLeshoz1;
                }
                return _leaseholderLeshoz1;
            }
            set
            {
                if (!ReferenceEquals(_leaseholderLeshoz1, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_leaseholderLeshoz1 != null)
                    {
                        _leaseholderLeshoz1.CollectionChanged -= FixupLeaseholderLeshoz1;
                    }
                    _leaseholderLeshoz1 = value;
                    if (_leaseholderLeshoz1 != null)
                    {
                        _leaseholderLeshoz1.CollectionChanged += FixupLeaseholderLeshoz1;
                    }
                    OnNavigationPropertyChanged("LeaseholderLeshoz1");
                }
            }
        }
        private TrackableCollection<Data.Galretia.Model.Old.LeaseholderLeshoz> _leaseholderLeshoz1;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Any scalar change marks the entity Modified, except that Added and Deleted are left as
        /// they are, so editing a new or deleted entity does not turn it into an update.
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
        /// Navigation changes only notify and leave the state alone; when a fixup writes a key
        /// property, that key setter's OnPropertyChanged is what marks the entity Modified.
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
        /// Backing delegate for PropertyChanged; the explicit add and remove accessors route
        /// subscriptions here so both raise methods can invoke it directly and skip the call when
        /// nobody listens.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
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
    
        #region ChangeTracking Members
    
        /// <summary>
        /// Created on first read with the state-change handler attached, so every setter can use it
        /// without a null check. The setter moves the handler from the old tracker to the new one,
        /// so a tracker assigned by deserialization still triggers ClearNavigationProperties on
        /// delete; assigning null leaves the next read to create a fresh tracker.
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
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Runs when the tracker reports a change to Deleted and drops all references and
        /// collection items; through the fixups this also nulls the nullable keys and removes this
        /// row from the inverse collections on Prinad, RNK and Zona.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        #endregion
    
        #region Serialization & Deserialization Methods
    
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the fixups, the key
        /// setters and Equals read it so they do not act on a half-built graph.
        /// </summary>
        protected Boolean IsDeserializing { get; private set; }

        /// <summary>
        /// Called by the serializer before members are read, so the setters that follow store
        /// values as given without fixups or reference checks.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Called after members are read; tracking is switched on here, so an entity produced by
        /// deserialization records later edits from then on.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region Navigation Property ClearMethods

        /// <summary>
        /// Setting each reference to null goes through its setter and Fixup method, so keys and
        /// inverse collections follow; the two collections are emptied in place and keep their
        /// handlers attached. Prinad and TerId are non-nullable and keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.ALO = null;
            this.Prinad1 = null;
            this.RNK = null;
            this.Ter = null;
            this.Zona = null;
            this.Parent = null;
            this.Prinad11 = null;
            this.LeaseholderLeshoz.Clear();
            this.LeaseholderLeshoz1.Clear();
        }

        #endregion

        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Copies ALO.AloId into AloId, or sets AloId to null when ALO was cleared unless skipKeys
        /// is true. With tracking on it records the previous reference as the original, or removes
        /// the recorded original when the new reference is that same instance, so setting ALO away
        /// and back leaves no pending change for it. No inverse collection on ALO is updated here.
        /// </summary>
        private void FixupALO(ALO previousValue, Boolean skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (this.ALO != null)
            {
                this.AloId = this.ALO.AloId;
            }
            else if (!skipKeys)
            {
                this.AloId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // OriginalValues holds values typed as object, so == here is a reference
                // comparison, not Equals.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO") && (ChangeTracker.OriginalValues["ALO"] == this.ALO))
                {
                    ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
    
                // A newly attached ALO whose tracker is off has StartTracking called on it, so
                // tracking spreads across the graph from this entity.
                if (this.ALO != null && !this.ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.ALO.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Moves this row from the old Prinad's Leshoz collection to the new one's, checking
        /// Contains first so repeated calls from either side do not add or remove the row twice,
        /// then copies pri_kpri into Prinad. There is no skipKeys parameter and the key is
        /// non-nullable, so clearing Prinad1 leaves Prinad unchanged.
        /// </summary>
        private void FixupPrinad1(Prinad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Leshoz.Contains(this))
            {
                previousValue.Leshoz.Remove(this);
            }
    
            if (this.Prinad1 != null)
            {
                if (!this.Prinad1.Leshoz.Contains(this))
                {
                    this.Prinad1.Leshoz.Add(this);
                }
    
                // Example: attaching a Prinad whose pri_kpri is 3 sets Prinad to 3; the Prinad
                // setter then finds Prinad1.pri_kpri equal to 3 and keeps the reference.
                this.Prinad = this.Prinad1.pri_kpri;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad1") && (ChangeTracker.OriginalValues["Prinad1"] == this.Prinad1))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad1", previousValue);
                }
    
                if (this.Prinad1 != null && !this.Prinad1.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Prinad1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupPrinad1 for RNK and its Leshoz collection, but RnkId is nullable, so
        /// clearing RNK also nulls RnkId unless skipKeys is true.
        /// </summary>
        private void FixupRNK(RNK previousValue, Boolean skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Leshoz.Contains(this))
            {
                previousValue.Leshoz.Remove(this);
            }
    
            if (this.RNK != null)
            {
                if (!this.RNK.Leshoz.Contains(this))
                {
                    this.RNK.Leshoz.Add(this);
                }
    
                this.RnkId = this.RNK.RnkId;
            }
            else if (!skipKeys)
            {
                this.RnkId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("RNK") && (ChangeTracker.OriginalValues["RNK"] == this.RNK))
                {
                    ChangeTracker.OriginalValues.Remove("RNK");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("RNK", previousValue);
                }
    
                if (this.RNK != null && !this.RNK.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.RNK.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Copies Ter.TerId into TerId when a Ter is set. No inverse collection is updated, and
        /// since TerId is a non-nullable Guid, clearing Ter leaves TerId at its last value.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (this.Ter != null)
            {
                this.TerId = this.Ter.TerId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter") && (ChangeTracker.OriginalValues["Ter"] == this.Ter))
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
    
                if (this.Ter != null && !this.Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Ter.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupRNK, applied to Zona, its Leshoz collection and the zon_kod key.
        /// </summary>
        private void FixupZona(Zona previousValue, Boolean skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Leshoz.Contains(this))
            {
                previousValue.Leshoz.Remove(this);
            }
    
            if (this.Zona != null)
            {
                if (!this.Zona.Leshoz.Contains(this))
                {
                    this.Zona.Leshoz.Add(this);
                }
    
                this.zon_kod = this.Zona.zon_kod;
            }
            else if (!skipKeys)
            {
                this.zon_kod = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zona") && (ChangeTracker.OriginalValues["Zona"] == this.Zona))
                {
                    ChangeTracker.OriginalValues.Remove("Zona");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Zona", previousValue);
                }
    
                if (this.Zona != null && !this.Zona.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Zona.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Links to another Leshoz by copying Parent.LeshozId into ParentId; the parent keeps no
        /// collection of children here, so only this side changes. Clearing Parent nulls ParentId
        /// unless skipKeys is true.
        /// </summary>
        private void FixupParent(Leshoz previousValue, Boolean skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (this.Parent != null)
            {
                this.ParentId = this.Parent.LeshozId;
            }
            else if (!skipKeys)
            {
                this.ParentId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Parent") && (ChangeTracker.OriginalValues["Parent"] == this.Parent))
                {
                    ChangeTracker.OriginalValues.Remove("Parent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Parent", previousValue);
                }
    
                if (this.Parent != null && !this.Parent.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Parent.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Works like FixupRNK but against Prinad's Leshoz1 collection and the ParentPrinad key, so
        /// one Prinad can hold this row in Leshoz through Prinad1 and in Leshoz1 through Prinad11
        /// at the same time.
        /// </summary>
        private void FixupPrinad11(Prinad previousValue, Boolean skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Leshoz1.Contains(this))
            {
                previousValue.Leshoz1.Remove(this);
            }
    
            if (this.Prinad11 != null)
            {
                if (!this.Prinad11.Leshoz1.Contains(this))
                {
                    this.Prinad11.Leshoz1.Add(this);
                }
    
                this.ParentPrinad = this.Prinad11.pri_kpri;
            }
            else if (!skipKeys)
            {
                this.ParentPrinad = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad11") && (ChangeTracker.OriginalValues["Prinad11"] == this.Prinad11))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad11");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad11", previousValue);
                }
    
                if (this.Prinad11 != null && !this.Prinad11.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Prinad11.StartTracking();
                }
            }
        }

        /// <summary>
        /// Handler for CollectionChanged on LeaseholderLeshoz. Added items get their Leshoz
        /// reference pointed here and, with tracking on, are started and recorded as additions; a
        /// Replace supplies both lists and is handled as an addition followed by a removal.
        /// </summary>
        private void FixupLeaseholderLeshoz(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Move only reorders items, so no reference or tracking record changes.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (LeaseholderLeshoz item in e.NewItems)
                {
                    item.Leshoz = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("LeaseholderLeshoz", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (LeaseholderLeshoz item in e.OldItems)
                {
                    // An item removed here may already belong to another Leshoz; its reference is
                    // cleared only if it still points at this one, so it is not detached from a
                    // new owner.
                    if (ReferenceEquals(item.Leshoz, this))
                    {
                        item.Leshoz = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("LeaseholderLeshoz", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same as FixupLeaseholderLeshoz for the second collection, using each item's Leshoz1
        /// reference and recording changes under the name LeaseholderLeshoz1.
        /// </summary>
        private void FixupLeaseholderLeshoz1(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (LeaseholderLeshoz item in e.NewItems)
                {
                    item.Leshoz1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("LeaseholderLeshoz1", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (LeaseholderLeshoz item in e.OldItems)
                {
                    if (ReferenceEquals(item.Leshoz1, this))
                    {
                        item.Leshoz1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("LeaseholderLeshoz1", item);
                    }
                }
            }
        }

        #endregion

        #region Equality
    
        /// <summary>
        /// Two Leshoz objects are equal when their LeshozId values match, so separately loaded
        /// instances of the same row compare equal. While deserializing, LeshozId may not be read
        /// yet, so plain reference equality is used instead; a non-Leshoz or null argument also
        /// falls back to the base comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Leshoz;
            if (other == null || IsDeserializing)
                   return base.Equals(obj);

            return (this.LeshozId == other.LeshozId);
        }
    
        /// <summary>
        /// Uses only LeshozId, matching Equals, so equal entities always share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return LeshozId.GetHashCode();
        }
        #endregion

        #region Additional Properties

        /// <summary>
        /// Has no DataMember, so it is not part of the serialized contract, and its auto-property
        /// raises no notification and leaves the tracker state alone.
        /// </summary>
        [Torsalin.Common.Attributes.NotVisibleForAuditAttribute(true)]
        public string NameLeshoz { get; set; }

        /// <summary>
        /// Развертка в строку значения поля Prinad
        /// Имя свойства переименовано в имя свойства в веб-модели
        /// </summary>
        [DataMember(Name = "Prinad")]
        [Torsalin.Common.Attributes.NotVisibleForAuditAttribute(true)]
        public string PrinadOld
        {
            // Formats with the current culture, so the text form depends on the thread's culture
            // settings, such as the decimal separator.
            get
            {
                return this.Prinad.ToString();
            }
            set
            {
                // decimal.Parse uses the current culture and throws on null or non-numeric text; a
                // parsed value goes through the Prinad setter, so it may drop Prinad1 and mark the
                // entity Modified.
                this.Prinad = decimal.Parse(value);
            }
        }

        /// <summary>
        /// Serialized collection with a private setter and no lazy creation, so it stays null
        /// unless assigned inside the class or filled by the serializer.
        /// </summary>
        [DataMember]
        [Torsalin.Common.Attributes.NotVisibleForAuditAttribute(true)]
        public TrackableCollection<Fires> Fires { get; private set; }

        #endregion 
    }
}
