/*
 * Holds one flight log record as a self-tracking entity: scalar properties, foreign keys paired
 * with navigation references, and two child collections, whose changes feed an
 * ObjectChangeTracker. Setting a reference runs its Fixup method, which copies the related key
 * into the foreign-key property, keeps the inverse collections on Nalet and Route in step, and
 * records the previous reference as an original value; setting a key that no longer matches its
 * reference drops the reference. Scalar setters go through OnPropertyChanged, which marks the
 * entity Modified. While the serializer fills the object, IsDeserializing suspends the fixups, and
 * tracking is switched on afterwards. A move to the Deleted state clears every association.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.Linq;
    
    [DataContract(IsReference=true)]
    [KnownType(typeof(FlightLog))]
    [KnownType(typeof(Marka))]
    [KnownType(typeof(Nalet))]
    [KnownType(typeof(Route))]
    [KnownType(typeof(FlightLogLandingPoint))]
    [KnownType(typeof(FlightLogWorkPlan))]
    [KnownType(typeof(ALO))]
    public partial class FlightLog: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember()]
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
                    // Equals and GetHashCode are built on Id, so once tracking is on the key may
                    // change only while the entity is Added. With tracking off, any change is
                    // allowed.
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
    
        [DataMember()]
        public global::System.DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                // Scalar setters compare before assigning, so storing an equal value raises no
                // notification and leaves the tracker state alone.
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged("Date");
                }
            }
        }
        private global::System.DateTime _date;
    
        [DataMember()]
        public string PlaneNumber
        {
            get
            {
                return _planeNumber;
            }
            set
            {
                // String != compares by value, so an equal string in a new instance changes
                // nothing, while null and the empty string count as different.
                if (_planeNumber != value)
                {
                    _planeNumber = value;
                    OnPropertyChanged("PlaneNumber");
                }
            }
        }
        private string _planeNumber;
    
        [DataMember()]
        public string RequestNumber
        {
            get
            {
                return _requestNumber;
            }
            set
            {
                if (_requestNumber != value)
                {
                    _requestNumber = value;
                    OnPropertyChanged("RequestNumber");
                }
            }
        }
        private string _requestNumber;
    
        [DataMember()]
        public string PlaneCommander
        {
            get
            {
                return _planeCommander;
            }
            set
            {
                if (_planeCommander != value)
                {
                    _planeCommander = value;
                    OnPropertyChanged("PlaneCommander");
                }
            }
        }
        private string _planeCommander;
    
        [DataMember()]
        public string PilotObserver
        {
            get
            {
                return _pilotObserver;
            }
            set
            {
                if (_pilotObserver != value)
                {
                    _pilotObserver = value;
                    OnPropertyChanged("PilotObserver");
                }
            }
        }
        private string _pilotObserver;
    
        [DataMember()]
        public string ChekingMan
        {
            get
            {
                return _chekingMan;
            }
            set
            {
                if (_chekingMan != value)
                {
                    _chekingMan = value;
                    OnPropertyChanged("ChekingMan");
                }
            }
        }
        private string _chekingMan;
    
        [DataMember()]
        public global::System.Nullable<decimal> NextFireNumber
        {
            get
            {
                return _nextFireNumber;
            }
            set
            {
                // Lifted comparison on decimal?: two nulls are equal, and null differs from any
                // number, so clearing an already empty value does nothing.
                if (_nextFireNumber != value)
                {
                    _nextFireNumber = value;
                    OnPropertyChanged("NextFireNumber");
                }
            }
        }
        private global::System.Nullable<decimal> _nextFireNumber;
    
        [DataMember()]
        public global::System.Nullable<decimal> NextReportNumber
        {
            get
            {
                return _nextReportNumber;
            }
            set
            {
                if (_nextReportNumber != value)
                {
                    _nextReportNumber = value;
                    OnPropertyChanged("NextReportNumber");
                }
            }
        }
        private global::System.Nullable<decimal> _nextReportNumber;
    
        [DataMember()]
        public global::System.Nullable<decimal> Kpo
        {
            get
            {
                return _kpo;
            }
            set
            {
                if (_kpo != value)
                {
                    _kpo = value;
                    OnPropertyChanged("Kpo");
                }
            }
        }
        private global::System.Nullable<decimal> _kpo;
    
        [DataMember()]
        public global::System.Nullable<decimal> Altitude
        {
            get
            {
                return _altitude;
            }
            set
            {
                if (_altitude != value)
                {
                    _altitude = value;
                    OnPropertyChanged("Altitude");
                }
            }
        }
        private global::System.Nullable<decimal> _altitude;
    
        [DataMember()]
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
    
        [DataMember()]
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
    
        [DataMember()]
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
    
        [DataMember()]
        public global::System.Nullable<decimal> SafeAltitude
        {
            get
            {
                return _safeAltitude;
            }
            set
            {
                if (_safeAltitude != value)
                {
                    _safeAltitude = value;
                    OnPropertyChanged("SafeAltitude");
                }
            }
        }
        private global::System.Nullable<decimal> _safeAltitude;
    
        [DataMember()]
        public global::System.Nullable<global::System.Guid> AbId
        {
            get
            {
                return _abId;
            }
            set
            {
                if (_abId != value)
                {
                    // The old key is passed to the tracker before the field changes, so the value
                    // being replaced is what gets recorded.
                    ChangeTracker.RecordOriginalValue("AbId", _abId);
                    // During deserialization the key and the reference are set as separate
                    // members. The match check is skipped so that a reference set before its key
                    // is kept.
                    if (!IsDeserializing)
                    {
                        // Drops an ALO whose AloId differs from the new key. Example: ALO with
                        // AloId A is attached and AbId is set to B. Setting ALO to null runs
                        // FixupALO, which re-enters this setter with null and stores null. This
                        // call then resumes and stores B, leaving AbId = B, ALO = null and two
                        // AbId notifications.
                        if (this.ALO != null && this.ALO.AloId != value)
                        {
                            this.ALO = null;
                        }
                    }
                    _abId = value;
                    OnPropertyChanged("AbId");
                }
            }
        }
        private global::System.Nullable<global::System.Guid> _abId;
    
        [DataMember()]
        public global::System.Nullable<global::System.Guid> AoId
        {
            get
            {
                return _aoId;
            }
            set
            {
                if (_aoId != value)
                {
                    // Same pattern as AbId, paired with ALO1 instead of ALO.
                    ChangeTracker.RecordOriginalValue("AoId", _aoId);
                    if (!IsDeserializing)
                    {
                        if (this.ALO1 != null && this.ALO1.AloId != value)
                        {
                            this.ALO1 = null;
                        }
                    }
                    _aoId = value;
                    OnPropertyChanged("AoId");
                }
            }
        }
        private global::System.Nullable<global::System.Guid> _aoId;
    
        [DataMember()]
        public string PlaneId
        {
            get
            {
                return _planeId;
            }
            set
            {
                if (_planeId != value)
                {
                    ChangeTracker.RecordOriginalValue("PlaneId", _planeId);
                    if (!IsDeserializing)
                    {
                        // A mismatch clears Marka, and its fixup sets PlaneId to null before this
                        // setter stores the new value.
                        if (this.Marka != null && this.Marka.id_marka != value)
                        {
                            this.Marka = null;
                        }
                    }
                    _planeId = value;
                    OnPropertyChanged("PlaneId");
                }
            }
        }
        private string _planeId;
    
        [DataMember()]
        public global::System.Guid RouteId
        {
            get
            {
                return _routeId;
            }
            set
            {
                if (_routeId != value)
                {
                    ChangeTracker.RecordOriginalValue("RouteId", _routeId);
                    if (!IsDeserializing)
                    {
                        // Clearing Route here takes this log out of the old route's FlightLog
                        // collection. FixupRoute writes nothing to RouteId when Route is null, so
                        // the new value is stored directly with no reset in between.
                        if (this.Route != null && this.Route.Id != value)
                        {
                            this.Route = null;
                        }
                    }
                    _routeId = value;
                    OnPropertyChanged("RouteId");
                }
            }
        }
        private global::System.Guid _routeId;
    
        [DataMember()]
        public string NaletId
        {
            get
            {
                return _naletId;
            }
            set
            {
                if (_naletId != value)
                {
                    ChangeTracker.RecordOriginalValue("NaletId", _naletId);
                    if (!IsDeserializing)
                    {
                        // A mismatch clears Nalet, which removes this log from the old
                        // Nalet.FlightLog collection and briefly sets NaletId to null before the
                        // new key is stored.
                        if (this.Nalet != null && this.Nalet.id != value)
                        {
                            this.Nalet = null;
                        }
                    }
                    _naletId = value;
                    OnPropertyChanged("NaletId");
                }
            }
        }
        private string _naletId;
    
        [DataMember()]
        public global::System.Nullable<global::System.DateTime> DateModify
        {
            get
            {
                return _dateModify;
            }
            set
            {
                if (_dateModify != value)
                {
                    _dateModify = value;
                    OnPropertyChanged("DateModify");
                }
            }
        }
        private global::System.Nullable<global::System.DateTime> _dateModify;

        #endregion

        public override bool Equals(object obj)
        {
            var other = obj as FlightLog;
            // Null, non-FlightLog objects, and any comparison made while members are still being
            // read all fall back to reference equality, so the outcome does not shift as fields
            // arrive.
            if (other == null || IsDeserializing)
                return base.Equals(obj);
            // An unset Id is Guid.Empty; such entities are compared by reference so that new,
            // unsaved logs stay distinct.
            if (Id == Guid.Empty || other.Id == Guid.Empty)
                return base.Equals(obj);
            // Two saved logs are equal when their Ids match, even as different instances.
            return Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            // Mirrors Equals: a reference hash while Id is empty and the Id hash afterwards, so an
            // entity's hash code changes the moment its Id is first set.
            if (Id == Guid.Empty)
                return base.GetHashCode();
            return Id.GetHashCode();
        }

        #region Navigation Properties
    
        [DataMember()]
        public Marka Marka
        {
            get
            {
                return _marka;
            }
            set
            {
                // Reference comparison: only a different object starts the fixup, even if it would
                // compare equal by its own Equals.
                if (!ReferenceEquals(_marka, value))
                {
                    // The field is updated before FixupMarka runs, so the fixup reads the new
                    // reference through the property and receives the old one as an argument.
                    var previousValue = _marka;
                    _marka = value;
                    FixupMarka(previousValue);
                    // Raises the event only; any move to Modified comes from the PlaneId
                    // assignment inside FixupMarka.
                    OnNavigationPropertyChanged("Marka");
                }
            }
        }
        private Marka _marka;
    
        [DataMember()]
        public Nalet Nalet
        {
            get
            {
                return _nalet;
            }
            set
            {
                if (!ReferenceEquals(_nalet, value))
                {
                    var previousValue = _nalet;
                    _nalet = value;
                    // Besides the key, FixupNalet moves this log from the old Nalet's FlightLog
                    // collection to the new one.
                    FixupNalet(previousValue);
                    OnNavigationPropertyChanged("Nalet");
                }
            }
        }
        private Nalet _nalet;
    
        [DataMember()]
        public Route Route
        {
            get
            {
                return _route;
            }
            set
            {
                if (!ReferenceEquals(_route, value))
                {
                    var previousValue = _route;
                    _route = value;
                    FixupRoute(previousValue);
                    OnNavigationPropertyChanged("Route");
                }
            }
        }
        private Route _route;
    
        [DataMember()]
        public TrackableCollection<FlightLogLandingPoint> FlightLogLandingPoint
        {
            get
            {
                // Created on first read, so callers never see null and the collection always
                // carries the fixup handler.
                if (_flightLogLandingPoint == null)
                {
                    _flightLogLandingPoint = new TrackableCollection<FlightLogLandingPoint>();
                    _flightLogLandingPoint.CollectionChanged += FixupFlightLogLandingPoint;
                }
                return _flightLogLandingPoint;
            }
            set
            {
                if (!ReferenceEquals(_flightLogLandingPoint, value))
                {
                    // Swapping the whole collection raises no CollectionChanged for its items, so
                    // with tracking on the additions and removals would go unrecorded. The setter
                    // refuses instead.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_flightLogLandingPoint != null)
                    {
                        // Unhooks the old collection so later edits to it no longer touch this
                        // log.
                        _flightLogLandingPoint.CollectionChanged -= FixupFlightLogLandingPoint;
                    }
                    // Items already in the assigned collection get no fixup and their FlightLog is
                    // left as it was; only later adds and removes reach the handler.
                    _flightLogLandingPoint = value;
                    if (_flightLogLandingPoint != null)
                    {
                        _flightLogLandingPoint.CollectionChanged += FixupFlightLogLandingPoint;
                    }
                    OnNavigationPropertyChanged("FlightLogLandingPoint");
                }
            }
        }
        private TrackableCollection<FlightLogLandingPoint> _flightLogLandingPoint;
    
        [DataMember()]
        public TrackableCollection<FlightLogWorkPlan> FlightLogWorkPlan
        {
            get
            {
                if (_flightLogWorkPlan == null)
                {
                    _flightLogWorkPlan = new TrackableCollection<FlightLogWorkPlan>();
                    _flightLogWorkPlan.CollectionChanged += FixupFlightLogWorkPlan;
                }
                return _flightLogWorkPlan;
            }
            set
            {
                if (!ReferenceEquals(_flightLogWorkPlan, value))
                {
                    // Same rule as FlightLogLandingPoint: the collection can be replaced only
                    // while tracking is off.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_flightLogWorkPlan != null)
                    {
                        _flightLogWorkPlan.CollectionChanged -= FixupFlightLogWorkPlan;
                    }
                    _flightLogWorkPlan = value;
                    if (_flightLogWorkPlan != null)
                    {
                        _flightLogWorkPlan.CollectionChanged += FixupFlightLogWorkPlan;
                    }
                    OnNavigationPropertyChanged("FlightLogWorkPlan");
                }
            }
        }
        private TrackableCollection<FlightLogWorkPlan> _flightLogWorkPlan;
    
        [DataMember()]
        public ALO ALO
        {
            get
            {
                return _aLO;
            }
            set
            {
                if (!ReferenceEquals(_aLO, value))
                {
                    var previousValue = _aLO;
                    _aLO = value;
                    FixupALO(previousValue);
                    OnNavigationPropertyChanged("ALO");
                }
            }
        }
        private ALO _aLO;
    
        [DataMember()]
        public ALO ALO1
        {
            get
            {
                return _aLO1;
            }
            set
            {
                // ALO and ALO1 hold separate references of the same type, backed by their own
                // keys, AbId and AoId respectively.
                if (!ReferenceEquals(_aLO1, value))
                {
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    FixupALO1(previousValue);
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }
        private ALO _aLO1;

        #endregion

        #region NotifyPropertyChanged
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // A scalar change turns any other state into Modified. Added and Deleted are kept, so
            // a pending insert or delete stays one.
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
            // Same event as OnPropertyChanged, but the tracker state is not touched.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Explicit implementation: handlers attach only through an INotifyPropertyChanged
        /// reference. They are kept in the private event below, which both notify methods raise.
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
        #endregion
    
        #region ChangeTracking
    
        #region ObjectState
        
        /// <summary>
        /// Serialized with the entity, so its state and recorded original values travel with it.
        /// The ObjectStateChanging hook must follow whichever tracker is current.
        /// </summary>
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get 
            { 
                // Created on first access, including the first key set, and hooked so that a move
                // to Deleted clears the associations.
                if (_changeTracker == null) 
                { 
                    _changeTracker = new ObjectChangeTracker(); 
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                } 
                return _changeTracker; 
            }
            set 
            { 
                // Unhooks the outgoing tracker so its state changes no longer reach this entity.
                // This also runs when the serializer assigns a deserialized tracker through this
                // property.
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
        #endregion
        private ObjectChangeTracker _changeTracker;
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only the move to Deleted is handled. Each reference is set to null and both child
            // collections are emptied as the state changes.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks. The
        /// fixups, the key setters and Equals all test it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set first, so member setters that run during reading skip their fixups. The key
            // setters still pass their old values to the tracker, because that call comes before
            // their check.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking starts only once all members are in place, so the values just read are not
            // recorded as changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment goes through its property setter, so every fixup runs. The keys are set
        /// to null except RouteId, and this log is taken out of the Nalet and Route collections.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Marka = null;
            Nalet = null;
            Route = null;
            FlightLogLandingPoint.Clear();
            FlightLogWorkPlan.Clear();
            ALO = null;
            ALO1 = null;
        }

        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// Copies Marka.id_marka into PlaneId, or clears PlaneId when Marka is null unless skipKeys
        /// is true. It then updates the tracker's original-value entry for Marka.
        /// </summary>
        private void FixupMarka(Marka previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Marka != null)
            {
                // PlaneId's setter finds that Marka.id_marka now matches, so it keeps the
                // reference and only the key changes.
                PlaneId = Marka.id_marka;
            }
            else if (!skipKeys)
            {
                PlaneId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original is the same object being set now, the association is back
                // where it started and the entry is dropped. Otherwise the previous reference is
                // handed to the tracker. Example: after M1 is recorded on a change to M2, setting
                // M1 again finds it stored and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Marka")
                    && ChangeTracker.OriginalValues["Marka"] == Marka)
                {
                    ChangeTracker.OriginalValues.Remove("Marka");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Marka", previousValue);
                }
                // A reference attached to a tracked log starts tracking as well, so later changes
                // to it are recorded.
                if (Marka != null && !Marka.ChangeTracker.ChangeTrackingEnabled)
                {
                    Marka.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Works like FixupMarka for NaletId, and also keeps the inverse Nalet.FlightLog collection
        /// in step.
        /// </summary>
        private void FixupNalet(Nalet previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains checks let this run more than once for the same pair without removing
            // twice or adding a duplicate.
            if (previousValue != null && previousValue.FlightLog.Contains(this))
            {
                previousValue.FlightLog.Remove(this);
            }
            if (Nalet != null)
            {
                if (!Nalet.FlightLog.Contains(this))
                {
                    // Adds this log to the new Nalet's collection once. NaletId is then set from
                    // Nalet.id, which its setter accepts since the ids match.
                    Nalet.FlightLog.Add(this);
                }
                NaletId = Nalet.id;
            }
            else if (!skipKeys)
            {
                NaletId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Nalet")
                    && ChangeTracker.OriginalValues["Nalet"] == Nalet)
                {
                    ChangeTracker.OriginalValues.Remove("Nalet");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Nalet", previousValue);
                }
                if (Nalet != null && !Nalet.ChangeTracker.ChangeTrackingEnabled)
                {
                    Nalet.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Has no skipKeys and no else branch. RouteId is a non-nullable Guid, so clearing Route
        /// leaves RouteId at its last value.
        /// </summary>
        private void FixupRoute(Route previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.FlightLog.Contains(this))
            {
                previousValue.FlightLog.Remove(this);
            }
            if (Route != null)
            {
                if (!Route.FlightLog.Contains(this))
                {
                    Route.FlightLog.Add(this);
                }
                // Re-enters the RouteId setter; Route.Id now matches, so the reference is kept.
                RouteId = Route.Id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Route")
                    && ChangeTracker.OriginalValues["Route"] == Route)
                {
                    ChangeTracker.OriginalValues.Remove("Route");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Route", previousValue);
                }
                if (Route != null && !Route.ChangeTracker.ChangeTrackingEnabled)
                {
                    Route.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupMarka, with ALO.AloId written to AbId.
        /// </summary>
        private void FixupALO(ALO previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (ALO != null)
            {
                AbId = ALO.AloId;
            }
            else if (!skipKeys)
            {
                AbId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ALO")
                    && ChangeTracker.OriginalValues["ALO"] == ALO)
                {
                    ChangeTracker.OriginalValues.Remove("ALO");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO", previousValue);
                }
                if (ALO != null && !ALO.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupMarka, with ALO1.AloId written to AoId.
        /// </summary>
        private void FixupALO1(ALO previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (ALO1 != null)
            {
                AoId = ALO1.AloId;
            }
            else if (!skipKeys)
            {
                AoId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ALO1")
                    && ChangeTracker.OriginalValues["ALO1"] == ALO1)
                {
                    ChangeTracker.OriginalValues.Remove("ALO1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ALO1", previousValue);
                }
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ALO1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Runs on every change to FlightLogLandingPoint and sets each child's FlightLog
        /// back-reference to match membership. When tracking is on, it also records additions and
        /// removals.
        /// </summary>
        private void FixupFlightLogLandingPoint(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            // A Move only reorders items, so there is nothing to fix.
            if (e.Action == NotifyCollectionChangedAction.Move)
                return;
    
            // A Replace carries both lists and is handled as an addition followed by a removal. A
            // Reset carries neither, so nothing happens for it.
            if (e.NewItems != null)
            {
                foreach (FlightLogLandingPoint item in e.NewItems)
                {
                    // Points the child at this log; with tracking on, the child starts tracking
                    // before its addition is recorded.
                    item.FlightLog = this;
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Recorded under the property name, so additions are kept per collection.
                        ChangeTracker.RecordAdditionToCollectionProperties("FlightLogLandingPoint", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (FlightLogLandingPoint item in e.OldItems)
                {
                    // The link is cleared only while it still points here, so a child that has
                    // already been given another log keeps that log.
                    if (ReferenceEquals(item.FlightLog, this))
                    {
                        item.FlightLog = null;
                    }
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // The removal is recorded even when the child now belongs to another log.
                        ChangeTracker.RecordRemovalFromCollectionProperties("FlightLogLandingPoint", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Same handling as FixupFlightLogLandingPoint, applied to FlightLogWorkPlan children.
        /// </summary>
        private void FixupFlightLogWorkPlan(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e.Action == NotifyCollectionChangedAction.Move)
                return;
    
            if (e.NewItems != null)
            {
                foreach (FlightLogWorkPlan item in e.NewItems)
                {
                    item.FlightLog = this;
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("FlightLogWorkPlan", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (FlightLogWorkPlan item in e.OldItems)
                {
                    if (ReferenceEquals(item.FlightLog, this))
                    {
                        item.FlightLog = null;
                    }
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("FlightLogWorkPlan", item);
                    }
                }
            }
        }

        #endregion

    }
}
