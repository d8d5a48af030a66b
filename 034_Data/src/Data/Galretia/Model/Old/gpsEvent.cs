/*
 * Holds one event record as a serializable entity that tracks its own changes and keeps both ends
 * of its links consistent. Each scalar setter raises PropertyChanged and moves the tracker to
 * Modified unless it is Added or Deleted. The key id can change only while tracking is off or the
 * state is Added. The single gpsPoint link and the four collections of BKPOFlight and
 * TklFlightArea run fixup code that sets the reverse reference on the other object, copies the
 * point's id into cGpsPointId, starts tracking on newly linked objects, and records original
 * values, additions and removals. Fixup is skipped while a data contract deserialization is
 * running, tracking is switched on when it finishes, and moving the tracker to Deleted empties
 * every link.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference=true makes the data contract serializer write a shared object once and refer
    /// back to it. The links here point both ways (an item's gpsEvent points back to this event),
    /// so this setting is needed. The KnownType list names the types those links carry.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(gpsEvent))]
    [KnownType(typeof(BKPOFlight))]
    [KnownType(typeof(gpsPoint))]
    [KnownType(typeof(TklFlightArea))]
    public class gpsEvent: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties,,

        [DataMember]
        public string id
        {
            get { return _id;                    }
            // Assigning an equal string (compared by value) does nothing and raises nothing.
            // Otherwise the key is frozen once tracking is on, unless the entity is still Added.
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

        [DataMember]
        public string cGpsPointId
        {
            get { return _cGpsPointId;                    }
            // The old foreign key is handed to the tracker before it is overwritten. Outside
            // deserialization, a linked gpsPoint whose id differs is dropped so that key and
            // reference never disagree. For example, if gpsPoint.id is "A" and you set "B",
            // gpsPoint becomes null, and FixupgpsPoint then removes this event from A's gpsEvent
            // collection.
            set
            {
                if (_cGpsPointId != value)
                {
                    ChangeTracker.RecordOriginalValue("cGpsPointId", _cGpsPointId);
                    if (!IsDeserializing)
                    {
                        if (gpsPoint != null && gpsPoint.id != value)
                        {
                            gpsPoint = null;
                        }
                    }
                    _cGpsPointId = value;
                    OnPropertyChanged("cGpsPointId");
                }
            }
        }
        private string _cGpsPointId;

        [DataMember]
        public byte nType
        {
            get { return _nType;                    }
            set
            {
                if (_nType != value)
                {
                    _nType = value;
                    OnPropertyChanged("nType");
                }
            }
        }
        private byte _nType;

        [DataMember]
        public string cSensorGraphId
        {
            get { return _cSensorGraphId;                    }
            set
            {
                if (_cSensorGraphId != value)
                {
                    _cSensorGraphId = value;
                    OnPropertyChanged("cSensorGraphId");
                }
            }
        }
        private string _cSensorGraphId;

        /// <summary>
        /// The lifted != on decimal? treats null and null as equal, so assigning null twice raises
        /// only one change. Null and 0 count as different.
        /// </summary>
        [DataMember]
        public decimal? nValue
        {
            get { return _nValue;                    }
            set
            {
                if (_nValue != value)
                {
                    _nValue = value;
                    OnPropertyChanged("nValue");
                }
            }
        }
        private decimal? _nValue;

        [DataMember]
        public string TextValue
        {
            get { return _textValue;                    }
            set
            {
                if (_textValue != value)
                {
                    _textValue = value;
                    OnPropertyChanged("TextValue");
                }
            }
        }
        private string _textValue;

        [DataMember]
        public string IdGpsGRE
        {
            get { return _idGpsGRE;                    }
            set
            {
                if (_idGpsGRE != value)
                {
                    _idGpsGRE = value;
                    OnPropertyChanged("IdGpsGRE");
                }
            }
        }
        private string _idGpsGRE;
        #endregion
        #region Navigation Properties

        [DataMember]
        public TrackableCollection<BKPOFlight> BKPOFlight
        {
            // The collection is created on first read and wired to FixupBKPOFlight. The getter
            // therefore never returns null, and every change made through it updates the item's
            // gpsEvent.
            get
            {
                if (_bKPOFlight == null)
                {
                    _bKPOFlight = new TrackableCollection<BKPOFlight>();
                    _bKPOFlight.CollectionChanged += FixupBKPOFlight;
                }
                return _bKPOFlight;
            }
            // Replacing the whole collection throws while tracking is on. When tracking is off,
            // the handler moves from the old instance to the new one, so the old collection no
            // longer drives fixup. Items already inside the assigned collection raise no
            // CollectionChanged, so their gpsEvent is left as it was. Assigning null is allowed,
            // and the next read then builds a fresh empty collection.
            set
            {
                if (!ReferenceEquals(_bKPOFlight, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_bKPOFlight != null)
                    {
                        _bKPOFlight.CollectionChanged -= FixupBKPOFlight;
                    }
                    _bKPOFlight = value;
                    if (_bKPOFlight != null)
                    {
                        _bKPOFlight.CollectionChanged += FixupBKPOFlight;
                    }
                    OnNavigationPropertyChanged("BKPOFlight");
                }
            }
        }
        private TrackableCollection<BKPOFlight> _bKPOFlight;

        /// <summary>
        /// This is a second, separate association to BKPOFlight. Its fixup sets item.gpsEvent1
        /// rather than gpsEvent and records changes under the name "BKPOFlight1", so the two
        /// collections never share tracker entries.
        /// </summary>
        [DataMember]
        public TrackableCollection<BKPOFlight> BKPOFlight1
        {
            get
            {
                if (_bKPOFlight1 == null)
                {
                    _bKPOFlight1 = new TrackableCollection<BKPOFlight>();
                    _bKPOFlight1.CollectionChanged += FixupBKPOFlight1;
                }
                return _bKPOFlight1;
            }
            set
            {
                if (!ReferenceEquals(_bKPOFlight1, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_bKPOFlight1 != null)
                    {
                        _bKPOFlight1.CollectionChanged -= FixupBKPOFlight1;
                    }
                    _bKPOFlight1 = value;
                    if (_bKPOFlight1 != null)
                    {
                        _bKPOFlight1.CollectionChanged += FixupBKPOFlight1;
                    }
                    OnNavigationPropertyChanged("BKPOFlight1");
                }
            }
        }
        private TrackableCollection<BKPOFlight> _bKPOFlight1;

        [DataMember]
        public gpsPoint gpsPoint
        {
            get { return _gpsPoint; }
            // ReferenceEquals ignores any Equals override, so assigning another instance with the
            // same id still runs fixup. The previous value is captured before the field changes
            // because FixupgpsPoint needs it to detach from the old point and to record the
            // original.
            set
            {
                if (!ReferenceEquals(_gpsPoint, value))
                {
                    var previousValue = _gpsPoint;
                    _gpsPoint = value;
                    FixupgpsPoint(previousValue);
                    OnNavigationPropertyChanged("gpsPoint");
                }
            }
        }
        private gpsPoint _gpsPoint;

        /// <summary>
        /// This collection follows the same lazy-create and swap rules as BKPOFlight. Its fixup
        /// sets item.gpsEvent on the TklFlightArea side.
        /// </summary>
        [DataMember]
        public TrackableCollection<TklFlightArea> TklFlightArea
        {
            get
            {
                if (_tklFlightArea == null)
                {
                    _tklFlightArea = new TrackableCollection<TklFlightArea>();
                    _tklFlightArea.CollectionChanged += FixupTklFlightArea;
                }
                return _tklFlightArea;
            }
            set
            {
                if (!ReferenceEquals(_tklFlightArea, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_tklFlightArea != null)
                    {
                        _tklFlightArea.CollectionChanged -= FixupTklFlightArea;
                    }
                    _tklFlightArea = value;
                    if (_tklFlightArea != null)
                    {
                        _tklFlightArea.CollectionChanged += FixupTklFlightArea;
                    }
                    OnNavigationPropertyChanged("TklFlightArea");
                }
            }
        }
        private TrackableCollection<TklFlightArea> _tklFlightArea;

        /// <summary>
        /// This is a second association to TklFlightArea. Its fixup sets item.gpsEvent1 and records
        /// changes under "TklFlightArea1".
        /// </summary>
        [DataMember]
        public TrackableCollection<TklFlightArea> TklFlightArea1
        {
            get
            {
                if (_tklFlightArea1 == null)
                {
                    _tklFlightArea1 = new TrackableCollection<TklFlightArea>();
                    _tklFlightArea1.CollectionChanged += FixupTklFlightArea1;
                }
                return _tklFlightArea1;
            }
            set
            {
                if (!ReferenceEquals(_tklFlightArea1, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_tklFlightArea1 != null)
                    {
                        _tklFlightArea1.CollectionChanged -= FixupTklFlightArea1;
                    }
                    _tklFlightArea1 = value;
                    if (_tklFlightArea1 != null)
                    {
                        _tklFlightArea1.CollectionChanged += FixupTklFlightArea1;
                    }
                    OnNavigationPropertyChanged("TklFlightArea1");
                }
            }
        }
        private TrackableCollection<TklFlightArea> _tklFlightArea1;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// Only the scalar setters call this. Added and Deleted keep their state, and any other
        /// state becomes Modified, whether or not tracking is enabled. Reading ChangeTracker here
        /// creates the tracker if none exists yet.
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
        /// Navigation changes only notify listeners and leave the state alone. Link changes reach
        /// the tracker through the fixup methods instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The event is implemented explicitly, so subscribers must go through
        /// INotifyPropertyChanged. Both raise methods invoke the private backing event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first read, so this getter never returns null. Because it
            // is a DataMember, the tracker travels with the entity, and the setter rewires the
            // Deleted handler onto whichever instance is assigned. Assigning null leaves no
            // tracker until the next read creates one.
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
        /// A move to Deleted strips every link, so a deleted event no longer appears in any related
        /// object's collection or reference. Other state changes are ignored.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// This is true only between the OnDeserializing and OnDeserialized callbacks. While it is
        /// set, all fixups and the key check in cGpsPointId are skipped, and Equals falls back to
        /// reference identity.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Once the graph has been read, tracking is switched on. From then on, key changes,
            // collection swaps and link changes on a deserialized entity are checked and recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// Reading each collection property here creates an empty one if it was null. Setting
        /// gpsPoint to null runs FixupgpsPoint, which removes this event from the old point's
        /// gpsEvent collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            BKPOFlight.Clear();
            BKPOFlight1.Clear();
            gpsPoint = null;
            TklFlightArea.Clear();
            TklFlightArea1.Clear();
        }
    
        /// <summary>
        /// The steps run in order: detach from the old point, attach to the new one, copy its id,
        /// then update the tracker. Copying the id re-enters the cGpsPointId setter, which sees
        /// matching ids and keeps the reference. Setting the link to null leaves cGpsPointId
        /// unchanged.
        /// </summary>
        private void FixupgpsPoint(gpsPoint previousValue)
        {
            if(IsDeserializing)
            {
                return;
            }
    
            // The Contains checks mean that running this again for the same pair neither adds this
            // event twice nor removes it twice.
            if (previousValue != null && previousValue.gpsEvent.Contains(this))
            {
                previousValue.gpsEvent.Remove(this);
            }
    
            if (gpsPoint != null)
            {
                if (!gpsPoint.gpsEvent.Contains(this))
                {
                    gpsPoint.gpsEvent.Add(this);
                }
                cGpsPointId = gpsPoint.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The == here compares references. Suppose the original point is A. Setting B
                // finds no entry, so A is recorded. Setting A again finds an entry equal to A and
                // deletes it, so the round trip A to B to A leaves no recorded original. Any other
                // case passes previousValue to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("gpsPoint")
                    && (ChangeTracker.OriginalValues["gpsPoint"] == gpsPoint))
                {
                    ChangeTracker.OriginalValues.Remove("gpsPoint");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("gpsPoint", previousValue);
                }
                // A newly linked point joins tracking only when this event is tracked, so the
                // whole linked graph is tracked together.
                if (gpsPoint != null && !gpsPoint.ChangeTracker.ChangeTrackingEnabled)
                {
                    gpsPoint.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Move only reorders and never changes membership, so it is ignored. Added items get
        /// gpsEvent pointed here and, when this entity is tracked, start tracking and are recorded
        /// as additions. Removed items lose the back-reference only if it still points here, so an
        /// item already reassigned to another event keeps its new owner. Removals are recorded only
        /// while tracking is on.
        /// </summary>
        private void FixupBKPOFlight(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (BKPOFlight item in e.NewItems)
                {
                    item.gpsEvent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {                        
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                       
                        ChangeTracker.RecordAdditionToCollectionProperties("BKPOFlight", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (BKPOFlight item in e.OldItems)
                {
                    if (ReferenceEquals(item.gpsEvent, this))
                    {
                        item.gpsEvent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("BKPOFlight", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// This is the same procedure as FixupBKPOFlight, but it works on item.gpsEvent1 and the
        /// "BKPOFlight1" tracker entries.
        /// </summary>
        private void FixupBKPOFlight1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (BKPOFlight item in e.NewItems)
                {
                    item.gpsEvent1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {                        
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                       
                        ChangeTracker.RecordAdditionToCollectionProperties("BKPOFlight1", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (BKPOFlight item in e.OldItems)
                {
                    if (ReferenceEquals(item.gpsEvent1, this))
                    {
                        item.gpsEvent1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("BKPOFlight1", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// This is the same procedure as FixupBKPOFlight, applied to TklFlightArea items and their
        /// gpsEvent reference.
        /// </summary>
        private void FixupTklFlightArea(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (TklFlightArea item in e.NewItems)
                {
                    item.gpsEvent = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {                        
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                       
                        ChangeTracker.RecordAdditionToCollectionProperties("TklFlightArea", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TklFlightArea item in e.OldItems)
                {
                    if (ReferenceEquals(item.gpsEvent, this))
                    {
                        item.gpsEvent = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TklFlightArea", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// This is the same procedure again, for TklFlightArea items through gpsEvent1 and the
        /// "TklFlightArea1" entries.
        /// </summary>
        private void FixupTklFlightArea1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (TklFlightArea item in e.NewItems)
                {
                    item.gpsEvent1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {                        
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ((IObjectWithChangeTracker)item).StartTracking();
                        }
                       
                        ChangeTracker.RecordAdditionToCollectionProperties("TklFlightArea1", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (TklFlightArea item in e.OldItems)
                {
                    if (ReferenceEquals(item.gpsEvent1, this))
                    {
                        item.gpsEvent1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TklFlightArea1", item);
                    }
                }
            }
        }

        #endregion
    
        /// <summary>
        /// Two events are equal when this id is non-null and matches the other's id in an ordinal
        /// string comparison. For example, two separate instances with id "E1" are equal. The
        /// method falls back to reference identity when obj is not a gpsEvent, during
        /// deserialization, or when this id is null.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as gpsEvent;
            if (other == null || IsDeserializing)
                return base.Equals(obj);
            if (this.id == null)
              return base.Equals(obj);
            return this.id.Equals(other.id);
        }
    
        /// <summary>
        /// The hash follows Equals: it uses the id's hash when id is set and object identity
        /// otherwise. An entry in a hash-based collection is found by the id it had when it was
        /// added.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.id == null)
              return base.GetHashCode();
            return this.id.GetHashCode();
        }
    }
}
