/*
 * Describes a weather station and owns two collections, MeteostationDistrict and MeteostationTer,
 * whose items it links back to itself. Each primitive setter ignores an equal value; otherwise it
 * stores the value and calls OnPropertyChanged, which moves the tracker to Modified unless the
 * station is Added or Deleted, and then raises PropertyChanged. Changes to either collection flow
 * through CollectionChanged into a fixup handler. That handler sets or clears each item's
 * Meteostation reference and, while tracking is on, records the addition or removal with this
 * station's tracker. Marking the station Deleted clears both collections through the same path.
 * The serialization callbacks skip fixup while reading and enable tracking afterwards.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using Torsalin.Common;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// The KnownType entries let the serializer accept the collection item types in this station's
    /// graph. IsReference=true keeps shared instances and back-references intact.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Meteostation))]
    [KnownType(typeof(MeteostationDistrict))]
    [KnownType(typeof(MeteostationTer))]
    public class Meteostation: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public global::System.Guid MeteostationId
        {
            get
            {
                return _meteostationId;
            }
            set
            {
                if (_meteostationId != value)
                {
                    // With tracking enabled, the key can change only while the station is Added;
                    // in any other state, a new Guid throws. Hourly records copy this id through
                    // their own fixup, so a changed id is not pushed to them.
                    if(ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "MeteostationId" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    _meteostationId = value;
                    OnPropertyChanged("MeteostationId");
                }
            }
        }
        private global::System.Guid _meteostationId;
    
        [DataMember]
        public int Code
        {
            get
            {
                return _code;
            }
            set
            {
                if (_code != value)
                {
                    _code = value;
                    OnPropertyChanged("Code");
                }
            }
        }
        private int _code;
    
        [DataMember]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // String comparison is by value. Assigning an equal string from another instance
                // raises nothing, while null to an empty string counts as a change.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _name;
    
        [DataMember]
        public Nullable<global::System.Double> Latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                // No range is checked on latitude or longitude. Any double, NaN or null is stored
                // as given.
                if (_latitude != value)
                {
                    _latitude = value;
                    OnPropertyChanged("Latitude");
                }
            }
        }
        private Nullable<global::System.Double> _latitude;
    
        [DataMember]
        public Nullable<global::System.Double> Longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                if (_longitude != value)
                {
                    _longitude = value;
                    OnPropertyChanged("Longitude");
                }
            }
        }
        private Nullable<global::System.Double> _longitude;
    
        [DataMember]
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }
        private bool _isActive;
    
        [DataMember]
        public TrackableCollection<MeteostationDistrict> MeteostationDistrict
        {
            get
            {
                // The collection is created on first read and wired to FixupMeteostationDistrict
                // before it is returned. Items added through the getter are therefore always fixed
                // up.
                if (_meteostationDistrict == null)
                {
                    _meteostationDistrict = new TrackableCollection<MeteostationDistrict>();
                    _meteostationDistrict.CollectionChanged += FixupMeteostationDistrict;
                }
                return _meteostationDistrict;
            }
            set
            {
                if (!ReferenceEquals(_meteostationDistrict, value))
                {
                    // Swapping the whole collection is refused while tracking is on, because the
                    // tracker would miss the items that came in or left with the swap. With
                    // tracking off, for example during deserialization, replacement is allowed.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The fixup handler moves from the old collection to the new one. Items
                    // already in the new collection get no fixup, because only later changes raise
                    // CollectionChanged. A null value is stored, and the next read of the getter
                    // creates a fresh collection.
                    if (_meteostationDistrict != null)
                    {
                        _meteostationDistrict.CollectionChanged -= FixupMeteostationDistrict;
                    }
                    _meteostationDistrict = value;
                    if (_meteostationDistrict != null)
                    {
                        _meteostationDistrict.CollectionChanged += FixupMeteostationDistrict;
                    }
                    OnNavigationPropertyChanged("MeteostationDistrict");
                }
            }
        }
        private TrackableCollection<MeteostationDistrict> _meteostationDistrict;
    
        [DataMember]
        public TrackableCollection<MeteostationTer> MeteostationTer
        {
            get
            {
                // This is created and wired on first read like the district collection, with
                // FixupMeteostationTer as its handler.
                if (_meteostationTer == null)
                {
                    _meteostationTer = new TrackableCollection<MeteostationTer>();
                    _meteostationTer.CollectionChanged += FixupMeteostationTer;
                }
                return _meteostationTer;
            }
            set
            {
                if (!ReferenceEquals(_meteostationTer, value))
                {
                    // As with the district collection, whole-collection replacement is allowed
                    // only while tracking is off, and the handler follows the new instance.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_meteostationTer != null)
                    {
                        _meteostationTer.CollectionChanged -= FixupMeteostationTer;
                    }
                    _meteostationTer = value;
                    if (_meteostationTer != null)
                    {
                        _meteostationTer.CollectionChanged += FixupMeteostationTer;
                    }
                    OnNavigationPropertyChanged("MeteostationTer");
                }
            }
        }
        private TrackableCollection<MeteostationTer> _meteostationTer;

        #endregion

        public override bool Equals(object obj)
        {
    	    var other = obj as Meteostation;
    	    // Any call made during deserialization, or with a non-Meteostation argument, falls
    	    // back to reference equality. Otherwise, stations with the same id are equal.
    	    if (other == null || IsDeserializing)
            {
                return base.Equals(obj);
            }
    
            return MeteostationId.Equals(other.MeteostationId);
        }
    
        public override int GetHashCode()
        {
            // The hash follows the id, so the id should stay fixed while the station is in a
            // hashed collection.
            return MeteostationId.GetHashCode();
        }

        #region INotifyPropertyChanged

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Unchanged or Modified becomes Modified, while Added and Deleted are left as they
            // are. Collection changes use OnNavigationPropertyChanged instead and do not change
            // the station's state.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged Members

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// The backing event is private and implemented explicitly, so handlers attach only through
        /// an INotifyPropertyChanged reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        #endregion

        #endregion

        #region ChangeTracking

        #region IObjectWithChangeTracker Members
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // A tracker is created on first read and wired to HandleObjectStateChanging, so
                // deleting the station clears its collections even if no tracker was ever
                // assigned.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker moves the delete handler from the old instance to the new
                // one.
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
        #region ObjectState management
    
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // A move to Deleted empties both collections, and their fixup handlers then detach the
            // items.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Deserialization
    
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
            // Tracking is turned on only after reading ends. From then on, collection replacement
            // throws and the key is locked unless the station is Added.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
        #region Collection Fixup
    
        private void FixupMeteostationDistrict(object sender, NotifyCollectionChangedEventArgs e)
        {
            // During deserialization the serialized links already hold, so no fixup runs. A Move
            // only reorders items and changes no membership.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (MeteostationDistrict item in e.NewItems)
                {
                    // Every added item is pointed back at this station, whatever station it
                    // referenced before.
                    item.Meteostation = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // While this station is tracked, an untracked item is started before its
                        // addition is recorded, so both ends record later changes.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MeteostationDistrict", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (MeteostationDistrict item in e.OldItems)
                {
                    // A removed item is detached only if it still points here. If it was already
                    // given another station, that link is left alone.
                    if (ReferenceEquals(item.Meteostation, this))
                    {
                        item.Meteostation = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Removals are recorded whether or not the item was detached above.
                        ChangeTracker.RecordRemovalFromCollectionProperties("MeteostationDistrict", item);
                    }
                }
            }
        }
    
        private void FixupMeteostationTer(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This mirrors FixupMeteostationDistrict for the MeteostationTer collection.
            // Deserialization and Move actions are skipped, added items are linked and recorded,
            // and removed items are unlinked only if they still point here.
            if (IsDeserializing || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (MeteostationTer item in e.NewItems)
                {
                    // Every added item is pointed back at this station. If this station is
                    // tracked, the item is started when untracked and its addition is recorded.
                    item.Meteostation = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("MeteostationTer", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (MeteostationTer item in e.OldItems)
                {
                    // A removed item is detached only if it still references this station. Its
                    // removal is recorded while tracking is on.
                    if (ReferenceEquals(item.Meteostation, this))
                    {
                        item.Meteostation = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("MeteostationTer", item);
                    }
                }
            }
        }

        #endregion
        #region Fixup
    
        protected virtual void ClearNavigationProperties()
        {
            // This is called when the station is marked Deleted. Each Clear raises
            // CollectionChanged, and whatever old items the event carries are detached and
            // recorded by the fixup handlers above.
            MeteostationDistrict.Clear();
            MeteostationTer.Clear();
        }

        #endregion

        #endregion
    }
}
