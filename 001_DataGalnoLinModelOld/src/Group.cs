/*
 * Holds a keyed group record with a name, an active flag and a list of Transport items, and keeps
 * both sides of that link in step while reporting edits to a per-object change tracker. Scalar
 * setters ignore assignments of an equal value; otherwise they store the value, raise
 * PropertyChanged and move the tracker state to Modified unless it is Added or Deleted. The
 * Transport collection is created on first read and watched by FixupTransport. FixupTransport
 * copies each add or remove onto the item's own Group collection and records it with the tracker
 * once tracking is on. Fixups are skipped while deserializing, and tracking is switched on when
 * deserialization ends. A move of the tracker to Deleted clears the Transport list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// IsReference makes the data contract serializer keep object identity, so a group reached from
    /// several Transport items is written once and shared by reference after a round trip.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Transport))]
    public class Group: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string Id
        {
            get
            {
                return _id;
            }
            // A key change throws once tracking is on unless the state is Added, so an object read
            // back through OnDeserializedMethod in any other state rejects a new Id.
            set
            {
                // Assigning an equal string returns here with no event and no change to the
                // tracker state.
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private string _id;
    
        [DataMember]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _name;
    
        [DataMember]
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                if (_active != value)
                {
                    _active = value;
                    OnPropertyChanged("Active");
                }
            }
        }
        private bool _active;

        #endregion
        #region Navigation Properties
    
        [DataMember]
        public TrackableCollection<Transport> Transport
        {
            // The first read creates an empty collection and hooks FixupTransport, so callers
            // never get null and every add or remove made through it is mirrored.
            get
            {
                if (_transport == null)
                {
                    _transport = new TrackableCollection<Transport>();
                    _transport.CollectionChanged += FixupTransport;
                }
                return _transport;
            }
            set
            {
                if (!ReferenceEquals(_transport, value))
                {
                    // Replacing the whole collection does not pass its items through
                    // FixupTransport, so it is allowed only while tracking is off.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Unhook the old collection first so later edits to the discarded list no
                    // longer rewrite this group's links.
                    if (_transport != null)
                    {
                        _transport.CollectionChanged -= FixupTransport;
                    }
                    _transport = value;
                    if (_transport != null)
                    {
                        _transport.CollectionChanged += FixupTransport;
                    }
                    // Goes through the navigation notifier, so swapping the collection raises
                    // PropertyChanged but leaves the tracker state as it was.
                    OnNavigationPropertyChanged("Transport");
                }
            }
        }
        private TrackableCollection<Transport> _transport;

        #endregion
        #region ChangeTracking
        
        /// <summary>
        /// Any state other than Added or Deleted becomes Modified. Added and Deleted are left
        /// untouched, so editing a new or deleted object does not relabel it.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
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
        /// Explicit implementation: handlers attach only through an INotifyPropertyChanged
        /// reference and land in the private _propertyChanged event, which both notifiers raise.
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
            // Created on first access and subscribed to HandleObjectStateChanging. Setters and
            // fixups read this property, so any of them can be the first to create the tracker.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Moving the handler from the old tracker to the new one keeps exactly one
            // subscription. Assigning null is accepted, and the next read then builds a fresh
            // tracker.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a move to Deleted acts: the group drops all of its Transport links through
            // ClearNavigationProperties.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; FixupTransport reads
        /// it to stay inert while the graph is being read.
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
            // Tracking starts only after the object has been fully read. From then on the Id key
            // and the Transport collection setter both reject changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected virtual void ClearNavigationProperties()
        {
            // Clears through the collection itself, so the change notifications it raises go to
            // FixupTransport rather than bypassing it.
            Transport.Clear();
        }

        private void FixupTransport(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                // Items arriving from the stream are neither pushed into item.Group nor recorded
                // as additions.
                return;
            }
            if (e.NewItems != null)
            {
                foreach (Transport item in e.NewItems)
                {
                    // The Contains check stops a second copy of this group being added when the
                    // item already lists it.
                    if (!item.Group.Contains(this))
                    {
                        item.Group.Add(this);
                    }
                    // When this group is tracked, any untracked item has StartTracking called on
                    // it, and the addition is recorded under the "Transport" key.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Transport", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Transport item in e.OldItems)
                {
                    // Removal mirrors the add path: this group is dropped from the item's list if
                    // it is present, and the removal is recorded when tracking is on.
                    if (item.Group.Contains(this))
                    {
                        item.Group.Remove(this);
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Transport", item);
                    }
                }
            }
        }

        #endregion
    }
}
