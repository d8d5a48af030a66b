/*
 * Holds one avia_21_Month record as a serializable, self-tracking object: a key id, plain values,
 * and two references, Prinad1 and Ter1, each paired with a string key column (pri_kpri and ter).
 * Every primitive setter ignores an equal value and otherwise calls OnPropertyChanged, which marks
 * the object Modified unless it is Added or Deleted, then raises PropertyChanged. Setting a
 * reference runs a fixup that moves this object between the related objects' avia_21_Month
 * collections, copies the related id into the key column and records the replaced reference in
 * ChangeTracker. The key-column setters in turn drop a reference whose id no longer matches, and
 * all of this linking is skipped while IsDeserializing is true.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// There are no comments for avia_21_Month in the schema.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(avia_21_Month))]
    [KnownType(typeof(Prinad1))]
    [KnownType(typeof(Ter1))]
    public class avia_21_Month : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for Property id in the schema.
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
                // Key guard: once tracking is enabled, id may change only in the Added state, so
                // an Unchanged or Modified object throws InvalidOperationException here and keeps
                // its old id. Equals and GetHashCode both read id, so a change also changes how
                // the object compares and hashes.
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
        /// There are no comments for Property cOKPO in the schema.
        /// </summary>
        [DataMember()]
        public string cOKPO
        {
            get
            {
                return _cOKPO;
            }
            set
            {
                // String != compares content, not instances, so assigning an equal string that is
                // a different object raises no event and leaves ChangeTracker.State as it was.
                if (_cOKPO != value)
                {
                    _cOKPO = value;
                    OnPropertyChanged("cOKPO");
                }
            }
        }
        private string _cOKPO;
    
        /// <summary>
        /// There are no comments for Property dDate in the schema.
        /// </summary>
        [DataMember()]
        public global::System.DateTime dDate
        {
            get
            {
                return _dDate;
            }
            set
            {
                // DateTime equality compares ticks only, so a value that differs from the stored
                // one just in Kind counts as equal and is neither stored nor reported.
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        private global::System.DateTime _dDate;
    
        /// <summary>
        /// There are no comments for Property cKod in the schema.
        /// </summary>
        [DataMember()]
        public int cKod
        {
            get
            {
                return _cKod;
            }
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
    
        /// <summary>
        /// There are no comments for Property ter in the schema.
        /// </summary>
        [DataMember()]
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
                    // The old key is handed to RecordOriginalValue before the reference check and
                    // before the field is written, so what is recorded is the value held before
                    // this assignment.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        // Outside deserialization a Ter1 whose id differs from the new key is
                        // dropped through the Ter1 setter, which takes this object out of that
                        // Ter1's avia_21_Month collection. Example: Ter1.id is "A" and ter is set
                        // to "B", so Ter1 ends null and ter is "B". When FixupTer1 itself writes
                        // ter = Ter1.id the ids match and Ter1 is kept.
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
    
        /// <summary>
        /// There are no comments for Property pri_kpri in the schema.
        /// </summary>
        [DataMember()]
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
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    if (!IsDeserializing)
                    {
                        // Same rule as for ter: a Prinad1 with another id is cleared while the old
                        // key is still stored, and because Prinad1 is then null, FixupPrinad1
                        // leaves pri_kpri alone and the new value below wins.
                        if (Prinad1 != null && Prinad1.id != value)
                        {
                            Prinad1 = null;
                        }
                    }
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }
        private string _pri_kpri;
    
        /// <summary>
        /// There are no comments for Property nKol in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<int> nKol
        {
            get
            {
                return _nKol;
            }
            set
            {
                // Lifted comparison on Nullable<int>: null against null counts as equal and raises
                // nothing, while null against 0 differs, so the value is stored and the object is
                // marked Modified.
                if (_nKol != value)
                {
                    _nKol = value;
                    OnPropertyChanged("nKol");
                }
            }
        }
        private Nullable<int> _nKol;
    
        /// <summary>
        /// There are no comments for Property nPl in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPl
        {
            get
            {
                return _nPl;
            }
            set
            {
                // Decimals compare by value, so assigning 1.0 over a stored 1.00 counts as
                // unchanged and the stored 1.00 keeps its scale.
                if (_nPl != value)
                {
                    _nPl = value;
                    OnPropertyChanged("nPl");
                }
            }
        }
        private Nullable<decimal> _nPl;
    
        /// <summary>
        /// There are no comments for Property nPl_Verh in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPl_Verh
        {
            get
            {
                return _nPl_Verh;
            }
            set
            {
                if (_nPl_Verh != value)
                {
                    _nPl_Verh = value;
                    OnPropertyChanged("nPl_Verh");
                }
            }
        }
        private Nullable<decimal> _nPl_Verh;
    
        /// <summary>
        /// There are no comments for Property nPl_podz in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPl_podz
        {
            get
            {
                return _nPl_podz;
            }
            set
            {
                if (_nPl_podz != value)
                {
                    _nPl_podz = value;
                    OnPropertyChanged("nPl_podz");
                }
            }
        }
        private Nullable<decimal> _nPl_podz;
    
        /// <summary>
        /// There are no comments for Property nPl_nepokr in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPl_nepokr
        {
            get
            {
                return _nPl_nepokr;
            }
            set
            {
                if (_nPl_nepokr != value)
                {
                    _nPl_nepokr = value;
                    OnPropertyChanged("nPl_nepokr");
                }
            }
        }
        private Nullable<decimal> _nPl_nepokr;
    
        /// <summary>
        /// There are no comments for Property nPl_neles in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPl_neles
        {
            get
            {
                return _nPl_neles;
            }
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
    
        /// <summary>
        /// There are no comments for Property dEdit in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<global::System.DateTime> dEdit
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
        private Nullable<global::System.DateTime> _dEdit;
    
        /// <summary>
        /// There are no comments for Property cEdit in the schema.
        /// </summary>
        [DataMember()]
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
    
        /// <summary>
        /// There are no comments for Property lAct in the schema.
        /// </summary>
        [DataMember()]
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
    
        /// <summary>
        /// There are no comments for Property nLikv in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<int> nLikv
        {
            get
            {
                return _nLikv;
            }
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

        #endregion

        #region Object State

        public override bool Equals(object obj)
        {
            var other = obj as avia_21_Month;
            // Falls back to reference equality when obj is not an avia_21_Month (including null),
            // while this object is being deserialized, or while its id is null. Otherwise two
            // instances with equal id strings are equal even if every other field differs.
            if (other == null || this.IsDeserializing)
                return base.Equals(obj);

            if (this.id == null)
                return base.Equals(obj);

            return this.id.Equals(other.id);
        }

        public override int GetHashCode()
        {
            // The hash follows id, so it changes when id is first assigned; with a null id the
            // reference-based hash matches Equals, which also compares by reference then.
            if (this.id == null)
                return base.GetHashCode();
    
            return this.id.GetHashCode();
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for Prinad1 in the schema.
        /// </summary>
        [DataMember()]
        public Prinad1 Prinad1
        {
            get
            {
                return _prinad1;
            }
            set
            {
                // ReferenceEquals decides whether the reference changed, so a different Prinad1
                // instance with the same id still counts as a new value and runs the fixup.
                if (!ReferenceEquals(_prinad1, value))
                {
                    var previousValue = _prinad1;
                    // The field is written before FixupPrinad1 is called, so the fixup reads the
                    // new Prinad1 through the property and receives the replaced one as its
                    // argument.
                    _prinad1 = value;
                    FixupPrinad1(previousValue);
                    // A reference change raises PropertyChanged without touching
                    // ChangeTracker.State here; the state moves only through the pri_kpri write
                    // inside the fixup, and only when the key actually differs.
                    OnNavigationPropertyChanged("Prinad1");
                }
            }
        }
        private Prinad1 _prinad1;
    
        /// <summary>
        /// There are no comments for Ter1 in the schema.
        /// </summary>
        [DataMember()]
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

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept; any other state, such as Unchanged, becomes Modified on
            // the first primitive change. Reading ChangeTracker here creates a tracker if none
            // exists yet.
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
    
        event global::System.ComponentModel.PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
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
        private ObjectChangeTracker _changeTracker;
    
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first read and subscribed at once, so a later move to
                // Deleted always reaches HandleObjectStateChanging.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The old tracker is unsubscribed before the swap, so a replaced tracker can no
                // longer clear this object's references; assigning null leaves no tracker until
                // the getter next creates one.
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
            // A move to Deleted clears both references; pri_kpri and ter keep their values because
            // the fixups write a key only when the new reference is non-null.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
    
        #region Association Fixup
    
        private void FixupPrinad1(Prinad1 previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Takes this object out of the replaced Prinad1's collection; the Contains checks here
            // and below skip a remove or add when that side already matches.
            if (previousValue != null && previousValue.avia_21_Month.Contains(this))
            {
                previousValue.avia_21_Month.Remove(this);
            }
    
            if (Prinad1 != null)
            {
                if (!Prinad1.avia_21_Month.Contains(this))
                {
                    Prinad1.avia_21_Month.Add(this);
                }
                // The key is copied only when it differs; the pri_kpri setter then finds
                // Prinad1.id equal to the new value and keeps the reference. Example: Prinad1.id
                // "X" with pri_kpri "Y" ends with pri_kpri "X" and Prinad1 still set.
                if (pri_kpri != Prinad1.id)
                {
                    pri_kpri = Prinad1.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: the original reference is A; setting B finds no entry and records A;
                // setting A again finds that entry reference-equal to the current value and
                // removes it, so the reference no longer shows as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad1")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Prinad1"], Prinad1))
                {
                    // Restore previous original value because current value is the same
                    ChangeTracker.OriginalValues.Remove("Prinad1");
                }
                else
                {
                    // Save previous original value
                    ChangeTracker.RecordOriginalValue("Prinad1", previousValue);
                }
                // A related object joined while tracking is enabled gets StartTracking, so changes
                // on both sides are recorded from here on.
                if (Prinad1 != null && !Prinad1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad1.StartTracking();
                }
            }
        }
    
        private void FixupTer1(Ter1 previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Same steps as FixupPrinad1, with ter as the key column and "Ter1" as the
            // OriginalValues entry.
            if (previousValue != null && previousValue.avia_21_Month.Contains(this))
            {
                previousValue.avia_21_Month.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_21_Month.Contains(this))
                {
                    Ter1.avia_21_Month.Add(this);
                }
                if (ter != Ter1.id)
                {
                    ter = Ter1.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Ter1"], Ter1))
                {
                    // Restore previous original value because current value is the same
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    // Save previous original value
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }
    
        #endregion

        #region Serialization
        
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; while set, key setters
        /// keep references and fixups return at once, so the order in which members arrive cannot
        /// unlink objects.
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
            // Tracking is switched on after every deserialization, overriding whatever flag the
            // deserialized tracker carried.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Each assignment goes through its setter, so this object leaves both related
            // collections and, with tracking enabled, both replaced references are recorded.
            Prinad1 = null;
            Ter1 = null;
        }

        #endregion
    
    }

}
