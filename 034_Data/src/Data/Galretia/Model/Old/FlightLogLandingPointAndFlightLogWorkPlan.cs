/*
 * Defines two change-tracked entities that can be serialized as data contracts: a landing point
 * tied to a FlightLog and a RoutePoint, and a work plan tied to a FlightLog. Setting a scalar
 * property raises PropertyChanged and moves the tracker to Modified unless the entity is Added or
 * Deleted. Setting a navigation property runs a fixup method, which moves the entity from the old
 * parent's collection to the new one, copies the parent's Id into the foreign key, and updates the
 * tracker's original values. Setting a foreign key that no longer matches the loaded parent clears
 * that navigation property. While IsDeserializing is true, both the fixups and Id-based equality
 * are bypassed, and tracking is switched on once deserialization ends.
 */
using System;

namespace Data.Galretia.Model.Old
{
    #region Entities

    /// <summary>
    /// IsReference=true makes the DataContractSerializer keep object identity, so a FlightLog
    /// shared by several landing points, and the back-references in its collections, deserialize as
    /// one instance rather than as copies.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(FlightLogLandingPoint))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(FlightLog))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(RoutePoint))]
    public class FlightLogLandingPoint: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                // Only a real change does anything, so assigning the current Id again never
                // throws.
                if (_id != value)
                {
                    // Id is the key. Once tracking is enabled, it may change only while the state
                    // is Added. For example, a tracked Unchanged or Modified entity given a new Id
                    // throws, while an untracked entity accepts any value.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new global::System.InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private global::System.Guid _id;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> SunRise
        {
            get
            {
                return _sunRise;
            }
            set
            {
                // Nullable comparison is lifted, so null to null counts as no change, and null to
                // a value counts as a change that raises PropertyChanged and marks the entity
                // Modified.
                if (_sunRise != value)
                {
                    _sunRise = value;
                    OnPropertyChanged("SunRise");
                }
            }
        }
        private global::System.Nullable<global::System.DateTime> _sunRise;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> SunSet
        {
            get
            {
                return _sunSet;
            }
            set
            {
                if (_sunSet != value)
                {
                    _sunSet = value;
                    OnPropertyChanged("SunSet");
                }
            }
        }
        private global::System.Nullable<global::System.DateTime> _sunSet;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<double> Temperature
        {
            get
            {
                return _temperature;
            }
            set
            {
                if (_temperature != value)
                {
                    _temperature = value;
                    OnPropertyChanged("Temperature");
                }
            }
        }
        private global::System.Nullable<double> _temperature;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> Pressure
        {
            get
            {
                return _pressure;
            }
            set
            {
                if (_pressure != value)
                {
                    _pressure = value;
                    OnPropertyChanged("Pressure");
                }
            }
        }
        private global::System.Nullable<decimal> _pressure;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> WindDirection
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
        private global::System.Nullable<decimal> _windDirection;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> WindSpeed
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
        private global::System.Nullable<decimal> _windSpeed;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid RoutePointId
        {
            get
            {
                return _routePointId;
            }
            set
            {
                if (_routePointId != value)
                {
                    // The old key is handed to the tracker before the field is overwritten, so
                    // _routePointId must not be assigned before this call.
                    ChangeTracker.RecordOriginalValue("RoutePointId", _routePointId);
                    if (!IsDeserializing)
                    {
                        // Keeps the key and the reference consistent. If the loaded RoutePoint has
                        // a different Id, the reference is dropped, and its fixup removes this
                        // entity from that RoutePoint's collection. When FixupRoutePoint itself
                        // sets this key to RoutePoint.Id, the Ids match and nothing is cleared.
                        if (RoutePoint != null && RoutePoint.Id != value)
                        {
                            RoutePoint = null;
                        }
                    }
                    _routePointId = value;
                    OnPropertyChanged("RoutePointId");
                }
            }
        }
        private global::System.Guid _routePointId;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid FlightLogId
        {
            get
            {
                return _flightLogId;
            }
            set
            {
                if (_flightLogId != value)
                {
                    // Mirrors RoutePointId: the old key goes to the tracker first, then a loaded
                    // FlightLog whose Id disagrees with the new value is detached.
                    ChangeTracker.RecordOriginalValue("FlightLogId", _flightLogId);
                    if (!IsDeserializing)
                    {
                        if (FlightLog != null && FlightLog.Id != value)
                        {
                            FlightLog = null;
                        }
                    }
                    _flightLogId = value;
                    OnPropertyChanged("FlightLogId");
                }
            }
        }
        private global::System.Guid _flightLogId;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<short> Number
        {
            get
            {
                return _number;
            }
            set
            {
                // A change here marks the entity Modified like any other scalar property.
                if (_number != value)
                {
                    _number = value;
                    OnPropertyChanged("Number");
                }
            }
        }
        private global::System.Nullable<short> _number;

        #endregion

        #region Object cache
    
        /// <summary>
        /// Two landing points are equal when their Ids match. While this instance is deserializing,
        /// its Id may not be restored yet, so the check falls back to base.Equals, and any object
        /// that is not a FlightLogLandingPoint takes the same fallback.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FlightLogLandingPoint;
            if(other == null || IsDeserializing) return base.Equals(obj);
    		return Id.Equals(other.Id);
        }
    
