/*
 * Holds one year's firefighting summary plan, with nullable people and equipment counts for
 * several groups, linked to one Ter through both a Ter reference and a TerId key. It is a
 * self-tracking, data-contract-serializable entity. Each setter compares the new value first, then
 * calls OnPropertyChanged, which moves the tracker to Modified unless the state is Added or
 * Deleted, and raises PropertyChanged. Setting Ter runs FixupTer: it moves this plan between the
 * Ter collections, copies the Ter id into TerId and records the original reference. Setting TerId
 * to a different id drops a loaded Ter. Fixup is skipped while deserializing, and tracking is
 * switched on once deserialization ends.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference keeps object identity, so the Ter-to-plan cycle serializes as references instead
    /// of recursing, and KnownType lets the serializer accept Ter instances.
    /// </summary>
    [KnownType(typeof(Ter))]
    [DataContract(IsReference=true)]
    public class FirefightingSummaryPlan: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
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
                    // The key may change only when tracking is off or the state is Added. Because
                    // OnDeserializedMethod turns tracking on, a deserialized Unchanged entity
                    // throws here when its id is changed.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Unlike TerId, no original value is recorded for the key, since a tracked key
                    // can only change while Added.
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;
    
        [DataMember]
        public string TerId
        {
            get
            {
                return _terId;
            }
            set
            {
                if (_terId != value)
                {
                    // The old foreign key is recorded before it is overwritten, so the tracker
                    // still holds the value the entity was loaded with.
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    // During deserialization, members arrive in serializer order, so a Ter that is
                    // already set must not be dropped here.
                    if (!IsDeserializing)
                    {
                        // A key that points elsewhere detaches the stale reference. For example,
                        // with Ter.id "A", setting TerId to "B" sets Ter to null, and that fixup
                        // removes this plan from A's collection before _terId becomes "B".
                        if (this.Ter != null && this.Ter.id != value)
                        {
                            this.Ter = null;
                        }
                    }
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private string _terId;
    
        [DataMember]
        public decimal Year
        {
            get
            {
                return _year;
            }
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
    
        /// <summary>
        /// The lifted != operator treats null and 0 as different, so clearing a count to null, or
        /// setting it from null to 0, still raises a change.
        /// </summary>
        [DataMember]
        public Nullable<int> InstitutionNotePeopleCount
        {
            get
            {
                return _institutionNotePeopleCount;
            }
            set
            {
                if (_institutionNotePeopleCount != value)
                {
                    _institutionNotePeopleCount = value;
                    OnPropertyChanged("InstitutionNotePeopleCount");
                }
            }
        }
        private Nullable<int> _institutionNotePeopleCount;
    
        [DataMember]
        public Nullable<int> InstitutionNoteTechnicCount
        {
            get
            {
                return _institutionNoteTechnicCount;
            }
            set
            {
                if (_institutionNoteTechnicCount != value)
                {
                    _institutionNoteTechnicCount = value;
                    OnPropertyChanged("InstitutionNoteTechnicCount");
                }
            }
        }
        private Nullable<int> _institutionNoteTechnicCount;
    
        [DataMember]
        public Nullable<int> EmercomPeopleCount
        {
            get
            {
                return _emercomPeopleCount;
            }
            set
            {
                if (_emercomPeopleCount != value)
                {
                    _emercomPeopleCount = value;
                    OnPropertyChanged("EmercomPeopleCount");
                }
            }
        }
        private Nullable<int> _emercomPeopleCount;
    
        [DataMember]
        public Nullable<int> EmercomTechnicCount
        {
            get
            {
                return _emercomTechnicCount;
            }
            set
            {
                if (_emercomTechnicCount != value)
                {
                    _emercomTechnicCount = value;
                    OnPropertyChanged("EmercomTechnicCount");
                }
            }
        }
        private Nullable<int> _emercomTechnicCount;
    
        [DataMember]
        public Nullable<int> LeaseholderPeopleCount
        {
            get
            {
                return _leaseholderPeopleCount;
            }
            set
            {
                if (_leaseholderPeopleCount != value)
                {
                    _leaseholderPeopleCount = value;
                    OnPropertyChanged("LeaseholderPeopleCount");
                }
            }
        }
        private Nullable<int> _leaseholderPeopleCount;
    
        [DataMember]
        public Nullable<int> LeaseholderTechnicCount
        {
            get
            {
                return _leaseholderTechnicCount;
            }
            set
            {
                if (_leaseholderTechnicCount != value)
                {
                    _leaseholderTechnicCount = value;
                    OnPropertyChanged("LeaseholderTechnicCount");
                }
            }
        }
        private Nullable<int> _leaseholderTechnicCount;
    
        [DataMember]
        public Nullable<int> InvolvedPeopleCount
        {
            get
            {
                return _involvedPeopleCount;
            }
            set
            {
                if (_involvedPeopleCount != value)
                {
                    _involvedPeopleCount = value;
                    OnPropertyChanged("InvolvedPeopleCount");
                }
            }
        }
        private Nullable<int> _involvedPeopleCount;
    
        [DataMember]
        public Nullable<int> InvolvedTechnicCount
        {
            get
            {
                return _involvedTechnicCount;
            }
            set
            {
                if (_involvedTechnicCount != value)
                {
                    _involvedTechnicCount = value;
                    OnPropertyChanged("InvolvedTechnicCount");
                }
            }
        }
        private Nullable<int> _involvedTechnicCount;

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public Ter Ter
        {
            get
            {
                return _ter;
            }
            set
            {
                // Reference equality is used, so a different Ter instance with the same id still
                // goes through fixup.
                if (!ReferenceEquals(_ter, value))
                {
                    // The previous value is kept so FixupTer can remove this plan from the old
                    // Ter's collection. The field is assigned first so that FixupTer sees the new
                    // Ter.
                    var previousValue = _ter;
                    _ter = value;
                    FixupTer(previousValue);
                    // This call does not mark the entity Modified. The state change comes from the
                    // TerId assignment inside FixupTer when the id actually differs.
                    OnNavigationPropertyChanged("Ter");
                }
            }
        }
        private Ter _ter;

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // This check does not look at ChangeTrackingEnabled, so an Unchanged entity becomes
            // Modified even when tracking is off.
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
    
        #region INotifyPropertyChanged
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// The event is implemented explicitly, so subscribers must reach it through an
        /// INotifyPropertyChanged reference.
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
        #endregion
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily, and HandleObjectStateChanging is hooked up so
                // that a move to Deleted clears Ter.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribing from the old tracker stops it from clearing this entity's
                // navigation. If null is assigned, the next get creates a fresh tracker.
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
            // Clearing Ter on delete runs FixupTer, which removes this plan from the Ter's
            // collection so the deleted plan is no longer listed there.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        /// <summary>
        /// This flag is true only between the two serialization callbacks. The TerId setter and
        /// FixupTer read it to leave relationships as serialized.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Deserialized instances start out tracked, so later edits mark them Modified and the
            // key guard on id applies.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        protected virtual void ClearNavigationProperties()
        {
            this.Ter = null;
        }

        #endregion

        #region Association Fixup
    
        private void FixupTer(Ter previousValue)
        {
            // The relationship is left as serialized, because the Ter collection on the other side
            // may not be filled in yet.
            if (IsDeserializing)
            {
                return;
            }
    
            // Removal happens only if this plan is actually listed, so a previous Ter whose
            // collection was already updated is left alone.
            if (previousValue != null && previousValue.FirefightingSummaryPlan.Contains(this))
            {
                previousValue.FirefightingSummaryPlan.Remove(this);
            }
    
            if (Ter != null)
            {
                // The Contains check stops duplicates when the Ter side has already added this
                // plan, for example through its own fixup.
                if (!Ter.FirefightingSummaryPlan.Contains(this))
                {
                    Ter.FirefightingSummaryPlan.Add(this);
                }
                // This assignment goes through the TerId setter. Since the value equals Ter.id,
                // the setter keeps Ter, records the old key and raises the change when the key
                // differs.
                TerId = Ter.id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference has gone back to its recorded original, the entry is dropped.
                // Example: the original is A and it is set to B, so A is recorded. Setting it back
                // to A finds A equal to Ter and removes the entry.
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ChangeTracker.OriginalValues["Ter"] == Ter)
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                // A newly attached Ter that is not yet tracked starts tracking, so both ends of
                // the relationship record their changes.
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }

        #endregion
    }
}
