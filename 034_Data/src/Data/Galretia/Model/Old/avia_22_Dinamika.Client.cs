/*
 * Holds one avia_22_Dinamika record as a serializable, self-tracking object: a key id, many
 * nullable numeric and text values, and one reference, avia_22_KrupFire, tied to the key column
 * cKod_Fire. Primitive setters ignore an equal value and otherwise call OnPropertyChanged, which
 * marks the object Modified unless it is Added or Deleted, then raises PropertyChanged. Assigning
 * avia_22_KrupFire runs Fixupavia_22_KrupFire, which moves this object between the related
 * avia_22_Dinamika collections, copies the related id into cKod_Fire and records the replaced
 * reference. Assigning a cKod_Fire that no longer matches drops the reference, deserialization
 * suspends this linking until OnDeserializedMethod enables tracking, and a move to Deleted clears
 * the reference.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    /// <summary>
    /// There are no comments for avia_22_Dinamika in the schema.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(avia_22_Dinamika))]
    [KnownType(typeof(avia_22_KrupFire))]
    public class avia_22_Dinamika : IObjectWithChangeTracker, INotifyPropertyChanged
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
                // The comparison runs first, so assigning the id already held never reaches the
                // guard and cannot throw, even on a tracked Unchanged object.
                if (_id != value)
                {
                    // Once tracking is enabled only an Added object may take a new id; any other
                    // state throws InvalidOperationException and the old id stays, which keeps
                    // Equals and GetHashCode stable for tracked objects.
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
        /// There are no comments for Property cKod_Fire in the schema.
        /// </summary>
        [DataMember()]
        public string cKod_Fire
        {
            get
            {
                return _cKod_Fire;
            }
            set
            {
                if (_cKod_Fire != value)
                {
                    // The previous key goes to RecordOriginalValue before the reference check, so
                    // the recorded value is the one held before this assignment, even when the
                    // reference is about to be dropped.
                    ChangeTracker.RecordOriginalValue("cKod_Fire", _cKod_Fire);
                    if (!IsDeserializing)
                    {
                        // Outside deserialization a avia_22_KrupFire whose id differs from the new
                        // key is set to null through its setter, which takes this object out of
                        // that object's avia_22_Dinamika collection. Example: the reference has id
                        // "F1" and cKod_Fire is set to "F2", so the reference ends null and
                        // cKod_Fire holds "F2".
                        if (avia_22_KrupFire != null && avia_22_KrupFire.id != value)
                        {
                            avia_22_KrupFire = null;
                        }
                    }
                    // The field is written only after the reference is cleared, so the nested
                    // fixup sees the old key; with the reference null it does not write cKod_Fire,
                    // and this assignment wins.
                    _cKod_Fire = value;
                    OnPropertyChanged("cKod_Fire");
                }
            }
        }
        private string _cKod_Fire;
    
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
                // Int comparison: assigning the same number raises no event and does not move the
                // object to Modified.
                if (_cKod != value)
                {
                    _cKod = value;
                    OnPropertyChanged("cKod");
                }
            }
        }
        private int _cKod;
    
        /// <summary>
        /// There are no comments for Property tDateTime in the schema.
        /// </summary>
        [DataMember()]
        public global::System.DateTime tDateTime
        {
            get
            {
                return _tDateTime;
            }
            set
            {
                // DateTime equality ignores Kind and compares ticks, so a Local and a Utc value
                // with the same ticks count as unchanged here.
                if (_tDateTime != value)
                {
                    _tDateTime = value;
                    OnPropertyChanged("tDateTime");
                }
            }
        }
        private global::System.DateTime _tDateTime;
    
        /// <summary>
        /// There are no comments for Property kod_neosm in the schema.
        /// </summary>
        [DataMember()]
        public string kod_neosm
        {
            get
            {
                return _kod_neosm;
            }
            set
            {
                // String != compares content, so an equal string from another source is ignored;
                // null and an empty string differ, so switching between them is reported.
                if (_kod_neosm != value)
                {
                    _kod_neosm = value;
                    OnPropertyChanged("kod_neosm");
                }
            }
        }
        private string _kod_neosm;
    
        /// <summary>
        /// There are no comments for Property nPles in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPles
        {
            get
            {
                return _nPles;
            }
            set
            {
                // Decimals compare by value: 2.5 and 2.50 are equal, so the second assignment is
                // skipped and the stored scale is kept.
                if (_nPles != value)
                {
                    _nPles = value;
                    OnPropertyChanged("nPles");
                }
            }
        }
        private Nullable<decimal> _nPles;
    
        /// <summary>
        /// There are no comments for Property nPverh in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPverh
        {
            get
            {
                return _nPverh;
            }
            set
            {
                // Null against null is equal, but null against 0 differs, so clearing a value or
                // filling in a zero both mark the object Modified.
                if (_nPverh != value)
                {
                    _nPverh = value;
                    OnPropertyChanged("nPverh");
                }
            }
        }
        private Nullable<decimal> _nPverh;
    
        /// <summary>
        /// There are no comments for Property nPpodz in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPpodz
        {
            get
            {
                return _nPpodz;
            }
            set
            {
                if (_nPpodz != value)
                {
                    _nPpodz = value;
                    OnPropertyChanged("nPpodz");
                }
            }
        }
        private Nullable<decimal> _nPpodz;
    
        /// <summary>
        /// There are no comments for Property nPnepokr in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPnepokr
        {
            get
            {
                return _nPnepokr;
            }
            set
            {
                if (_nPnepokr != value)
                {
                    _nPnepokr = value;
                    OnPropertyChanged("nPnepokr");
                }
            }
        }
        private Nullable<decimal> _nPnepokr;
    
        /// <summary>
        /// There are no comments for Property nPneles in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPneles
        {
            get
            {
                return _nPneles;
            }
            set
            {
                if (_nPneles != value)
                {
                    _nPneles = value;
                    OnPropertyChanged("nPneles");
                }
            }
        }
        private Nullable<decimal> _nPneles;
    
        /// <summary>
        /// There are no comments for Property kod_sost in the schema.
        /// </summary>
        [DataMember()]
        public string kod_sost
        {
            get
            {
                return _kod_sost;
            }
            set
            {
                if (_kod_sost != value)
                {
                    _kod_sost = value;
                    OnPropertyChanged("kod_sost");
                }
            }
        }
        private string _kod_sost;
    
        /// <summary>
        /// There are no comments for Property kod_PlHar in the schema.
        /// </summary>
        [DataMember()]
        public string kod_PlHar
        {
            get
            {
                return _kod_PlHar;
            }
            set
            {
                if (_kod_PlHar != value)
                {
                    _kod_PlHar = value;
                    OnPropertyChanged("kod_PlHar");
                }
            }
        }
        private string _kod_PlHar;
    
        /// <summary>
        /// There are no comments for Property nPeople in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPeople
        {
            get
            {
                return _nPeople;
            }
            set
            {
                // Every numeric column in this group follows the same rule: only a value change
                // under decimal equality raises PropertyChanged and moves ChangeTracker.State.
                if (_nPeople != value)
                {
                    _nPeople = value;
                    OnPropertyChanged("nPeople");
                }
            }
        }
        private Nullable<decimal> _nPeople;
    
        /// <summary>
        /// There are no comments for Property nPDPS in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPDPS
        {
            get
            {
                return _nPDPS;
            }
            set
            {
                if (_nPDPS != value)
                {
                    _nPDPS = value;
                    OnPropertyChanged("nPDPS");
                }
            }
        }
        private Nullable<decimal> _nPDPS;
    
        /// <summary>
        /// There are no comments for Property nTs in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nTs
        {
            get
            {
                return _nTs;
            }
            set
            {
                if (_nTs != value)
                {
                    _nTs = value;
                    OnPropertyChanged("nTs");
                }
            }
        }
        private Nullable<decimal> _nTs;
    
        /// <summary>
        /// There are no comments for Property nBuld in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nBuld
        {
            get
            {
                return _nBuld;
            }
            set
            {
                if (_nBuld != value)
                {
                    _nBuld = value;
                    OnPropertyChanged("nBuld");
                }
            }
        }
        private Nullable<decimal> _nBuld;
    
        /// <summary>
        /// There are no comments for Property nTrakt in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nTrakt
        {
            get
            {
                return _nTrakt;
            }
            set
            {
                if (_nTrakt != value)
                {
                    _nTrakt = value;
                    OnPropertyChanged("nTrakt");
                }
            }
        }
        private Nullable<decimal> _nTrakt;
    
        /// <summary>
        /// There are no comments for Property nPM in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nPM
        {
            get
            {
                return _nPM;
            }
            set
            {
                if (_nPM != value)
                {
                    _nPM = value;
                    OnPropertyChanged("nPM");
                }
            }
        }
        private Nullable<decimal> _nPM;
    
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
                // Nullable<bool> has three values; going from null to false counts as a change and
                // is reported, while false to false is not.
                if (_lAct != value)
                {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }
        private Nullable<bool> _lAct;
    
        /// <summary>
        /// There are no comments for Property nKPO_Nesterov in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nKPO_Nesterov
        {
            get
            {
                return _nKPO_Nesterov;
            }
            set
            {
                if (_nKPO_Nesterov != value)
                {
                    _nKPO_Nesterov = value;
                    OnPropertyChanged("nKPO_Nesterov");
                }
            }
        }
        private Nullable<decimal> _nKPO_Nesterov;
    
        /// <summary>
        /// There are no comments for Property extreme_ball in the schema.
        /// </summary>
        [DataMember()]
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
    
        /// <summary>
        /// There are no comments for Property extreme_estimation in the schema.
        /// </summary>
        [DataMember()]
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
    
        /// <summary>
        /// There are no comments for Property FireBorderLength in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> FireBorderLength
        {
            get
            {
                return _fireBorderLength;
            }
            set
            {
                if (_fireBorderLength != value)
                {
                    _fireBorderLength = value;
                    OnPropertyChanged("FireBorderLength");
                }
            }
        }
        private Nullable<decimal> _fireBorderLength;
    
        /// <summary>
        /// There are no comments for Property nVeter in the schema.
        /// </summary>
        [DataMember()]
        public Nullable<decimal> nVeter
        {
            get
            {
                return _nVeter;
            }
            set
            {
                if (_nVeter != value)
                {
                    _nVeter = value;
                    OnPropertyChanged("nVeter");
                }
            }
        }
        private Nullable<decimal> _nVeter;

        #endregion

        #region Object State

        public override bool Equals(object obj)
        {
            var other = obj as avia_22_Dinamika;
            // Reference equality is used when obj is not an avia_22_Dinamika (including null),
            // while this object is being deserialized, or while its id is null; otherwise equal id
            // strings make two instances equal regardless of their other fields.
            if (other == null || this.IsDeserializing)
                return base.Equals(obj);

            if (this.id == null)
                return base.Equals(obj);

            return this.id.Equals(other.id);
        }

        public override int GetHashCode()
        {
            // The hash comes from id once it is set and from the reference before that, so it
            // changes when id is first assigned, matching Equals in both cases.
            if (this.id == null)
                return base.GetHashCode();
    
            return this.id.GetHashCode();
        }

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// There are no comments for avia_22_KrupFire in the schema.
        /// </summary>
        [DataMember()]
        public avia_22_KrupFire avia_22_KrupFire
        {
            get
            {
                return _avia_22_KrupFire;
            }
            set
            {
                // ReferenceEquals is the test, so another instance with the same id as the current
                // one still counts as a change and runs the fixup.
                if (!ReferenceEquals(_avia_22_KrupFire, value))
                {
                    var previousValue = _avia_22_KrupFire;
                    // The field is updated before Fixupavia_22_KrupFire runs, so the fixup reads
                    // the new value through the property and gets the replaced one as its
                    // argument.
                    _avia_22_KrupFire = value;
                    Fixupavia_22_KrupFire(previousValue);
                    // Raising the event does not change ChangeTracker.State; the state moves only
                    // if the fixup rewrites cKod_Fire to a different key.
                    OnNavigationPropertyChanged("avia_22_KrupFire");
                }
            }
        }
        private avia_22_KrupFire _avia_22_KrupFire;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are, so a new or deleted object is not turned
            // into Modified; every other state becomes Modified. Reading ChangeTracker creates a
            // tracker when none exists.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // Handlers are invoked with this object as sender and the property name as given,
            // after the state update, so a handler already sees the Modified state.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Reference changes only notify listeners; unlike OnPropertyChanged this method never
        /// changes ChangeTracker.State.
        /// </summary>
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
                // The tracker is built on first read and subscribed at once, so
                // HandleObjectStateChanging is attached before any state change can happen.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is moved from the old tracker to the new one, so only the current
                // tracker's move to Deleted clears the reference; a null value leaves none until
                // the getter makes a new one.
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
            // Only the move to Deleted clears the reference; cKod_Fire keeps its value because the
            // fixup writes the key only for a non-null reference.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
    
        #region Association Fixup
    
        private void Fixupavia_22_KrupFire(avia_22_KrupFire previousValue)
        {
            // While deserializing, the collections and cKod_Fire are left as they arrive, so links
            // are not rebuilt from partly filled objects.
            if (IsDeserializing)
            {
                return;
            }
    
            // Unlinks this object from the replaced reference's collection; the Contains checks
            // skip a remove or add when that side already matches.
            if (previousValue != null && previousValue.avia_22_Dinamika.Contains(this))
            {
                previousValue.avia_22_Dinamika.Remove(this);
            }
    
            if (avia_22_KrupFire != null)
            {
                if (!avia_22_KrupFire.avia_22_Dinamika.Contains(this))
                {
                    avia_22_KrupFire.avia_22_Dinamika.Add(this);
                }
                // Copies the related id only when it differs; the cKod_Fire setter then sees a
                // matching id and keeps the reference. Example: a reference with id "F1" and
                // cKod_Fire "F0" ends with cKod_Fire "F1" and the reference still set.
                if (cKod_Fire != avia_22_KrupFire.id)
                {
                    cKod_Fire = avia_22_KrupFire.id;
                }
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: the original reference is A; assigning B finds no entry and records A;
                // assigning A again finds that entry reference-equal to the current value and
                // removes it, so the reference no longer shows as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("avia_22_KrupFire")
                    && ReferenceEquals(ChangeTracker.OriginalValues["avia_22_KrupFire"], avia_22_KrupFire))
                {
                    // Restore previous original value because current value is the same
                    ChangeTracker.OriginalValues.Remove("avia_22_KrupFire");
                }
                else
                {
                    // Save previous original value
                    ChangeTracker.RecordOriginalValue("avia_22_KrupFire", previousValue);
                }
                // A related object attached while tracking is enabled is made to start tracking
                // too, so its own later changes are recorded.
                if (avia_22_KrupFire != null && !avia_22_KrupFire.ChangeTracker.ChangeTrackingEnabled)
                {
                    avia_22_KrupFire.StartTracking();
                }
            }
        }
    
        #endregion

        #region Serialization
        
        /// <summary>
        /// Set only between the two serialization callbacks; Equals uses reference equality and the
        /// key setter keeps the reference while it is true.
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
            // Tracking is switched on after every deserialization, whatever flag the deserialized
            // tracker carried.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Going through the setter runs the fixup, so this object leaves the related
            // collection and, with tracking enabled, the replaced reference is recorded.
            avia_22_KrupFire = null;
        }

        #endregion
    
    }

}