        public override int GetHashCode()
        {
    		// The hash comes from Id alone, which keeps it consistent with Equals outside
    		// deserialization. An entity whose Id changes while it sits in a hash-based collection
    		// can no longer be found under its old hash.
    		return Id.GetHashCode();
        }

        #endregion

        #region Navigation Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public FlightLog FlightLog
        {
            get
            {
                return _flightLog;
            }
            set
            {
                // The check is on reference identity, not Equals. Two distinct FlightLog instances
                // with the same Id still count as a change and run the fixup.
                if (!object.ReferenceEquals(_flightLog, value))
                {
                    // The field is assigned before the fixup runs, so FixupFlightLog reads the new
                    // parent through the property and gets the old one only through previousValue.
                    var previousValue = _flightLog;
                    _flightLog = value;
                    FixupFlightLog(previousValue);
                    // Raises only the event: navigation changes do not move the state to Modified
                    // here. Any key change made during the fixup has already done that through
                    // OnPropertyChanged.
                    OnNavigationPropertyChanged("FlightLog");
                }
            }
        }
        private FlightLog _flightLog;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public RoutePoint RoutePoint
        {
            get
            {
                return _routePoint;
            }
            set
            {
                // Same pattern as FlightLog: capture the old reference, assign the new one, run
                // the fixup, then notify.
                if (!object.ReferenceEquals(_routePoint, value))
                {
                    var previousValue = _routePoint;
                    _routePoint = value;
                    FixupRoutePoint(previousValue);
                    OnNavigationPropertyChanged("RoutePoint");
                }
            }
        }
        private RoutePoint _routePoint;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted are kept as they are, so editing a new entity does not turn its
            // pending insert into an update, and editing a deleted one does not revive it. Every
            // other state becomes Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Unlike OnPropertyChanged, this never touches ChangeTracker.State.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// The event is implemented explicitly, so handlers can subscribe only through an
        /// INotifyPropertyChanged reference.
        /// </summary>
        event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
    
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        #endregion
        #region ObjectState
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily and subscribed on first access, so any property setter
            // can use ChangeTracker without a null check.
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
                // Unhooking the old tracker first stops it from calling into this entity after
                // replacement. The new tracker is hooked so that moving it to Deleted still clears
                // the navigations. Assigning null leaves the field null until the next get creates
                // a fresh tracker.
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
        
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a change to Deleted clears the navigations, and that detaches the entity from
            // its parents' collections through the fixups.
            if (e.NewState == ObjectState.Deleted)
            {
               ClearNavigationProperties();
            }
        }
        #endregion
    
        /// <summary>
        /// Set only by the serialization callbacks below. The key setters, the fixups and Equals
        /// all read it to skip their usual behaviour.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        /// <summary>
        /// The serializer calls this before members are populated, so reference assignments during
        /// deserialization neither rewrite keys nor touch parent collections.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserializingAttribute()]
        public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [global::System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            // Once members are restored, tracking is enabled. From then on, a key change on a
            // non-Added instance throws and fixups record original values.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Each null assignment goes through its property setter, so each runs its fixup. Because
        /// the keys are non-nullable Guids, FlightLogId and RoutePointId keep their last values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            FlightLog = null;
            RoutePoint = null;
        }

        #endregion
    
        #region Association Fixup
        
        private void FixupFlightLog(FlightLog previousValue)
        {
            // Skipped during deserialization, when collections and keys are populated by the
            // serializer itself.
            if (IsDeserializing)
            {
                return;
            }
         
            // The Contains checks make the fixup idempotent. A parent's collection may already
            // have added or removed this entity, and repeating the operation here would duplicate
            // or fail.
            if (previousValue != null && previousValue.FlightLogLandingPoint.Contains(this))
            {
                previousValue.FlightLogLandingPoint.Remove(this);
            }
            
            if (FlightLog != null)
            {
                if (!FlightLog.FlightLogLandingPoint.Contains(this))
                {
                    FlightLog.FlightLogLandingPoint.Add(this);
                }
                // Copies the parent's key. The FlightLogId setter then sees FlightLog.Id equal to
                // the new value and leaves the reference in place. A null FlightLog leaves
                // FlightLogId unchanged.
                FlightLogId = FlightLog.Id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Tracks the original reference. If the stored original equals the new value, the
                // change has been undone and the entry is removed; otherwise previousValue is
                // passed to RecordOriginalValue. For example, A to B passes A, and a later B back
                // to A finds A stored and removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("FlightLog")
                    && (ChangeTracker.OriginalValues["FlightLog"] == FlightLog))
                {
                    ChangeTracker.OriginalValues.Remove("FlightLog");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FlightLog", previousValue);
                }
                // A parent attached to a tracked child is itself switched to tracking when its
                // tracker reports that tracking is disabled.
                if (FlightLog != null && !FlightLog.ChangeTracker.ChangeTrackingEnabled)
                {
                    FlightLog.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Same steps as FixupFlightLog, applied to the RoutePoint reference, its
        /// FlightLogLandingPoint collection and RoutePointId.
        /// </summary>
        private void FixupRoutePoint(RoutePoint previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
         
            if (previousValue != null && previousValue.FlightLogLandingPoint.Contains(this))
            {
                previousValue.FlightLogLandingPoint.Remove(this);
            }
            
            if (RoutePoint != null)
            {
                if (!RoutePoint.FlightLogLandingPoint.Contains(this))
                {
                    RoutePoint.FlightLogLandingPoint.Add(this);
                }
                // Setting the key here passes through the RoutePointId setter, which marks this
                // entity Modified unless it is Added or Deleted.
                RoutePointId = RoutePoint.Id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Undo detection as for FlightLog: an original equal to the new RoutePoint is
                // dropped instead of recorded again.
                if (ChangeTracker.OriginalValues.ContainsKey("RoutePoint")
                    && (ChangeTracker.OriginalValues["RoutePoint"] == RoutePoint))
                {
                    ChangeTracker.OriginalValues.Remove("RoutePoint");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("RoutePoint", previousValue);
                }
                if (RoutePoint != null && !RoutePoint.ChangeTracker.ChangeTrackingEnabled)
                {
                    RoutePoint.StartTracking();
                }
            }
        }

        #endregion

    }
    
    /// <summary>
    /// Follows the same tracking and fixup pattern as FlightLogLandingPoint, but has a single
    /// optional FlightLog parent and a nullable foreign key.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(FlightLogWorkPlan))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(FlightLog))]
    public class FlightLogWorkPlan: global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new global::System.InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private global::System.Guid _id;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PlanText
        {
            get
            {
                return _planText;
            }
            set
            {
                // String != compares contents, so assigning an equal string held in another
                // instance raises no notification.
                if (_planText != value)
                {
                    _planText = value;
                    OnPropertyChanged("PlanText");
                }
            }
        }
        private string _planText;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.Guid> FlightLogId
        {
            get
            {
                return _flightLogId;
            }
            set
            {
                // Because FlightLogId is nullable, assigning null while a FlightLog is loaded
                // detaches it, since the loaded Id never equals null.
                if (_flightLogId != value)
                {
                    ChangeTracker.RecordOriginalValue("FlightLogId", _flightLogId);
                    if (!IsDeserializing)
                    {
                        if (FlightLog != null && FlightLog.Id != value)
                        {
                            FlightLog = null;
                        }
                    }
                    _flightLogId = value;
                    OnPropertyChanged("FlightLogId");
                }
            }
        }
        private global::System.Nullable<global::System.Guid> _flightLogId;
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<short> Number
        {
            get
            {
                return _number;
            }
            set
            {
                if (_number != value)
                {
                    _number = value;
                    OnPropertyChanged("Number");
                }
            }
        }
        private global::System.Nullable<short> _number;

        #endregion

        #region Object cache
    
        public override bool Equals(object obj)
        {
            var other = obj as FlightLogWorkPlan;
            // As in FlightLogLandingPoint, value equality on Id applies only outside
            // deserialization and only against another FlightLogWorkPlan.
            if(other == null || IsDeserializing) return base.Equals(obj);
    		return Id.Equals(other.Id);
        }
    
        public override int GetHashCode()
        {
    		return Id.GetHashCode();
        }

        #endregion

        #region Navigation Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public FlightLog FlightLog
        {
            get
            {
                return _flightLog;
            }
            set
            {
                // Reference identity decides whether the fixup runs, just as for the landing
                // point's navigations.
                if (!object.ReferenceEquals(_flightLog, value))
                {
                    var previousValue = _flightLog;
                    _flightLog = value;
                    FixupFlightLog(previousValue);
                    OnNavigationPropertyChanged("FlightLog");
                }
            }
        }
        private FlightLog _flightLog;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Same state rule as in FlightLogLandingPoint: only states other than Added and
            // Deleted become Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
    
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        #endregion
        #region ObjectState
        /// <summary>
        /// Lazily created and event-wired just as in FlightLogLandingPoint, so the Deleted handler
        /// below stays attached when the tracker is replaced.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        private ObjectChangeTracker _changeTracker;
        
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // On Deleted, the FlightLog reference is cleared, and the fixup below also sets
            // FlightLogId to null.
            if (e.NewState == ObjectState.Deleted)
            {
               ClearNavigationProperties();
            }
        }
        #endregion
    
        protected bool IsDeserializing { get; private set; }
        
        [global::System.Runtime.Serialization.OnDeserializingAttribute()]
        public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [global::System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            // After deserialization, key changes are guarded and fixups resume recording original
            // values, as for the landing point.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            // Unlike in FlightLogLandingPoint, clearing this reference also clears the foreign
            // key, because skipKeys defaults to false.
            FlightLog = null;
        }

        #endregion
    
        #region Association Fixup
        
        /// <summary>
        /// skipKeys controls whether a null parent also nulls FlightLogId. Every call in this class
        /// passes only previousValue, so detaching always clears the key.
        /// </summary>
        private void FixupFlightLog(FlightLog previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
         
            // Detaches from the old parent's FlightLogWorkPlan collection only when this entity is
            // still listed there.
            if (previousValue != null && previousValue.FlightLogWorkPlan.Contains(this))
            {
                previousValue.FlightLogWorkPlan.Remove(this);
            }
            
            if (FlightLog != null)
            {
                if (!FlightLog.FlightLogWorkPlan.Contains(this))
                {
                    FlightLog.FlightLogWorkPlan.Add(this);
                }
                // With a parent, its key is copied. Without one, unless skipKeys is set, the key
                // is nulled; for example, setting FlightLog to null results in FlightLogId
                // becoming null, and that setter marks the entity Modified.
                FlightLogId = FlightLog.Id;
            }
            else if (!skipKeys)
            {
                FlightLogId = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Original-value bookkeeping matches the landing point: reverting to the stored
                // original removes the entry, and any other change passes previousValue to
                // RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("FlightLog")
                    && (ChangeTracker.OriginalValues["FlightLog"] == FlightLog))
                {
                    ChangeTracker.OriginalValues.Remove("FlightLog");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("FlightLog", previousValue);
                }
                // StartTracking is called on the new parent only when its tracker reports that
                // tracking is disabled.
                if (FlightLog != null && !FlightLog.ChangeTracker.ChangeTrackingEnabled)
                {
                    FlightLog.StartTracking();
                }
            }
        }

        #endregion

    }

    #endregion

}
