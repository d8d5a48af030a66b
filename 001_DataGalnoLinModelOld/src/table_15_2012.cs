/*
 * Holds one entity that tracks its own changes and keeps its links to an ALO, a Ter and two
 * Appraisal objects in step with the matching key strings. Each scalar setter ignores an unchanged
 * value; otherwise it goes through OnPropertyChanged, which marks the tracker Modified unless the
 * object is Added or Deleted. Setting a navigation property calls its Fixup method. That method
 * moves this object between the related objects' collections, copies the related id into the key
 * string and records the old reference. Setting a key string to a different id drops the
 * navigation it no longer matches. During data-contract deserialization, IsDeserializing suspends
 * this syncing, and deserialization ends by turning tracking on.
 */
#pragma warning disable 1591

namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference keeps object identity in the serialized graph, so the cycles formed by this
    /// object and its related objects' collections can be written and read back; the known types
    /// let those related objects appear in the contract.
    /// </summary>
    [DataContract(IsReference = true), KnownType(typeof(Appraisal))]
    [KnownType(typeof(Ter))]
    [KnownType(typeof(ALO))]
    public class table_15_2012 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // With tracking on, the key may change only while the object is Added; an
                    // Unchanged, Modified or Deleted tracked object throws instead. Whenever
                    // ChangeTrackingEnabled is false, any value is accepted.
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
        public string Ter
        {
            get { return _ter; }
            set
            {
                if (_ter != value)
                {
                    // The old key is passed to the tracker as an original value. The Ter1 check
                    // below keeps the navigation only while its id still equals the new key, so a
                    // stale Ter1 is not left beside the new key.
                    ChangeTracker.RecordOriginalValue("Ter", _ter);
                    // While deserializing, both the key and the navigation are taken as read,
                    // without cross-checking.
                    if (!IsDeserializing)
                    {
                        // Example: with Ter1.id "A", setting Ter to "B" clears Ter1. FixupTer1
                        // then removes this object from the old Ter's collection but leaves the
                        // key alone, so _ter ends as "B".
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("Ter");
                }
            }
        }
        private string _ter;
    
        [DataMember]
        public string Alo
        {
            get { return _alo; }
            set
            {
                if (_alo != value)
                {
                    ChangeTracker.RecordOriginalValue("Alo", _alo);
                    if (!IsDeserializing)
                    {
                        // Same rule as Ter: a different Alo detaches ALO1, and that fixup leaves
                        // the key string as it is.
                        if (ALO1 != null && ALO1.id != value)
                        {
                            ALO1 = null;
                        }
                    }
                    _alo = value;
                    OnPropertyChanged("Alo");
                }
            }
        }
        private string _alo;
    
        /// <summary>
        /// Unlike the nullable measures below, Year is a plain decimal, so a new object starts at 0
        /// rather than null.
        /// </summary>
        [DataMember]
        public decimal Year
        {
            get { return _year; }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    OnPropertyChanged("Year");
                }
            }
        }
        private decimal _year;
    
        [DataMember]
        public string OuterAlo
        {
            get { return _outerAlo; }
            set
            {
                if (_outerAlo != value)
                {
                    _outerAlo = value;
                    OnPropertyChanged("OuterAlo");
                }
            }
        }
        private string _outerAlo;
    
        /// <summary>
        /// The nullable measures below follow one pattern: the != check on Nullable values treats
        /// null as distinct from any number, so going from null to 0 raises a change while null to
        /// null does not.
        /// </summary>
        [DataMember]
        public Nullable<decimal> MissionTime
        {
            get { return _missionTime; }
            set
            {
                if (_missionTime != value)
                {
                    _missionTime = value;
                    OnPropertyChanged("MissionTime");
                }
            }
        }
        private Nullable<decimal> _missionTime;
    
        [DataMember]
        public Nullable<int> DestroyedFire
        {
            get { return _destroyedFire; }
            set
            {
                if (_destroyedFire != value)
                {
                    _destroyedFire = value;
                    OnPropertyChanged("DestroyedFire");
                }
            }
        }
        private Nullable<int> _destroyedFire;
    
        [DataMember]
        public Nullable<int> Jump
        {
            get { return _jump; }
            set
            {
                if (_jump != value)
                {
                    _jump = value;
                    OnPropertyChanged("Jump");
                }
            }
        }
        private Nullable<int> _jump;
    
        [DataMember]
        public Nullable<int> IntervalJump
        {
            get { return _intervalJump; }
            set
            {
                if (_intervalJump != value)
                {
                    _intervalJump = value;
                    OnPropertyChanged("IntervalJump");
                }
            }
        }
        private Nullable<int> _intervalJump;
    
        [DataMember]
        public Nullable<int> Descent
        {
            get { return _descent; }
            set
            {
                if (_descent != value)
                {
                    _descent = value;
                    OnPropertyChanged("Descent");
                }
            }
        }
        private Nullable<int> _descent;
    
        [DataMember]
        public Nullable<int> IntervalDescent
        {
            get { return _intervalDescent; }
            set
            {
                if (_intervalDescent != value)
                {
                    _intervalDescent = value;
                    OnPropertyChanged("IntervalDescent");
                }
            }
        }
        private Nullable<int> _intervalDescent;
    
        [DataMember]
        public Nullable<decimal> WaitingTime
        {
            get { return _waitingTime; }
            set
            {
                if (_waitingTime != value)
                {
                    _waitingTime = value;
                    OnPropertyChanged("WaitingTime");
                }
            }
        }
        private Nullable<decimal> _waitingTime;
    
        [DataMember]
        public Nullable<decimal> FirefightingTime
        {
            get { return _firefightingTime; }
            set
            {
                if (_firefightingTime != value)
                {
                    _firefightingTime = value;
                    OnPropertyChanged("FirefightingTime");
                }
            }
        }
        private Nullable<decimal> _firefightingTime;
    
        [DataMember]
        public string AvailabilityComment
        {
            get { return _availabilityComment; }
            set
            {
                if (_availabilityComment != value)
                {
                    ChangeTracker.RecordOriginalValue("AvailabilityComment", _availabilityComment);
                    if (!IsDeserializing)
                    {
                        // Example: with Appraisal.id "A", setting "B" sets Appraisal to null.
                        // FixupAppraisal then calls back into this setter with null, which stores
                        // null. After that returns, the outer set stores "B", so the final key is
                        // "B" with no Appraisal.
                        if (Appraisal != null && Appraisal.id != value)
                        {
                            Appraisal = null;
                        }
                    }
                    _availabilityComment = value;
                    OnPropertyChanged("AvailabilityComment");
                }
            }
        }
        private string _availabilityComment;
    
        [DataMember]
        public string WorkComment
        {
            get { return _workComment; }
            set
            {
                if (_workComment != value)
                {
                    ChangeTracker.RecordOriginalValue("WorkComment", _workComment);
                    if (!IsDeserializing)
                    {
                        // Pairs with Appraisal1 rather than Appraisal, and goes through the same
                        // re-entrant null-then-value sequence when the link is dropped.
                        if (Appraisal1 != null && Appraisal1.id != value)
                        {
                            Appraisal1 = null;
                        }
                    }
                    _workComment = value;
                    OnPropertyChanged("WorkComment");
                }
            }
        }
        private string _workComment;
    
        [DataMember]
        public Nullable<int> Pdps
        {
            get { return _pdps; }
            set
            {
                if (_pdps != value)
                {
                    _pdps = value;
                    OnPropertyChanged("Pdps");
                }
            }
        }
        private Nullable<int> _pdps;

        #endregion


        #region Navigation Properties
    
        [DataMember]
        public ALO ALO1
        {
            get { return _aLO1; }
            set
            {
                // Reference comparison, not Equals, so only assigning another instance runs the
                // fixup; the previous value is kept so FixupALO1 can detach this object from it.
                if (!ReferenceEquals(_aLO1, value))
                {
                    var previousValue = _aLO1;
                    _aLO1 = value;
                    FixupALO1(previousValue);
                    // This only notifies listeners; any state change comes from the key string set
                    // inside the fixup.
                    OnNavigationPropertyChanged("ALO1");
                }
            }
        }
        private ALO _aLO1;
    
        [DataMember]
        public Appraisal Appraisal
        {
            get { return _appraisal; }
            set
            {
                if (!ReferenceEquals(_appraisal, value))
                {
                    var previousValue = _appraisal;
                    _appraisal = value;
                    FixupAppraisal(previousValue);
                    OnNavigationPropertyChanged("Appraisal");
                }
            }
        }
        private Appraisal _appraisal;
    
        [DataMember]
        public Appraisal Appraisal1
        {
            get { return _appraisal1; }
            set
            {
                if (!ReferenceEquals(_appraisal1, value))
                {
                    var previousValue = _appraisal1;
                    _appraisal1 = value;
                    FixupAppraisal1(previousValue);
                    OnNavigationPropertyChanged("Appraisal1");
                }
            }
        }
        private Appraisal _appraisal1;
    
        [DataMember]
        public Ter Ter1
        {
            get { return _ter1; }
            set
            {
                if (!ReferenceEquals(_ter1, value))
                {
                    var previousValue = _ter1;
                    _ter1 = value;
                    FixupTer1(previousValue);
                    OnNavigationPropertyChanged("Ter1");
                }
            }
        }
        private Ter _ter1;

        #endregion


        #region Change Tracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Any scalar change moves an Unchanged object to Modified, while Added and Deleted
            // stay as they are; listeners are called after the state update.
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
        /// Raised for references only, so replacing a navigation by itself does not mark this
        /// object Modified.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The event is reached only through the INotifyPropertyChanged interface; subscribers are
        /// stored in the private _propertyChanged delegate that both raising methods call.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first read, so the getter never returns null; each tracker it creates
                // is subscribed to the state-change handler.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += new EventHandler<ObjectStateChangingEventArgs>(HandleObjectStateChanging);
                }
                return _changeTracker;
            }
            set
            {
                if (_changeTracker != null)
                {
                    // Removing with a fresh delegate works because delegates over the same method
                    // and target compare equal; this takes the handler off the old tracker, so a
                    // replaced tracker no longer clears this object's links.
                    _changeTracker.ObjectStateChanging -= new EventHandler<ObjectStateChangingEventArgs>(HandleObjectStateChanging);
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += new EventHandler<ObjectStateChangingEventArgs>(HandleObjectStateChanging);
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // When the tracker reports a change to Deleted, all four links are cleared, and each
            // fixup takes this object out of the related object's collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the key setters and
        /// all four fixups check it, so the incoming graph is kept as serialized.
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
            // Turning tracking on here means later key and navigation changes are recorded, and
            // the id setter starts enforcing its rule.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// Each navigation is set to null through its setter so the fixups run. For Appraisal and
        /// Appraisal1 this also nulls AvailabilityComment and WorkComment, while Alo and Ter keep
        /// their values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            ALO1 = null;
            Appraisal = null;
            Appraisal1 = null;
            Ter1 = null;
        }

        #endregion


        #region Association Fixup
    
        private void FixupALO1(ALO previousValue)
        {
            // During deserialization the fixup returns at once, so the collections and keys are
            // left as read and no original value is recorded.
            if (IsDeserializing)
            {
                return;
            }
    
            // The Contains guards keep each step idempotent: the previous ALO loses this object
            // only if it holds it, and the new ALO gains it only once.
            if (previousValue != null && previousValue.table_15_2012.Contains(this))
            {
                previousValue.table_15_2012.Remove(this);
            }
    
            if (ALO1 != null)
            {
                if (!ALO1.table_15_2012.Contains(this))
                {
                    ALO1.table_15_2012.Add(this);
                }

                // Copying the id goes through the Alo setter; since the value equals ALO1.id, the
                // setter's mismatch check leaves ALO1 in place.
                Alo = ALO1.id;
            } 

            // If the newly assigned reference equals the stored original, the entry is removed,
            // treating the link as back to its original; otherwise the previous reference is
            // recorded. Example: changing ALO1 from X to Y records X, and changing back to X
            // removes the entry when X is what is stored.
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
                // The new ALO is switched into tracking so that its side of the relation is
                // recorded as well.
                if (ALO1 != null && !ALO1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)ALO1).StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Works like FixupALO1, but a null Appraisal also clears AvailabilityComment unless
        /// skipKeys is true; the setter calls it with the default false.
        /// </summary>
        private void FixupAppraisal(Appraisal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.table_15_2012.Contains(this))
            {
                previousValue.table_15_2012.Remove(this);
            }
    
            if (Appraisal != null)
            {
                if (!Appraisal.table_15_2012.Contains(this))
                {
                    Appraisal.table_15_2012.Add(this);
                }

                AvailabilityComment = Appraisal.id;
            }
            else if (!skipKeys)
            {
                // This set re-enters the AvailabilityComment setter. With Appraisal already null,
                // its mismatch check is skipped, so no further fixup follows.
                AvailabilityComment = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Appraisal")
                    && ChangeTracker.OriginalValues["Appraisal"] == Appraisal)
                {
                    ChangeTracker.OriginalValues.Remove("Appraisal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Appraisal", previousValue);
                }
                if (Appraisal != null && !Appraisal.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)Appraisal).StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupAppraisal for the second link, using the related Appraisal's table_15_20121
        /// collection and the WorkComment key.
        /// </summary>
        private void FixupAppraisal1(Appraisal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.table_15_20121.Contains(this))
            {
                previousValue.table_15_20121.Remove(this);
            }
    
            if (Appraisal1 != null)
            {
                if (!Appraisal1.table_15_20121.Contains(this))
                {
                    Appraisal1.table_15_20121.Add(this);
                }

                WorkComment = Appraisal1.id;
            }
            else if (!skipKeys)
            {
                WorkComment = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Appraisal1")
                    && ChangeTracker.OriginalValues["Appraisal1"] == Appraisal1)
                {
                    ChangeTracker.OriginalValues.Remove("Appraisal1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Appraisal1", previousValue);
                }
                if (Appraisal1 != null && !Appraisal1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)Appraisal1).StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Follows the same sequence as FixupALO1 for the Ter link; a null Ter1 leaves the Ter key
        /// unchanged.
        /// </summary>
        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.table_15_2012.Contains(this))
            {
                previousValue.table_15_2012.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.table_15_2012.Contains(this))
                {
                    Ter1.table_15_2012.Add(this);
                }
                // As with Alo, the Ter setter sees an id equal to Ter1.id and keeps Ter1.
                Ter = Ter1.id;
            } 

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter1")
                    && ChangeTracker.OriginalValues["Ter1"] == Ter1)
                {
                    ChangeTracker.OriginalValues.Remove("Ter1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter1", previousValue);
                }
                if (Ter1 != null && !Ter1.ChangeTracker.ChangeTrackingEnabled)
                {
                    ((IObjectWithChangeTracker)Ter1).StartTracking();
                }
            }
        }

        #endregion

    }
}
#pragma warning restore 1591
