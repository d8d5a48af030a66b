/*
 * Holds one tracked entity row: a string key, a date and code, many nullable counts and decimal
 * areas, and two many-to-one references, Prinad keyed by pri_kpri and Ter1 keyed by ter. Each
 * scalar setter does nothing on an equal value; otherwise it stores the value and calls
 * OnPropertyChanged, which moves the ChangeTracker to Modified and raises PropertyChanged. The two
 * key-string setters and the two reference setters keep each other in step. The reference setters'
 * fixup methods also keep the inverse avia_21_day_temp collections on Prinad and Ter current.
 * While data contract deserialization runs, IsDeserializing turns off that syncing, and
 * OnDeserializedMethod switches tracking on afterwards; moving the tracker to Deleted clears both
 * references.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Entity;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// The KnownType entries let the DataContractSerializer accept Prinad and Ter objects in the
    /// navigation members. IsReference=true writes object identity, so this entity and the related
    /// collections that point back at it can round-trip as a cycle instead of recursing without
    /// end.
    /// </summary>
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Ter))]
    [DataContract(IsReference=true)]
    public class avia_21_day_temp : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property: the value compare comes first, so assigning the current value never
        /// throws, even on a tracked Unchanged entity.
        /// </summary>
        [DataMember]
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
                    // A different key is accepted only while tracking is off or the entity is
                    // Added; for example, renaming a tracked Unchanged or Modified row throws
                    // before _id is touched.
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
        /// Plain scalar pattern shared by most members below: string != compares by value, so
        /// re-assigning equal text neither marks the entity Modified nor raises PropertyChanged.
        /// </summary>
        [DataMember]
        public string cOKPO
        {
            get
            {
                return _cOKPO;
            }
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
        /// Non-nullable DateTime, so an entity that never had dDate set holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        [DataMember]
        public System.DateTime dDate
        {
            get
            {
                return _dDate;
            }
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
    
        /// <summary>
        /// Non-nullable int; it starts at 0, and setting 0 on a fresh object raises no change.
        /// </summary>
        [DataMember]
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
        /// Key string for the Prinad reference; its setter checks the loaded Prinad object against
        /// the new value.
        /// </summary>
        [DataMember]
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
                    // The old key is handed to the tracker before anything else changes, so it is
                    // captured even when the reference is dropped below.
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // During deserialization Prinad may be set in any order relative to this
                    // string, so the mismatch check is skipped and both are taken as serialized.
                    if (!IsDeserializing)
                    {
                        // Example: Prinad.id is "A" and pri_kpri is set to "B"; Prinad becomes
                        // null, FixupPrinad removes this entity from A's collection, then
                        // _pri_kpri becomes "B". Setting "A" again keeps Prinad, because the ids
                        // match.
                        if (Prinad != null && Prinad.id != value)
                        {
                            // Nulling the reference runs FixupPrinad with Prinad null, which does
                            // not write pri_kpri back, so this setter is not re-entered.
                            Prinad = null;
                        }
                    }
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }
        private string _pri_kpri;
    
        /// <summary>
        /// Key string for the Ter1 reference; it works exactly like pri_kpri, with Ter1 and
        /// FixupTer1 in place of Prinad and FixupPrinad.
        /// </summary>
        [DataMember]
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
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing)
                    {
                        // A loaded Ter1 whose id differs from the new key is dropped; a matching
                        // one stays attached.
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
        /// Lifted != on Nullable&lt;int&gt; treats null and null as equal but null and 0 as
        /// different, so clearing a count to null, or filling it with 0, counts as a change.
        /// </summary>
        [DataMember]
        public Nullable<int> nKol
        {
            get
            {
                return _nKol;
            }
            set
            {
                if (_nKol != value)
                {
                    _nKol = value;
                    OnPropertyChanged("nKol");
                }
            }
        }
        private Nullable<int> _nKol;
    
        [DataMember]
        public Nullable<int> nKol_Day
        {
            get
            {
                return _nKol_Day;
            }
            set
            {
                if (_nKol_Day != value)
                {
                    _nKol_Day = value;
                    OnPropertyChanged("nKol_Day");
                }
            }
        }
        private Nullable<int> _nKol_Day;
    
        [DataMember]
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
    
        [DataMember]
        public Nullable<int> nLikv_Prev
        {
            get
            {
                return _nLikv_Prev;
            }
            set
            {
                if (_nLikv_Prev != value)
                {
                    _nLikv_Prev = value;
                    OnPropertyChanged("nLikv_Prev");
                }
            }
        }
        private Nullable<int> _nLikv_Prev;
    
        /// <summary>
        /// Decimal equality is numeric, so assigning 1.00m over a stored 1.0m is treated as no
        /// change, and the stored scale stays 1.0m.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPl_Ob
        {
            get
            {
                return _nPl_Ob;
            }
            set
            {
                if (_nPl_Ob != value)
                {
                    _nPl_Ob = value;
                    OnPropertyChanged("nPl_Ob");
                }
            }
        }
        private Nullable<decimal> _nPl_Ob;
    
        [DataMember]
        public Nullable<decimal> nPl
        {
            get
            {
                return _nPl;
            }
            set
            {
                if (_nPl != value)
                {
                    _nPl = value;
                    OnPropertyChanged("nPl");
                }
            }
        }
        private Nullable<decimal> _nPl;
    
        [DataMember]
        public Nullable<decimal> nPl_verh
        {
            get
            {
                return _nPl_verh;
            }
            set
            {
                if (_nPl_verh != value)
                {
                    _nPl_verh = value;
                    OnPropertyChanged("nPl_verh");
                }
            }
        }
        private Nullable<decimal> _nPl_verh;
    
        [DataMember]
        public Nullable<decimal> nPl_nepok
        {
            get
            {
                return _nPl_nepok;
            }
            set
            {
                if (_nPl_nepok != value)
                {
                    _nPl_nepok = value;
                    OnPropertyChanged("nPl_nepok");
                }
            }
        }
        private Nullable<decimal> _nPl_nepok;
    
        [DataMember]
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
    
        [DataMember]
        public Nullable<int> nPeople
        {
            get
            {
                return _nPeople;
            }
            set
            {
                if (_nPeople != value)
                {
                    _nPeople = value;
                    OnPropertyChanged("nPeople");
                }
            }
        }
        private Nullable<int> _nPeople;
    
        [DataMember]
        public Nullable<int> nPDPS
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
        private Nullable<int> _nPDPS;
    
        [DataMember]
        public Nullable<int> nPriv
        {
            get
            {
                return _nPriv;
            }
            set
            {
                if (_nPriv != value)
                {
                    _nPriv = value;
                    OnPropertyChanged("nPriv");
                }
            }
        }
        private Nullable<int> _nPriv;
    
        [DataMember]
        public Nullable<int> nTech
        {
            get
            {
                return _nTech;
            }
            set
            {
                if (_nTech != value)
                {
                    _nTech = value;
                    OnPropertyChanged("nTech");
                }
            }
        }
        private Nullable<int> _nTech;
    
        [DataMember]
        public Nullable<int> nVS
        {
            get
            {
                return _nVS;
            }
            set
            {
                if (_nVS != value)
                {
                    _nVS = value;
                    OnPropertyChanged("nVS");
                }
            }
        }
        private Nullable<int> _nVS;
    
        [DataMember]
        public Nullable<int> nVert
        {
            get
            {
                return _nVert;
            }
            set
            {
                if (_nVert != value)
                {
                    _nVert = value;
                    OnPropertyChanged("nVert");
                }
            }
        }
        private Nullable<int> _nVert;
    
        [DataMember]
        public Nullable<int> nGot_PDPS
        {
            get
            {
                return _nGot_PDPS;
            }
            set
            {
                if (_nGot_PDPS != value)
                {
                    _nGot_PDPS = value;
                    OnPropertyChanged("nGot_PDPS");
                }
            }
        }
        private Nullable<int> _nGot_PDPS;
    
        [DataMember]
        public Nullable<int> nLesozag
        {
            get
            {
                return _nLesozag;
            }
            set
            {
                if (_nLesozag != value)
                {
                    _nLesozag = value;
                    OnPropertyChanged("nLesozag");
                }
            }
        }
        private Nullable<int> _nLesozag;
    
        [DataMember]
        public Nullable<int> nSelhoz
        {
            get
            {
                return _nSelhoz;
            }
            set
            {
                if (_nSelhoz != value)
                {
                    _nSelhoz = value;
                    OnPropertyChanged("nSelhoz");
                }
            }
        }
        private Nullable<int> _nSelhoz;
    
        [DataMember]
        public Nullable<int> nGroz
        {
            get
            {
                return _nGroz;
            }
            set
            {
                if (_nGroz != value)
                {
                    _nGroz = value;
                    OnPropertyChanged("nGroz");
                }
            }
        }
        private Nullable<int> _nGroz;
    
        [DataMember]
        public Nullable<int> nNasel
        {
            get
            {
                return _nNasel;
            }
            set
            {
                if (_nNasel != value)
                {
                    _nNasel = value;
                    OnPropertyChanged("nNasel");
                }
            }
        }
        private Nullable<int> _nNasel;
    
        [DataMember]
        public Nullable<int> nNeobsl
        {
            get
            {
                return _nNeobsl;
            }
            set
            {
                if (_nNeobsl != value)
                {
                    _nNeobsl = value;
                    OnPropertyChanged("nNeobsl");
                }
            }
        }
        private Nullable<int> _nNeobsl;
    
        /// <summary>
        /// Lifted DateTime comparison: null to null is no change, while a value to null is a
        /// change.
        /// </summary>
        [DataMember]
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
    
        [DataMember]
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
        /// Nullable&lt;bool&gt; has three states; switching between null and false raises a change
        /// like any other value.
        /// </summary>
        [DataMember]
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
    
        [DataMember]
        public Nullable<bool> lNew
        {
            get
            {
                return _lNew;
            }
            set
            {
                if (_lNew != value)
                {
                    _lNew = value;
                    OnPropertyChanged("lNew");
                }
            }
        }
        private Nullable<bool> _lNew;
    
        /// <summary>
        /// Non-nullable bool that defaults to false; unlike lAct and lNew it cannot hold null.
        /// </summary>
        [DataMember]
        public bool intime
        {
            get
            {
                return _intime;
            }
            set
            {
                if (_intime != value)
                {
                    _intime = value;
                    OnPropertyChanged("intime");
                }
            }
        }
        private bool _intime;
    
        /// <summary>
        /// Plain string with no reference or fixup attached here, so setting it only changes state
        /// and notifies, unlike pri_kpri and ter.
        /// </summary>
        [DataMember]
        public string id_avia_21_day
        {
            get
            {
                return _id_avia_21_day;
            }
            set
            {
                if (_id_avia_21_day != value)
                {
                    _id_avia_21_day = value;
                    OnPropertyChanged("id_avia_21_day");
                }
            }
        }
        private string _id_avia_21_day;
    
        [DataMember]
        public Nullable<int> nLok
        {
            get
            {
                return _nLok;
            }
            set
            {
                if (_nLok != value)
                {
                    _nLok = value;
                    OnPropertyChanged("nLok");
                }
            }
        }
        private Nullable<int> _nLok;
    
        /// <summary>
        /// The backing field is _lokDay, but the notified name is the property name LokDay, which
        /// is what PropertyChanged listeners match against.
        /// </summary>
        [DataMember]
        public Nullable<int> LokDay
        {
            get
            {
                return _lokDay;
            }
            set
            {
                if (_lokDay != value)
                {
                    _lokDay = value;
                    OnPropertyChanged("LokDay");
                }
            }
        }
        private Nullable<int> _lokDay;
    
        [DataMember]
        public Nullable<int> LikvFirstDay
        {
            get
            {
                return _likvFirstDay;
            }
            set
            {
                if (_likvFirstDay != value)
                {
                    _likvFirstDay = value;
                    OnPropertyChanged("LikvFirstDay");
                }
            }
        }
        private Nullable<int> _likvFirstDay;
    
        [DataMember]
        public Nullable<int> ReadyGroundPeople
        {
            get
            {
                return _readyGroundPeople;
            }
            set
            {
                if (_readyGroundPeople != value)
                {
                    _readyGroundPeople = value;
                    OnPropertyChanged("ReadyGroundPeople");
                }
            }
        }
        private Nullable<int> _readyGroundPeople;
    
        [DataMember]
        public Nullable<decimal> PlActive
        {
            get
            {
                return _plActive;
            }
            set
            {
                if (_plActive != value)
                {
                    _plActive = value;
                    OnPropertyChanged("PlActive");
                }
            }
        }
        private Nullable<decimal> _plActive;
    
        [DataMember]
        public Nullable<decimal> PlLikv
        {
            get
            {
                return _plLikv;
            }
            set
            {
                if (_plLikv != value)
                {
                    _plLikv = value;
                    OnPropertyChanged("PlLikv");
                }
            }
        }
        private Nullable<decimal> _plLikv;
    
        [DataMember]
        public Nullable<decimal> PlLocal
        {
            get
            {
                return _plLocal;
            }
            set
            {
                if (_plLocal != value)
                {
                    _plLocal = value;
                    OnPropertyChanged("PlLocal");
                }
            }
        }
        private Nullable<decimal> _plLocal;
    
        [DataMember]
        public Nullable<decimal> PlLocalDay
        {
            get
            {
                return _plLocalDay;
            }
            set
            {
                if (_plLocalDay != value)
                {
                    _plLocalDay = value;
                    OnPropertyChanged("PlLocalDay");
                }
            }
        }
        private Nullable<decimal> _plLocalDay;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Reference compare: a different Prinad instance with the same id still counts as a change
        /// and runs the fixup.
        /// </summary>
        [DataMember]
        public Prinad Prinad
        {
            get { return _prinad; }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    // The new object is stored before FixupPrinad runs, so the fixup reads the new
                    // value from Prinad and gets the old one as an argument.
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    // This only notifies; any tracker state change comes from FixupPrinad writing
                    // pri_kpri when the ids differ.
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;
    
        /// <summary>
        /// Same pattern as Prinad: store first, then FixupTer1 with the old value, then notify.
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

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// State rule: Unchanged or Modified becomes Modified, while Added and Deleted stay as they
        /// are. ChangeTrackingEnabled is not checked here, so the state moves on every real change.
        /// Reading ChangeTracker here creates a tracker if none exists yet.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // The event is raised only when some handler is subscribed through the
            // INotifyPropertyChanged interface.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Navigation changes leave ChangeTracker.State alone and only notify listeners.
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
        /// Explicit interface implementation: handlers can subscribe only through an
        /// INotifyPropertyChanged reference, and they go to the private _propertyChanged event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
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

        /// <summary>
        /// Private event that both OnPropertyChanged and OnNavigationPropertyChanged raise after a
        /// null check.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion

        /// <summary>
        /// Created on first read and subscribed to HandleObjectStateChanging. Because it is a
        /// DataMember, the tracker travels with the entity.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // A tracker that was set to null is rebuilt here on the next read, so callers never
            // get null.
            get 
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // The old tracker is unsubscribed before the swap, so a state change on a replaced
            // tracker cannot clear this entity's references. The new one is subscribed, including
            // a tracker assigned during deserialization.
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
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Runs whenever the tracker's state is about to change; only a move to Deleted acts.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                // Clearing goes through the reference setters, so the fixups take this entity out
                // of the Prinad and Ter collections before it is deleted.
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the key-string setters
        /// and both fixups read it to skip syncing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// The serializer calls this before any member is assigned, so every setter that runs
        /// during loading sees IsDeserializing as true.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// The serializer calls this after all members are set; syncing is back on, and from then
        /// on tracking records changes.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is enabled here, after loading, so none of the assignments made while
            // loading count as user edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Both references go through their setters, so fixup and original-value recording still
        /// run. The key strings pri_kpri and ter keep their values, because a fixup with a null
        /// reference does not write them.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Prinad = null;
            this.Ter1 = null;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps both sides of the Prinad relation consistent after the reference changes: the
        /// inverse collections, the pri_kpri key, and the tracker's original values.
        /// </summary>
        private void FixupPrinad(Prinad previousValue)
        {
            // While deserializing, the serialized graph and keys are taken as they are, and no
            // original values are recorded.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check keeps the remove from running on a collection that no longer
            // holds this entity.
            if (previousValue != null && previousValue.avia_21_day_temp.Contains(this))
            {
                previousValue.avia_21_day_temp.Remove(this);
            }
    
            if (Prinad != null)
            {
                // The Contains check stops duplicates when the other side has already added this
                // entity.
                if (!Prinad.avia_21_day_temp.Contains(this))
                {
                    Prinad.avia_21_day_temp.Add(this);
                }
                // Writing pri_kpri goes through its setter, which records the old key and marks
                // the entity Modified. Because the new Prinad.id equals the value, the setter
                // keeps Prinad attached. Example: switching from a Prinad with id "A" to one with
                // id "B" sets pri_kpri to "B".
                if (pri_kpri != Prinad.id)
                {
                    pri_kpri = Prinad.id;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference goes back to the value already recorded as original, that entry
                // is removed, so the relation stops showing as changed. Otherwise the previous
                // object is recorded as the original.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && (ChangeTracker.OriginalValues["Prinad"] == Prinad))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                // A newly attached Prinad that is not tracking yet is started, so edits to it are
                // recorded as well.
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupPrinad, applied to the Ter1 reference, its avia_21_day_temp
        /// collection and the ter key.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The entity is taken out of the old Ter's collection only if that collection still
            // holds it.
            if (previousValue != null && previousValue.avia_21_day_temp.Contains(this))
            {
                previousValue.avia_21_day_temp.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_21_day_temp.Contains(this))
                {
                    Ter1.avia_21_day_temp.Add(this);
                }
                // Writing ter through its setter records the old key and marks the entity
                // Modified. The ids now match, so Ter1 stays attached.
                if (ter != Ter1.id)
                {
                    ter = Ter1.id;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the recorded original Ter1 drops the "Ter1" entry; any other
                // change records the previous object.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                // Starts tracking on the new Ter1 if it was not tracking yet, so changes made to
                // it after it is attached are recorded too.
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter1.StartTracking();
                }
            }
        }

        #endregion
    }
}
