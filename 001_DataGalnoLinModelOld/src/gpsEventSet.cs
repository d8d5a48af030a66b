/*
 * Serializable entity for an event set keyed by id, holding descriptive fields and three
 * references, gpsGraphRegionEvent, gpsLogicalEventType and gpsSensor, that all share the single
 * foreign key idSensor. Scalar setters raise PropertyChanged on a real change and mark the tracker
 * Modified. Each reference setter runs its own fixup, which moves this object between the related
 * objects' gpsEventSet collections, writes idSensor and records the original reference; the
 * idSensor setter in turn drops any reference whose id differs from the new key. IsDeserializing
 * turns fixup off during data contract deserialization, tracking is switched on afterwards, and a
 * move to Deleted nulls all three references.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownTypeAttribute(typeof(gpsGraphRegionEvent))]
    [KnownTypeAttribute(typeof(gpsLogicalEventType))]
    [KnownTypeAttribute(typeof(gpsSensor))]
    public class gpsEventSet : IObjectWithChangeTracker, INotifyPropertyChanged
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
                // An equal id stops here, so reassigning it raises nothing and skips the key
                // check.
                if (_id != value)
                {
                    // Key rule: with tracking on, only an Added entity may take a new id; any
                    // other tracked state throws InvalidOperationException.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new System.InvalidOperationException("The property 'id' is part of the object's key and cannot be" +
                                " changed. Changes to key properties can only be made when the object is not being tracked" +
                                " or is in the Added state.");
                    }
                    _id = value;
                    // Goes through OnPropertyChanged, so an Unchanged or Modified set becomes
                    // Modified.
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMemberAttribute()]
        public string cAbonentID
        {
            get
            {
                return _cAbonentID;
            }
            set
            {
                // Plain field with no fixup: only notification and the Modified mark.
                if (_cAbonentID != value)
                {
                    _cAbonentID = value;
                    OnPropertyChanged("cAbonentID");
                }
            }
        }
        private string _cAbonentID;
    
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
    
        /// <summary>
        /// Shared foreign key of all three references; each of the three fixups writes its own
        /// reference's id here.
        /// </summary>
        [DataMemberAttribute()]
        public string idSensor
        {
            get
            {
                return _idSensor;
            }
            set
            {
                if (_idSensor != value)
                {
                    // The old key is recorded before any reference is touched, even while
                    // deserializing.
                    ChangeTracker.RecordOriginalValue("idSensor", _idSensor);
                    // Outside deserialization, each reference whose id differs from the new key is
                    // set to null in turn, and each such assignment runs that reference's fixup
                    // before _idSensor receives the new value.
                    if (!IsDeserializing)
                    {
                        if (this.gpsGraphRegionEvent != null && this.gpsGraphRegionEvent.id != value)
                        {
                            this.gpsGraphRegionEvent = null;
                        }
                        if (this.gpsLogicalEventType != null && this.gpsLogicalEventType.id != value)
                        {
                            this.gpsLogicalEventType = null;
                        }
                        if (this.gpsSensor != null && this.gpsSensor.id != value)
                        {
                            this.gpsSensor = null;
                        }
                    }
                    _idSensor = value;
                    OnPropertyChanged("idSensor");
                }
            }
        }
        private string _idSensor;
    
        [DataMemberAttribute()]
        public string cParameter
        {
            get
            {
                return _cParameter;
            }
            set
            {
                if (_cParameter != value)
                {
                    _cParameter = value;
                    OnPropertyChanged("cParameter");
                }
            }
        }
        private string _cParameter;
    
        [DataMemberAttribute()]
        public string cDescription
        {
            get
            {
                return _cDescription;
            }
            set
            {
                if (_cDescription != value)
                {
                    _cDescription = value;
                    OnPropertyChanged("cDescription");
                }
            }
        }
        private string _cDescription;
    
        [DataMemberAttribute()]
        public Nullable<bool> lAlarm
        {
            get
            {
                return _lAlarm;
            }
            set
            {
                // Nullable flag: null and false compare as different, so switching between them
                // counts as a change.
                if (_lAlarm != value)
                {
                    _lAlarm = value;
                    OnPropertyChanged("lAlarm");
                }
            }
        }
        private Nullable<bool> _lAlarm;

        #endregion
        #region Navigation Properties

        [DataMemberAttribute()]
        public gpsGraphRegionEvent gpsGraphRegionEvent
        {
            get
            {
                return _gpsGraphRegionEvent;
            }
            set
            {
                // Reference comparison makes assigning the same object a no-op, ending any call
                // that returns here with the same object.
                if (!ReferenceEquals(_gpsGraphRegionEvent, value))
                {
                    // The old value is kept so the fixup can leave its gpsEventSet collection and
                    // record it as the original.
                    var previousValue = _gpsGraphRegionEvent;
                    _gpsGraphRegionEvent = value;
                    FixupgpsGraphRegionEvent(previousValue);
                    OnNavigationPropertyChanged("gpsGraphRegionEvent");
                }
            }
        }
        private gpsGraphRegionEvent _gpsGraphRegionEvent;

        [DataMemberAttribute()]
        public gpsLogicalEventType gpsLogicalEventType
        {
            get
            {
                return _gpsLogicalEventType;
            }
            set
            {
                // Same pattern as gpsGraphRegionEvent, with FixupgpsLogicalEventType doing the
                // relationship work.
                if (!ReferenceEquals(_gpsLogicalEventType, value))
                {
                    var previousValue = _gpsLogicalEventType;
                    _gpsLogicalEventType = value;
                    FixupgpsLogicalEventType(previousValue);
                    OnNavigationPropertyChanged("gpsLogicalEventType");
                }
            }
        }
        private gpsLogicalEventType _gpsLogicalEventType;

        [DataMemberAttribute()]
        public gpsSensor gpsSensor
        {
            get
            {
                return _gpsSensor;
            }
            set
            {
                // Same pattern again, with FixupgpsSensor doing the relationship work.
                if (!ReferenceEquals(_gpsSensor, value))
                {
                    var previousValue = _gpsSensor;
                    _gpsSensor = value;
                    FixupgpsSensor(previousValue);
                    OnNavigationPropertyChanged("gpsSensor");
                }
            }
        }
        private gpsSensor _gpsSensor;

        #endregion
        #region Change Tracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept; any other state, for example Unchanged, becomes
            // Modified.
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
        /// Leaves the tracker state unchanged; the fixup methods record reference changes.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Explicit implementation: listeners subscribe through INotifyPropertyChanged, and both
        /// notification methods raise the private event.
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
                // Built on first read with the deletion handler attached, so the setters that
                // consult it never meet null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // A replaced tracker loses the handler and the new one gains it; a null assignment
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
            // Moving to Deleted unlinks every reference through ClearNavigationProperties.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; while set, the three
        /// fixups return at once and the idSensor setter leaves the references alone.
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
            // Every deserialized set comes out tracked, so later edits are recorded and the key
            // rule in the id setter applies.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each null assignment runs its fixup with skipKeys false, so this set leaves the related
        /// objects' gpsEventSet collections and idSensor is written to null.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.gpsGraphRegionEvent = null;
            this.gpsLogicalEventType = null;
            this.gpsSensor = null;
        }

        /// <summary>
        /// skipKeys defaults to false and every call in this class leaves it so, so clearing the
        /// reference also writes null to idSensor.
        /// </summary>
        private void FixupgpsGraphRegionEvent(gpsGraphRegionEvent previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Contains checks avoid duplicates and skip removal when the other side has already
            // dropped this set.
            if (previousValue != null && previousValue.gpsEventSet.Contains(this))
            {
                previousValue.gpsEventSet.Remove(this);
            }
    
            if (gpsGraphRegionEvent != null)
            {
                if (!gpsGraphRegionEvent.gpsEventSet.Contains(this))
                {
                    gpsGraphRegionEvent.gpsEventSet.Add(this);
                }
                // The new reference's id goes through the idSensor setter, which clears each other
                // reference whose id differs.
                idSensor = gpsGraphRegionEvent.id;
            }
            else if (!skipKeys)
            {
                idSensor = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the recorded original equals the new reference, as in A to B and back to A,
                // the entry is removed; otherwise previousValue goes to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("gpsGraphRegionEvent")
                    && ((gpsGraphRegionEvent)ChangeTracker.OriginalValues["gpsGraphRegionEvent"]) == gpsGraphRegionEvent)
                {
                    ChangeTracker.OriginalValues.Remove("gpsGraphRegionEvent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("gpsGraphRegionEvent", previousValue);
                }
                // A newly attached object that is not yet tracked is started so it is tracked
                // together with this set.
                if (gpsGraphRegionEvent != null && !gpsGraphRegionEvent.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)gpsGraphRegionEvent).StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupgpsGraphRegionEvent, applied to gpsLogicalEventType and its
        /// gpsEventSet collection.
        /// </summary>
        private void FixupgpsLogicalEventType(gpsLogicalEventType previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.gpsEventSet.Contains(this))
            {
                previousValue.gpsEventSet.Remove(this);
            }
    
            if (gpsLogicalEventType != null)
            {
                if (!gpsLogicalEventType.gpsEventSet.Contains(this))
                {
                    gpsLogicalEventType.gpsEventSet.Add(this);
                }
                idSensor = gpsLogicalEventType.id;
            }
            else if (!skipKeys)
            {
                idSensor = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("gpsLogicalEventType")
                    && ((gpsLogicalEventType)ChangeTracker.OriginalValues["gpsLogicalEventType"]) == gpsLogicalEventType)
                {
                    ChangeTracker.OriginalValues.Remove("gpsLogicalEventType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("gpsLogicalEventType", previousValue);
                }
                if (gpsLogicalEventType != null && !gpsLogicalEventType.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)gpsLogicalEventType).StartTracking();
                }
            }
        }

        /// <summary>
        /// Same steps as FixupgpsGraphRegionEvent, applied to gpsSensor and its gpsEventSet
        /// collection.
        /// </summary>
        private void FixupgpsSensor(gpsSensor previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.gpsEventSet.Contains(this))
            {
                previousValue.gpsEventSet.Remove(this);
            }
    
            if (gpsSensor != null)
            {
                if (!gpsSensor.gpsEventSet.Contains(this))
                {
                    gpsSensor.gpsEventSet.Add(this);
                }
                idSensor = gpsSensor.id;
            }
            else if (!skipKeys)
            {
                idSensor = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("gpsSensor")
                    && ((gpsSensor)ChangeTracker.OriginalValues["gpsSensor"]) == gpsSensor)
                {
                    ChangeTracker.OriginalValues.Remove("gpsSensor");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("gpsSensor", previousValue);
                }
                if (gpsSensor != null && !gpsSensor.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)gpsSensor).StartTracking();
                }
            }
        }

        #endregion

    }
}
