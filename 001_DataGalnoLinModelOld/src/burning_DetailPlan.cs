/*
 * A serializable record that tracks its own changes, with a string key, four string foreign keys,
 * coordinates, areas, dates, flags and period numbers. Scalar setters raise PropertyChanged
 * through OnPropertyChanged, which also moves the tracker from Unchanged to Modified. Each
 * navigation setter calls a Fixup method. The Fixup method moves this object between the related
 * objects' burning_DetailPlan collections, copies the related id into the matching key, and
 * records the previous reference as an original value. During data-contract deserialization,
 * IsDeserializing suspends that fixup work, and tracking is switched on afterwards. A tracker
 * change to Deleted clears all four references.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true keeps object identity in the serialized graph, so this record and the
    /// related objects whose burning_DetailPlan collections hold it are written once each and not
    /// endlessly nested; the KnownType entries name the types that can appear in the navigation
    /// properties.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(LesnichestvaLocal))]
    [KnownType(typeof(Lesnichestva))]
    [KnownType(typeof(Type_burning))]
    public class burning_DetailPlan : IObjectWithChangeTracker, INotifyPropertyChanged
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
                    // Key guard: once tracking is enabled, id can only be changed while the state
                    // is Added, so a record loaded and tracked as Unchanged or Modified throws
                    // here instead of silently changing identity.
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
    
        [DataMember]
        public string id_ter
        {
            get { return _id_ter; }
            set
            {
                if (_id_ter != value)
                {
                    // The old key is handed to the tracker before being overwritten, so the
                    // tracker can compare against it when the change is saved.
                    ChangeTracker.RecordOriginalValue("id_ter", _id_ter);
                    if (!IsDeserializing)
                    {
                        // If the loaded Ter no longer matches the new key, the reference is
                        // dropped so object and key cannot disagree. Assigning null runs FixupTer,
                        // which removes this record from the old Ter's collection but leaves
                        // id_ter alone, after which the new value is stored.
                        if (Ter != null && Ter.id != value)
                        {
                            Ter = null;
                        }
                    }
                    _id_ter = value;
                    OnPropertyChanged("id_ter");
                }
            }
        }
        private string _id_ter;
    
        [DataMember]
        public string id_lesn
        {
            get { return _id_lesn; }
            set
            {
                if (_id_lesn != value)
                {
                    ChangeTracker.RecordOriginalValue("id_lesn", _id_lesn);
                    // Skipped while deserializing because keys and references are filled in
                    // separately and in any order, and nulling a reference then would undo data
                    // that was just read.
                    if (!IsDeserializing)
                    {
                        // Same consistency rule as id_ter: a mismatched Lesnichestva is detached,
                        // and FixupLesnichestva does not reset id_lesn when its reference becomes
                        // null.
                        if (Lesnichestva != null && Lesnichestva.id != value)
                        {
                            Lesnichestva = null;
                        }
                    }
                    _id_lesn = value;
                    OnPropertyChanged("id_lesn");
                }
            }
        }
        private string _id_lesn;
    
        [DataMember]
        public string id_type_burning
        {
            get { return _id_type_burning; }
            set
            {
                if (_id_type_burning != value)
                {
                    ChangeTracker.RecordOriginalValue("id_type_burning", _id_type_burning);
                    if (!IsDeserializing)
                    {
                        // Unlike Ter and Lesnichestva, nulling Type_burning runs FixupType_burning
                        // with skipKeys false, which re-enters this setter and sets the key to
                        // null first. Example: changing "A" to "B" with a loaded type "A" raises
                        // id_type_burning twice, once to null and then to "B", and the key ends as
                        // "B" because the store below runs last.
                        if (Type_burning != null && Type_burning.id != value)
                        {
                            Type_burning = null;
                        }
                    }
                    _id_type_burning = value;
                    OnPropertyChanged("id_type_burning");
                }
            }
        }
        private string _id_type_burning;
    
        [DataMember]
        public Nullable<double> fShirota
        {
            get { return _fShirota; }
            set
            {
                // Nullable comparison is lifted: null against null counts as equal and raises
                // nothing, while null against a number counts as a change. Scalar properties like
                // this record no original value; they only mark the state and notify.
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
    
        [DataMember]
        public Nullable<decimal> fSquare
        {
            get { return _fSquare; }
            set
            {
                if (_fSquare != value)
                {
                    _fSquare = value;
                    OnPropertyChanged("fSquare");
                }
            }
        }
        private Nullable<decimal> _fSquare;
    
        [DataMember]
        public Nullable<System.DateTime> dDate_real
        {
            get { return _dDate_real; }
            set
            {
                if (_dDate_real != value)
                {
                    _dDate_real = value;
                    OnPropertyChanged("dDate_real");
                }
            }
        }
        private Nullable<System.DateTime> _dDate_real;
    
        [DataMember]
        public Nullable<decimal> fSquare_real
        {
            get { return _fSquare_real; }
            set
            {
                if (_fSquare_real != value)
                {
                    _fSquare_real = value;
                    OnPropertyChanged("fSquare_real");
                }
            }
        }
        private Nullable<decimal> _fSquare_real;
    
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
        public Nullable<bool> lAct_fact
        {
            get { return _lAct_fact; }
            set
            {
                if (_lAct_fact != value)
                {
                    _lAct_fact = value;
                    OnPropertyChanged("lAct_fact");
                }
            }
        }
        private Nullable<bool> _lAct_fact;
    
        /// <summary>
        /// No range check; any int is stored, and because it is not nullable its unset value is 0.
        /// </summary>
        [DataMember]
        public int nNumber
        {
            get { return _nNumber; }
            set
            {
                if (_nNumber != value)
                {
                    _nNumber = value;
                    OnPropertyChanged("nNumber");
                }
            }
        }
        private int _nNumber;
    
        [DataMember]
        public string cPrim
        {
            get { return _cPrim; }
            set
            {
                if (_cPrim != value)
                {
                    _cPrim = value;
                    OnPropertyChanged("cPrim");
                }
            }
        }
        private string _cPrim;
    
        [DataMember]
        public string cSign
        {
            get { return _cSign; }
            set
            {
                if (_cSign != value)
                {
                    _cSign = value;
                    OnPropertyChanged("cSign");
                }
            }
        }
        private string _cSign;
    
        /// <summary>
        /// The month is stored as given with no validation, so 0 or 13 are accepted as readily as 1
        /// to 12.
        /// </summary>
        [DataMember]
        public int nMonth
        {
            get { return _nMonth; }
            set
            {
                if (_nMonth != value)
                {
                    _nMonth = value;
                    OnPropertyChanged("nMonth");
                }
            }
        }
        private int _nMonth;
    
        [DataMember]
        public int nYear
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
        private int _nYear;
    
        [DataMember]
        public Nullable<int> nNumber_les
        {
            get { return _nNumber_les; }
            set
            {
                if (_nNumber_les != value)
                {
                    _nNumber_les = value;
                    OnPropertyChanged("nNumber_les");
                }
            }
        }
        private Nullable<int> _nNumber_les;
    
        [DataMember]
        public string cLogin
        {
            get { return _cLogin; }
            set
            {
                if (_cLogin != value)
                {
                    _cLogin = value;
                    OnPropertyChanged("cLogin");
                }
            }
        }
        private string _cLogin;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Although grouped with the navigation properties, this is the foreign key for
        /// LesnichestvaLocal and follows the same rules as id_ter. A mismatched reference is
        /// nulled, and that null re-enters this setter through FixupLesnichestvaLocal, setting the
        /// key to null before the new value is stored.
        /// </summary>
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
    
        [DataMember]
        public Lesnichestva Lesnichestva
        {
            get { return _lesnichestva; }
            set
            {
                // Reference comparison, so assigning a different instance that has the same id
                // still counts as a change and runs the fixup.
                if (!ReferenceEquals(_lesnichestva, value))
                {
                    var previousValue = _lesnichestva;
                    _lesnichestva = value;
                    // Fixup runs after the field is updated and before listeners are notified, so
                    // handlers see collections and id_lesn already consistent with the new
                    // reference.
                    FixupLesnichestva(previousValue);
                    // Navigation changes do not themselves mark the record Modified; the state
                    // changes only if the fixup alters the key through its setter.
                    OnNavigationPropertyChanged("Lesnichestva");
                }
            }
        }
        private Lesnichestva _lesnichestva;
    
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
        public Type_burning Type_burning
        {
            get { return _type_burning; }
            set
            {
                if (!ReferenceEquals(_type_burning, value))
                {
                    var previousValue = _type_burning;
                    _type_burning = value;
                    FixupType_burning(previousValue);
                    OnNavigationPropertyChanged("Type_burning");
                }
            }
        }
        private Type_burning _type_burning;
    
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

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// State is checked but not ChangeTrackingEnabled, so even an untracked record moves from
        /// Unchanged to Modified on any scalar change, while Added and Deleted are kept as they
        /// are.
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
    
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit interface implementation: subscribers must go through an INotifyPropertyChanged
        /// reference to attach handlers.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Created on first read, so ChangeTracker is never null when read, and the Deleted
            // handler is attached at creation.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // The handler is moved from the old tracker to the new one so that only the current
            // tracker's transition to Deleted clears this record's references. Setting null
            // detaches it, and the next read creates a fresh tracker.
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
            // Clearing runs while the state is still changing. Each cleared reference goes through
            // its fixup, which takes this record out of the related object's burning_DetailPlan
            // collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Keeps both ends of the Lesnichestva link in step. It removes this record from the
        /// previous owner's collection, adds it to the new one without duplicates, and copies the
        /// new owner's id into id_lesn. With change tracking enabled, it also updates the
        /// "Lesnichestva" original value.
        /// </summary>
        private void FixupLesnichestva(Lesnichestva previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Contains is checked first so a record that was never in the previous owner's
            // collection causes no removal call.
            if (previousValue != null && previousValue.burning_DetailPlan.Contains(this))
            {
                previousValue.burning_DetailPlan.Remove(this);
            }
    
            if (Lesnichestva != null)
            {
                if (!Lesnichestva.burning_DetailPlan.Contains(this))
                {
                    Lesnichestva.burning_DetailPlan.Add(this);
                }
                // Re-enters the id_lesn setter; the mismatch check there sees matching ids and
                // leaves the reference in place.
                id_lesn = Lesnichestva.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undoing a change cancels the record. For example, changing from A to B records
                // A. Changing back from B to A finds A stored, removes the entry, and leaves no
                // pending change for this association.
                if (ChangeTracker.OriginalValues.ContainsKey("Lesnichestva")
                    && ChangeTracker.OriginalValues["Lesnichestva"] == Lesnichestva)
                {
                    ChangeTracker.OriginalValues.Remove("Lesnichestva");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Lesnichestva", previousValue);
                }
                // A newly attached related object that is not yet tracking is started, so later
                // changes to it are tracked too.
                if (Lesnichestva != null && !Lesnichestva.ChangeTracker.ChangeTrackingEnabled)
                {
                    Lesnichestva.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupLesnichestva for the Ter link. A null Ter removes this record from
        /// the old collection and leaves id_ter unchanged.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.burning_DetailPlan.Contains(this))
            {
                previousValue.burning_DetailPlan.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.burning_DetailPlan.Contains(this))
                {
                    Ter.burning_DetailPlan.Add(this);
                }
                // Re-enters the id_ter setter, which records the old key and raises a change only
                // when the id actually differs.
                id_ter = Ter.id;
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
                    Ter.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as the other fixups, plus key clearing. When the reference becomes null and
        /// skipKeys is false (the default here), id_type_burning is set to null. When skipKeys is
        /// true, the key is left as it was.
        /// </summary>
        private void FixupType_burning(Type_burning previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.burning_DetailPlan.Contains(this))
            {
                previousValue.burning_DetailPlan.Remove(this);
            }
    
            if (Type_burning != null)
            {
                if (!Type_burning.burning_DetailPlan.Contains(this))
                {
                    Type_burning.burning_DetailPlan.Add(this);
                }
                // Re-enters the id_type_burning setter with a matching id, so the reference
                // survives its mismatch check.
                id_type_burning = Type_burning.id;
            } 
            else if (!skipKeys)
            {
                id_type_burning = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Type_burning")
                    && ChangeTracker.OriginalValues["Type_burning"] == Type_burning)
                {
                    ChangeTracker.OriginalValues.Remove("Type_burning");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Type_burning", previousValue);
                }
                if (Type_burning != null && !Type_burning.ChangeTracker.ChangeTrackingEnabled)
                {
                    Type_burning.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupType_burning for the LesnichestvaLocal link, including clearing
        /// LesnichestvaLocalId on null unless skipKeys is true.
        /// </summary>
        private void FixupLesnichestvaLocal(LesnichestvaLocal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.burning_DetailPlan.Contains(this))
            {
                previousValue.burning_DetailPlan.Remove(this);
            }
    
            if (LesnichestvaLocal != null)
            {
                if (!LesnichestvaLocal.burning_DetailPlan.Contains(this))
                {
                    LesnichestvaLocal.burning_DetailPlan.Add(this);
                }
                // Copying the id keeps LesnichestvaLocalId aligned with the reference; the key
                // setter's mismatch check then passes.
                LesnichestvaLocalId = LesnichestvaLocal.id;
            } 
            else if (!skipKeys)
            {
                LesnichestvaLocalId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("LesnichestvaLocal")
                    && ChangeTracker.OriginalValues["LesnichestvaLocal"] == LesnichestvaLocal)
                {
                    ChangeTracker.OriginalValues.Remove("LesnichestvaLocal");
                }
                else
                {
                    // Records the reference being replaced, even when it was null, so a record
                    // that started without a LesnichestvaLocal can report that as its original.
                    ChangeTracker.RecordOriginalValue("LesnichestvaLocal", previousValue);
                }
                if (LesnichestvaLocal != null && !LesnichestvaLocal.ChangeTracker.ChangeTrackingEnabled)
                {
                    LesnichestvaLocal.StartTracking();
                }
            }
        }

        #endregion

        #region Deserialization Methods
    
        /// <summary>
        /// Set only by the two serializer callbacks below; while true, every fixup returns at once
        /// and no key setter nulls a reference.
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
            // Fixups are not replayed afterwards, so the related collections contain this record
            // only if the serialized graph carried it. Tracking is then enabled, so from here on
            // key changes are guarded and navigation originals are recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region Helper Methods
    
        /// <summary>
        /// Each assignment runs its own fixup in the order written. Type_burning and
        /// LesnichestvaLocal also clear their keys; Lesnichestva and Ter leave id_lesn and id_ter
        /// holding the last ids.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
                Lesnichestva = null;
                Ter = null;
                Type_burning = null;
                LesnichestvaLocal = null;
        }

        #endregion
    }
}
