using System;
using System.Runtime.Serialization;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// Row of the ServerLoginChannel set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class ServerLoginChannel : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string cServerLoginID
        {
            get { return _cServerLoginID; }
            set
            {
                if (_cServerLoginID != value)
                {
                    ChangeTracker.RecordOriginalValue("cServerLoginID", _cServerLoginID);
                    if (!IsDeserializing && ServerLogin != null && ServerLogin.id != value) ServerLogin = null;
                    _cServerLoginID = value;
                    OnPropertyChanged("cServerLoginID");
                }
            }
        }
        private string _cServerLoginID;

        [DataMember]
        public byte nChannelSubID
        {
            get { return _nChannelSubID; }
            set
            {
                if (_nChannelSubID != value)
                {
                    ChangeTracker.RecordOriginalValue("nChannelSubID", _nChannelSubID);
                    if (!IsDeserializing && ChannelSub != null && ChannelSub.id != value) ChannelSub = null;
                    _nChannelSubID = value;
                    OnPropertyChanged("nChannelSubID");
                }
            }
        }
        private byte _nChannelSubID;

        [DataMember]
        public bool lState { get { return _lState; } set { if (_lState != value) { _lState = value; OnPropertyChanged("lState"); } } }
        private bool _lState;

        [DataMember]
        public int id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private int _id;

        #endregion

        #region Navigation Properties

        [DataMember]
        public ChannelSub ChannelSub
        {
            get { return _channelSub; }
            set { if (!ReferenceEquals(_channelSub, value)) { var previousValue = _channelSub; _channelSub = value; FixupChannelSub(previousValue); OnNavigationPropertyChanged("ChannelSub"); } }
        }
        private ChannelSub _channelSub;

        [DataMember]
        public ServerLogin ServerLogin
        {
            get { return _serverLogin; }
            set { if (!ReferenceEquals(_serverLogin, value)) { var previousValue = _serverLogin; _serverLogin = value; FixupServerLogin(previousValue); OnNavigationPropertyChanged("ServerLogin"); } }
        }
        private ServerLogin _serverLogin;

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
            ChannelSub = null;
            ServerLogin = null;
        }

        #endregion

        #region Association Fixup

        private void FixupChannelSub(ChannelSub previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.ServerLoginChannel.Contains(this))
            {
                previousValue.ServerLoginChannel.Remove(this);
            }
            if (ChannelSub != null)
            {
                if (!ChannelSub.ServerLoginChannel.Contains(this))
                {
                    ChannelSub.ServerLoginChannel.Add(this);
                }
                nChannelSubID = ChannelSub.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "ChannelSub", previousValue, ChannelSub);
        }

        private void FixupServerLogin(ServerLogin previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.ServerLoginChannel.Contains(this))
            {
                previousValue.ServerLoginChannel.Remove(this);
            }
            if (ServerLogin != null)
            {
                if (!ServerLogin.ServerLoginChannel.Contains(this))
                {
                    ServerLogin.ServerLoginChannel.Add(this);
                }
                cServerLoginID = ServerLogin.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "ServerLogin", previousValue, ServerLogin);
        }

        #endregion
    }
}
