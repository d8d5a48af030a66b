/*
 * An entity record with a string key `id`, many scalar columns and two references, `Prinad` and
 * `Ter`, whose ids are mirrored into the foreign-key strings `pri_kpri` and `terCode`. Each scalar
 * setter ignores a value equal to the current one; otherwise it stores the value and calls
 * `OnPropertyChanged`, which marks the lazily created `ChangeTracker` as Modified and raises
 * `PropertyChanged`. Reference setters call a fixup method that keeps the related object's
 * `avia_21_day` collection in step, copies its id into the matching key string, and records or
 * drops the original reference. The key-string setters work the other way and drop an attached
 * reference whose id no longer matches. While a data-contract deserialization is running,
 * `IsDeserializing` turns these cross-updates off, and tracking is switched on once it ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// `IsReference = true` makes the data-contract serializer write each object once and refer
    /// back to it, so the cycle between this record and the `avia_21_day` collections on `Prinad1`
    /// and `Ter1` does not recurse without end.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(avia_21_day))]
    [KnownType(typeof(Prinad1))]
    [KnownType(typeof(Ter1))]
    public class avia_21_day: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// The key that `Equals` and `GetHashCode` rely on. It can be changed freely while tracking
        /// is off or the state is Added; otherwise any different value throws before anything is
        /// stored.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // String `!=` compares by value, so assigning the same text again neither throws
                // nor raises an event.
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
        /// The same pattern as every plain scalar below: an equal value is a no-op, and a new one
        /// goes through `OnPropertyChanged`. That call moves an Unchanged or Modified tracker to
        /// Modified and leaves Added or Deleted alone.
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
        /// DateTime equality compares ticks only, so assigning the same instant with a different
        /// Kind counts as no change and is not stored.
        /// </summary>
        [DataMember]
        public System.DateTime dDate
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
        private System.DateTime _dDate;
    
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
        /// Foreign-key text that mirrors `Prinad.id` and is kept in line with the `Prinad`
        /// reference in both directions.
        /// </summary>
        [DataMember]
        public string pri_kpri
        {
            get { return _pri_kpri; }
            set
            {
                if (_pri_kpri != value)
                {
                    // The old key is passed to the tracker before the field is overwritten, so the
                    // value from before the change is what gets recorded.
                    ChangeTracker.RecordOriginalValue("pri_kpri", _pri_kpri);
                    // During deserialization the reference may not be filled in yet, so the
                    // mismatch check is skipped to avoid dropping a reference that is about to be
                    // restored.
                    if (!IsDeserializing)
                    {
                        // Worked case: `Prinad.id` is "A" and "B" is assigned. `Prinad = null`
                        // runs `FixupPrinad`, which nests a call here that sets the key to null.
                        // Then "B" is stored, so the final key is "B" with no reference. Assigning
                        // "A" instead keeps the reference.
                        if (Prinad != null && Prinad.id != value)
                        {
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
        /// Mirrors `Ter.id` in the same way that `pri_kpri` mirrors `Prinad.id`.
        /// </summary>
        [DataMember]
        public string terCode
        {
            get { return _terCode; }
            set
            {
                if (_terCode != value)
                {
                    ChangeTracker.RecordOriginalValue("terCode", _terCode);
                    if (!IsDeserializing)
                    {
                        // An attached `Ter` with a different id is detached. Its fixup nests a
                        // call here that nulls `terCode`, and the new value is then stored below.
                        if (Ter != null && Ter.id != value)
                        {
                            Ter = null;
                        }
                    }
                    _terCode = value;
                    OnPropertyChanged("terCode");
                }
            }
        }
        private string _terCode;
    
        /// <summary>
        /// Lifted `!=` on nullable ints treats null and null as equal but null and 0 as different,
        /// so clearing a value to null is reported as a change.
        /// </summary>
        [DataMember]
        public Nullable<int> nKol
        {
            get { return _nKol; }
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
            get { return _nKol_Day; }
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
            get { return _nLikv; }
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
            get { return _nLikv_Prev; }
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
        /// Decimal equality ignores scale, so assigning 1.00 when 1.0 is stored counts as equal and
        /// leaves the stored scale as it was.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPl_Ob
        {
            get { return _nPl_Ob; }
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
            get { return _nPl; }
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
            get { return _nPl_verh; }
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
            get { return _nPl_nepok; }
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
            get { return _nPl_neles; }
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
        private Nullable<int> _nPeople;
    
        [DataMember]
        public Nullable<int> nPDPS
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
        private Nullable<int> _nPDPS;
    
        [DataMember]
        public Nullable<int> nPriv
        {
            get { return _nPriv; }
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
            get { return _nTech; }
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
            get { return _nVS; }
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
            get { return _nVert; }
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
            get { return _nGot_PDPS; }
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
            get { return _nLesozag; }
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
            get { return _nSelhoz; }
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
            get { return _nGroz; }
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
            get { return _nNasel; }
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
            get { return _nNeobsl; }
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
        /// Nullable DateTime comparison is false when only one side is null and otherwise compares
        /// ticks, as for `dDate`.
        /// </summary>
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
        public Nullable<bool> lNew
        {
            get { return _lNew; }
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

        [DataMember]
        public Nullable<int> nLok
        {
            get { return _nLok; }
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
        /// The name passed to `OnPropertyChanged` is the property name and not the field name,
        /// because listeners match on the property name.
        /// </summary>
        [DataMember]
        public Nullable<int> LokDay
        {
            get { return _lokDay; }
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
            get { return _likvFirstDay; }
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
            get { return _readyGroundPeople; }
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

        #endregion

        #region Object Identity
    
        /// <summary>
        /// Falls back to reference equality when the other object is not an `avia_21_day`, when
        /// deserialization is running and the key may not be set yet, or when this key is null.
        /// Example: two separate instances with id "X" are equal. An instance with id "X" is not
        /// equal to one with a null id.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as avia_21_day;
            if (other == null || IsDeserializing)
                return base.Equals(obj);
    
    		if (id == null)
    			return base.Equals(obj);
    			
            return id.Equals(other.id);
        }
    
        /// <summary>
        /// Hashes on `id` to match `Equals`. Because of this, changing `id` (allowed only while
        /// untracked or Added) changes the hash code of an object that already sits in a hashed
        /// collection.
        /// </summary>
        public override int GetHashCode()
        {
    		if (id == null)
    			return base.GetHashCode();
    			
            return id.GetHashCode();
        }

        #endregion
    
    	#region Association Fixup
    
        /// <summary>
        /// A reference, compared by identity rather than `Equals`, so a different instance carrying
        /// the same id still triggers the fixup.
        /// </summary>
        [DataMember]
        public Prinad1 Prinad
        {
            get { return _prinad; }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    var previousValue = _prinad;
                    // The field is assigned before the fixup runs, so `FixupPrinad` reads the new
                    // value through `Prinad` and the old one through its argument.
                    _prinad = value;
                    FixupPrinad(previousValue);
                    // Raises only the notification and does not mark the object Modified. The
                    // state change comes from the `pri_kpri` assignment made inside the fixup.
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad1 _prinad;
    
        [DataMember]
        public Ter1 Ter
        {
            get { return _ter; }
            set
            {
                // Same identity test as for `Prinad`, so reassigning the same instance does
                // nothing.
                if (!ReferenceEquals(_ter, value))
                {
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter1 _ter;

    	/// <summary>
    	/// Marks the object Modified even when `ChangeTrackingEnabled` is false. Reading
    	/// `ChangeTracker` here creates a tracker if none exists yet.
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

    	protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Implemented explicitly, so handlers can only subscribe through an
        /// `INotifyPropertyChanged` reference. They are stored in the private `_propertyChanged`
        /// delegate.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion


        #region ChangeTracking
    
        #region ChangeTracker
    
        /// <summary>
        /// Serialized with the object. The getter creates a tracker on first access, so this
        /// property is never null when read.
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
                // Unhooks the old tracker before the swap, so only state changes on the current
                // tracker reach `HandleObjectStateChanging`. Setting it to null just means the
                // next read creates a fresh tracker.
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
    
        #endregion
    
        #region ChangeTrackingMethods
        
        /// <summary>
        /// Moving to Deleted clears both references. Their fixups remove this record from the
        /// related collections and null `pri_kpri` and `terCode`.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks.
        /// Key-string checks and both fixup methods read it to skip their cross-updates.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        /// <summary>
        /// Switches tracking on after the data has been loaded, so only edits made from this point
        /// on record original values.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Assigns through the properties rather than the fields, so each fixup runs and the
        /// related collections and key strings are updated too.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Prinad = null;
            Ter = null;
        }
    
        #endregion
        #endregion
        /// <summary>
        /// Re-links this record after `Prinad` changes. It takes it out of the old collection, adds
        /// it to the new one, copies the new id into `pri_kpri`, and then updates the tracked
        /// original reference.
        /// </summary>
        private void FixupPrinad(Prinad1 previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The `Contains` check makes removal harmless when the old collection no longer holds
            // this record.
            if (previousValue != null && previousValue.avia_21_day.Contains(this))
            {
                previousValue.avia_21_day.Remove(this);
            }
    
            if (Prinad != null)
            {
                // Guarded so that a record already in the collection is not added twice.
                if (!Prinad.avia_21_day.Contains(this))
                {
                    Prinad.avia_21_day.Add(this);
                }
                // `Prinad.id` already matches, so the setter's mismatch check does not detach the
                // reference that has just been set.
                pri_kpri = Prinad.id;
            } 
            else
            {
                pri_kpri = null;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Worked case: Prinad changes from A to B and A is recorded as the original. When
                // it is set back to A, the stored original is the same instance, so the entry is
                // removed and the relationship no longer counts as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["Prinad"], Prinad)))
                {
                    // Original value is the same as the new value, so the relationship has been changed so it is no longer modified.
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                // A newly attached related object that is not yet tracking is started, so its own
                // edits are recorded from now on.
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }

        /// <summary>
        /// The same steps as `FixupPrinad`, applied to `Ter`, its `avia_21_day` collection,
        /// `terCode` and the original key "Ter".
        /// </summary>
        private void FixupTer(Ter1 previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_21_day.Contains(this))
            {
                previousValue.avia_21_day.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.avia_21_day.Contains(this))
                {
                    Ter.avia_21_day.Add(this);
                }
                // Example: attaching a `Ter` whose id is "T5" sets `terCode` to "T5", and the
                // setter raises the change notice and marks the record Modified.
                terCode = Ter.id;
            } 
            else
            {
                terCode = null;
            }
            
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original is the very instance now attached, the entry is
                // dropped; otherwise the reference being replaced is passed in as the original.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && (ReferenceEquals(ChangeTracker.OriginalValues["Ter"], Ter)))
                {
                    // Original value is the same as the new value, so the relationship has been changed so it is no longer modified.
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // Starts tracking on the newly attached `Ter` when it is not already tracking.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }
    }
}
