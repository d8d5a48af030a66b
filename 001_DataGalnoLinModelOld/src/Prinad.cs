/*
 * Defines the serializable entity Prinad, which holds eight scalar values and twenty-two child
 * collections and keeps both in step with its own change tracker. Scalar setters raise
 * PropertyChanged and move the tracker to Modified unless the object is Added or Deleted. The key
 * property id refuses a new value once tracking is on. Each collection is created on first read
 * and wired to a fixup handler, which points added children back at this object, starts their
 * tracking and reports additions and removals to the tracker by property name. Deserialization
 * callbacks mute fixup while the graph is rebuilt and then turn tracking on, and a move to the
 * Deleted state empties every collection.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Specialized;
    using System.ComponentModel;
    
    /// <summary>
    /// The twenty-two KnownType attributes name exactly the element types of the collections below,
    /// so DataContractSerializer can read and write those child types inside this object's graph; a
    /// new collection of a new type needs its own entry here. IsReference=true makes the serializer
    /// write each object once and refer to it by id afterwards, which lets children point back to
    /// this object through their Prinad property without the graph looping.
    /// </summary>
    [KnownType(typeof(avia_21_day))]
    [KnownType(typeof(Fires_temp))]
    [KnownType(typeof(DependencePrinadZoneZoneRegion))]
    [KnownType(typeof(avia_5))]
    [KnownType(typeof(avia_4))]
    [KnownType(typeof(avia_22_KrupFire_temp))]
    [KnownType(typeof(Avia_23))]
    [KnownType(typeof(DependenceSpecialPurposeByCategory))]
    [KnownType(typeof(avia_2_1))]
    [KnownType(typeof(avia_2_2))]
    [KnownType(typeof(LesnichestvaLocal))]
    [KnownType(typeof(avia_21_lhtehn))]
    [KnownType(typeof(avia_21_Month))]
    [KnownType(typeof(avia_21_Month_temp))]
    [KnownType(typeof(avia_22_KrupFire))]
    [KnownType(typeof(avia_13))]
    [KnownType(typeof(avia_21_day_temp))]
    [KnownType(typeof(avia_7))]
    [KnownType(typeof(avia_8))]
    [KnownType(typeof(Fires))]
    [KnownType(typeof(Lesnichestva))]
    [KnownType(typeof(table_7))]
    [DataContract(IsReference=true)]
    public class Prinad: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Non-key scalar pattern used by cod and the other plain properties: the value is stored
        /// and OnPropertyChanged is called only when it differs from the current one. Reassigning
        /// an equal value therefore neither raises PropertyChanged nor marks the object Modified.
        /// Decimal equality is numeric, so moving from 1.0m to 1.00m is not a change, and the
        /// stored value keeps its one-digit scale.
        /// </summary>
        [DataMember]
        public decimal cod
        {
            get { return _cod; }
            set
            {
                if (_cod != value)
                {
                    // The field is written before OnPropertyChanged runs, so listeners reading cod
                    // inside their handler already see the new value.
                    _cod = value;
                    OnPropertyChanged("cod");
                }
            }
        }
        /// <summary>
        /// Backing value for cod, 0 until set. Because the DataMember sits on the property,
        /// deserialization writes it through the setter above rather than directly.
        /// </summary>
        private decimal _cod;
    
        /// <summary>
        /// String != compares contents ordinally. Changing "abc" to "ABC" counts as a change and
        /// raises PropertyChanged for "name", while assigning a different string instance with the
        /// same characters does nothing; null over null is also no change.
        /// </summary>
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
    
        /// <summary>
        /// Follows the same compare, store, notify order as name. The literal passed to
        /// OnPropertyChanged has to stay equal to the property name, since listeners match on
        /// PropertyChangedEventArgs.PropertyName.
        /// </summary>
        [DataMember]
        public string sokr
        {
            get { return _sokr; }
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
    
        /// <summary>
        /// Three-state flag. The lifted != treats null, false and true as three distinct values, so
        /// null to false is a change that notifies and, in an Unchanged object, sets the state to
        /// Modified; null to null is not.
        /// </summary>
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
    
        /// <summary>
        /// Key property. Besides the usual equality check, it refuses a new value while tracking is
        /// enabled unless the object is still in the Added state. Example: with tracking on and
        /// state Unchanged, setting "a" to "b" throws InvalidOperationException and _id keeps "a".
        /// With state Added, or with tracking off, the same assignment stores "b" and notifies as
        /// usual.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // The check runs only after the value is known to differ, so reassigning the
                    // current key never throws. Reading ChangeTracker here creates the tracker if
                    // it does not exist yet.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Reaching this line means the change is permitted. OnPropertyChanged then
                    // applies the same state rule as for other scalars, which leaves an Added
                    // object in Added.
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Nullable decimal with lifted comparison: null to 5 is a change, 5 to 5.00 is not, and
        /// two nulls are equal, so clearing an already empty year raises nothing.
        /// </summary>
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
    
        /// <summary>
        /// Plain string scalar handled exactly like name and sokr. It takes no part in the key
        /// guard, so it can change in any tracker state.
        /// </summary>
        [DataMember]
        public string name_god
        {
            get { return _name_god; }
            set
            {
                if (_name_god != value)
                {
                    _name_god = value;
                    OnPropertyChanged("name_god");
                }
            }
        }
        private string _name_god;
    
        /// <summary>
        /// The property is named Sorting while its field is _sorting. The string sent to
        /// OnPropertyChanged follows the property, "Sorting", which is the name bound listeners
        /// receive. Comparison is the same lifted decimal equality as year.
        /// </summary>
        [DataMember]
        public Nullable<decimal> Sorting
        {
            get { return _sorting; }
            set
            {
                if (_sorting != value)
                {
                    _sorting = value;
                    OnPropertyChanged("Sorting");
                }
            }
        }
        private Nullable<decimal> _sorting;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Navigation collection of avia_13 children. The getter never returns null: on first read
        /// it builds an empty TrackableCollection and subscribes Fixupavia_13 before returning it,
        /// so every later change to that instance runs the fixup. Once tracking is on, callers add
        /// and remove through this instance rather than replace it.
        /// </summary>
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
            // Replacement is allowed only while tracking is off. Assigning the instance already
            // held is a no-op even with tracking on, since the ReferenceEquals test runs first.
            // Any other reference, null included, throws once ChangeTrackingEnabled is true.
            set
            {
                if (!ReferenceEquals(_avia_13, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The old collection is unhooked before the field changes, so edits made later
                    // to the detached collection no longer reach this object's fixup or tracker.
                    if (_avia_13 != null)
                    {
                        _avia_13.CollectionChanged -= Fixupavia_13;
                    }
                    _avia_13 = value;
                    // A null assignment is accepted and leaves nothing subscribed; the next read
                    // of avia_13 then builds and hooks a fresh empty collection. Subscribing to a
                    // non-null collection does not replay the items it already holds, so their
                    // Prinad is not touched here.
                    if (_avia_13 != null)
                    {
                        _avia_13.CollectionChanged += Fixupavia_13;
                    }
                    // Only raises PropertyChanged. Unlike OnPropertyChanged, it leaves the tracker
                    // state alone, so swapping a whole collection does not mark the object
                    // Modified.
                    OnNavigationPropertyChanged("avia_13");
                }
            }
        }
        /// <summary>
        /// Null until the first read or assignment of avia_13.
        /// </summary>
        private TrackableCollection<avia_13> _avia_13;
    
        /// <summary>
        /// Same lazy-create and guarded-replace behaviour as avia_13, wired to Fixupavia_2_1. The
        /// handler attached in the getter must be the one detached and reattached in the setter; a
        /// mismatch would leave a stale subscription that runs fixups for a collection this object
        /// no longer holds.
        /// </summary>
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
        /// Sequence with tracking off: reading avia_2_2 creates collection C1 with Fixupavia_2_2
        /// attached. Assigning C2 detaches C1, attaches C2 and raises PropertyChanged for
        /// "avia_2_2". Afterwards, additions to C1 leave this object alone while additions to C2
        /// are fixed up.
        /// </summary>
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
                if (!ReferenceEquals(_avia_2_2, value))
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
    
        /// <summary>
        /// Collection for avia_21_day children, handled by Fixupavia_21_day. That handler writes
        /// each added child's Prinad and reads its ChangeTracker, so the element type must keep
        /// those members for this wiring to compile.
        /// </summary>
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
                if (!ReferenceEquals(_avia_21_day, value))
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
    
        /// <summary>
        /// Collection for avia_21_day_temp children. Because creation happens on first read,
        /// serializing an object whose collection was never touched still goes through this getter
        /// and finds an empty collection rather than null.
        /// </summary>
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
                if (!ReferenceEquals(_avia_21_day_temp, value))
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
    
        /// <summary>
        /// Collection for avia_21_lhtehn children. The property and its handler differ only by the
        /// Fixup prefix. OnNavigationPropertyChanged and the fixup's tracker calls both use the
        /// literal "avia_21_lhtehn", which has to stay in step with the property name.
        /// </summary>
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
                if (!ReferenceEquals(_avia_21_lhtehn, value))
                {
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
    
        /// <summary>
        /// Collection for avia_21_Month children. The mixed case is carried unchanged into the
        /// handler name Fixupavia_21_Month and into the string given to the tracker.
        /// </summary>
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
                if (!ReferenceEquals(_avia_21_Month, value))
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
    
        /// <summary>
        /// Collection for avia_21_Month_temp children. The replace guard reads ChangeTracker, so
        /// assigning this property on a fresh object first creates its tracker and hooks
        /// HandleObjectStateChanging.
        /// </summary>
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
                if (!ReferenceEquals(_avia_21_Month_temp, value))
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
    
        /// <summary>
        /// Collection for avia_22_KrupFire children with the usual lazy creation. Reading the
        /// property is enough to create and subscribe the collection, so code that only checks its
        /// Count still allocates it.
        /// </summary>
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
        /// Collection for avia_22_KrupFire_temp children. Its handler receives whatever change
        /// notifications the current instance raises, including any raised while
        /// ClearNavigationProperties empties it on deletion.
        /// </summary>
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
        /// The property Avia_23 starts with a capital letter, while its field is _avia_23 and its
        /// handler is FixupAvia_23. The name used for notifications and tracker records is
        /// "Avia_23", matching the property.
        /// </summary>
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
                if (!ReferenceEquals(_avia_23, value))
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
    
        /// <summary>
        /// Collection for avia_4 children. Setting it with tracking off to a collection that
        /// already holds items adopts them as they are; only items added afterwards get Prinad
        /// pointed here by Fixupavia_4.
        /// </summary>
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
        /// Collection for avia_5 children. With tracking on, code that needs a different set of
        /// items clears and refills this instance, since assigning a new one throws.
        /// </summary>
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
        /// Collection for avia_7 children. Its setter compares by reference, not by contents, so
        /// assigning a different collection with the same items still counts as a replacement and
        /// is refused when tracking is on.
        /// </summary>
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
        /// Collection for avia_8 children. After deserialization tracking is on, so from then on
        /// the reference cannot be swapped and only the items in the collection can change.
        /// </summary>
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
        /// Collection of Fires children, with field _fires and handler FixupFires. Like every
        /// navigation property here it is a DataMember, so its contents are serialized with this
        /// object and, because of IsReference, each child's back-reference resolves to this same
        /// instance.
        /// </summary>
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
        /// Collection of Lesnichestva children, handled by FixupLesnichestva. The getter and setter
        /// together keep exactly one subscription on whichever instance the field holds.
        /// </summary>
        [DataMember]
        public TrackableCollection<Lesnichestva> Lesnichestva
        {
            get
            {
                if (_lesnichestva == null)
                {
                    _lesnichestva = new TrackableCollection<Lesnichestva>();
                    _lesnichestva.CollectionChanged += FixupLesnichestva;
                }
                return _lesnichestva;
            }
            set
            {
                if (!ReferenceEquals(_lesnichestva, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_lesnichestva != null)
                    {
                        _lesnichestva.CollectionChanged -= FixupLesnichestva;
                    }
                    _lesnichestva = value;
                    if (_lesnichestva != null)
                    {
                        _lesnichestva.CollectionChanged += FixupLesnichestva;
                    }
                    OnNavigationPropertyChanged("Lesnichestva");
                }
            }
        }
        private TrackableCollection<Lesnichestva> _lesnichestva;
    
        /// <summary>
        /// Collection of table_7 children. Fixuptable_7 records additions under "table_7" only
        /// while this object is tracking; additions made before tracking starts are not recorded by
        /// that handler.
        /// </summary>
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
                if (!ReferenceEquals(_table_7, value))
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
    
        /// <summary>
        /// Collection of LesnichestvaLocal children, wired to FixupLesnichestvaLocal in both getter
        /// and setter.
        /// </summary>
        [DataMember]
        public TrackableCollection<LesnichestvaLocal> LesnichestvaLocal
        {
            get
            {
                if (_lesnichestvaLocal == null)
                {
                    _lesnichestvaLocal = new TrackableCollection<LesnichestvaLocal>();
                    _lesnichestvaLocal.CollectionChanged += FixupLesnichestvaLocal;
                }
                return _lesnichestvaLocal;
            }
            set
            {
                if (!ReferenceEquals(_lesnichestvaLocal, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_lesnichestvaLocal != null)
                    {
                        _lesnichestvaLocal.CollectionChanged -= FixupLesnichestvaLocal;
                    }
                    _lesnichestvaLocal = value;
                    if (_lesnichestvaLocal != null)
                    {
                        _lesnichestvaLocal.CollectionChanged += FixupLesnichestvaLocal;
                    }
                    OnNavigationPropertyChanged("LesnichestvaLocal");
                }
            }
        }
        private TrackableCollection<LesnichestvaLocal> _lesnichestvaLocal;
    
        /// <summary>
        /// Collection of Fires_temp children. It is separate from Fires, with its own field,
        /// handler and tracker name, so an item in one is not seen by the other's fixup.
        /// </summary>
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
        /// Collection of DependencePrinadZoneZoneRegion children. The long name is used verbatim
        /// for the property, the handler suffix, the notification and the tracker record; renaming
        /// one without the others would break the link between them.
        /// </summary>
        [DataMember]
        public TrackableCollection<DependencePrinadZoneZoneRegion> DependencePrinadZoneZoneRegion
        {
            get
            {
                if (_dependencePrinadZoneZoneRegion == null)
                {
                    _dependencePrinadZoneZoneRegion = new TrackableCollection<DependencePrinadZoneZoneRegion>();
                    _dependencePrinadZoneZoneRegion.CollectionChanged += FixupDependencePrinadZoneZoneRegion;
                }
                return _dependencePrinadZoneZoneRegion;
            }
            set
            {
                if (!ReferenceEquals(_dependencePrinadZoneZoneRegion, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_dependencePrinadZoneZoneRegion != null)
                    {
                        _dependencePrinadZoneZoneRegion.CollectionChanged -= FixupDependencePrinadZoneZoneRegion;
                    }
                    _dependencePrinadZoneZoneRegion = value;
                    if (_dependencePrinadZoneZoneRegion != null)
                    {
                        _dependencePrinadZoneZoneRegion.CollectionChanged += FixupDependencePrinadZoneZoneRegion;
                    }
                    OnNavigationPropertyChanged("DependencePrinadZoneZoneRegion");
                }
            }
        }
        private TrackableCollection<DependencePrinadZoneZoneRegion> _dependencePrinadZoneZoneRegion;
    
        /// <summary>
        /// Last of the twenty-two collections, holding DependenceSpecialPurposeByCategory children;
        /// it is also the last one emptied by ClearNavigationProperties.
        /// </summary>
        [DataMember]
        public TrackableCollection<DependenceSpecialPurposeByCategory> DependenceSpecialPurposeByCategory
        {
            get
            {
                if (_dependenceSpecialPurposeByCategory == null)
                {
                    _dependenceSpecialPurposeByCategory = new TrackableCollection<DependenceSpecialPurposeByCategory>();
                    _dependenceSpecialPurposeByCategory.CollectionChanged += FixupDependenceSpecialPurposeByCategory;
                }
                return _dependenceSpecialPurposeByCategory;
            }
            set
            {
                if (!ReferenceEquals(_dependenceSpecialPurposeByCategory, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_dependenceSpecialPurposeByCategory != null)
                    {
                        _dependenceSpecialPurposeByCategory.CollectionChanged -= FixupDependenceSpecialPurposeByCategory;
                    }
                    _dependenceSpecialPurposeByCategory = value;
                    if (_dependenceSpecialPurposeByCategory != null)
                    {
                        _dependenceSpecialPurposeByCategory.CollectionChanged += FixupDependenceSpecialPurposeByCategory;
                    }
                    OnNavigationPropertyChanged("DependenceSpecialPurposeByCategory");
                }
            }
        }
        private TrackableCollection<DependenceSpecialPurposeByCategory> _dependenceSpecialPurposeByCategory;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged
        /// <summary>
        /// Shared end step of every scalar setter. It moves the tracker to Modified unless the
        /// object is Added or Deleted: Unchanged or Modified become Modified, Added stays Added and
        /// Deleted stays Deleted. The state is set whether or not ChangeTrackingEnabled is true,
        /// and before listeners run, so a PropertyChanged handler reading ChangeTracker.State
        /// already sees the new state. An override that skips the base call loses both the state
        /// update and the event.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // _propertyChanged is null while nobody is subscribed; the test keeps an unsubscribed
            // object from throwing NullReferenceException here.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Used only by the collection setters. It notifies listeners with the property name but,
        /// unlike OnPropertyChanged, does not change the tracker state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so subscribing requires an INotifyPropertyChanged reference. The
        /// add and remove accessors forward to _propertyChanged, the delegate that both notify
        /// methods invoke.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Not a DataMember, so subscribers are not serialized and a deserialized object starts
        /// with no listeners.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion
    
        /// <summary>
        /// The tracker is serialized with the object as a data member. The getter creates one on
        /// first read and hooks HandleObjectStateChanging. As a result, any code path that reads
        /// ChangeTracker, including every scalar setter and collection setter, ensures a tracker
        /// exists.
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
            // Unlike the collection setters, this setter has no guard and accepts null. The hook
            // is moved from the old tracker to the new one, so only the tracker currently held can
            // trigger the Deleted cleanup. A null field is replaced by a fresh tracker on the next
            // read.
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
        /// Reacts to a state change reported by the tracker. Only a move to Deleted acts, emptying
        /// every navigation collection through ClearNavigationProperties; other transitions, such
        /// as Unchanged to Modified, pass through untouched.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. Every fixup handler
        /// returns at once while it is set, so children the serializer puts into collections are
        /// neither re-parented nor passed to the tracker.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// DataContractSerializer invokes this before reading any member of the object, so the
        /// fixup handlers are already muted when the collections are filled.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Invoked after all members are read. The flag is cleared first, then tracking is turned
        /// on, so a deserialized object always comes back tracking. From then on the key guard
        /// applies and collection properties can no longer be replaced by assignment.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Reading ChangeTracker here creates a tracker if the stream held none, so enabling
            // never hits a null tracker.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Empties all twenty-two collections in declaration order. Each goes through its getter,
        /// so a collection never read before is created, hooked and then cleared. Any removal
        /// notifications they raise reach the matching fixup, which clears Prinad on children still
        /// pointing here and records the removal if tracking is on. The method is virtual; an
        /// override that skips the base call leaves these collections filled.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            avia_13.Clear();
            avia_2_1.Clear();
            avia_2_2.Clear();
            avia_21_day.Clear();
            avia_21_day_temp.Clear();
            avia_21_lhtehn.Clear();
            avia_21_Month.Clear();
            avia_21_Month_temp.Clear();
            avia_22_KrupFire.Clear();
            avia_22_KrupFire_temp.Clear();
            Avia_23.Clear();
            avia_4.Clear();
            avia_5.Clear();
            avia_7.Clear();
            avia_8.Clear();
            Fires.Clear();
            Lesnichestva.Clear();
            table_7.Clear();
            LesnichestvaLocal.Clear();
            Fires_temp.Clear();
            DependencePrinadZoneZoneRegion.Clear();
            DependenceSpecialPurposeByCategory.Clear();
        }
        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Keeps the avia_13 collection and each child's Prinad in step. For added items, the child
        /// is pointed at this object first; then, only when this object is tracking, an untracked
        /// child is started and the addition is passed to the tracker under "avia_13". For removed
        /// items, Prinad is cleared only if it still refers to this object, so a child already
        /// claimed by another parent keeps it. The removal is recorded only when tracking is on.
        /// </summary>
        private void Fixupavia_13(object sender, NotifyCollectionChangedEventArgs e)
        {
            // While the serializer is rebuilding the graph the fixup does nothing: children
            // already carry their Prinad from the stream, and none of them is passed to the
            // tracker as an addition.
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_13 item in e.NewItems)
                {
                    // The back-reference is set before the tracking checks, so it is written even
                    // when this object is not tracking.
                    item.Prinad = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Tracking spreads from parent to child. A child added to a tracking
                        // parent is started if it was not already tracking, and one already
                        // tracking is left as it is.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Passes the property name along with the child, so the tracker can tell
                        // which of the twenty-two collections changed.
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_13", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_13 item in e.OldItems)
                {
                    // Example: child X moves from parent A to parent B. If B's fixup has already
                    // set X.Prinad to B, A's removal fixup sees B here and leaves it alone.
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    // Removals are recorded only while this object is tracking, mirroring the
                    // addition branch.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_13", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same steps as Fixupavia_13, for avia_2_1 items. When one event carries both NewItems and
        /// OldItems, the new items are processed first and the old ones second.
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
                    // Assigns unconditionally, so a child added here takes this object as its
                    // Prinad whatever it held before.
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_2_1", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_2_2. With tracking off, it only maintains Prinad, pointing added children
        /// here and clearing it on removed ones that still point here. With tracking on, it also
        /// starts untracked children and reports each change as "avia_2_2".
        /// </summary>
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_2_2", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_21_day. An event with both NewItems and OldItems null, such as a Reset
        /// notification, does nothing at all, since both branches are guarded.
        /// </summary>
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
                    item.Prinad = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_day", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_21_day item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_day", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_21_day_temp. The parent's ChangeTrackingEnabled is read again for each
        /// item, so every child in a multi-item event is judged against the tracker's current
        /// setting.
        /// </summary>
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_day_temp", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_21_lhtehn. Worked case with tracking on: adding an untracked child Z sets
        /// Z.Prinad to this object, starts Z's tracking and records Z under "avia_21_lhtehn".
        /// Removing Z later clears Z.Prinad, since it still points here, and records the removal.
        /// </summary>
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
                    item.Prinad = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_lhtehn", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_21_lhtehn item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_lhtehn", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_21_Month. During deserialization it exits before touching either item
        /// list, so children arrive exactly as the stream describes them.
        /// </summary>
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_Month", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_21_Month_temp. With tracking off, removing a child only clears its Prinad
        /// when it points here, and nothing is recorded.
        /// </summary>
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_Month_temp", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_22_KrupFire. On removal the child's own tracking is left running; only
        /// the parent records the removal.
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_22_KrupFire_temp. The sender argument is not used: the handler is bound
        /// to one collection property and reads the item lists from the event arguments.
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire_temp", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for the Avia_23 collection. The tracker records use "Avia_23" with the capital
        /// letter, matching the property rather than the field.
        /// </summary>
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_4. Once this object is tracking, every child added here ends up tracking
        /// too, because an untracked one is started before the addition is recorded.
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_4", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_5. The order inside the add branch is back-reference, then child
        /// tracking, then the record, so the child already points here when its tracking begins.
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_5", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_7. The old-items loop compares with ReferenceEquals, so a different
        /// object that merely compares equal to this one does not count as the current parent.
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_7", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for avia_8, with the same steps as the other handlers. It runs for this collection
        /// only because the getter and setter of avia_8 subscribe it.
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_8", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for Fires. During deletion, any removal notifications from this collection reach
        /// this handler, which clears Prinad on children that still point here.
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for Lesnichestva. Moving a child between two parents in either order leaves it
        /// pointing at the new parent. If the removal runs first, Prinad is cleared and then set by
        /// the new parent's add; if the add runs first, the old parent's removal sees another
        /// parent and leaves it.
        /// </summary>
        private void FixupLesnichestva(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Lesnichestva item in e.NewItems)
                {
                    item.Prinad = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Lesnichestva", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Lesnichestva item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Lesnichestva", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for table_7. Additions made while tracking was off are not recorded later when
        /// tracking starts, since this handler records only at the moment of the change.
        /// </summary>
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_7", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for LesnichestvaLocal. A multi-item add is processed one child at a time, each
        /// getting its Prinad, an optional tracking start and its own record.
        /// </summary>
        private void FixupLesnichestvaLocal(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (LesnichestvaLocal item in e.NewItems)
                {
                    item.Prinad = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("LesnichestvaLocal", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (LesnichestvaLocal item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("LesnichestvaLocal", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for Fires_temp. It mirrors FixupFires but records under "Fires_temp", keeping the
        /// two collections apart in the tracker.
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
                    item.Prinad = this;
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
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires_temp", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Fixup for DependencePrinadZoneZoneRegion with the standard add and remove steps. The
        /// property name string appears twice, once per branch, and both must agree with the
        /// property.
        /// </summary>
        private void FixupDependencePrinadZoneZoneRegion(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (DependencePrinadZoneZoneRegion item in e.NewItems)
                {
                    item.Prinad = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DependencePrinadZoneZoneRegion", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (DependencePrinadZoneZoneRegion item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DependencePrinadZoneZoneRegion", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Final fixup, for DependenceSpecialPurposeByCategory. Like the others, it returns at once
        /// while IsDeserializing is true, so for an object built by deserialization, edits are
        /// fixed up only after OnDeserializedMethod clears the flag.
        /// </summary>
        private void FixupDependenceSpecialPurposeByCategory(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (DependenceSpecialPurposeByCategory item in e.NewItems)
                {
                    item.Prinad = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("DependenceSpecialPurposeByCategory", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (DependenceSpecialPurposeByCategory item in e.OldItems)
                {
                    if (ReferenceEquals(item.Prinad, this))
                    {
                        item.Prinad = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("DependenceSpecialPurposeByCategory", item);
                    }
                }
            }
        }

        #endregion
    }
}
