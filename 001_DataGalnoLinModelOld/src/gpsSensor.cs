/*
 * Defines a serializable, self-tracking entity for a sensor record with a string key, several
 * small nullable numeric fields and a name, and it owns a collection of gpsEventSet items.
 * Primitive setters ignore equal values; otherwise they call OnPropertyChanged, which marks the
 * ChangeTracker as Modified unless the object is Added or Deleted. The gpsEventSet collection is
 * created lazily and watched by FixupgpsEventSet, which points each added item's gpsSensor back at
 * this object, releases the back-references of removed items, and records additions and removals
 * in the tracker. Deserialization callbacks suspend that fixup while data is read and enable
 * tracking afterwards.
 */
namespace Data.GalnoLin.Model.Old
{
    using System;
    using System.Collections.Specialized;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    /// <summary>
    /// Reference preservation lets the sensor and the gpsEventSet items that point back to it
    /// serialize as one graph.
    /// </summary>
    [KnownType(typeof(gpsEventSet))]
    [DataContractAttribute(IsReference=true)]
    public class gpsSensor : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
        /// <summary>
        /// Same key rule as the other entities: once tracking is enabled, a change is refused with
        /// InvalidOperationException unless the state is Added.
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
    
        /// <summary>
        /// Nullable short: moving from null to a value, or back, counts as a change; assigning an
        /// equal value does not.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<short> id_in_mobis
        {
            get
            {
                return _id_in_mobis;
            }
            set
            {
                if (_id_in_mobis != value)
                {
                    _id_in_mobis = value;
                    OnPropertyChanged("id_in_mobis");
                }
            }
        }
        private Nullable<short> _id_in_mobis;
    
        /// <summary>
        /// Nullable byte, so the type itself limits values to 0 through 255.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<byte> nPortNumber
        {
            get
            {
                return _nPortNumber;
            }
            set
            {
                if (_nPortNumber != value)
                {
                    _nPortNumber = value;
                    OnPropertyChanged("nPortNumber");
                }
            }
        }
        private Nullable<byte> _nPortNumber;
    
        [DataMemberAttribute()]
        public Nullable<byte> nSensorType
        {
            get
            {
                return _nSensorType;
            }
            set
            {
                if (_nSensorType != value)
                {
                    _nSensorType = value;
                    OnPropertyChanged("nSensorType");
                }
            }
        }
        private Nullable<byte> _nSensorType;
    
        [DataMemberAttribute()]
        public string cName
        {
            get
            {
                return _cName;
            }
            set
            {
                if (_cName != value)
                {
                    _cName = value;
                    OnPropertyChanged("cName");
                }
            }
        }
        private string _cName;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Never returns null, because the first read creates an empty collection and subscribes
        /// the fixup handler. Replacing the whole collection is allowed only while tracking is off,
        /// and the handler moves to the new instance. Items already in an assigned collection get
        /// no back-reference, because the handler only reacts to later changes. Assigning null
        /// leaves no collection until the next read creates one.
        /// </summary>
        [DataMemberAttribute()]
        public TrackableCollection<gpsEventSet> gpsEventSet
        {
            get
            {
                if (_gpsEventSet == null)
                {
                    _gpsEventSet = new TrackableCollection<gpsEventSet>();
                    _gpsEventSet.CollectionChanged += FixupgpsEventSet;
                }
                return _gpsEventSet;
            }
            set
            {
                if (!ReferenceEquals(_gpsEventSet, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_gpsEventSet != null)
                    {
                        _gpsEventSet.CollectionChanged -= FixupgpsEventSet;
                    }
                    _gpsEventSet = value;
                    if (_gpsEventSet != null)
                    {
                        _gpsEventSet.CollectionChanged += FixupgpsEventSet;
                    }
                    // Only PropertyChanged is raised; swapping the collection does not change the
                    // tracker state.
                    OnNavigationPropertyChanged("gpsEventSet");
                }
            }
        }
        private TrackableCollection<gpsEventSet> _gpsEventSet;

        #endregion
        #region ChangeTracking
    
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
    
        [DataMemberAttribute()]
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
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Runs on every change event of the collection and handles added and removed items
        /// separately, so a replace event that carries both is handled on both sides.
        /// </summary>
        private void FixupgpsEventSet(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                // Setting item.gpsSensor gives each new item its back-reference. If this sensor is
                // tracking, the item is also started on tracking when it is not yet tracked and is
                // recorded as added under the key "gpsEventSet".
                foreach (gpsEventSet item in e.NewItems)
                {
                    item.gpsSensor = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("gpsEventSet", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (gpsEventSet item in e.OldItems)
                {
                    // The back-reference is cleared only if it still names this sensor, so an item
                    // already moved to another sensor keeps its new owner.
                    if (ReferenceEquals(item.gpsSensor, this))
                    {
                        item.gpsSensor = null;
                    }
                    // The removal is recorded whether or not the back-reference was cleared, as
                    // long as this sensor is tracking.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("gpsEventSet", item);
                    }
                }
            }
        }

        #endregion
        #region Deserialization Methods
    
        /// <summary>
        /// The serializer calls this before any member is read, so items that the serializer adds
        /// to the collection cause no fixup or change records.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        /// <summary>
        /// After reading, fixup is re-enabled and tracking is switched on, so later collection
        /// edits are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected bool IsDeserializing { get; private set; }

        #endregion
        #region NavigationProperty Helper Methods
    
        /// <summary>
        /// Reached when the tracker announces Deleted. Clear empties the collection, and
        /// back-references are released only for the items that the resulting change notification
        /// lists in OldItems.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            gpsEventSet.Clear();
        }

        #endregion
    }
}
