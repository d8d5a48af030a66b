/*
 * Holds one serializable record whose string id is its key, with four string foreign keys (zona,
 * pri_kpri, ter, alo) kept in step with four navigation references, plus nullable counts, nullable
 * amounts and a year. Every primitive setter returns early on an unchanged value; otherwise it
 * ends in OnPropertyChanged, which moves the shared ObjectChangeTracker to Modified unless the
 * object is Added or Deleted, and raises PropertyChanged. Assigning a navigation reference runs
 * its Fixup method, which moves this object between the related objects' avia_7 collections,
 * copies the related id into the matching key string, and records or drops the original reference.
 * Setting a key string to a different id drops a reference whose id no longer matches. While
 * deserialization runs, both the fixups and that check are skipped, so the graph is kept exactly
 * as it was read.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference=true makes the data contract serializer keep object identity, so the cycle
    /// between this object and the avia_7 collections of its related objects can be written and
    /// read back without duplicating objects. The KnownType entries let the four related types
    /// appear in that graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(Zona))]
    [KnownType(typeof(ALO))]
    public class avia_7: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property. Once tracking is enabled, it may change only while the state is Added;
        /// otherwise assignment throws. Reassigning an equal string returns before the check, so it
        /// never throws. Unlike the four foreign key strings, no original value is recorded for it.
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
        /// Foreign key paired with Zona1. The old value is handed to the tracker before anything
        /// else changes. Example: if Zona1 holds an object whose id is "A" and zona is set to "B",
        /// Zona1 becomes null, and its fixup removes this object from that object's avia_7 list;
        /// then _zona becomes "B". Setting "A" instead keeps Zona1.
        /// </summary>
        [DataMember]
        public string zona
        {
            get { return _zona; }
            set
            {
                if (_zona != value)
                {
                    ChangeTracker.RecordOriginalValue("zona", _zona);
                    // During deserialization the reference may not be read yet, and members may
                    // arrive in any order, so the key is stored without looking at Zona1.
                    if (!IsDeserializing)
                    {
                        if (Zona1 != null && Zona1.id != value)
                        {
                            Zona1 = null;
                        }
                    }
                    _zona = value;
                    OnPropertyChanged("zona");
                }
            }
        }
        private string _zona;
    
        /// <summary>
        /// Same pattern as zona, paired with Prinad. When FixupPrinad writes Prinad.id here, the
        /// two ids match, so the reference is kept and the setter does not loop back into the
        /// fixup.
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
        /// Paired with Ter1 in the same way. Strings compare by value here, so an equal string
        /// built elsewhere counts as no change and raises nothing.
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
        /// Paired with ALO1. Setting ALO1 to null leaves this key as it was, because FixupALO1
        /// copies an id only when a reference is present.
        /// </summary>
        [DataMember]
        public string alo
        {
            get { return _alo; }
            set
            {
                if (_alo != value)
                {
                    ChangeTracker.RecordOriginalValue("alo", _alo);
                    if (!IsDeserializing)
                    {
                        if (ALO1 != null && ALO1.id != value)
                        {
                            ALO1 = null;
                        }
                    }
                    _alo = value;
                    OnPropertyChanged("alo");
                }
            }
        }
        private string _alo;
    
        /// <summary>
        /// The counts and amounts from here down to nYear share one pattern. Nullable comparison
        /// treats null and 0 as different, so switching between them raises a change, while null to
        /// null does not. No original value is recorded for these; only the state and the event are
        /// updated.
        /// </summary>
        [DataMember]
        public Nullable<int> nKolTill1
        {
            get { return _nKolTill1; }
            set
            {
                // Returning early on an equal value keeps an Unchanged object from turning
                // Modified when a form writes back the same number.
                if (_nKolTill1 != value)
                {
                    _nKolTill1 = value;
                    OnPropertyChanged("nKolTill1");
                }
            }
        }
        private Nullable<int> _nKolTill1;
    
        [DataMember]
        public Nullable<int> nKolTill1Ass
        {
            get { return _nKolTill1Ass; }
            set
            {
                if (_nKolTill1Ass != value)
                {
                    _nKolTill1Ass = value;
                    OnPropertyChanged("nKolTill1Ass");
                }
            }
        }
        private Nullable<int> _nKolTill1Ass;
    
        [DataMember]
        public Nullable<int> nKolFrom1
        {
            get { return _nKolFrom1; }
            set
            {
                if (_nKolFrom1 != value)
                {
                    _nKolFrom1 = value;
                    OnPropertyChanged("nKolFrom1");
                }
            }
        }
        private Nullable<int> _nKolFrom1;
    
        [DataMember]
        public Nullable<int> nKolFrom1Ass
        {
            get { return _nKolFrom1Ass; }
            set
            {
                if (_nKolFrom1Ass != value)
                {
                    _nKolFrom1Ass = value;
                    OnPropertyChanged("nKolFrom1Ass");
                }
            }
        }
        private Nullable<int> _nKolFrom1Ass;
    
        [DataMember]
        public Nullable<int> nKolFrom5
        {
            get { return _nKolFrom5; }
            set
            {
                if (_nKolFrom5 != value)
                {
                    _nKolFrom5 = value;
                    OnPropertyChanged("nKolFrom5");
                }
            }
        }
        private Nullable<int> _nKolFrom5;
    
        [DataMember]
        public Nullable<int> nKolFrom5Ass
        {
            get { return _nKolFrom5Ass; }
            set
            {
                if (_nKolFrom5Ass != value)
                {
                    _nKolFrom5Ass = value;
                    OnPropertyChanged("nKolFrom5Ass");
                }
            }
        }
        private Nullable<int> _nKolFrom5Ass;
    
        [DataMember]
        public Nullable<int> nKolFrom10
        {
            get { return _nKolFrom10; }
            set
            {
                if (_nKolFrom10 != value)
                {
                    _nKolFrom10 = value;
                    OnPropertyChanged("nKolFrom10");
                }
            }
        }
        private Nullable<int> _nKolFrom10;
    
        [DataMember]
        public Nullable<int> nKolFrom10Ass
        {
            get { return _nKolFrom10Ass; }
            set
            {
                if (_nKolFrom10Ass != value)
                {
                    _nKolFrom10Ass = value;
                    OnPropertyChanged("nKolFrom10Ass");
                }
            }
        }
        private Nullable<int> _nKolFrom10Ass;
    
        [DataMember]
        public Nullable<int> nKolFrom25
        {
            get { return _nKolFrom25; }
            set
            {
                if (_nKolFrom25 != value)
                {
                    _nKolFrom25 = value;
                    OnPropertyChanged("nKolFrom25");
                }
            }
        }
        private Nullable<int> _nKolFrom25;
    
        [DataMember]
        public Nullable<int> nKolFrom25Ass
        {
            get { return _nKolFrom25Ass; }
            set
            {
                if (_nKolFrom25Ass != value)
                {
                    _nKolFrom25Ass = value;
                    OnPropertyChanged("nKolFrom25Ass");
                }
            }
        }
        private Nullable<int> _nKolFrom25Ass;
    
        [DataMember]
        public Nullable<int> nKolFrom50
        {
            get { return _nKolFrom50; }
            set
            {
                if (_nKolFrom50 != value)
                {
                    _nKolFrom50 = value;
                    OnPropertyChanged("nKolFrom50");
                }
            }
        }
        private Nullable<int> _nKolFrom50;
    
        [DataMember]
        public Nullable<int> nKolFrom50Ass
        {
            get { return _nKolFrom50Ass; }
            set
            {
                if (_nKolFrom50Ass != value)
                {
                    _nKolFrom50Ass = value;
                    OnPropertyChanged("nKolFrom50Ass");
                }
            }
        }
        private Nullable<int> _nKolFrom50Ass;
    
        [DataMember]
        public Nullable<int> nKolFrom200
        {
            get { return _nKolFrom200; }
            set
            {
                if (_nKolFrom200 != value)
                {
                    _nKolFrom200 = value;
                    OnPropertyChanged("nKolFrom200");
                }
            }
        }
        private Nullable<int> _nKolFrom200;
    
        [DataMember]
        public Nullable<int> nKolFrom200Ass
        {
            get { return _nKolFrom200Ass; }
            set
            {
                if (_nKolFrom200Ass != value)
                {
                    _nKolFrom200Ass = value;
                    OnPropertyChanged("nKolFrom200Ass");
                }
            }
        }
        private Nullable<int> _nKolFrom200Ass;
    
        [DataMember]
        public Nullable<int> nKolFrom1000
        {
            get { return _nKolFrom1000; }
            set
            {
                if (_nKolFrom1000 != value)
                {
                    _nKolFrom1000 = value;
                    OnPropertyChanged("nKolFrom1000");
                }
            }
        }
        private Nullable<int> _nKolFrom1000;
    
        [DataMember]
        public Nullable<int> nKolFrom1000Ass
        {
            get { return _nKolFrom1000Ass; }
            set
            {
                if (_nKolFrom1000Ass != value)
                {
                    _nKolFrom1000Ass = value;
                    OnPropertyChanged("nKolFrom1000Ass");
                }
            }
        }
        private Nullable<int> _nKolFrom1000Ass;
    
        [DataMember]
        public Nullable<int> nKolOver10000
        {
            get { return _nKolOver10000; }
            set
            {
                if (_nKolOver10000 != value)
                {
                    _nKolOver10000 = value;
                    OnPropertyChanged("nKolOver10000");
                }
            }
        }
        private Nullable<int> _nKolOver10000;
    
        [DataMember]
        public Nullable<int> nKolOver10000Ass
        {
            get { return _nKolOver10000Ass; }
            set
            {
                if (_nKolOver10000Ass != value)
                {
                    _nKolOver10000Ass = value;
                    OnPropertyChanged("nKolOver10000Ass");
                }
            }
        }
        private Nullable<int> _nKolOver10000Ass;
    
        [DataMember]
        public Nullable<int> nKolThis
        {
            get { return _nKolThis; }
            set
            {
                if (_nKolThis != value)
                {
                    _nKolThis = value;
                    OnPropertyChanged("nKolThis");
                }
            }
        }
        private Nullable<int> _nKolThis;
    
        [DataMember]
        public Nullable<int> nKolThisAss
        {
            get { return _nKolThisAss; }
            set
            {
                if (_nKolThisAss != value)
                {
                    _nKolThisAss = value;
                    OnPropertyChanged("nKolThisAss");
                }
            }
        }
        private Nullable<int> _nKolThisAss;
    
        /// <summary>
        /// The amounts use Nullable&lt;decimal&gt;, which compares by numeric value. So 1.0 and
        /// 1.00 count as equal, and writing one over the other raises no event and changes no
        /// state.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPlThis
        {
            get { return _nPlThis; }
            set
            {
                if (_nPlThis != value)
                {
                    _nPlThis = value;
                    OnPropertyChanged("nPlThis");
                }
            }
        }
        private Nullable<decimal> _nPlThis;
    
        [DataMember]
        public Nullable<decimal> nPlThisAss
        {
            get { return _nPlThisAss; }
            set
            {
                if (_nPlThisAss != value)
                {
                    _nPlThisAss = value;
                    OnPropertyChanged("nPlThisAss");
                }
            }
        }
        private Nullable<decimal> _nPlThisAss;
    
        [DataMember]
        public Nullable<int> nKolNext
        {
            get { return _nKolNext; }
            set
            {
                if (_nKolNext != value)
                {
                    _nKolNext = value;
                    OnPropertyChanged("nKolNext");
                }
            }
        }
        private Nullable<int> _nKolNext;
    
        [DataMember]
        public Nullable<int> nKolNextAss
        {
            get { return _nKolNextAss; }
            set
            {
                if (_nKolNextAss != value)
                {
                    _nKolNextAss = value;
                    OnPropertyChanged("nKolNextAss");
                }
            }
        }
        private Nullable<int> _nKolNextAss;
    
        /// <summary>
        /// Same pattern as the other amounts. A null amount and a zero amount stay distinct, so a
        /// caller summing these has to decide how to treat null.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPlNext
        {
            get { return _nPlNext; }
            set
            {
                if (_nPlNext != value)
                {
                    _nPlNext = value;
                    OnPropertyChanged("nPlNext");
                }
            }
        }
        private Nullable<decimal> _nPlNext;
    
        [DataMember]
        public Nullable<decimal> nPlNextAss
        {
            get { return _nPlNextAss; }
            set
            {
                if (_nPlNextAss != value)
                {
                    _nPlNextAss = value;
                    OnPropertyChanged("nPlNextAss");
                }
            }
        }
        private Nullable<decimal> _nPlNextAss;
    
        [DataMember]
        public Nullable<int> nKolAfter2
        {
            get { return _nKolAfter2; }
            set
            {
                if (_nKolAfter2 != value)
                {
                    _nKolAfter2 = value;
                    OnPropertyChanged("nKolAfter2");
                }
            }
        }
        private Nullable<int> _nKolAfter2;
    
        [DataMember]
        public Nullable<int> nKolAfter2Ass
        {
            get { return _nKolAfter2Ass; }
            set
            {
                if (_nKolAfter2Ass != value)
                {
                    _nKolAfter2Ass = value;
                    OnPropertyChanged("nKolAfter2Ass");
                }
            }
        }
        private Nullable<int> _nKolAfter2Ass;
    
        [DataMember]
        public Nullable<decimal> nPlAfter2
        {
            get { return _nPlAfter2; }
            set
            {
                if (_nPlAfter2 != value)
                {
                    _nPlAfter2 = value;
                    OnPropertyChanged("nPlAfter2");
                }
            }
        }
        private Nullable<decimal> _nPlAfter2;
    
        [DataMember]
        public Nullable<decimal> nPlAfter2Ass
        {
            get { return _nPlAfter2Ass; }
            set
            {
                if (_nPlAfter2Ass != value)
                {
                    _nPlAfter2Ass = value;
                    OnPropertyChanged("nPlAfter2Ass");
                }
            }
        }
        private Nullable<decimal> _nPlAfter2Ass;
    
        [DataMember]
        public Nullable<int> nKolAfter3
        {
            get { return _nKolAfter3; }
            set
            {
                if (_nKolAfter3 != value)
                {
                    _nKolAfter3 = value;
                    OnPropertyChanged("nKolAfter3");
                }
            }
        }
        private Nullable<int> _nKolAfter3;
    
        [DataMember]
        public Nullable<int> nKolAfter3Ass
        {
            get { return _nKolAfter3Ass; }
            set
            {
                if (_nKolAfter3Ass != value)
                {
                    _nKolAfter3Ass = value;
                    OnPropertyChanged("nKolAfter3Ass");
                }
            }
        }
        private Nullable<int> _nKolAfter3Ass;
    
        [DataMember]
        public Nullable<decimal> nPlAfter3
        {
            get { return _nPlAfter3; }
            set
            {
                if (_nPlAfter3 != value)
                {
                    _nPlAfter3 = value;
                    OnPropertyChanged("nPlAfter3");
                }
            }
        }
        private Nullable<decimal> _nPlAfter3;
    
        [DataMember]
        public Nullable<decimal> nPlAfter3Ass
        {
            get { return _nPlAfter3Ass; }
            set
            {
                if (_nPlAfter3Ass != value)
                {
                    _nPlAfter3Ass = value;
                    OnPropertyChanged("nPlAfter3Ass");
                }
            }
        }
        private Nullable<decimal> _nPlAfter3Ass;
    
        [DataMember]
        public Nullable<int> nKolAfter6
        {
            get { return _nKolAfter6; }
            set
            {
                if (_nKolAfter6 != value)
                {
                    _nKolAfter6 = value;
                    OnPropertyChanged("nKolAfter6");
                }
            }
        }
        private Nullable<int> _nKolAfter6;
    
        [DataMember]
        public Nullable<int> nKolAfter6Ass
        {
            get { return _nKolAfter6Ass; }
            set
            {
                if (_nKolAfter6Ass != value)
                {
                    _nKolAfter6Ass = value;
                    OnPropertyChanged("nKolAfter6Ass");
                }
            }
        }
        private Nullable<int> _nKolAfter6Ass;
    
        /// <summary>
        /// Like every amount above, it is stored exactly as assigned, with no rounding or range
        /// check.
        /// </summary>
        [DataMember]
        public Nullable<decimal> nPlAfter6
        {
            get { return _nPlAfter6; }
            set
            {
                if (_nPlAfter6 != value)
                {
                    _nPlAfter6 = value;
                    OnPropertyChanged("nPlAfter6");
                }
            }
        }
        private Nullable<decimal> _nPlAfter6;
    
        [DataMember]
        public Nullable<decimal> nPlAfter6Ass
        {
            get { return _nPlAfter6Ass; }
            set
            {
                if (_nPlAfter6Ass != value)
                {
                    _nPlAfter6Ass = value;
                    OnPropertyChanged("nPlAfter6Ass");
                }
            }
        }
        private Nullable<decimal> _nPlAfter6Ass;
    
        [DataMember]
        public Nullable<int> nKolOver10
        {
            get { return _nKolOver10; }
            set
            {
                if (_nKolOver10 != value)
                {
                    _nKolOver10 = value;
                    OnPropertyChanged("nKolOver10");
                }
            }
        }
        private Nullable<int> _nKolOver10;
    
        [DataMember]
        public Nullable<int> nKolOver10Ass
        {
            get { return _nKolOver10Ass; }
            set
            {
                if (_nKolOver10Ass != value)
                {
                    _nKolOver10Ass = value;
                    OnPropertyChanged("nKolOver10Ass");
                }
            }
        }
        private Nullable<int> _nKolOver10Ass;
    
        [DataMember]
        public Nullable<decimal> nPlOver10
        {
            get { return _nPlOver10; }
            set
            {
                if (_nPlOver10 != value)
                {
                    _nPlOver10 = value;
                    OnPropertyChanged("nPlOver10");
                }
            }
        }
        private Nullable<decimal> _nPlOver10;
    
        [DataMember]
        public Nullable<decimal> nPlOver10Ass
        {
            get { return _nPlOver10Ass; }
            set
            {
                if (_nPlOver10Ass != value)
                {
                    _nPlOver10Ass = value;
                    OnPropertyChanged("nPlOver10Ass");
                }
            }
        }
        private Nullable<decimal> _nPlOver10Ass;
    
        /// <summary>
        /// Unlike the other numbers, it is not nullable, so it cannot be cleared. It reads 0 until
        /// a value is assigned.
        /// </summary>
        [DataMember]
        public decimal nYear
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
        private decimal _nYear;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Assigning a different object (compared by reference, not by id) saves the previous one,
        /// stores the new one, and lets FixupALO1 update both sides. PropertyChanged is raised
        /// after the fixup, so listeners already see alo updated.
        /// </summary>
        [DataMember]
        public ALO ALO1
        {
            get { return _aLO1; }
            set
            {
                if (!ReferenceEquals(_aLO1, value))
                {
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    FixupALO1(previousValue);
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }
        private ALO _aLO1;
    
        /// <summary>
        /// Same sequence as ALO1. The field is written before FixupPrinad runs, because the fixup
        /// reads the new value through the property.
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
        /// Same sequence as ALO1. Assigning the object already held, including null over null, does
        /// nothing.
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
        /// Same sequence as ALO1. Assigning null runs FixupZona1, which removes this object from
        /// the previous Zona's avia_7 list.
        /// </summary>
        [DataMember]
        public Zona Zona1
        {
            get { return _zona1; }
            set
            {
                if (!ReferenceEquals(_zona1, value))
                {
                    var previousValue = _zona1;
                    _zona1 = value;
                    FixupZona1(previousValue);
                    OnNavigationPropertyChanged("Zona1");
                }
            }
        }
        private Zona _zona1;

        #endregion
        #region ChangeTracking
    
        #region Change Tracking
    
        /// <summary>
        /// An Added object stays Added and a Deleted object stays Deleted; any other state becomes
        /// Modified. The state is written before the event, so handlers already see the new state.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // No handler may be attached, so the delegate is checked before it is invoked.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// A navigation change raises only the event and leaves the state alone. The state still
        /// changes through the key string the fixup assigns, which goes through OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit implementation, so listeners must subscribe through the INotifyPropertyChanged
        /// interface. Handlers are stored in the private _propertyChanged event that both raise
        /// methods invoke.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        #endregion
        #region ObjectChangeTracker
    
        /// <summary>
        /// Created lazily on first read, so every setter above can use it without a constructor.
        /// The getter and the setter both keep HandleObjectStateChanging attached to the current
        /// tracker only.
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
                // Detaching from the old tracker first means its later state changes no longer
                // clear this object's references. Assigning null leaves no tracker until the next
                // read creates a fresh one.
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
        #region ComplexType ObjectState Management
    
        /// <summary>
        /// When the state is about to become Deleted, all four references are cleared. Through the
        /// fixups, this removes the object from each related avia_7 collection.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Entity Deserialization Fixup
    
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. The key setters and
        /// the four fixups read it to leave the serialized graph as it is.
        /// </summary>
        protected Boolean IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Turns tracking on once each object is fully read, so later edits are recorded and the id
        /// setter starts guarding the key.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Virtual, so a derived type can clear more. Each assignment runs its matching fixup, and
        /// a reference that is already null returns at once in its setter.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ALO1 = null;
            Prinad = null;
            Ter1 = null;
            Zona1 = null;
        }
    
        /// <summary>
        /// Runs after _aLO1 holds the new value. It removes this object from the old ALO's avia_7
        /// list, adds it to the new one, and copies the new id into alo. With tracking on, it then
        /// records or drops the original reference and starts tracking on a related object that is
        /// not tracked yet, so changes on both sides are recorded.
        /// </summary>
        private void FixupALO1(ALO previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The object is removed only when present, so a previous ALO whose list was already
            // updated is left as it is.
            if (previousValue != null && previousValue.avia_7.Contains(this))
            {
                previousValue.avia_7.Remove(this);
            }
    
            if (ALO1 != null)
            {
                // The Contains check keeps the list free of duplicates when the collection side
                // has already added this object.
                if (!ALO1.avia_7.Contains(this))
                {
                    ALO1.avia_7.Add(this);
                }
                // Writing alo goes through its setter, so the old key is recorded and the state
                // becomes Modified. Because the ids match, that setter keeps ALO1.
                alo = ALO1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: the original reference is O and it is set to N, so O is recorded.
                // Setting it back to O finds the stored O equal to the current reference and
                // removes the entry, so ALO1 no longer counts as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO1")
                    && (ChangeTracker.OriginalValues["ALO1"] == ALO1))
                {
                    ChangeTracker.OriginalValues.Remove("ALO1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO1", previousValue);
                }
                // Only an untracked related object is started, so an already tracked one keeps its
                // own recorded state.
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupALO1, applied to Prinad and pri_kpri. The collection update happens
        /// before the key copy, so the pri_kpri setter sees Prinad already in place and its id
        /// check passes.
        /// </summary>
        private void FixupPrinad(Prinad previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_7.Contains(this))
            {
                previousValue.avia_7.Remove(this);
            }
    
            // When Prinad is set to null, this block is skipped and pri_kpri keeps its last id.
            // Only the removal and the tracking steps do work.
            if (Prinad != null)
            {
                if (!Prinad.avia_7.Contains(this))
                {
                    Prinad.avia_7.Add(this);
                }
                pri_kpri = Prinad.id;
            }
    
            // With tracking off, as before OnDeserializedMethod runs or when tracking was never
            // enabled, reference changes leave no original value behind.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad")
                    && (ChangeTracker.OriginalValues["Prinad"] == Prinad))
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupALO1, applied to Ter1 and ter. Because it returns at once during
        /// deserialization, the avia_7 lists read from the stream are not edited here.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_7.Contains(this))
            {
                previousValue.avia_7.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.avia_7.Contains(this))
                {
                    Ter1.avia_7.Add(this);
                }
                // Goes through the ter setter, which records the old key and marks the object
                // Modified unless it is Added or Deleted.
                ter = Ter1.id;
            }
    
            // The stored original is compared by reference, so a different Ter object carrying the
            // same id is still recorded as a change.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && (ChangeTracker.OriginalValues["Ter1"] == Ter1))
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
    
        /// <summary>
        /// Same steps as FixupALO1, applied to Zona1 and zona. It is also reached from the zona
        /// setter, which sets Zona1 to null when the ids differ; the key is then written after this
        /// fixup returns.
        /// </summary>
        private void FixupZona1(Zona previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.avia_7.Contains(this))
            {
                previousValue.avia_7.Remove(this);
            }
    
            if (Zona1 != null)
            {
                if (!Zona1.avia_7.Contains(this))
                {
                    Zona1.avia_7.Add(this);
                }
                // Since Zona1.id equals the value written, the zona setter does not null the
                // reference again, so the two setters do not call each other in a loop.
                zona = Zona1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Zona1")
                    && (ChangeTracker.OriginalValues["Zona1"] == Zona1))
                {
                    ChangeTracker.OriginalValues.Remove("Zona1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Zona1", previousValue);
                }
                // Starting tracking on the related Zona lets its own later changes be recorded,
                // matching the other three fixups.
                if (Zona1 != null && !Zona1.ChangeTracker.ChangeTrackingEnabled)
                {
                    Zona1.StartTracking();
                }
            }
        }

        #endregion

        #endregion
    }
}
