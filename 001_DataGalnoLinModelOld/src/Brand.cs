/*
 * Entity Brand holds a string key, a name, an Active flag and a collection of Transport items, and
 * it reports edits to an ObjectChangeTracker and to PropertyChanged listeners. Setting Id, Name or
 * Active goes through OnPropertyChanged, which marks the tracker Modified unless the brand is
 * Added or Deleted. FixupTransport watches the Transport collection, sets each item's Brand
 * back-reference, and records additions and removals with the tracker. The tracker is built on
 * first use and empties the collection when the brand moves to Deleted. Deserialization mutes the
 * fixup and then enables tracking, after which Id and the collection reference can no longer be
 * replaced.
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
    /// IsReference=true lets a brand shared by several Transport items serialize as one object
    /// referenced from each.
    /// </summary>
    [KnownTypeAttribute(typeof(Transport))]
    [DataContractAttribute(IsReference=true)]
    public class Brand : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        private string _id;
        private string _name;
        private bool _active;
        /// <summary>
        /// Stays null until the getter first reads it; any non-null collection held here is
        /// subscribed to FixupTransport.
        /// </summary>
        private TrackableCollection<Transport> _transport;
        /// <summary>
        /// Runs before members are filled, so FixupTransport skips the items the serializer adds.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }
        /// <summary>
        /// Runs after all members are filled; enabling tracking here locks Id for a brand that is
        /// not Added and blocks replacing Transport.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// Set by the serialization callbacks only and checked at the top of FixupTransport.
        /// </summary>
        protected bool IsDeserializing
        {
            get;
            private set;
        }
        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                // Assigning the current value does nothing, so it neither throws nor marks the
                // brand Modified.
                if ((this._id != value))
                {
                    // A tracked brand may change Id only while Added. For example, with tracking
                    // on and state Modified, changing Id throws; with tracking off, the assignment
                    // succeeds.
                    if ((this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added)))
                    {
                        throw new InvalidOperationException("The property \'Id\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }
        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if ((this._name != value))
                {
                    this._name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }
        [DataMemberAttribute()]
        public bool Active
        {
            get
            {
                return this._active;
            }
            set
            {
                // Rewriting the same flag value skips notification, so toggling Active to its
                // current value leaves the state untouched.
                if ((this._active != value))
                {
                    this._active = value;
                    this.OnPropertyChanged("Active");
                }
            }
        }
        [DataMemberAttribute()]
        public TrackableCollection<Transport> Transport
        {
            get
            {
                // On-demand creation means Transport is never null when read.
                if ((this._transport == null))
                {
                    this._transport = new TrackableCollection<Transport>();
                    this._transport.CollectionChanged += FixupTransport;
                }
                return this._transport;
            }
            set
            {
                if ((this._transport != value))
                {
                    // Replacing the collection is refused once tracking runs, so items must then
                    // be added or removed in place.
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true))
                    {
                        throw new System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The old collection is unhooked first, so its later edits no longer touch
                    // this brand's items.
                    if ((this._transport != null))
                    {
                        this._transport.CollectionChanged -= FixupTransport;
                    }
                    this._transport = value;
                    if ((this._transport != null))
                    {
                        this._transport.CollectionChanged += FixupTransport;
                    }
                    // Unlike the scalar setters, this only notifies listeners and leaves the
                    // tracker state unchanged.
                    this.OnNavigationPropertyChanged("Transport");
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
                // The first read builds the tracker and hooks deletion handling; the Id, Name and
                // Active setters all read it.
                if ((this._changeTracker == null))
                {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set
            {
                // The subscription follows the tracker: the old one is released and the new one
                // hooked; null leaves nothing hooked until the next get.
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
            // Only a transition to Deleted empties Transport; the Clear call then passes through
            // FixupTransport.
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
            // Added and Deleted states are preserved; any other state becomes Modified, even when
            // ChangeTrackingEnabled is off.
            if (((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted)))
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            // Listeners are notified after the state update and only when at least one is
            // attached.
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
            this.Transport.Clear();
        }
        /// <summary>
        /// Fixes up the Brand reference when items are added/removed from the 'Transport' collection.
        /// </summary>
        private void FixupTransport(object sender, NotifyCollectionChangedEventArgs e)
        {
            // During loading, items keep the references the serializer gave them and nothing is
            // recorded.
            if (this.IsDeserializing)
            {
                return;
            }
            if ((e.NewItems != null))
            {
                foreach (Transport item in e.NewItems)
                {
                    // An added item now names this brand as its Brand, keeping both ends of the
                    // link in step.
                    item.Brand = this;
                    // Additions are logged only for a tracked brand, and the item is switched to
                    // tracking first if needed.
                    if (this.ChangeTracker.ChangeTrackingEnabled)
                    {
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false))
                        {
                            item.StartTracking();
                        }
                        this.ChangeTracker.RecordAdditionToCollectionProperties("Transport", item);
                    }
                }
            }
            if ((e.OldItems != null))
            {
                foreach (Transport item in e.OldItems)
                {
                    // An item that was already moved to another brand keeps that brand; only a
                    // reference that still points here is cleared.
                    if (ReferenceEquals(item.Brand, this))
                    {
                        item.Brand = null;
                    }
                    // Removals are recorded only while this brand is tracked; when it is
                    // untracked, only the back-reference changes.
                    if (this.ChangeTracker.ChangeTrackingEnabled)
                    {
                        this.ChangeTracker.RecordRemovalFromCollectionProperties("Transport", item);
                    }
                }
            }
        }
        /// <summary>
        /// Subscribers must use the INotifyPropertyChanged interface; their handlers go into the
        /// private _propertyChanged field.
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
