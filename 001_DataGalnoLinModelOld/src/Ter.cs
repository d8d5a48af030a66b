/*
 * Holds one Ter record for change-tracked, serializable transfer. It carries scalar columns, two
 * single references (ALO and Okrug) mirrored by the key strings id_alo and id_okrug, and a long
 * set of child collections whose items point back to this Ter through Ter, Ter1 or Ter2. Scalar
 * setters report through OnPropertyChanged, which moves an unchanged object to Modified; the
 * reference setters call FixupALO or FixupOkrug, which move this Ter between the parents' Ter
 * collections and copy the parent's id into the key. Each collection is wired on creation to a
 * Fixup handler that, on CollectionChanged, sets or clears the item's back-reference and records
 * the addition or removal in ChangeTracker. IsDeserializing, set and cleared by the serializer
 * callbacks, makes every fixup return early until OnDeserializedMethod turns change tracking on,
 * and a move to Deleted runs ClearNavigationProperties.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Objects;
    using System.Runtime.Serialization;
    
    // IsReference=true makes DataContractSerializer write each object once and refer to it by id
    // afterwards, so the two-way links (this Ter in ALO.Ter and ALO back in this Ter) survive a
    // round trip instead of recursing; the KnownType list names the related entity types,
    // including those of the navigation properties, so the serializer can read them in when it
    // meets them in the graph.
    [DataContract(IsReference=true)]
    [KnownType(typeof(avia_15))]
    [KnownType(typeof(avia_21_lhtehn))]
    [KnownType(typeof(avia_KratPatrul))]
    [KnownType(typeof(avia_nalres))]
    [KnownType(typeof(table_8))]
    [KnownType(typeof(table_9))]
    [KnownType(typeof(Fires))]
    [KnownType(typeof(AircraftFireControl))]
    [KnownType(typeof(table_4))]
    [KnownType(typeof(table_5))]
    [KnownType(typeof(table_9_2013))]
    [KnownType(typeof(ALO))]
    [KnownType(typeof(avia_1))]
    [KnownType(typeof(avia_13))]
    [KnownType(typeof(avia_14))]
    [KnownType(typeof(avia_2_1))]
    [KnownType(typeof(avia_2_2))]
    [KnownType(typeof(avia_21_day))]
    [KnownType(typeof(avia_21_day_temp))]
    [KnownType(typeof(avia_21_Month))]
    [KnownType(typeof(avia_21_Month_temp))]
    [KnownType(typeof(avia_22_KrupFire))]
    [KnownType(typeof(avia_22_KrupFire_temp))]
    [KnownType(typeof(Avia_23))]
    [KnownType(typeof(avia_3))]
    [KnownType(typeof(avia_4))]
    [KnownType(typeof(avia_5))]
    [KnownType(typeof(avia_6))]
    [KnownType(typeof(avia_7))]
    [KnownType(typeof(avia_8))]
    [KnownType(typeof(avia_nalres_temp))]
    [KnownType(typeof(avia_zatrat))]
    [KnownType(typeof(avia_zatrat_temp))]
    [KnownType(typeof(burning_DetailPlan))]
    [KnownType(typeof(burning_SvodPlan))]
    [KnownType(typeof(EmergencySituations))]
    [KnownType(typeof(ForestProtection))]
    [KnownType(typeof(ISDMFire))]
    [KnownType(typeof(MeteoStation))]
    [KnownType(typeof(Okrug))]
    [KnownType(typeof(table_1))]
    [KnownType(typeof(table_10))]
    [KnownType(typeof(table_2))]
    [KnownType(typeof(table_3))]
    [KnownType(typeof(table_6))]
    [KnownType(typeof(table_7))]
    [KnownType(typeof(TklProject))]
    [KnownType(typeof(AircraftPerfomance))]
    [KnownType(typeof(AircraftUsing))]
    [KnownType(typeof(District))]
    [KnownType(typeof(Emergency))]
    [KnownType(typeof(FinancFireControl))]
    [KnownType(typeof(FirefightingSummaryPlan))]
    [KnownType(typeof(FirePrevention))]
    [KnownType(typeof(Fires_temp))]
    [KnownType(typeof(FireSafetyRulesViolation))]
    [KnownType(typeof(GroundFireControl))]
    [KnownType(typeof(ResourcesAvailability))]
    [KnownType(typeof(table_11_12_2012))]
    [KnownType(typeof(table_11_2013))]
    [KnownType(typeof(table_13_2012))]
    [KnownType(typeof(table_14_2012))]
    [KnownType(typeof(table_15_2012))]
    [KnownType(typeof(table_17_2012))]
    [KnownType(typeof(table_21_2012))]
    [KnownType(typeof(table_21_2013))]
    [KnownType(typeof(table_22_2012))]
    [KnownType(typeof(table_23_2012))]
    [KnownType(typeof(table_23_2013))]
    [KnownType(typeof(table_24_2012))]
    [KnownType(typeof(table_25_2012))]
    [KnownType(typeof(table_4_2012))]
    [KnownType(typeof(table_5_2012))]
    [KnownType(typeof(table_6_1))]
    [KnownType(typeof(table_7_2012))]
    public class Ter: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        // Plain text column. The setter compares with != (string equality by contents, so
        // reassigning the same text in a different string instance is ignored) and only then
        // stores the value and calls OnPropertyChanged, which moves a non-Added, non-Deleted
        // object to Modified. Unlike id_alo and id_okrug, no original value is recorded for cod.
        [DataMember]
        public string cod
        {
            get { return _cod; }
            set
            {
                if (_cod != value)
                {
                    _cod = value;
                    OnPropertyChanged("cod");
                }
            }
        }
        private string _cod;
    
        // Key string that mirrors ALO.id. On a real change it records the old value with
        // ChangeTracker, drops an ALO reference whose id no longer matches, stores the new value
        // and reports it. Trace: with ALO.id "A" and id_alo "A", assigning "B" records "A", then
        // sets ALO to null; FixupALO then writes id_alo = null through this same setter (recording
        // "A" again and raising the event), and only afterwards does the outer call store "B". The
        // result is ALO null, id_alo "B", with the change event raised twice.
        [DataMember]
        public string id_alo
        {
            get { return _id_alo; }
            set
            {
                if (_id_alo != value)
                {
                    // The original value is captured before anything is modified, so the tracker
                    // sees the key as it stood before this assignment, not the null that the
                    // nested FixupALO call writes a moment later.
                    ChangeTracker.RecordOriginalValue("id_alo", _id_alo);
                    // While the serializer is filling the object the reference check is skipped,
                    // so reading id_alo cannot throw away an ALO that was already read in;
                    // FixupALO returns early at that time too, so key and reference stay exactly
                    // as they arrive.
                    if (!IsDeserializing)
                    {
                        // A null ALO is left alone: only a loaded reference whose id differs from
                        // the new key is detached. Assigning the id that the attached ALO already
                        // has, for example "A" over a null key while ALO.id is "A", keeps the
                        // reference and changes only the key.
                        if (this.ALO != null && this.ALO.id != value)
                        {
                            this.ALO = null;
                        }
                    }
                    // The store comes after the reference check on purpose: the nested FixupALO
                    // has written null into _id_alo through this setter, and this assignment then
                    // overwrites it with the requested value.
                    _id_alo = value;
                    OnPropertyChanged("id_alo");
                }
            }
        }
        private string _id_alo;
    
        // Key string paired with Okrug.id, using the same steps as id_alo: record the old value,
        // detach an Okrug whose id differs (unless deserializing), store, report. Setting it to
        // the id of the attached Okrug changes the key only; setting a different id, or null while
        // an Okrug with a non-null id is attached, sets Okrug to null, which runs FixupOkrug and
        // removes this Ter from that Okrug's Ter collection.
        [DataMember]
        public string id_okrug
        {
            get { return _id_okrug; }
            set
            {
                if (_id_okrug != value)
                {
                    // Recorded before the nested FixupOkrug can run, so the tracker's original key
                    // is the value that stood before this call.
                    ChangeTracker.RecordOriginalValue("id_okrug", _id_okrug);
                    if (!IsDeserializing)
                    {
                        if (this.Okrug != null && this.Okrug.id != value)
                        {
                            this.Okrug = null;
                        }
                    }
                    // As with id_alo, this store comes after FixupOkrug has written null through
                    // the setter, so the value passed in is what remains in _id_okrug.
                    _id_okrug = value;
                    OnPropertyChanged("id_okrug");
                }
            }
        }
        private string _id_okrug;
    
        // Text column with no key role; a change goes only through OnPropertyChanged, so a tracked
        // object becomes Modified but no original value is recorded for name.
        [DataMember]
        public string name
        {
            get { return _name; }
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
    
        // Three-state flag: null, false and true are all distinct under the lifted != operator, so
        // moving from null to false counts as a change, raises PropertyChanged("act") and marks an
        // Unchanged object as Modified.
        [DataMember]
        public Nullable<bool> act
        {
            get { return _act; }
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
    
        // Primary key of the record. Once change tracking is on, the key may change only while the
        // object is in the Added state; for any other state the setter throws
        // InvalidOperationException before storing anything. With ChangeTrackingEnabled false the
        // key can be set in any state.
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Both conditions are needed to throw: State Unchanged with tracking enabled
                    // throws, while State Added with tracking enabled, or any state with tracking
                    // disabled, lets the new key through.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // After the guard the key is stored and OnPropertyChanged runs; for an Added
                    // object the state stays Added, since OnPropertyChanged never rewrites Added.
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        // Nullable decimal compared with the lifted != operator: null against 0 is a change in
        // either direction, but 2013m and 2013.0m are equal under decimal comparison, so changing
        // only the scale raises no event and keeps the stored value with its old scale.
        [DataMember]
        public Nullable<decimal> year
        {
            get { return _year; }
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
    
        // Nullable decimal column that behaves like year: only a difference in value, not in scale
        // such as 1 against 1.00, is stored and reported.
        [DataMember]
        public Nullable<decimal> nSort
        {
            get { return _nSort; }
            set
            {
                if (_nSort != value)
                {
                    _nSort = value;
                    OnPropertyChanged("nSort");
                }
            }
        }
        private Nullable<decimal> _nSort;
    
        // Nullable decimal with no relation fixup; assigning null over a value, or a value over
        // null, raises PropertyChanged("nPl") and can move an Unchanged object to Modified.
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
    
        // The backing field is _plAviaZone while the reported name is "PlAviaZone"; the string
        // passed to OnPropertyChanged has to stay equal to the property name, because listeners
        // match on that string.
        [DataMember]
        public Nullable<decimal> PlAviaZone
        {
            get { return _plAviaZone; }
            set
            {
                if (_plAviaZone != value)
                {
                    _plAviaZone = value;
                    OnPropertyChanged("PlAviaZone");
                }
            }
        }
        private Nullable<decimal> _plAviaZone;
    
        // Text column compared by contents; null and any text are different values, so replacing
        // null with text, or text with null, raises the change event.
        [DataMember]
        public string Oktmo
        {
            get { return _oktmo; }
            set
            {
                if (_oktmo != value)
                {
                    _oktmo = value;
                    OnPropertyChanged("Oktmo");
                }
            }
        }
        private string _oktmo;
    
        // Nullable decimal reported as "PlGroundZone"; it shares the null-versus-value and
        // scale-insensitive equality rules of the other decimal columns.
        [DataMember]
        public Nullable<decimal> PlGroundZone
        {
            get { return _plGroundZone; }
            set
            {
                if (_plGroundZone != value)
                {
                    _plGroundZone = value;
                    OnPropertyChanged("PlGroundZone");
                }
            }
        }
        private Nullable<decimal> _plGroundZone;
    
        // Nullable decimal with the same change rules; a repeated assignment of an equal value is
        // silent and leaves the tracked state as it was.
        [DataMember]
        public Nullable<decimal> PlSpace1Zone
        {
            get { return _plSpace1Zone; }
            set
            {
                if (_plSpace1Zone != value)
                {
                    _plSpace1Zone = value;
                    OnPropertyChanged("PlSpace1Zone");
                }
            }
        }
        private Nullable<decimal> _plSpace1Zone;
    
        // Last scalar column; like PlSpace1Zone, a real change marks an Unchanged object as
        // Modified, and an assignment on an Added or Deleted object keeps that state.
        [DataMember]
        public Nullable<decimal> PlSpace2Zone
        {
            get { return _plSpace2Zone; }
            set
            {
                if (_plSpace2Zone != value)
                {
                    _plSpace2Zone = value;
                    OnPropertyChanged("PlSpace2Zone");
                }
            }
        }
        private Nullable<decimal> _plSpace2Zone;

        #endregion
        #region Navigation Properties
    
        // Single reference to the parent ALO. The setter compares by reference, so assigning an
        // equal but distinct ALO instance still counts as a change. It keeps the old object so
        // FixupALO can detach this Ter from it, and raises only OnNavigationPropertyChanged, which
        // does not touch the state; Modified comes from the id_alo assignment that FixupALO makes
        // when the id actually differs.
        [DataMember]
        public ALO ALO
        {
            get { return _aLO; }
            set
            {
                if (!ReferenceEquals(_aLO, value))
                {
                    // The previous reference has to be captured before _aLO is overwritten,
                    // because FixupALO reads the new parent from the ALO property and the old one
                    // only from this argument.
                    var previousValue = _aLO;
                    _aLO = value;
                    FixupALO(previousValue);
                    OnNavigationPropertyChanged("ALO");
                }
            }
        }
        private ALO _aLO;
    
        // Child rows of type avia_1 whose Ter1 points here. The getter creates the collection on
        // first read and hooks Fixupavia_1, so callers never get null and every later Add or
        // Remove runs that handler. The setter is refused with InvalidOperationException while
        // ChangeTrackingEnabled is true; when allowed, it moves the handler from the old
        // collection to the new one and raises OnNavigationPropertyChanged without changing the
        // tracked state.
        [DataMember]
        public TrackableCollection<avia_1> avia_1
        {
            get
            {
                if (_avia_1 == null)
                {
                    _avia_1 = new TrackableCollection<avia_1>();
                    _avia_1.CollectionChanged += Fixupavia_1;
                }
                return _avia_1;
            }
            set
            {
                // Items already inside a newly assigned collection are not passed through
                // Fixupavia_1, so their Ter1 stays whatever it was; only changes made after the
                // assignment are fixed up. Assigning null is accepted, and the next read of the
                // getter creates a fresh empty collection.
                if (!ReferenceEquals(_avia_1,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_1 != null)
                    {
                        _avia_1.CollectionChanged -= Fixupavia_1;
                    }
                    _avia_1 = value;
                    if (_avia_1 != null)
                    {
                        _avia_1.CollectionChanged += Fixupavia_1;
                    }
                    OnNavigationPropertyChanged("avia_1");
                }
            }
        }
        private TrackableCollection<avia_1> _avia_1;
    
        // Collection of avia_13 rows linked back through Ter1, with Fixupavia_13 as handler and
        // "avia_13" as tracker key. Reading it on a fresh Ter allocates an empty collection, which
        // lets ClearNavigationProperties call Clear on it without a null check.
        [DataMember]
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
                if (!ReferenceEquals(_avia_13,value))
                {
                    // A whole-collection swap is only possible while tracking is off; a swapped-in
                    // collection would carry items that never went through
                    // RecordAdditionToCollectionProperties.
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
    
        // avia_14 children. The getter wires Fixupavia_14 once per collection instance, when it
        // creates it, and the setter unhooks the handler from the outgoing instance before hooking
        // the incoming one, so an old collection still held elsewhere no longer changes this Ter
        // when it is edited.
        [DataMember]
        public TrackableCollection<avia_14> avia_14
        {
            get
            {
                if (_avia_14 == null)
                {
                    _avia_14 = new TrackableCollection<avia_14>();
                    _avia_14.CollectionChanged += Fixupavia_14;
                }
                return _avia_14;
            }
            set
            {
                if (!ReferenceEquals(_avia_14,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_14 != null)
                    {
                        _avia_14.CollectionChanged -= Fixupavia_14;
                    }
                    _avia_14 = value;
                    if (_avia_14 != null)
                    {
                        _avia_14.CollectionChanged += Fixupavia_14;
                    }
                    OnNavigationPropertyChanged("avia_14");
                }
            }
        }
        private TrackableCollection<avia_14> _avia_14;
    
        // avia_15 rows of this Ter, back-referenced through Ter1. The ReferenceEquals guard makes
        // assigning the current instance a no-op: no exception even with tracking on, and no
        // event.
        [DataMember]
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
                if (!ReferenceEquals(_avia_15,value))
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
    
        // Collection for avia_2_1 rows. Setting it to null while tracking is off detaches the
        // handler and raises the navigation event; the field stays null only until the next get,
        // which creates and hooks a new empty collection.
        [DataMember]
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
                if (!ReferenceEquals(_avia_2_1,value))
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
    
        // avia_2_2 rows whose Ter1 points back here. A replacement raises the "avia_2_2"
        // navigation notification, but because OnNavigationPropertyChanged does not set Modified,
        // swapping the collection alone never marks this Ter as changed.
        [DataMember]
        public TrackableCollection<avia_2_2> avia_2_2
        {
            get
            {
                if (_avia_2_2 == null)
                {
                    _avia_2_2 = new TrackableCollection<avia_2_2>();
                    _avia_2_2.CollectionChanged += Fixupavia_2_2;
                }
                return _avia_2_2;
            }
            set
            {
                if (!ReferenceEquals(_avia_2_2,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_2_2 != null)
                    {
                        _avia_2_2.CollectionChanged -= Fixupavia_2_2;
                    }
                    _avia_2_2 = value;
                    if (_avia_2_2 != null)
                    {
                        _avia_2_2.CollectionChanged += Fixupavia_2_2;
                    }
                    OnNavigationPropertyChanged("avia_2_2");
                }
            }
        }
        private TrackableCollection<avia_2_2> _avia_2_2;
    
        // avia_21_day rows linked through Ter1. The contents change only through the collection
        // itself; each Add or Remove goes to Fixupavia_21_day, which keeps item.Ter1 and the
        // tracker in step.
        [DataMember]
        public TrackableCollection<avia_21_day> avia_21_day
        {
            get
            {
                if (_avia_21_day == null)
                {
                    _avia_21_day = new TrackableCollection<avia_21_day>();
                    _avia_21_day.CollectionChanged += Fixupavia_21_day;
                }
                return _avia_21_day;
            }
            set
            {
                if (!ReferenceEquals(_avia_21_day,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_21_day != null)
                    {
                        _avia_21_day.CollectionChanged -= Fixupavia_21_day;
                    }
                    _avia_21_day = value;
                    if (_avia_21_day != null)
                    {
                        _avia_21_day.CollectionChanged += Fixupavia_21_day;
                    }
                    OnNavigationPropertyChanged("avia_21_day");
                }
            }
        }
        private TrackableCollection<avia_21_day> _avia_21_day;
    
        // Collection of avia_21_day_temp rows, kept apart from avia_21_day: it has its own
        // handler, Fixupavia_21_day_temp, and its own tracker key, "avia_21_day_temp", so changes
        // to the two are logged separately.
        [DataMember]
        public TrackableCollection<avia_21_day_temp> avia_21_day_temp
        {
            get
            {
                if (_avia_21_day_temp == null)
                {
                    _avia_21_day_temp = new TrackableCollection<avia_21_day_temp>();
                    _avia_21_day_temp.CollectionChanged += Fixupavia_21_day_temp;
                }
                return _avia_21_day_temp;
            }
            set
            {
                if (!ReferenceEquals(_avia_21_day_temp,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_21_day_temp != null)
                    {
                        _avia_21_day_temp.CollectionChanged -= Fixupavia_21_day_temp;
                    }
                    _avia_21_day_temp = value;
                    if (_avia_21_day_temp != null)
                    {
                        _avia_21_day_temp.CollectionChanged += Fixupavia_21_day_temp;
                    }
                    OnNavigationPropertyChanged("avia_21_day_temp");
                }
            }
        }
        private TrackableCollection<avia_21_day_temp> _avia_21_day_temp;
    
        // avia_21_lhtehn children linked through Ter1. The lazy getter means that merely reading
        // the property on a Ter that never had these rows creates and hooks an empty collection.
        [DataMember]
        public TrackableCollection<avia_21_lhtehn> avia_21_lhtehn
        {
            get
            {
                if (_avia_21_lhtehn == null)
                {
                    _avia_21_lhtehn = new TrackableCollection<avia_21_lhtehn>();
                    _avia_21_lhtehn.CollectionChanged += Fixupavia_21_lhtehn;
                }
                return _avia_21_lhtehn;
            }
            set
            {
                if (!ReferenceEquals(_avia_21_lhtehn,value))
                {
                    // The exception fires before any field is touched, so a refused assignment
                    // leaves the old collection and its handler fully in place.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_21_lhtehn != null)
                    {
                        _avia_21_lhtehn.CollectionChanged -= Fixupavia_21_lhtehn;
                    }
                    _avia_21_lhtehn = value;
                    if (_avia_21_lhtehn != null)
                    {
                        _avia_21_lhtehn.CollectionChanged += Fixupavia_21_lhtehn;
                    }
                    OnNavigationPropertyChanged("avia_21_lhtehn");
                }
            }
        }
        private TrackableCollection<avia_21_lhtehn> _avia_21_lhtehn;
    
        // avia_21_Month rows of this Ter. Reassignment unsubscribes Fixupavia_21_Month from the
        // previous instance first; without that, edits to a discarded collection would still set
        // Ter1 on its items to this Ter.
        [DataMember]
        public TrackableCollection<avia_21_Month> avia_21_Month
        {
            get
            {
                if (_avia_21_Month == null)
                {
                    _avia_21_Month = new TrackableCollection<avia_21_Month>();
                    _avia_21_Month.CollectionChanged += Fixupavia_21_Month;
                }
                return _avia_21_Month;
            }
            set
            {
                if (!ReferenceEquals(_avia_21_Month,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_21_Month != null)
                    {
                        _avia_21_Month.CollectionChanged -= Fixupavia_21_Month;
                    }
                    _avia_21_Month = value;
                    if (_avia_21_Month != null)
                    {
                        _avia_21_Month.CollectionChanged += Fixupavia_21_Month;
                    }
                    OnNavigationPropertyChanged("avia_21_Month");
                }
            }
        }
        private TrackableCollection<avia_21_Month> _avia_21_Month;
    
        // avia_21_Month_temp rows back-referenced through Ter1. A null assignment is allowed with
        // tracking off: the old handler is removed, the null check skips the hook, and the event
        // still fires with the name "avia_21_Month_temp".
        [DataMember]
        public TrackableCollection<avia_21_Month_temp> avia_21_Month_temp
        {
            get
            {
                if (_avia_21_Month_temp == null)
                {
                    _avia_21_Month_temp = new TrackableCollection<avia_21_Month_temp>();
                    _avia_21_Month_temp.CollectionChanged += Fixupavia_21_Month_temp;
                }
                return _avia_21_Month_temp;
            }
            set
            {
                if (!ReferenceEquals(_avia_21_Month_temp,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_21_Month_temp != null)
                    {
                        _avia_21_Month_temp.CollectionChanged -= Fixupavia_21_Month_temp;
                    }
                    _avia_21_Month_temp = value;
                    if (_avia_21_Month_temp != null)
                    {
                        _avia_21_Month_temp.CollectionChanged += Fixupavia_21_Month_temp;
                    }
                    OnNavigationPropertyChanged("avia_21_Month_temp");
                }
            }
        }
        private TrackableCollection<avia_21_Month_temp> _avia_21_Month_temp;
    
        // avia_22_KrupFire children. As with the other collections, the getter and setter only
        // manage the instance and its handler; the per-item work (Ter1, StartTracking, logging)
        // lives in Fixupavia_22_KrupFire.
        [DataMember]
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
                if (!ReferenceEquals(_avia_22_KrupFire,value))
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
    
        // avia_22_KrupFire_temp rows, separate from avia_22_KrupFire, with their own handler and
        // tracker key; a tracked Ter refuses any replacement of this collection.
        [DataMember]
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
                if (!ReferenceEquals(_avia_22_KrupFire_temp,value))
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
    
        // Avia_23 rows linked through Ter, not Ter1; the backing field is _avia_23 in lower case
        // while the property, handler (FixupAvia_23) and tracker key keep the capital A.
        [DataMember]
        public TrackableCollection<Avia_23> Avia_23
        {
            get
            {
                if (_avia_23 == null)
                {
                    _avia_23 = new TrackableCollection<Avia_23>();
                    _avia_23.CollectionChanged += FixupAvia_23;
                }
                return _avia_23;
            }
            set
            {
                if (!ReferenceEquals(_avia_23,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged -= FixupAvia_23;
                    }
                    _avia_23 = value;
                    if (_avia_23 != null)
                    {
                        _avia_23.CollectionChanged += FixupAvia_23;
                    }
                    OnNavigationPropertyChanged("Avia_23");
                }
            }
        }
        private TrackableCollection<Avia_23> _avia_23;
    
        // avia_3 children whose Ter1 points here. The getter returns the same instance on every
        // read once created, so a handler attached by a caller to its CollectionChanged stays
        // attached until the collection is replaced.
        [DataMember]
        public TrackableCollection<avia_3> avia_3
        {
            get
            {
                if (_avia_3 == null)
                {
                    _avia_3 = new TrackableCollection<avia_3>();
                    _avia_3.CollectionChanged += Fixupavia_3;
                }
                return _avia_3;
            }
            set
            {
                if (!ReferenceEquals(_avia_3,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_3 != null)
                    {
                        _avia_3.CollectionChanged -= Fixupavia_3;
                    }
                    _avia_3 = value;
                    if (_avia_3 != null)
                    {
                        _avia_3.CollectionChanged += Fixupavia_3;
                    }
                    OnNavigationPropertyChanged("avia_3");
                }
            }
        }
        private TrackableCollection<avia_3> _avia_3;
    
        // avia_4 rows. Before tracking starts, assigning a filled collection here links it without
        // touching its items; the items only get Ter1 set when they are added afterwards through
        // the collection.
        [DataMember]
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
                if (!ReferenceEquals(_avia_4,value))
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
    
        // avia_5 children linked through Ter1. The setter's ReferenceEquals test means that
        // reassigning the same object does nothing, while assigning a different but
        // identical-looking collection still counts as a swap.
        [DataMember]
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
                if (!ReferenceEquals(_avia_5,value))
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
    
        // avia_6 rows. Like every collection here, the property name string passed to
        // OnNavigationPropertyChanged is "avia_6", the same text the handler uses as tracker key.
        [DataMember]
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
                if (!ReferenceEquals(_avia_6,value))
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
    
        // avia_7 children back-referenced through Ter1. An empty collection created by the getter
        // carries no tracker entries; entries appear only when Fixupavia_7 sees additions while
        // tracking is on.
        [DataMember]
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
                if (!ReferenceEquals(_avia_7,value))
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
    
        // avia_8 rows of this Ter. The setter throws whenever tracking is enabled, including for a
        // null value, so clearing the reference is only possible on an untracked object.
        [DataMember]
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
                if (!ReferenceEquals(_avia_8,value))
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
    
        // avia_KratPatrul rows, back-referenced through Ter rather than Ter1. On first read the
        // collection is created and Fixupavia_KratPatrul is attached, so adding an item there
        // immediately points the item at this Ter.
        [DataMember]
        public TrackableCollection<avia_KratPatrul> avia_KratPatrul
        {
            get
            {
                if (_avia_KratPatrul == null)
                {
                    _avia_KratPatrul = new TrackableCollection<avia_KratPatrul>();
                    _avia_KratPatrul.CollectionChanged += Fixupavia_KratPatrul;
                }
                return _avia_KratPatrul;
            }
            set
            {
                if (!ReferenceEquals(_avia_KratPatrul,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_KratPatrul != null)
                    {
                        _avia_KratPatrul.CollectionChanged -= Fixupavia_KratPatrul;
                    }
                    _avia_KratPatrul = value;
                    if (_avia_KratPatrul != null)
                    {
                        _avia_KratPatrul.CollectionChanged += Fixupavia_KratPatrul;
                    }
                    OnNavigationPropertyChanged("avia_KratPatrul");
                }
            }
        }
        private TrackableCollection<avia_KratPatrul> _avia_KratPatrul;
    
        // avia_nalres children linked through Ter. The setter swaps the CollectionChanged
        // subscription in the order remove, assign, add, so at no point are both the old and new
        // collections driving this Ter.
        [DataMember]
        public TrackableCollection<avia_nalres> avia_nalres
        {
            get
            {
                if (_avia_nalres == null)
                {
                    _avia_nalres = new TrackableCollection<avia_nalres>();
                    _avia_nalres.CollectionChanged += Fixupavia_nalres;
                }
                return _avia_nalres;
            }
            set
            {
                if (!ReferenceEquals(_avia_nalres,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_nalres != null)
                    {
                        _avia_nalres.CollectionChanged -= Fixupavia_nalres;
                    }
                    _avia_nalres = value;
                    if (_avia_nalres != null)
                    {
                        _avia_nalres.CollectionChanged += Fixupavia_nalres;
                    }
                    OnNavigationPropertyChanged("avia_nalres");
                }
            }
        }
        private TrackableCollection<avia_nalres> _avia_nalres;
    
        // avia_nalres_temp rows, also back-referenced through Ter, kept in a collection of their
        // own with the "avia_nalres_temp" tracker key.
        [DataMember]
        public TrackableCollection<avia_nalres_temp> avia_nalres_temp
        {
            get
            {
                if (_avia_nalres_temp == null)
                {
                    _avia_nalres_temp = new TrackableCollection<avia_nalres_temp>();
                    _avia_nalres_temp.CollectionChanged += Fixupavia_nalres_temp;
                }
                return _avia_nalres_temp;
            }
            set
            {
                if (!ReferenceEquals(_avia_nalres_temp,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_nalres_temp != null)
                    {
                        _avia_nalres_temp.CollectionChanged -= Fixupavia_nalres_temp;
                    }
                    _avia_nalres_temp = value;
                    if (_avia_nalres_temp != null)
                    {
                        _avia_nalres_temp.CollectionChanged += Fixupavia_nalres_temp;
                    }
                    OnNavigationPropertyChanged("avia_nalres_temp");
                }
            }
        }
        private TrackableCollection<avia_nalres_temp> _avia_nalres_temp;
    
        // avia_zatrat children whose Ter1 points here. Replacement is refused once tracking is on;
        // until then the getter's lazily made collection can be replaced by any other instance or
        // null.
        [DataMember]
        public TrackableCollection<avia_zatrat> avia_zatrat
        {
            get
            {
                if (_avia_zatrat == null)
                {
                    _avia_zatrat = new TrackableCollection<avia_zatrat>();
                    _avia_zatrat.CollectionChanged += Fixupavia_zatrat;
                }
                return _avia_zatrat;
            }
            set
            {
                if (!ReferenceEquals(_avia_zatrat,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_zatrat != null)
                    {
                        _avia_zatrat.CollectionChanged -= Fixupavia_zatrat;
                    }
                    _avia_zatrat = value;
                    if (_avia_zatrat != null)
                    {
                        _avia_zatrat.CollectionChanged += Fixupavia_zatrat;
                    }
                    OnNavigationPropertyChanged("avia_zatrat");
                }
            }
        }
        private TrackableCollection<avia_zatrat> _avia_zatrat;
    
        // avia_zatrat_temp rows linked through Ter1. The navigation event raised on replacement
        // carries only the name; listeners read the new instance from the property.
        [DataMember]
        public TrackableCollection<avia_zatrat_temp> avia_zatrat_temp
        {
            get
            {
                if (_avia_zatrat_temp == null)
                {
                    _avia_zatrat_temp = new TrackableCollection<avia_zatrat_temp>();
                    _avia_zatrat_temp.CollectionChanged += Fixupavia_zatrat_temp;
                }
                return _avia_zatrat_temp;
            }
            set
            {
                if (!ReferenceEquals(_avia_zatrat_temp,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_zatrat_temp != null)
                    {
                        _avia_zatrat_temp.CollectionChanged -= Fixupavia_zatrat_temp;
                    }
                    _avia_zatrat_temp = value;
                    if (_avia_zatrat_temp != null)
                    {
                        _avia_zatrat_temp.CollectionChanged += Fixupavia_zatrat_temp;
                    }
                    OnNavigationPropertyChanged("avia_zatrat_temp");
                }
            }
        }
        private TrackableCollection<avia_zatrat_temp> _avia_zatrat_temp;
    
        // burning_DetailPlan rows back-referenced through Ter. Creating the collection lazily in
        // the getter keeps serialization from writing a missing member as null once the property
        // has been read.
        [DataMember]
        public TrackableCollection<burning_DetailPlan> burning_DetailPlan
        {
            get
            {
                if (_burning_DetailPlan == null)
                {
                    _burning_DetailPlan = new TrackableCollection<burning_DetailPlan>();
                    _burning_DetailPlan.CollectionChanged += Fixupburning_DetailPlan;
                }
                return _burning_DetailPlan;
            }
            set
            {
                if (!ReferenceEquals(_burning_DetailPlan,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_burning_DetailPlan != null)
                    {
                        _burning_DetailPlan.CollectionChanged -= Fixupburning_DetailPlan;
                    }
                    _burning_DetailPlan = value;
                    if (_burning_DetailPlan != null)
                    {
                        _burning_DetailPlan.CollectionChanged += Fixupburning_DetailPlan;
                    }
                    OnNavigationPropertyChanged("burning_DetailPlan");
                }
            }
        }
        private TrackableCollection<burning_DetailPlan> _burning_DetailPlan;
    
        // burning_SvodPlan children linked through Ter. The setter leaves the state alone; only
        // item changes recorded by Fixupburning_SvodPlan reach the tracker.
        [DataMember]
        public TrackableCollection<burning_SvodPlan> burning_SvodPlan
        {
            get
            {
                if (_burning_SvodPlan == null)
                {
                    _burning_SvodPlan = new TrackableCollection<burning_SvodPlan>();
                    _burning_SvodPlan.CollectionChanged += Fixupburning_SvodPlan;
                }
                return _burning_SvodPlan;
            }
            set
            {
                if (!ReferenceEquals(_burning_SvodPlan,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_burning_SvodPlan != null)
                    {
                        _burning_SvodPlan.CollectionChanged -= Fixupburning_SvodPlan;
                    }
                    _burning_SvodPlan = value;
                    if (_burning_SvodPlan != null)
                    {
                        _burning_SvodPlan.CollectionChanged += Fixupburning_SvodPlan;
                    }
                    OnNavigationPropertyChanged("burning_SvodPlan");
                }
            }
        }
        private TrackableCollection<burning_SvodPlan> _burning_SvodPlan;
    
        // EmergencySituations rows pointing back through Ter. The field is _emergencySituations;
        // the property, handler and tracker key all use the capitalised name.
        [DataMember]
        public TrackableCollection<EmergencySituations> EmergencySituations
        {
            get
            {
                if (_emergencySituations == null)
                {
                    _emergencySituations = new TrackableCollection<EmergencySituations>();
                    _emergencySituations.CollectionChanged += FixupEmergencySituations;
                }
                return _emergencySituations;
            }
            set
            {
                if (!ReferenceEquals(_emergencySituations,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_emergencySituations != null)
                    {
                        _emergencySituations.CollectionChanged -= FixupEmergencySituations;
                    }
                    _emergencySituations = value;
                    if (_emergencySituations != null)
                    {
                        _emergencySituations.CollectionChanged += FixupEmergencySituations;
                    }
                    OnNavigationPropertyChanged("EmergencySituations");
                }
            }
        }
        private TrackableCollection<EmergencySituations> _emergencySituations;
    
        // ForestProtection children of this Ter. Reassigning is rejected under tracking; with
        // tracking off, items already in the new collection keep their current Ter value until
        // they are removed and added again.
        [DataMember]
        public TrackableCollection<ForestProtection> ForestProtection
        {
            get
            {
                if (_forestProtection == null)
                {
                    _forestProtection = new TrackableCollection<ForestProtection>();
                    _forestProtection.CollectionChanged += FixupForestProtection;
                }
                return _forestProtection;
            }
            set
            {
                if (!ReferenceEquals(_forestProtection,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_forestProtection != null)
                    {
                        _forestProtection.CollectionChanged -= FixupForestProtection;
                    }
                    _forestProtection = value;
                    if (_forestProtection != null)
                    {
                        _forestProtection.CollectionChanged += FixupForestProtection;
                    }
                    OnNavigationPropertyChanged("ForestProtection");
                }
            }
        }
        private TrackableCollection<ForestProtection> _forestProtection;
    
        // ISDMFire rows linked through Ter1. Unlike the other collections, each member also
        // subscribes its HandleCascadeDelete to this Ter's ChangeTracker.ObjectStateChanging, so a
        // state change of this Ter reaches every member. The setter keeps that wiring in step: it
        // unsubscribes the items of the outgoing collection and subscribes those of the incoming
        // one, besides moving the FixupISDMFire handler.
        [DataMember]
        public TrackableCollection<ISDMFire> ISDMFire
        {
            get
            {
                if (_iSDMFire == null)
                {
                    _iSDMFire = new TrackableCollection<ISDMFire>();
                    _iSDMFire.CollectionChanged += FixupISDMFire;
                }
                return _iSDMFire;
            }
            set
            {
                if (!ReferenceEquals(_iSDMFire,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_iSDMFire != null)
                    {
                        _iSDMFire.CollectionChanged -= FixupISDMFire;
                        // This loop runs over the old collection before the field is replaced, so
                        // items that stay behind in it stop listening to this Ter's state changes.
                        foreach (var item in _iSDMFire)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _iSDMFire = value;
                    if (_iSDMFire != null)
                    {
                        _iSDMFire.CollectionChanged += FixupISDMFire;
                        // Items already in the assigned collection are subscribed here, because
                        // FixupISDMFire only sees later additions; without this loop they would
                        // not hear this Ter's state changes. Their Ter1 is not set by this loop.
                        foreach (var item in _iSDMFire)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("ISDMFire");
                }
            }
        }
        private TrackableCollection<ISDMFire> _iSDMFire;
    
        // MeteoStation children back-referenced through Ter. The getter's first read wires
        // FixupMeteoStation; the setter refuses replacement under tracking and otherwise swaps the
        // handler between instances.
        [DataMember]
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
                if (!ReferenceEquals(_meteoStation,value))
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
    
        // Single reference to the parent Okrug, set by reference comparison. The old value is
        // handed to FixupOkrug so this Ter can leave the old parent's Ter collection and join the
        // new one, and the key id_okrug is updated there; the navigation event itself does not
        // mark the object Modified.
        [DataMember]
        public Okrug Okrug
        {
            get { return _okrug; }
            set
            {
                if (!ReferenceEquals(_okrug, value))
                {
                    // Captured before overwriting because FixupOkrug has no other way to reach the
                    // parent this Ter is leaving.
                    var previousValue = _okrug;
                    _okrug = value;
                    FixupOkrug(previousValue);
                    OnNavigationPropertyChanged("Okrug");
                }
            }
        }
        private Okrug _okrug;
    
        // table_1 rows linked through Ter1. As with avia_1, the lazily created collection never
        // reaches callers as null, and edits through it run Fixuptable_1.
        [DataMember]
        public TrackableCollection<table_1> table_1
        {
            get
            {
                if (_table_1 == null)
                {
                    _table_1 = new TrackableCollection<table_1>();
                    _table_1.CollectionChanged += Fixuptable_1;
                }
                return _table_1;
            }
            set
            {
                if (!ReferenceEquals(_table_1,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_1 != null)
                    {
                        _table_1.CollectionChanged -= Fixuptable_1;
                    }
                    _table_1 = value;
                    if (_table_1 != null)
                    {
                        _table_1.CollectionChanged += Fixuptable_1;
                    }
                    OnNavigationPropertyChanged("table_1");
                }
            }
        }
        private TrackableCollection<table_1> _table_1;
    
        // table_10 children back-referenced through Ter1. A tracked Ter refuses replacement of
        // this collection; only adds and removes on the existing instance are allowed then.
        [DataMember]
        public TrackableCollection<table_10> table_10
        {
            get
            {
                if (_table_10 == null)
                {
                    _table_10 = new TrackableCollection<table_10>();
                    _table_10.CollectionChanged += Fixuptable_10;
                }
                return _table_10;
            }
            set
            {
                if (!ReferenceEquals(_table_10,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_10 != null)
                    {
                        _table_10.CollectionChanged -= Fixuptable_10;
                    }
                    _table_10 = value;
                    if (_table_10 != null)
                    {
                        _table_10.CollectionChanged += Fixuptable_10;
                    }
                    OnNavigationPropertyChanged("table_10");
                }
            }
        }
        private TrackableCollection<table_10> _table_10;
    
        // table_2 rows of this Ter. Replacing the collection while untracked does not re-run
        // Fixuptable_2 for the new items, so any Ter1 they already carry is kept.
        [DataMember]
        public TrackableCollection<table_2> table_2
        {
            get
            {
                if (_table_2 == null)
                {
                    _table_2 = new TrackableCollection<table_2>();
                    _table_2.CollectionChanged += Fixuptable_2;
                }
                return _table_2;
            }
            set
            {
                if (!ReferenceEquals(_table_2,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_2 != null)
                    {
                        _table_2.CollectionChanged -= Fixuptable_2;
                    }
                    _table_2 = value;
                    if (_table_2 != null)
                    {
                        _table_2.CollectionChanged += Fixuptable_2;
                    }
                    OnNavigationPropertyChanged("table_2");
                }
            }
        }
        private TrackableCollection<table_2> _table_2;
    
        // table_3 children linked through Ter1. Reading the property is enough to create the
        // collection; it is never left null after the first get.
        [DataMember]
        public TrackableCollection<table_3> table_3
        {
            get
            {
                if (_table_3 == null)
                {
                    _table_3 = new TrackableCollection<table_3>();
                    _table_3.CollectionChanged += Fixuptable_3;
                }
                return _table_3;
            }
            set
            {
                if (!ReferenceEquals(_table_3,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_3 != null)
                    {
                        _table_3.CollectionChanged -= Fixuptable_3;
                    }
                    _table_3 = value;
                    if (_table_3 != null)
                    {
                        _table_3.CollectionChanged += Fixuptable_3;
                    }
                    OnNavigationPropertyChanged("table_3");
                }
            }
        }
        private TrackableCollection<table_3> _table_3;
    
        // table_4 rows whose Ter1 points here. The setter's null checks on both the old and new
        // value make swapping between null and a real collection in either direction safe to call.
        [DataMember]
        public TrackableCollection<table_4> table_4
        {
            get
            {
                if (_table_4 == null)
                {
                    _table_4 = new TrackableCollection<table_4>();
                    _table_4.CollectionChanged += Fixuptable_4;
                }
                return _table_4;
            }
            set
            {
                if (!ReferenceEquals(_table_4,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_4 != null)
                    {
                        _table_4.CollectionChanged -= Fixuptable_4;
                    }
                    _table_4 = value;
                    if (_table_4 != null)
                    {
                        _table_4.CollectionChanged += Fixuptable_4;
                    }
                    OnNavigationPropertyChanged("table_4");
                }
            }
        }
        private TrackableCollection<table_4> _table_4;
    
        // table_5 children. The "table_5" name passed to OnNavigationPropertyChanged matches the
        // property, so bindings on the property refresh after a swap.
        [DataMember]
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
                if (!ReferenceEquals(_table_5,value))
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
    
        // table_6 rows linked through Ter1. Like the other collections, a replacement produces no
        // tracker entry; the tracker records item additions and removals only.
        [DataMember]
        public TrackableCollection<table_6> table_6
        {
            get
            {
                if (_table_6 == null)
                {
                    _table_6 = new TrackableCollection<table_6>();
                    _table_6.CollectionChanged += Fixuptable_6;
                }
                return _table_6;
            }
            set
            {
                if (!ReferenceEquals(_table_6,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_6 != null)
                    {
                        _table_6.CollectionChanged -= Fixuptable_6;
                    }
                    _table_6 = value;
                    if (_table_6 != null)
                    {
                        _table_6.CollectionChanged += Fixuptable_6;
                    }
                    OnNavigationPropertyChanged("table_6");
                }
            }
        }
        private TrackableCollection<table_6> _table_6;
    
        // table_7 children back-referenced through Ter1. With tracking on, replacing this instance
        // throws before any state changes, so the caller has to edit it in place.
        [DataMember]
        public TrackableCollection<table_7> table_7
        {
            get
            {
                if (_table_7 == null)
                {
                    _table_7 = new TrackableCollection<table_7>();
                    _table_7.CollectionChanged += Fixuptable_7;
                }
                return _table_7;
            }
            set
            {
                if (!ReferenceEquals(_table_7,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_7 != null)
                    {
                        _table_7.CollectionChanged -= Fixuptable_7;
                    }
                    _table_7 = value;
                    if (_table_7 != null)
                    {
                        _table_7.CollectionChanged += Fixuptable_7;
                    }
                    OnNavigationPropertyChanged("table_7");
                }
            }
        }
        private TrackableCollection<table_7> _table_7;
    
        // table_8 rows of this Ter. On first read the getter creates the collection and subscribes
        // Fixuptable_8, so even the first Add runs the fixup.
        [DataMember]
        public TrackableCollection<table_8> table_8
        {
            get
            {
                if (_table_8 == null)
                {
                    _table_8 = new TrackableCollection<table_8>();
                    _table_8.CollectionChanged += Fixuptable_8;
                }
                return _table_8;
            }
            set
            {
                if (!ReferenceEquals(_table_8,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_8 != null)
                    {
                        _table_8.CollectionChanged -= Fixuptable_8;
                    }
                    _table_8 = value;
                    if (_table_8 != null)
                    {
                        _table_8.CollectionChanged += Fixuptable_8;
                    }
                    OnNavigationPropertyChanged("table_8");
                }
            }
        }
        private TrackableCollection<table_8> _table_8;
    
        // table_9 children linked through Ter1. The setter unhooks Fixuptable_9 from the discarded
        // instance so later edits to it no longer point items at this Ter.
        [DataMember]
        public TrackableCollection<table_9> table_9
        {
            get
            {
                if (_table_9 == null)
                {
                    _table_9 = new TrackableCollection<table_9>();
                    _table_9.CollectionChanged += Fixuptable_9;
                }
                return _table_9;
            }
            set
            {
                if (!ReferenceEquals(_table_9,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_9 != null)
                    {
                        _table_9.CollectionChanged -= Fixuptable_9;
                    }
                    _table_9 = value;
                    if (_table_9 != null)
                    {
                        _table_9.CollectionChanged += Fixuptable_9;
                    }
                    OnNavigationPropertyChanged("table_9");
                }
            }
        }
        private TrackableCollection<table_9> _table_9;
    
        // TklProject rows back-referenced through Ter1. The field _tklProject follows the
        // lower-case pattern; the tracker key and event name are "TklProject".
        [DataMember]
        public TrackableCollection<TklProject> TklProject
        {
            get
            {
                if (_tklProject == null)
                {
                    _tklProject = new TrackableCollection<TklProject>();
                    _tklProject.CollectionChanged += FixupTklProject;
                }
                return _tklProject;
            }
            set
            {
                if (!ReferenceEquals(_tklProject,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_tklProject != null)
                    {
                        _tklProject.CollectionChanged -= FixupTklProject;
                    }
                    _tklProject = value;
                    if (_tklProject != null)
                    {
                        _tklProject.CollectionChanged += FixupTklProject;
                    }
                    OnNavigationPropertyChanged("TklProject");
                }
            }
        }
        private TrackableCollection<TklProject> _tklProject;
    
        // Fires rows linked through Ter. The getter and setter follow the shared pattern;
        // FixupFires handles the per-item back-reference and logging.
        [DataMember]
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
                if (!ReferenceEquals(_fires,value))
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
    
        // AircraftFireControl children of this Ter, linked through Ter. Swapping the collection
        // while tracked throws, which keeps every membership change visible to
        // FixupAircraftFireControl.
        [DataMember]
        public TrackableCollection<AircraftFireControl> AircraftFireControl
        {
            get
            {
                if (_aircraftFireControl == null)
                {
                    _aircraftFireControl = new TrackableCollection<AircraftFireControl>();
                    _aircraftFireControl.CollectionChanged += FixupAircraftFireControl;
                }
                return _aircraftFireControl;
            }
            set
            {
                if (!ReferenceEquals(_aircraftFireControl,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_aircraftFireControl != null)
                    {
                        _aircraftFireControl.CollectionChanged -= FixupAircraftFireControl;
                    }
                    _aircraftFireControl = value;
                    if (_aircraftFireControl != null)
                    {
                        _aircraftFireControl.CollectionChanged += FixupAircraftFireControl;
                    }
                    OnNavigationPropertyChanged("AircraftFireControl");
                }
            }
        }
        private TrackableCollection<AircraftFireControl> _aircraftFireControl;
    
        // AircraftPerfomance rows back-referenced through Ter. The name keeps its spelling in the
        // property, handler and tracker key, which have to stay equal to one another.
        [DataMember]
        public TrackableCollection<AircraftPerfomance> AircraftPerfomance
        {
            get
            {
                if (_aircraftPerfomance == null)
                {
                    _aircraftPerfomance = new TrackableCollection<AircraftPerfomance>();
                    _aircraftPerfomance.CollectionChanged += FixupAircraftPerfomance;
                }
                return _aircraftPerfomance;
            }
            set
            {
                if (!ReferenceEquals(_aircraftPerfomance,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_aircraftPerfomance != null)
                    {
                        _aircraftPerfomance.CollectionChanged -= FixupAircraftPerfomance;
                    }
                    _aircraftPerfomance = value;
                    if (_aircraftPerfomance != null)
                    {
                        _aircraftPerfomance.CollectionChanged += FixupAircraftPerfomance;
                    }
                    OnNavigationPropertyChanged("AircraftPerfomance");
                }
            }
        }
        private TrackableCollection<AircraftPerfomance> _aircraftPerfomance;
    
        // AircraftUsing children. On replacement only PropertyChanged("AircraftUsing") is raised;
        // the tracked state of this Ter is not touched.
        [DataMember]
        public TrackableCollection<AircraftUsing> AircraftUsing
        {
            get
            {
                if (_aircraftUsing == null)
                {
                    _aircraftUsing = new TrackableCollection<AircraftUsing>();
                    _aircraftUsing.CollectionChanged += FixupAircraftUsing;
                }
                return _aircraftUsing;
            }
            set
            {
                if (!ReferenceEquals(_aircraftUsing,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_aircraftUsing != null)
                    {
                        _aircraftUsing.CollectionChanged -= FixupAircraftUsing;
                    }
                    _aircraftUsing = value;
                    if (_aircraftUsing != null)
                    {
                        _aircraftUsing.CollectionChanged += FixupAircraftUsing;
                    }
                    OnNavigationPropertyChanged("AircraftUsing");
                }
            }
        }
        private TrackableCollection<AircraftUsing> _aircraftUsing;
    
        // District rows linked through Ter. The getter creates and hooks the collection on demand,
        // so ClearNavigationProperties also creates it if it was never read.
        [DataMember]
        public TrackableCollection<District> District
        {
            get
            {
                if (_district == null)
                {
                    _district = new TrackableCollection<District>();
                    _district.CollectionChanged += FixupDistrict;
                }
                return _district;
            }
            set
            {
                if (!ReferenceEquals(_district,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_district != null)
                    {
                        _district.CollectionChanged -= FixupDistrict;
                    }
                    _district = value;
                    if (_district != null)
                    {
                        _district.CollectionChanged += FixupDistrict;
                    }
                    OnNavigationPropertyChanged("District");
                }
            }
        }
        private TrackableCollection<District> _district;
    
        // Emergency children back-referenced through Ter, held apart from EmergencySituations with
        // their own handler and key.
        [DataMember]
        public TrackableCollection<Emergency> Emergency
        {
            get
            {
                if (_emergency == null)
                {
                    _emergency = new TrackableCollection<Emergency>();
                    _emergency.CollectionChanged += FixupEmergency;
                }
                return _emergency;
            }
            set
            {
                if (!ReferenceEquals(_emergency,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_emergency != null)
                    {
                        _emergency.CollectionChanged -= FixupEmergency;
                    }
                    _emergency = value;
                    if (_emergency != null)
                    {
                        _emergency.CollectionChanged += FixupEmergency;
                    }
                    OnNavigationPropertyChanged("Emergency");
                }
            }
        }
        private TrackableCollection<Emergency> _emergency;
    
        // FinancFireControl rows of this Ter. Setting the same instance again is a no-op; setting
        // another one is allowed only while tracking is off.
        [DataMember]
        public TrackableCollection<FinancFireControl> FinancFireControl
        {
            get
            {
                if (_financFireControl == null)
                {
                    _financFireControl = new TrackableCollection<FinancFireControl>();
                    _financFireControl.CollectionChanged += FixupFinancFireControl;
                }
                return _financFireControl;
            }
            set
            {
                if (!ReferenceEquals(_financFireControl,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_financFireControl != null)
                    {
                        _financFireControl.CollectionChanged -= FixupFinancFireControl;
                    }
                    _financFireControl = value;
                    if (_financFireControl != null)
                    {
                        _financFireControl.CollectionChanged += FixupFinancFireControl;
                    }
                    OnNavigationPropertyChanged("FinancFireControl");
                }
            }
        }
        private TrackableCollection<FinancFireControl> _financFireControl;
    
        // FirefightingSummaryPlan children linked through Ter. The setter moves
        // FixupFirefightingSummaryPlan to the incoming collection after detaching it from the
        // outgoing one.
        [DataMember]
        public TrackableCollection<FirefightingSummaryPlan> FirefightingSummaryPlan
        {
            get
            {
                if (_firefightingSummaryPlan == null)
                {
                    _firefightingSummaryPlan = new TrackableCollection<FirefightingSummaryPlan>();
                    _firefightingSummaryPlan.CollectionChanged += FixupFirefightingSummaryPlan;
                }
                return _firefightingSummaryPlan;
            }
            set
            {
                if (!ReferenceEquals(_firefightingSummaryPlan,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_firefightingSummaryPlan != null)
                    {
                        _firefightingSummaryPlan.CollectionChanged -= FixupFirefightingSummaryPlan;
                    }
                    _firefightingSummaryPlan = value;
                    if (_firefightingSummaryPlan != null)
                    {
                        _firefightingSummaryPlan.CollectionChanged += FixupFirefightingSummaryPlan;
                    }
                    OnNavigationPropertyChanged("FirefightingSummaryPlan");
                }
            }
        }
        private TrackableCollection<FirefightingSummaryPlan> _firefightingSummaryPlan;
    
        // FirePrevention rows back-referenced through Ter. Items placed in a collection before it
        // is assigned here keep whatever Ter they had until they pass through the handler.
        [DataMember]
        public TrackableCollection<FirePrevention> FirePrevention
        {
            get
            {
                if (_firePrevention == null)
                {
                    _firePrevention = new TrackableCollection<FirePrevention>();
                    _firePrevention.CollectionChanged += FixupFirePrevention;
                }
                return _firePrevention;
            }
            set
            {
                if (!ReferenceEquals(_firePrevention,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_firePrevention != null)
                    {
                        _firePrevention.CollectionChanged -= FixupFirePrevention;
                    }
                    _firePrevention = value;
                    if (_firePrevention != null)
                    {
                        _firePrevention.CollectionChanged += FixupFirePrevention;
                    }
                    OnNavigationPropertyChanged("FirePrevention");
                }
            }
        }
        private TrackableCollection<FirePrevention> _firePrevention;
    
        // Fires_temp children linked through Ter, separate from Fires; the field is _fires_temp
        // and the tracker key is "Fires_temp".
        [DataMember]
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
                if (!ReferenceEquals(_fires_temp,value))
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
    
        // FireSafetyRulesViolation rows of this Ter. The getter never returns null; the setter
        // throws while tracking is enabled and otherwise rewires the handler.
        [DataMember]
        public TrackableCollection<FireSafetyRulesViolation> FireSafetyRulesViolation
        {
            get
            {
                if (_fireSafetyRulesViolation == null)
                {
                    _fireSafetyRulesViolation = new TrackableCollection<FireSafetyRulesViolation>();
                    _fireSafetyRulesViolation.CollectionChanged += FixupFireSafetyRulesViolation;
                }
                return _fireSafetyRulesViolation;
            }
            set
            {
                if (!ReferenceEquals(_fireSafetyRulesViolation,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_fireSafetyRulesViolation != null)
                    {
                        _fireSafetyRulesViolation.CollectionChanged -= FixupFireSafetyRulesViolation;
                    }
                    _fireSafetyRulesViolation = value;
                    if (_fireSafetyRulesViolation != null)
                    {
                        _fireSafetyRulesViolation.CollectionChanged += FixupFireSafetyRulesViolation;
                    }
                    OnNavigationPropertyChanged("FireSafetyRulesViolation");
                }
            }
        }
        private TrackableCollection<FireSafetyRulesViolation> _fireSafetyRulesViolation;
    
        // GroundFireControl children back-referenced through Ter. A replacement raises the
        // navigation event but records nothing in the tracker.
        [DataMember]
        public TrackableCollection<GroundFireControl> GroundFireControl
        {
            get
            {
                if (_groundFireControl == null)
                {
                    _groundFireControl = new TrackableCollection<GroundFireControl>();
                    _groundFireControl.CollectionChanged += FixupGroundFireControl;
                }
                return _groundFireControl;
            }
            set
            {
                if (!ReferenceEquals(_groundFireControl,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_groundFireControl != null)
                    {
                        _groundFireControl.CollectionChanged -= FixupGroundFireControl;
                    }
                    _groundFireControl = value;
                    if (_groundFireControl != null)
                    {
                        _groundFireControl.CollectionChanged += FixupGroundFireControl;
                    }
                    OnNavigationPropertyChanged("GroundFireControl");
                }
            }
        }
        private TrackableCollection<GroundFireControl> _groundFireControl;
    
        // ResourcesAvailability rows linked through Ter. As elsewhere, assigning null while
        // untracked lets the next get create a fresh empty collection with the handler attached.
        [DataMember]
        public TrackableCollection<ResourcesAvailability> ResourcesAvailability
        {
            get
            {
                if (_resourcesAvailability == null)
                {
                    _resourcesAvailability = new TrackableCollection<ResourcesAvailability>();
                    _resourcesAvailability.CollectionChanged += FixupResourcesAvailability;
                }
                return _resourcesAvailability;
            }
            set
            {
                if (!ReferenceEquals(_resourcesAvailability,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_resourcesAvailability != null)
                    {
                        _resourcesAvailability.CollectionChanged -= FixupResourcesAvailability;
                    }
                    _resourcesAvailability = value;
                    if (_resourcesAvailability != null)
                    {
                        _resourcesAvailability.CollectionChanged += FixupResourcesAvailability;
                    }
                    OnNavigationPropertyChanged("ResourcesAvailability");
                }
            }
        }
        private TrackableCollection<ResourcesAvailability> _resourcesAvailability;
    
        // table_11_12_2012 children back-referenced through Ter, not Ter1. The lazy getter wires
        // Fixuptable_11_12_2012 on creation.
        [DataMember]
        public TrackableCollection<table_11_12_2012> table_11_12_2012
        {
            get
            {
                if (_table_11_12_2012 == null)
                {
                    _table_11_12_2012 = new TrackableCollection<table_11_12_2012>();
                    _table_11_12_2012.CollectionChanged += Fixuptable_11_12_2012;
                }
                return _table_11_12_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_11_12_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_11_12_2012 != null)
                    {
                        _table_11_12_2012.CollectionChanged -= Fixuptable_11_12_2012;
                    }
                    _table_11_12_2012 = value;
                    if (_table_11_12_2012 != null)
                    {
                        _table_11_12_2012.CollectionChanged += Fixuptable_11_12_2012;
                    }
                    OnNavigationPropertyChanged("table_11_12_2012");
                }
            }
        }
        private TrackableCollection<table_11_12_2012> _table_11_12_2012;
    
        // table_11_2013 rows linked through Ter. Replacing the collection is blocked under
        // tracking, like all the collections of this Ter.
        [DataMember]
        public TrackableCollection<table_11_2013> table_11_2013
        {
            get
            {
                if (_table_11_2013 == null)
                {
                    _table_11_2013 = new TrackableCollection<table_11_2013>();
                    _table_11_2013.CollectionChanged += Fixuptable_11_2013;
                }
                return _table_11_2013;
            }
            set
            {
                if (!ReferenceEquals(_table_11_2013,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_11_2013 != null)
                    {
                        _table_11_2013.CollectionChanged -= Fixuptable_11_2013;
                    }
                    _table_11_2013 = value;
                    if (_table_11_2013 != null)
                    {
                        _table_11_2013.CollectionChanged += Fixuptable_11_2013;
                    }
                    OnNavigationPropertyChanged("table_11_2013");
                }
            }
        }
        private TrackableCollection<table_11_2013> _table_11_2013;
    
        // table_13_2012 children of this Ter, linked through Ter. The event name passed on
        // replacement is "table_13_2012".
        [DataMember]
        public TrackableCollection<table_13_2012> table_13_2012
        {
            get
            {
                if (_table_13_2012 == null)
                {
                    _table_13_2012 = new TrackableCollection<table_13_2012>();
                    _table_13_2012.CollectionChanged += Fixuptable_13_2012;
                }
                return _table_13_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_13_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_13_2012 != null)
                    {
                        _table_13_2012.CollectionChanged -= Fixuptable_13_2012;
                    }
                    _table_13_2012 = value;
                    if (_table_13_2012 != null)
                    {
                        _table_13_2012.CollectionChanged += Fixuptable_13_2012;
                    }
                    OnNavigationPropertyChanged("table_13_2012");
                }
            }
        }
        private TrackableCollection<table_13_2012> _table_13_2012;
    
        // table_14_2012 rows linked through Ter1. The same row type is also held in
        // table_14_20121, which uses Ter2; a single row can therefore belong to this Ter through
        // either reference or both.
        [DataMember]
        public TrackableCollection<table_14_2012> table_14_2012
        {
            get
            {
                if (_table_14_2012 == null)
                {
                    _table_14_2012 = new TrackableCollection<table_14_2012>();
                    _table_14_2012.CollectionChanged += Fixuptable_14_2012;
                }
                return _table_14_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_14_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_14_2012 != null)
                    {
                        _table_14_2012.CollectionChanged -= Fixuptable_14_2012;
                    }
                    _table_14_2012 = value;
                    if (_table_14_2012 != null)
                    {
                        _table_14_2012.CollectionChanged += Fixuptable_14_2012;
                    }
                    OnNavigationPropertyChanged("table_14_2012");
                }
            }
        }
        private TrackableCollection<table_14_2012> _table_14_2012;
    
        // Second collection of table_14_2012 rows, tied to their Ter2 reference instead of Ter1,
        // with its own handler Fixuptable_14_20121 and tracker key "table_14_20121". Adding a row
        // here does not change its Ter1 or its membership in table_14_2012.
        [DataMember]
        public TrackableCollection<table_14_2012> table_14_20121
        {
            get
            {
                if (_table_14_20121 == null)
                {
                    _table_14_20121 = new TrackableCollection<table_14_2012>();
                    _table_14_20121.CollectionChanged += Fixuptable_14_20121;
                }
                return _table_14_20121;
            }
            set
            {
                if (!ReferenceEquals(_table_14_20121,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_14_20121 != null)
                    {
                        _table_14_20121.CollectionChanged -= Fixuptable_14_20121;
                    }
                    _table_14_20121 = value;
                    if (_table_14_20121 != null)
                    {
                        _table_14_20121.CollectionChanged += Fixuptable_14_20121;
                    }
                    OnNavigationPropertyChanged("table_14_20121");
                }
            }
        }
        private TrackableCollection<table_14_2012> _table_14_20121;
    
        // table_15_2012 children back-referenced through Ter1. The setter's handler swap keeps
        // only one active collection wired to Fixuptable_15_2012.
        [DataMember]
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
                if (!ReferenceEquals(_table_15_2012,value))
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
    
        // table_17_2012 rows linked through Ter1. A first read creates an empty hooked collection;
        // a swap is possible only while untracked.
        [DataMember]
        public TrackableCollection<table_17_2012> table_17_2012
        {
            get
            {
                if (_table_17_2012 == null)
                {
                    _table_17_2012 = new TrackableCollection<table_17_2012>();
                    _table_17_2012.CollectionChanged += Fixuptable_17_2012;
                }
                return _table_17_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_17_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_17_2012 != null)
                    {
                        _table_17_2012.CollectionChanged -= Fixuptable_17_2012;
                    }
                    _table_17_2012 = value;
                    if (_table_17_2012 != null)
                    {
                        _table_17_2012.CollectionChanged += Fixuptable_17_2012;
                    }
                    OnNavigationPropertyChanged("table_17_2012");
                }
            }
        }
        private TrackableCollection<table_17_2012> _table_17_2012;
    
        // table_21_2012 children back-referenced through Ter. Kept in a collection separate from
        // table_21_2013, which has a different item type and key.
        [DataMember]
        public TrackableCollection<table_21_2012> table_21_2012
        {
            get
            {
                if (_table_21_2012 == null)
                {
                    _table_21_2012 = new TrackableCollection<table_21_2012>();
                    _table_21_2012.CollectionChanged += Fixuptable_21_2012;
                }
                return _table_21_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_21_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_21_2012 != null)
                    {
                        _table_21_2012.CollectionChanged -= Fixuptable_21_2012;
                    }
                    _table_21_2012 = value;
                    if (_table_21_2012 != null)
                    {
                        _table_21_2012.CollectionChanged += Fixuptable_21_2012;
                    }
                    OnNavigationPropertyChanged("table_21_2012");
                }
            }
        }
        private TrackableCollection<table_21_2012> _table_21_2012;
    
        // table_21_2013 rows of this Ter linked through Ter. A replacement under tracking throws
        // before either collection is touched.
        [DataMember]
        public TrackableCollection<table_21_2013> table_21_2013
        {
            get
            {
                if (_table_21_2013 == null)
                {
                    _table_21_2013 = new TrackableCollection<table_21_2013>();
                    _table_21_2013.CollectionChanged += Fixuptable_21_2013;
                }
                return _table_21_2013;
            }
            set
            {
                if (!ReferenceEquals(_table_21_2013,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_21_2013 != null)
                    {
                        _table_21_2013.CollectionChanged -= Fixuptable_21_2013;
                    }
                    _table_21_2013 = value;
                    if (_table_21_2013 != null)
                    {
                        _table_21_2013.CollectionChanged += Fixuptable_21_2013;
                    }
                    OnNavigationPropertyChanged("table_21_2013");
                }
            }
        }
        private TrackableCollection<table_21_2013> _table_21_2013;
    
        // table_22_2012 children back-referenced through Ter. The getter creates and wires the
        // collection once; later reads return that same instance.
        [DataMember]
        public TrackableCollection<table_22_2012> table_22_2012
        {
            get
            {
                if (_table_22_2012 == null)
                {
                    _table_22_2012 = new TrackableCollection<table_22_2012>();
                    _table_22_2012.CollectionChanged += Fixuptable_22_2012;
                }
                return _table_22_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_22_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_22_2012 != null)
                    {
                        _table_22_2012.CollectionChanged -= Fixuptable_22_2012;
                    }
                    _table_22_2012 = value;
                    if (_table_22_2012 != null)
                    {
                        _table_22_2012.CollectionChanged += Fixuptable_22_2012;
                    }
                    OnNavigationPropertyChanged("table_22_2012");
                }
            }
        }
        private TrackableCollection<table_22_2012> _table_22_2012;
    
        // table_23_2012 rows linked through Ter, with "table_23_2012" as both event name and
        // tracker key.
        [DataMember]
        public TrackableCollection<table_23_2012> table_23_2012
        {
            get
            {
                if (_table_23_2012 == null)
                {
                    _table_23_2012 = new TrackableCollection<table_23_2012>();
                    _table_23_2012.CollectionChanged += Fixuptable_23_2012;
                }
                return _table_23_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_23_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_23_2012 != null)
                    {
                        _table_23_2012.CollectionChanged -= Fixuptable_23_2012;
                    }
                    _table_23_2012 = value;
                    if (_table_23_2012 != null)
                    {
                        _table_23_2012.CollectionChanged += Fixuptable_23_2012;
                    }
                    OnNavigationPropertyChanged("table_23_2012");
                }
            }
        }
        private TrackableCollection<table_23_2012> _table_23_2012;
    
        // table_23_2013 children back-referenced through Ter. Items already in a collection
        // assigned here are not fixed up until they are removed and re-added.
        [DataMember]
        public TrackableCollection<table_23_2013> table_23_2013
        {
            get
            {
                if (_table_23_2013 == null)
                {
                    _table_23_2013 = new TrackableCollection<table_23_2013>();
                    _table_23_2013.CollectionChanged += Fixuptable_23_2013;
                }
                return _table_23_2013;
            }
            set
            {
                if (!ReferenceEquals(_table_23_2013,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_23_2013 != null)
                    {
                        _table_23_2013.CollectionChanged -= Fixuptable_23_2013;
                    }
                    _table_23_2013 = value;
                    if (_table_23_2013 != null)
                    {
                        _table_23_2013.CollectionChanged += Fixuptable_23_2013;
                    }
                    OnNavigationPropertyChanged("table_23_2013");
                }
            }
        }
        private TrackableCollection<table_23_2013> _table_23_2013;
    
        // table_24_2012 rows of this Ter, linked through Ter. Replacing the collection never moves
        // the object's state; item changes do, through the tracker.
        [DataMember]
        public TrackableCollection<table_24_2012> table_24_2012
        {
            get
            {
                if (_table_24_2012 == null)
                {
                    _table_24_2012 = new TrackableCollection<table_24_2012>();
                    _table_24_2012.CollectionChanged += Fixuptable_24_2012;
                }
                return _table_24_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_24_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_24_2012 != null)
                    {
                        _table_24_2012.CollectionChanged -= Fixuptable_24_2012;
                    }
                    _table_24_2012 = value;
                    if (_table_24_2012 != null)
                    {
                        _table_24_2012.CollectionChanged += Fixuptable_24_2012;
                    }
                    OnNavigationPropertyChanged("table_24_2012");
                }
            }
        }
        private TrackableCollection<table_24_2012> _table_24_2012;
    
        // table_25_2012 children back-referenced through Ter. Assigning the current instance again
        // is silent and allowed even with tracking on.
        [DataMember]
        public TrackableCollection<table_25_2012> table_25_2012
        {
            get
            {
                if (_table_25_2012 == null)
                {
                    _table_25_2012 = new TrackableCollection<table_25_2012>();
                    _table_25_2012.CollectionChanged += Fixuptable_25_2012;
                }
                return _table_25_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_25_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_25_2012 != null)
                    {
                        _table_25_2012.CollectionChanged -= Fixuptable_25_2012;
                    }
                    _table_25_2012 = value;
                    if (_table_25_2012 != null)
                    {
                        _table_25_2012.CollectionChanged += Fixuptable_25_2012;
                    }
                    OnNavigationPropertyChanged("table_25_2012");
                }
            }
        }
        private TrackableCollection<table_25_2012> _table_25_2012;
    
        // table_4_2012 rows linked through Ter1, unlike most of the dated tables, which use Ter.
        [DataMember]
        public TrackableCollection<table_4_2012> table_4_2012
        {
            get
            {
                if (_table_4_2012 == null)
                {
                    _table_4_2012 = new TrackableCollection<table_4_2012>();
                    _table_4_2012.CollectionChanged += Fixuptable_4_2012;
                }
                return _table_4_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_4_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_4_2012 != null)
                    {
                        _table_4_2012.CollectionChanged -= Fixuptable_4_2012;
                    }
                    _table_4_2012 = value;
                    if (_table_4_2012 != null)
                    {
                        _table_4_2012.CollectionChanged += Fixuptable_4_2012;
                    }
                    OnNavigationPropertyChanged("table_4_2012");
                }
            }
        }
        private TrackableCollection<table_4_2012> _table_4_2012;
    
        // table_5_2012 children back-referenced through Ter1. The setter detaches
        // Fixuptable_5_2012 from the old instance, so the old one can be edited without affecting
        // this Ter.
        [DataMember]
        public TrackableCollection<table_5_2012> table_5_2012
        {
            get
            {
                if (_table_5_2012 == null)
                {
                    _table_5_2012 = new TrackableCollection<table_5_2012>();
                    _table_5_2012.CollectionChanged += Fixuptable_5_2012;
                }
                return _table_5_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_5_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_5_2012 != null)
                    {
                        _table_5_2012.CollectionChanged -= Fixuptable_5_2012;
                    }
                    _table_5_2012 = value;
                    if (_table_5_2012 != null)
                    {
                        _table_5_2012.CollectionChanged += Fixuptable_5_2012;
                    }
                    OnNavigationPropertyChanged("table_5_2012");
                }
            }
        }
        private TrackableCollection<table_5_2012> _table_5_2012;
    
        // table_6_1 rows linked through Ter. The getter allocates lazily; the setter is refused
        // while tracking is enabled.
        [DataMember]
        public TrackableCollection<table_6_1> table_6_1
        {
            get
            {
                if (_table_6_1 == null)
                {
                    _table_6_1 = new TrackableCollection<table_6_1>();
                    _table_6_1.CollectionChanged += Fixuptable_6_1;
                }
                return _table_6_1;
            }
            set
            {
                if (!ReferenceEquals(_table_6_1,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_6_1 != null)
                    {
                        _table_6_1.CollectionChanged -= Fixuptable_6_1;
                    }
                    _table_6_1 = value;
                    if (_table_6_1 != null)
                    {
                        _table_6_1.CollectionChanged += Fixuptable_6_1;
                    }
                    OnNavigationPropertyChanged("table_6_1");
                }
            }
        }
        private TrackableCollection<table_6_1> _table_6_1;
    
        // table_7_2012 children back-referenced through Ter. A swap raises
        // PropertyChanged("table_7_2012") only.
        [DataMember]
        public TrackableCollection<table_7_2012> table_7_2012
        {
            get
            {
                if (_table_7_2012 == null)
                {
                    _table_7_2012 = new TrackableCollection<table_7_2012>();
                    _table_7_2012.CollectionChanged += Fixuptable_7_2012;
                }
                return _table_7_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_7_2012,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_7_2012 != null)
                    {
                        _table_7_2012.CollectionChanged -= Fixuptable_7_2012;
                    }
                    _table_7_2012 = value;
                    if (_table_7_2012 != null)
                    {
                        _table_7_2012.CollectionChanged += Fixuptable_7_2012;
                    }
                    OnNavigationPropertyChanged("table_7_2012");
                }
            }
        }
        private TrackableCollection<table_7_2012> _table_7_2012;
    
        // table_9_2013 rows of this Ter linked through Ter; the last collection here, and the last
        // one ClearNavigationProperties clears.
        [DataMember]
        public TrackableCollection<table_9_2013> table_9_2013
        {
            get
            {
                if (_table_9_2013 == null)
                {
                    _table_9_2013 = new TrackableCollection<table_9_2013>();
                    _table_9_2013.CollectionChanged += Fixuptable_9_2013;
                }
                return _table_9_2013;
            }
            set
            {
                if (!ReferenceEquals(_table_9_2013,value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_9_2013 != null)
                    {
                        _table_9_2013.CollectionChanged -= Fixuptable_9_2013;
                    }
                    _table_9_2013 = value;
                    if (_table_9_2013 != null)
                    {
                        _table_9_2013.CollectionChanged += Fixuptable_9_2013;
                    }
                    OnNavigationPropertyChanged("table_9_2013");
                }
            }
        }
        private TrackableCollection<table_9_2013> _table_9_2013;

        #endregion
        #region ChangeTracking
    
        // Reports a scalar change. Any state other than Added or Deleted becomes Modified, so a
        // new row stays Added and a deleted row stays Deleted; then PropertyChanged is raised if
        // anyone listens. The state is written through the ChangeTracker property, so the first
        // call on a Ter without a tracker creates one.
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // The check does not look at ChangeTrackingEnabled, so the state moves to Modified
            // even for an untracked object. Example: Unchanged becomes Modified; Added stays
            // Added.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // Raising is skipped when no handler is attached, since invoking a null delegate would
            // throw.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        // Used for reference and collection swaps: it only raises PropertyChanged and leaves the
        // state alone; any Modified marking after a reference change comes from the key property
        // set inside FixupALO or FixupOkrug.
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        // PropertyChanged is implemented explicitly, so subscribers have to go through an
        // INotifyPropertyChanged reference; the add and remove accessors forward to the private
        // _propertyChanged event that both raise methods test and invoke.
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        // Per-object tracker, created lazily on first access with HandleObjectStateChanging
        // attached, so any member that reads ChangeTracker, including plain setters through
        // OnPropertyChanged, makes sure one exists. Being a data member, a tracker read from
        // serialized data is assigned through the setter and gets the handler from there.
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
                // The setter moves the HandleObjectStateChanging subscription from the old tracker
                // to the new one; assigning null drops it, and the next read builds a fresh
                // tracker with the handler attached.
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
    
        // Reacts only to a move to Deleted, detaching the references and emptying the collections
        // through ClearNavigationProperties; any other new state is ignored here.
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        // True between OnDeserializingMethod and OnDeserializedMethod; the Fixup methods and the
        // id_alo and id_okrug setters test it so that objects still being read are not fixed up.
        protected bool IsDeserializing { get; private set; }
    
        // DataContractSerializer calls this before it reads any member, so the flag is already set
        // when the first property setter runs.
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        // Called after all members are read: clears the flag and enables change tracking, so from
        // then on collection replacement and key changes outside Added are refused and item
        // changes are logged. The fixups skipped during reading are not run afterwards; the links
        // come from the serialized graph itself.
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        // Sets both single references to null, each running its Fixup method, which also writes
        // null into id_alo or id_okrug, and calls Clear on each collection. Because each
        // collection is read through its property, one that was never loaded is created empty
        // first and then cleared.
        protected virtual void ClearNavigationProperties()
        {
            // Going through the ALO property, not the field, means FixupALO runs, so this Ter
            // leaves ALO.Ter and id_alo becomes null.
            this.ALO = null;
            this.avia_1.Clear();
            this.avia_13.Clear();
            this.avia_14.Clear();
            this.avia_15.Clear();
            this.avia_2_1.Clear();
            this.avia_2_2.Clear();
            this.avia_21_day.Clear();
            this.avia_21_day_temp.Clear();
            this.avia_21_lhtehn.Clear();
            this.avia_21_Month.Clear();
            this.avia_21_Month_temp.Clear();
            this.avia_22_KrupFire.Clear();
            this.avia_22_KrupFire_temp.Clear();
            this.Avia_23.Clear();
            this.avia_3.Clear();
            this.avia_4.Clear();
            this.avia_5.Clear();
            this.avia_6.Clear();
            this.avia_7.Clear();
            this.avia_8.Clear();
            this.avia_KratPatrul.Clear();
            this.avia_nalres.Clear();
            this.avia_nalres_temp.Clear();
            this.avia_zatrat.Clear();
            this.avia_zatrat_temp.Clear();
            this.burning_DetailPlan.Clear();
            this.burning_SvodPlan.Clear();
            this.EmergencySituations.Clear();
            this.ForestProtection.Clear();
            this.ISDMFire.Clear();
            this.MeteoStation.Clear();
            // Same for Okrug: FixupOkrug removes this Ter from the old Okrug's Ter collection and
            // sets id_okrug to null.
            this.Okrug = null;
            this.table_1.Clear();
            this.table_10.Clear();
            this.table_2.Clear();
            this.table_3.Clear();
            this.table_4.Clear();
            this.table_5.Clear();
            this.table_6.Clear();
            this.table_7.Clear();
            this.table_8.Clear();
            this.table_9.Clear();
            this.TklProject.Clear();
            this.Fires.Clear();
            this.AircraftFireControl.Clear();
            this.AircraftPerfomance.Clear();
            this.AircraftUsing.Clear();
            this.District.Clear();
            this.Emergency.Clear();
            this.FinancFireControl.Clear();
            this.FirefightingSummaryPlan.Clear();
            this.FirePrevention.Clear();
            this.Fires_temp.Clear();
            this.FireSafetyRulesViolation.Clear();
            this.GroundFireControl.Clear();
            this.ResourcesAvailability.Clear();
            this.table_11_12_2012.Clear();
            this.table_11_2013.Clear();
            this.table_13_2012.Clear();
            this.table_14_2012.Clear();
            this.table_14_20121.Clear();
            this.table_15_2012.Clear();
            this.table_17_2012.Clear();
            this.table_21_2012.Clear();
            this.table_21_2013.Clear();
            this.table_22_2012.Clear();
            this.table_23_2012.Clear();
            this.table_23_2013.Clear();
            this.table_24_2012.Clear();
            this.table_25_2012.Clear();
            this.table_4_2012.Clear();
            this.table_5_2012.Clear();
            this.table_6_1.Clear();
            this.table_7_2012.Clear();
            this.table_9_2013.Clear();
        }
    
        // Brings the ALO relation in line after the reference changed: removes this Ter from the
        // previous parent's Ter collection, adds it to the new parent's collection if missing,
        // copies ALO.id into id_alo (or writes null when detaching, unless skipKeys), and with
        // tracking on records the original reference and starts tracking the new parent. skipKeys
        // defaults to false, and the ALO setter passes only previousValue, so detaching there
        // nulls id_alo.
        private void FixupALO(ALO previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check means a removal that has already happened is not repeated, and a
            // previous parent that never listed this Ter is left as it is.
            if (previousValue != null && previousValue.Ter.Contains(this))
            {
                previousValue.Ter.Remove(this);
            }
    
            if (ALO != null)
            {
                // Adding only when missing keeps this Ter from appearing twice in ALO.Ter when the
                // link is made from both sides.
                if (!ALO.Ter.Contains(this))
                {
                    ALO.Ter.Add(this);
                }
    
                // Example: ALO.id "12" writes id_alo = "12" through its setter; since ALO.id
                // equals the value, the setter keeps the reference, records the old key and raises
                // the change that marks this Ter Modified. If id_alo already was "12", nothing is
                // recorded or raised.
                id_alo = ALO.id;
            }
            else if (!skipKeys)
            {
                id_alo = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Revert detection: original X, set to Y records X under "ALO"; setting back to X
                // finds OriginalValues["ALO"] == X == ALO and removes the entry, so the reference
                // is no longer listed as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("ALO")
                    && ChangeTracker.OriginalValues["ALO"] == ALO)
                {
                    ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
                // The new parent joins tracking when this Ter is tracked, so edits made to it
                // afterwards are recorded too; a parent already tracked is left as it is.
                if (ALO != null && !ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO.StartTracking();
                }
            }
        }
    
        // Same steps as FixupALO for the Okrug relation: leave the previous Okrug's Ter
        // collection, join the new one if not already there, copy Okrug.id into id_okrug or null
        // it when detaching, and with tracking on record or cancel the original reference and
        // start tracking the new parent.
        private void FixupOkrug(Okrug previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Ter.Contains(this))
            {
                previousValue.Ter.Remove(this);
            }
    
            if (Okrug != null)
            {
                if (!Okrug.Ter.Contains(this))
                {
                    Okrug.Ter.Add(this);
                }
    
                // Example: switching from an Okrug with id "3" to one with id "5" removes this Ter
                // from the first Okrug's Ter, adds it to the second, and sets id_okrug from "3" to
                // "5", which records "3" as the original key and marks this Ter Modified.
                id_okrug = Okrug.id;
            }
            else if (!skipKeys)
            {
                id_okrug = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If "Okrug" was recorded as X and the reference is set back to X, the entry is
                // removed; otherwise previousValue is passed to RecordOriginalValue under "Okrug".
                if (ChangeTracker.OriginalValues.ContainsKey("Okrug")
                    && ChangeTracker.OriginalValues["Okrug"] == Okrug)
                {
                    ChangeTracker.OriginalValues.Remove("Okrug");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Okrug", previousValue);
                }
                if (Okrug != null && !Okrug.ChangeTracker.ChangeTrackingEnabled)
                {
                    Okrug.StartTracking();
                }
            }
        }
    
        // Keeps avia_1 items consistent with membership in this Ter's avia_1 collection. Nothing
        // happens while deserializing. Each added item gets Ter1 = this; if this Ter is tracked,
        // an untracked item is started and the addition is logged under "avia_1". Each removed
        // item has Ter1 cleared only when it still points here, and the removal is logged when
        // tracked.
        private void Fixupavia_1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_1 item in e.NewItems)
                {
                    // After this assignment item.Ter1 is this Ter whatever it referenced before. A
                    // null entry would throw NullReferenceException here, since nothing filters
                    // nulls.
                    item.Ter1 = this;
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
                    // Worked case: an avia_1 moved from Ter A to Ter B gets Ter1 = B when added to
                    // B; when A's collection later reports it as removed, Ter1 is B, not A, so A
                    // leaves it alone and only logs the removal.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_1", item);
                    }
                }
            }
        }
    
        // avia_13 fixup on Ter1 with key "avia_13". For a Replace notification both lists are
        // filled: the new item is handled first (Ter1 = this, logged), then the old item is
        // unlinked if it still points here and logged as removed.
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
                    // The back-reference is set before StartTracking, so the item is linked to
                    // this Ter even when this Ter is untracked and no tracking or logging happens.
                    item.Ter1 = this;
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
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_13", item);
                    }
                }
            }
        }
    
        // avia_14 fixup. An event with NewItems and OldItems both null, such as a Reset, runs
        // neither loop and leaves items and tracker untouched.
        private void Fixupavia_14(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_14 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The key passed here has to match the property name "avia_14"; it is the
                        // name under which the tracker lists the added item.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_14", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_14 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_14", item);
                    }
                }
            }
        }
    
        // avia_15 fixup on Ter1. Additions are logged only while this Ter's tracking is enabled;
        // an item added before tracking starts is linked but appears in no tracker entry.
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
                    item.Ter1 = this;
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
                    // Only a removed item still pointing at this Ter is unlinked; its removal is
                    // logged under "avia_15" either way when tracked.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_15", item);
                    }
                }
            }
        }
    
        // avia_2_1 fixup. The foreach casts each element to avia_2_1; the collection's element
        // type makes that cast hold for items that came through it.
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
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // StartTracking is called only on an item whose own tracking is off,
                            // so an already-tracked item keeps its current tracker and state.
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
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_2_1", item);
                    }
                }
            }
        }
    
        // avia_2_2 fixup on Ter1 with key "avia_2_2": link and log on add, unlink if still ours
        // and log on remove, all skipped while deserializing.
        private void Fixupavia_2_2(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_2_2 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_2_2", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_2_2 item in e.OldItems)
                {
                    // Example: an avia_2_2 removed from here whose Ter1 is already null stays null
                    // and the removal is still logged when tracked.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_2_2", item);
                    }
                }
            }
        }
    
        // avia_21_day fixup. Adding the same item twice runs this loop twice; the assignment is
        // idempotent, and the tracker receives two addition calls.
        private void Fixupavia_21_day(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_21_day item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is recorded under "avia_21_day" after the item has been
                        // brought into tracking, so the item's own tracker is active before it is
                        // listed here.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_day", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_21_day item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_day", item);
                    }
                }
            }
        }
    
        // avia_21_day_temp fixup on Ter1 with key "avia_21_day_temp"; apart from the type and key,
        // identical in steps to the avia_21_day handler.
        private void Fixupavia_21_day_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_21_day_temp item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_day_temp", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_21_day_temp item in e.OldItems)
                {
                    // A removed avia_21_day_temp that already points to another Ter keeps that
                    // reference; only the removal from this Ter is logged.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_day_temp", item);
                    }
                }
            }
        }
    
        // avia_21_lhtehn fixup. The early return during deserialization means items read from a
        // stream keep the Ter1 value they were read with.
        private void Fixupavia_21_lhtehn(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_21_lhtehn item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged under "avia_21_lhtehn" only while this Ter tracks; otherwise the
                        // item is linked but nothing is recorded.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_lhtehn", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_21_lhtehn item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_lhtehn", item);
                    }
                }
            }
        }
    
        // avia_21_Month fixup on Ter1. New items are processed before old ones, so in a Replace
        // the incoming item is linked before the outgoing one is unlinked.
        private void Fixupavia_21_Month(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_21_Month item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_Month", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_21_Month item in e.OldItems)
                {
                    // Example: replacing row X with row Y in the same slot leaves Y.Ter1 = this,
                    // X.Ter1 null (if it pointed here), and one addition plus one removal in the
                    // tracker.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_Month", item);
                    }
                }
            }
        }
    
        // avia_21_Month_temp fixup with key "avia_21_Month_temp"; links items through Ter1 and
        // logs changes while tracked.
        private void Fixupavia_21_Month_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_21_Month_temp item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_Month_temp", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_21_Month_temp item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        // Clearing Ter1 runs the item's setter; only items whose Ter1 is this
                        // exact instance, by reference, are cleared.
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_Month_temp", item);
                    }
                }
            }
        }
    
        // avia_22_KrupFire fixup on Ter1. The StartTracking call brings a newly added, untracked
        // item under tracking so that its own later edits are recorded.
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
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded as "avia_22_KrupFire"; a rename of the property would have to
                        // change this key, the event name and the handler together.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_22_KrupFire item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
        }
    
        // avia_22_KrupFire_temp fixup with key "avia_22_KrupFire_temp"; when this Ter is untracked
        // only the Ter1 links are maintained.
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
                    item.Ter1 = this;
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
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        // Example: a removed avia_22_KrupFire_temp whose Ter1 is this becomes
                        // null; one that was already moved elsewhere is not touched.
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire_temp", item);
                    }
                }
            }
        }
    
        // Avia_23 fixup; unlike the avia_ handlers above it sets and clears item.Ter, not Ter1,
        // and logs under "Avia_23".
        private void FixupAvia_23(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Avia_23 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Avia_23", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Avia_23 item in e.OldItems)
                {
                    // The ReferenceEquals test compares instances, so a different Ter object with
                    // the same id is not treated as this one.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    }
                }
            }
        }
    
        // avia_3 fixup on Ter1 with key "avia_3": link, start and log on add; conditional unlink
        // and log on remove; nothing while deserializing.
        private void Fixupavia_3(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_3 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged only inside the tracking check; the back-reference itself is
                        // always set for items arriving outside deserialization.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_3", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_3 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_3", item);
                    }
                }
            }
        }
    
        // avia_4 fixup. An empty NewItems list skips the loop body, so a notification with only
        // removals does no linking.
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
                    item.Ter1 = this;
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
                    // Example: removing an avia_4 whose Ter1 is this sets Ter1 to null and, when
                    // tracked, logs the removal under "avia_4".
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_4", item);
                    }
                }
            }
        }
    
        // avia_5 fixup on Ter1. Items arriving from another Ter end up pointing here after the
        // loop body, whatever the other Ter's handler does with them.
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
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is logged under "avia_5" after StartTracking, in that
                        // order.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_5", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_5 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_5", item);
                    }
                }
            }
        }
    
        // avia_6 fixup with key "avia_6"; skipped entirely while IsDeserializing is true.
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
                    item.Ter1 = this;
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
                    // A removed avia_6 that now points to another Ter keeps that reference, so
                    // moving a row between Ters does not end with Ter1 null.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_6", item);
                    }
                }
            }
        }
    
        // avia_7 fixup on Ter1. Each added item is handled on its own; a multi-item notification
        // links and logs them one by one in list order.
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
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded under "avia_7"; the tracker lists added items per property
                        // name.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_7", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_7 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_7", item);
                    }
                }
            }
        }
    
        // avia_8 fixup with key "avia_8"; same link, track and log steps as the other Ter1
        // handlers.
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
                    item.Ter1 = this;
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
                    // Example: an avia_8 added to Ter B and then removed from Ter A keeps Ter1 =
                    // B.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_8", item);
                    }
                }
            }
        }
    
        // avia_KratPatrul fixup; it works on item.Ter, not Ter1, and logs under "avia_KratPatrul".
        private void Fixupavia_KratPatrul(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_KratPatrul item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_KratPatrul", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_KratPatrul item in e.OldItems)
                {
                    // Unlinking only when item.Ter is this instance protects an item already
                    // reassigned to another Ter.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_KratPatrul", item);
                    }
                }
            }
        }
    
        // avia_nalres fixup on the Ter reference with key "avia_nalres". No work is done while the
        // object is being deserialized.
        private void Fixupavia_nalres(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_nalres item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged only when this Ter's tracking is enabled; the item's own tracking
                        // is started first if it was off.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_nalres", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_nalres item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_nalres", item);
                    }
                }
            }
        }
    
        // avia_nalres_temp fixup on item.Ter with key "avia_nalres_temp"; kept apart from the
        // avia_nalres handler so the two collections are logged separately.
        private void Fixupavia_nalres_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_nalres_temp item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_nalres_temp", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_nalres_temp item in e.OldItems)
                {
                    // Example: removing an avia_nalres_temp whose Ter is this sets it to null; if
                    // its Ter is null already, only the removal is logged.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_nalres_temp", item);
                    }
                }
            }
        }
    
        // avia_zatrat fixup, back on Ter1, with key "avia_zatrat".
        private void Fixupavia_zatrat(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_zatrat item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is listed under "avia_zatrat" only while tracking is on;
                        // untracked additions leave no trace in the tracker.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_zatrat", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_zatrat item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_zatrat", item);
                    }
                }
            }
        }
    
        // avia_zatrat_temp fixup on Ter1 with key "avia_zatrat_temp"; same order of steps as
        // avia_zatrat.
        private void Fixupavia_zatrat_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_zatrat_temp item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_zatrat_temp", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_zatrat_temp item in e.OldItems)
                {
                    // A removed avia_zatrat_temp still pointing here is unlinked; one pointing
                    // elsewhere is left alone.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_zatrat_temp", item);
                    }
                }
            }
        }
    
        // burning_DetailPlan fixup on item.Ter with key "burning_DetailPlan"; skipped during
        // deserialization.
        private void Fixupburning_DetailPlan(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (burning_DetailPlan item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is recorded after the item is brought into tracking,
                        // matching every other handler here.
                        ChangeTracker.RecordAdditionToCollectionProperties("burning_DetailPlan", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (burning_DetailPlan item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("burning_DetailPlan", item);
                    }
                }
            }
        }
    
        // burning_SvodPlan fixup on item.Ter. Both loops run for a Replace: link and log the
        // incoming row, then unlink and log the outgoing one.
        private void Fixupburning_SvodPlan(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (burning_SvodPlan item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("burning_SvodPlan", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (burning_SvodPlan item in e.OldItems)
                {
                    // Example: a burning_SvodPlan moved to another Ter keeps that Ter when this
                    // Ter reports it removed.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("burning_SvodPlan", item);
                    }
                }
            }
        }
    
        // EmergencySituations fixup on item.Ter with key "EmergencySituations".
        private void FixupEmergencySituations(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (EmergencySituations item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged under the property name; without tracking the item is only
                        // linked.
                        ChangeTracker.RecordAdditionToCollectionProperties("EmergencySituations", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (EmergencySituations item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmergencySituations", item);
                    }
                }
            }
        }
    
        // ForestProtection fixup on item.Ter. A null entry added to the collection would throw at
        // the back-reference assignment.
        private void FixupForestProtection(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ForestProtection item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ForestProtection", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ForestProtection item in e.OldItems)
                {
                    // Example: removing a ForestProtection whose Ter is this sets it to null and
                    // logs the removal when tracked.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ForestProtection", item);
                    }
                }
            }
        }
    
        // ISDMFire fixup on Ter1 with key "ISDMFire", plus cascade-delete wiring: each added
        // item's HandleCascadeDelete is subscribed to this Ter's ObjectStateChanging, each removed
        // item's is unsubscribed. That wiring happens whether or not tracking is enabled, unlike
        // StartTracking and logging.
        private void FixupISDMFire(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ISDMFire item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ISDMFire", item);
                    }
                    // Outside the tracking check, so even an untracked Ter passes its state
                    // changes to the item. Adding the same item twice subscribes its handler
                    // twice.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ISDMFire item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ISDMFire", item);
                    }
                    // Each removal takes away one subscription, so an item added twice and removed
                    // once still has one handler attached.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        // MeteoStation fixup on item.Ter with key "MeteoStation"; the standard link, track and log
        // steps.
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
                    item.Ter = this;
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
                    // A MeteoStation moved to another Ter keeps that reference when this Ter's
                    // collection reports it removed.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MeteoStation", item);
                    }
                }
            }
        }
    
        // table_1 fixup on Ter1 with key "table_1"; nothing happens while deserializing.
        private void Fixuptable_1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_1 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded under "table_1" once the item's tracking is on.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_1", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_1 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_1", item);
                    }
                }
            }
        }
    
        // table_10 fixup on Ter1. For each added row the back-reference is written first, then
        // tracking and logging follow if this Ter tracks.
        private void Fixuptable_10(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_10 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_10", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_10 item in e.OldItems)
                {
                    // Example: removing a table_10 whose Ter1 is this sets Ter1 to null; if it
                    // points to another Ter it stays.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_10", item);
                    }
                }
            }
        }
    
        // table_2 fixup on Ter1 with key "table_2".
        private void Fixuptable_2(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_2 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is logged only when this Ter tracks; otherwise only Ter1 is
                        // set.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_2", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_2 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_2", item);
                    }
                }
            }
        }
    
        // table_3 fixup on Ter1. A notification carrying both lists handles additions first and
        // removals second.
        private void Fixuptable_3(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_3 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_3", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_3 item in e.OldItems)
                {
                    // Only a removed table_3 still pointing here is unlinked; the removal is
                    // logged either way under tracking.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_3", item);
                    }
                }
            }
        }
    
        // table_4 fixup on Ter1 with key "table_4"; skipped during deserialization so rows read in
        // keep their Ter1.
        private void Fixuptable_4(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_4 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged under "table_4" after StartTracking when this Ter is tracked.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_4", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_4 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_4", item);
                    }
                }
            }
        }
    
        // table_5 fixup on Ter1. Adding an item that already points here re-assigns the same Ter1
        // and logs the addition again when tracked.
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
                    item.Ter1 = this;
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
                    // Example: a table_5 removed while its Ter1 is this ends with Ter1 null.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_5", item);
                    }
                }
            }
        }
    
        // table_6 fixup on Ter1 with key "table_6".
        private void Fixuptable_6(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_6 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The tracker entry is written only when ChangeTrackingEnabled is true on
                        // this Ter.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_6", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_6 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_6", item);
                    }
                }
            }
        }
    
        // table_7 fixup on Ter1; additions link and, under tracking, start and log; removals
        // conditionally unlink and log.
        private void Fixuptable_7(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_7 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_7", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_7 item in e.OldItems)
                {
                    // A removed table_7 already moved to another Ter keeps that Ter1.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_7", item);
                    }
                }
            }
        }
    
        // table_8 fixup on Ter1 with key "table_8"; returns at once while deserializing.
        private void Fixuptable_8(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_8 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded under "table_8"; the item is started first if its tracking was
                        // off.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_8", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_8 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_8", item);
                    }
                }
            }
        }
    
        // table_9 fixup on Ter1. Rows from a multi-item notification are processed in the order
        // the list gives them.
        private void Fixuptable_9(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_9 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_9", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_9 item in e.OldItems)
                {
                    // Example: removing a table_9 whose Ter1 is this sets it to null and logs the
                    // removal under "table_9" when tracked.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_9", item);
                    }
                }
            }
        }
    
        // TklProject fixup on Ter1 with key "TklProject".
        private void FixupTklProject(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (TklProject item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged only under tracking; an untracked Ter just links the project.
                        ChangeTracker.RecordAdditionToCollectionProperties("TklProject", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TklProject item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TklProject", item);
                    }
                }
            }
        }
    
        // Fires fixup on item.Ter with key "Fires"; separate from the Fires_temp handler.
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
                    item.Ter = this;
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
                    // A Fires row moved to another Ter keeps that Ter when this Ter reports it
                    // removed.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires", item);
                    }
                }
            }
        }
    
        // AircraftFireControl fixup on item.Ter with key "AircraftFireControl".
        private void FixupAircraftFireControl(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (AircraftFireControl item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is listed after the item's tracking has been started.
                        ChangeTracker.RecordAdditionToCollectionProperties("AircraftFireControl", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (AircraftFireControl item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("AircraftFireControl", item);
                    }
                }
            }
        }
    
        // AircraftPerfomance fixup on item.Ter with key "AircraftPerfomance", spelled as the
        // property is.
        private void FixupAircraftPerfomance(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (AircraftPerfomance item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("AircraftPerfomance", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (AircraftPerfomance item in e.OldItems)
                {
                    // Example: removing an AircraftPerfomance whose Ter is this sets Ter to null
                    // and, when tracked, logs the removal.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("AircraftPerfomance", item);
                    }
                }
            }
        }
    
        // AircraftUsing fixup on item.Ter; nothing runs while deserializing.
        private void FixupAircraftUsing(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (AircraftUsing item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded under "AircraftUsing" only when this Ter tracks.
                        ChangeTracker.RecordAdditionToCollectionProperties("AircraftUsing", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (AircraftUsing item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("AircraftUsing", item);
                    }
                }
            }
        }
    
        // District fixup on item.Ter with key "District". Replace notifications link the new
        // district before unlinking the old one.
        private void FixupDistrict(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (District item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("District", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (District item in e.OldItems)
                {
                    // A District moved elsewhere keeps its new Ter.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("District", item);
                    }
                }
            }
        }
    
        // Emergency fixup on item.Ter with key "Emergency", independent of the EmergencySituations
        // handler.
        private void FixupEmergency(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Emergency item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged under "Emergency" after StartTracking when needed.
                        ChangeTracker.RecordAdditionToCollectionProperties("Emergency", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Emergency item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Emergency", item);
                    }
                }
            }
        }
    
        // FinancFireControl fixup on item.Ter with key "FinancFireControl".
        private void FixupFinancFireControl(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (FinancFireControl item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FinancFireControl", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (FinancFireControl item in e.OldItems)
                {
                    // Example: a removed FinancFireControl pointing here becomes unlinked; one
                    // pointing to another Ter is left as it is.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FinancFireControl", item);
                    }
                }
            }
        }
    
        // FirefightingSummaryPlan fixup on item.Ter; skipped during deserialization.
        private void FixupFirefightingSummaryPlan(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (FirefightingSummaryPlan item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded under "FirefightingSummaryPlan" only while tracking is enabled.
                        ChangeTracker.RecordAdditionToCollectionProperties("FirefightingSummaryPlan", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (FirefightingSummaryPlan item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FirefightingSummaryPlan", item);
                    }
                }
            }
        }
    
        // FirePrevention fixup on item.Ter with key "FirePrevention".
        private void FixupFirePrevention(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (FirePrevention item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FirePrevention", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (FirePrevention item in e.OldItems)
                {
                    // Only a removed FirePrevention still pointing here gets Ter set to null.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FirePrevention", item);
                    }
                }
            }
        }
    
        // Fires_temp fixup on item.Ter with key "Fires_temp".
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
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged after the item's tracking is started; untracked Ters only link.
                        ChangeTracker.RecordAdditionToCollectionProperties("Fires_temp", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Fires_temp item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires_temp", item);
                    }
                }
            }
        }
    
        // FireSafetyRulesViolation fixup on item.Ter with key "FireSafetyRulesViolation".
        private void FixupFireSafetyRulesViolation(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (FireSafetyRulesViolation item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FireSafetyRulesViolation", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (FireSafetyRulesViolation item in e.OldItems)
                {
                    // Example: removing a violation whose Ter is this clears Ter and logs the
                    // removal when tracked.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FireSafetyRulesViolation", item);
                    }
                }
            }
        }
    
        // GroundFireControl fixup on item.Ter; returns immediately while deserializing.
        private void FixupGroundFireControl(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (GroundFireControl item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded under "GroundFireControl" when this Ter tracks.
                        ChangeTracker.RecordAdditionToCollectionProperties("GroundFireControl", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (GroundFireControl item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("GroundFireControl", item);
                    }
                }
            }
        }
    
        // ResourcesAvailability fixup on item.Ter with key "ResourcesAvailability".
        private void FixupResourcesAvailability(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (ResourcesAvailability item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ResourcesAvailability", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (ResourcesAvailability item in e.OldItems)
                {
                    // A ResourcesAvailability row reassigned to another Ter keeps it when this Ter
                    // reports the removal.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ResourcesAvailability", item);
                    }
                }
            }
        }
    
        // table_11_12_2012 fixup on item.Ter with key "table_11_12_2012".
        private void Fixuptable_11_12_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_11_12_2012 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged only under tracking, after StartTracking.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_11_12_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_11_12_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_11_12_2012", item);
                    }
                }
            }
        }
    
        // table_11_2013 fixup on item.Ter with key "table_11_2013".
        private void Fixuptable_11_2013(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_11_2013 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_11_2013", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_11_2013 item in e.OldItems)
                {
                    // Example: a removed table_11_2013 whose Ter is this becomes unlinked and,
                    // when tracked, logged as removed.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_11_2013", item);
                    }
                }
            }
        }
    
        // table_13_2012 fixup on item.Ter; nothing happens while deserializing.
        private void Fixuptable_13_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_13_2012 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded under "table_13_2012" when this Ter tracks.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_13_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_13_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_13_2012", item);
                    }
                }
            }
        }
    
        // table_14_2012 fixup for the Ter1 side of that row type, logged under "table_14_2012";
        // Ter2 is handled separately by Fixuptable_14_20121.
        private void Fixuptable_14_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_14_2012 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_14_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_14_2012 item in e.OldItems)
                {
                    // Only Ter1 is cleared here; a row's Ter2 link to this or another Ter is
                    // untouched by removal from this collection.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_14_2012", item);
                    }
                }
            }
        }
    
        // Fixup for the second table_14_2012 collection: it sets and clears item.Ter2 and logs
        // under "table_14_20121", so the same row can be linked to this Ter through Ter1, Ter2 or
        // both, each with its own entries.
        private void Fixuptable_14_20121(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_14_2012 item in e.NewItems)
                {
                    // Example: a row in both table_14_2012 and table_14_20121 of this Ter ends
                    // with Ter1 = this and Ter2 = this; removing it only from table_14_20121
                    // clears Ter2 and leaves Ter1.
                    item.Ter2 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_14_20121", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_14_2012 item in e.OldItems)
                {
                    // Ter2 is cleared only when it still points at this instance.
                    if (ReferenceEquals(item.Ter2, this))
                    {
                        item.Ter2 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_14_20121", item);
                    }
                }
            }
        }
    
        // table_15_2012 fixup on Ter1 with key "table_15_2012".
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
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged after StartTracking when this Ter tracks.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_15_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_15_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_15_2012", item);
                    }
                }
            }
        }
    
        // table_17_2012 fixup on Ter1; skipped during deserialization.
        private void Fixuptable_17_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_17_2012 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_17_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_17_2012 item in e.OldItems)
                {
                    // A removed table_17_2012 pointing to another Ter keeps that Ter1.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_17_2012", item);
                    }
                }
            }
        }
    
        // table_21_2012 fixup on item.Ter with key "table_21_2012".
        private void Fixuptable_21_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_21_2012 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded only while tracking is enabled.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_21_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_21_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_21_2012", item);
                    }
                }
            }
        }
    
        // table_21_2013 fixup on item.Ter with key "table_21_2013".
        private void Fixuptable_21_2013(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_21_2013 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_21_2013", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_21_2013 item in e.OldItems)
                {
                    // Example: removing a table_21_2013 whose Ter is this clears it and logs the
                    // removal when tracked.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_21_2013", item);
                    }
                }
            }
        }
    
        // table_22_2012 fixup on item.Ter; nothing while deserializing.
        private void Fixuptable_22_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_22_2012 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged under "table_22_2012" after the item's tracking is on.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_22_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_22_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_22_2012", item);
                    }
                }
            }
        }
    
        // table_23_2012 fixup on item.Ter with key "table_23_2012".
        private void Fixuptable_23_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_23_2012 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_23_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_23_2012 item in e.OldItems)
                {
                    // Only an item still pointing here is unlinked.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_23_2012", item);
                    }
                }
            }
        }
    
        // table_23_2013 fixup on item.Ter with key "table_23_2013".
        private void Fixuptable_23_2013(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_23_2013 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded only when this Ter tracks.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_23_2013", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_23_2013 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_23_2013", item);
                    }
                }
            }
        }
    
        // table_24_2012 fixup on item.Ter; a Replace links the new row before unlinking the old.
        private void Fixuptable_24_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_24_2012 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_24_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_24_2012 item in e.OldItems)
                {
                    // A removed table_24_2012 reassigned elsewhere keeps its Ter.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_24_2012", item);
                    }
                }
            }
        }
    
        // table_25_2012 fixup on item.Ter with key "table_25_2012".
        private void Fixuptable_25_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_25_2012 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged after StartTracking under tracking.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_25_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_25_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_25_2012", item);
                    }
                }
            }
        }
    
        // table_4_2012 fixup on Ter1 with key "table_4_2012".
        private void Fixuptable_4_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_4_2012 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_4_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_4_2012 item in e.OldItems)
                {
                    // Example: a removed table_4_2012 whose Ter1 is this ends with Ter1 null.
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_4_2012", item);
                    }
                }
            }
        }
    
        // table_5_2012 fixup on Ter1; returns at once while deserializing.
        private void Fixuptable_5_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_5_2012 item in e.NewItems)
                {
                    item.Ter1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded under "table_5_2012" when this Ter tracks.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_5_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_5_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter1, this))
                    {
                        item.Ter1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_5_2012", item);
                    }
                }
            }
        }
    
        // table_6_1 fixup on item.Ter with key "table_6_1".
        private void Fixuptable_6_1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_6_1 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_6_1", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_6_1 item in e.OldItems)
                {
                    // Only a removed table_6_1 still pointing here gets Ter cleared.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_6_1", item);
                    }
                }
            }
        }
    
        // table_7_2012 fixup on item.Ter with key "table_7_2012".
        private void Fixuptable_7_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_7_2012 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Logged only under tracking, after the item's tracking is started.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_7_2012", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_7_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_7_2012", item);
                    }
                }
            }
        }
    
        // table_9_2013 fixup on item.Ter with key "table_9_2013"; the same link, track and log
        // steps as the other Ter handlers.
        private void Fixuptable_9_2013(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (table_9_2013 item in e.NewItems)
                {
                    item.Ter = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_9_2013", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (table_9_2013 item in e.OldItems)
                {
                    // Example: a table_9_2013 moved to another Ter keeps that Ter when this Ter's
                    // collection reports it removed; only the removal is logged here.
                    if (ReferenceEquals(item.Ter, this))
                    {
                        item.Ter = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_9_2013", item);
                    }
                }
            }
        }

        #endregion
    
    }
}
