/*
 * Holds one hourly weather record for a station and keeps it in step with a change tracker. Each
 * primitive setter ignores a write of an equal value; otherwise it stores the value and calls
 * OnPropertyChanged, which marks the tracker Modified unless the record is Added or Deleted, and
 * then raises PropertyChanged. The Meteostation reference and the MeteostationId key are kept
 * consistent both ways. Setting the station copies its id through FixupMeteostation, and setting a
 * different id drops a station that no longer matches. The record also listens to its station's
 * tracker, so deleting the station marks this record deleted. The serialization callbacks suspend
 * the id and original-value fixup while data is read, and turn tracking on once reading ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using Torsalin.Common;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// IsReference=true makes the serializer write shared objects once and keep cycles. A station
    /// referenced by many hourly records therefore comes back as a single instance, and the
    /// reference equality checks in the setters and fixup depend on that.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(MeteoHourly))]
    [KnownType(typeof(Meteostation))]
    public class MeteoHourly: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public global::System.Guid MeteoHourlyId
        {
            get
            {
                return _meteoHourlyId;
            }
            set
            {
                if (_meteoHourlyId != value)
                {
                    // A key change is refused once tracking is on, unless the record is still
                    // Added. For example, with tracking enabled and State Modified, assigning a
                    // new Guid throws and the old id stays. With tracking off, any id can be
                    // written. The ChangeTracker getter creates a tracker on demand, so this check
                    // never sees null.
                    if(ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "MeteoHourlyId" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    _meteoHourlyId = value;
                    OnPropertyChanged("MeteoHourlyId");
                }
            }
        }
        private global::System.Guid _meteoHourlyId;
    
        [DataMember]
        public global::System.Guid MeteostationId
        {
            get
            {
                return _meteostationId;
            }
            set
            {
                if (_meteostationId != value)
                {
                    // The old key value is handed to the tracker before the field changes, and
                    // this happens even while deserializing.
                    ChangeTracker.RecordOriginalValue("MeteostationId", _meteostationId);
                    // Outside deserialization, a station whose own id disagrees with the new value
                    // is detached, so the reference never contradicts the key. When
                    // FixupMeteostation writes this property, it passes the station's own id, so
                    // the check finds a match and the station stays.
                    if (!IsDeserializing)
                    {
                        if (Meteostation != null && Meteostation.MeteostationId != value)
                        {
                            Meteostation = null;
                        }
                    }
                    _meteostationId = value;
                    OnPropertyChanged("MeteostationId");
                }
            }
        }
        private global::System.Guid _meteostationId;
    
        /// <summary>
        /// DateUTC and DateLocal are stored independently. Neither setter derives the other, so a
        /// caller that changes one must set the other itself.
        /// </summary>
        [DataMember]
        public global::System.DateTime DateUTC
        {
            get
            {
                return _dateUTC;
            }
            set
            {
                if (_dateUTC != value)
                {
                    _dateUTC = value;
                    OnPropertyChanged("DateUTC");
                }
            }
        }
        private global::System.DateTime _dateUTC;
    
        [DataMember]
        public global::System.DateTime DateLocal
        {
            get
            {
                return _dateLocal;
            }
            set
            {
                if (_dateLocal != value)
                {
                    _dateLocal = value;
                    OnPropertyChanged("DateLocal");
                }
            }
        }
        private global::System.DateTime _dateLocal;
    
        [DataMember]
        public Nullable<global::System.Double> Temperature
        {
            get
            {
                return _temperature;
            }
            set
            {
                // Nullable comparison is lifted. Null to null counts as equal and raises nothing,
                // while null to 0.0 counts as a change and raises the event. NaN never equals NaN,
                // so writing NaN over NaN raises the event every time.
                if (_temperature != value)
                {
                    _temperature = value;
                    OnPropertyChanged("Temperature");
                }
            }
        }
        private Nullable<global::System.Double> _temperature;
    
        /// <summary>
        /// No setter links a reading to its Measured flag. Temperature and TemperatureMeasured, and
        /// likewise DewPoint and DewPointMeasured, can disagree unless callers keep them in step.
        /// </summary>
        [DataMember]
        public Nullable<global::System.Boolean> TemperatureMeasured
        {
            get
            {
                return _temperatureMeasured;
            }
            set
            {
                if (_temperatureMeasured != value)
                {
                    _temperatureMeasured = value;
                    OnPropertyChanged("TemperatureMeasured");
                }
            }
        }
        private Nullable<global::System.Boolean> _temperatureMeasured;
    
        [DataMember]
        public Nullable<global::System.Double> DewPoint
        {
            get
            {
                return _dewPoint;
            }
            set
            {
                if (_dewPoint != value)
                {
                    _dewPoint = value;
                    OnPropertyChanged("DewPoint");
                }
            }
        }
        private Nullable<global::System.Double> _dewPoint;
    
        [DataMember]
        public Nullable<global::System.Boolean> DewPointMeasured
        {
            get
            {
                return _dewPointMeasured;
            }
            set
            {
                if (_dewPointMeasured != value)
                {
                    _dewPointMeasured = value;
                    OnPropertyChanged("DewPointMeasured");
                }
            }
        }
        private Nullable<global::System.Boolean> _dewPointMeasured;
    
        [DataMember]
        public Nullable<global::System.Boolean> IsForecast
        {
            get
            {
                return _isForecast;
            }
            set
            {
                if (_isForecast != value)
                {
                    _isForecast = value;
                    OnPropertyChanged("IsForecast");
                }
            }
        }
        private Nullable<global::System.Boolean> _isForecast;
    
        [DataMember]
        public Nullable<global::System.Boolean> IsPrecipitation
        {
            get
            {
                return _isPrecipitation;
            }
            set
            {
                if (_isPrecipitation != value)
                {
                    _isPrecipitation = value;
                    OnPropertyChanged("IsPrecipitation");
                }
            }
        }
        private Nullable<global::System.Boolean> _isPrecipitation;
    
        [DataMember]
        public Nullable<global::System.Boolean> IsSmoke
        {
            get
            {
                return _isSmoke;
            }
            set
            {
                if (_isSmoke != value)
                {
                    _isSmoke = value;
                    OnPropertyChanged("IsSmoke");
                }
            }
        }
        private Nullable<global::System.Boolean> _isSmoke;
    
        [DataMember]
        public Nullable<global::System.Double> Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    OnPropertyChanged("Visibility");
                }
            }
        }
        private Nullable<global::System.Double> _visibility;
    
        /// <summary>
        /// No range is checked on the wind fields. Any Int32 or null is stored as given.
        /// </summary>
        [DataMember]
        public Nullable<global::System.Int32> WindDirection
        {
            get
            {
                return _windDirection;
            }
            set
            {
                if (_windDirection != value)
                {
                    _windDirection = value;
                    OnPropertyChanged("WindDirection");
                }
            }
        }
        private Nullable<global::System.Int32> _windDirection;
    
        [DataMember]
        public Nullable<global::System.Int32> WindSpeed
        {
            get
            {
                return _windSpeed;
            }
            set
            {
                if (_windSpeed != value)
                {
                    _windSpeed = value;
                    OnPropertyChanged("WindSpeed");
                }
            }
        }
        private Nullable<global::System.Int32> _windSpeed;
    
        [DataMember]
        public Nullable<global::System.Int32> WindGust
        {
            get
            {
                return _windGust;
            }
            set
            {
                if (_windGust != value)
                {
                    _windGust = value;
                    OnPropertyChanged("WindGust");
                }
            }
        }
        private Nullable<global::System.Int32> _windGust;

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public Meteostation Meteostation
        {
            get { return _meteostation; }
            set
            {
                // The comparison is by reference, not by Equals. Assigning a different instance
                // that has the same id therefore still runs fixup and raises the event.
                if (!ReferenceEquals(_meteostation, value))
                {
                    var previousValue = _meteostation;
                    // The field is set before FixupMeteostation runs. Fixup then copies the new
                    // station's id, and the MeteostationId setter finds a matching station instead
                    // of nulling it.
                    _meteostation = value;
                    FixupMeteostation(previousValue);
                    // This raises the event without touching tracker state. Any move to Modified
                    // comes from the MeteostationId write inside fixup.
                    OnNavigationPropertyChanged("Meteostation");
                }
            }
        }
        private Meteostation _meteostation;

        #endregion

        public override bool Equals(object obj)
        {
    	    var other = obj as MeteoHourly;
    	    // A non-MeteoHourly argument, or any call made while this record is deserializing,
    	    // falls back to reference equality.
    	    if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }
    
            // Distinct instances with the same id compare equal. This includes two records whose
            // ids are both still Guid.Empty.
            return MeteoHourlyId.Equals(other.MeteoHourlyId);
        }
    
        public override int GetHashCode()
        {
            // The hash follows the id, so the id should stay fixed while the record sits in a
            // hashed collection; otherwise it can no longer be found under its old hash.
            return MeteoHourlyId.GetHashCode();
        }

        #region INotifyPropertyChanged

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged or Modified becomes Modified, while Added and Deleted are left as they
            // are. Reading ChangeTracker here creates a tracker if none exists yet.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged Members

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// The backing event is private and implemented explicitly, so handlers can attach only
        /// through an INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        #endregion

        #endregion

        #region ChangeTracking

        #region IObjectWithChangeTracker Members
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first read and immediately wired to
                // HandleObjectStateChanging, so delete handling works even if no tracker was ever
                // assigned.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker moves the HandleObjectStateChanging subscription from the
                // old instance to the new one. A tracker assigned during deserialization therefore
                // still triggers navigation clearing on delete. Assigning null leaves no handler
                // attached until the next read of ChangeTracker creates a fresh one.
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
    
        #endregion
        #region ObjectState management
    
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When the tracker reports a move to Deleted, the station link is cleared. Through
            // FixupMeteostation, this also unsubscribes the cascade handler from that station.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup
    
        private void FixupMeteostation(Meteostation previousValue)
        {
            // Subscriptions move before the deserialization check, so a graph read from a stream
            // still cascades deletes from station to record. Unsubscribing the previous station
            // first keeps a reassigned record from being deleted along with a station it no longer
            // references.
            if (previousValue != null)
            {
                previousValue.ChangeTracker.ObjectStateChanging -= HandleCascadeDelete;
            }
    
            if (Meteostation != null)
            {
                Meteostation.ChangeTracker.ObjectStateChanging += HandleCascadeDelete;
            }
    
            if (IsDeserializing)
            {
                return;
            }
    
            // Only a non-null station rewrites the key. Setting the station to null leaves
            // MeteostationId at its last value.
            if (Meteostation != null)
            {
                MeteostationId = Meteostation.MeteostationId;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the station being set equals the recorded original, the entry is removed,
                // because the link is back where it started. For example, going from station A to
                // B records A; going back from B to A finds A and removes the entry. Any other
                // change records the previous station.
                if (ChangeTracker.OriginalValues.ContainsKey("Meteostation")
                    && ChangeTracker.OriginalValues["Meteostation"] == Meteostation)
                {
                    ChangeTracker.OriginalValues.Remove("Meteostation");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Meteostation", previousValue);
                }
                // A newly linked station that is not yet tracked is started, so that both ends of
                // the link record changes.
                if (Meteostation != null && !Meteostation.ChangeTracker.ChangeTrackingEnabled)
                {
                    Meteostation.StartTracking();
                }
            }
        }
        #endregion
        #region Deserialization
    
        /// <summary>
        /// This is set only by the two serialization callbacks below. It is true between the
        /// OnDeserializing and OnDeserialized calls.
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
            // Tracking is turned on last. From then on, the key setter throws for any id change
            // unless the state is Added.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
        #region Cascading delete
    
        /// <summary>
        /// FixupMeteostation subscribes this handler to the current station's tracker. When that
        /// station moves to Deleted, this record is marked deleted too.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        #endregion
        #region Fixup
    
        protected virtual void ClearNavigationProperties()
        {
            // Only the reference is cleared. MeteostationId keeps its value because fixup skips
            // the id copy for a null station.
            Meteostation = null;
        }

        #endregion

        #endregion
    }
}
