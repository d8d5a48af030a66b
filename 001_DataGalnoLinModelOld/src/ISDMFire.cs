/*
 * Holds one record with many scalar columns and three references, two to ISDMFireState and one to
 * Ter, each paired with a key scalar: cCodState, cCodStateOnDate and ter. Assigning a reference
 * runs its Fixup method. The Fixup removes this record from the old related object's collection,
 * adds it to the new one, copies the related key into the paired scalar and records the previous
 * reference as an original value. Assigning a key scalar records its old value and drops a
 * reference whose key no longer matches. Edits raise PropertyChanged and mark the tracker Modified
 * unless it is Added or Deleted. Deserialization suppresses fixups and then enables tracking, and
 * a move to Deleted clears all three references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference together with the Ter and ISDMFireState known types lets one related object
    /// shared by many records be serialized once and restored as one shared instance.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(ISDMFireState))]
    public class ISDMFire: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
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
                    // The key rule is the same as for other keyed properties: once
                    // OnDeserializedMethod has enabled tracking, a record whose state is not Added
                    // throws on a new id.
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
        public string cNumber
        {
            get
            {
                return _cNumber;
            }
            set
            {
                if (_cNumber != value)
                {
                    _cNumber = value;
                    OnPropertyChanged("cNumber");
                }
            }
        }
        private string _cNumber;
    
        [DataMember]
        public Nullable<int> iNumber
        {
            get
            {
                return _iNumber;
            }
            set
            {
                if (_iNumber != value)
                {
                    _iNumber = value;
                    OnPropertyChanged("iNumber");
                }
            }
        }
        private Nullable<int> _iNumber;
    
        [DataMember]
        public double fShirota
        {
            get
            {
                return _fShirota;
            }
            set
            {
                // Doubles are compared with !=, so assigning NaN always counts as a change,
                // because NaN never equals itself.
                if (_fShirota != value)
                {
                    _fShirota = value;
                    OnPropertyChanged("fShirota");
                }
            }
        }
        private double _fShirota;
    
        [DataMember]
        public double fDolgota
        {
            get
            {
                return _fDolgota;
            }
            set
            {
                if (_fDolgota != value)
                {
                    _fDolgota = value;
                    OnPropertyChanged("fDolgota");
                }
            }
        }
        private double _fDolgota;
    
        [DataMember]
        public string cCity
        {
            get
            {
                return _cCity;
            }
            set
            {
                if (_cCity != value)
                {
                    _cCity = value;
                    OnPropertyChanged("cCity");
                }
            }
        }
        private string _cCity;
    
        [DataMember]
        public string cCod_lx
        {
            get
            {
                return _cCod_lx;
            }
            set
            {
                if (_cCod_lx != value)
                {
                    _cCod_lx = value;
                    OnPropertyChanged("cCod_lx");
                }
            }
        }
        private string _cCod_lx;
    
        [DataMember]
        public string kod_LV_unikalniy
        {
            get
            {
                return _kod_LV_unikalniy;
            }
            set
            {
                if (_kod_LV_unikalniy != value)
                {
                    _kod_LV_unikalniy = value;
                    OnPropertyChanged("kod_LV_unikalniy");
                }
            }
        }
        private string _kod_LV_unikalniy;
    
        [DataMember]
        public Nullable<decimal> iAzimuth
        {
            get
            {
                return _iAzimuth;
            }
            set
            {
                if (_iAzimuth != value)
                {
                    _iAzimuth = value;
                    OnPropertyChanged("iAzimuth");
                }
            }
        }
        private Nullable<decimal> _iAzimuth;
    
        [DataMember]
        public Nullable<decimal> fUdalen
        {
            get
            {
                return _fUdalen;
            }
            set
            {
                if (_fUdalen != value)
                {
                    _fUdalen = value;
                    OnPropertyChanged("fUdalen");
                }
            }
        }
        private Nullable<decimal> _fUdalen;
    
        [DataMember]
        public System.DateTime FirstFixDate
        {
            get
            {
                return _firstFixDate;
            }
            set
            {
                if (_firstFixDate != value)
                {
                    _firstFixDate = value;
                    OnPropertyChanged("FirstFixDate");
                }
            }
        }
        private System.DateTime _firstFixDate;
    
        [DataMember]
        public Nullable<System.DateTime> LastFixDate
        {
            get
            {
                return _lastFixDate;
            }
            set
            {
                if (_lastFixDate != value)
                {
                    _lastFixDate = value;
                    OnPropertyChanged("LastFixDate");
                }
            }
        }
        private Nullable<System.DateTime> _lastFixDate;
    
        [DataMember]
        public decimal FixArea
        {
            get
            {
                return _fixArea;
            }
            set
            {
                if (_fixArea != value)
                {
                    _fixArea = value;
                    OnPropertyChanged("FixArea");
                }
            }
        }
        private decimal _fixArea;
    
        [DataMember]
        public int cCodState
        {
            get
            {
                return _cCodState;
            }
            set
            {
                if (_cCodState != value)
                {
                    // The old key is recorded before anything else changes. Example: with
                    // cCodState 3 and a linked state whose cod is 3, setting 7 records 3. The
                    // linked state's cod no longer matches, so it is set to null, which runs
                    // FixupISDMFireState to take this record off that state's ISDMFire list. The
                    // field then becomes 7.
                    ChangeTracker.RecordOriginalValue("cCodState", _cCodState);
                    // While deserializing, the reference is left alone, because properties arrive
                    // in no guaranteed order and the key may be read before the reference.
                    if (!IsDeserializing)
                    {
                        // A reference whose cod already equals the new key is kept. This is the
                        // path taken when FixupISDMFireState copies cod back into cCodState, so
                        // the reference it just set survives.
                        if (ISDMFireState != null && ISDMFireState.cod != value)
                        {
                            ISDMFireState = null;
                        }
                    }
                    _cCodState = value;
                    OnPropertyChanged("cCodState");
                }
            }
        }
        private int _cCodState;
    
        [DataMember]
        public Nullable<int> cCodStateOnDate
        {
            get
            {
                return _cCodStateOnDate;
            }
            set
            {
                if (_cCodStateOnDate != value)
                {
                    // Trace with cCodStateOnDate 4, a linked state with cod 4, and a new value of
                    // 9: 4 is recorded, and ISDMFireState1 is set to null. That runs
                    // FixupISDMFireState1, which sets cCodStateOnDate to null through this same
                    // setter, and then this call stores 9. The key ends at 9 with no reference.
                    ChangeTracker.RecordOriginalValue("cCodStateOnDate", _cCodStateOnDate);
                    if (!IsDeserializing)
                    {
                        if (ISDMFireState1 != null && ISDMFireState1.cod != value)
                        {
                            ISDMFireState1 = null;
                        }
                    }
                    _cCodStateOnDate = value;
                    OnPropertyChanged("cCodStateOnDate");
                }
            }
        }
        private Nullable<int> _cCodStateOnDate;
    
        [DataMember]
        public Nullable<bool> bStateOnDateName
        {
            get
            {
                return _bStateOnDateName;
            }
            set
            {
                if (_bStateOnDateName != value)
                {
                    _bStateOnDateName = value;
                    OnPropertyChanged("bStateOnDateName");
                }
            }
        }
        private Nullable<bool> _bStateOnDateName;
    
        [DataMember]
        public Nullable<System.DateTime> LiqDate
        {
            get
            {
                return _liqDate;
            }
            set
            {
                if (_liqDate != value)
                {
                    _liqDate = value;
                    OnPropertyChanged("LiqDate");
                }
            }
        }
        private Nullable<System.DateTime> _liqDate;
    
        [DataMember]
        public decimal AreaAll
        {
            get
            {
                return _areaAll;
            }
            set
            {
                if (_areaAll != value)
                {
                    _areaAll = value;
                    OnPropertyChanged("AreaAll");
                }
            }
        }
        private decimal _areaAll;
    
        [DataMember]
        public Nullable<decimal> AreaPokr
        {
            get
            {
                return _areaPokr;
            }
            set
            {
                if (_areaPokr != value)
                {
                    _areaPokr = value;
                    OnPropertyChanged("AreaPokr");
                }
            }
        }
        private Nullable<decimal> _areaPokr;
    
        [DataMember]
        public string cComment
        {
            get
            {
                return _cComment;
            }
            set
            {
                if (_cComment != value)
                {
                    _cComment = value;
                    OnPropertyChanged("cComment");
                }
            }
        }
        private string _cComment;
    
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
                    // Same pattern for the Ter link: a Ter1 whose id differs from the new ter is
                    // detached. FixupTer1 has no null branch, so detaching it does not touch ter
                    // again.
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
        private string _ter;
    
        [DataMember]
        public string uniqISDM
        {
            get
            {
                return _uniqISDM;
            }
            set
            {
                if (_uniqISDM != value)
                {
                    _uniqISDM = value;
                    OnPropertyChanged("uniqISDM");
                }
            }
        }
        private string _uniqISDM;
    
        [DataMember]
        public byte[] poly_wkb
        {
            get
            {
                return _poly_wkb;
            }
            set
            {
                // Arrays are compared by reference, so a new array with identical bytes still
                // raises PropertyChanged and marks the record Modified.
                if (_poly_wkb != value)
                {
                    _poly_wkb = value;
                    OnPropertyChanged("poly_wkb");
                }
            }
        }
        private byte[] _poly_wkb;

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public ISDMFireState ISDMFireState
        {
            get
            {
                return _iSDMFireState;
            }
            set
            {
                if (!ReferenceEquals(_iSDMFireState, value))
                {
                    // The new reference is stored before the fixup runs, because the fixup reads
                    // the ISDMFireState property as the current value and takes only the old one
                    // as an argument.
                    var previousValue = _iSDMFireState;
                    _iSDMFireState = value;
                    FixupISDMFireState(previousValue);
                    OnNavigationPropertyChanged("ISDMFireState");
                }
            }
        }
        private ISDMFireState _iSDMFireState;
    
        [DataMember]
        public ISDMFireState ISDMFireState1
        {
            get
            {
                return _iSDMFireState1;
            }
            set
            {
                if (!ReferenceEquals(_iSDMFireState1, value))
                {
                    var previousValue = _iSDMFireState1;
                    _iSDMFireState1 = value;
                    // skipKeys keeps its default of false here, so clearing this reference also
                    // sets cCodStateOnDate to null.
                    FixupISDMFireState1(previousValue);
                    OnNavigationPropertyChanged("ISDMFireState1");
                }
            }
        }
        private ISDMFireState _iSDMFireState1;
    
        [DataMember]
        public Ter Ter1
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
                    // FixupTer1 moves this record between the ISDMFire lists of the old and new
                    // Ter and copies the new Ter's id into ter.
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;

        #endregion
        #region ChangeTracking
        
        /// <summary>
        /// Scalar edits turn any state other than Added or Deleted into Modified. A reference
        /// change marks the record Modified indirectly, because its fixup assigns the paired key
        /// scalar through that key's setter; that happens only when the new reference is not null
        /// and its key differs from the stored one.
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
        /// Only notifies; the tracker state is left as it is.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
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
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Built on first read and subscribed to HandleObjectStateChanging. Every setter and
            // fixup goes through this getter, so the tracker exists once any of them has run.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // The state handler is moved from the old tracker to the new one so that exactly one
            // tracker drives the delete handling.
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
            // Entering Deleted detaches all three references through ClearNavigationProperties.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking starts once the whole record has been read, so key changes and reference
            // fixups made from then on are recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// An internal handler for another object's state change: when that object moves to
        /// Deleted, this record is also marked deleted through MarkAsDeleted.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }
        /// <summary>
        /// Each null assignment runs its fixup, which removes this record from the related
        /// collection. Only clearing ISDMFireState1 also resets its key, so cCodState and ter keep
        /// their values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ISDMFireState = null;
            ISDMFireState1 = null;
            Ter1 = null;
        }

        private void FixupISDMFireState(ISDMFireState previousValue)
        {
            // While deserializing, neither side is rewritten and no original value is recorded.
            if (IsDeserializing)
            {
                return;
            }
    
            // Take this record off the old state's ISDMFire list, if it is still there.
            if (previousValue != null && previousValue.ISDMFire.Contains(this))
            {
                previousValue.ISDMFire.Remove(this);
            }
    
            // Link to the new state and copy its key. Example: a new state with cod 5 adds this
            // record to its ISDMFire list and sets cCodState to 5. Setting null leaves cCodState
            // unchanged, since this fixup has no null branch.
            if (ISDMFireState != null)
            {
                if (!ISDMFireState.ISDMFire.Contains(this))
                {
                    ISDMFireState.ISDMFire.Add(this);
                }
                cCodState = ISDMFireState.cod;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Going back to the original reference erases the recorded entry. Example: A to B
                // records A; a later B to A finds A stored and removes the entry. The stored value
                // is compared by reference.
                if (ChangeTracker.OriginalValues.ContainsKey("ISDMFireState")
                    && ChangeTracker.OriginalValues["ISDMFireState"] == ISDMFireState)
                {
                    ChangeTracker.OriginalValues.Remove("ISDMFireState");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ISDMFireState", previousValue);
                }
                // A newly linked state whose tracker reports tracking off has StartTracking called
                // on it.
                if (ISDMFireState != null && !ISDMFireState.ChangeTracker.ChangeTrackingEnabled)
                {
                    ISDMFireState.StartTracking();
                }
            }
        }
    
        private void FixupISDMFireState1(ISDMFireState previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Uses the related state's ISDMFire1 list, kept apart from the ISDMFire list used by
            // the other link to the same type.
            if (previousValue != null && previousValue.ISDMFire1.Contains(this))
            {
                previousValue.ISDMFire1.Remove(this);
            }
    
            if (ISDMFireState1 != null)
            {
                if (!ISDMFireState1.ISDMFire1.Contains(this))
                {
                    ISDMFireState1.ISDMFire1.Add(this);
                }
                // Copies the state's cod into the nullable key. For example, cod 2 gives
                // cCodStateOnDate 2, which the key setter treats as a match and so keeps the
                // reference.
                cCodStateOnDate = ISDMFireState1.cod;
            }
            else if (!skipKeys)
            {
                // With the default skipKeys of false, clearing the reference also clears the key;
                // a caller passing true keeps the old key.
                cCodStateOnDate = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Uses the same revert-or-record bookkeeping as the other references, under the
                // "ISDMFireState1" key.
                if (ChangeTracker.OriginalValues.ContainsKey("ISDMFireState1")
                    && ChangeTracker.OriginalValues["ISDMFireState1"] == ISDMFireState1)
                {
                    ChangeTracker.OriginalValues.Remove("ISDMFireState1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ISDMFireState1", previousValue);
                }
                if (ISDMFireState1 != null && !ISDMFireState1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ISDMFireState1.StartTracking();
                }
            }
        }
    
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Take this record off the previous Ter's ISDMFire list.
            if (previousValue != null && previousValue.ISDMFire.Contains(this))
            {
                previousValue.ISDMFire.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.ISDMFire.Contains(this))
                {
                    Ter1.ISDMFire.Add(this);
                }
                // Copies the Ter id into the string key. With no else branch, clearing Ter1 leaves
                // ter at its old value.
                ter = Ter1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Uses the same revert-or-record bookkeeping under the "Ter1" key, then calls
                // StartTracking on a newly linked Ter whose tracker reports tracking off.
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
