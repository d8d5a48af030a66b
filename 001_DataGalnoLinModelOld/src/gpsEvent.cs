/*
 * Serializable entity for a GPS event that carries key and value fields, two collections of
 * BKPOFlight, one gpsPoint reference and its own change tracker. Each setter raises
 * PropertyChanged only when the value really changes. Scalar setters also mark the tracker
 * Modified, while reference setters and collection events run fixup methods that update the other
 * end of each link and the cGpsPointId key, and record originals or collection edits.
 * IsDeserializing switches fixup off during data contract deserialization, and
 * OnDeserializedMethod then turns tracking on. IsReference=true lets the serializer write the
 * two-way links to points and flights once each.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownTypeAttribute(typeof(BKPOFlight))]
    [KnownTypeAttribute(typeof(gpsPoint))]
    public class gpsEvent : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMemberAttribute()]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                // Equal strings stop here, so assigning the same id raises no event and never
                // reaches the key check.
                if (_id != value)
                {
                    // The key may change only while tracking is off or the entity is Added; a
                    // tracked Unchanged event throws on a new id, while a freshly added one
                    // accepts it.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'id' is part of the object's key and cannot be" +
                                " changed. Changes to key properties can only be made when the object is not being tracked" +
                                " or is in the Added state.");
                    }
                    _id = value;
                    // Routed through OnPropertyChanged, so an Unchanged or Modified entity ends up
                    // Modified.
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Foreign key of the gpsPoint reference; it is written directly by callers and also by
        /// FixupgpsPoint.
        /// </summary>
        [DataMemberAttribute()]
        public string cGpsPointId
        {
            get
            {
                return _cGpsPointId;
            }
            set
            {
                if (_cGpsPointId != value)
                {
                    // The old key is handed to the tracker before anything else changes, even
                    // while deserializing.
                    ChangeTracker.RecordOriginalValue("cGpsPointId", _cGpsPointId);
                    // Outside deserialization, a key that no longer matches the loaded gpsPoint
                    // drops that reference, which runs FixupgpsPoint; when FixupgpsPoint itself
                    // writes gpsPoint.id here the ids match and the reference stays.
                    if (!IsDeserializing)
                    {
                        if (this.gpsPoint != null && this.gpsPoint.id != value)
                        {
                            this.gpsPoint = null;
                        }
                    }
                    _cGpsPointId = value;
                    OnPropertyChanged("cGpsPointId");
                }
            }
        }
        private string _cGpsPointId;
    
        [DataMemberAttribute()]
        public byte nType
        {
            get
            {
                return _nType;
            }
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
    
        [DataMemberAttribute()]
        public string cSensorGraphId
        {
            get
            {
                return _cSensorGraphId;
            }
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
    
        [DataMemberAttribute()]
        public Nullable<decimal> nValue
        {
            get
            {
                return _nValue;
            }
            set
            {
                // Lifted comparison on nullable decimals: null and null count as equal, while null
                // and 0 differ and raise a change.
                if (_nValue != value)
                {
                    _nValue = value;
                    OnPropertyChanged("nValue");
                }
            }
        }
        private Nullable<decimal> _nValue;
    
        [DataMemberAttribute()]
        public string IdGpsGRE
        {
            get
            {
                return _idGpsGRE;
            }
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
    
        [DataMemberAttribute()]
        public string TextValue
        {
            get
            {
                return _textValue;
            }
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

        #endregion
        #region Navigation Properties

        [DataMemberAttribute()]
        public TrackableCollection<BKPOFlight> BKPOFlight
        {
            get
            {
                // Created on first access so callers never see null, with the fixup handler
                // attached from the start so every later add and removal is handled.
                if (_bKPOFlight == null)
                {
                    _bKPOFlight = new TrackableCollection<BKPOFlight>();
                    _bKPOFlight.CollectionChanged += FixupBKPOFlight;
                }
                return _bKPOFlight;
            }
            set
            {
                if (!ReferenceEquals(_bKPOFlight, value))
                {
                    // Replacing the whole collection is refused while tracking is on, because a
                    // swap records nothing in the tracker for the items involved.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }

                    // The handler moves from the old collection to the new one so only the current
                    // collection drives fixup; null is accepted and the getter creates an empty
                    // collection on the next read.
                    if (_bKPOFlight != null)
                    {
                        _bKPOFlight.CollectionChanged -= FixupBKPOFlight;
                    }
                    _bKPOFlight = value;
                    if (_bKPOFlight != null)
                    {
                        _bKPOFlight.CollectionChanged += FixupBKPOFlight;
                    }
                    // Notifies listeners but leaves the tracker state alone, unlike scalar
                    // changes.
                    OnNavigationPropertyChanged("BKPOFlight");
                }
            }
        }
        private TrackableCollection<BKPOFlight> _bKPOFlight;

        /// <summary>
        /// A second, separate link to BKPOFlight, fixed up through each flight's gpsEvent1 instead
        /// of gpsEvent; its getter and setter follow the same rules as BKPOFlight.
        /// </summary>
        [DataMemberAttribute()]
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

        [DataMemberAttribute()]
        public gpsPoint gpsPoint
        {
            get
            {
                return _gpsPoint;
            }
            set
            {
                // Reference comparison makes assigning the same object a no-op, which also ends
                // any call that comes back here with the same point.
                if (!ReferenceEquals(_gpsPoint, value))
                {
                    // The old value is kept so FixupgpsPoint can detach this event from its former
                    // point and record it as the original.
                    var previousValue = _gpsPoint;
                    _gpsPoint = value;
                    FixupgpsPoint(previousValue);
                    OnNavigationPropertyChanged("gpsPoint");
                }
            }
        }
        private gpsPoint _gpsPoint;
    
        #endregion
        #region Change Tracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are left as they are so a new or deleted entity keeps its state;
            // for example Unchanged becomes Modified, while Added stays Added.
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
        /// Relationship changes are recorded by the fixup methods, so this only notifies listeners.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit implementation: listeners subscribe through the INotifyPropertyChanged
        /// interface, and both notification methods raise the private event.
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
        private ObjectChangeTracker _changeTracker;
    
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first read with the deletion handler attached, so setters that
                // consult the tracker never meet null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // On replacement the deletion handler moves to the new tracker; a null assignment
                // is accepted and the getter builds a fresh tracker on the next read.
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
            // Moving to Deleted unlinks this event from its related objects.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; while set, every fixup
        /// returns at once and the cGpsPointId setter keeps gpsPoint, so incoming member values are
        /// neither pushed to related objects nor recorded as changes.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Every deserialized event comes out tracked, which also puts its key under the rule
            // in the id setter.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Setting gpsPoint to null runs FixupgpsPoint, which removes this event from the point's
        /// gpsEvent collection; the two flight collections are emptied with Clear.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            BKPOFlight.Clear();
            BKPOFlight1.Clear();
            this.gpsPoint = null;
        }

        /// <summary>
        /// Keeps both ends of the gpsPoint link in step: it leaves the old point's collection,
        /// joins the new one and copies the new point's id into cGpsPointId.
        /// </summary>
        private void FixupgpsPoint(gpsPoint previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Contains checks avoid a duplicate entry and skip removal when the other side has
            // already dropped this event.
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
                // When gpsPoint becomes null, cGpsPointId keeps its current value.
                cGpsPointId = gpsPoint.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original equals the new reference, as in A to B and back to A,
                // the entry is removed so no pending change remains for the reference; otherwise
                // previousValue goes to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("gpsPoint")
                    && ((gpsPoint)ChangeTracker.OriginalValues["gpsPoint"]) == gpsPoint)
                {
                    ChangeTracker.OriginalValues.Remove("gpsPoint");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("gpsPoint", previousValue);
                }
                // A newly attached point that is not yet tracked is started so it is tracked
                // together with this event.
                if (gpsPoint != null && !gpsPoint.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)gpsPoint).StartTracking();
                }
            }
        }

        /// <summary>
        /// Mirrors edits of the BKPOFlight collection onto each flight's gpsEvent reference and,
        /// while tracking, into this event's tracker.
        /// </summary>
        private void FixupBKPOFlight(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (BKPOFlight item in e.NewItems)
                {
                    // Each added flight points back at this event; an untracked flight is started
                    // before its addition is recorded.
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
                    // A removed flight is unlinked only if it still points here, so a flight
                    // already moved to another event keeps its new owner.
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
        /// Same steps as FixupBKPOFlight, but for BKPOFlight1: it sets each flight's gpsEvent1 and
        /// records edits under the name "BKPOFlight1".
        /// </summary>
        private void FixupBKPOFlight1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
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

        #endregion

    }
}
