/*
 * Entity BKPOPilot holds a string key, a name and a collection of BKPOFlight items, and it reports
 * its own edits to an ObjectChangeTracker and to PropertyChanged listeners. Scalar setters go
 * through OnPropertyChanged, which marks the tracker Modified. FixupBKPOFlight watches the flight
 * collection, sets each flight's BKPOPilot back-reference, and records additions and removals. The
 * tracker is created on first read, and its ObjectStateChanging event is wired so that moving to
 * Deleted empties the collection. Data-contract deserialization sets IsDeserializing for the
 * length of the load, which mutes the fixup, and then turns tracking on; after that the key and
 * the collection reference are locked.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Data.EntityClient;
    using System.Data.Metadata.Edm;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// IsReference=true preserves object identity, so a pilot reached both from its flights and
    /// from itself is written once and referred to afterwards instead of being repeated or looping.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    [KnownTypeAttribute(typeof(BKPOFlight))]
    public class BKPOPilot : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        private string _id;
        private string _cName;
        /// <summary>
        /// Backing store stays null until the getter first reads it or the setter assigns null; any
        /// collection stored here has FixupBKPOFlight attached.
        /// </summary>
        private TrackableCollection<BKPOFlight> _bKPOFlight;
        /// <summary>
        /// Runs before any data member is filled, so FixupBKPOFlight ignores the flights the
        /// serializer puts into the collection.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }
        /// <summary>
        /// Runs after all members are set; from here on tracking is on, so the id of a non-Added
        /// pilot and the BKPOFlight reference can no longer be replaced.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// True only between the two serialization callbacks; the private setter keeps other code
        /// from muting the fixup.
        /// </summary>
        protected bool IsDeserializing
        {
            get;
            private set;
        }
        [DataMemberAttribute()]
        public string id
        {
            get
            {
                return this._id;
            }
            set
            {
                // Assigning the current value returns early, so it never throws and never marks
                // the pilot Modified.
                if ((this._id != value))
                {
                    // Once the pilot is tracked, its key is frozen unless the pilot is new. For
                    // example, with tracking on and state Unchanged, changing id from "A" to "B"
                    // throws; with state Added or tracking off, the change goes through.
                    if ((this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added)))
                    {
                        throw new InvalidOperationException("The property \'id\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._id = value;
                    this.OnPropertyChanged("id");
                }
            }
        }
        [DataMemberAttribute()]
        public string cName
        {
            get
            {
                return this._cName;
            }
            set
            {
                if ((this._cName != value))
                {
                    this._cName = value;
                    this.OnPropertyChanged("cName");
                }
            }
        }
        [DataMemberAttribute()]
        public TrackableCollection<BKPOFlight> BKPOFlight
        {
            get
            {
                // Lazy creation means reading BKPOFlight never returns null, even after null was
                // assigned.
                if ((this._bKPOFlight == null))
                {
                    this._bKPOFlight = new TrackableCollection<BKPOFlight>();
                    this._bKPOFlight.CollectionChanged += FixupBKPOFlight;
                }
                return this._bKPOFlight;
            }
            set
            {
                if ((this._bKPOFlight != value))
                {
                    // The collection may only be replaced before tracking starts, as when the
                    // deserializer assigns it; after that, callers must add or remove items in
                    // place.
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true))
                    {
                        throw new System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Detach from the old collection first, so later edits to it no longer reach
                    // this pilot's fixup.
                    if ((this._bKPOFlight != null))
                    {
                        this._bKPOFlight.CollectionChanged -= FixupBKPOFlight;
                    }
                    this._bKPOFlight = value;
                    if ((this._bKPOFlight != null))
                    {
                        this._bKPOFlight.CollectionChanged += FixupBKPOFlight;
                    }
                    // Unlike the scalar setters, a navigation change leaves the tracker state as
                    // it is.
                    this.OnNavigationPropertyChanged("BKPOFlight");
                }
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// An object that tracks changes made to the object
        /// </summary>
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Built on first access and wired to HandleObjectStateChanging; since the id and
                // cName setters read ChangeTracker, the first real scalar assignment already
                // creates it.
                if ((this._changeTracker == null))
                {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set
            {
                // Swapping trackers moves the subscription, so only the new tracker drives this
                // pilot; assigning null leaves the field empty until the next get builds a fresh
                // tracker.
                if ((this._changeTracker != null))
                {
                    this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if ((this._changeTracker != null))
                {
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a change into Deleted matters here. Clear raises CollectionChanged, which goes
            // through FixupBKPOFlight like any other removal.
            if ((e.NewState == ObjectState.Deleted))
            {
                this.ClearNavigationProperties();
            }
        }
        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted take precedence over Modified, so a new pilot stays Added and a
            // deleted one stays Deleted; this runs whether or not ChangeTrackingEnabled is set.
            if (((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted)))
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            // Listeners arrive through the explicit INotifyPropertyChanged event at the end of the
            // class; with none attached, only the state change happens.
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Raises the PropertyChanged event for navigation properties.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Clears the values of all navigation properties
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.BKPOFlight.Clear();
        }
        /// <summary>
        /// Fixes up the BKPOPilot reference when items are added/removed from the 'BKPOFlight' collection.
        /// </summary>
        private void FixupBKPOFlight(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Skipped while loading, so the serializer's own adds neither rewrite back-references
            // nor get recorded as additions.
            if (this.IsDeserializing)
            {
                return;
            }
            if ((e.NewItems != null))
            {
                foreach (BKPOFlight item in e.NewItems)
                {
                    // Adding a flight here makes this pilot its BKPOPilot, so both ends of the
                    // link agree.
                    item.BKPOPilot = this;
                    // Recording happens only while this pilot is tracked; an untracked flight is
                    // switched to tracking first, so both sides are tracked when the addition is
                    // recorded.
                    if (this.ChangeTracker.ChangeTrackingEnabled)
                    {
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false))
                        {
                            item.StartTracking();
                        }
                        this.ChangeTracker.RecordAdditionToCollectionProperties("BKPOFlight", item);
                    }
                }
            }
            if ((e.OldItems != null))
            {
                foreach (BKPOFlight item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so a flight
                    // already moved to another pilot keeps that pilot.
                    if (ReferenceEquals(item.BKPOPilot, this))
                    {
                        item.BKPOPilot = null;
                    }
                    if (this.ChangeTracker.ChangeTrackingEnabled)
                    {
                        this.ChangeTracker.RecordRemovalFromCollectionProperties("BKPOFlight", item);
                    }
                }
            }
        }
        /// <summary>
        /// Explicit implementation: subscribers must go through the INotifyPropertyChanged
        /// interface, and their handlers land in the private _propertyChanged field used by both
        /// raise methods.
        /// </summary>
        event PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
    }
}
