/*
 * Holds one ALO record as a serializable object that tracks its own changes and keeps both ends of
 * each relationship in step. Scalar setters act only on a real change and go through
 * OnPropertyChanged, which moves the shared ObjectChangeTracker to Modified unless the object is
 * Added or Deleted. The StructDepartmentType reference and the StructDepartmentTypeId key are kept
 * consistent by the key setter and FixupStructDepartmentType, which also adds this object to, or
 * removes it from, the parent's ALO collection. Each child collection is created on first read and
 * wired to a Fixup handler that sets or clears the child's back-reference and, once tracking is
 * on, records the addition or removal. Deserialization suspends all fixup through IsDeserializing
 * and switches tracking on when it ends, and a move to Deleted clears every relationship.
 */
namespace Data.GalnoLin.Model.Old {
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [KnownTypeAttribute(typeof(table_5))]
    [KnownTypeAttribute(typeof(table_15_2012))]
    [KnownTypeAttribute(typeof(avia_5))]
    [KnownTypeAttribute(typeof(avia_1))]
    [KnownTypeAttribute(typeof(avia_13))]
    [KnownTypeAttribute(typeof(avia_15))]
    [KnownTypeAttribute(typeof(avia_2_1))]
    [KnownTypeAttribute(typeof(avia_22_KrupFire))]
    [KnownTypeAttribute(typeof(avia_22_KrupFire_temp))]
    [KnownTypeAttribute(typeof(avia_4))]
    [KnownTypeAttribute(typeof(MeteoStation))]
    [KnownTypeAttribute(typeof(avia_6))]
    [KnownTypeAttribute(typeof(avia_7))]
    [KnownTypeAttribute(typeof(avia_8))]
    [KnownTypeAttribute(typeof(Fires))]
    [KnownTypeAttribute(typeof(Ter))]
    [KnownTypeAttribute(typeof(Fires_temp))]
    [KnownTypeAttribute(typeof(StructDepartmentType))]
    public class ALO: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Every scalar property in this region follows one pattern: the setter compares with !=
        /// and returns quietly on an equal value, so no event fires and the tracker state is
        /// untouched. Strings compare ordinally and case-sensitively, so changing "a" to "A" counts
        /// as a change, and so does changing null to an empty string.
        /// </summary>
        [DataMemberAttribute()]
        public string cod
        {
            get
            {
                return _cod;
            }
            set
            {
                if (_cod != value)
                {
                    _cod = value;
                    // The field is assigned before notifying, so a PropertyChanged handler that
                    // reads cod sees the new value. OnPropertyChanged also moves the tracker to
                    // Modified when the object is neither Added nor Deleted.
                    OnPropertyChanged("cod");
                }
            }
        }
        private string _cod;
    
