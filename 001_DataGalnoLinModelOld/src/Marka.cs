/*
 * Defines Marka, a serializable entity that tracks its own changes. Each scalar setter stores the
 * new value and calls OnPropertyChanged, which marks the tracker Modified and raises
 * PropertyChanged. One reference, AircraftKind, and seven child collections are kept consistent
 * from both ends by fixup methods. Assigning AircraftKind, or adding or removing collection items,
 * rewrites the other side's Marka link and, while tracking is enabled, records the change in
 * ChangeTracker. The deserialization callbacks suspend fixups while the object is being read and
 * switch tracking on afterwards. Moving the tracker to Deleted clears every navigation property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Specialized;
using System.Runtime.Serialization;
namespace Data.GalnoLin.Model.Old
{
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(MarkaAdmission))]
    [KnownType(typeof(table_11_12_2012_Other))]
    [KnownType(typeof(table_8_2012_VsMarks))]
    [KnownType(typeof(AircraftKind))]
    [KnownType(typeof(AircraftPerfomance))]
    [KnownType(typeof(AircraftUsing))]
    [KnownType(typeof(table_26_2012))]
    [KnownType(typeof(table_7_2012))]
    public class Marka : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public string MarkaId
        {
            get { return _markaId; }
            set
            {
                // Strings compare by value, so assigning an equal string does nothing: no
                // notification is raised and the state does not change.
                if (_markaId != value)
                {
                    // MarkaId is the key. Once tracking is on, it can change only while the object
                    // is still Added. An Unchanged or Modified Marka throws here, before the field
                    // is touched, so the old key survives.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'MarkaId' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _markaId = value;
                    // Unlike AircraftKindId, the key setter records no original value.
                    // OnPropertyChanged only moves the state to Modified (unless it is Added or
                    // Deleted) and notifies.
                    OnPropertyChanged("MarkaId");
                }
            }
        }
        private string _markaId;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return _name; }
            set
            {
                // Name, MarkaCode, Year and IsActive share this guard-store-notify pattern. None
                // records an original value through the tracker.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _name;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public decimal MarkaCode
        {
            get { return _markaCode; }
            set
            {
                // Decimal equality ignores trailing zeros, so changing MarkaCode from 5 to 5.0
                // counts as equal and raises nothing.
                if (_markaCode != value)
                {
                    _markaCode = value;
                    OnPropertyChanged("MarkaCode");
                }
            }
        }
        private decimal _markaCode;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public decimal Year
        {
            get { return _year; }
            set
            {
                // No range check is applied, so any decimal is accepted, including zero or a
                // negative value.
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        private decimal _year;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // Setting IsActive to its current value is skipped, so an Unchanged object stays
                // Unchanged.
                if (_isActive != value)
                {
                    _isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }
        private bool _isActive;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public string AircraftKindId
        {
            get { return _aircraftKindId; }
            set
            {
                if (_aircraftKindId != value)
                {
                    // The old key is passed to RecordOriginalValue before the field is
                    // overwritten. The call is made whether or not tracking is enabled.
                    ChangeTracker.RecordOriginalValue("AircraftKindId", _aircraftKindId);
                    // During deserialization the key and the reference are read separately, so the
                    // reference is left alone here and is not dropped by a key that arrives later.
                    if (!IsDeserializing)
                    {
                        // If the current AircraftKind has a different id, the reference is dropped
                        // so key and reference cannot disagree. For example, with AircraftKind.id
                        // A and a new key B, AircraftKind becomes null. FixupAircraftKind then
                        // removes this Marka from A's Marka collection, and the key is set to B.
                        if (AircraftKind != null && AircraftKind.id != value)
                        {
                            AircraftKind = null;
                        }
                    }
                    _aircraftKindId = value;
                    OnPropertyChanged("AircraftKindId");
                }
            }
        }
        private string _aircraftKindId;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public AircraftKind AircraftKind
        {
            get { return _aircraftKind; }
            set
            {
                // This compares references, so reassigning the same instance does nothing, while a
                // distinct instance with the same id still runs the fixup.
                if (!ReferenceEquals(_aircraftKind, value))
                {
                    var previousValue = _aircraftKind;
                    // The field is written before the fixup runs, so FixupAircraftKind sees the
                    // new value through the property and the old one through previousValue.
                    _aircraftKind = value;
                    FixupAircraftKind(previousValue);
                    OnNavigationPropertyChanged("AircraftKind");
                }
            }
        }
        private AircraftKind _aircraftKind;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public TrackableCollection<AircraftPerfomance> AircraftPerfomance
        {
            get
            {
                // The collection is created on first read and subscribed to its fixup handler.
                // Reading the property never returns null, and each later change to the collection
                // runs FixupAircraftPerfomance.
                if (_aircraftPerfomance == null)
                {
                    _aircraftPerfomance = new TrackableCollection<AircraftPerfomance>();
                    _aircraftPerfomance.CollectionChanged += FixupAircraftPerfomance;
                }
                return _aircraftPerfomance;
            }
            set
            {
                if (!ReferenceEquals(_aircraftPerfomance, value))
                {
                    // Replacing the whole collection is allowed only with tracking off. Assigning
                    // a new instance raises no CollectionChanged for its items, so no additions or
                    // removals would be recorded for them.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves from the old collection to the new one, so the old
                    // instance stops driving fixups for this Marka. After a null assignment, the
                    // next read creates an empty collection.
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
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public TrackableCollection<AircraftUsing> AircraftUsing
        {
            get
            {
                // AircraftUsing and the five collections below repeat this lazy creation, each
                // bound to its own fixup handler.
                if (_aircraftUsing == null)
                {
                    _aircraftUsing = new TrackableCollection<AircraftUsing>();
                    _aircraftUsing.CollectionChanged += FixupAircraftUsing;
                }
                return _aircraftUsing;
            }
            set
            {
                if (!ReferenceEquals(_aircraftUsing, value))
                {
                    // As for AircraftPerfomance, a wholesale replacement throws once tracking is
                    // enabled, before any handler is detached.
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
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public TrackableCollection<MarkaAdmission> MarkaAdmission
        {
            get
            {
                // The getter subscribes FixupMarkaAdmission at creation, so items added right
                // after the first read are already linked back to this Marka.
                if (_markaAdmission == null)
                {
                    _markaAdmission = new TrackableCollection<MarkaAdmission>();
                    _markaAdmission.CollectionChanged += FixupMarkaAdmission;
                }
                return _markaAdmission;
            }
            set
            {
                if (!ReferenceEquals(_markaAdmission, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_markaAdmission != null)
                    {
                        _markaAdmission.CollectionChanged -= FixupMarkaAdmission;
                    }
                    // Items already in the assigned collection are not passed through
                    // FixupMarkaAdmission, so their Marka references are left as they were.
                    _markaAdmission = value;
                    if (_markaAdmission != null)
                    {
                        _markaAdmission.CollectionChanged += FixupMarkaAdmission;
                    }
                    OnNavigationPropertyChanged("MarkaAdmission");
                }
            }
        }
        private TrackableCollection<MarkaAdmission> _markaAdmission;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public TrackableCollection<table_11_12_2012_Other> table_11_12_2012_Other
        {
            get
            {
                // Same lazy creation, with Fixuptable_11_12_2012_Other as the handler.
                if (_table_11_12_2012_Other == null)
                {
                    _table_11_12_2012_Other = new TrackableCollection<table_11_12_2012_Other>();
                    _table_11_12_2012_Other.CollectionChanged += Fixuptable_11_12_2012_Other;
                }
                return _table_11_12_2012_Other;
            }
            set
            {
                if (!ReferenceEquals(_table_11_12_2012_Other, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_11_12_2012_Other != null)
                    {
                        _table_11_12_2012_Other.CollectionChanged -= Fixuptable_11_12_2012_Other;
                    }
                    _table_11_12_2012_Other = value;
                    if (_table_11_12_2012_Other != null)
                    {
                        _table_11_12_2012_Other.CollectionChanged += Fixuptable_11_12_2012_Other;
                    }
                    OnNavigationPropertyChanged("table_11_12_2012_Other");
                }
            }
        }
        private TrackableCollection<table_11_12_2012_Other> _table_11_12_2012_Other;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public TrackableCollection<table_26_2012> table_26_2012
        {
            get
            {
                // Same lazy creation, with Fixuptable_26_2012 as the handler.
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
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public TrackableCollection<table_7_2012> table_7_2012
        {
            get
            {
                // Same lazy creation, with Fixuptable_7_2012 as the handler.
                if (_table_7_2012 == null)
                {
                    _table_7_2012 = new TrackableCollection<table_7_2012>();
                    _table_7_2012.CollectionChanged += Fixuptable_7_2012;
                }
                return _table_7_2012;
            }
            set
            {
                if (!ReferenceEquals(_table_7_2012, value))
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
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public TrackableCollection<table_8_2012_VsMarks> table_8_2012_VsMarks
        {
            get
            {
                // Same lazy creation, with Fixuptable_8_2012_VsMarks as the handler.
                if (_table_8_2012_VsMarks == null)
                {
                    _table_8_2012_VsMarks = new TrackableCollection<table_8_2012_VsMarks>();
                    _table_8_2012_VsMarks.CollectionChanged += Fixuptable_8_2012_VsMarks;
                }
                return _table_8_2012_VsMarks;
            }
            set
            {
                if (!ReferenceEquals(_table_8_2012_VsMarks, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_table_8_2012_VsMarks != null)
                    {
                        _table_8_2012_VsMarks.CollectionChanged -= Fixuptable_8_2012_VsMarks;
                    }
                    // After the swap, the new instance drives the fixups. Subscribing and
                    // unsubscribing happen only when the reference actually changes.
                    _table_8_2012_VsMarks = value;
                    if (_table_8_2012_VsMarks != null)
                    {
                        _table_8_2012_VsMarks.CollectionChanged += Fixuptable_8_2012_VsMarks;
                    }
                    OnNavigationPropertyChanged("table_8_2012_VsMarks");
                }
            }
        }
        private TrackableCollection<table_8_2012_VsMarks> _table_8_2012_VsMarks;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Event raised when a property on the object has a new value.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // Subscribers are stored in the private _propertyChanged delegate, which both
            // notification methods invoke. The event is reachable only through an
            // INotifyPropertyChanged reference.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Event raised when a property on the object has a new value.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
    
        /// <summary>
        /// Called by property setters to indicate that the value of the specified property is being changed.
        /// This method also raises the necessary property change notification events.
        /// </summary>
        /// <param name="propertyName">The name of the primitive or navigation property being changed. Only properties contained in the metadata of this object are supported.</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are left as they are; any other state, such as Unchanged, becomes
            // Modified. The check reads only State, so it runs even while ChangeTrackingEnabled is
            // false.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // With no subscribers, the method only updates the state.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            // Navigation setters use this so that reference and collection changes notify without
            // touching ChangeTracker.State. Their tracking goes through the fixup methods instead.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region IObjectWithChangeTracker Members
    
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// ChangeTracker for POCO entities
        /// </summary>    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access and subscribed to ObjectStateChanging.
                // The key setter's ChangeTrackingEnabled check therefore always has an instance to
                // read.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // When a tracker is assigned, for example when a deserializer sets the
                // ChangeTracker data member, the state-change subscription moves to the new
                // instance. A null assignment leaves none until the getter creates a fresh
                // tracker.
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
            // Only a transition to Deleted is acted on. The AircraftKind reference and all seven
            // collections are then cleared.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True if this object is currently being deserialized
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // This is set at the start of deserialization, so setters and fixup handlers skip
            // cross-linking while the graph is only partly built.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared once the object is complete, and tracking is then switched on.
            // Changes made after deserialization are recorded whatever tracking state the data
            // carried.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Clears all of the current object's navigation properties
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // The reference is cleared through its setter, so FixupAircraftKind removes this Marka
            // from the old AircraftKind's Marka collection and, with tracking on, records the
            // original value.
            this.AircraftKind = null;
            // Each collection is cleared through its getter, so a collection that was never read
            // is first created empty and then cleared with no effect.
            AircraftPerfomance.Clear();
            AircraftUsing.Clear();
            MarkaAdmission.Clear();
            table_11_12_2012_Other.Clear();
            table_26_2012.Clear();
            table_7_2012.Clear();
            table_8_2012_VsMarks.Clear();
        }

        #endregion
        #region Association Fixup
    
        private void FixupAircraftKind(AircraftKind previousValue)
        {
            // While deserializing, both ends come from the stream, so no back-link or tracking
            // work is done.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains check keeps Remove from running when the old AircraftKind no longer
            // lists this Marka.
            if (previousValue != null && previousValue.Marka.Contains(this))
            {
                previousValue.Marka.Remove(this);
            }
    
            if (AircraftKind != null)
            {
                // The Contains check keeps this Marka from being listed twice when the link
                // already exists on the AircraftKind side.
                if (!AircraftKind.Marka.Contains(this))
                {
                    AircraftKind.Marka.Add(this);
                }
                // The key is copied from the new reference. The key setter then sees
                // AircraftKind.id equal to the value and keeps the reference. Assigning null
                // leaves AircraftKindId unchanged.
                AircraftKindId = AircraftKind.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The comparison uses ==, so this is a reference check. For example, switching
                // from A to B records A; switching back to A finds A stored, removes the entry,
                // and leaves no original value for AircraftKind.
                if (ChangeTracker.OriginalValues.ContainsKey("AircraftKind")
                    && ChangeTracker.OriginalValues["AircraftKind"] == AircraftKind)
                {
                    ChangeTracker.OriginalValues.Remove("AircraftKind");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("AircraftKind", previousValue);
                }
                // A newly attached AircraftKind that is not yet tracked has StartTracking called
                // on it.
                if (AircraftKind != null && !AircraftKind.ChangeTracker.ChangeTrackingEnabled)
                {
                    AircraftKind.StartTracking();
                }
            }
        }
        private void FixupAircraftPerfomance(object sender, NotifyCollectionChangedEventArgs e)
        {
            // One handler serves adds, removes and replacements. During deserialization it returns
            // at once, leaving each item's Marka as it was read.
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (AircraftPerfomance item in e.NewItems)
                {
                    // Each added item is pointed back at this Marka even with tracking off, so
                    // both ends agree whatever the tracker's state.
                    item.Marka = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // With tracking on, an untracked item is started first, and the addition
                        // is then recorded under the name AircraftPerfomance.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("AircraftPerfomance", item);
                    }
                }
            }

            // Old items are handled after new ones. A Replace event carries both lists, so the new
            // item is linked before the replaced one is unlinked.
            if (e.OldItems != null)
            {
                foreach (AircraftPerfomance item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. An item whose
                    // Marka was already set to another Marka keeps that owner.
                    if (ReferenceEquals(item.Marka, this))
                    {
                        item.Marka = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The removal is recorded even when the item's Marka was no longer this
                        // one.
                        ChangeTracker.RecordRemovalFromCollectionProperties("AircraftPerfomance", item);
                    }
                }
            }
        }
    
        private void FixupAircraftUsing(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This follows the same steps as FixupAircraftPerfomance, for AircraftUsing items.
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (AircraftUsing item in e.NewItems)
                {
                    item.Marka = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // The addition is recorded under the name AircraftUsing, which matches
                        // this property.
                        ChangeTracker.RecordAdditionToCollectionProperties("AircraftUsing", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (AircraftUsing item in e.OldItems)
                {
                    // An AircraftUsing item that was reassigned to another Marka before removal
                    // keeps that reference.
                    if (ReferenceEquals(item.Marka, this))
                    {
                        item.Marka = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("AircraftUsing", item);
                    }
                }
            }
        }
    
        private void FixupMarkaAdmission(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This follows the same steps for MarkaAdmission items.
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (MarkaAdmission item in e.NewItems)
                {
                    item.Marka = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // StartTracking is called only on items whose own tracker is not yet
                            // enabled.
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MarkaAdmission", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (MarkaAdmission item in e.OldItems)
                {
                    // Only a MarkaAdmission whose Marka is still this object has its reference
                    // cleared.
                    if (ReferenceEquals(item.Marka, this))
                    {
                        item.Marka = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MarkaAdmission", item);
                    }
                }
            }
        }
    
        private void Fixuptable_11_12_2012_Other(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This follows the same steps for table_11_12_2012_Other items, recorded under that
            // property name.
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (table_11_12_2012_Other item in e.NewItems)
                {
                    item.Marka = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_11_12_2012_Other", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (table_11_12_2012_Other item in e.OldItems)
                {
                    if (ReferenceEquals(item.Marka, this))
                    {
                        // Setting item.Marka to null runs the item's own setter.
                        item.Marka = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_11_12_2012_Other", item);
                    }
                }
            }
        }
    
        private void Fixuptable_26_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This follows the same steps for table_26_2012 items.
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (table_26_2012 item in e.NewItems)
                {
                    item.Marka = this;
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
                    if (ReferenceEquals(item.Marka, this))
                    {
                        // The back-reference is cleared only when it still points to this Marka.
                        item.Marka = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_26_2012", item);
                    }
                }
            }
        }
    
        private void Fixuptable_7_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This follows the same steps for table_7_2012 items.
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (table_7_2012 item in e.NewItems)
                {
                    item.Marka = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recording happens only while this Marka's tracking is enabled; otherwise
                        // only the back-reference is set.
                        ChangeTracker.RecordAdditionToCollectionProperties("table_7_2012", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (table_7_2012 item in e.OldItems)
                {
                    if (ReferenceEquals(item.Marka, this))
                    {
                        item.Marka = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_7_2012", item);
                    }
                }
            }
        }
    
        private void Fixuptable_8_2012_VsMarks(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This follows the same steps for table_8_2012_VsMarks items, recorded under that
            // property name.
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (table_8_2012_VsMarks item in e.NewItems)
                {
                    item.Marka = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("table_8_2012_VsMarks", item);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (table_8_2012_VsMarks item in e.OldItems)
                {
                    if (ReferenceEquals(item.Marka, this))
                    {
                        item.Marka = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The removal is recorded whether or not the item's back-reference was
                        // cleared above.
                        ChangeTracker.RecordRemovalFromCollectionProperties("table_8_2012_VsMarks", item);
                    }
                }
            }
        }

        #endregion
    
        #endregion

    }

    #endregion

    
}
