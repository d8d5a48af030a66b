/*
 * Holds one record of scalar columns and seven string foreign keys, each paired with a navigation
 * reference, plus a collection of avia_22_Dinamika_temp children. Both sides of every association
 * are kept in step, while an ObjectChangeTracker records state and original values. Setting a
 * reference runs its Fixup method, which moves this object between the related entities'
 * avia_22_KrupFire_temp collections and copies the related id into the key. Setting a key drops an
 * attached reference whose id no longer matches. Fixups are suppressed during deserialization,
 * tracking is switched on when it completes, and a move to Deleted clears every navigation.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so the cycles
    /// formed here serialize as references instead of looping endlessly. A parent's collection
    /// holds this object, which points back to that parent. KnownType lists the related types the
    /// serializer meets in the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Les))]
    [KnownType(typeof(Zona))]
    [KnownType(typeof(avia_22_Dinamika_temp))]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(Lesnichestva))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Prich))]
    public class avia_22_KrupFire_temp : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties

        /// <summary>
        /// Key property: once tracking is on, a different value is accepted only in the Added state
        /// and throws in any other state. Assigning the same value returns before the check, so it
        /// never throws. Unlike the foreign keys, no original value is recorded.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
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
        /// Plain scalar columns share this pattern. An unchanged value returns early, so no event
        /// fires and the state is untouched. A new value is stored and OnPropertyChanged marks the
        /// object Modified unless it is Added or Deleted. No original value is kept for these
        /// columns.
        /// </summary>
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

        /// <summary>
        /// DateTime inequality compares ticks only, so the same instant assigned with a different
        /// Kind counts as unchanged and the stored Kind stays as it was.
        /// </summary>
        [DataMember]
        public DateTime dDate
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
        private DateTime _dDate;

        /// <summary>
        /// decimal equality ignores scale. Assigning 1.0 over a stored 1.00 is seen as no change,
        /// so the field keeps 1.00 and nothing is raised.
        /// </summary>
        [DataMember]
        public decimal nNumber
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
        private decimal _nNumber;

        /// <summary>
        /// Foreign key for Prinad. The old key is handed to the tracker before anything changes. If
        /// an attached Prinad has an id other than the new key, the reference is dropped, and
        /// FixupPrinad then removes this object from that Prinad's collection. During
        /// deserialization the check is skipped, so keys and references are taken as stored.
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
                    if (!IsDeserializing)
                    {
                        // Example: with Prinad.id "A", setting pri_kpri to "B" nulls Prinad. When
                        // FixupPrinad itself assigns pri_kpri = Prinad.id, the ids match and the
                        // reference stays.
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

        /// <summary>
        /// Same key pattern, guarding the reference named Ter1. The key is named ter while the
        /// navigation is Ter1, and FixupTer1 writes back here.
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
                        if (this.Ter1 != null && this.Ter1.id != value)
                        {
                            this.Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
        private string _ter;

        /// <summary>
        /// Nullable comparison treats null against null as equal and null against a value as a
        /// change. Clearing a set value to null therefore raises the event and marks the object
        /// Modified.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPl_Obnar
        {
            get { return _nPl_Obnar; }
            set
            {
                if (_nPl_Obnar != value)
                {
                    _nPl_Obnar = value;
                    OnPropertyChanged("nPl_Obnar");
                }
            }
        }
        private Nullable<decimal> _nPl_Obnar;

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
        /// Key for Les. FixupLes writes Les.id here, or null when Les is cleared, and the mismatch
        /// check keeps the two from diverging.
        /// </summary>
        [DataMember]
        public string les_kod
        {
            get { return _les_kod; }
            set
            {
                if (_les_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("les_kod", _les_kod);
                    if (!IsDeserializing)
                    {
                        if (this.Les != null && this.Les.id != value)
                        {
                            this.Les = null;
                        }
                    }
                    _les_kod = value;
                    OnPropertyChanged("les_kod");
                }
            }
        }
        private string _les_kod;

        /// <summary>
        /// Key for Prich, kept in step with the Prich reference by the same record-then-check
        /// steps.
        /// </summary>
        [DataMember]
        public string pr_kod
        {
            get { return _pr_kod; }
            set
            {
                if (_pr_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("pr_kod", _pr_kod);
                    if (!IsDeserializing)
                    {
                        if (this.Prich != null && this.Prich.id != value)
                        {
                            this.Prich = null;
                        }
                    }
                    _pr_kod = value;
                    OnPropertyChanged("pr_kod");
                }
            }
        }
        private string _pr_kod;

        /// <summary>
        /// Key for Zona. Assigning a code that differs from an attached Zona's id detaches that
        /// Zona.
        /// </summary>
        [DataMember]
        public string zon_kod
        {
            get { return _zon_kod; }
            set
            {
                if (_zon_kod != value)
                {
                    ChangeTracker.RecordOriginalValue("zon_kod", _zon_kod);
                    if (!IsDeserializing)
                    {
                        if (this.Zona != null && this.Zona.id != value)
                        {
                            this.Zona = null;
                        }
                    }
                    _zon_kod = value;
                    OnPropertyChanged("zon_kod");
                }
            }
        }
        private string _zon_kod;

        /// <summary>
        /// Key for ALO. FixupALO assigns it from ALO.id, so after a reference change the check
        /// below finds matching ids and leaves the new ALO attached.
        /// </summary>
        [DataMember]
        public string alo_bzo
        {
            get { return _alo_bzo; }
            set
            {
                if (_alo_bzo != value)
                {
                    ChangeTracker.RecordOriginalValue("alo_bzo", _alo_bzo);
                    if (!IsDeserializing)
                    {
                        if (this.ALO != null && this.ALO.id != value)
                        {
                            this.ALO = null;
                        }
                    }
                    _alo_bzo = value;
                    OnPropertyChanged("alo_bzo");
                }
            }
        }
        private string _alo_bzo;

        [DataMember]
        public Nullable<DateTime> dEdit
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
        private Nullable<DateTime> _dEdit;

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

        /// <summary>
        /// Not linked to any navigation in this class. Changing it moves no object between
        /// collections and records no original value.
        /// </summary>
        [DataMember]
        public string id_avia_22_KrupFire
        {
            get { return _id_avia_22_KrupFire; }
            set
            {
                if (_id_avia_22_KrupFire != value)
                {
                    _id_avia_22_KrupFire = value;
                    OnPropertyChanged("id_avia_22_KrupFire");
                }
            }
        }
        private string _id_avia_22_KrupFire;

        /// <summary>
        /// With Nullable&lt;double&gt;, a stored NaN never equals a new NaN, so assigning NaN again
        /// still raises the event and marks the object Modified.
        /// </summary>
        [DataMember]
        public Nullable<double> fShirota
        {
            get { return _fShirota; }
            set
            {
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

        /// <summary>
        /// Key for Lesnichestva. Its tracker entry is named "LesnichestvaId", separate from the
        /// "Lesnichestva" entry that FixupLesnichestva records for the reference.
        /// </summary>
        [DataMember]
        public string LesnichestvaId
        {
            get { return _lesnichestvaId; }
            set
            {
                if (_lesnichestvaId != value)
                {
                    ChangeTracker.RecordOriginalValue("LesnichestvaId", _lesnichestvaId);
                    if (!IsDeserializing)
                    {
                        if (this.Lesnichestva != null && this.Lesnichestva.id != value)
                        {
                            this.Lesnichestva = null;
                        }
                    }
                    _lesnichestvaId = value;
                    OnPropertyChanged("LesnichestvaId");
                }
            }
        }
        private string _lesnichestvaId;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Reference setter compared by identity, so a different instance with the same id still
        /// counts as a change. The field is assigned before FixupALO runs because the fixup reads
        /// this.ALO. The alo_bzo setter it reaches then sees a matching id instead of clearing the
        /// new reference.
        /// </summary>
        [DataMember]
        public ALO ALO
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
        private ALO _aLO;

        /// <summary>
        /// Created on first read, so callers such as ClearNavigationProperties always get a
        /// collection. The subscription routes every add and remove through
        /// Fixupavia_22_Dinamika_temp.
        /// </summary>
        [DataMember]
        public TrackableCollection<avia_22_Dinamika_temp> avia_22_Dinamika_temp
        {
            get
            {
                if (_avia_22_Dinamika_temp == null)
                {
                    _avia_22_Dinamika_temp = new TrackableCollection<avia_22_Dinamika_temp>();
                    _avia_22_Dinamika_temp.CollectionChanged += Fixupavia_22_Dinamika_temp;
                }
                return _avia_22_Dinamika_temp;
            }
            // Replacing the whole collection is allowed only while tracking is off.
            // OnDeserializedMethod turns tracking on, so the serializer can assign the collection
            // before that.
            set
            {
                if (!ReferenceEquals(_avia_22_Dinamika_temp, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Handlers are detached from the old collection so its changes no longer reach
                    // the fixup and its items no longer react to this object's state changes.
                    if (_avia_22_Dinamika_temp != null)
                    {
                        _avia_22_Dinamika_temp.CollectionChanged -= Fixupavia_22_Dinamika_temp;
                        foreach (avia_22_Dinamika_temp item in _avia_22_Dinamika_temp)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _avia_22_Dinamika_temp = value;
                    // Assignment raises no CollectionChanged, so items of the new collection are
                    // subscribed for cascade delete here but get no back reference set.
                    if (_avia_22_Dinamika_temp != null)
                    {
                        _avia_22_Dinamika_temp.CollectionChanged += Fixupavia_22_Dinamika_temp;
                        foreach (avia_22_Dinamika_temp item in _avia_22_Dinamika_temp)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("avia_22_Dinamika_temp");
                }
            }
        }
        private TrackableCollection<avia_22_Dinamika_temp> _avia_22_Dinamika_temp;

        /// <summary>
        /// Same setter pattern as ALO. FixupPrinad updates the collections and pri_kpri.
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
        private Prinad _prinad;

        /// <summary>
        /// Assigning Les moves this object into the new Les's collection and sets les_kod to its
        /// id.
        /// </summary>
        [DataMember]
        public Les Les
        {
            get { return _les; }
            set
            {
                if (!ReferenceEquals(_les, value))
                {
                    var previousValue = _les;
                    _les = value;
                    FixupLes(previousValue);
                    OnNavigationPropertyChanged("Les");
                }
            }
        }
        private Les _les;

        /// <summary>
        /// Reference matched by LesnichestvaId. FixupLesnichestva keeps both in step.
        /// </summary>
        [DataMember]
        public Lesnichestva Lesnichestva
        {
            get { return _lesnichestva; }
            set
            {
                if (!ReferenceEquals(_lesnichestva, value))
                {
                    var previousValue = _lesnichestva;
                    _lesnichestva = value;
                    FixupLesnichestva(previousValue);
                    OnNavigationPropertyChanged("Lesnichestva");
                }
            }
        }
        private Lesnichestva _lesnichestva;

        /// <summary>
        /// Changing Prich rewrites pr_kod through FixupPrich, and pr_kod becomes null when Prich is
        /// cleared.
        /// </summary>
        [DataMember]
        public Prich Prich
        {
            get { return _prich; }
            set
            {
                if (!ReferenceEquals(_prich, value))
                {
                    var previousValue = _prich;
                    _prich = value;
                    FixupPrich(previousValue);
                    OnNavigationPropertyChanged("Prich");
                }
            }
        }
        private Prich _prich;

        /// <summary>
        /// Reference paired with the key ter.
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
        private Ter _ter1;

        /// <summary>
        /// Reference paired with zon_kod.
        /// </summary>
        [DataMember]
        public Zona Zona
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
        private Zona _zona;

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Added and Deleted states are kept as they are. Unchanged or Modified becomes Modified.
        /// The state is set before the event fires, so handlers already see it.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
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
        /// Navigation changes leave the state alone here. When the related id differs, the key
        /// setter reached through the fixup calls OnPropertyChanged and marks the object Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation: subscribers must go through INotifyPropertyChanged, and both
        /// raise methods invoke the private event field.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Created and subscribed on first read. As a DataMember, a deserialized tracker arrives
        /// through the setter, which moves the state-change subscription onto it. If null is
        /// assigned, the next read creates a fresh tracker.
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

        /// <summary>
        /// Only a move into Deleted matters. The object then detaches from every related entity and
        /// empties its child collection.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks. Every
        /// fixup and every key-to-reference check skips its work while it is set.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Tracking starts as soon as deserialization ends. From then on, a change to id throws
        /// unless the state is Added.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Setting each reference to null runs its fixup, which removes this object from that
        /// entity's collection. Most fixups also null the key, but FixupPrinad and FixupTer1 leave
        /// pri_kpri and ter unchanged.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.ALO = null;
            this.avia_22_Dinamika_temp.Clear();
            this.Prinad = null;
            this.Les = null;
            this.Lesnichestva = null;
            this.Prich = null;
            this.Ter1 = null;
            this.Zona = null;
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Called by the ALO setter after the field changes. skipKeys keeps alo_bzo when the
        /// reference is cleared, but the setter passes no argument. Clearing ALO therefore sets
        /// alo_bzo to null, which records the old key and marks the object Modified.
        /// </summary>
        private void FixupALO(ALO previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Contains checks before Remove and Add keep each side idempotent. When the other end
            // also fixes up, this object is added once and not duplicated.
            if (previousValue != null && previousValue.avia_22_KrupFire_temp.Contains(this))
            {
                previousValue.avia_22_KrupFire_temp.Remove(this);
            }

            if (this.ALO != null)
            {
                if (!this.ALO.avia_22_KrupFire_temp.Contains(this))
                {
                    this.ALO.avia_22_KrupFire_temp.Add(this);
                }

                // Copying the id keeps the key consistent with the reference. The key setter sees
                // the matching id and keeps ALO attached.
                alo_bzo = this.ALO.id;
            }
            else if (!skipKeys)
            {
                alo_bzo = null;
            }

            // Example: ALO moves from X to Y, and X is recorded. Moving back to X finds the stored
            // entry equal to the current reference and removes it, so the reference no longer
            // shows as changed. For Y to Z, RecordOriginalValue decides what is kept.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ALO")
                    && (ChangeTracker.OriginalValues["ALO"] == this.ALO))
                {
                    ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
                // A related entity that is not yet tracking is started, so changes made on it
                // through this association are recorded too.
                if (this.ALO != null && !this.ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.ALO.StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupALO but without skipKeys or an else branch. Setting Prinad to null
        /// leaves pri_kpri holding the former id.
        /// </summary>
        private void FixupPrinad(Prinad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.avia_22_KrupFire_temp.Contains(this))
            {
                previousValue.avia_22_KrupFire_temp.Remove(this);
            }

            if (this.Prinad != null)
            {
                if (!this.Prinad.avia_22_KrupFire_temp.Contains(this))
                {
                    this.Prinad.avia_22_KrupFire_temp.Add(this);
                }

                pri_kpri = this.Prinad.id;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && (ChangeTracker.OriginalValues["Prinad"] == this.Prinad))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                if (this.Prinad != null && !this.Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Prinad.StartTracking();
                }
            }
        }

        /// <summary>
        /// Moves this object between Les collections and syncs les_kod. It is null when Les is
        /// cleared unless skipKeys is true.
        /// </summary>
        private void FixupLes(Les previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.avia_22_KrupFire_temp.Contains(this))
            {
                previousValue.avia_22_KrupFire_temp.Remove(this);
            }

            if (this.Les != null)
            {
                if (!this.Les.avia_22_KrupFire_temp.Contains(this))
                {
                    this.Les.avia_22_KrupFire_temp.Add(this);
                }

                les_kod = this.Les.id;
            }
            else if (!skipKeys)
            {
                les_kod = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Restores the "Les" entry to absent when the reference returns to its recorded
                // original, otherwise records the previous Les.
                if (ChangeTracker.OriginalValues.ContainsKey("Les")
                    && (ChangeTracker.OriginalValues["Les"] == this.Les))
                {
                    ChangeTracker.OriginalValues.Remove("Les");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Les", previousValue);
                }
                if (this.Les != null && !this.Les.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Les.StartTracking();
                }
            }
        }

        /// <summary>
        /// Keeps LesnichestvaId and the Lesnichestva collections in step. It follows the FixupALO
        /// steps, including the skipKeys rule.
        /// </summary>
        private void FixupLesnichestva(Lesnichestva previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.avia_22_KrupFire_temp.Contains(this))
            {
                previousValue.avia_22_KrupFire_temp.Remove(this);
            }

            if (this.Lesnichestva != null)
            {
                if (!this.Lesnichestva.avia_22_KrupFire_temp.Contains(this))
                {
                    this.Lesnichestva.avia_22_KrupFire_temp.Add(this);
                }

                LesnichestvaId = this.Lesnichestva.id;
            }
            else if (!skipKeys)
            {
                LesnichestvaId = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Lesnichestva")
                    && (ChangeTracker.OriginalValues["Lesnichestva"] == this.Lesnichestva))
                {
                    ChangeTracker.OriginalValues.Remove("Lesnichestva");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Lesnichestva", previousValue);
                }
                if (this.Lesnichestva != null && !this.Lesnichestva.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Lesnichestva.StartTracking();
                }
            }
        }

        /// <summary>
        /// Syncs pr_kod with Prich and records the previous Prich for the tracker. An attached
        /// Prich that is not yet tracking is started.
        /// </summary>
        private void FixupPrich(Prich previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.avia_22_KrupFire_temp.Contains(this))
            {
                previousValue.avia_22_KrupFire_temp.Remove(this);
            }

            if (this.Prich != null)
            {
                if (!this.Prich.avia_22_KrupFire_temp.Contains(this))
                {
                    this.Prich.avia_22_KrupFire_temp.Add(this);
                }

                pr_kod = this.Prich.id;
            }
            else if (!skipKeys)
            {
                pr_kod = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prich")
                    && (ChangeTracker.OriginalValues["Prich"] == this.Prich))
                {
                    ChangeTracker.OriginalValues.Remove("Prich");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prich", previousValue);
                }
                if (this.Prich != null && !this.Prich.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Prich.StartTracking();
                }
            }
        }

        /// <summary>
        /// Like FixupPrinad, there is no else branch. Clearing Ter1 leaves ter as it was while the
        /// reference and its tracker entry change.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.avia_22_KrupFire_temp.Contains(this))
            {
                previousValue.avia_22_KrupFire_temp.Remove(this);
            }

            if (this.Ter1 != null)
            {
                if (!this.Ter1.avia_22_KrupFire_temp.Contains(this))
                {
                    this.Ter1.avia_22_KrupFire_temp.Add(this);
                }

                ter = this.Ter1.id;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == this.Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                if (this.Ter1 != null && !this.Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Ter1.StartTracking();
                }
            }
        }

        /// <summary>
        /// Keeps zon_kod and the Zona collections in step. zon_kod becomes null when Zona is
        /// cleared and skipKeys is false.
        /// </summary>
        private void FixupZona(Zona previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.avia_22_KrupFire_temp.Contains(this))
            {
                previousValue.avia_22_KrupFire_temp.Remove(this);
            }

            if (this.Zona != null)
            {
                if (!this.Zona.avia_22_KrupFire_temp.Contains(this))
                {
                    this.Zona.avia_22_KrupFire_temp.Add(this);
                }

                zon_kod = this.Zona.id;
            }
            else if (!skipKeys)
            {
                zon_kod = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zona")
                    && (ChangeTracker.OriginalValues["Zona"] == this.Zona))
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
        /// Runs for each change to the child collection. It links each added child back to this
        /// object and subscribes the child's HandleCascadeDelete, so deleting this object reaches
        /// the child. With tracking on, the child is started if idle and the addition is recorded.
        /// </summary>
        private void Fixupavia_22_Dinamika_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (avia_22_Dinamika_temp item in e.NewItems)
                {
                    item.avia_22_KrupFire_temp = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_Dinamika_temp", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }

            // A removed child loses its back reference only if it still points here, so a child
            // already moved to another parent keeps its new one.
            if (e.OldItems != null)
            {
                foreach (avia_22_Dinamika_temp item in e.OldItems)
                {
                    if (ReferenceEquals(item.avia_22_KrupFire_temp, this))
                    {
                        item.avia_22_KrupFire_temp = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_Dinamika_temp", item);
                    }
                    // Unsubscribed whether or not tracking is on, matching the unconditional
                    // subscription for added items.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }

        #endregion
    }
}
