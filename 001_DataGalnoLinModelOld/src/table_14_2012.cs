/*
 * Holds one row of table_14_2012 as a serializable self-tracking object. Scalar properties raise
 * PropertyChanged and move the attached ObjectChangeTracker to Modified, and four navigation
 * properties link the row to two Appraisal and two Ter objects. Each link is kept in step with a
 * string key property: setting the reference copies the related object's id into the key and adds
 * this row to the related object's collection, while setting the key to a different id drops a
 * loaded reference. While a data contract deserializer rebuilds the object, fixups and key-driven
 * drops are suspended; tracking is switched on when it finishes, and a move to Deleted clears all
 * four links.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference makes the serializer keep object identity, so the cycles formed by this row and
    /// the collections on its related objects serialize once per object; the KnownType entries
    /// admit the two related types into the contract.
    /// </summary>
    [DataContract(IsReference=true), KnownType(typeof(Appraisal)), KnownType(typeof(Ter))]
    public class table_14_2012 : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property: once tracking is on, it can change only while the state is Added,
        /// otherwise the setter throws before anything is stored or reported. Assigning the value
        /// it already has is a no-op and never throws.
        /// </summary>
        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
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
                    // The old key is handed to the tracker before anything else changes, so it is
                    // captured even when the nested updates below run.
                    ChangeTracker.RecordOriginalValue("Ter", _ter);
                    if (!IsDeserializing)
                    {
                        // Ter holds the id of Ter2. A loaded Ter2 whose id no longer matches is
                        // dropped, which through FixupTer2 also removes this row from that
                        // object's table_14_20121; a matching id keeps the reference. During
                        // deserialization the check is skipped because Ter2 may not be restored
                        // yet.
                        if (Ter2 != null && Ter2.id != value)
                        {
                            Ter2 = null;
                        }
                    }
                    _ter = value;
                    OnPropertyChanged("Ter");
                }
            }
        }
        private string _ter;
    
        /// <summary>
        /// Plain scalar: the inequality test keeps repeated assignments of the same value from
        /// raising PropertyChanged or marking the object Modified.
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
        public string OuterTer
        {
            get { return _outerTer; }
            set
            {
                if (_outerTer != value)
                {
                    ChangeTracker.RecordOriginalValue("OuterTer", _outerTer);
                    if (!IsDeserializing)
                    {
                        // OuterTer is the key of Ter1. Example: with Ter1.id "A", setting OuterTer
                        // to "B" nulls Ter1; FixupTer1 then sets OuterTer to null through this
                        // same setter, and when control returns here _outerTer is overwritten with
                        // "B", so the final key is the requested one.
                        if (Ter1 != null && Ter1.id != value)
                        {
                            Ter1 = null;
                        }
                    }
                    _outerTer = value;
                    OnPropertyChanged("OuterTer");
                }
            }
        }
        private string _outerTer;
    
        [DataMember]
        public bool Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged("Type");
                }
            }
        }
        private bool _type;
    
        /// <summary>
        /// Nullable scalars compare with lifted !=, so going between null and a value counts as a
        /// change and raises the event, while null to null does not.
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
                        // AvailabilityComment is compared against Appraisal.id here and written
                        // from it by FixupAppraisal, so it acts as the key for Appraisal; the same
                        // drop-on-mismatch rule as for Ter applies.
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
                        // Same pattern for Appraisal1, whose fixup writes WorkComment.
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
    
        /// <summary>
        /// Non-nullable, so a new object starts at 0 rather than null.
        /// </summary>
        [DataMember]
        public int Priravo
        {
            get { return _priravo; }
            set
            {
                if (_priravo != value)
                {
                    _priravo = value;
                    OnPropertyChanged("Priravo");
                }
            }
        }
        private int _priravo;
    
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
        public Appraisal Appraisal
        {
            get { return _appraisal; }
            set
            {
                // Reference identity, not equality, decides whether anything happens.
                if (!ReferenceEquals(_appraisal, value))
                {
                    var previousValue = _appraisal;
                    // The field is assigned before the fixup runs so FixupAppraisal reads the new
                    // value through the property, while the old one is passed in to be unlinked.
                    _appraisal = value;
                    FixupAppraisal(previousValue);
                    // The navigation event does not touch the tracker state; any state change
                    // comes from the key property the fixup writes.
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
                // Same sequence as Appraisal, with FixupAppraisal1 and the related table_14_20121
                // collection.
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
                // Same sequence as Appraisal, with FixupTer1 and the related table_14_2012
                // collection.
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
    
        [DataMember]
        public Ter Ter2
        {
            get { return _ter2; }
            set
            {
                // Same sequence as Appraisal, with FixupTer2 and the related table_14_20121
                // collection.
                if (!ReferenceEquals(_ter2, value))
                {
                    var previousValue = _ter2;
                    _ter2 = value;
                    FixupTer2(previousValue);
                    OnNavigationPropertyChanged("Ter2");
                }
            }
        }
        private Ter _ter2;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Any scalar change moves an object in any other state to Modified; Added and Deleted
            // are kept so an insert or delete is not turned into an update. This happens whether
            // or not ChangeTrackingEnabled is on.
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
        /// reference, and they land on the private _propertyChanged that both raise methods invoke.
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
            // Created on first read and subscribed at that moment, so every path that touches
            // ChangeTracker gets a tracker wired to HandleObjectStateChanging; the property
            // setters rely on this getter never returning null.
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
                // Swapping trackers unhooks the old one first so a discarded tracker can no longer
                // clear this object's links; assigning null leaves none, and the next read creates
                // a fresh one.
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
           // Only a move to Deleted matters: the row is then detached from all four related
           // objects.
           if (e.NewState == ObjectState.Deleted)
           {
               ClearNavigationProperties();
           }
        }

        #endregion
    
        #region Association Fixup
    
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; fixups and
        /// key-driven drops check it so a partly rebuilt graph is left alone.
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
            // Tracking is turned on only after all members have been restored, so an object
            // arrives from deserialization already tracking.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment runs its fixup, so clearing also removes this row from the related
        /// collections and, for the two Appraisal links and Ter1, nulls the matching key.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Appraisal = null;
            Appraisal1 = null;
            Ter1 = null;
            Ter2 = null;
        }
    
        /// <summary>
        /// With skipKeys true, a null Appraisal leaves AvailabilityComment as it is.
        /// </summary>
        private void FixupAppraisal(Appraisal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Unlink from the old Appraisal first; the Contains check makes the step harmless when
            // the other side has already moved this row.
            if (previousValue != null && previousValue.table_14_2012.Contains(this))
            {
                previousValue.table_14_2012.Remove(this);
            }
    
            if (Appraisal != null)
            {
                // Contains stops a duplicate entry when the Appraisal side has already added this
                // row.
                if (!Appraisal.table_14_2012.Contains(this))
                {
                    Appraisal.table_14_2012.Add(this);
                }
    
                // Copying the id goes through the AvailabilityComment setter; because it now
                // matches Appraisal.id, that setter keeps the reference instead of dropping it.
                AvailabilityComment = Appraisal.id;
            }
            else if (!skipKeys)
            {
                AvailabilityComment = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: changing Appraisal from A to B records A; changing back to A finds the
                // stored A equal to the current value and removes the entry, so the reference
                // counts as unchanged.
                if (ChangeTracker.OriginalValues.ContainsKey("Appraisal")
                    && ChangeTracker.OriginalValues["Appraisal"] == Appraisal)
                {
                    ChangeTracker.OriginalValues.Remove("Appraisal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Appraisal", previousValue);
                }
                // A related object that is not yet tracking has StartTracking called on it, but
                // only while this object is tracking.
                if (Appraisal != null && !Appraisal.ChangeTracker.ChangeTrackingEnabled)
                {
                    Appraisal.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirror of FixupAppraisal for Appraisal1, its table_14_20121 collection and the
        /// WorkComment key.
        /// </summary>
        private void FixupAppraisal1(Appraisal previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.table_14_20121.Contains(this))
            {
                previousValue.table_14_20121.Remove(this);
            }
    
            if (Appraisal1 != null)
            {
                if (!Appraisal1.table_14_20121.Contains(this))
                {
                    Appraisal1.table_14_20121.Add(this);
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
                    Appraisal1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirror of FixupAppraisal for Ter1, its table_14_2012 collection and the OuterTer key.
        /// </summary>
        private void FixupTer1(Ter previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.table_14_2012.Contains(this))
            {
                previousValue.table_14_2012.Remove(this);
            }
    
            if (Ter1 != null)
            {
                if (!Ter1.table_14_2012.Contains(this))
                {
                    Ter1.table_14_2012.Add(this);
                }
    
                OuterTer = Ter1.id;
            }
            else if (!skipKeys)
            {
                OuterTer = null;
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
                    Ter1.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same unlink, link and original-value steps for Ter2 and table_14_20121; it takes no
        /// skipKeys argument, and a key is written only when Ter2 is non-null.
        /// </summary>
        private void FixupTer2(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.table_14_20121.Contains(this))
            {
                previousValue.table_14_20121.Remove(this);
            }
    
            if (Ter2 != null)
            {
                if (!Ter2.table_14_20121.Contains(this))
                {
                    Ter2.table_14_20121.Add(this);
                }
    
                // this.Ter is the string property, so this assignment goes through the Ter setter
                // and marks the object Modified when the id differs.
                this.Ter = Ter2.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter2")
                    && ChangeTracker.OriginalValues["Ter2"] == Ter2)
                {
                    ChangeTracker.OriginalValues.Remove("Ter2");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter2", previousValue);
                }
                if (Ter2 != null && !Ter2.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter2.StartTracking();
                }
            }
        }

        #endregion
    }
}
