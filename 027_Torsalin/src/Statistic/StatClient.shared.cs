/*
 * Represents one statistics client as a serializable data contract that tracks its own changes.
 * Scalar setters record original key values and move the tracker to Modified. Navigation setters
 * and collection events run fixup methods that keep both ends of the StatServer and StatEventInfo
 * associations in step. A lazily created ObjectChangeTracker receives original values and
 * collection additions and removals, and clears the navigation properties when the state goes to
 * Deleted. While IsDeserializing is set, the key guard and all fixup are skipped, and the end of
 * deserialization turns change tracking on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Runtime.Serialization;

namespace Torsalin.Statistic
{
  /// <summary>
  /// IsReference=true makes the serializer keep shared references and cycles as single objects
  /// rather than copies. One such cycle is a client pointing to its server while the server lists
  /// the client back.
  /// </summary>
  [DataContract(IsReference=true)]
  [KnownType(typeof(StatEventInfo))]
  [KnownType(typeof(StatClient))]
  [KnownType(typeof(StatServer))]
  public class StatClient: IObjectWithChangeTracker, INotifyPropertyChanged
  {
    #region Primitive Properties
    [DataMember]
    public global::System.Guid StatClientId 
    { 
      get 
      { 
        return _statClientId;
      } 
      set 
      {
        if (_statClientId != value)
        {
          // The old key is recorded before it is overwritten, so the tracker keeps the first value
          // seen before the change.
          ChangeTracker.RecordOriginalValue("StatClientId", _statClientId);
          if (!IsDeserializing)
          {
            // Outside deserialization, the key may change only if every related event already
            // carries the new value. For example, one event whose StatClientId equals the new
            // value lets the change through, but any event holding another id throws.
            if (StatEventInfo != null && !StatEventInfo.IsEmpty() && StatEventInfo.Any(e => !global::System.Collections.Generic.EqualityComparer<System.Guid>.Default.Equals(e.StatClientId, value)))
            {
              throw new InvalidOperationException("Cannot change StatClientId because the related 'StatEventInfo' collection is not empty.");
            }
          }
          _statClientId = value;
          OnPropertyChanged("StatClientId");
        }
      }
    }
    private global::System.Guid _statClientId;
    
    [DataMember]
    public string UniqId 
    { 
      get 
      { 
        return _uniqId;
      } 
      set 
      {
        // String != compares contents, so assigning an equal string raises no notification and
        // leaves the tracker state unchanged.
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
      get 
      { 
        return _host;
      } 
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
    public string UserInfo 
    { 
      get 
      { 
        return _userInfo;
      } 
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
    
    [DataMember]
    public global::System.Guid? StatServerId 
    { 
      get 
      { 
        return _statServerId;
      } 
      set 
      {
        if (_statServerId != value)
        {
          // A loaded StatServer with a different key is dropped so that the reference and the
          // foreign key never disagree. Setting it to null runs FixupStatServer, which removes
          // this client from that server's StatClient list.
          if (StatServer != null && StatServer.StatServerId != value)
          {
            StatServer = null;
          }
          ChangeTracker.RecordOriginalValue("StatServerId", _statServerId);
          _statServerId = value;
          OnPropertyChanged("StatServerId");
        }
      }
    }
    private global::System.Guid? _statServerId;


    #endregion
    #region Navigation Properties
    
    [DataMember]
    public TrackableCollection<StatEventInfo> StatEventInfo
    {
      get
      {
        // The collection is created on first read and wired to FixupStatEventInfo, so later adds
        // and removes set the events' back references.
        if (_statEventInfo == null)
        {
          _statEventInfo = new TrackableCollection<StatEventInfo>();
          _statEventInfo.CollectionChanged += FixupStatEventInfo;
        }
        return _statEventInfo;
      }
      set
      {
        // Swapping the collection moves the handler from the old instance to the new one. Items
        // already inside the new collection raise no event, so they get no fixup here.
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
    private TrackableCollection<StatEventInfo> _statEventInfo;
    
    [DataMember]
    public StatServer StatServer
    {
      get { return _statServer; }
      set
      {
        if (!ReferenceEquals(_statServer, value))
        {
          var previousValue = _statServer;
          _statServer = value;
          // Fixup runs after the field is set so it sees the new server, and it gets the previous
          // one to detach from.
          FixupStatServer(previousValue);
          OnNavigationPropertyChanged("StatServer");
        }
      }
    }
    private StatServer _statServer;

    /// <summary>
    /// Empties the event collection and drops the server. Through the StatServer setter, the latter
    /// also removes this client from the old server's list.
    /// </summary>
    protected virtual void ClearNavigationProperties()
    {
        StatEventInfo.Clear();
        StatServer = null;
    }

    #endregion
    #region ChangeTracking
    
    #region ObjectState
    /// <summary>
    /// The backing field of the event is not serialized, so subscribers are never carried along
    /// with the entity.
    /// </summary>
    [field: NonSerialized]
    private event PropertyChangedEventHandler _propertyChanged;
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
        
    protected virtual void OnPropertyChanged(string propertyName)
    {
        // Added and Deleted are kept as they are, because a new or deleted object must stay so.
        // Any other state, such as Unchanged, becomes Modified.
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
    /// Navigation changes only notify listeners and do not mark the object Modified. Association
    /// changes reach the tracker through the fixup methods instead.
    /// </summary>
    protected virtual void OnNavigationPropertyChanged(String propertyName)
    {
        if (_propertyChanged != null)
        {
            _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
        
    [DataMember]
    public ObjectChangeTracker ChangeTracker
    {
        get
        {
            // A tracker built here is subscribed at once, so a later move to Deleted still clears
            // the navigation properties.
            if (_changeTracker == null)
            {
                _changeTracker = new ObjectChangeTracker();
                _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
            return _changeTracker;
        }
        set
        {
            // Replacing the tracker moves the handler, so the old tracker no longer clears this
            // object's associations.
            if (_changeTracker != null)
            {
                _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
            }
            _changeTracker = value;
            if (_changeTracker != null)
            {
                _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
        }
    }
    private ObjectChangeTracker _changeTracker;
    
    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
        if (e.NewState == ObjectState.Deleted)
        {
            ClearNavigationProperties();
        }
    }
        
    #endregion
    #region Extension Methods
    /// <summary>
    /// Deserialization method is called.
    /// </summary>
    [OnDeserializing]
    public void OnDeserializingMethod(StreamingContext context)
    {
        IsDeserializing = true;
    }
    /// <summary>
    /// Deserialization method is complete.
    /// </summary>
    [OnDeserialized]
    public void OnDeserializedMethod(StreamingContext context)
    {
    	IsDeserializing = false;
        ChangeTracker.ChangeTrackingEnabled = true;
    }
    /// <summary>
    /// Set and reset only by the two serialization callbacks above. The key setter and both fixup
    /// methods check it.
    /// </summary>
    protected bool IsDeserializing { get; private set; }
    
    #endregion

    #region Association Fixup

    private void FixupStatServer(StatServer previousValue, bool skipKeys = false)
    {
        // While deserializing, the association is left exactly as read: no key is copied and no
        // collection is touched.
        if (IsDeserializing)
        {
            return;
        }
        
        if (StatServer != null)
        {
            if (!skipKeys)
            {
                // Copying the key goes through the StatServerId setter. There StatServer already
                // has that id, so the reference is kept, and the old key is recorded.
                StatServerId = StatServer.StatServerId;
            }    		
            // The Contains check keeps this client from being listed twice in the server's
            // collection.
            if (!StatServer.StatClient.Contains(this))
            {
                StatServer.StatClient.Add(this);
            }
        }
        else if (previousValue != null && previousValue.StatClient.Contains(this))
        {
            // Only clearing the reference removes the client from the previous server's list.
            previousValue.StatClient.Remove(this);
        }
    }
    
    private void FixupStatEventInfo(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (IsDeserializing)
        {
            return;
        }
        
        // Each added event is pointed back at this client and, while tracking is on, recorded as
        // added to StatEventInfo.
        if (e.NewItems != null)
        {
            foreach (StatEventInfo item in e.NewItems)
            {
                item.StatClient = this;
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    ChangeTracker.RecordAdditionToCollectionProperties("StatEventInfo", item);
                }
            }
        }
        
        if (e.OldItems != null)
        {
            foreach (StatEventInfo item in e.OldItems)
            {
                // The back reference is cleared only if it still points here, so an event already
                // moved to another client keeps its new owner.
                if (ReferenceEquals(item.StatClient, this))
                {
                    item.StatClient = null;
                }
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    ChangeTracker.RecordRemovalFromCollectionProperties("StatEventInfo", item);
                }
            }
        }
    }
    #endregion
    #endregion
  }
}
