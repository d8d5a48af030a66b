/*
 * Defines a serializable entity that tracks its own changes. It carries a string key, two
 * foreign-key strings that mirror references to an avia_22_KrupFire_temp and a Nevisad, and many
 * scalar values. Setting a scalar goes through OnPropertyChanged, which marks the object Modified
 * and raises PropertyChanged. Setting a reference runs a fixup method that keeps the related
 * object's avia_22_Dinamika_temp collection, the matching key string and the tracker's original
 * values in step. Fixups are skipped while IsDeserializing is true, and tracking is switched on
 * once deserialization ends.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// IsReference=true makes the serializer write each object once and refer back to it after
    /// that, which the graph needs because this entity and its related objects point at each other
    /// through references and collections; the KnownType entries let those related types be
    /// resolved in the same graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(avia_22_KrupFire_temp))]
    [KnownType(typeof(Nevisad))]
    public class avia_22_Dinamika_temp : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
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
                    // The key may only change while tracking is off or the object is still Added;
                    // in any other state the setter throws before the field is touched.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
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
                    // The old key value is handed to the tracker before anything else changes, so
                    // the value from before the edit is the one recorded.
                    ChangeTracker.RecordOriginalValue("cKod_Fire", _cKod_Fire);
                    // A new key that no longer matches the loaded reference drops that reference.
                    // For example, with a reference whose id is "A", setting "B" clears
                    // avia_22_KrupFire_temp, whose fixup removes this object from A's collection,
                    // and then stores "B". During deserialization the reference is left alone
                    // because the two may arrive in any order.
                    if (!IsDeserializing && avia_22_KrupFire_temp != null && avia_22_KrupFire_temp.id != value)
                    {
                        avia_22_KrupFire_temp = null;
                    }
                    _cKod_Fire = value;
                    OnPropertyChanged("cKod_Fire");
                }
            }
        }
        private string _cKod_Fire;
    
        /// <summary>
        /// Like the other values that are not foreign keys, cKod records no original value; a
        /// change only goes through OnPropertyChanged, which raises the event and may set the state
        /// to Modified.
        /// </summary>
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
                    // Works like cKod_Fire, except that clearing Nevisad re-enters this setter
                    // through FixupNevisad with null. For example, with the old value "A" and a
                    // new value "B", the nested call stores null, and then this outer call stores
                    // "B", so listeners see two changes.
                    if (!IsDeserializing && Nevisad != null && Nevisad.id != value)
                    {
                        Nevisad = null;
                    }
                    _kod_neosm = value;
                    OnPropertyChanged("kod_neosm");
                }
            }
        }
        private string _kod_neosm;
    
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
        public Nullable<bool> intime
        {
            get { return _intime; }
            set
            {
                if (_intime != value)
                {
                    _intime = value;
                    OnPropertyChanged("intime");
                }
            }
        }
        private Nullable<bool> _intime;
    
        [DataMember]
        public string id_avia_22_Dinamika
        {
            get { return _id_avia_22_Dinamika; }
            set
            {
                if (_id_avia_22_Dinamika != value)
                {
                    _id_avia_22_Dinamika = value;
                    OnPropertyChanged("id_avia_22_Dinamika");
                }
            }
        }
        private string _id_avia_22_Dinamika;
    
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

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public avia_22_KrupFire_temp avia_22_KrupFire_temp
        {
            get { return _avia_22_KrupFire_temp; }
            set
            {
                // Compares by reference, not by id, so assigning a different object that has the
                // same key still runs the fixup.
                if (!ReferenceEquals(_avia_22_KrupFire_temp, value))
                {
                    // The field must already hold the new value before the fixup runs, because the
                    // fixup reads the property to find the new side and gets the old side only
                    // through previousValue.
                    var previousValue = _avia_22_KrupFire_temp;
                    _avia_22_KrupFire_temp = value;
                    Fixupavia_22_KrupFire_temp(previousValue);
                    OnNavigationPropertyChanged("avia_22_KrupFire_temp");
                }
            }
        }
        private avia_22_KrupFire_temp _avia_22_KrupFire_temp;
    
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

        #region INotifyPropertyChanged Members

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // An Added object stays Added and a Deleted one stays Deleted; only Unchanged or an
            // already Modified state is moved to Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the event without changing the tracker state; any state change for a reference
        /// comes through the key setter that the fixup calls.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Exposed only through the interface, so subscribers must go through an
        /// INotifyPropertyChanged reference; handlers are kept in the private event.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region ChangeTracking

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily on first read, and the state-changing handler is
                // attached at the same time so that deletes are always seen.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is moved from the old tracker to the new one, so a replaced tracker
                // no longer clears this object's references; assigning null leaves no handler
                // attached until the getter creates a new tracker.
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
            // When this object moves to Deleted, both references are set to null, and their fixups
            // take it out of the related objects' collections.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion

        #region Deserialization Methods

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // While this flag is set, the key setters keep loaded references and both fixups
            // return at once, so members can be filled in any order.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is turned on only after every member has been read, so the values set
            // during deserialization are not recorded as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected bool IsDeserializing { get; private set; }

        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Has the shape of an ObjectStateChanging handler: when the object that raised the event
        /// moves to Deleted, this object is marked deleted as well.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
              this.MarkAsDeleted();
            }
        }
    
        private void Fixupavia_22_KrupFire_temp(avia_22_KrupFire_temp previousValue)
        {
            // Both sides of the association arrive in the serialized graph, so no fixup is needed
            // here.
            if (IsDeserializing)
            {
                return;
            }
    
            // Takes this object out of the old parent's collection; the Contains checks keep a
            // repeated call from removing or adding twice.
            if (previousValue != null && previousValue.avia_22_Dinamika_temp.Contains(this))
            {
                previousValue.avia_22_Dinamika_temp.Remove(this);
            }
    
            if (avia_22_KrupFire_temp != null)
            {
                if (!avia_22_KrupFire_temp.avia_22_Dinamika_temp.Contains(this))
                {
                    avia_22_KrupFire_temp.avia_22_Dinamika_temp.Add(this);
                }
                // Copies the parent's id into the foreign key. When the reference becomes null,
                // cKod_Fire is left as it was, unlike kod_neosm in FixupNevisad.
                cKod_Fire = avia_22_KrupFire_temp.id;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference returns to the value already stored as original, that entry is
                // removed, so the reference no longer counts as changed; otherwise the previous
                // value is recorded. For example, changing P to Q records P, and changing Q back
                // to P removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("avia_22_KrupFire_temp")
                    && ChangeTracker.OriginalValues["avia_22_KrupFire_temp"] == avia_22_KrupFire_temp)
                {
                    ChangeTracker.OriginalValues.Remove("avia_22_KrupFire_temp");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("avia_22_KrupFire_temp", previousValue);
                }
                // A related object that is not yet tracking starts tracking here, so changes made
                // through the reference are recorded on both sides.
                if (avia_22_KrupFire_temp != null && !avia_22_KrupFire_temp.ChangeTracker.ChangeTrackingEnabled)
                {
                    avia_22_KrupFire_temp.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as the avia_22_KrupFire_temp fixup, with one more option: skipKeys set to
        /// true keeps kod_neosm when the reference is cleared.
        /// </summary>
        private void FixupNevisad(Nevisad previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_22_Dinamika_temp.Contains(this))
            {
                previousValue.avia_22_Dinamika_temp.Remove(this);
            }
    
            if (Nevisad != null)
            {
                if (!Nevisad.avia_22_Dinamika_temp.Contains(this))
                {
                    Nevisad.avia_22_Dinamika_temp.Add(this);
                }
                kod_neosm = Nevisad.id;
            }
            else if (!skipKeys)
            {
                // Clearing the reference also clears the foreign key, which re-enters the
                // kod_neosm setter with null and marks the object Modified through
                // OnPropertyChanged.
                kod_neosm = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Nevisad")
                    && ChangeTracker.OriginalValues["Nevisad"] == Nevisad)
                {
                    ChangeTracker.OriginalValues.Remove("Nevisad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Nevisad", previousValue);
                }
                if (Nevisad != null && !Nevisad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Nevisad.StartTracking();
                }
            }
        }

        /// <summary>
        /// Goes through the property setters, not the fields, so each reference runs its fixup and
        /// leaves its related collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            avia_22_KrupFire_temp = null;
            Nevisad = null;
        }

        #endregion
    }
}
