/*
 * Holds one self-tracking row: a string key, a date, several nullable decimal and integer values,
 * and two references, Dolg and LS, each mirrored by a foreign-key field (id_dolg, id_ls). Every
 * setter raises PropertyChanged, and scalar setters also move the change tracker to Modified.
 * Reference setters run a fixup that copies the referenced key into the foreign-key field, records
 * the previous reference as an original value and starts tracking on the newly linked object.
 * Writing a foreign key that no longer matches the current reference drops that reference. While a
 * serializer fills the object, IsDeserializing keeps all fixups idle, and OnDeserializedMethod
 * then switches change tracking on.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep shared references and cycles, so
    /// an object reached through two paths comes back as one instance; the KnownType list names the
    /// types allowed in the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(DinLS))]
    [KnownType(typeof(Dolg))]
    [KnownType(typeof(LS))]
    public class DinLS : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // The key is frozen once tracked: with tracking on and any state other than
                    // Added, a different id throws, while an untracked or Added object may take a
                    // new id.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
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
        public int id_dolg
        {
            get { return _id_dolg; }
            set
            {
                if (_id_dolg != value)
                {
                    // The old key goes to RecordOriginalValue before it is overwritten, so the
                    // tracker receives the value being replaced.
                    ChangeTracker.RecordOriginalValue("id_dolg", _id_dolg);
                    // While the serializer is filling members the reference may not be set yet, so
                    // no mismatch check is made then.
                    if (!IsDeserializing)
                    {
                        // A linked Dolg with a different id no longer fits the key and is cleared;
                        // e.g. Dolg.id 5 and id_dolg set to 7 ends with Dolg null and id_dolg 7,
                        // because FixupDolg does not write id_dolg when Dolg is null.
                        if (Dolg != null && Dolg.id != value)
                        {
                            Dolg = null;
                        }
                    }
                    _id_dolg = value;
                    OnPropertyChanged("id_dolg");
                }
            }
        }
        private int _id_dolg;
    
        [DataMember]
        public string id_ls
        {
            get { return _id_ls; }
            set
            {
                if (_id_ls != value)
                {
                    // Same pattern as id_dolg: record the old key, then drop LS if its id differs;
                    // dropping it runs FixupLS, which takes this row out of the old LS.DinLS
                    // collection.
                    ChangeTracker.RecordOriginalValue("id_ls", _id_ls);
                    if (!IsDeserializing)
                    {
                        if (LS != null && LS.id != value)
                        {
                            LS = null;
                        }
                    }
                    _id_ls = value;
                    OnPropertyChanged("id_ls");
                }
            }
        }
        private string _id_ls;
    
        [DataMember]
        public Nullable<decimal> nKlass
        {
            get { return _nKlass; }
            set
            {
                if (_nKlass != value)
                {
                    _nKlass = value;
                    OnPropertyChanged("nKlass");
                }
            }
        }
        private Nullable<decimal> _nKlass;
    
        [DataMember]
        public Nullable<decimal> nNadbavka
        {
            get { return _nNadbavka; }
            set
            {
                if (_nNadbavka != value)
                {
                    _nNadbavka = value;
                    OnPropertyChanged("nNadbavka");
                }
            }
        }
        private Nullable<decimal> _nNadbavka;
    
        [DataMember]
        public Nullable<int> nTypeNadbavka
        {
            get { return _nTypeNadbavka; }
            set
            {
                if (_nTypeNadbavka != value)
                {
                    _nTypeNadbavka = value;
                    OnPropertyChanged("nTypeNadbavka");
                }
            }
        }
        private Nullable<int> _nTypeNadbavka;
    
        [DataMember]
        public Nullable<decimal> nSevern
        {
            get { return _nSevern; }
            set
            {
                if (_nSevern != value)
                {
                    _nSevern = value;
                    OnPropertyChanged("nSevern");
                }
            }
        }
        private Nullable<decimal> _nSevern;
    
        [DataMember]
        public Nullable<decimal> nDopolnit
        {
            get { return _nDopolnit; }
            set
            {
                if (_nDopolnit != value)
                {
                    _nDopolnit = value;
                    OnPropertyChanged("nDopolnit");
                }
            }
        }
        private Nullable<decimal> _nDopolnit;
    
        [DataMember]
        public Nullable<int> nTypeDopolnit
        {
            get { return _nTypeDopolnit; }
            set
            {
                if (_nTypeDopolnit != value)
                {
                    _nTypeDopolnit = value;
                    OnPropertyChanged("nTypeDopolnit");
                }
            }
        }
        private Nullable<int> _nTypeDopolnit;
    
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
        public string alo_bzo
        {
            get { return _alo_bzo; }
            set
            {
                if (_alo_bzo != value)
                {
                    _alo_bzo = value;
                    OnPropertyChanged("alo_bzo");
                }
            }
        }
        private string _alo_bzo;

        #endregion

        #region Equality

        /// <summary>
        /// Two DinLS objects are equal when they share a non-null id; if obj is not a DinLS, this
        /// object is mid-deserialization or id is null, reference equality is used, so unkeyed
        /// objects never match each other.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as DinLS;
            if (other == null || IsDeserializing || id == null)
            {
                return base.Equals(obj);
            }
            return id.Equals(other.id);
        }

        /// <summary>
        /// Agrees with Equals: a null id falls back to the reference hash, otherwise the id's hash
        /// is used, so objects with equal ids hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            if (id == null)
            {
                return base.GetHashCode();
            }
            return id.GetHashCode();
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Compared by reference, so assigning a different instance counts as a change even if it
        /// equals the current one; the field is set before FixupDolg, which reads the new value
        /// through Dolg and gets the old one as previousValue.
        /// </summary>
        [DataMember]
        public Dolg Dolg
        {
            get { return _dolg; }
            set
            {
                if (!ReferenceEquals(_dolg, value))
                {
                    var previousValue = _dolg;
                    _dolg = value;
                    FixupDolg(previousValue);
                    OnNavigationPropertyChanged("Dolg");
                }
            }
        }
        private Dolg _dolg;
    
        /// <summary>
        /// Same order as Dolg: store the new reference, then let FixupLS adjust collections and
        /// keys with the old reference in hand.
        /// </summary>
        [DataMember]
        public LS LS
        {
            get { return _lS; }
            set
            {
                if (!ReferenceEquals(_lS, value))
                {
                    var previousValue = _lS;
                    _lS = value;
                    FixupLS(previousValue);
                    OnNavigationPropertyChanged("LS");
                }
            }
        }
        private LS _lS;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Any state other than Added or Deleted becomes Modified; an Added object stays a pending
        /// insert and a Deleted one stays a pending delete. The event is raised afterwards in every
        /// case.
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
        /// Raises the event only, so a reference change by itself leaves the state alone; the key
        /// writes its fixup makes go through OnPropertyChanged and do mark it.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Explicit implementation: handlers attach only through an INotifyPropertyChanged
        /// reference and are stored in the private _propertyChanged event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Created on first read and wired to HandleObjectStateChanging; the setter moves that
        /// subscription from the old tracker to the new one, so a tracker supplied by
        /// deserialization still clears references on delete.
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
        /// On the way to Deleted both references are set to null, which through FixupLS also
        /// removes this row from its LS.DinLS collection.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region NotifyObjects
    
        /// <summary>
        /// True between OnDeserializingMethod and OnDeserializedMethod; fixups, key-mismatch checks
        /// and Equals read it to stay inactive while members arrive.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// The flag is cleared before tracking is enabled, so edits made after loading are recorded
        /// and fixups run again.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Shaped as an ObjectStateChanging handler so it can be attached to another object's
        /// tracker; when that object moves to Deleted, this row is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Each null goes through the normal setter, so fixups and original-value records run;
        /// id_dolg and id_ls keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Dolg = null;
            LS = null;
        }
    
        /// <summary>
        /// When a Dolg is set, Dolg.id is copied into id_dolg; that setter then sees a matching id
        /// and keeps the reference. No collection on Dolg is touched. With tracking on, returning
        /// to the recorded original reference removes the record instead of adding one: A to B
        /// records A, and B back to A removes the entry.
        /// </summary>
        private void FixupDolg(Dolg previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Dolg != null)
            {
                if (id_dolg != Dolg.id)
                {
                    id_dolg = Dolg.id;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Dolg")
                    && ChangeTracker.OriginalValues["Dolg"] == Dolg)
                {
                    ChangeTracker.OriginalValues.Remove("Dolg");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Dolg", previousValue);
                }
                if (Dolg != null && !Dolg.ChangeTracker.ChangeTrackingEnabled)
                {
                    Dolg.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Keeps both sides in step: the row leaves previousValue.DinLS and joins LS.DinLS, each
        /// guarded by Contains so it is neither added twice nor removed when absent, and then id_ls
        /// is taken from LS.id.
        /// </summary>
        private void FixupLS(LS previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.DinLS.Contains(this))
            {
                previousValue.DinLS.Remove(this);
            }
    
            if (LS != null)
            {
                if (!LS.DinLS.Contains(this))
                {
                    LS.DinLS.Add(this);
                }
                if (id_ls != LS.id)
                {
                    id_ls = LS.id;
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("LS")
                    && ChangeTracker.OriginalValues["LS"] == LS)
                {
                    ChangeTracker.OriginalValues.Remove("LS");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("LS", previousValue);
                }
                // A newly linked LS that is not tracking yet is switched on through StartTracking,
                // so both ends of the link are tracked together.
                if (LS != null && !LS.ChangeTracker.ChangeTrackingEnabled)
                {
                    LS.StartTracking();
                }
            }
        }

        #endregion

    }
}
