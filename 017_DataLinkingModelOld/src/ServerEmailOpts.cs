using System;
using System.Runtime.Serialization;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// Row of the ServerEmailOpts set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class ServerEmailOpts : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public byte nChannelID { get { return _nChannelID; } set { if (_nChannelID != value) { _nChannelID = value; OnPropertyChanged("nChannelID"); } } }
        private byte _nChannelID;

        [DataMember]
        public string cPop3Server { get { return _cPop3Server; } set { if (_cPop3Server != value) { _cPop3Server = value; OnPropertyChanged("cPop3Server"); } } }
        private string _cPop3Server;

        [DataMember]
        public string cSmtpServer { get { return _cSmtpServer; } set { if (_cSmtpServer != value) { _cSmtpServer = value; OnPropertyChanged("cSmtpServer"); } } }
        private string _cSmtpServer;

        [DataMember]
        public string cLogin { get { return _cLogin; } set { if (_cLogin != value) { _cLogin = value; OnPropertyChanged("cLogin"); } } }
        private string _cLogin;

        [DataMember]
        public string cPass { get { return _cPass; } set { if (_cPass != value) { _cPass = value; OnPropertyChanged("cPass"); } } }
        private string _cPass;

        [DataMember]
        public short nRefreshTime { get { return _nRefreshTime; } set { if (_nRefreshTime != value) { _nRefreshTime = value; OnPropertyChanged("nRefreshTime"); } } }
        private short _nRefreshTime;

        #endregion

        #region Navigation Properties

        [DataMember]
        public ChannelSub ChannelSub
        {
            get { return _channelSub; }
            set { if (!ReferenceEquals(_channelSub, value)) { var previousValue = _channelSub; _channelSub = value; FixupChannelSub(previousValue); OnNavigationPropertyChanged("ChannelSub"); } }
        }
        private ChannelSub _channelSub;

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
        }

        #endregion

        #region Association Fixup

        private void FixupChannelSub(ChannelSub previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.ServerEmailOpts.Contains(this))
            {
                previousValue.ServerEmailOpts.Remove(this);
            }
            if (ChannelSub != null)
            {
                if (!ChannelSub.ServerEmailOpts.Contains(this))
                {
                    ChannelSub.ServerEmailOpts.Add(this);
                }
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "ChannelSub", previousValue, ChannelSub);
        }

        #endregion
    }
}
