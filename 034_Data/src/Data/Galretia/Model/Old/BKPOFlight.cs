/*
 * Holds one flight record as a self-tracking entity that keeps its own change state and links to
 * two gpsEvent objects, a begin event and an end event. Scalar setters raise PropertyChanged only
 * on a real change and mark the tracker Modified. The two foreign-key strings and the two
 * navigation references are kept in step in both directions. The key setters drop a reference
 * whose id no longer matches, and the navigation setters run a fixup that moves this flight
 * between the events' BKPOFlight or BKPOFlight1 collections, copies the event id into the key and
 * records the previous reference. While the serializer fills the object, IsDeserializing
 * suppresses that syncing; afterwards tracking is switched on.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference keeps object identity in the serialized graph, so the back-references from each
    /// gpsEvent collection to this flight do not recurse endlessly.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(BKPOFlight))]
    [KnownType(typeof(gpsEvent))]
    public class BKPOFlight : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                // Assigning the same value returns early, so no notification is raised and the
                // state does not become Modified.
                if (_id != value)
                {
                    // The key may change only while tracking is off or the entity is Added; a
                    // tracked Unchanged or Modified flight throws here.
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
        public Nullable<System.DateTime> dDate
        {
            get { return _dDate; }
            set
            {
                // The nullable comparison treats null and a date as different, so clearing the
                // date counts as a change.
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        private Nullable<System.DateTime> _dDate;
    
        [DataMember]
        public string id_plane
        {
            get { return _id_plane; }
            set
            {
                if (_id_plane != value)
                {
                    _id_plane = value;
                    OnPropertyChanged("id_plane");
                }
            }
        }
        private string _id_plane;
    
        [DataMember]
        public string id_pilot
        {
            get { return _id_pilot; }
            set
            {
                if (_id_pilot != value)
                {
                    _id_pilot = value;
                    OnPropertyChanged("id_pilot");
                }
            }
        }
        private string _id_pilot;
    
        [DataMember]
        public string cComment
        {
            get { return _cComment; }
            set
            {
                if (_cComment != value)
                {
                    _cComment = value;
                    OnPropertyChanged("cComment");
                }
            }
        }
        private string _cComment;
    
        [DataMember]
        public string id_fplan
        {
            get { return _id_fplan; }
            set
            {
                if (_id_fplan != value)
                {
                    _id_fplan = value;
                    OnPropertyChanged("id_fplan");
                }
            }
        }
        private string _id_fplan;
    
        [DataMember]
        public Nullable<int> nLength
        {
            get { return _nLength; }
            set
            {
                if (_nLength != value)
                {
                    _nLength = value;
                    OnPropertyChanged("nLength");
                }
            }
        }
        private Nullable<int> _nLength;
    
        [DataMember]
        public Nullable<int> nTime
        {
            get { return _nTime; }
            set
            {
                if (_nTime != value)
                {
                    _nTime = value;
                    OnPropertyChanged("nTime");
                }
            }
        }
        private Nullable<int> _nTime;
    
        [DataMember]
        public bool lAct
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
        private bool _lAct;
    
        [DataMember]
        public string id_evbegin
        {
            get { return _id_evbegin; }
            set
            {
                if (_id_evbegin != value)
                {
                    // The previous key is passed to the tracker before it is overwritten.
                    ChangeTracker.RecordOriginalValue("id_evbegin", _id_evbegin);
                    // During deserialization the reference is left alone, because the serializer
                    // may set the key and the reference in either order.
                    if (!IsDeserializing)
                    {
                        // If the id is set to "B" while gpsEvent.id is "A", clearing gpsEvent runs
                        // the fixup, which sets id_evbegin to null through this setter; the
                        // assignment that follows then writes "B" over it.
                        if (gpsEvent != null && gpsEvent.id != value)
                        {
                            gpsEvent = null;
                        }
                    }
                    _id_evbegin = value;
                    OnPropertyChanged("id_evbegin");
                }
            }
        }
        private string _id_evbegin;
    
        [DataMember]
        public string id_evend
        {
            get { return _id_evend; }
            set
            {
                if (_id_evend != value)
                {
                    // Same pattern as id_evbegin, applied to the end event and gpsEvent1.
                    ChangeTracker.RecordOriginalValue("id_evend", _id_evend);
                    if (!IsDeserializing)
                    {
                        if (gpsEvent1 != null && gpsEvent1.id != value)
                        {
                            gpsEvent1 = null;
                        }
                    }
                    _id_evend = value;
                    OnPropertyChanged("id_evend");
                }
            }
        }
        private string _id_evend;

        /// <summary>
        /// Returns true if both objects are of the same type and have the same primary key value.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A non-flight or null argument, or an object still being deserialized whose id may
            // not be set yet, falls back to reference equality.
            var other = obj as BKPOFlight;
            if (other == null || this.IsDeserializing)
                return base.Equals(obj);
            // A flight without a key equals only itself; two flights with the same non-null id are
            // equal even if they are different instances.
            if (this.id == null)
                return base.Equals(obj);
            return this.id.Equals(other.id);
        }

        /// <summary>
        /// The hash follows id, so it stays stable only while id does; a keyless flight uses the
        /// reference hash, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (id == null)
                return base.GetHashCode();
            return this.id.GetHashCode();
        }

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public gpsEvent gpsEvent
        {
            get { return _gpsEvent; }
            set
            {
                // Reference comparison means that assigning another instance with the same key
                // still counts as a change and runs the fixup.
                if (!ReferenceEquals(_gpsEvent, value))
                {
                    // The previous reference is kept so the fixup can remove this flight from its
                    // collection.
                    var previousValue = _gpsEvent;
                    _gpsEvent = value;
                    FixupgpsEvent(previousValue);
                    // Unlike OnPropertyChanged this leaves the tracker state alone; the key
                    // assignment inside the fixup is what marks the flight Modified.
                    OnNavigationPropertyChanged("gpsEvent");
                }
            }
        }
        private gpsEvent _gpsEvent;
    
        [DataMember]
        public gpsEvent gpsEvent1
        {
            get { return _gpsEvent1; }
            set
            {
                if (!ReferenceEquals(_gpsEvent1, value))
                {
                    var previousValue = _gpsEvent1;
                    _gpsEvent1 = value;
                    FixupgpsEvent1(previousValue);
                    OnNavigationPropertyChanged("gpsEvent1");
                }
            }
        }
        private gpsEvent _gpsEvent1;

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are, so a new or deleted flight is not turned
            // into Modified by an edit.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation: handlers can subscribe only through an INotifyPropertyChanged
        /// reference.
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
            get
            {
                // The tracker is created lazily on first access and subscribed at once, so a later
                // move to Deleted always reaches HandleObjectStateChanging.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker, as the serializer may do, moves the subscription from the
                // old instance to the new one.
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
            // Nulling both references runs each fixup, which removes this flight from the events'
            // collections and clears both keys.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        protected bool IsDeserializing { get; private set; }
    
        [System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before members are read, so the setters and fixups skip their syncing while the
            // graph is rebuilt.
            IsDeserializing = true;
        }
    
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only after the whole object has been read.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            gpsEvent = null;
            gpsEvent1 = null;
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// With skipKeys true, clearing the reference leaves id_evbegin untouched; the calls here
        /// use the default false.
        /// </summary>
        private void FixupgpsEvent(gpsEvent previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Detach from the old event first so it no longer lists this flight.
            if (previousValue != null && previousValue.BKPOFlight.Contains(this))
            {
                previousValue.BKPOFlight.Remove(this);
            }
    
            if (gpsEvent != null)
            {
                // The Contains guard keeps the flight from being listed twice in the event's
                // collection.
                if (!gpsEvent.BKPOFlight.Contains(this))
                {
                    gpsEvent.BKPOFlight.Add(this);
                }
                // This re-enters the id_evbegin setter; the ids now match, so that setter keeps
                // the reference.
                id_evbegin = gpsEvent.id;
            }
            else if (!skipKeys)
            {
                id_evbegin = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Setting the reference back to the value already stored as original removes the
                // entry. For example, A to B stores A, and B back to A finds A and deletes the
                // entry.
                if (ChangeTracker.OriginalValues.ContainsKey("gpsEvent")
                    && (ChangeTracker.OriginalValues["gpsEvent"] == gpsEvent))
                {
                    ChangeTracker.OriginalValues.Remove("gpsEvent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("gpsEvent", previousValue);
                }
                // An attached event that is not tracked yet is put under tracking as well.
                if (gpsEvent != null && !gpsEvent.ChangeTracker.ChangeTrackingEnabled)
                {
                    gpsEvent.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupgpsEvent for the end event, using BKPOFlight1 and id_evend.
        /// </summary>
        private void FixupgpsEvent1(gpsEvent previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.BKPOFlight1.Contains(this))
            {
                previousValue.BKPOFlight1.Remove(this);
            }
    
            if (gpsEvent1 != null)
            {
                if (!gpsEvent1.BKPOFlight1.Contains(this))
                {
                    gpsEvent1.BKPOFlight1.Add(this);
                }
                // This re-enters the id_evend setter; the ids now match, so that setter keeps the
                // reference.
                id_evend = gpsEvent1.id;
            }
            else if (!skipKeys)
            {
                id_evend = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("gpsEvent1")
                    && (ChangeTracker.OriginalValues["gpsEvent1"] == gpsEvent1))
                {
                    ChangeTracker.OriginalValues.Remove("gpsEvent1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("gpsEvent1", previousValue);
                }
                if (gpsEvent1 != null && !gpsEvent1.ChangeTracker.ChangeTrackingEnabled)
                {
                    gpsEvent1.StartTracking();
                }
            }
        }

        #endregion
    }
}
