using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torsalin.Statistic
{
  /// <summary>
  /// One statistic event (type, source, key and value) of a client or a server.
  /// </summary>
  [DataContract(IsReference=true)]
  [KnownType(typeof(StatClient))]
  [KnownType(typeof(StatServer))]
  public class StatEventInfo: IObjectWithChangeTracker, INotifyPropertyChanged
  {
    #region Primitive Properties
    [DataMember]
    public global::System.Guid StatEventInfoId { get { return _statEventInfoId; } set { if (_statEventInfoId != value) { ChangeTracker.RecordOriginalValue("StatEventInfoId", _statEventInfoId); _statEventInfoId = value; OnPropertyChanged("StatEventInfoId"); } } }
    private global::System.Guid _statEventInfoId;
    [DataMember]
    public string EventType { get { return _eventType; } set { if (_eventType != value) { ChangeTracker.RecordOriginalValue("EventType", _eventType); _eventType = value; OnPropertyChanged("EventType"); } } }
    private string _eventType;
    [DataMember]
    public string EventSource { get { return _eventSource; } set { if (_eventSource != value) { ChangeTracker.RecordOriginalValue("EventSource", _eventSource); _eventSource = value; OnPropertyChanged("EventSource"); } } }
    private string _eventSource;
    [DataMember]
    public string Key { get { return _key; } set { if (_key != value) { ChangeTracker.RecordOriginalValue("Key", _key); _key = value; OnPropertyChanged("Key"); } } }
    private string _key;
    [DataMember]
    public string Value { get { return _value; } set { if (_value != value) { ChangeTracker.RecordOriginalValue("Value", _value); _value = value; OnPropertyChanged("Value"); } } }
    private string _value;
    [DataMember]
    public global::System.DateTime Time { get { return _time; } set { if (_time != value) { ChangeTracker.RecordOriginalValue("Time", _time); _time = value; OnPropertyChanged("Time"); } } }
    private global::System.DateTime _time;
    [DataMember]
    public double? LocalOffsetFromUTC { get { return _localOffsetFromUTC; } set { if (_localOffsetFromUTC != value) { ChangeTracker.RecordOriginalValue("LocalOffsetFromUTC", _localOffsetFromUTC); _localOffsetFromUTC = value; OnPropertyChanged("LocalOffsetFromUTC"); } } }
    private double? _localOffsetFromUTC;
    [DataMember]
    public int? LocalTimeZoneOffsetMinutes { get { return _localTimeZoneOffsetMinutes; } set { if (_localTimeZoneOffsetMinutes != value) { ChangeTracker.RecordOriginalValue("LocalTimeZoneOffsetMinutes", _localTimeZoneOffsetMinutes); _localTimeZoneOffsetMinutes = value; OnPropertyChanged("LocalTimeZoneOffsetMinutes"); } } }
    private int? _localTimeZoneOffsetMinutes;
    [DataMember]
    public double? NumericValue { get { return _numericValue; } set { if (_numericValue != value) { ChangeTracker.RecordOriginalValue("NumericValue", _numericValue); _numericValue = value; OnPropertyChanged("NumericValue"); } } }
    private double? _numericValue;
    [DataMember]
    public int? ThreadID { get { return _threadID; } set { if (_threadID != value) { ChangeTracker.RecordOriginalValue("ThreadID", _threadID); _threadID = value; OnPropertyChanged("ThreadID"); } } }
    private int? _threadID;
    [DataMember]
    public long? InvocationTimeSpan { get { return _invocationTimeSpan; } set { if (_invocationTimeSpan != value) { ChangeTracker.RecordOriginalValue("InvocationTimeSpan", _invocationTimeSpan); _invocationTimeSpan = value; OnPropertyChanged("InvocationTimeSpan"); } } }
    private long? _invocationTimeSpan;
    [DataMember]
    public global::System.Guid StatClientId
    {
      get { return _statClientId; }
      set
      {
        if (_statClientId != value)
        {
          // A client whose key no longer matches is detached, as StatClient does for its server.
          if (!IsDeserializing && StatClient != null && StatClient.StatClientId != value)
          {
            StatClient = null;
          }
          ChangeTracker.RecordOriginalValue("StatClientId", _statClientId);
          _statClientId = value;
          OnPropertyChanged("StatClientId");
        }
      }
    }
    private global::System.Guid _statClientId;
    [DataMember]
    public global::System.Guid? StatServerId
    {
      get { return _statServerId; }
      set
      {
        if (_statServerId != value)
        {
          if (!IsDeserializing && StatServer != null && StatServer.StatServerId != value)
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
    public StatClient StatClient
    {
      get { return _statClient; }
      set
      {
        if (!ReferenceEquals(_statClient, value))
        {
          var previousValue = _statClient;
          _statClient = value;
          if (!IsDeserializing)
          {
            if (_statClient != null)
            {
              StatClientId = _statClient.StatClientId;
              if (!_statClient.StatEventInfo.Contains(this))
                _statClient.StatEventInfo.Add(this);
            }
            else if (previousValue != null && previousValue.StatEventInfo.Contains(this))
            {
              previousValue.StatEventInfo.Remove(this);
            }
          }
          OnPropertyChanged("StatClient");
        }
      }
    }
    private StatClient _statClient;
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
          if (!IsDeserializing)
          {
            if (_statServer != null)
            {
              StatServerId = _statServer.StatServerId;
              if (!_statServer.StatEventInfo.Contains(this))
                _statServer.StatEventInfo.Add(this);
            }
            else if (previousValue != null && previousValue.StatEventInfo.Contains(this))
            {
              previousValue.StatEventInfo.Remove(this);
            }
          }
          OnPropertyChanged("StatServer");
        }
      }
    }
    private StatServer _statServer;
    #endregion
    #region ChangeTracking
    [field: NonSerialized]
    private event PropertyChangedEventHandler _propertyChanged;
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add { _propertyChanged += value; }
        remove { _propertyChanged -= value; }
    }

    protected virtual void OnPropertyChanged(string propertyName)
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

    [DataMember]
    public ObjectChangeTracker ChangeTracker
    {
        get
        {
            if (_changeTracker == null)
            {
                _changeTracker = new ObjectChangeTracker();
            }
            return _changeTracker;
        }
        set { _changeTracker = value; }
    }
    private ObjectChangeTracker _changeTracker;

    [OnDeserializing]
    public void OnDeserializingMethod(StreamingContext context)
    {
        IsDeserializing = true;
    }
    [OnDeserialized]
    public void OnDeserializedMethod(StreamingContext context)
    {
        IsDeserializing = false;
        ChangeTracker.ChangeTrackingEnabled = true;
    }
    protected bool IsDeserializing { get; private set; }
    #endregion
  }
}
