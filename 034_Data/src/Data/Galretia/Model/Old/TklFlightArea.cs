/*
 * Holds one flight-area record that links to two gpsEvent objects and to a collection of TklStage
 * items, keeping both ends of each link and the change tracker in step. The start side uses
 * gpsEvent with FlyghtAreaStart_Id, and the stop side uses gpsEvent1 with FlightAreaStop_Id.
 * Assigning a navigation property runs a Fixup method that moves this object between the events'
 * TklFlightArea or TklFlightArea1 collections, copies the event id into the key string and records
 * the previous reference on the shared ChangeTracker. Scalar setters mark the tracker Modified
 * through OnPropertyChanged unless it is Added or Deleted. While IsDeserializing is true the
 * fixups return at once, and change tracking is switched on when deserialization finishes.
 */
namespace Data.Galretia.Model.Old
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Data.Objects;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;

    [DataContract(IsReference=true)]
    [KnownType(typeof(TklFlightArea))]
    [KnownType(typeof(gpsEvent))]
    [KnownType(typeof(TklStage))]
    public partial class TklFlightArea: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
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
                    // Id is the key, so once tracking is on it may only change while the state is
                    // Added; any other state throws before the field is touched, while with
                    // tracking off any value is accepted.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private global::System.Guid _id;
    
        [DataMember]
        public global::System.String FlyghtAreaStart_Id
        {
            get
            {
                return _flyghtAreaStart_Id;
            }
            set
            {
                if (_flyghtAreaStart_Id != value)
                {
                    // The old string goes to RecordOriginalValue before the field is overwritten,
                    // so the tracker receives the value as it was.
                    ChangeTracker.RecordOriginalValue("FlyghtAreaStart_Id", _flyghtAreaStart_Id);
                    if (!IsDeserializing)
                    {
                        // A loaded event whose id differs from the new key is dropped so reference
                        // and key cannot disagree: with gpsEvent.id "A" and new value "B",
                        // gpsEvent becomes null, FixupgpsEvent removes this area from that event's
                        // TklFlightArea, and then "B" is stored, since a null event leaves the key
                        // untouched.
                        if (this.gpsEvent != null && this.gpsEvent.id != value)
                        {
                            this.gpsEvent = null;
                        }
                    }
                    _flyghtAreaStart_Id = value;
                    OnPropertyChanged("FlyghtAreaStart_Id");
                }
            }
        }
        private global::System.String _flyghtAreaStart_Id;
    
        [DataMember]
        public global::System.String FlightAreaStop_Id
        {
            get
            {
                return _flightAreaStop_Id;
            }
            set
            {
                if (_flightAreaStop_Id != value)
                {
                    ChangeTracker.RecordOriginalValue("FlightAreaStop_Id", _flightAreaStop_Id);
                    if (!IsDeserializing)
                    {
                        // Same rule as the start key: a gpsEvent1 whose id no longer matches is
                        // set to null, unlinking this area from its TklFlightArea1.
                        if (this.gpsEvent1 != null && this.gpsEvent1.id != value)
                        {
                            this.gpsEvent1 = null;
                        }
                    }
                    _flightAreaStop_Id = value;
                    OnPropertyChanged("FlightAreaStop_Id");
                }
            }
        }
        private global::System.String _flightAreaStop_Id;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public gpsEvent gpsEvent
        {
            get { return _gpsEvent; }
            set
            {
                // Compared by reference, so another instance with equal data still runs the fixup;
                // the field is assigned first so FixupgpsEvent reads the new event through the
                // property and gets the old one as its argument.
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
    
        [DataMember]
        public gpsEvent gpsEvent1
        {
            get { return _gpsEvent1; }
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
    
        [DataMember]
        public TrackableCollection<TklStage> TklStage
        {
            get
            {
                // Created on first read and hooked to FixupTklStage, so the getter never returns
                // null and every later add or remove on the collection updates the stage side.
                if (_tklStage == null)
                {
                    _tklStage = new TrackableCollection<TklStage>();
                    _tklStage.CollectionChanged += FixupTklStage;
                }
                return _tklStage;
            }
            set
            {
                if (!ReferenceEquals(_tklStage, value))
                {
                    // Swapping the whole collection is refused while tracking is on; otherwise the
                    // handler is detached from the old collection and attached to the new one, so
                    // only the current collection drives fixups.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_tklStage != null)
                    {
                        _tklStage.CollectionChanged -= FixupTklStage;
                    }
                    _tklStage = value;
                    if (_tklStage != null)
                    {
                        _tklStage.CollectionChanged += FixupTklStage;
                    }
                    OnNavigationPropertyChanged("TklStage");
                }
            }
        }
        private TrackableCollection<TklStage> _tklStage;

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Scalar edits promote any state other than Added or Deleted to Modified; a new or
            // deleted object keeps its state so it is not reclassified by an edit.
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
        /// Navigation changes only raise the event and leave the state alone, because the Fixup
        /// methods do their own tracker bookkeeping.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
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
    
        #region IObjectWithChangeTracker Members
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Built on first access, so every setter can read ChangeTracker without a null
                // check; the setter moves the state-changing handler to whatever tracker replaces
                // this one.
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
    
        #endregion

        #region ChangeTracking Methods
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)	
        {
            // Moving to Deleted clears both event references and the stage collection, so the
            // other ends drop this area too.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
        #endregion

        #region Deserialization Methods
    
        protected Boolean IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The flag is cleared first so later assignments run fixups again, then tracking is
            // enabled so edits made after receipt are recorded.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        #endregion

        #region Equals and GetHashCode Support
    
        public override bool Equals(object obj)
        {
            var other = obj as TklFlightArea;
            // Non-TklFlightArea arguments and calls made during deserialization fall back to
            // reference equality; otherwise equal Ids mean equal objects, matching GetHashCode.
            if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }
            return Id.Equals(other.Id);
        }
    
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        #endregion

        #endregion
    
        #region Association Fixup
    
        protected virtual void ClearNavigationProperties()
        {
            // Assigning null goes through the property setters, so the same fixups as an ordinary
            // assignment unlink this area from each event.
            this.gpsEvent = null;
            this.gpsEvent1 = null;
            this.TklStage.Clear();
        }
    
        private void FixupgpsEvent(gpsEvent previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Removes this area from the old event's collection and adds it to the new one's only
            // when missing, so a link made from the event side is not doubled.
            if (previousValue != null && previousValue.TklFlightArea.Contains(this))
            {
                previousValue.TklFlightArea.Remove(this);
            }
    
            if (gpsEvent != null)
            {
                if (!gpsEvent.TklFlightArea.Contains(this))
                {
                    gpsEvent.TklFlightArea.Add(this);
                }
                FlyghtAreaStart_Id = gpsEvent.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The == compares references: after A→B the original A is recorded; after B→A the
                // stored original equals the current event, so the entry is removed as an undone
                // change.
                if (ChangeTracker.OriginalValues.ContainsKey("gpsEvent")
                    && ChangeTracker.OriginalValues["gpsEvent"] == gpsEvent)
                {
                    ChangeTracker.OriginalValues.Remove("gpsEvent");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("gpsEvent", previousValue);
                }
                // A newly attached event is put under tracking as well, so its own changes are
                // recorded alongside this one.
                if (gpsEvent != null && !gpsEvent.ChangeTracker.ChangeTrackingEnabled)
                {
                    gpsEvent.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Mirrors FixupgpsEvent for the stop side, using TklFlightArea1 and FlightAreaStop_Id.
        /// </summary>
        private void FixupgpsEvent1(gpsEvent previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.TklFlightArea1.Contains(this))
            {
                previousValue.TklFlightArea1.Remove(this);
            }
    
            if (gpsEvent1 != null)
            {
                if (!gpsEvent1.TklFlightArea1.Contains(this))
                {
                    gpsEvent1.TklFlightArea1.Add(this);
                }
                FlightAreaStop_Id = gpsEvent1.id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("gpsEvent1")
                    && ChangeTracker.OriginalValues["gpsEvent1"] == gpsEvent1)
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
    
        private void FixupTklStage(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            // A Move only reorders items and changes no links, so nothing is updated.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (TklStage item in e.NewItems)
                {
                    // The Contains check stops a second entry when the stage side already added
                    // this area; with tracking on, the stage is started tracking and the addition
                    // is logged under "TklStage".
                    if (!item.TklFlightArea.Contains(this))
                    {
                        item.TklFlightArea.Add(this);
                    }
    
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("TklStage", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (TklStage item in e.OldItems)
                {
                    // Removed stages lose this area from their own collection, and with tracking
                    // on the removal is logged.
                    if (item.TklFlightArea.Contains(this))
                    {
                        item.TklFlightArea.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("TklStage", item);
                    }
                }
            }
        }

        #endregion

    }
}