        /// <summary>
        /// Has no key check, unlike id, so it can be changed in any tracking state. A change goes
        /// through the same equality test and OnPropertyChanged path as cod.
        /// </summary>
        [DataMemberAttribute()]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("name");
                }
            }
        }
        private string _name;
    
        /// <summary>
        /// Changes to this value are accepted whatever the tracker state, and it takes part in no
        /// relationship fixup.
        /// </summary>
        [DataMemberAttribute()]
        public string sokr
        {
            get
            {
                return _sokr;
            }
            set
            {
                if (_sokr != value)
                {
                    _sokr = value;
                    OnPropertyChanged("sokr");
                }
            }
        }
        private string _sokr;
    
        [DataMemberAttribute()]
        public string loc
        {
            get
            {
                return _loc;
            }
            set
            {
                if (_loc != value)
                {
                    _loc = value;
                    OnPropertyChanged("loc");
                }
            }
        }
        private string _loc;
    
        /// <summary>
        /// No format or length check is applied, so any string, including null, is stored as given.
        /// </summary>
        [DataMemberAttribute()]
        public string okpo
        {
            get
            {
                return _okpo;
            }
            set
            {
                if (_okpo != value)
                {
                    _okpo = value;
                    OnPropertyChanged("okpo");
                }
            }
        }
        private string _okpo;
    
        /// <summary>
        /// A plain string with no link to the Ter collection kept by this class. Changing it does
        /// not add, remove or re-point any Ter item, and changing the Ter collection does not
        /// update it.
        /// </summary>
        [DataMemberAttribute()]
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
                    _id_ter = value;
                    OnPropertyChanged("id_ter");
                }
            }
        }
        private string _id_ter;
    
        /// <summary>
        /// Stored and reported like the other plain strings; no other member of this class reads
        /// it.
        /// </summary>
        [DataMemberAttribute()]
        public string poas
        {
            get
            {
                return _poas;
            }
            set
            {
                if (_poas != value)
                {
                    _poas = value;
                    OnPropertyChanged("poas");
                }
            }
        }
        private string _poas;
    
        /// <summary>
        /// The comparison is the lifted != for Nullable&lt;bool&gt;, so null, false and true are
        /// three distinct values. Setting null to false raises "act" and marks the object Modified,
        /// while setting false to false again does nothing.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<bool> act
        {
            get
            {
                return _act;
            }
            set
            {
                if (_act != value)
                {
                    _act = value;
                    OnPropertyChanged("act");
                }
            }
        }
        private Nullable<bool> _act;
    
        /// <summary>
        /// Holds the key value. It is the only scalar property whose setter checks the tracking
        /// state before assigning.
        /// </summary>
        [DataMemberAttribute()]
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
                    // The key is locked once the object is tracked and not newly Added. For
                    // example, with tracking on and state Unchanged, a new id throws and _id keeps
                    // its old value. With state Added, or with tracking off, the assignment goes
                    // through and marks the change like any other property.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // The value is assigned only after the guard passes, so a thrown exception
                    // leaves the stored key and the tracker state as they were.
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// decimal equality ignores scale, so replacing 2012m with 2012.0m is not a change here: no
        /// event fires and the state stays as it was. Replacing it with null or 2013m is a change.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<decimal> year
        {
            get
            {
                return _year;
            }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("year");
                }
            }
        }
        private Nullable<decimal> _year;
    
        /// <summary>
        /// The lifted != on Nullable&lt;double&gt; treats NaN as unequal to itself, so assigning
        /// NaN when the value is already NaN still raises "fShirota" and marks the object Modified
        /// every time.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<double> fShirota
        {
            get
            {
                return _fShirota;
            }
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
    
        /// <summary>
        /// No range check is made, so any double, including NaN and infinities, is stored and
        /// reported like any other value.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<double> fDolgota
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
        private Nullable<double> _fDolgota;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Key side of the StructDepartmentType relationship. Trace: the reference points to a
        /// parent whose id is "A" and the key is set to "B". The reference is cleared, and its
        /// fixup re-enters this setter with null. That inner call stores null and raises a
        /// notification, and then this outer call stores "B" and raises again, so the key ends as
        /// "B" with no parent reference.
        /// </summary>
        [DataMemberAttribute()]
        public string StructDepartmentTypeId
        {
            get { return _structDepartmentTypeId; }
            set
            {
                if (_structDepartmentTypeId != value)
                {
                    // The key as it stood before this call is passed to RecordOriginalValue before
                    // the reference is touched. In the re-entrant trace above this runs twice,
                    // both times with the same old key.
                    ChangeTracker.RecordOriginalValue("StructDepartmentTypeId", _structDepartmentTypeId);
                    // While deserializing, the reference is not cleared, so a key and a reference
                    // read from the stream stay as they were read even if the reference is
                    // assigned first.
                    if (!IsDeserializing)
                    {
                        // The reference survives only when its own id equals the new key. That is
                        // the case when FixupStructDepartmentType copies the parent's id here, so
                        // that call never clears the parent it has just linked.
                        if (StructDepartmentType != null && StructDepartmentType.StructDepartmentTypeId != value)
                        {
                            StructDepartmentType = null;
                        }
                    }
                    // The field is assigned after the reference fix-up because clearing the
                    // reference re-enters this setter with null. Storing the value here makes it
                    // the final key.
                    _structDepartmentTypeId = value;
                    OnPropertyChanged("StructDepartmentTypeId");
                }
            }
        }
        private string _structDepartmentTypeId;
        
        /// <summary>
        /// Reference side of the relationship. Setting it updates the key and the parent's ALO
        /// collection through FixupStructDepartmentType.
        /// </summary>
        [DataMemberAttribute()]
        public StructDepartmentType StructDepartmentType
        {
            get
            {
                return _structDepartmentType;
            }
            set
            {
                // The test is on identity, so assigning the same instance again does nothing. A
                // different instance with the same id still counts as a change and runs the full
                // fixup.
                if (!ReferenceEquals(_structDepartmentType, value))
                {
                    // The old parent is captured before the swap so the fixup can take this object
                    // out of that parent's ALO collection.
                    var previousValue = _structDepartmentType;
                    _structDepartmentType = value;
                    FixupStructDepartmentType(previousValue);
                    // Only listeners are notified here and the state is left alone. The state
                    // moves to Modified through the key change that the fixup makes via the
                    // StructDepartmentTypeId setter.
                    OnNavigationPropertyChanged("StructDepartmentType");
                }
            }
        }
        private StructDepartmentType _structDepartmentType;
    
        /// <summary>
        /// Each collection property below follows one pattern. The getter creates an empty
        /// TrackableCollection on first read and attaches that collection's Fixup handler. The
        /// setter swaps the whole collection and is allowed only while tracking is off.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_1> avia_1
        {
            get
            {
                // Lazy creation means the getter never returns null. Even a plain read from
                // ClearNavigationProperties or from a caller leaves a subscribed, empty collection
                // behind.
                if (_avia_1 == null)
                {
                    _avia_1 = new TrackableCollection<avia_1>();
                    _avia_1.CollectionChanged += Fixupavia_1;
                }
                return _avia_1;
            }
            set
            {
                if (!ReferenceEquals(_avia_1, value))
                {
                    // Replacing the collection object would bypass the per-item addition and
                    // removal records, so the setter throws once tracking is enabled. That
                    // includes any time after OnDeserializedMethod has run.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is detached from the outgoing collection so that later edits to
                    // it no longer re-point items at this object.
                    if (_avia_1 != null)
                    {
                        _avia_1.CollectionChanged -= Fixupavia_1;
                    }
                    // Items already inside the assigned collection raise no CollectionChanged
                    // event, so this setter does not set their ALO1 to this object. Only items
                    // added afterwards go through Fixupavia_1.
                    _avia_1 = value;
                    if (_avia_1 != null)
                    {
                        _avia_1.CollectionChanged += Fixupavia_1;
                    }
                    // Assigning null is allowed and stores null, but the next read of avia_1
                    // replaces it with a new empty collection.
                    OnNavigationPropertyChanged("avia_1");
                }
            }
        }
        private TrackableCollection<avia_1> _avia_1;
    
        /// <summary>
        /// Same lazy-create and swap pattern as avia_1. Additions and removals run through
        /// Fixupavia_13, which re-points each child's ALO1.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_13> avia_13
        {
            get
            {
                if (_avia_13 == null)
                {
                    _avia_13 = new TrackableCollection<avia_13>();
                    _avia_13.CollectionChanged += Fixupavia_13;
                }
                return _avia_13;
            }
            set
            {
                if (!ReferenceEquals(_avia_13, value))
                {
                    // Setting this collection after tracking has started throws, as it does for
                    // every collection property here.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_13 != null)
                    {
                        _avia_13.CollectionChanged -= Fixupavia_13;
                    }
                    _avia_13 = value;
                    if (_avia_13 != null)
                    {
                        _avia_13.CollectionChanged += Fixupavia_13;
                    }
                    OnNavigationPropertyChanged("avia_13");
                }
            }
        }
        private TrackableCollection<avia_13> _avia_13;
    
        /// <summary>
        /// Its child objects point back through their ALO1 property. Fixupavia_15 keeps that
        /// pointer in step with membership.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_15> avia_15
        {
            get
            {
                if (_avia_15 == null)
                {
                    _avia_15 = new TrackableCollection<avia_15>();
                    _avia_15.CollectionChanged += Fixupavia_15;
                }
                return _avia_15;
            }
            set
            {
                if (!ReferenceEquals(_avia_15, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_15 != null)
                    {
                        _avia_15.CollectionChanged -= Fixupavia_15;
                    }
                    _avia_15 = value;
                    if (_avia_15 != null)
                    {
                        _avia_15.CollectionChanged += Fixupavia_15;
                    }
                    OnNavigationPropertyChanged("avia_15");
                }
            }
        }
        private TrackableCollection<avia_15> _avia_15;
    
        /// <summary>
        /// Follows the shared collection pattern. Fixupavia_2_1 sets or clears the child's ALO1 and
        /// records changes under the name "avia_2_1".
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_2_1> avia_2_1
        {
            get
            {
                if (_avia_2_1 == null)
                {
                    _avia_2_1 = new TrackableCollection<avia_2_1>();
                    _avia_2_1.CollectionChanged += Fixupavia_2_1;
                }
                return _avia_2_1;
            }
            set
            {
                if (!ReferenceEquals(_avia_2_1, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_2_1 != null)
                    {
                        _avia_2_1.CollectionChanged -= Fixupavia_2_1;
                    }
                    _avia_2_1 = value;
                    if (_avia_2_1 != null)
                    {
                        _avia_2_1.CollectionChanged += Fixupavia_2_1;
                    }
                    OnNavigationPropertyChanged("avia_2_1");
                }
            }
        }
        private TrackableCollection<avia_2_1> _avia_2_1;
    
        /// <summary>
        /// Unlike the avia_1 group, its handler Fixupavia_22_KrupFire uses the child's ALO
        /// property, not ALO1, as the back-reference.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_22_KrupFire> avia_22_KrupFire
        {
            get
            {
                if (_avia_22_KrupFire == null)
                {
                    _avia_22_KrupFire = new TrackableCollection<avia_22_KrupFire>();
                    _avia_22_KrupFire.CollectionChanged += Fixupavia_22_KrupFire;
                }
                return _avia_22_KrupFire;
            }
            set
            {
                if (!ReferenceEquals(_avia_22_KrupFire, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_22_KrupFire != null)
                    {
                        _avia_22_KrupFire.CollectionChanged -= Fixupavia_22_KrupFire;
                    }
                    _avia_22_KrupFire = value;
                    if (_avia_22_KrupFire != null)
                    {
                        _avia_22_KrupFire.CollectionChanged += Fixupavia_22_KrupFire;
                    }
                    OnNavigationPropertyChanged("avia_22_KrupFire");
                }
            }
        }
        private TrackableCollection<avia_22_KrupFire> _avia_22_KrupFire;
    
        /// <summary>
        /// Also linked through the child's ALO property. Its handler records changes under
        /// "avia_22_KrupFire_temp", kept apart from avia_22_KrupFire.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_22_KrupFire_temp> avia_22_KrupFire_temp
        {
            get
            {
                if (_avia_22_KrupFire_temp == null)
                {
                    _avia_22_KrupFire_temp = new TrackableCollection<avia_22_KrupFire_temp>();
                    _avia_22_KrupFire_temp.CollectionChanged += Fixupavia_22_KrupFire_temp;
                }
                return _avia_22_KrupFire_temp;
            }
            set
            {
                if (!ReferenceEquals(_avia_22_KrupFire_temp, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_22_KrupFire_temp != null)
                    {
                        _avia_22_KrupFire_temp.CollectionChanged -= Fixupavia_22_KrupFire_temp;
                    }
                    _avia_22_KrupFire_temp = value;
                    if (_avia_22_KrupFire_temp != null)
                    {
                        _avia_22_KrupFire_temp.CollectionChanged += Fixupavia_22_KrupFire_temp;
                    }
                    OnNavigationPropertyChanged("avia_22_KrupFire_temp");
                }
            }
        }
        private TrackableCollection<avia_22_KrupFire_temp> _avia_22_KrupFire_temp;
    
        /// <summary>
        /// Shared collection pattern with back-reference ALO1. A set while tracking is on throws
        /// before the handler is touched.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_4> avia_4
        {
            get
            {
                if (_avia_4 == null)
                {
                    _avia_4 = new TrackableCollection<avia_4>();
                    _avia_4.CollectionChanged += Fixupavia_4;
                }
                return _avia_4;
            }
            set
            {
                if (!ReferenceEquals(_avia_4, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_4 != null)
                    {
                        _avia_4.CollectionChanged -= Fixupavia_4;
                    }
                    _avia_4 = value;
                    if (_avia_4 != null)
                    {
                        _avia_4.CollectionChanged += Fixupavia_4;
                    }
                    OnNavigationPropertyChanged("avia_4");
                }
            }
        }
        private TrackableCollection<avia_4> _avia_4;
    
        /// <summary>
        /// Changes pass through Fixupavia_5. Assigning the same collection instance again is a
        /// no-op because of the identity test.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_5> avia_5
        {
            get
            {
                if (_avia_5 == null)
                {
                    _avia_5 = new TrackableCollection<avia_5>();
                    _avia_5.CollectionChanged += Fixupavia_5;
                }
                return _avia_5;
            }
            set
            {
                if (!ReferenceEquals(_avia_5, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_5 != null)
                    {
                        _avia_5.CollectionChanged -= Fixupavia_5;
                    }
                    _avia_5 = value;
                    if (_avia_5 != null)
                    {
                        _avia_5.CollectionChanged += Fixupavia_5;
                    }
                    OnNavigationPropertyChanged("avia_5");
                }
            }
        }
        private TrackableCollection<avia_5> _avia_5;
    
        /// <summary>
        /// Its handler Fixupavia_6 sets ALO1 on added items and clears it only on removed items
        /// that still point here.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_6> avia_6
        {
            get
            {
                if (_avia_6 == null)
                {
                    _avia_6 = new TrackableCollection<avia_6>();
                    _avia_6.CollectionChanged += Fixupavia_6;
                }
                return _avia_6;
            }
            set
            {
                if (!ReferenceEquals(_avia_6, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_6 != null)
                    {
                        _avia_6.CollectionChanged -= Fixupavia_6;
                    }
                    _avia_6 = value;
                    if (_avia_6 != null)
                    {
                        _avia_6.CollectionChanged += Fixupavia_6;
                    }
                    OnNavigationPropertyChanged("avia_6");
                }
            }
        }
        private TrackableCollection<avia_6> _avia_6;
    
        /// <summary>
        /// Shared pattern. Edits to the collection are recorded under "avia_7" once tracking is on.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_7> avia_7
        {
            get
            {
                if (_avia_7 == null)
                {
                    _avia_7 = new TrackableCollection<avia_7>();
                    _avia_7.CollectionChanged += Fixupavia_7;
                }
                return _avia_7;
            }
            set
            {
                if (!ReferenceEquals(_avia_7, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_7 != null)
                    {
                        _avia_7.CollectionChanged -= Fixupavia_7;
                    }
                    _avia_7 = value;
                    if (_avia_7 != null)
                    {
                        _avia_7.CollectionChanged += Fixupavia_7;
                    }
                    OnNavigationPropertyChanged("avia_7");
                }
            }
        }
        private TrackableCollection<avia_7> _avia_7;
    
        /// <summary>
        /// Shared pattern with back-reference ALO1, handled by Fixupavia_8.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<avia_8> avia_8
        {
            get
            {
                if (_avia_8 == null)
                {
                    _avia_8 = new TrackableCollection<avia_8>();
                    _avia_8.CollectionChanged += Fixupavia_8;
                }
                return _avia_8;
            }
            set
            {
                if (!ReferenceEquals(_avia_8, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_8 != null)
                    {
                        _avia_8.CollectionChanged -= Fixupavia_8;
                    }
                    _avia_8 = value;
                    if (_avia_8 != null)
                    {
                        _avia_8.CollectionChanged += Fixupavia_8;
                    }
                    OnNavigationPropertyChanged("avia_8");
                }
            }
        }
        private TrackableCollection<avia_8> _avia_8;
    
        /// <summary>
        /// The backing field is _meteoStation, in a different case from the property. Its handler
        /// FixupMeteoStation uses the child's ALO property as the back-reference.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<MeteoStation> MeteoStation
        {
            get
            {
                if (_meteoStation == null)
                {
                    _meteoStation = new TrackableCollection<MeteoStation>();
                    _meteoStation.CollectionChanged += FixupMeteoStation;
                }
                return _meteoStation;
            }
            set
            {
                if (!ReferenceEquals(_meteoStation, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_meteoStation != null)
                    {
                        _meteoStation.CollectionChanged -= FixupMeteoStation;
                    }
                    _meteoStation = value;
                    if (_meteoStation != null)
                    {
                        _meteoStation.CollectionChanged += FixupMeteoStation;
                    }
                    OnNavigationPropertyChanged("MeteoStation");
                }
            }
        }
        private TrackableCollection<MeteoStation> _meteoStation;
    
        /// <summary>
        /// Uses the child's ALO1 back-reference through Fixuptable_5.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<table_5> table_5
        {
            get
            {
                if (_table_5 == null)
                {
                    _table_5 = new TrackableCollection<table_5>();
                    _table_5.CollectionChanged += Fixuptable_5;
                }
                return _table_5;
            }
            set
            {
                if (!ReferenceEquals(_table_5, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_5 != null)
                    {
                        _table_5.CollectionChanged -= Fixuptable_5;
                    }
                    _table_5 = value;
                    if (_table_5 != null)
                    {
                        _table_5.CollectionChanged += Fixuptable_5;
                    }
                    OnNavigationPropertyChanged("table_5");
                }
            }
        }
        private TrackableCollection<table_5> _table_5;
    
        /// <summary>
        /// Its children point back through ALO. This collection is unrelated to the id_ter string
        /// in the shown code.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<Ter> Ter
        {
            get
            {
                if (_ter == null)
                {
                    _ter = new TrackableCollection<Ter>();
                    _ter.CollectionChanged += FixupTer;
                }
                return _ter;
            }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_ter != null)
                    {
                        _ter.CollectionChanged -= FixupTer;
                    }
                    _ter = value;
                    if (_ter != null)
                    {
                        _ter.CollectionChanged += FixupTer;
                    }
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private TrackableCollection<Ter> _ter;
    
        /// <summary>
        /// Shared pattern with back-reference ALO, handled by FixupFires.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<Fires> Fires
        {
            get
            {
                if (_fires == null)
                {
                    _fires = new TrackableCollection<Fires>();
                    _fires.CollectionChanged += FixupFires;
                }
                return _fires;
            }
            set
            {
                if (!ReferenceEquals(_fires, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_fires != null)
                    {
                        _fires.CollectionChanged -= FixupFires;
                    }
                    _fires = value;
                    if (_fires != null)
                    {
                        _fires.CollectionChanged += FixupFires;
                    }
                    OnNavigationPropertyChanged("Fires");
                }
            }
        }
        private TrackableCollection<Fires> _fires;
    
        /// <summary>
        /// Uses the backing field _fires_temp and the handler FixupFires_temp, kept apart from
        /// Fires.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<Fires_temp> Fires_temp
        {
            get
            {
                if (_fires_temp == null)
                {
                    _fires_temp = new TrackableCollection<Fires_temp>();
                    _fires_temp.CollectionChanged += FixupFires_temp;
                }
                return _fires_temp;
            }
            set
            {
                if (!ReferenceEquals(_fires_temp, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_fires_temp != null)
                    {
                        _fires_temp.CollectionChanged -= FixupFires_temp;
                    }
                    _fires_temp = value;
                    if (_fires_temp != null)
                    {
                        _fires_temp.CollectionChanged += FixupFires_temp;
                    }
                    OnNavigationPropertyChanged("Fires_temp");
                }
            }
        }
        private TrackableCollection<Fires_temp> _fires_temp;
    
        /// <summary>
        /// Last collection property. Like the table_5 and avia_1 groups, it re-points the child's
        /// ALO1 through Fixuptable_15_2012.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<table_15_2012> table_15_2012
        {
            get
            {
                if (_table_15_2012 == null)
                {
                    _table_15_2012 = new TrackableCollection<table_15_2012>();
                    _table_15_2012.CollectionChanged += Fixuptable_15_2012;
                }
                return _table_15_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_15_2012, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_15_2012 != null)
                    {
                        _table_15_2012.CollectionChanged -= Fixuptable_15_2012;
                    }
                    _table_15_2012 = value;
                    if (_table_15_2012 != null)
                    {
                        _table_15_2012.CollectionChanged += Fixuptable_15_2012;
                    }
                    OnNavigationPropertyChanged("table_15_2012");
                }
            }
        }
        private TrackableCollection<table_15_2012> _table_15_2012;

        #endregion

        #region ChangeTracking
    
        /// <summary>
        /// Called by every scalar setter after a real change. Unchanged or Modified becomes
        /// Modified, while Added and Deleted are kept, so a newly added object is still inserted
        /// rather than updated. Listeners are notified afterwards either way.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // The state is assigned even when ChangeTrackingEnabled is false. Edits made before
            // tracking starts therefore still leave the tracker in Modified unless it is Added or
            // Deleted.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // With no subscribers the event field is null, and the check skips raising it.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Used for reference and collection changes. It only notifies listeners and leaves the
        /// tracker state alone, so swapping a navigation value does not by itself mark the object
        /// Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Implemented explicitly, so subscribers reach PropertyChanged only through an
        /// INotifyPropertyChanged reference. Both accessors simply forward to the private
        /// _propertyChanged event.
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
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Serialized with the object. It is created on first read, and whenever a tracker is
        /// attached, by read or by set, HandleObjectStateChanging is subscribed to its
        /// ObjectStateChanging event.
        /// </summary>
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Lazy creation means ChangeTracker never reads as null. The setters above depend
                // on that, because they reach ChangeTracker without null checks.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // The serializer restores this member through the setter, so a deserialized tracker
            // also gets the handler. Setting null detaches it, and the next read builds a fresh
            // tracker.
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
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Only a new state of Deleted is acted on. Every relationship is cleared so that no parent
        /// or child keeps pointing at a deleted object, and other state changes pass through
        /// untouched.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #region Association Fixup
    
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. While it is set, every
        /// Fixup method returns at once and the key setter keeps the reference.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// Runs before the serializer fills in data members. Collection edits and reference
        /// assignments made while reading then skip back-reference fixup and change records.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Runs after all members are read. It lowers the flag first and then enables tracking, so
        /// from here on collection setters throw and the key id can change only in the Added state.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Clears the reference first and then every collection. Each Clear goes through the
        /// matching Fixup handler, which handles whatever items the collection's change event
        /// reports.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Clearing the reference runs FixupStructDepartmentType. That removes this object from
            // the parent's ALO collection and, with skipKeys false, sets StructDepartmentTypeId to
            // null.
            this.StructDepartmentType = null;
    
            // Reading each property here creates any collection never read before, so afterwards
            // all the collections exist and are empty rather than null.
            this.avia_1.Clear();
            this.avia_13.Clear();
            this.avia_15.Clear();
            this.avia_2_1.Clear();
            this.avia_22_KrupFire.Clear();
            this.avia_22_KrupFire_temp.Clear();
            this.avia_4.Clear();
            this.avia_5.Clear();
            this.avia_6.Clear();
            this.avia_7.Clear();
            this.avia_8.Clear();
            this.MeteoStation.Clear();
            this.table_5.Clear();
            this.Ter.Clear();
            this.Fires.Clear();
            this.Fires_temp.Clear();
            this.table_15_2012.Clear();
        }

        // Set the navigation property and do fixup of the FK property.
        private void FixupStructDepartmentType(StructDepartmentType previousValue, bool skipKeys = false)
        {
            // During deserialization both ends of the relationship come from the stream, so no
            // collection updates or key copies are made.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains guard avoids a Remove on a parent that no longer lists this object, for
            // example when that parent's own collection edit caused this reassignment.
            if (previousValue != null && previousValue.ALO.Contains(this))
            {
                previousValue.ALO.Remove(this);
            }
    
            if (StructDepartmentType != null)
            {
                // The Contains guard keeps this object from being listed twice when the link was
                // made from the parent's side, where it is already in the collection.
                if (!StructDepartmentType.ALO.Contains(this))
                {
                    StructDepartmentType.ALO.Add(this);
                }
                // The key is copied through the StructDepartmentTypeId setter. Because the
                // parent's id now equals the new key, that setter keeps the reference, and its
                // OnPropertyChanged marks the object Modified.
                StructDepartmentTypeId = StructDepartmentType.StructDepartmentTypeId;
            }
            else if (!skipKeys)
            {
                // With skipKeys false, the default the reference setter passes, a null reference
                // also nulls the key. A true argument keeps the key when the reference is cleared.
                StructDepartmentTypeId = null;
            }
            // Original-value bookkeeping and starting tracking on the parent happen only when this
            // object is tracked.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // This undoes a change that is taken back. From parent P1 to P2,
                // RecordOriginalValue is handed P1. Going back from P2 to P1, an entry holding P1
                // that matches the current parent is removed, so no change remains recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("StructDepartmentType") 
                    && (ChangeTracker.OriginalValues["StructDepartmentType"] == StructDepartmentType))
                {
                    ChangeTracker.OriginalValues.Remove("StructDepartmentType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("StructDepartmentType", previousValue);
                }
                // A newly linked parent that is not yet tracked has StartTracking called, so edits
                // to it can be recorded alongside this object's.
                if (StructDepartmentType != null && !StructDepartmentType.ChangeTracker.ChangeTrackingEnabled)
                {
                    StructDepartmentType.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Keeps avia_1 membership and each child's ALO1 pointer in step. Additions are handled
        /// before removals, so in a Replace event the new item is linked before the old one is
        /// unlinked.
        /// </summary>
        private void Fixupavia_1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            // NewItems and OldItems are null for events that carry no item list, such as a Reset.
            // Such events change no back-references and record nothing here.
            if (e.NewItems != null)
            {
                foreach (avia_1 item in e.NewItems)
                {
                    // The child's ALO1 is set even when tracking is off, so the object graph stays
                    // consistent before tracking starts.
                    item.ALO1 = this;
                    // When this object is tracked, an untracked child has StartTracking called
                    // before the addition is recorded, so the tracking states of parent and child
                    // match.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_1", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_1 item in e.OldItems)
                {
                    // The identity check leaves a child that already points to another ALO alone.
                    // For example, if item X has been added to B's avia_1, its ALO1 is B, and X's
                    // later removal from A's list does not null that link.
                    if (ReferenceEquals(item.ALO1, this))
                    {
                        item.ALO1 = null;
                    }
                    // The removal is recorded whether or not the back-reference was cleared,
                    // because membership in this collection changed either way.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_1", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as Fixupavia_1 for avia_13 children through their ALO1 property. Changes are
        /// recorded under "avia_13".
        /// </summary>
        private void Fixupavia_13(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (avia_13 item in e.NewItems)
                {
                    item.ALO1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_13", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_13 item in e.OldItems)
                {
                    // A removed child is unlinked only if its ALO1 still refers to this instance.
                    if (ReferenceEquals(item.ALO1, this))
                    {
                        item.ALO1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_13", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Handles avia_15 edits: it links added children through ALO1, starts their tracking if
        /// needed and records under "avia_15".
        /// </summary>
        private void Fixupavia_15(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (avia_15 item in e.NewItems)
                {
                    item.ALO1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_15", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_15 item in e.OldItems)
                {
                    // The identity test protects a child that has already moved to another ALO
                    // from being unlinked here.
                    if (ReferenceEquals(item.ALO1, this))
                    {
                        item.ALO1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_15", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_2_1. Same order of steps: return during deserialization, link new items,
        /// then unlink old ones that still point here.
        /// </summary>
        private void Fixupavia_2_1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (avia_2_1 item in e.NewItems)
                {
                    item.ALO1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_2_1", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_2_1 item in e.OldItems)
                {
                    if (ReferenceEquals(item.ALO1, this))
                    {
                        item.ALO1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_2_1", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_22_KrupFire. It differs from the ALO1 handlers only in writing the
        /// child's ALO property.
        /// </summary>
        private void Fixupavia_22_KrupFire(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (avia_22_KrupFire item in e.NewItems)
                {
                    item.ALO = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_22_KrupFire item in e.OldItems)
                {
                    // Compares the child's ALO, not ALO1, with this instance before clearing it.
                    if (ReferenceEquals(item.ALO, this))
                    {
                        item.ALO = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_22_KrupFire_temp through the child's ALO property. Records go under
        /// "avia_22_KrupFire_temp".
        /// </summary>
        private void Fixupavia_22_KrupFire_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (avia_22_KrupFire_temp item in e.NewItems)
                {
                    item.ALO = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_KrupFire_temp", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_22_KrupFire_temp item in e.OldItems)
                {
                    if (ReferenceEquals(item.ALO, this))
                    {
                        item.ALO = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire_temp", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_4 children through ALO1. An added child that is not yet tracked has
        /// StartTracking called when this object is tracked.
        /// </summary>
        private void Fixupavia_4(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (avia_4 item in e.NewItems)
                {
                    item.ALO1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_4", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_4 item in e.OldItems)
                {
                    if (ReferenceEquals(item.ALO1, this))
                    {
                        item.ALO1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_4", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_5 children through ALO1. Records go under "avia_5".
        /// </summary>
        private void Fixupavia_5(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (avia_5 item in e.NewItems)
                {
                    item.ALO1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_5", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_5 item in e.OldItems)
                {
                    // Clears ALO1 only when it still refers to this object, so a child that has
                    // moved to another ALO keeps its new link.
                    if (ReferenceEquals(item.ALO1, this))
                    {
                        item.ALO1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_5", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_6 children through ALO1, in the same order as the other handlers.
        /// </summary>
        private void Fixupavia_6(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (avia_6 item in e.NewItems)
                {
                    item.ALO1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_6", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_6 item in e.OldItems)
                {
                    if (ReferenceEquals(item.ALO1, this))
                    {
                        item.ALO1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_6", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_7 children through ALO1. Nothing is recorded while tracking is off, but
        /// back-references are still set and cleared.
        /// </summary>
        private void Fixupavia_7(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (avia_7 item in e.NewItems)
                {
                    item.ALO1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_7", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_7 item in e.OldItems)
                {
                    if (ReferenceEquals(item.ALO1, this))
                    {
                        item.ALO1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_7", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_8 children through ALO1. Records go under "avia_8".
        /// </summary>
        private void Fixupavia_8(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (avia_8 item in e.NewItems)
                {
                    item.ALO1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_8", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (avia_8 item in e.OldItems)
                {
                    if (ReferenceEquals(item.ALO1, this))
                    {
                        item.ALO1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_8", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for MeteoStation children, which point back through ALO. Records use the property
        /// name "MeteoStation", not the field name.
        /// </summary>
        private void FixupMeteoStation(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (MeteoStation item in e.NewItems)
                {
                    item.ALO = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MeteoStation", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (MeteoStation item in e.OldItems)
                {
                    // Clears the station's ALO only while it still refers to this instance.
                    if (ReferenceEquals(item.ALO, this))
                    {
                        item.ALO = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MeteoStation", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for table_5 children through ALO1. Records go under "table_5".
        /// </summary>
        private void Fixuptable_5(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (table_5 item in e.NewItems)
                {
                    item.ALO1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_5", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (table_5 item in e.OldItems)
                {
                    if (ReferenceEquals(item.ALO1, this))
                    {
                        item.ALO1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_5", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for Ter children through their ALO property. It never reads or writes this
        /// object's id_ter.
        /// </summary>
        private void FixupTer(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (Ter item in e.NewItems)
                {
                    item.ALO = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Ter", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (Ter item in e.OldItems)
                {
                    if (ReferenceEquals(item.ALO, this))
                    {
                        item.ALO = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Ter", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for Fires children through ALO. Added items that are untracked have StartTracking
        /// called when this object is tracked.
        /// </summary>
        private void FixupFires(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (Fires item in e.NewItems)
                {
                    item.ALO = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Fires", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (Fires item in e.OldItems)
                {
                    if (ReferenceEquals(item.ALO, this))
                    {
                        item.ALO = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for Fires_temp children through ALO. Records go under "Fires_temp", kept apart
        /// from Fires.
        /// </summary>
        private void FixupFires_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (Fires_temp item in e.NewItems)
                {
                    item.ALO = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Fires_temp", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (Fires_temp item in e.OldItems)
                {
                    if (ReferenceEquals(item.ALO, this))
                    {
                        item.ALO = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires_temp", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for table_15_2012 children through ALO1, in the same order of steps as every other
        /// collection handler here.
        /// </summary>
        private void Fixuptable_15_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
               
            if (e.NewItems != null)
            {
                foreach (table_15_2012 item in e.NewItems)
                {
                    item.ALO1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_15_2012", item);
                    }
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (table_15_2012 item in e.OldItems)
                {
                    // The identity test keeps a child that now points to another ALO from losing
                    // that link.
                    if (ReferenceEquals(item.ALO1, this))
                    {
                        item.ALO1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_15_2012", item);
                    }
                }
            }
        }

        #endregion

        #endregion

    }
}
