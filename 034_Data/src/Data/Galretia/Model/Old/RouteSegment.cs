/*
 * Represents a segment between two route points as a serializable, self-tracking entity.
 * RoutePointBegin and RoutePoint hold the start point, and RoutePointEnd and RoutePoint1 hold the
 * end point, as key and reference. Setting either reference runs a fixup that moves the segment
 * between the points' RouteSegment or RouteSegment1 collections, copies the point's Id into the
 * key and records the original reference. Setting a key drops a reference with a different Id.
 * Scalar setters raise PropertyChanged and move the ChangeTracker to Modified, and IsDeserializing
 * switches the fixups off until OnDeserializedMethod enables tracking.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference = true keeps one instance per segment when it is reached from both the
    /// start-point side and the end-point side of the graph.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(RouteSegment))]
    [KnownType(typeof(RoutePoint))]
    public class RouteSegment : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties

        #region Custom
        /// <summary>
        /// These custom values carry no DataMember attribute, so the data contract serializer
        /// leaves them out and a deserialized segment starts with them null. Their setters have no
        /// equality check, so every assignment, even of the same value, raises PropertyChanged and
        /// marks an Unchanged segment Modified.
        /// </summary>
        [Torsalin.Common.Attributes.NotVisibleForAudit(true)]
        public Nullable<double> Us
        {
            get { return _US; }
            set
            {
                _US = value;
                OnPropertyChanged("Us");
            }
        }
        private Nullable<double> _US;

        [Torsalin.Common.Attributes.NotVisibleForAudit(true)]
        public Nullable<double> Mk
        {
            get { return _MK; }
            set
            {
                _MK = value;
                OnPropertyChanged("Mk");
            }
        }
        private Nullable<double> _MK;

        [Torsalin.Common.Attributes.NotVisibleForAudit(true)]
        public Nullable<double> Vpr
        {
            get { return _VPR; }
            set
            {
                _VPR = value;
                OnPropertyChanged("Vpr");
            }
        }
        private Nullable<double> _VPR;

        [Torsalin.Common.Attributes.NotVisibleForAudit(true)]
        public Nullable<double> W
        {
            get { return _W; }
            set
            {
                _W = value;
                OnPropertyChanged("W");
            }
        }
        private Nullable<double> _W;

        [Torsalin.Common.Attributes.NotVisibleForAudit(true)]
        public Nullable<System.TimeSpan> Tp
        {
            get { return _TP; }
            set
            {
                _TP = value;
                OnPropertyChanged("Tp");
            }
        }
        private Nullable<System.TimeSpan> _TP;

        [Torsalin.Common.Attributes.NotVisibleForAudit(true)]
        public Nullable<double> Hbezpr
        {
            get { return _HBEZPR; }
            set
            {
                _HBEZPR = value;
                OnPropertyChanged("Hbezpr");
            }
        }
        private Nullable<double> _HBEZPR;

        #endregion

        [DataMember]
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
                    // Once tracking is on, Id may change only while the segment is Added; in any
                    // other state the change throws InvalidOperationException.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private global::System.Guid _id;

        [DataMember]
        public global::System.Guid RoutePointBegin
        {
            get
            {
                return _routePointBegin;
            }
            set
            {
                if (_routePointBegin != value)
                {
                    // Records the old key, then drops RoutePoint if its Id differs from the new
                    // key. FixupRoutePoint does not touch the key when the reference goes null, so
                    // the segment keeps the new key with no start reference and no nested update.
                    ChangeTracker.RecordOriginalValue("RoutePointBegin", _routePointBegin);
                    if (!IsDeserializing)
                    {
                        if (RoutePoint != null && RoutePoint.Id != value)
                        {
                            RoutePoint = null;
                        }
                    }
                    _routePointBegin = value;
                    OnPropertyChanged("RoutePointBegin");
                }
            }
        }
        private global::System.Guid _routePointBegin;

        [DataMember]
        public global::System.Guid RoutePointEnd
        {
            get
            {
                return _routePointEnd;
            }
            set
            {
                if (_routePointEnd != value)
                {
                    // Applies the same rule to the end point: a RoutePoint1 with a different Id is
                    // dropped, and the new key is kept.
                    ChangeTracker.RecordOriginalValue("RoutePointEnd", _routePointEnd);
                    if (!IsDeserializing)
                    {
                        if (RoutePoint1 != null && RoutePoint1.Id != value)
                        {
                            RoutePoint1 = null;
                        }
                    }
                    _routePointEnd = value;
                    OnPropertyChanged("RoutePointEnd");
                }
            }
        }
        private global::System.Guid _routePointEnd;

        /// <summary>
        /// The decimal values compare before storing, so equal assignments do nothing, unlike the
        /// custom doubles above.
        /// </summary>
        [DataMember]
        public global::System.Nullable<decimal> MagneticAngle
        {
            get
            {
                return _magneticAngle;
            }
            set
            {
                if (_magneticAngle != value)
                {
                    _magneticAngle = value;
                    OnPropertyChanged("MagneticAngle");
                }
            }
        }
        private global::System.Nullable<decimal> _magneticAngle;

        [DataMember]
        public global::System.Nullable<decimal> Distance
        {
            get
            {
                return _distance;
            }
            set
            {
                if (_distance != value)
                {
                    _distance = value;
                    OnPropertyChanged("Distance");
                }
            }
        }
        private global::System.Nullable<decimal> _distance;

        [DataMember]
        public global::System.Nullable<decimal> HeightRelief
        {
            get
            {
                return _heightRelief;
            }
            set
            {
                if (_heightRelief != value)
                {
                    _heightRelief = value;
                    OnPropertyChanged("HeightRelief");
                }
            }
        }
        private global::System.Nullable<decimal> _heightRelief;

        #endregion
        #region Custom

        /// <summary>
        /// Null, non-segment arguments and any call while this segment is deserializing use
        /// reference equality. Otherwise segments match by Id alone, so two segments whose Id is
        /// still Guid.Empty compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            RouteSegment other = obj as RouteSegment;
            if (other == null)
                return base.Equals(obj);
            if (IsDeserializing)
                return base.Equals(obj);

            return this.Id.Equals(other.Id);
        }

        /// <summary>
        /// Hashes Id, which matches Equals: equal Ids give equal hashes. A segment's hash changes
        /// when its Id is assigned.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        #endregion
        #region Navigation Properties

        [DataMember]
        public RoutePoint RoutePoint
        {
            get
            {
                return _routePoint;
            }
            set
            {
                // The reference check avoids repeat fixups. The field is set first so
                // FixupRoutePoint sees the new start point through the property.
                if (!ReferenceEquals(_routePoint, value))
                {
                    var previousValue = _routePoint;
                    _routePoint = value;
                    FixupRoutePoint(previousValue);
                    OnNavigationPropertyChanged("RoutePoint");
                }
            }
        }
        private RoutePoint _routePoint;

        [DataMember]
        public RoutePoint RoutePoint1
        {
            get
            {
                return _routePoint1;
            }
            set
            {
                // Uses the same order for the end point, with FixupRoutePoint1 maintaining
                // RouteSegment1 and RoutePointEnd.
                if (!ReferenceEquals(_routePoint1, value))
                {
                    var previousValue = _routePoint1;
                    _routePoint1 = value;
                    FixupRoutePoint1(previousValue);
                    OnNavigationPropertyChanged("RoutePoint1");
                }
            }
        }
        private RoutePoint _routePoint1;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // A scalar change marks the segment Modified unless it is Added or Deleted, which are
            // kept as they are.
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
        /// This is an explicit interface implementation, so subscribers must go through an
        /// INotifyPropertyChanged reference; RouteSegment itself exposes no public PropertyChanged
        /// event.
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

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first access and subscribed to ObjectStateChanging, so any
            // setter that touches ChangeTracker gets one.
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
                // Moves the ObjectStateChanging subscription to the new tracker, so a replaced
                // tracker no longer clears this segment's references.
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
            // Entering Deleted clears both point references, which removes the segment from the
            // points' collections. RoutePointBegin and RoutePointEnd are non-nullable Guids and
            // keep their values.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
         
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before members are assigned, so key setters skip their reference checks and both
            // fixups return at once.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Restores the normal rules and turns tracking on for the restored segment.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            RoutePoint = null;
            RoutePoint1 = null;
        }

        #endregion
    
        private void FixupRoutePoint(RoutePoint previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Moves the segment out of the previous start point's RouteSegment collection and adds
            // it once to the new point's collection. A null reference leaves RoutePointBegin
            // unchanged.
            if (previousValue != null && previousValue.RouteSegment.Contains(this))
            {
                previousValue.RouteSegment.Remove(this);
            }
    
            if (RoutePoint != null)
            {
                if (!RoutePoint.RouteSegment.Contains(this))
                {
                    RoutePoint.RouteSegment.Add(this);
                }
                RoutePointBegin = RoutePoint.Id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // A return to the recorded original reference removes the entry; any other change
                // records the previous point. Example: P to Q records P, and Q back to P removes
                // it.
                if (ChangeTracker.OriginalValues.ContainsKey("RoutePoint") && (object)ChangeTracker.OriginalValues["RoutePoint"] == (object)RoutePoint)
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
    
        private void FixupRoutePoint1(RoutePoint previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Mirrors FixupRoutePoint for the end point, using RouteSegment1 and RoutePointEnd
            // instead.
            if (previousValue != null && previousValue.RouteSegment1.Contains(this))
            {
                previousValue.RouteSegment1.Remove(this);
            }
    
            if (RoutePoint1 != null)
            {
                if (!RoutePoint1.RouteSegment1.Contains(this))
                {
                    RoutePoint1.RouteSegment1.Add(this);
                }
                RoutePointEnd = RoutePoint1.Id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("RoutePoint1") && (object)ChangeTracker.OriginalValues["RoutePoint1"] == (object)RoutePoint1)
                {
                    ChangeTracker.OriginalValues.Remove("RoutePoint1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("RoutePoint1", previousValue);
                }
                if (RoutePoint1 != null && !RoutePoint1.ChangeTracker.ChangeTrackingEnabled)
                {
                    RoutePoint1.StartTracking();
                }
            }
        }

    }
}
