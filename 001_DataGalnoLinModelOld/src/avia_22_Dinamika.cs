/*
 * A serializable record of one timestamped set of decimal, text and flag values, linked to two
 * parent objects, avia_22_KrupFire and Nevisad, whose ids are copied into the key strings
 * cKod_Fire and kod_neosm. Every setter ignores an equal value and otherwise raises
 * PropertyChanged through OnPropertyChanged, which also marks the change tracker Modified unless
 * it is Added or Deleted. Assigning a navigation reference runs a fixup that moves this object
 * between the parents' avia_22_Dinamika collections, copies the parent's id into the key and
 * records the previous reference as an original value. Assigning a key that no longer matches the
 * linked parent's id drops that reference. While deserializing, fixups and the key check are
 * skipped, and tracking is switched on once deserialization ends.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference makes the data contract serializer write each instance once and refer back to
    /// it, which the graph needs because this object sits in its parents' collections while also
    /// pointing back to them; the KnownType entries admit the two parent types.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(avia_22_KrupFire))]
    [KnownType(typeof(Nevisad))]
    public class avia_22_Dinamika : IObjectWithChangeTracker, INotifyPropertyChanged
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
                    // Assigning the same id never reaches this check, so it never throws; a
                    // different id is rejected only when tracking is on and the state is anything
                    // but Added, e.g. an Unchanged record loaded and tracked refuses a new key,
                    // while a newly added one accepts it.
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
        public string cKod_Fire
        {
            get { return _cKod_Fire; }
            set
            {
                if (_cKod_Fire != value)
                {
                    // Only the two key strings record their old value here; the plain scalar
                    // setters below rely on OnPropertyChanged alone and keep no original.
                    ChangeTracker.RecordOriginalValue("cKod_Fire", _cKod_Fire);
                    if (!IsDeserializing)
                    {
                        // A parent whose id differs from the new key is dropped, and that runs
                        // Fixupavia_22_KrupFire with the old parent, taking this object out of its
                        // collection; the step is skipped while deserializing so restoring members
                        // from a stream never discards a reference already read.
                        if (this.avia_22_KrupFire != null && this.avia_22_KrupFire.id != value)
                        {
                            this.avia_22_KrupFire = null;
                        }
                    }
                    _cKod_Fire = value;
                    OnPropertyChanged("cKod_Fire");
                }
            }
        }
        private string _cKod_Fire;
    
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
    
        /// <summary>
        /// DateTime inequality compares ticks only and ignores Kind, so assigning the same instant
        /// with a different Kind raises no change.
        /// </summary>
        [DataMember]
        public System.DateTime tDateTime
        {
            get { return _tDateTime; }
            set
            {
                if (_tDateTime != value)
                {
                    _tDateTime = value;
                    OnPropertyChanged("tDateTime");
                }
            }
        }
        private System.DateTime _tDateTime;
    
        [DataMember]
        public string kod_neosm
        {
            get { return _kod_neosm; }
            set
            {
                if (_kod_neosm != value)
                {
                    ChangeTracker.RecordOriginalValue("kod_neosm", _kod_neosm);
                    if (!IsDeserializing)
                    {
                        // Dropping Nevisad re-enters this setter through FixupNevisad with null.
                        // Example: Nevisad.id and kod_neosm are "A" and "B" is assigned; the inner
                        // call records "A", sets null and raises a change, then this outer call
                        // stores "B" and raises again, so listeners see two notifications.
                        if (this.Nevisad != null && this.Nevisad.id != value)
                        {
                            this.Nevisad = null;
                        }
                    }
                    _kod_neosm = value;
                    OnPropertyChanged("kod_neosm");
                }
            }
        }
        private string _kod_neosm;
    
        /// <summary>
        /// Lifted nullable comparison: two nulls count as equal and raise nothing, but null and 0
        /// differ, so going from null to 0 marks the record Modified.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPles
        {
            get { return _nPles; }
            set
            {
                if (_nPles != value)
                {
                    _nPles = value;
                    OnPropertyChanged("nPles");
                }
            }
        }
        private Nullable<decimal> _nPles;
    
        [DataMember]
        public Nullable<decimal> nPverh
        {
            get { return _nPverh; }
            set
            {
                if (_nPverh != value)
                {
                    _nPverh = value;
                    OnPropertyChanged("nPverh");
                }
            }
        }
        private Nullable<decimal> _nPverh;
    
        [DataMember]
        public Nullable<decimal> nPpodz
        {
            get { return _nPpodz; }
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
    
        [DataMember]
        public Nullable<decimal> nPnepokr
        {
            get { return _nPnepokr; }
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
    
        [DataMember]
        public Nullable<decimal> nPneles
        {
            get { return _nPneles; }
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
    
        [DataMember]
        public string kod_sost
        {
            get { return _kod_sost; }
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
    
        [DataMember]
        public string kod_PlHar
        {
            get { return _kod_PlHar; }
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
    
        [DataMember]
        public Nullable<decimal> nPeople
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
        private Nullable<decimal> _nPeople;
    
        [DataMember]
        public Nullable<decimal> nPDPS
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
        private Nullable<decimal> _nPDPS;
    
        [DataMember]
        public Nullable<decimal> nTs
        {
            get { return _nTs; }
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
    
        [DataMember]
        public Nullable<decimal> nBuld
        {
            get { return _nBuld; }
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
    
        [DataMember]
        public Nullable<decimal> nTrakt
        {
            get { return _nTrakt; }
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
    
        [DataMember]
        public Nullable<decimal> nPM
        {
            get { return _nPM; }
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
    
        /// <summary>
        /// Three states, true, false and null, each distinct for the inequality check.
        /// </summary>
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
        public Nullable<decimal> nKPO_Nesterov
        {
            get { return _nKPO_Nesterov; }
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
    
        [DataMember]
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
    
        [DataMember]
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

        [DataMember]
        public Nullable<decimal> FireBorderLength
        {
            get { return _fireBorderLength; }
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

        [DataMember]
        public Nullable<decimal> nVeter
        {
            get { return _nVeter; }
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
        #region Navigation Properties
    
        /// <summary>
        /// Change is judged by reference, so a different instance carrying the same id still counts
        /// as a change; the field is written before the fixup so the fixup reads the new parent
        /// through the property and gets the old one as an argument.
        /// </summary>
        [DataMember]
        public avia_22_KrupFire avia_22_KrupFire
        {
            get { return _avia_22_KrupFire; }
            set
            {
                if (!ReferenceEquals(_avia_22_KrupFire, value))
                {
                    var previousValue = _avia_22_KrupFire;
                    _avia_22_KrupFire = value;
                    Fixupavia_22_KrupFire(previousValue);
                    // The navigation notification does not touch the tracker state; Modified comes
                    // from the cKod_Fire assignment inside the fixup when a parent is set.
                    OnNavigationPropertyChanged("avia_22_KrupFire");
                }
            }
        }
        private avia_22_KrupFire _avia_22_KrupFire;
    
        [DataMember]
        public Nevisad Nevisad
        {
            get { return _nevisad; }
            set
            {
                if (!ReferenceEquals(_nevisad, value))
                {
                    var previousValue = _nevisad;
                    _nevisad = value;
                    FixupNevisad(previousValue);
                    OnNavigationPropertyChanged("Nevisad");
                }
            }
        }
        private Nevisad _nevisad;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Added and Deleted are left as they are and every other state becomes Modified; this
        /// method does not consult ChangeTrackingEnabled itself, and reading ChangeTracker here
        /// creates one if none exists yet.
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
        /// Raises the event only, leaving the tracker state alone.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so subscribers must go through INotifyPropertyChanged to attach
        /// handlers to the private event below.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// The getter creates a tracker on first read, so it never returns null; the setter moves
        /// the state-change handler from the old tracker to the new one, so a replaced tracker no
        /// longer clears this object's references, and assigning null lets the next read create a
        /// fresh tracker.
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
        /// Moving to Deleted clears both references through their setters, which runs both fixups
        /// and takes this object out of the parents' collections.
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
        /// Returns at once during deserialization, leaving collections and keys as the stream
        /// supplied them.
        /// </summary>
        private void Fixupavia_22_KrupFire(avia_22_KrupFire previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks keep each parent collection from holding this object twice or
            // losing a member it never had.
            if (previousValue != null && previousValue.avia_22_Dinamika.Contains(this))
            {
                previousValue.avia_22_Dinamika.Remove(this);
            }
    
            if (this.avia_22_KrupFire != null)
            {
                if (!this.avia_22_KrupFire.avia_22_Dinamika.Contains(this))
                {
                    this.avia_22_KrupFire.avia_22_Dinamika.Add(this);
                }
                // The key is copied from the parent; the cKod_Fire setter then finds the
                // reference's id equal to the value and keeps the reference; when the reference is
                // cleared there is no branch here, so cKod_Fire keeps its old value.
                cKod_Fire = this.avia_22_KrupFire.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original is the parent now set, the reference is back where it
                // started and the entry is removed; example: an entry holding P and the reference
                // set back to P leaves no original for this name; otherwise the previous parent is
                // recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("avia_22_KrupFire")
                    && ChangeTracker.OriginalValues["avia_22_KrupFire"] == this.avia_22_KrupFire)
                {
                    ChangeTracker.OriginalValues.Remove("avia_22_KrupFire");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("avia_22_KrupFire", previousValue);
                }
                // A parent joined while this object is tracked is made to track too.
                if (this.avia_22_KrupFire != null && !this.avia_22_KrupFire.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.avia_22_KrupFire.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as the avia_22_KrupFire fixup, except that clearing the reference also clears
        /// kod_neosm unless skipKeys is true; ClearNavigationProperties and the Nevisad setter use
        /// the default false.
        /// </summary>
        private void FixupNevisad(Nevisad previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_22_Dinamika.Contains(this))
            {
                previousValue.avia_22_Dinamika.Remove(this);
            }
    
            if (this.Nevisad != null)
            {
                if (!this.Nevisad.avia_22_Dinamika.Contains(this))
                {
                    this.Nevisad.avia_22_Dinamika.Add(this);
                }
                kod_neosm = this.Nevisad.id;
            }
            else if (!skipKeys)
            {
                // Goes through the kod_neosm setter, so the old key is recorded as its original
                // value and a change is raised.
                kod_neosm = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Nevisad")
                    && ChangeTracker.OriginalValues["Nevisad"] == this.Nevisad)
                {
                    ChangeTracker.OriginalValues.Remove("Nevisad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Nevisad", previousValue);
                }
                if (this.Nevisad != null && !this.Nevisad.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Nevisad.StartTracking();
                }
            }
        }

        #endregion
        #region Serialization Methods
    
        /// <summary>
        /// Raised by the serializer before members are read; the flag suppresses fixups and the key
        /// checks in the two key setters.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Clears the flag and turns tracking on, so a deserialized object is tracked as soon as it
        /// is complete.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Only the two serialization callbacks change it; an object built with a constructor
        /// starts with false.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #endregion
        #region Extension Methods
    
        /// <summary>
        /// Matches the ObjectStateChanging handler signature; when whichever tracker it is attached
        /// to moves to Deleted, this object is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Both assignments go through the setters; afterwards kod_neosm is null while cKod_Fire
        /// still holds the last parent id.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.avia_22_KrupFire = null;
            this.Nevisad = null;
        }

        #endregion
    }
}
