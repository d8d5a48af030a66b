/*
 * Defines a serializable entity whose scalar properties raise change notifications and move its
 * change tracker to Modified, and whose reference and collection properties keep both ends of each
 * relationship in step. Assigning KatDolg, KatDolgTable1 or KatDolgTable2 runs a fixup that moves
 * this object between the parents' Dolg collections, copies the parent's id into the matching
 * foreign-key string and records the previous reference as an original value. The four child
 * collections are created lazily with CollectionChanged handlers that point each added item's Dolg
 * at this object and record additions and removals. While the serializer fills the object, the
 * fixups and key checks are skipped, and tracking is switched on once it finishes. A tracker
 * moving to Deleted clears every reference and empties every collection.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Runtime.Serialization;
    using System.Linq;
    
    /// <summary>
    /// IsReference=true makes the serializer keep object identity, so a parent shared by several
    /// Dolg objects, and the cycles between a parent's Dolg collection and each child's Dolg
    /// back-reference, are written once and restored as the same instance. The KnownType list names
    /// the related entity types that can appear in the graph.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Data.GalnoLin.Model.Old.KatDolgTable1))]
    [KnownType(typeof(Data.GalnoLin.Model.Old.KatDolgTable2))]
    [KnownType(typeof(Data.GalnoLin.Model.Old.table_3))]
    [KnownType(typeof(Data.GalnoLin.Model.Old.table_27_2012))]
    [KnownType(typeof(Data.GalnoLin.Model.Old.KatDolg))]
    [KnownType(typeof(Data.GalnoLin.Model.Old.table_25_2012))]
    [KnownType(typeof(Data.GalnoLin.Model.Old.table_26_2012))]
    public class Dolg : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property: it is compared with string inequality, so setting the same text again does
        /// nothing.
        /// </summary>
        [DataMember()]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // A key may be changed only while tracking is off or the tracker is in Added;
                    // for example, a deserialized object in Unchanged throws here, because
                    // deserialization turns tracking on.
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
    
        [DataMember()]
        public string cName
        {
            get { return _cName; }
            set
            {
                if (_cName != value)
                {
                    _cName = value;
                    OnPropertyChanged("cName");
                }
            }
        }
        private string _cName;
    
        /// <summary>
        /// Foreign key to KatDolg; the old value goes to the tracker before anything else changes.
        /// Trace with key "A" and a loaded KatDolg whose id is "A", then setting "B": "A" is
        /// recorded, the reference no longer matches and is set to null, and its fixup sets this
        /// property to null through this same setter, which notifies once. The outer call then
        /// stores "B" and notifies again, so listeners see null and then "B", and the end state is
        /// key "B" with no reference.
        /// </summary>
        [DataMember()]
        public string id_katdolg
        {
            get { return _id_katdolg; }
            set
            {
                if (_id_katdolg != value)
                {
                    ChangeTracker.RecordOriginalValue("id_katdolg", _id_katdolg);
                    // While deserializing, the reference may not be filled in yet, so the key is
                    // stored as received without comparing it to the reference.
                    if (!IsDeserializing)
                    {
                        // A reference whose id already equals the new key is kept; this is the
                        // case when the key is set from inside FixupKatDolg.
                        if (KatDolg != null && KatDolg.id != value)
                        {
                            KatDolg = null;
                        }
                    }
                    _id_katdolg = value;
                    OnPropertyChanged("id_katdolg");
                }
            }
        }
        private string _id_katdolg;
    
        [DataMember()]
        public Nullable<bool> nDolgOrSpec
        {
            get { return _nDolgOrSpec; }
            set
            {
                if (_nDolgOrSpec != value)
                {
                    _nDolgOrSpec = value;
                    OnPropertyChanged("nDolgOrSpec");
                }
            }
        }
        private Nullable<bool> _nDolgOrSpec;
    
        [DataMember()]
        public Nullable<decimal> cod1c
        {
            get { return _cod1c; }
            set
            {
                if (_cod1c != value)
                {
                    _cod1c = value;
                    OnPropertyChanged("cod1c");
                }
            }
        }
        private Nullable<decimal> _cod1c;
    
        /// <summary>
        /// Foreign key to KatDolgTable1, handled the same way as id_katdolg: the old value is
        /// recorded, and a loaded reference with a different id is dropped before the new key is
        /// stored.
        /// </summary>
        [DataMember()]
        public string id_KatDolgTable1
        {
            get { return _id_KatDolgTable1; }
            set
            {
                if (_id_KatDolgTable1 != value)
                {
                    ChangeTracker.RecordOriginalValue("id_KatDolgTable1", _id_KatDolgTable1);
                    if (!IsDeserializing)
                    {
                        if (KatDolgTable1 != null && KatDolgTable1.id != value)
                        {
                            KatDolgTable1 = null;
                        }
                    }
                    _id_KatDolgTable1 = value;
                    OnPropertyChanged("id_KatDolgTable1");
                }
            }
        }
        private string _id_KatDolgTable1;
    
        /// <summary>
        /// Foreign key to KatDolgTable2, with the same record-then-drop-mismatched-reference steps
        /// as id_katdolg.
        /// </summary>
        [DataMember()]
        public string id_KatDolgTable2
        {
            get { return _id_KatDolgTable2; }
            set
            {
                if (_id_KatDolgTable2 != value)
                {
                    ChangeTracker.RecordOriginalValue("id_KatDolgTable2", _id_KatDolgTable2);
                    if (!IsDeserializing)
                    {
                        if (KatDolgTable2 != null && KatDolgTable2.id != value)
                        {
                            KatDolgTable2 = null;
                        }
                    }
                    _id_KatDolgTable2 = value;
                    OnPropertyChanged("id_KatDolgTable2");
                }
            }
        }
        private string _id_KatDolgTable2;
    
        /// <summary>
        /// Non-nullable, so a new object starts with 0 until it is set.
        /// </summary>
        [DataMember()]
        public decimal cod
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
        private decimal _cod;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Reference to the KatDolg parent. ReferenceEquals decides whether anything changed, so
        /// assigning a different instance with the same id still runs the fixup.
        /// </summary>
        [DataMember()]
        public KatDolg KatDolg
        {
            get { return _katDolg; }
            set
            {
                if (!ReferenceEquals(_katDolg, value))
                {
                    var previousValue = _katDolg;
                    // The field is written before the fixup runs, because the fixup reads KatDolg
                    // to find the new parent and needs previousValue to detach from the old one.
                    _katDolg = value;
                    FixupKatDolg(previousValue);
                    // Navigation notifications do not touch the tracker state; the state moves to
                    // Modified through the key setter the fixup calls.
                    OnNavigationPropertyChanged("KatDolg");
                }
            }
        }
        private KatDolg _katDolg;
    
        /// <summary>
        /// Reference to the KatDolgTable1 parent, following the same assign-then-fixup order as
        /// KatDolg.
        /// </summary>
        [DataMember()]
        public KatDolgTable1 KatDolgTable1
        {
            get { return _katDolgTable1; }
            set
            {
                if (!ReferenceEquals(_katDolgTable1, value))
                {
                    var previousValue = _katDolgTable1;
                    _katDolgTable1 = value;
                    FixupKatDolgTable1(previousValue);
                    OnNavigationPropertyChanged("KatDolgTable1");
                }
            }
        }
        private KatDolgTable1 _katDolgTable1;
    
        /// <summary>
        /// Reference to the KatDolgTable2 parent, following the same assign-then-fixup order as
        /// KatDolg.
        /// </summary>
        [DataMember()]
        public KatDolgTable2 KatDolgTable2
        {
            get { return _katDolgTable2; }
            set
            {
                if (!ReferenceEquals(_katDolgTable2, value))
                {
                    var previousValue = _katDolgTable2;
                    _katDolgTable2 = value;
                    FixupKatDolgTable2(previousValue);
                    OnNavigationPropertyChanged("KatDolgTable2");
                }
            }
        }
        private KatDolgTable2 _katDolgTable2;
    
        /// <summary>
        /// Children of type table_3. The getter creates an empty collection on first read and hooks
        /// Fixuptable_3, so it does not return null even after the setter stored null.
        /// </summary>
        [DataMember()]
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
                if (!ReferenceEquals(_table_3, value))
                {
                    // Swapping the whole collection is refused while tracking is on, because no
                    // addition or removal would be recorded for it.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    // The handler moves from the old collection to the new one. Assigning a
                    // collection raises no CollectionChanged, so items already in it get no fixup:
                    // their Dolg is not set and they are not tracked.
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
    
        /// <summary>
        /// Children of type table_25_2012, created lazily and rewired on assignment the same way as
        /// table_3, with Fixuptable_25_2012 as the handler.
        /// </summary>
        [DataMember()]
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
                if (!ReferenceEquals(_table_25_2012, value))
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
    
        /// <summary>
        /// Children of type table_26_2012, created lazily and rewired on assignment the same way as
        /// table_3, with Fixuptable_26_2012 as the handler.
        /// </summary>
        [DataMember()]
        public TrackableCollection<table_26_2012> table_26_2012
        {
            get
            {
                if (_table_26_2012 == null)
                {
                    _table_26_2012 = new TrackableCollection<table_26_2012>();
                    _table_26_2012.CollectionChanged += Fixuptable_26_2012;
                }
                return _table_26_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_26_2012, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_table_26_2012 != null)
                    {
                        _table_26_2012.CollectionChanged -= Fixuptable_26_2012;
                    }
                    _table_26_2012 = value;
                    if (_table_26_2012 != null)
                    {
                        _table_26_2012.CollectionChanged += Fixuptable_26_2012;
                    }
                    OnNavigationPropertyChanged("table_26_2012");
                }
            }
        }
        private TrackableCollection<table_26_2012> _table_26_2012;
    
        /// <summary>
        /// Children of type table_27_2012, created lazily and rewired on assignment the same way as
        /// table_3, with Fixuptable_27_2012 as the handler.
        /// </summary>
        [DataMember()]
        public TrackableCollection<table_27_2012> table_27_2012
        {
            get
            {
                if (_table_27_2012 == null)
                {
                    _table_27_2012 = new TrackableCollection<table_27_2012>();
                    _table_27_2012.CollectionChanged += Fixuptable_27_2012;
                }
                return _table_27_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_27_2012, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_table_27_2012 != null)
                    {
                        _table_27_2012.CollectionChanged -= Fixuptable_27_2012;
                    }
                    _table_27_2012 = value;
                    if (_table_27_2012 != null)
                    {
                        _table_27_2012.CollectionChanged += Fixuptable_27_2012;
                    }
                    OnNavigationPropertyChanged("table_27_2012");
                }
            }
        }
        private TrackableCollection<table_27_2012> _table_27_2012;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Any scalar change moves an Unchanged or Modified object to Modified, while Added and
        /// Deleted are kept, so a new object stays Added through its edits. The state is set
        /// whether or not tracking is enabled.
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
        /// Unlike OnPropertyChanged, this leaves the tracker state alone.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implemented explicitly, so callers subscribe through an INotifyPropertyChanged reference
        /// rather than through Dolg directly.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// The tracker is a data member, so its state and recorded values travel with the object.
        /// The getter creates one on first use, which the key and foreign-key setters trigger. The
        /// setter detaches the state handler from the old tracker before attaching it to the new
        /// one, so a replaced tracker no longer clears this object's links; setting null makes the
        /// next read create a fresh tracker.
        /// </summary>
        [DataMember()]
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
        /// Runs before the state becomes Deleted and detaches this object from its parents and
        /// children.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks; the
        /// fixups and the foreign-key checks read it to stay silent while the graph is half built.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared before tracking is enabled, so later assignments run the full
            // fixups and record their changes.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each reference assignment runs its fixup, which takes this object out of the parent's
        /// Dolg collection and sets the matching key to null. Reading each collection property
        /// creates an empty collection if there was none, so Clear is never called on null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            KatDolg = null;
            KatDolgTable1 = null;
            KatDolgTable2 = null;
            table_3.Clear();
            table_25_2012.Clear();
            table_26_2012.Clear();
            table_27_2012.Clear();
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Keeps the KatDolg reference, the parent's Dolg collection and id_katdolg in agreement
        /// after the reference changes. When the reference is now null, skipKeys set to true keeps
        /// the old key instead of clearing it.
        /// </summary>
        private void FixupKatDolg(KatDolg previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The Contains checks before Remove and Add keep this object at most once in each
            // parent's collection.
            if (previousValue != null && previousValue.Dolg.Contains(this))
            {
                previousValue.Dolg.Remove(this);
            }

            if (KatDolg != null)
            {
                if (!KatDolg.Dolg.Contains(this))
                {
                    KatDolg.Dolg.Add(this);
                }
                // The new parent's id is copied into the key through the id_katdolg setter; the
                // reference already matches, so that setter keeps it, and a key already equal to
                // the id is a no-op.
                id_katdolg = KatDolg.id;
            }
            else if (!skipKeys)
            {
                id_katdolg = null;
            }

            // Original-value bookkeeping: moving from parent A to B records A. Moving back from B
            // to A finds A already recorded and equal to the current reference, so the entry is
            // removed and the relationship no longer counts as changed. The new parent is then
            // made to track too, so both sides record their changes.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("KatDolg")
                    && ChangeTracker.OriginalValues["KatDolg"] == KatDolg)
                {
                    ChangeTracker.OriginalValues.Remove("KatDolg");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("KatDolg", previousValue);
                }
                if (KatDolg != null && !KatDolg.ChangeTracker.ChangeTrackingEnabled)
                {
                    KatDolg.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupKatDolg for the KatDolgTable1 reference, its Dolg collection and
        /// id_KatDolgTable1.
        /// </summary>
        private void FixupKatDolgTable1(KatDolgTable1 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.Dolg.Contains(this))
            {
                previousValue.Dolg.Remove(this);
            }

            if (KatDolgTable1 != null)
            {
                if (!KatDolgTable1.Dolg.Contains(this))
                {
                    KatDolgTable1.Dolg.Add(this);
                }
                id_KatDolgTable1 = KatDolgTable1.id;
            }
            else if (!skipKeys)
            {
                id_KatDolgTable1 = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("KatDolgTable1")
                    && ChangeTracker.OriginalValues["KatDolgTable1"] == KatDolgTable1)
                {
                    ChangeTracker.OriginalValues.Remove("KatDolgTable1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("KatDolgTable1", previousValue);
                }
                if (KatDolgTable1 != null && !KatDolgTable1.ChangeTracker.ChangeTrackingEnabled)
                {
                    KatDolgTable1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupKatDolg for the KatDolgTable2 reference, its Dolg collection and
        /// id_KatDolgTable2.
        /// </summary>
        private void FixupKatDolgTable2(KatDolgTable2 previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.Dolg.Contains(this))
            {
                previousValue.Dolg.Remove(this);
            }

            if (KatDolgTable2 != null)
            {
                if (!KatDolgTable2.Dolg.Contains(this))
                {
                    KatDolgTable2.Dolg.Add(this);
                }
                id_KatDolgTable2 = KatDolgTable2.id;
            }
            else if (!skipKeys)
            {
                id_KatDolgTable2 = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("KatDolgTable2")
                    && ChangeTracker.OriginalValues["KatDolgTable2"] == KatDolgTable2)
                {
                    ChangeTracker.OriginalValues.Remove("KatDolgTable2");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("KatDolgTable2", previousValue);
                }
                if (KatDolgTable2 != null && !KatDolgTable2.ChangeTracker.ChangeTrackingEnabled)
                {
                    KatDolgTable2.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Handles changes to table_3. Each added item gets this object as its Dolg and, while
        /// tracking is on, is made to track and recorded as an addition. For a replace event, the
        /// new items are handled before the old ones.
        /// </summary>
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
                    item.Dolg = this;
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
                    // Only a back-reference that still points here is cleared, so an item already
                    // moved under another Dolg keeps its new parent. The removal is still recorded
                    // here.
                    if (ReferenceEquals(item.Dolg, this))
                    {
                        item.Dolg = null;
                    }
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_3", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove handling as Fixuptable_3, for table_25_2012 items.
        /// </summary>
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
                    item.Dolg = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_25_2012", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (table_25_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Dolg, this))
                    {
                        item.Dolg = null;
                    }
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_25_2012", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove handling as Fixuptable_3, for table_26_2012 items.
        /// </summary>
        private void Fixuptable_26_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (table_26_2012 item in e.NewItems)
                {
                    item.Dolg = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_26_2012", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (table_26_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Dolg, this))
                    {
                        item.Dolg = null;
                    }
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_26_2012", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same add and remove handling as Fixuptable_3, for table_27_2012 items.
        /// </summary>
        private void Fixuptable_27_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (table_27_2012 item in e.NewItems)
                {
                    item.Dolg = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_27_2012", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (table_27_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Dolg, this))
                    {
                        item.Dolg = null;
                    }
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_27_2012", item);
                    }
                }
            }
        }

        #endregion
    }
}
