/*
 * Defines a serializable entity whose scalar fields are mostly paired nullable counts and decimal
 * amounts plus a year, with three string keys mirrored by references to ALO, Prinad and Ter
 * objects. Each property setter ignores an unchanged value; otherwise it stores the new value and
 * raises PropertyChanged, and scalar setters also go through OnPropertyChanged, which can mark the
 * object Modified. Setting a reference runs a fixup that moves this object between the related
 * objects' avia_5 collections, copies the related id into the matching key string and records the
 * previous reference with the tracker. Setting a key string to an id that differs from the current
 * reference's id drops that reference, so keys and references stay in step from either side.
 * During data-contract deserialization the fixups and reference dropping are suspended, and
 * tracking is switched on once the object has been read.
 */
#pragma warning disable 1591

namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true makes the data-contract serializer write each instance once and refer back
    /// to it, which the two-way links between this object and the avia_5 collections of its related
    /// objects rely on; the KnownType attributes let the serializer accept the three related types
    /// in the graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(ALO))]
    public class avia_5 : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields; _pri_kpri, _ter and _alo hold the same ids that the Prinad, Ter1 and
        /// ALO1 references carry, and the setters and fixups below keep each pair matched.
        /// </summary>
        private string _id;
        private string _pri_kpri;
        private string _ter;
        private string _alo;
        private int? _nKolLzag;
        private decimal? _nPlLzag;
        private int? _nKolShpal;
        private decimal? _nPlShpal;
        private int? _nKolGroz;
        private decimal? _nPlGroz;
        private int? _nKolEksp;
        private decimal? _nPlEksp;
        private int? _nKolMnas;
        private decimal? _nPlMnas;
        private int? _nKolMps;
        private decimal? _nPlMps;
        private int? _nKolNev;
        private decimal? _nPlNev;
        private int? _nKolLp;
        private decimal? _nPlLp;
        private int? _nKolProch;
        private decimal? _nPlProch;
        private int? _nKolGran;
        private decimal? _nPlGran;
        /// <summary>
        /// Unlike the other numeric fields this one is not nullable, so a new object starts with a
        /// year of 0.
        /// </summary>
        private decimal _nYear;
        private int? _nKolCat;
        private decimal? _nPlCat;
    
        /// <summary>
        /// Key property: once tracking is on, it can change only while the state is Added; any
        /// other state throws before the value is stored, and no original value is recorded for it.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // Equal strings skip the whole block, so assigning the id the object already holds
                // never throws, even on a tracked Modified object.
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
    
        /// <summary>
        /// Key for the Prinad reference; the old value is handed to the tracker before anything
        /// else changes.
        /// </summary>
        [DataMember]
        public string pri_kpri
        {
            get { return _pri_kpri; }
            set
            {
                if (_pri_kpri != value)
                {
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // While deserializing, the reference is left untouched, so the order in which
                    // members are read cannot drop a reference that belongs with this key.
                    if (!IsDeserializing)
                    {
                        // A Prinad whose id differs from the new key is dropped, which runs
                        // FixupPrinad with a null reference and removes this object from that
                        // Prinad's avia_5; when FixupPrinad itself writes Prinad.id here, the ids
                        // match and the reference is kept.
                        if (Prinad != null && Prinad.id != value)
                        {
                            Prinad = null;
                        }
                    }
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }
    
        /// <summary>
        /// Key for Ter1, kept in step the same way as pri_kpri: a differing id drops Ter1, while
        /// the matching id written by FixupTer1 leaves it in place.
        /// </summary>
        [DataMember]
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
                            Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
    
        /// <summary>
        /// Key for ALO1, handled like pri_kpri and ter, with FixupALO1 as the counterpart that
        /// writes it.
        /// </summary>
        [DataMember]
        public string alo
        {
            get { return _alo; }
            set
            {
                if (_alo != value)
                {
                    ChangeTracker.RecordOriginalValue("alo", _alo);
                    if (!IsDeserializing)
                    {
                        if (ALO1 != null && ALO1.id != value)
                        {
                            ALO1 = null;
                        }
                    }
                    _alo = value;
                    OnPropertyChanged("alo");
                }
            }
        }
    
        /// <summary>
        /// The count and amount properties from here on share one pattern: no original value is
        /// recorded, and only a real change raises PropertyChanged and can move the state to
        /// Modified. Nullable comparison treats null to 0 as a change and null to null as no
        /// change.
        /// </summary>
        [DataMember]
        public int? nKolLzag
        {
            get { return _nKolLzag; }
            set
            {
                if (_nKolLzag != value)
                {
                    _nKolLzag = value;
                    OnPropertyChanged("nKolLzag");
                }
            }
        }
    
        /// <summary>
        /// Decimal comparison is by value, so assigning 1.0 when 1.00 is stored counts as no change
        /// and raises nothing.
        /// </summary>
        [DataMember]
        public decimal? nPlLzag
        {
            get { return _nPlLzag; }
            set
            {
                if (_nPlLzag != value)
                {
                    _nPlLzag = value;
                    OnPropertyChanged("nPlLzag");
                }
            }
        }
    
        [DataMember]
        public int? nKolShpal
        {
            get { return _nKolShpal; }
            set
            {
                if (_nKolShpal != value)
                {
                    _nKolShpal = value;
                    OnPropertyChanged("nKolShpal");
                }
            }
        }
    
        [DataMember]
        public decimal? nPlShpal
        {
            get { return _nPlShpal; }
            set
            {
                if (_nPlShpal != value)
                {
                    _nPlShpal = value;
                    OnPropertyChanged("nPlShpal");
                }
            }
        }
    
        [DataMember]
        public int? nKolGroz
        {
            get { return _nKolGroz; }
            set
            {
                if (_nKolGroz != value)
                {
                    _nKolGroz = value;
                    OnPropertyChanged("nKolGroz");
                }
            }
        }
    
        [DataMember]
        public decimal? nPlGroz
        {
            get { return _nPlGroz; }
            set
            {
                if (_nPlGroz != value)
                {
                    _nPlGroz = value;
                    OnPropertyChanged("nPlGroz");
                }
            }
        }
    
        [DataMember]
        public int? nKolEksp
        {
            get { return _nKolEksp; }
            set
            {
                if (_nKolEksp != value)
                {
                    _nKolEksp = value;
                    OnPropertyChanged("nKolEksp");
                }
            }
        }
    
        [DataMember]
        public decimal? nPlEksp
        {
            get { return _nPlEksp; }
            set
            {
                if (_nPlEksp != value)
                {
                    _nPlEksp = value;
                    OnPropertyChanged("nPlEksp");
                }
            }
        }
    
        [DataMember]
        public int? nKolMnas
        {
            get { return _nKolMnas; }
            set
            {
                if (_nKolMnas != value)
                {
                    _nKolMnas = value;
                    OnPropertyChanged("nKolMnas");
                }
            }
        }
    
        [DataMember]
        public decimal? nPlMnas
        {
            get { return _nPlMnas; }
            set
            {
                if (_nPlMnas != value)
                {
                    _nPlMnas = value;
                    OnPropertyChanged("nPlMnas");
                }
            }
        }
    
        [DataMember]
        public int? nKolMps
        {
            get { return _nKolMps; }
            set
            {
                if (_nKolMps != value)
                {
                    _nKolMps = value;
                    OnPropertyChanged("nKolMps");
                }
            }
        }
    
        [DataMember]
        public decimal? nPlMps
        {
            get { return _nPlMps; }
            set
            {
                if (_nPlMps != value)
                {
                    _nPlMps = value;
                    OnPropertyChanged("nPlMps");
                }
            }
        }
    
        [DataMember]
        public int? nKolNev
        {
            get { return _nKolNev; }
            set
            {
                if (_nKolNev != value)
                {
                    _nKolNev = value;
                    OnPropertyChanged("nKolNev");
                }
            }
        }
    
        [DataMember]
        public decimal? nPlNev
        {
            get { return _nPlNev; }
            set
            {
                if (_nPlNev != value)
                {
                    _nPlNev = value;
                    OnPropertyChanged("nPlNev");
                }
            }
        }
    
        [DataMember]
        public int? nKolLp
        {
            get { return _nKolLp; }
            set
            {
                if (_nKolLp != value)
                {
                    _nKolLp = value;
                    OnPropertyChanged("nKolLp");
                }
            }
        }
    
        [DataMember]
        public decimal? nPlLp
        {
            get { return _nPlLp; }
            set
            {
                if (_nPlLp != value)
                {
                    _nPlLp = value;
                    OnPropertyChanged("nPlLp");
                }
            }
        }
    
        [DataMember]
        public int? nKolProch
        {
            get { return _nKolProch; }
            set
            {
                if (_nKolProch != value)
                {
                    _nKolProch = value;
                    OnPropertyChanged("nKolProch");
                }
            }
        }
    
        [DataMember]
        public decimal? nPlProch
        {
            get { return _nPlProch; }
            set
            {
                if (_nPlProch != value)
                {
                    _nPlProch = value;
                    OnPropertyChanged("nPlProch");
                }
            }
        }
    
        [DataMember]
        public int? nKolGran
        {
            get { return _nKolGran; }
            set
            {
                if (_nKolGran != value)
                {
                    _nKolGran = value;
                    OnPropertyChanged("nKolGran");
                }
            }
        }
    
        [DataMember]
        public decimal? nPlGran
        {
            get { return _nPlGran; }
            set
            {
                if (_nPlGran != value)
                {
                    _nPlGran = value;
                    OnPropertyChanged("nPlGran");
                }
            }
        }
    
        /// <summary>
        /// Compared as a plain decimal; setting 0 on a new object raises nothing because the field
        /// already holds 0.
        /// </summary>
        [DataMember]
        public decimal nYear
        {
            get { return _nYear; }
            set
            {
                if (_nYear != value)
                {
                    _nYear = value;
                    OnPropertyChanged("nYear");
                }
            }
        }
    
        [DataMember]
        public int? nKolCat
        {
            get { return _nKolCat; }
            set
            {
                if (_nKolCat != value)
                {
                    _nKolCat = value;
                    OnPropertyChanged("nKolCat");
                }
            }
        }
    
        [DataMember]
        public decimal? nPlCat
        {
            get { return _nPlCat; }
            set
            {
                if (_nPlCat != value)
                {
                    _nPlCat = value;
                    OnPropertyChanged("nPlCat");
                }
            }
        }

        #region Navigation Properties
        private ALO _aLO1;
    
        /// <summary>
        /// The new reference is stored before FixupALO1 runs, so the fixup and the alo setter it
        /// calls already see the new object, while the previous one is passed along to be unlinked.
        /// Only a different instance counts as a change, since ReferenceEquals ignores any equality
        /// the type defines.
        /// </summary>
        [DataMember]
        public ALO ALO1
        {
            get { return _aLO1; }
            set
            {
                if (!ReferenceEquals(_aLO1, value))
                {
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    FixupALO1(previousValue);
                    // This notifies without touching the state; when the fixup writes a different
                    // id into alo, that setter is what marks the object Modified.
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }

        private Prinad _prinad;

        /// <summary>
        /// Same pattern as ALO1: store, fix up with the previous value, then notify.
        /// </summary>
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

        private Ter _ter1;

        /// <summary>
        /// Same pattern as ALO1, with FixupTer1 keeping ter and Ter1.avia_5 in step.
        /// </summary>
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
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Marks the object Modified on a scalar change unless it is Added or Deleted, so those
        /// states are kept; this happens whether or not ChangeTrackingEnabled is set. Example: an
        /// Unchanged object whose nKolGran goes from null to 3 becomes Modified, while an Added one
        /// stays Added.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Used by the reference setters: it only notifies and leaves the state as it is.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit interface implementation, so subscribers attach through an
        /// INotifyPropertyChanged reference; add and remove both forward to the private
        /// _propertyChanged event.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
    
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Created on first read and hooked to HandleObjectStateChanging, so touching any property
        /// yields a tracker without setup. The setter moves the handler from the old tracker to the
        /// new one, so a replaced tracker no longer clears this object's references, and after a
        /// null assignment the next read creates a fresh tracker.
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
        /// When the state is about to become Deleted, all three references are cleared, which
        /// through the fixups removes this object from each related object's avia_5 collection.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the key setters and
        /// the three fixups check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members are read: it leaves deserialization mode and turns tracking on,
        /// so from then on the id setter enforces its key rule and the fixups run normally.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each null goes through its setter, so each fixup unlinks this object and, with tracking
        /// on, records the removed reference as an original value.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ALO1 = null;
            Prinad = null;
            Ter1 = null;
        }
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Keeps both sides of the ALO link consistent and records the change; the Contains checks
        /// before Remove and Add keep the collection free of duplicates when the other side has
        /// already done its part.
        /// </summary>
        private void FixupALO1(ALO previousValue)
        {
            // Skipped while deserializing, so reading a reference neither edits the avia_5
            // collections nor rewrites the key string.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_5.Contains(this))
            {
                previousValue.avia_5.Remove(this);
            }
    
            if (ALO1 != null)
            {
                if (!ALO1.avia_5.Contains(this))
                {
                    ALO1.avia_5.Add(this);
                }
                // Because _aLO1 already holds the new object, the alo setter finds matching ids
                // and does not clear the reference it was called from.
                alo = ALO1.id;
            } 
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to the one stored as its original removes the entry,
                // so it no longer shows as changed; otherwise the previous reference is recorded.
                // Example: replacing A with B passes A to RecordOriginalValue; if A is kept as the
                // original, setting A again finds it and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO1") 
                    && ChangeTracker.OriginalValues["ALO1"] == ALO1)
                {
                    ChangeTracker.OriginalValues.Remove("ALO1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO1", previousValue);
                }
                // A newly attached related object that is not yet tracking is started, so its own
                // changes are recorded too.
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupALO1 for the Prinad link: unlink from the previous Prinad's avia_5,
        /// link to the new one, copy its id into pri_kpri, then record or drop the original value
        /// and start tracking on the new object.
        /// </summary>
        private void FixupPrinad(Prinad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_5.Contains(this))
            {
                previousValue.avia_5.Remove(this);
            }
    
            if (Prinad != null)
            {
                if (!Prinad.avia_5.Contains(this))
                {
                    Prinad.avia_5.Add(this);
                }
                pri_kpri = Prinad.id;
            } 
            if (ChangeTracker.ChangeTrackingEnabled)
            {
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
    
        /// <summary>
        /// Same steps as FixupALO1 for the Ter link, writing Ter1.id into ter; the ter setter sees
        /// matching ids and keeps Ter1.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_5.Contains(this))
            {
                previousValue.avia_5.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_5.Contains(this))
                {
                    Ter1.avia_5.Add(this);
                }
                // Written after the collection update, so by the time ter raises PropertyChanged
                // and marks the object Modified, Ter1.avia_5 already contains this object.
                ter = Ter1.id;
            } 
            if (ChangeTracker.ChangeTrackingEnabled)
            {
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

        #endregion
    }
}

#pragma warning restore 1591
