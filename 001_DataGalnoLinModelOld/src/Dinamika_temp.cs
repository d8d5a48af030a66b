/*
 * Stores one record of dated decimal area figures and integer counts as a serializable,
 * self-tracking entity linked to three parent objects: Fires_temp, Nevisad and Pstate. Each scalar
 * setter ignores a value equal to the current one. Otherwise it stores the value and calls
 * OnPropertyChanged, which sets the shared ChangeTracker to Modified unless it is Added or
 * Deleted, then raises PropertyChanged. Each parent has a string key and a navigation property,
 * and a Fixup method keeps the two in step: it moves this object between the parents'
 * Dinamika_temp collections, copies the parent's id into the key and records the original
 * reference. While IsDeserializing is set, between the OnDeserializing and OnDeserialized
 * callbacks, this syncing is off so values load as stored; change tracking is turned on
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    [DataContractAttribute(IsReference=true)]
    [KnownTypeAttribute(typeof(Pstate))]
    [KnownTypeAttribute(typeof(Fires_temp))]
    [KnownTypeAttribute(typeof(Nevisad))]
    public partial class Dinamika_temp : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property. Unlike the three foreign keys below, its setter records no original value.
        /// </summary>
        [DataMemberAttribute()]
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                // String != compares by value, so assigning an equal string held in another
                // instance neither throws nor marks the object Modified.
                if (_id != value)
                {
                    // Once tracking is enabled, the key is frozen unless the state is Added. An
                    // untracked object, or one in the Added state, can still be given a new id.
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
    
        /// <summary>
        /// Foreign key paired with the Fires_temp navigation property. FixupFires_temp writes to it
        /// through this setter.
        /// </summary>
        [DataMemberAttribute()]
        public string Fires_tempId
        {
            get
            {
                return _Fires_tempId;
            }
            set
            {
                if (_Fires_tempId != value)
                {
                    // The original value is recorded first, while _Fires_tempId still holds the
                    // old key.
                    ChangeTracker.RecordOriginalValue("Fires_tempId", _Fires_tempId);
                    if (!IsDeserializing)
                    {
                        // Example: Fires_temp is loaded with id "A" and the key is set to "B". The
                        // navigation is then dropped through its setter, whose fixup removes this
                        // object from A's collection and leaves the key alone, and the key becomes
                        // "B". Setting the key to "A" keeps the navigation. This check is skipped
                        // while deserializing, so a key and a navigation that arrive in either
                        // order do not clear each other.
                        if (Fires_temp != null && Fires_temp.id != value)
                        {
                            Fires_temp = null;
                        }
                    }
                    _Fires_tempId = value;
                    OnPropertyChanged("Fires_tempId");
                }
            }
        }
        private string _Fires_tempId;
    
        /// <summary>
        /// Plain scalar. Its setter records no original value and is tied to no navigation
        /// property.
        /// </summary>
        [DataMemberAttribute()]
        public string DinamikaId
        {
            get
            {
                return _DinamikaId;
            }
            set
            {
                if (_DinamikaId != value)
                {
                    _DinamikaId = value;
                    OnPropertyChanged("DinamikaId");
                }
            }
        }
        private string _DinamikaId;
    
        [DataMemberAttribute()]
        public global::System.DateTime Date
        {
            get
            {
                return _Date;
            }
            set
            {
                // DateTime equality compares ticks only. A value with the same ticks but a
                // different DateTimeKind counts as equal, so it is not stored and the old Kind
                // remains.
                if (_Date != value)
                {
                    _Date = value;
                    OnPropertyChanged("Date");
                }
            }
        }
        private global::System.DateTime _Date;
    
        [DataMemberAttribute()]
        public string PstateId
        {
            get
            {
                return _PstateId;
            }
            set
            {
                if (_PstateId != value)
                {
                    // Same pattern as Fires_tempId. A key that differs from the loaded Pstate's id
                    // drops that navigation, but while deserializing both are kept as they arrive.
                    ChangeTracker.RecordOriginalValue("PstateId", _PstateId);
                    if (!IsDeserializing)
                    {
                        if (Pstate != null && Pstate.id != value)
                        {
                            Pstate = null;
                        }
                    }
                    _PstateId = value;
                    OnPropertyChanged("PstateId");
                }
            }
        }
        private string _PstateId;
    
        [DataMemberAttribute()]
        public Nullable<decimal> AreaTotal
        {
            get
            {
                return _AreaTotal;
            }
            set
            {
                // Lifted != on Nullable<decimal>: null to null is no change, and null to 0 is a
                // change. Decimal equality ignores scale, so assigning 1.00 over 1.0 raises
                // nothing and keeps 1.0.
                if (_AreaTotal != value)
                {
                    _AreaTotal = value;
                    OnPropertyChanged("AreaTotal");
                }
            }
        }
        private Nullable<decimal> _AreaTotal;
    
        [DataMemberAttribute()]
        public Nullable<decimal> AreaForest
        {
            get
            {
                return _AreaForest;
            }
            set
            {
                if (_AreaForest != value)
                {
                    _AreaForest = value;
                    OnPropertyChanged("AreaForest");
                }
            }
        }
        private Nullable<decimal> _AreaForest;
    
        [DataMemberAttribute()]
        public Nullable<decimal> AreaCover
        {
            get
            {
                return _AreaCover;
            }
            set
            {
                if (_AreaCover != value)
                {
                    _AreaCover = value;
                    OnPropertyChanged("AreaCover");
                }
            }
        }
        private Nullable<decimal> _AreaCover;
    
        [DataMemberAttribute()]
        public Nullable<decimal> AreaCrown
        {
            get
            {
                return _AreaCrown;
            }
            set
            {
                if (_AreaCrown != value)
                {
                    _AreaCrown = value;
                    OnPropertyChanged("AreaCrown");
                }
            }
        }
        private Nullable<decimal> _AreaCrown;
    
        [DataMemberAttribute()]
        public Nullable<decimal> AreaGround
        {
            get
            {
                return _AreaGround;
            }
            set
            {
                if (_AreaGround != value)
                {
                    _AreaGround = value;
                    OnPropertyChanged("AreaGround");
                }
            }
        }
        private Nullable<decimal> _AreaGround;
    
        [DataMemberAttribute()]
        public Nullable<decimal> AreaUnderground
        {
            get
            {
                return _AreaUnderground;
            }
            set
            {
                if (_AreaUnderground != value)
                {
                    _AreaUnderground = value;
                    OnPropertyChanged("AreaUnderground");
                }
            }
        }
        private Nullable<decimal> _AreaUnderground;
    
        [DataMemberAttribute()]
        public Nullable<decimal> AreaLease
        {
            get
            {
                return _AreaLease;
            }
            set
            {
                if (_AreaLease != value)
                {
                    _AreaLease = value;
                    OnPropertyChanged("AreaLease");
                }
            }
        }
        private Nullable<decimal> _AreaLease;
    
        [DataMemberAttribute()]
        public Nullable<int> PeopleGround
        {
            get
            {
                return _PeopleGround;
            }
            set
            {
                // Lifted != on Nullable<int>: null and 0 differ, so clearing a count to null or
                // filling it with 0 both mark the object Modified.
                if (_PeopleGround != value)
                {
                    _PeopleGround = value;
                    OnPropertyChanged("PeopleGround");
                }
            }
        }
        private Nullable<int> _PeopleGround;
    
        [DataMemberAttribute()]
        public Nullable<int> PeopleAvia
        {
            get
            {
                return _PeopleAvia;
            }
            set
            {
                if (_PeopleAvia != value)
                {
                    _PeopleAvia = value;
                    OnPropertyChanged("PeopleAvia");
                }
            }
        }
        private Nullable<int> _PeopleAvia;
    
        [DataMemberAttribute()]
        public Nullable<int> PeopleProtect
        {
            get
            {
                return _PeopleProtect;
            }
            set
            {
                if (_PeopleProtect != value)
                {
                    _PeopleProtect = value;
                    OnPropertyChanged("PeopleProtect");
                }
            }
        }
        private Nullable<int> _PeopleProtect;
    
        [DataMemberAttribute()]
        public Nullable<int> PeopleUseForest
        {
            get
            {
                return _PeopleUseForest;
            }
            set
            {
                if (_PeopleUseForest != value)
                {
                    _PeopleUseForest = value;
                    OnPropertyChanged("PeopleUseForest");
                }
            }
        }
        private Nullable<int> _PeopleUseForest;
    
        [DataMemberAttribute()]
        public Nullable<int> PeopleOther
        {
            get
            {
                return _PeopleOther;
            }
            set
            {
                if (_PeopleOther != value)
                {
                    _PeopleOther = value;
                    OnPropertyChanged("PeopleOther");
                }
            }
        }
        private Nullable<int> _PeopleOther;
    
        [DataMemberAttribute()]
        public Nullable<int> PeopleGroundInterregion
        {
            get
            {
                return _PeopleGroundInterregion;
            }
            set
            {
                if (_PeopleGroundInterregion != value)
                {
                    _PeopleGroundInterregion = value;
                    OnPropertyChanged("PeopleGroundInterregion");
                }
            }
        }
        private Nullable<int> _PeopleGroundInterregion;
    
        [DataMemberAttribute()]
        public Nullable<int> PeopleAviaInterregion
        {
            get
            {
                return _PeopleAviaInterregion;
            }
            set
            {
                if (_PeopleAviaInterregion != value)
                {
                    _PeopleAviaInterregion = value;
                    OnPropertyChanged("PeopleAviaInterregion");
                }
            }
        }
        private Nullable<int> _PeopleAviaInterregion;
    
        [DataMemberAttribute()]
        public Nullable<int> PeopleProtectInterregion
        {
            get
            {
                return _PeopleProtectInterregion;
            }
            set
            {
                if (_PeopleProtectInterregion != value)
                {
                    _PeopleProtectInterregion = value;
                    OnPropertyChanged("PeopleProtectInterregion");
                }
            }
        }
        private Nullable<int> _PeopleProtectInterregion;
    
        [DataMemberAttribute()]
        public Nullable<int> PeopleOtherInterregion
        {
            get
            {
                return _PeopleOtherInterregion;
            }
            set
            {
                if (_PeopleOtherInterregion != value)
                {
                    _PeopleOtherInterregion = value;
                    OnPropertyChanged("PeopleOtherInterregion");
                }
            }
        }
        private Nullable<int> _PeopleOtherInterregion;
    
        [DataMemberAttribute()]
        public Nullable<int> TechnicTractor
        {
            get
            {
                return _TechnicTractor;
            }
            set
            {
                // The count properties from here on follow the same equality-then-notify pattern,
                // with no links to other objects.
                if (_TechnicTractor != value)
                {
                    _TechnicTractor = value;
                    OnPropertyChanged("TechnicTractor");
                }
            }
        }
        private Nullable<int> _TechnicTractor;
    
        [DataMemberAttribute()]
        public Nullable<int> TechnicLandrover
        {
            get
            {
                return _TechnicLandrover;
            }
            set
            {
                if (_TechnicLandrover != value)
                {
                    _TechnicLandrover = value;
                    OnPropertyChanged("TechnicLandrover");
                }
            }
        }
        private Nullable<int> _TechnicLandrover;
    
        [DataMemberAttribute()]
        public Nullable<int> TechnicFire
        {
            get
            {
                return _TechnicFire;
            }
            set
            {
                if (_TechnicFire != value)
                {
                    _TechnicFire = value;
                    OnPropertyChanged("TechnicFire");
                }
            }
        }
        private Nullable<int> _TechnicFire;
    
        [DataMemberAttribute()]
        public Nullable<int> TechnicOther
        {
            get
            {
                return _TechnicOther;
            }
            set
            {
                if (_TechnicOther != value)
                {
                    _TechnicOther = value;
                    OnPropertyChanged("TechnicOther");
                }
            }
        }
        private Nullable<int> _TechnicOther;
    
        [DataMemberAttribute()]
        public Nullable<int> Jump
        {
            get
            {
                return _Jump;
            }
            set
            {
                if (_Jump != value)
                {
                    _Jump = value;
                    OnPropertyChanged("Jump");
                }
            }
        }
        private Nullable<int> _Jump;
    
        /// <summary>
        /// No range check is made on any count, so negative values are stored as given.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<int> Descent
        {
            get
            {
                return _Descent;
            }
            set
            {
                if (_Descent != value)
                {
                    _Descent = value;
                    OnPropertyChanged("Descent");
                }
            }
        }
        private Nullable<int> _Descent;
    
        [DataMemberAttribute()]
        public string NevisadId
        {
            get
            {
                return _NevisadId;
            }
            set
            {
                if (_NevisadId != value)
                {
                    // Example: Nevisad has id "A" and the key is set to "B". The original value
                    // "A" is recorded and Nevisad is set to null. FixupNevisad then sets NevisadId
                    // to null, which re-enters this setter: it records again and raises a change
                    // for null. Finally this outer call stores "B" and raises a change for it.
                    ChangeTracker.RecordOriginalValue("NevisadId", _NevisadId);
                    if (!IsDeserializing)
                    {
                        if (Nevisad != null && Nevisad.id != value)
                        {
                            Nevisad = null;
                        }
                    }
                    _NevisadId = value;
                    OnPropertyChanged("NevisadId");
                }
            }
        }
        private string _NevisadId;
    
        [DataMemberAttribute()]
        public global::System.DateTime DateModify
        {
            get
            {
                return _DateModify;
            }
            set
            {
                // Same DateTime tick comparison as Date. No code in this class updates DateModify
                // when other properties change.
                if (_DateModify != value)
                {
                    _DateModify = value;
                    OnPropertyChanged("DateModify");
                }
            }
        }
        private global::System.DateTime _DateModify;
    
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> DateLocal
        {
            get
            {
                return _DateLocal;
            }
            set
            {
                // A nullable DateTime compares equal only when both values are null or both hold
                // the same ticks.
                if (_DateLocal != value)
                {
                    _DateLocal = value;
                    OnPropertyChanged("DateLocal");
                }
            }
        }
        private Nullable<global::System.DateTime> _DateLocal;
    
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> DateLiquid
        {
            get
            {
                return _DateLiquid;
            }
            set
            {
                if (_DateLiquid != value)
                {
                    _DateLiquid = value;
                    OnPropertyChanged("DateLiquid");
                }
            }
        }
        private Nullable<global::System.DateTime> _DateLiquid;
    
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Navigation to the parent Fires_temp. Its key is mirrored in Fires_tempId, and the
        /// parent's Dinamika_temp collection is kept in step by FixupFires_temp.
        /// </summary>
        [DataMemberAttribute()]
        public Fires_temp Fires_temp
        {
            get
            {
                return _Fires_temp;
            }
            set
            {
                // ReferenceEquals means another instance with the same id still counts as a change
                // and runs the fixup.
                if (!ReferenceEquals(_Fires_temp, value))
                {
                    var previousValue = _Fires_temp;
                    // The field must be assigned before the fixup runs, because the fixup reads
                    // the new parent through the Fires_temp property and gets the old one only as
                    // an argument.
                    _Fires_temp = value;
                    FixupFires_temp(previousValue);
                    // Only the event is raised here. The state becomes Modified only if the fixup
                    // changes the foreign key through its setter.
                    OnNavigationPropertyChanged("Fires_temp");
                }
            }
        }
        private Fires_temp _Fires_temp;
    
        [DataMemberAttribute()]
        public Nevisad Nevisad
        {
            get
            {
                return _Nevisad;
            }
            set
            {
                // Same reference test and ordering as Fires_temp. FixupNevisad also nulls
                // NevisadId when the new value is null.
                if (!ReferenceEquals(_Nevisad, value))
                {
                    var previousValue = _Nevisad;
                    _Nevisad = value;
                    FixupNevisad(previousValue);
                    OnNavigationPropertyChanged("Nevisad");
                }
            }
        }
        private Nevisad _Nevisad;
    
        [DataMemberAttribute()]
        public Pstate Pstate
        {
            get
            {
                return _Pstate;
            }
            set
            {
                // Same reference test and ordering as Fires_temp. Setting null leaves PstateId
                // unchanged.
                if (!ReferenceEquals(_Pstate, value))
                {
                    var previousValue = _Pstate;
                    _Pstate = value;
                    FixupPstate(previousValue);
                    OnNavigationPropertyChanged("Pstate");
                }
            }
        }
        private Pstate _Pstate;

        #endregion
    
        #region ChangeTracking
    
        /// <summary>
        /// Handles change-tracking when the value of a property has changed.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Reading ChangeTracker here creates a tracker if none exists. Added and Deleted are
            // left as they are; any other state, including Unchanged, becomes Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // The event is raised after the state update, so handlers already see Modified.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Handles change-tracking when the value of a navigation property has changed.
        /// </summary>
        /// <param name="propertyName">The name of the Navigation Property that changed value.</param>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            // Unlike OnPropertyChanged, this leaves ChangeTracker.State untouched.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1031:DoNotCatchGeneralExceptionTypes")]
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // Explicit interface implementation: handlers can subscribe only through an
            // INotifyPropertyChanged reference, and they are kept in the private _propertyChanged
            // event.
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
    
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access and wired to HandleObjectStateChanging,
                // so a tracker is always present and subscribed, however it is first reached.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribing first stops a replaced tracker from still clearing this object's
                // navigations. Assigning null is allowed, and the next get then creates a fresh
                // tracker.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Clears the navigation properties when this object is marked as deleted.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event data for the change event.</param>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a transition to Deleted acts; all other state changes are ignored.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// Set only by the serialization callbacks below. Both the foreign-key setters and the
        /// Fixup methods read it to skip their syncing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context", Justification = "Needed for XmlSerializer where the method is actually used")]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Runs before members are filled in, so the key setters keep loaded navigations and
            // the fixups return at once, leaving the parents' collections untouched.
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context", Justification = "Needed for XmlSerializer where the method is actually used")]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // After loading, change tracking is enabled. From then on the id key is frozen unless
            // the state is Added, and later changes are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Its signature matches ObjectStateChanging handlers. When the sender moves to Deleted, it
        /// calls MarkAsDeleted on this object; other transitions do nothing.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Each assignment goes through the navigation setters, so the fixups remove this object
        /// from all three parents' collections. NevisadId becomes null, while Fires_tempId and
        /// PstateId keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Fires_temp = null;
            Nevisad = null;
            Pstate = null;
        }
        private void FixupFires_temp(Fires_temp previousValue)
        {
            // While deserializing, the whole fixup is skipped, including the key copy and the
            // original-value bookkeeping.
            if (IsDeserializing)
            {
                return;
            }
    
            // The old parent loses this object only if its collection still holds it, so a
            // collection that was already cleared causes no error.
            if (previousValue != null && previousValue.Dinamika_temp.Contains(this))
            {
                previousValue.Dinamika_temp.Remove(this);
            }
    
            if (Fires_temp != null)
            {
                // The Contains guard keeps this object from being added twice when the same parent
                // is fixed up again.
                if (!Fires_temp.Dinamika_temp.Contains(this))
                {
                    Fires_temp.Dinamika_temp.Add(this);
                }
                // This goes through the Fires_tempId setter. Because Fires_temp.id equals the new
                // value, the navigation is kept, and a different key records its original and
                // marks the object Modified. This fixup has no else branch, so the key stays when
                // the parent becomes null.
                Fires_tempId = Fires_temp.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: the original parent is A. Setting B records A under "Fires_temp".
                // Setting A again finds the recorded value equal to the current parent, so the
                // entry is removed.
                if (ChangeTracker.OriginalValues.ContainsKey("Fires_temp")
                    && ChangeTracker.OriginalValues["Fires_temp"] == Fires_temp)
                {
                    ChangeTracker.OriginalValues.Remove("Fires_temp");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Fires_temp", previousValue);
                }
                // A new parent whose tracking is off gets StartTracking called, so it is tracked
                // together with this object.
                if (Fires_temp != null && !Fires_temp.ChangeTracker.ChangeTrackingEnabled)
                {
                    Fires_temp.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// The navigation setter calls this without skipKeys, so it is false there and setting
        /// Nevisad to null also sets NevisadId to null.
        /// </summary>
        private void FixupNevisad(Nevisad previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Dinamika_temp.Contains(this))
            {
                previousValue.Dinamika_temp.Remove(this);
            }
    
            if (Nevisad != null)
            {
                if (!Nevisad.Dinamika_temp.Contains(this))
                {
                    Nevisad.Dinamika_temp.Add(this);
                }
                NevisadId = Nevisad.id;
            }
            else if (!skipKeys)
            {
                // This assignment re-enters the NevisadId setter. With Nevisad already null, that
                // setter only records the old key, stores null and raises a change.
                NevisadId = null;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Same revert check as for Fires_temp. An entry equal to the current parent means
                // the original was restored, so the entry is dropped.
                if (ChangeTracker.OriginalValues.ContainsKey("Nevisad")
                    && ChangeTracker.OriginalValues["Nevisad"] == Nevisad)
                {
                    ChangeTracker.OriginalValues.Remove("Nevisad");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Nevisad", previousValue);
                }
                if (Nevisad != null && !Nevisad.ChangeTracker.ChangeTrackingEnabled)
                {
                    Nevisad.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Works like FixupFires_temp. PstateId is copied from a non-null parent and is left alone
        /// when the parent is cleared.
        /// </summary>
        private void FixupPstate(Pstate previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Dinamika_temp.Contains(this))
            {
                previousValue.Dinamika_temp.Remove(this);
            }
    
            if (Pstate != null)
            {
                if (!Pstate.Dinamika_temp.Contains(this))
                {
                    Pstate.Dinamika_temp.Add(this);
                }
                // This goes through the PstateId setter. The ids match, so the Pstate just
                // assigned is not dropped again.
                PstateId = Pstate.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Pstate")
                    && ChangeTracker.OriginalValues["Pstate"] == Pstate)
                {
                    ChangeTracker.OriginalValues.Remove("Pstate");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Pstate", previousValue);
                }
                // As with the other parents, a new Pstate gets StartTracking called only while
                // this object's own tracking is enabled.
                if (Pstate != null && !Pstate.ChangeTracker.ChangeTrackingEnabled)
                {
                    Pstate.StartTracking();
                }
            }
        }

        #endregion

    }
}
