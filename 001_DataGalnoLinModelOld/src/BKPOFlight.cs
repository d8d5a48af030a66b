/*
 * Represents one flight as a self-tracking entity with scalar columns, key strings for a flight
 * plan, pilot, plane and begin and end events, and the matching object references. Assigning a
 * reference runs its Fixup method, which moves the flight between the related objects'
 * back-collections, copies the related id into the key string and records the old reference in the
 * ChangeTracker. Assigning a key string that no longer matches the loaded reference drops that
 * reference. While IsDeserializing is true all fixup is skipped, and tracking is switched on once
 * deserialization finishes.
 */
namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// KnownType lists the four related types so the data-contract serializer can read them inside
    /// a flight graph, and IsReference=true keeps object identity, so a plan shared by several
    /// flights is written once and restored as one instance.
    /// </summary>
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BKPOFlightPlan))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BKPOPilot))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BKPOPlane))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(gpsEvent))]
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class BKPOFlight: IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Primary key: once tracking is on, the value can change only while the state is Added; in
        /// any other state the setter throws before storing anything, so a key edit on a loaded row
        /// fails at the call site.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id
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
                        throw new System.InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        /// <summary>
        /// Nullable comparison is lifted, so null to null raises nothing while null to a date or a
        /// date to null counts as a change and marks the flight Modified.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> dDate
        {
            get
            {
                return _dDate;
            }
            set
            {
                if (_dDate != value)
                {
                    _dDate = value;
                    OnPropertyChanged("dDate");
                }
            }
        }
        private System.Nullable<System.DateTime> _dDate;
    
        /// <summary>
        /// Key behind BKPOPlane: the old value is recorded first, and if a plane is loaded whose id
        /// differs from the new value, that reference is dropped so the reference and the key never
        /// disagree; the check is skipped while IsDeserializing is true.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id_plane
        {
            get
            {
                return _id_plane;
            }
            set
            {
                if (_id_plane != value)
                {
                    ChangeTracker.RecordOriginalValue("id_plane", _id_plane);
                    if (!IsDeserializing)
                    {
                        if (BKPOPlane != null && BKPOPlane.id != value)
                        {
                            BKPOPlane = null;
                        }
                    }
                    _id_plane = value;
                    OnPropertyChanged("id_plane");
                }
            }
        }
        private string _id_plane;

        /// <summary>
        /// Key behind BKPOPilot, kept in step with the reference by the same record, compare and
        /// drop steps as id_plane.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id_pilot
        {
            get
            {
                return _id_pilot;
            }
            set
            {
                if (_id_pilot != value)
                {
                    ChangeTracker.RecordOriginalValue("id_pilot", _id_pilot);
                    if (!IsDeserializing)
                    {
                        if (BKPOPilot != null && BKPOPilot.id != value)
                        {
                            BKPOPilot = null;
                        }
                    }
                    _id_pilot = value;
                    OnPropertyChanged("id_pilot");
                }
            }
        }
        private string _id_pilot;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string cComment
        {
            get
            {
                return _cComment;
            }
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
    
        /// <summary>
        /// Example with plan "A" loaded and value "B": the setter records "A", sees A.id differs
        /// and nulls BKPOFlightPlan, whose fixup removes this flight from A's list and sets
        /// id_fplan to null through a nested call; control then returns here and stores "B", so the
        /// key ends as "B" with no plan loaded.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id_fplan
        {
            get
            {
                return _id_fplan;
            }
            set
            {
                if (_id_fplan != value)
                {
                    ChangeTracker.RecordOriginalValue("id_fplan", _id_fplan);
                    if (!IsDeserializing)
                    {
                        if (BKPOFlightPlan != null && BKPOFlightPlan.id != value)
                        {
                            BKPOFlightPlan = null;
                        }
                    }
                    _id_fplan = value;
                    OnPropertyChanged("id_fplan");
                }
            }
        }
        private string _id_fplan;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> nLength
        {
            get
            {
                return _nLength;
            }
            set
            {
                if (_nLength != value)
                {
                    _nLength = value;
                    OnPropertyChanged("nLength");
                }
            }
        }
        private System.Nullable<int> _nLength;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> nTime
        {
            get
            {
                return _nTime;
            }
            set
            {
                if (_nTime != value)
                {
                    _nTime = value;
                    OnPropertyChanged("nTime");
                }
            }
        }
        private System.Nullable<int> _nTime;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool lAct
        {
            get
            {
                return _lAct;
            }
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
    
        /// <summary>
        /// Key of the begin event; it pairs with the gpsEvent reference, not with gpsEvent1.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id_evbegin
        {
            get
            {
                return _id_evbegin;
            }
            set
            {
                if (_id_evbegin != value)
                {
                    ChangeTracker.RecordOriginalValue("id_evbegin", _id_evbegin);
                    if (!IsDeserializing)
                    {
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
    
        /// <summary>
        /// Key of the end event; it pairs with the gpsEvent1 reference and that event's BKPOFlight1
        /// collection.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id_evend
        {
            get
            {
                return _id_evend;
            }
            set
            {
                if (_id_evend != value)
                {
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

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Reference comparison makes a repeat assignment of the same instance a no-op, which also
        /// ends the loop when the plan's collection handler assigns this flight's plan back; the
        /// new value is stored before the fixup because the fixup reads it through the property.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BKPOFlightPlan BKPOFlightPlan
        {
            get
            {
                return _bKPOFlightPlan;
            }
            set
            {
                if (!ReferenceEquals(_bKPOFlightPlan, value))
                {
                    var previousValue = _bKPOFlightPlan;
                    _bKPOFlightPlan = value;
                    FixupBKPOFlightPlan(previousValue);
                    OnNavigationPropertyChanged("BKPOFlightPlan");
                }
            }
        }
        private BKPOFlightPlan _bKPOFlightPlan;
    
        /// <summary>
        /// Same store-then-fixup order as BKPOFlightPlan, keeping id_pilot and the pilot's
        /// BKPOFlight list in step.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BKPOPilot BKPOPilot
        {
            get
            {
                return _bKPOPilot;
            }
            set
            {
                if (!ReferenceEquals(_bKPOPilot, value))
                {
                    var previousValue = _bKPOPilot;
                    _bKPOPilot = value;
                    FixupBKPOPilot(previousValue);
                    OnNavigationPropertyChanged("BKPOPilot");
                }
            }
        }
        private BKPOPilot _bKPOPilot;
    
        /// <summary>
        /// Same store-then-fixup order, keeping id_plane and the plane's BKPOFlight list in step.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BKPOPlane BKPOPlane
        {
            get
            {
                return _bKPOPlane;
            }
            set
            {
                if (!ReferenceEquals(_bKPOPlane, value))
                {
                    var previousValue = _bKPOPlane;
                    _bKPOPlane = value;
                    FixupBKPOPlane(previousValue);
                    OnNavigationPropertyChanged("BKPOPlane");
                }
            }
        }
        private BKPOPlane _bKPOPlane;
    
        /// <summary>
        /// Both event references have type gpsEvent, but this one is listed in the event's
        /// BKPOFlight collection and gpsEvent1 in its BKPOFlight1 collection, so one event can be
        /// the begin and end of the same flight and appear in both.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public gpsEvent gpsEvent
        {
            get
            {
                return _gpsEvent;
            }
            set
            {
                if (!ReferenceEquals(_gpsEvent, value))
                {
                    var previousValue = _gpsEvent;
                    _gpsEvent = value;
                    FixupgpsEvent(previousValue);
                    OnNavigationPropertyChanged("gpsEvent");
                }
            }
        }
        private gpsEvent _gpsEvent;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public gpsEvent gpsEvent1
        {
            get
            {
                return _gpsEvent1;
            }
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
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// State rule: Unchanged or Modified becomes Modified, while Added and Deleted are left
        /// alone so a new or removed row keeps that status after edits.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                 ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Raises the event without touching the state; a reference change still marks the flight
        /// Modified because its fixup assigns the key string, whose setter calls OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so subscribers must go through the INotifyPropertyChanged
        /// interface to attach handlers.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
    
        #endregion
        /// <summary>
        /// Created on first read of ChangeTracker with the delete handler attached, so every path
        /// that touches the tracker finds one.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        [System.Runtime.Serialization.DataMemberAttribute()]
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
            // Moves the state-change subscription to the new tracker so a replaced tracker no
            // longer calls into this flight.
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
        /// On a move to Deleted, all five references are set to null through their setters, so the
        /// flight leaves every back-collection and each key string becomes null.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
 
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// Set before the serializer assigns members, so setters and fixups do not rewire
        /// references from a half-built graph.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializingAttribute()]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        /// <summary>
        /// Tracking is enabled only after every member is restored, so the restored values
        /// themselves are not recorded as changes.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Each assignment runs the matching fixup, removing this flight from the related object's
        /// collection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            BKPOFlightPlan = null;
            BKPOPilot = null;
            BKPOPlane = null;
            gpsEvent = null;
            gpsEvent1 = null;
        }

        #endregion

        #region Association Fixup
    
        /// <summary>
        /// Order matters: leave the old plan's list, join the new one, sync id_fplan, then update
        /// original values. Every caller in this class passes only the previous value, so skipKeys
        /// stays false and clearing the plan also clears id_fplan.
        /// </summary>
        private void FixupBKPOFlightPlan(BKPOFlightPlan previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains guard avoids a removal the old plan's list would still report when this
            // flight is no longer in it.
            if (previousValue != null && previousValue.BKPOFlight.Contains(this))
            {
                previousValue.BKPOFlight.Remove(this);
            }
    
            if (BKPOFlightPlan != null)
            {
                // When the plan's own collection handler triggered this call, the flight is
                // already in the list, so the guard prevents a second Add.
                if (!BKPOFlightPlan.BKPOFlight.Contains(this))
                {
                    BKPOFlightPlan.BKPOFlight.Add(this);
                }
                // Goes through the id_fplan setter, which records the original key and marks
                // Modified; since the plan's id equals the new value, that setter keeps the
                // reference.
                id_fplan = BKPOFlightPlan.id;
            }
            else if (!skipKeys)
            {
                id_fplan = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: plan P1 changed to P2 records P1; changing back to P1 finds P1 stored
                // and equal to the current plan, so the entry is removed, treating the reference
                // as unchanged.
                if (ChangeTracker.OriginalValues.ContainsKey("BKPOFlightPlan") 
                    && (ChangeTracker.OriginalValues["BKPOFlightPlan"] == BKPOFlightPlan))
                {
                    ChangeTracker.OriginalValues.Remove("BKPOFlightPlan");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("BKPOFlightPlan", previousValue);
                }
                // A plan attached to a tracked flight is made tracked as well, so later edits to
                // it are recorded.
                if (BKPOFlightPlan != null && !BKPOFlightPlan.ChangeTracker.ChangeTrackingEnabled)
                {
                    BKPOFlightPlan.StartTracking();
                }
            }
        }
        /// <summary>
        /// Same steps as FixupBKPOFlightPlan for the pilot, syncing id_pilot and the pilot's
        /// BKPOFlight list.
        /// </summary>
        private void FixupBKPOPilot(BKPOPilot previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.BKPOFlight.Contains(this))
            {
                previousValue.BKPOFlight.Remove(this);
            }
    
            if (BKPOPilot != null)
            {
                if (!BKPOPilot.BKPOFlight.Contains(this))
                {
                    BKPOPilot.BKPOFlight.Add(this);
                }
                id_pilot = BKPOPilot.id;
            }
            else if (!skipKeys)
            {
                id_pilot = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("BKPOPilot") 
                    && (ChangeTracker.OriginalValues["BKPOPilot"] == BKPOPilot))
                {
                    ChangeTracker.OriginalValues.Remove("BKPOPilot");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("BKPOPilot", previousValue);
                }
                if (BKPOPilot != null && !BKPOPilot.ChangeTracker.ChangeTrackingEnabled)
                {
                    BKPOPilot.StartTracking();
                }
            }
        }
        /// <summary>
        /// Same steps for the plane, syncing id_plane and the plane's BKPOFlight list.
        /// </summary>
        private void FixupBKPOPlane(BKPOPlane previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.BKPOFlight.Contains(this))
            {
                previousValue.BKPOFlight.Remove(this);
            }
    
            if (BKPOPlane != null)
            {
                if (!BKPOPlane.BKPOFlight.Contains(this))
                {
                    BKPOPlane.BKPOFlight.Add(this);
                }
                id_plane = BKPOPlane.id;
            }
            else if (!skipKeys)
            {
                id_plane = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("BKPOPlane") 
                    && (ChangeTracker.OriginalValues["BKPOPlane"] == BKPOPlane))
                {
                    ChangeTracker.OriginalValues.Remove("BKPOPlane");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("BKPOPlane", previousValue);
                }
                if (BKPOPlane != null && !BKPOPlane.ChangeTracker.ChangeTrackingEnabled)
                {
                    BKPOPlane.StartTracking();
                }
            }
        }
        /// <summary>
        /// Same steps for the begin event, using the event's BKPOFlight list and id_evbegin.
        /// </summary>
        private void FixupgpsEvent(gpsEvent previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.BKPOFlight.Contains(this))
            {
                previousValue.BKPOFlight.Remove(this);
            }
    
            if (gpsEvent != null)
            {
                if (!gpsEvent.BKPOFlight.Contains(this))
                {
                    gpsEvent.BKPOFlight.Add(this);
                }
                id_evbegin = gpsEvent.id;
            }
            else if (!skipKeys)
            {
                id_evbegin = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("gpsEvent") 
                    && (ChangeTracker.OriginalValues["gpsEvent"] == gpsEvent))
                {
                    ChangeTracker.OriginalValues.Remove("gpsEvent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("gpsEvent", previousValue);
                }
                if (gpsEvent != null && !gpsEvent.ChangeTracker.ChangeTrackingEnabled)
                {
                    gpsEvent.StartTracking();
                }
            }
        }
        /// <summary>
        /// Same steps for the end event, but using the event's BKPOFlight1 list and id_evend, so
        /// begin and end links stay in separate collections.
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
