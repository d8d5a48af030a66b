/*
 * Defines a serializable entity with change tracking that keeps its scalar fields, one parent
 * reference (Prinad) and eleven child collections consistent with the objects on the other side of
 * each link. Scalar setters raise PropertyChanged and move the ObjectChangeTracker to Modified,
 * while the Prinad and PrinadId setters update each other through FixupPrinad. Each collection
 * property is created on first read with a Fixup handler on CollectionChanged; that handler sets
 * the child's back-reference and, while tracking is on, records additions and removals. Between
 * the OnDeserializing and OnDeserialized callbacks the IsDeserializing flag makes every fixup
 * return at once, and tracking is switched on when deserialization ends. When the tracker
 * announces a change to Deleted, all navigation properties are cleared.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference = true makes DataContractSerializer write each object once and refer back to it
    /// afterwards. That lets the two-way links here serialize without endless recursion: this
    /// entity sits in Prinad.Lesnichestva while its Prinad points back, and each child's
    /// Lesnichestva points here. The KnownType list names the related types the serializer must
    /// accept inside the navigation properties.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(avia_22_KrupFire))]
    [KnownType(typeof(avia_22_KrupFire_temp))]
    [KnownType(typeof(Avia_23))]
    [KnownType(typeof(avia_3))]
    [KnownType(typeof(burning_DetailPlan))]
    [KnownType(typeof(burning_SvodPlan))]
    [KnownType(typeof(avia_21_les))]
    [KnownType(typeof(Fires))]
    [KnownType(typeof(Prinad))]
    [KnownType(typeof(LesnichestvaLocal))]
    [KnownType(typeof(EmergencyLesnichestva))]
    [KnownType(typeof(Fires_temp))]
    public class Lesnichestva: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// id is treated as the entity's key. It may be changed freely before tracking starts or
        /// while the entity is in the Added state, and otherwise only to the value it already
        /// holds.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // The equality test runs before the key guard, so assigning the current id again
                // never throws, even on a tracked Unchanged entity.
                if (_id != value)
                {
                    // Example: after deserialization (tracking on, state Unchanged), setting id
                    // from "A" to "B" throws here and _id stays "A". On a new entity whose state
                    // is Added, the same assignment succeeds and the state stays Added.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    _id = value;
                    // OnPropertyChanged also moves the tracker's state, so a key change on an
                    // Added entity leaves it Added rather than Modified.
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Every plain scalar setter below has the same shape: compare, store, then call
        /// OnPropertyChanged. Assigning the value already held therefore neither raises
        /// PropertyChanged nor marks the entity Modified. The string comparison is by value, so a
        /// distinct instance with equal text counts as no change.
        /// </summary>
        [DataMember]
        public string name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    // The field is written before OnPropertyChanged runs, so PropertyChanged
                    // handlers already read the new value.
                    _name = value;
                    OnPropertyChanged("name");
                }
            }
        }
        private string _name;
    
        [DataMember]
        public string id_ter
        {
            get { return _id_ter; }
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
    
        [DataMember]
        public string kod_OIV
        {
            get { return _kod_OIV; }
            set
            {
                if (_kod_OIV != value)
                {
                    _kod_OIV = value;
                    OnPropertyChanged("kod_OIV");
                }
            }
        }
        private string _kod_OIV;
    
        [DataMember]
        public string kod_LV
        {
            get { return _kod_LV; }
            set
            {
                if (_kod_LV != value)
                {
                    _kod_LV = value;
                    OnPropertyChanged("kod_LV");
                }
            }
        }
        private string _kod_LV;
    
        [DataMember]
        public string kod_LV_unikalniy
        {
            get { return _kod_LV_unikalniy; }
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
    
        /// <summary>
        /// year is an int, so an entity that has not been filled in reports 0 rather than null.
        /// Assigning 0 to such an instance is a no-op because of the equality check.
        /// </summary>
        [DataMember]
        public int year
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
        private int _year;

        /// <summary>
        /// PrinadId is the key mirrored by the Prinad reference. This setter and FixupPrinad keep
        /// the two in agreement in both directions.
        /// </summary>
        [DataMember]
        public string PrinadId
        {
            get { return _prinadId; }
            set
            {
                if (_prinadId != value)
                {
                    // The old key is recorded before any other step, including the reference
                    // clearing below, so the tracker keeps the value from before this edit.
                    ChangeTracker.RecordOriginalValue("PrinadId", _prinadId);
                    // While deserializing, the reference is left exactly as read, so filling in
                    // the key cannot drop a Prinad that came from the same stream.
                    if (!IsDeserializing)
                    {
                        // Trace for a loaded Prinad with id "P1" when "P2" is assigned: Prinad =
                        // null runs FixupPrinad, which sets PrinadId = null and re-enters this
                        // setter while _prinadId still holds "P1". That inner call stores null,
                        // then control returns here and the next statement stores "P2". The final
                        // key is the newly assigned one, with no reference attached.
                        if (Prinad != null && Prinad.id != value)
                        {
                            Prinad = null;
                        }
                    }
                    // The assignment must come after the reference check, because the nested null
                    // assignment made by FixupPrinad would otherwise overwrite the new key.
                    _prinadId = value;
                    OnPropertyChanged("PrinadId");
                }
            }
        }
        private string _prinadId;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// The getter never returns null: the first read creates an empty collection and attaches
        /// Fixupavia_22_KrupFire. Items added through this getter therefore always get their
        /// back-reference and tracking records.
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
                // Replacing the collection is allowed only while tracking is off, which in
                // practice means before OnDeserializedMethod enables it. The handler is moved from
                // the old instance to the new one, but items already inside the new collection
                // raise no CollectionChanged, so their back-references are not set here.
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
                    // Storing null is accepted, but the next read of the getter then builds a
                    // fresh empty collection.
                    _avia_22_KrupFire = value;
                    if (_avia_22_KrupFire != null)
                    {
                        _avia_22_KrupFire.CollectionChanged += Fixupavia_22_KrupFire;
                    }
                    // Navigation changes use OnNavigationPropertyChanged, which notifies listeners
                    // without marking the entity Modified.
                    OnNavigationPropertyChanged("avia_22_KrupFire");
                }
            }
        }
        private TrackableCollection<avia_22_KrupFire> _avia_22_KrupFire;
    
        /// <summary>
        /// Same lazy-create and guarded-replace pattern as avia_22_KrupFire, wired to
        /// Fixupavia_22_KrupFire_temp.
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
        /// Same pattern, wired to FixupAvia_23. The backing field name differs in case from the
        /// property name only.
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
        /// Same pattern, wired to Fixupavia_3.
        /// </summary>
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
                if (!ReferenceEquals(_avia_3, value))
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
    
        /// <summary>
        /// Same pattern, wired to Fixupburning_DetailPlan.
        /// </summary>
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
                if (!ReferenceEquals(_burning_DetailPlan, value))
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
    
        /// <summary>
        /// Same pattern, wired to Fixupburning_SvodPlan.
        /// </summary>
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
                if (!ReferenceEquals(_burning_SvodPlan, value))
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
    
        /// <summary>
        /// Same pattern, wired to Fixupavia_21_les.
        /// </summary>
        [DataMember]
        public TrackableCollection<avia_21_les> avia_21_les
        {
            get
            {
                if (_avia_21_les == null)
                {
                    _avia_21_les = new TrackableCollection<avia_21_les>();
                    _avia_21_les.CollectionChanged += Fixupavia_21_les;
                }
                return _avia_21_les;
            }
            set
            {
                if (!ReferenceEquals(_avia_21_les, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_avia_21_les != null)
                    {
                        _avia_21_les.CollectionChanged -= Fixupavia_21_les;
                    }
                    _avia_21_les = value;
                    if (_avia_21_les != null)
                    {
                        _avia_21_les.CollectionChanged += Fixupavia_21_les;
                    }
                    OnNavigationPropertyChanged("avia_21_les");
                }
            }
        }
        private TrackableCollection<avia_21_les> _avia_21_les;
    
        /// <summary>
        /// Same pattern, wired to FixupFires.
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
        /// Single parent reference whose identity is mirrored in PrinadId. The comparison is by
        /// reference, so assigning another Prinad object with the same id still counts as a change.
        /// </summary>
        [DataMember]
        public Prinad Prinad
        {
            get { return _prinad; }
            set
            {
                if (!ReferenceEquals(_prinad, value))
                {
                    // The old value is captured before the field is overwritten. FixupPrinad needs
                    // it to remove this entity from the previous parent's collection, and it reads
                    // the new parent from the field itself.
                    var previousValue = _prinad;
                    _prinad = value;
                    FixupPrinad(previousValue);
                    OnNavigationPropertyChanged("Prinad");
                }
            }
        }
        private Prinad _prinad;
    
        /// <summary>
        /// Unlike most collections here, each LesnichestvaLocal item's HandleCascadeDelete is also
        /// subscribed to this entity's ChangeTracker.ObjectStateChanging, so every item is notified
        /// of this entity's state changes.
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
                    // When the collection is swapped, the subscriptions are moved item by item:
                    // the old items are unsubscribed and the items already in the new collection
                    // are subscribed. The fixup handler cannot do this, because no
                    // CollectionChanged is raised for items present at assignment.
                    if (_lesnichestvaLocal != null)
                    {
                        _lesnichestvaLocal.CollectionChanged -= FixupLesnichestvaLocal;
                        foreach (var item in _lesnichestvaLocal)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _lesnichestvaLocal = value;
                    if (_lesnichestvaLocal != null)
                    {
                        _lesnichestvaLocal.CollectionChanged += FixupLesnichestvaLocal;
                        foreach (var item in _lesnichestvaLocal)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("LesnichestvaLocal");
                }
            }
        }
        private TrackableCollection<LesnichestvaLocal> _lesnichestvaLocal;
    
        /// <summary>
        /// Same subscription handling as LesnichestvaLocal: items receive this entity's
        /// ObjectStateChanging through HandleCascadeDelete, both when added later and when present
        /// in a collection assigned through this setter.
        /// </summary>
        [DataMember]
        public TrackableCollection<EmergencyLesnichestva> EmergencyLesnichestva
        {
            get
            {
                if (_emergencyLesnichestva == null)
                {
                    _emergencyLesnichestva = new TrackableCollection<EmergencyLesnichestva>();
                    _emergencyLesnichestva.CollectionChanged += FixupEmergencyLesnichestva;
                }
                return _emergencyLesnichestva;
            }
            set
            {
                if (!ReferenceEquals(_emergencyLesnichestva, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_emergencyLesnichestva != null)
                    {
                        _emergencyLesnichestva.CollectionChanged -= FixupEmergencyLesnichestva;
                        foreach (var item in _emergencyLesnichestva)
                        {
                            ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    _emergencyLesnichestva = value;
                    if (_emergencyLesnichestva != null)
                    {
                        _emergencyLesnichestva.CollectionChanged += FixupEmergencyLesnichestva;
                        foreach (var item in _emergencyLesnichestva)
                        {
                            ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("EmergencyLesnichestva");
                }
            }
        }
        private TrackableCollection<EmergencyLesnichestva> _emergencyLesnichestva;
    
        /// <summary>
        /// Same lazy-create and guarded-replace pattern as the other collections, wired to
        /// FixupFires_temp, with no cascade subscription.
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

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Raised by scalar setters. Added and Deleted states are kept, and any other state becomes
        /// Modified. For example, an Unchanged entity becomes Modified on its first real edit,
        /// while an Added one stays Added so it is still inserted rather than updated. The state is
        /// written even when ChangeTrackingEnabled is false.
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
        /// Raises the notification only. Relationship changes reach the tracker through the Fixup
        /// methods and recorded original values instead of a state change.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// PropertyChanged is implemented explicitly, so callers subscribe through an
        /// INotifyPropertyChanged reference. Handlers are kept in the private _propertyChanged
        /// event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Backing field for ChangeTracker, filled on first read or by deserialization.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// The tracker is a DataMember, so state, original values and recorded collection changes
        /// travel with the entity. The getter creates a tracker on first use, which means even
        /// property setters that run before any assignment have one to update.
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
            // Assigning a tracker moves the HandleObjectStateChanging subscription from the old
            // instance to the new one. Without this, a replaced tracker's Deleted transition would
            // no longer clear navigation properties.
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
    
        /// <summary>
        /// Only a transition to Deleted matters here. It detaches this entity from its parent and
        /// its children, so a deleted entity leaves no live links in the object graph.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// Set only by the two serialization callbacks below. Each Fixup method and the PrinadId
        /// setter consult it to skip relationship work while members are being filled in.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// DataContractSerializer calls this before any member is read. The flag stops collection
        /// adds and reference assignments from setting back-references or recording changes while
        /// the graph is still incomplete.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// Runs after all members are read. It clears the flag and turns tracking on, so from then
        /// on every edit is tracked and the collection setters throw if called.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each collection is read through its getter, so a null backing field is first replaced by
        /// an empty collection and no null reference occurs. Whatever removal notifications the
        /// collections raise reach the matching Fixup handler. Prinad = null goes through
        /// FixupPrinad, which removes this entity from the parent's collection and sets PrinadId to
        /// null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            avia_22_KrupFire.Clear();
            avia_22_KrupFire_temp.Clear();
            Avia_23.Clear();
            avia_3.Clear();
            burning_DetailPlan.Clear();
            burning_SvodPlan.Clear();
            avia_21_les.Clear();
            Fires.Clear();
            Prinad = null;
            LesnichestvaLocal.Clear();
            EmergencyLesnichestva.Clear();
            Fires_temp.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps the Prinad link symmetric. The entity is removed from the previous parent's
        /// Lesnichestva and added to the new parent's, and PrinadId is copied from the new parent.
        /// Every caller shown here passes only previousValue, so skipKeys is always false and
        /// clearing the reference also clears the key.
        /// </summary>
        private void FixupPrinad(Prinad previousValue, bool skipKeys = false)
        {
            // During deserialization both sides of the link are read from the stream, so nothing
            // is adjusted.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check avoids a removal call when the old parent no longer lists this
            // entity.
            if (previousValue != null && previousValue.Lesnichestva.Contains(this))
            {
                previousValue.Lesnichestva.Remove(this);
            }
    
            // The Contains check prevents adding this entity twice when the parent's collection
            // already holds it.
            if (Prinad != null)
            {
                if (!Prinad.Lesnichestva.Contains(this))
                {
                    Prinad.Lesnichestva.Add(this);
                }
                // This goes through the PrinadId setter. There Prinad.id equals the value, so the
                // reference is kept and only the key and the Modified state change.
                PrinadId = Prinad.id;
            }
            else if (!skipKeys)
            {
                // With no parent, the key is cleared so PrinadId never names a Prinad that is not
                // attached.
                PrinadId = null;
            
            }
    
            // The original-value bookkeeping runs only while tracking is on.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Reverting to the recorded original drops the record. Example: the original
                // parent is A; setting B records A, and setting A again finds
                // OriginalValues["Prinad"] == A, so the record is removed and the link no longer
                // counts as changed.
                if (ChangeTracker.OriginalValues.ContainsKey("Prinad") && ChangeTracker.OriginalValues["Prinad"] == Prinad)
                {
                    ChangeTracker.OriginalValues.Remove("Prinad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Prinad", previousValue);
                }
                // A newly attached parent starts tracking too, so edits made to it afterwards are
                // also recorded.
                if (Prinad != null && !Prinad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Prinad.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Handles every change to avia_22_KrupFire. Added items get their Lesnichestva set to this
        /// entity, and removed items lose it only if it still points here. While tracking is on,
        /// added items start tracking and both kinds of change are recorded under the property
        /// name. The foreach casts each element, so an element of another type throws
        /// InvalidCastException.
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
                    // The back-reference is set before any tracking step, so the child already
                    // points here when the addition is recorded.
                    item.Lesnichestva = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Starting the child's tracking first means its own later edits are
                        // recorded alongside the addition.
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
                    // The ReferenceEquals check matters when a child has already been given
                    // another Lesnichestva. In that case its reference is left pointing to the
                    // other entity, and only this collection's removal is recorded.
                    if (ReferenceEquals(item.Lesnichestva, this))
                    {
                        item.Lesnichestva = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove handling as Fixupavia_22_KrupFire, recorded under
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
                    item.Lesnichestva = this;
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
                    // A child whose Lesnichestva now points elsewhere keeps that reference.
                    if (ReferenceEquals(item.Lesnichestva, this))
                    {
                        item.Lesnichestva = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_22_KrupFire_temp", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling for Avia_23, recorded under "Avia_23".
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
                    item.Lesnichestva = this;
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
                    if (ReferenceEquals(item.Lesnichestva, this))
                    {
                        item.Lesnichestva = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Avia_23", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling for avia_3, recorded under "avia_3".
        /// </summary>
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
                    item.Lesnichestva = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_3", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_3 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Lesnichestva, this))
                    {
                        item.Lesnichestva = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_3", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling for burning_DetailPlan, recorded under "burning_DetailPlan".
        /// </summary>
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
                    item.Lesnichestva = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("burning_DetailPlan", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (burning_DetailPlan item in e.OldItems)
                {
                    if (ReferenceEquals(item.Lesnichestva, this))
                    {
                        item.Lesnichestva = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("burning_DetailPlan", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling for burning_SvodPlan, recorded under "burning_SvodPlan".
        /// </summary>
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
                    item.Lesnichestva = this;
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
                    if (ReferenceEquals(item.Lesnichestva, this))
                    {
                        item.Lesnichestva = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("burning_SvodPlan", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling for avia_21_les, recorded under "avia_21_les".
        /// </summary>
        private void Fixupavia_21_les(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (avia_21_les item in e.NewItems)
                {
                    item.Lesnichestva = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("avia_21_les", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (avia_21_les item in e.OldItems)
                {
                    if (ReferenceEquals(item.Lesnichestva, this))
                    {
                        item.Lesnichestva = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("avia_21_les", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling for Fires, recorded under "Fires".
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
                    item.Lesnichestva = this;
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
                    if (ReferenceEquals(item.Lesnichestva, this))
                    {
                        item.Lesnichestva = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Like the other collection fixups, but it also manages each item's HandleCascadeDelete
        /// subscription on this entity's ChangeTracker.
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
                    item.Lesnichestva = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("LesnichestvaLocal", item);
                    }
                    // The subscription is made whether or not tracking is enabled, unlike the
                    // tracking records above it, so an item receives this entity's state changes
                    // as soon as it joins the collection.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (LesnichestvaLocal item in e.OldItems)
                {
                    if (ReferenceEquals(item.Lesnichestva, this))
                    {
                        item.Lesnichestva = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("LesnichestvaLocal", item);
                    }
                    // Unsubscribing on removal stops a detached item from receiving this entity's
                    // later state changes. Removing a handler that is not subscribed has no
                    // effect.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same handling as FixupLesnichestvaLocal for EmergencyLesnichestva items, including the
        /// HandleCascadeDelete subscription.
        /// </summary>
        private void FixupEmergencyLesnichestva(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (EmergencyLesnichestva item in e.NewItems)
                {
                    item.Lesnichestva = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EmergencyLesnichestva", item);
                    }
                    // Subscribed regardless of tracking, mirroring the unsubscribe made when the
                    // item leaves the collection.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (EmergencyLesnichestva item in e.OldItems)
                {
                    if (ReferenceEquals(item.Lesnichestva, this))
                    {
                        item.Lesnichestva = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmergencyLesnichestva", item);
                    }
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same handling as the plain collection fixups, recorded under "Fires_temp", with no
        /// cascade subscription.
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
                    item.Lesnichestva = this;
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
                    // As in the other handlers, a child already reassigned to another Lesnichestva
                    // keeps that reference.
                    if (ReferenceEquals(item.Lesnichestva, this))
                    {
                        item.Lesnichestva = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Fires_temp", item);
                    }
                }
            }
        }
        #endregion

    }
}
