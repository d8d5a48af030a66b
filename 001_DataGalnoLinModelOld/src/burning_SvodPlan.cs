/*
 * A change-tracked, data-contract-serializable record carrying string keys, month/year, a nullable
 * decimal and edit metadata, with three references (Lesnichestva, Ter, LesnichestvaLocal) that
 * each mirror a foreign-key string property. Assigning a foreign-key string that disagrees with
 * the attached reference detaches that reference. Assigning a reference runs its Fixup method,
 * which moves this record between the old and new parent's burning_SvodPlan collections, copies
 * the parent's id into the key, and records original values on the ChangeTracker. Primitive
 * changes push the tracker state to Modified. During deserialization the fixups are skipped, and
 * tracking is switched on once deserialization ends.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference=true serializes shared instances once and keeps references, so a parent and its
    /// collection of these records can round-trip without duplication; the KnownType list names the
    /// three referenced types that may appear in the graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Lesnichestva))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(LesnichestvaLocal))]
    public class burning_SvodPlan: IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        /// <summary>
        /// Key property: it can be changed freely before tracking starts or while the object is in
        /// the Added state, and any other change throws; assigning the same value skips the check
        /// entirely.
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
        /// Foreign key mirrored by the Lesnichestva reference; the old value is handed to the
        /// tracker before anything else changes.
        /// </summary>
        [DataMember()]
        public string id_lesn
        {
            get
            {
                return _id_lesn;
            }
            set
            {
                if (_id_lesn != value)
                {
                    ChangeTracker.RecordOriginalValue("id_lesn", _id_lesn);
                    // Outside deserialization, a key that no longer matches the attached parent's
                    // id detaches that parent. Example: with Lesnichestva.id "A", setting id_lesn
                    // to "B" nulls Lesnichestva, FixupLesnichestva removes this from A's
                    // collection, and then _id_lesn becomes "B". When the ids already match, as
                    // when FixupLesnichestva copies the id back, the reference is kept, so the two
                    // setters do not loop.
                    if (!IsDeserializing)
                    {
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
    
        /// <summary>
        /// Plain values such as this one record no original value; they only raise the change
        /// notification, which may set the state to Modified.
        /// </summary>
        [DataMember()]
        public int nMonth
        {
            get
            {
                return _nMonth;
            }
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
    
        [DataMember()]
        public Nullable<decimal> fSquare
        {
            get
            {
                return _fSquare;
            }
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
    
        [DataMember()]
        public int nYear
        {
            get
            {
                return _nYear;
            }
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
    
        /// <summary>
        /// Foreign key paired with Ter, following the same detach-on-mismatch rule as id_lesn.
        /// </summary>
        [DataMember()]
        public string id_ter
        {
            get
            {
                return _id_ter;
            }
            set
            {
                if (_id_ter != value)
                {
                    ChangeTracker.RecordOriginalValue("id_ter", _id_ter);
                    if (!IsDeserializing)
                    {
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
    
        [DataMember()]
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
    
        [DataMember()]
        public string cPrim
        {
            get
            {
                return _cPrim;
            }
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
    
        [DataMember()]
        public string cSign
        {
            get
            {
                return _cSign;
            }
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
    
        [DataMember()]
        public string cLogin
        {
            get
            {
                return _cLogin;
            }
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
    
        /// <summary>
        /// Foreign key paired with LesnichestvaLocal; unlike the other two keys,
        /// FixupLesnichestvaLocal also sets it to null when the reference is removed.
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

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Reference side of id_lesn; the setter reacts only to a different instance, not to an
        /// equal one.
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
                    // The previous parent is captured before the field is overwritten, so the
                    // fixup can remove this record from the old parent's collection and record it
                    // as the original value.
                    var previousValue = _lesnichestva;
                    _lesnichestva = value;
                    FixupLesnichestva(previousValue);
                    OnNavigationPropertyChanged("Lesnichestva");
                }
            }
        }
        private Lesnichestva _lesnichestva;
    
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

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Raised by primitive setters: it marks the object Modified unless it is Added or Deleted,
        /// so new and deleted objects keep their state, and then notifies any subscribers.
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
        /// Reference changes only notify here; they leave the tracker state alone and leave
        /// original-value recording to the fixup methods.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so handlers can only be attached through an
        /// INotifyPropertyChanged reference; they go onto the private _propertyChanged event.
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
        /// Created on first read and hooked to HandleObjectStateChanging, so reading it from a
        /// setter never returns null. The setter unhooks the old tracker before hooking the new
        /// one, so only the current tracker's state changes reach this object; deserialization also
        /// assigns it through this setter.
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
        /// When the state changes to Deleted, all three references are cleared, which detaches this
        /// record from each parent's collection through the fixups.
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
        /// True only between the OnDeserializing and OnDeserialized callbacks; while it is set, key
        /// setters do not detach references and fixups return at once.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Once deserialization ends, tracking is switched on, so from then on key changes to id
        /// throw unless the object is Added.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment goes through its property setter and so through its fixup; as a result
        /// LesnichestvaLocalId becomes null, while id_lesn and id_ter keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Lesnichestva = null;
            Ter = null;
            LesnichestvaLocal = null;
        }
    
        /// <summary>
        /// Keeps both sides of the Lesnichestva link and the tracker consistent after the reference
        /// field has already been replaced.
        /// </summary>
        private void FixupLesnichestva(Lesnichestva previousValue)
        {
            // A half-built graph must not have its collections or keys changed, so nothing happens
            // while deserializing.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks make the removal and addition idempotent, so a fixup started
            // from the collection side does not add or remove this record twice.
            if (previousValue != null && previousValue.burning_SvodPlan.Contains(this))
            {
                previousValue.burning_SvodPlan.Remove(this);
            }
    
            if (Lesnichestva != null)
            {
                if (!Lesnichestva.burning_SvodPlan.Contains(this))
                {
                    Lesnichestva.burning_SvodPlan.Add(this);
                }
    
                // Copying the id back goes through the id_lesn setter, which records the old key;
                // because the ids now match, it does not null the reference again. A null
                // reference leaves id_lesn unchanged.
                id_lesn = Lesnichestva.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the original value stored for this reference is the instance now assigned,
                // the change has been undone and the entry is dropped. Example: A to B stores A; B
                // back to A finds A stored and removes it. Otherwise the previous value is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Lesnichestva")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["Lesnichestva"], Lesnichestva)))
                {
                    ChangeTracker.OriginalValues.Remove("Lesnichestva");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Lesnichestva", previousValue);
                }
                // A newly attached parent whose tracking is off is started, so changes made
                // through the graph are also tracked on that side.
                if (Lesnichestva != null && !Lesnichestva.ChangeTracker.ChangeTrackingEnabled)
                {
                    Lesnichestva.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupLesnichestva, for the Ter reference, its burning_SvodPlan collection
        /// and the id_ter key.
        /// </summary>
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.burning_SvodPlan.Contains(this))
            {
                previousValue.burning_SvodPlan.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.burning_SvodPlan.Contains(this))
                {
                    Ter.burning_SvodPlan.Add(this);
                }
    
                id_ter = Ter.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["Ter"], Ter)))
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
        /// Same steps as the other fixups, plus clearing the key when the reference is removed;
        /// skipKeys keeps the key, and the property setter never passes it, so it stays false
        /// there.
        /// </summary>
        private void FixupLesnichestvaLocal(LesnichestvaLocal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.burning_SvodPlan.Contains(this))
            {
                previousValue.burning_SvodPlan.Remove(this);
            }
    
            if (LesnichestvaLocal != null)
            {
                if (!LesnichestvaLocal.burning_SvodPlan.Contains(this))
                {
                    LesnichestvaLocal.burning_SvodPlan.Add(this);
                }
    
                // Goes through the LesnichestvaLocalId setter, which records the original key and
                // keeps the reference because the ids match.
                LesnichestvaLocalId = LesnichestvaLocal.id;
            }
            else if (!skipKeys)
            {
                // Setting the key to null while the reference is already null does not trigger the
                // detach branch, so no recursion happens.
                LesnichestvaLocalId = null;
            }
    
            // Original-value recording for this reference only happens while tracking is enabled;
            // before that, only the collections and the key are updated.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("LesnichestvaLocal")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["LesnichestvaLocal"], LesnichestvaLocal)))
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

        #endregion
    }
}
