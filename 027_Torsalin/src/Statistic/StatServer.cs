/*
 * Data-contract entity for a stat server that tracks its own changes and keeps its two child
 * collections linked back to it. Each scalar setter stores a new value only when it differs and
 * then calls OnPropertyChanged, which marks the ChangeTracker Modified and notifies listeners.
 * Collection getters create collections on demand and subscribe fixup handlers that set or clear
 * each child's StatServer reference. Deserialization callbacks turn these fixups off while the
 * serializer fills the collections and enable change tracking afterwards, and a change to the
 * Deleted state drops both collections.
 */
using System;
using System.ComponentModel;
using Torsalin.Statistic;
using System.Runtime.Serialization;

namespace Torsalin.Statistic
{
    /// <summary>
    /// KnownType lets the serializer accept these concrete types in the graph, and IsReference=true
    /// writes shared objects once and refers to them after that, so the server-to-child-to-server
    /// cycle made by the fixups can be serialized.
    /// </summary>
    [KnownType(typeof(StatClient))]
    [KnownType(typeof(StatEventInfo))]
    [KnownType(typeof(StatServer))]
    [DataContract(IsReference = true)]
    public class StatServer : IObjectWithChangeTracker, INotifyPropertyChanged
    {

      #region Primitive Properties
    	[DataMember]
        public System.Guid StatServerId
        {
            get { return _statServerId; }
            set
            {
                // Guid values compare by value, so assigning the same id again changes no state
                // and raises no event.
                if (_statServerId != value)
                {
                    _statServerId = value;
                    OnPropertyChanged("StatServerId");
                }
            }
        }
        private System.Guid _statServerId;
    	[DataMember]
        public string UniqId
        {
            get { return _uniqId; }
            set
            {
                // String != compares content ordinally, so only a real change, including one to or
                // from null, marks the entity Modified.
                if (_uniqId != value)
                {
                    _uniqId = value;
                    OnPropertyChanged("UniqId");
                }
            }
        }
        private string _uniqId;
    	[DataMember]
        public string Host
        {
            get { return _host; }
            set
            {
                if (_host != value)
                {
                    _host = value;
                    OnPropertyChanged("Host");
                }
            }
        }
        private string _host;
    	[DataMember]
        public string Name
        {
            get { return _name; }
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
        public bool IsActive
        {
            get { return _isActive; }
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
        public string UserInfo
        {
            get { return _userInfo; }
            set
            {
                if (_userInfo != value)
                {
                    _userInfo = value;
                    OnPropertyChanged("UserInfo");
                }
            }
        }
        private string _userInfo;

    #endregion
        #region Associations

        // These are the Navigation properties for the POCO.
    	private TrackableCollection<StatClient> _statClient;
        [DataMember]
        public TrackableCollection<StatClient> StatClient
        {
            get
            {
                // First access creates an empty collection and hooks FixupStatClient, so every
                // client added through the getter gets its StatServer back-reference set.
                if (_statClient == null)
                {
                    _statClient = new TrackableCollection<StatClient>();
                    _statClient.CollectionChanged += FixupStatClient;
                }
                return _statClient;
            }
            set
            {
                // Replacing the collection moves the fixup handler from the old instance to the
                // new one; items already inside the new collection are not fixed up, because only
                // later changes raise CollectionChanged.
                if (!ReferenceEquals(_statClient, value))
                {
                    var previousValue = _statClient;
                    _statClient = value;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= FixupStatClient;
                    }
                    if (_statClient != null)
                    {
                        _statClient.CollectionChanged += FixupStatClient;
                    }
                    // Uses the navigation notifier, which leaves the tracker state unchanged,
                    // unlike the scalar properties.
                    OnNavigationPropertyChanged("StatClient");
                }
            }
        }
    	private TrackableCollection<StatEventInfo> _statEventInfo;
        [DataMember]
        public TrackableCollection<StatEventInfo> StatEventInfo
        {
            get
            {
                if (_statEventInfo == null)
                {
                    _statEventInfo = new TrackableCollection<StatEventInfo>();
                    _statEventInfo.CollectionChanged += FixupStatEventInfo;
                }
                return _statEventInfo;
            }
            set
            {
                // Same handler swap as for StatClient; assigning null leaves the field null until
                // the getter next creates an empty collection.
                if (!ReferenceEquals(_statEventInfo, value))
                {
                    var previousValue = _statEventInfo;
                    _statEventInfo = value;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= FixupStatEventInfo;
                    }
                    if (_statEventInfo != null)
                    {
                        _statEventInfo.CollectionChanged += FixupStatEventInfo;
                    }
                    OnNavigationPropertyChanged("StatEventInfo");
                }
            }
        }

        #endregion
        #region ChangeTracking
    
        #region INotifyPropertyChanged Members

        /// <summary>
        /// This event is raised when a property is changed.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
          // The event is implemented explicitly, so handlers can be attached only through an
          // INotifyPropertyChanged reference, and they are stored in the private _propertyChanged
          // event.
          add { _propertyChanged += value; }
          remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// This method is used to raise the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted entities keep their state, and any other state, including
            // Unchanged, becomes Modified on the first real property change.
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
        /// This method is used to raise the PropertyChanged event for a navigation property.
        /// </summary>
        /// <param name="propertyName">The name of the navigation property that changed.  This can be singular or plural.</param>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IObjectWithChangeTracker Members
        /// <summary>
        /// The ObjectChangeTracker property holds the state of the Entity
        /// </summary>
    	[DataMember]
        public ObjectChangeTracker ChangeTracker
        {
          get
          {
              // Only the tracker created lazily here is wired to HandleObjectStateChanging; a
              // tracker assigned through the setter is used without that subscription.
              if (_changeTracker == null)
              {
                  _changeTracker = new ObjectChangeTracker();
                  _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
              }
              return _changeTracker;
          }
          set { _changeTracker = value; }
        }
        private ObjectChangeTracker _changeTracker;
    
        #endregion
    
    
        #region private

		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) {
			// Only a change to Deleted clears the collections, and all other state changes pass
			// through untouched.
			if (e.NewState == ObjectState.Deleted)
			{
				ClearNavigationProperties();
			}
		}

		protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
          // Set before the serializer fills members, so collection additions made during
          // deserialization skip the fixup handlers.
          IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
          IsDeserializing = false;
          // Reading ChangeTracker here creates a tracker if none was deserialized, then enables
          // tracking for changes made after loading.
          ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// Clears the Navigation Properties
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            // Only the fields are nulled: handlers stay on the old collections, children keep
            // their StatServer reference, and the next getter call returns a new empty collection.
            _statClient = null;
            _statEventInfo = null;
        }private void FixupStatClient(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach(StatClient item in e.NewItems)
                {
                    // Adding a client to this server's collection makes this server its owner and
                    // overwrites any earlier StatServer value.
                    item.StatServer = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach(StatClient item in e.OldItems)
                {
                    // A removed client is detached only if it still points here, so a client
                    // already moved to another server keeps that owner.
                    if (ReferenceEquals(item.StatServer, this))
                    {
                        item.StatServer = null;
                    }
                }
            }
    
        }
        private void FixupStatEventInfo(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Event-info fixups follow the same add and remove rules as the client fixups,
            // including the skip during deserialization.
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach(StatEventInfo item in e.NewItems)
                {
                    item.StatServer = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach(StatEventInfo item in e.OldItems)
                {
                    if (ReferenceEquals(item.StatServer, this))
                    {
                        item.StatServer = null;
                    }
                }
            }
    
        }
        #endregion
        #endregion
    }
}
