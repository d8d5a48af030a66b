/*
 * A serializable daily record, keyed by the string id, whose property setters report every change
 * through PropertyChanged and move its ChangeTracker state to Modified. The two string keys
 * pri_kpri and ter mirror the references Prinad and Ter1. Setting a key that no longer matches
 * clears the reference, and setting a reference rewrites the key and this object's place in the
 * related object's avia_21_day collection through FixupPrinad and FixupTer1. Serialization
 * callbacks switch that synchronisation off while members are being restored, then turn change
 * tracking on. Moving the tracker to Deleted clears both references, which also detaches this
 * object from the related collections.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old {
    /// <summary>
    /// KnownType lets the data contract serializer accept Prinad and Ter instances in the graph,
    /// and IsReference=true writes each object once with references, so the cycle from a Prinad or
    /// Ter back through its avia_21_day collection to this object can be serialized.
    /// </summary>
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Ter))]
    [DataContract(IsReference=true)]
    public class avia_21_day : IObjectWithChangeTracker, INotifyPropertyChanged {
        #region Primitive Properties
        [DataMember()]
        public string id {
            get { return _id; }
            set {
                if (_id != value) {
                    // With tracking enabled and the state Unchanged or Modified, a new id throws,
                    // and the value stays as it was. In the Added state, or with tracking off, for
                    // example during deserialization before OnDeserializedMethod runs, the change
                    // is accepted.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
        [DataMember()]
        public string cOKPO {
            get { return _cOKPO; }
            set {
                if (_cOKPO != value) {
                    _cOKPO = value;
                    OnPropertyChanged("cOKPO");
                }
            }
        }
        private string _cOKPO;
        [DataMember()]
        public System.DateTime dDate {
            get { return _dDate; }
            set {
                if (_dDate != value) {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        private System.DateTime _dDate;
        [DataMember()]
        public int cKod {
            get { return _cKod; }
            set {
                if (_cKod != value) {
                    _cKod = value;
                    OnPropertyChanged("cKod");
                }
            }
        }
        private int _cKod;
        [DataMember()]
        public string pri_kpri {
            get { return _pri_kpri; }
            set {
                if (_pri_kpri != value) {
                    // The old key is recorded before anything changes, so it is captured even when
                    // clearing Prinad below re-enters this setter.
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // While deserializing, the key and the reference are restored separately and
                    // must not clear each other, so the consistency check runs only afterwards.
                    if (!IsDeserializing) {
                        // Example: pri_kpri "A" with Prinad.id "A", then set to "B". Prinad is
                        // nulled, FixupPrinad removes this from the old Prinad's collection and
                        // re-enters this setter with null, setting _pri_kpri to null. The
                        // assignment below then stores "B". A null Prinad, or one whose id already
                        // equals the value, is left alone.
                        if (this.Prinad != null && this.Prinad.id != value) {
                            this.Prinad = null;
                        }
                    }
                    _pri_kpri = value;
                    OnPropertyChanged("pri_kpri");
                }
            }
        }
        private string _pri_kpri;
        [DataMember()]
        public string ter {
            get { return _ter; }
            set {
                if (_ter != value) {
                    // The same pattern as pri_kpri, guarding the Ter1 reference instead of Prinad.
                    ChangeTracker.RecordOriginalValue("ter", _ter);
                    if (!IsDeserializing) {
                        if (this.Ter1 != null && this.Ter1.id != value) {
                            this.Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("ter");
                }
            }
        }
        private string _ter;
        [DataMember()]
        public Nullable<int> nKol {
            get { return _nKol; }
            set {
                if (_nKol != value) {
                    _nKol = value;
                    OnPropertyChanged("nKol");
                }
            }
        }
        private Nullable<int> _nKol;
        [DataMember()]
        public Nullable<int> nKol_Day {
            get { return _nKol_Day; }
            set {
                if (_nKol_Day != value) {
                    _nKol_Day = value;
                    OnPropertyChanged("nKol_Day");
                }
            }
        }
        private Nullable<int> _nKol_Day;
        [DataMember()]
        public Nullable<int> nLikv {
            get { return _nLikv; }
            set {
                if (_nLikv != value) {
                    _nLikv = value;
                    OnPropertyChanged("nLikv");
                }
            }
        }
        private Nullable<int> _nLikv;
        [DataMember()]
        public Nullable<int> nLikv_Prev {
            get { return _nLikv_Prev; }
            set {
                if (_nLikv_Prev != value) {
                    _nLikv_Prev = value;
                    OnPropertyChanged("nLikv_Prev");
                }
            }
        }
        private Nullable<int> _nLikv_Prev;
        [DataMember()]
        public Nullable<decimal> nPl_Ob {
            get { return _nPl_Ob; }
            set {
                if (_nPl_Ob != value) {
                    _nPl_Ob = value;
                    OnPropertyChanged("nPl_Ob");
                }
            }
        }
        private Nullable<decimal> _nPl_Ob;
        [DataMember()]
        public Nullable<decimal> nPl {
            get { return _nPl; }
            set {
                if (_nPl != value) {
                    _nPl = value;
                    OnPropertyChanged("nPl");
                }
            }
        }
        private Nullable<decimal> _nPl;
        [DataMember()]
        public Nullable<decimal> nPl_verh {
            get { return _nPl_verh; }
            set {
                if (_nPl_verh != value) {
                    _nPl_verh = value;
                    OnPropertyChanged("nPl_verh");
                }
            }
        }
        private Nullable<decimal> _nPl_verh;
        [DataMember()]
        public Nullable<decimal> nPl_nepok {
            get { return _nPl_nepok; }
            set {
                if (_nPl_nepok != value) {
                    _nPl_nepok = value;
                    OnPropertyChanged("nPl_nepok");
                }
            }
        }
        private Nullable<decimal> _nPl_nepok;
        [DataMember()]
        public Nullable<decimal> nPl_neles {
            get { return _nPl_neles; }
            set {
                if (_nPl_neles != value) {
                    _nPl_neles = value;
                    OnPropertyChanged("nPl_neles");
                }
            }
        }
        private Nullable<decimal> _nPl_neles;
        [DataMember()]
        public Nullable<int> nPeople {
            get { return _nPeople; }
            set {
                if (_nPeople != value) {
                    _nPeople = value;
                    OnPropertyChanged("nPeople");
                }
            }
        }
        private Nullable<int> _nPeople;
        [DataMember()]
        public Nullable<int> nPDPS {
            get { return _nPDPS; }
            set {
                if (_nPDPS != value) {
                    _nPDPS = value;
                    OnPropertyChanged("nPDPS");
                }
            }
        }
        private Nullable<int> _nPDPS;
        [DataMember()]
        public Nullable<int> nPriv {
            get { return _nPriv; }
            set {
                if (_nPriv != value) {
                    _nPriv = value;
                    OnPropertyChanged("nPriv");
                }
            }
        }
        private Nullable<int> _nPriv;
        [DataMember()]
        public Nullable<int> nTech {
            get { return _nTech; }
            set {
                if (_nTech != value) {
                    _nTech = value;
                    OnPropertyChanged("nTech");
                }
            }
        }
        private Nullable<int> _nTech;
        [DataMember()]
        public Nullable<int> nVS {
            get { return _nVS; }
            set {
                if (_nVS != value) {
                    _nVS = value;
                    OnPropertyChanged("nVS");
                }
            }
        }
        private Nullable<int> _nVS;
        [DataMember()]
        public Nullable<int> nVert {
            get { return _nVert; }
            set {
                if (_nVert != value) {
                    _nVert = value;
                    OnPropertyChanged("nVert");
                }
            }
        }
        private Nullable<int> _nVert;
        [DataMember()]
        public Nullable<int> nGot_PDPS {
            get { return _nGot_PDPS; }
            set {
                if (_nGot_PDPS != value) {
                    _nGot_PDPS = value;
                    OnPropertyChanged("nGot_PDPS");
                }
            }
        }
        private Nullable<int> _nGot_PDPS;
        [DataMember()]
        public Nullable<int> nLesozag {
            get { return _nLesozag; }
            set {
                if (_nLesozag != value) {
                    _nLesozag = value;
                    OnPropertyChanged("nLesozag");
                }
            }
        }
        private Nullable<int> _nLesozag;
        [DataMember()]
        public Nullable<int> nSelhoz {
            get { return _nSelhoz; }
            set {
                if (_nSelhoz != value) {
                    _nSelhoz = value;
                    OnPropertyChanged("nSelhoz");
                }
            }
        }
        private Nullable<int> _nSelhoz;
        [DataMember()]
        public Nullable<int> nGroz {
            get { return _nGroz; }
            set {
                if (_nGroz != value) {
                    _nGroz = value;
                    OnPropertyChanged("nGroz");
                }
            }
        }
        private Nullable<int> _nGroz;
        [DataMember()]
        public Nullable<int> nNasel {
            get { return _nNasel; }
            set {
                if (_nNasel != value) {
                    _nNasel = value;
                    OnPropertyChanged("nNasel");
                }
            }
        }
        private Nullable<int> _nNasel;
        [DataMember()]
        public Nullable<int> nNeobsl {
            get { return _nNeobsl; }
            set {
                if (_nNeobsl != value) {
                    _nNeobsl = value;
                    OnPropertyChanged("nNeobsl");
                }
            }
        }
        private Nullable<int> _nNeobsl;
        [DataMember()]
        public Nullable<System.DateTime> dEdit {
            get { return _dEdit; }
            set {
                if (_dEdit != value) {
                    _dEdit = value;
                    OnPropertyChanged("dEdit");
                }
            }
        }
        private Nullable<System.DateTime> _dEdit;
        [DataMember()]
        public string cEdit {
            get { return _cEdit; }
            set {
                if (_cEdit != value) {
                    _cEdit = value;
                    OnPropertyChanged("cEdit");
                }
            }
        }
        private string _cEdit;
        [DataMember()]
        public Nullable<bool> lAct {
            get { return _lAct; }
            set {
                if (_lAct != value) {
                    _lAct = value;
                    OnPropertyChanged("lAct");
                }
            }
        }
        private Nullable<bool> _lAct;
        [DataMember()]
        public Nullable<bool> lNew {
            get { return _lNew; }
            set {
                if (_lNew != value) {
                    _lNew = value;
                    OnPropertyChanged("lNew");
                }
            }
        }
        private Nullable<bool> _lNew;
        [DataMember()]
        public Nullable<int> nLok {
            get { return _nLok; }
            set {
                if (_nLok != value) {
                    _nLok = value;
                    OnPropertyChanged("nLok");
                }
            }
        }
        private Nullable<int> _nLok;
        [DataMember()]
        public Nullable<int> LokDay {
            get { return _lokDay; }
            set {
                if (_lokDay != value) {
                    _lokDay = value;
                    OnPropertyChanged("LokDay");
                }
            }
        }
        private Nullable<int> _lokDay;
        [DataMember()]
        public Nullable<int> LikvFirstDay {
            get { return _likvFirstDay; }
            set {
                if (_likvFirstDay != value) {
                    _likvFirstDay = value;
                    OnPropertyChanged("LikvFirstDay");
                }
            }
        }
        private Nullable<int> _likvFirstDay;
        [DataMember()]
        public Nullable<int> ReadyGroundPeople {
            get { return _readyGroundPeople; }
            set {
                if (_readyGroundPeople != value) {
                    _readyGroundPeople = value;
                    OnPropertyChanged("ReadyGroundPeople");
                }
            }
        }
        private Nullable<int> _readyGroundPeople;
        [DataMember()]
        public Nullable<decimal> PlActive {
            get { return _plActive; }
            set {
                if (_plActive != value) {
                    _plActive = value;
                    OnPropertyChanged("PlActive");
                }
            }
        }
        private Nullable<decimal> _plActive;
        [DataMember()]
        public Nullable<decimal> PlLikv {
            get { return _plLikv; }
            set {
                if (_plLikv != value) {
                    _plLikv = value;
                    OnPropertyChanged("PlLikv");
                }
            }
        }
        private Nullable<decimal> _plLikv;
        [DataMember()]
        public Nullable<decimal> PlLocal {
            get { return _plLocal; }
            set {
                if (_plLocal != value) {
                    _plLocal = value;
                    OnPropertyChanged("PlLocal");
                }
            }
        }
        private Nullable<decimal> _plLocal;
        [DataMember()]
        public Nullable<decimal> PlLocalDay {
            get { return _plLocalDay; }
            set {
                if (_plLocalDay != value) {
                    _plLocalDay = value;
                    OnPropertyChanged("PlLocalDay");
                }
            }
        }
        private Nullable<decimal> _plLocalDay;

        #endregion

        #region Navigation Properties
    
        [DataMember()]
        public Prinad Prinad {
            get { return _prinad; }
            set {
                if (!ReferenceEquals(_prinad, value)) {
                    var previousValue = _prinad;
                    // The field is set before FixupPrinad so the fixup reads the new reference
                    // through Prinad while receiving the old one as an argument.
                    _prinad = value;
                    FixupPrinad(previousValue);
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;
    
        [DataMember()]
        public Ter Ter1 {
            get { return _ter1; }
            set {
                if (!ReferenceEquals(_ter1, value)) {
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
        /// Added and Deleted states are kept as they are; any other state, such as Unchanged,
        /// becomes Modified. The event is raised afterwards whether or not the state changed.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName) {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null) {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Unlike OnPropertyChanged, this leaves the tracker state alone. A reference change marks
        /// the object Modified only when the fixup actually changes the key property.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName) {
            if (_propertyChanged != null) {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    
        #region INotifyPropertyChanged Members
        
        /// <summary>
        /// Implemented explicitly, so callers must subscribe through an INotifyPropertyChanged
        /// reference. Handlers are stored in the private _propertyChanged event.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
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

        #endregion
    
        #region IObjectWithChangeTracker Members
        /// <summary>
        /// Serialized with the object, so a restored tracker goes through this setter and gets the
        /// handler attached.
        /// </summary>
        [DataMember()]
        public ObjectChangeTracker ChangeTracker {
            // Created lazily on first access, so any use of ChangeTracker, including in the
            // setters, never sees null.
            get {
                if (_changeTracker == null) {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set {
                // The handler is detached from the old tracker first, so a replaced tracker can no
                // longer clear this object's references.
                if (_changeTracker != null) {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null) {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker; 
        #endregion
    
        #region ChangeTracking Methods
        
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) {
            // Only a transition to Deleted reacts. Clearing the references runs both fixups, which
            // remove this object from the related collections and null the keys.
            if (e.NewState == ObjectState.Deleted) {
                ClearNavigationProperties();
            }
        }
        #endregion
    
    
        #region Association Fixup
        
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. While it is true,
        /// the key setters skip their consistency check and both fixup methods return at once.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context) {
            // Runs before any member is restored, so the property setters called during
            // deserialization skip association fixup.
            IsDeserializing = true;
        }
        
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context) {
            IsDeserializing = false;
            // After deserialization tracking is switched on whatever the serialized tracker held,
            // so later key edits throw and later changes are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Assigning null through the properties rather than the fields makes the fixups run, so
        /// subclasses that override this should do the same for any references they add.
        /// </summary>
        protected virtual void ClearNavigationProperties() {
            Prinad = null;
            Ter1 = null;
        }
    
        private void FixupPrinad(Prinad previousValue) {
            if (IsDeserializing) {
                return;
            }
        
            // The Contains check keeps Remove from being called for an object that is not in the
            // previous collection.
            if (previousValue != null && previousValue.avia_21_day.Contains(this)) {
                previousValue.avia_21_day.Remove(this);
            }
        
            if (Prinad != null) {
                // The Contains check keeps the object from being added twice when the inverse side
                // already holds it.
                if (!Prinad.avia_21_day.Contains(this)) {
                    Prinad.avia_21_day.Add(this);
                }
                // The key is assigned through its setter. Because Prinad.id now equals the new
                // value, the setter's mismatch check does not null the reference it is being
                // synced to.
                if (pri_kpri != Prinad.id) {
                    pri_kpri = Prinad.id;
                }
            }
            else {
                // With Prinad null, the pri_kpri setter finds no reference to clear, so only the
                // key changes.
                pri_kpri = null;
            }
        
            if (ChangeTracker.ChangeTrackingEnabled) {
                // A change back to the recorded original cancels out. For example, A to B records
                // A, then B back to A finds A as the original and removes the entry. Any other
                // change records the previous reference.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Prinad"], Prinad)) {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                // A newly attached Prinad that is not yet tracked starts tracking, so objects
                // reached through this one are tracked too.
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled) {
                    Prinad.StartTracking();
                }
            }
        }
    
        private void FixupTer1(Ter previousValue) {
            // The mirror of FixupPrinad for Ter1 and the ter key: collection membership, key sync,
            // original-value bookkeeping, then tracking.
            if (IsDeserializing) {
                return;
            }
        
            if (previousValue != null && previousValue.avia_21_day.Contains(this)) {
                previousValue.avia_21_day.Remove(this);
            }
        
            if (Ter1 != null) {
                if (!Ter1.avia_21_day.Contains(this)) {
                    Ter1.avia_21_day.Add(this);
                }
                if (ter != Ter1.id) {
                    // Assigned through the setter, whose mismatch check sees Ter1.id equal to the
                    // value and so keeps the reference.
                    ter = Ter1.id;
                }
            }
            else {
                ter = null;
            }
        
            if (ChangeTracker.ChangeTrackingEnabled) {
                // Setting Ter1 back to its recorded original removes the entry instead of
                // recording the previous reference again.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ReferenceEquals(ChangeTracker.OriginalValues["Ter1"], Ter1)) {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled) {
                    Ter1.StartTracking();
                }
            }
        }
        #endregion
    }
}
