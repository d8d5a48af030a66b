using System;
using System.Runtime.Serialization;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// Row of the RecievedDataCopy set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class RecievedDataCopy : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string cName { get { return _cName; } set { if (_cName != value) { _cName = value; OnPropertyChanged("cName"); } } }
        private string _cName;

        [DataMember]
        public short nMessageType
        {
            get { return _nMessageType; }
            set
            {
                if (_nMessageType != value)
                {
                    ChangeTracker.RecordOriginalValue("nMessageType", _nMessageType);
                    if (!IsDeserializing && MessageType != null && MessageType.id != value) MessageType = null;
                    _nMessageType = value;
                    OnPropertyChanged("nMessageType");
                }
            }
        }
        private short _nMessageType;

        [DataMember]
        public string cAbonent { get { return _cAbonent; } set { if (_cAbonent != value) { _cAbonent = value; OnPropertyChanged("cAbonent"); } } }
        private string _cAbonent;

        [DataMember]
        public bool lAct { get { return _lAct; } set { if (_lAct != value) { _lAct = value; OnPropertyChanged("lAct"); } } }
        private bool _lAct;

        [DataMember]
        public string cServerLogin
        {
            get { return _cServerLogin; }
            set
            {
                if (_cServerLogin != value)
                {
                    ChangeTracker.RecordOriginalValue("cServerLogin", _cServerLogin);
                    if (!IsDeserializing && ServerLogin != null && ServerLogin.id != value) ServerLogin = null;
                    _cServerLogin = value;
                    OnPropertyChanged("cServerLogin");
                }
            }
        }
        private string _cServerLogin;

        [DataMember]
        public bool lOnlyOneSend { get { return _lOnlyOneSend; } set { if (_lOnlyOneSend != value) { _lOnlyOneSend = value; OnPropertyChanged("lOnlyOneSend"); } } }
        private bool _lOnlyOneSend;

        [DataMember]
        public string Parameter { get { return _parameter; } set { if (_parameter != value) { _parameter = value; OnPropertyChanged("Parameter"); } } }
        private string _parameter;

        #endregion

        #region Navigation Properties

        [DataMember]
        public ServerLogin ServerLogin
        {
            get { return _serverLogin; }
            set { if (!ReferenceEquals(_serverLogin, value)) { var previousValue = _serverLogin; _serverLogin = value; FixupServerLogin(previousValue); OnNavigationPropertyChanged("ServerLogin"); } }
        }
        private ServerLogin _serverLogin;

        [DataMember]
        public MessageType MessageType
        {
            get { return _messageType; }
            set { if (!ReferenceEquals(_messageType, value)) { var previousValue = _messageType; _messageType = value; FixupMessageType(previousValue); OnNavigationPropertyChanged("MessageType"); } }
        }
        private MessageType _messageType;

        #endregion

        #region ChangeTracking

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            OnNavigationPropertyChanged(propertyName);
        }

        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null) _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get { return _changeTracker ?? (ChangeTracker = new ObjectChangeTracker()); }
            set
            {
                if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                _changeTracker = value;
                if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted) ClearNavigationProperties();
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }

        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted();
        }

        protected virtual void ClearNavigationProperties()
        {
            ServerLogin = null;
            MessageType = null;
        }

        #endregion

        #region Association Fixup

        private void FixupServerLogin(ServerLogin previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.RecievedDataCopy.Contains(this))
            {
                previousValue.RecievedDataCopy.Remove(this);
            }
            if (ServerLogin != null)
            {
                if (!ServerLogin.RecievedDataCopy.Contains(this))
                {
                    ServerLogin.RecievedDataCopy.Add(this);
                }
                cServerLogin = ServerLogin.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "ServerLogin", previousValue, ServerLogin);
        }

        private void FixupMessageType(MessageType previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.RecievedDataCopy.Contains(this))
            {
                previousValue.RecievedDataCopy.Remove(this);
            }
            if (MessageType != null)
            {
                if (!MessageType.RecievedDataCopy.Contains(this))
                {
                    MessageType.RecievedDataCopy.Add(this);
                }
                nMessageType = MessageType.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "MessageType", previousValue, MessageType);
        }

        #endregion
    }
}
