using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the C_ServerLoginChannel set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class C_ServerLoginChannel : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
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
                    if (!IsDeserializing && C_ServerLogin != null && C_ServerLogin.id != value) C_ServerLogin = null;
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
                    if (!IsDeserializing && C_ChannelSub != null && C_ChannelSub.id != value) C_ChannelSub = null;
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
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        #endregion

        #region Navigation Properties

        [DataMember]
        public C_ChannelSub C_ChannelSub
        {
            get { return _c_ChannelSub; }
            set { if (!ReferenceEquals(_c_ChannelSub, value)) { var previousValue = _c_ChannelSub; _c_ChannelSub = value; FixupC_ChannelSub(previousValue); OnNavigationPropertyChanged("C_ChannelSub"); } }
        }
        private C_ChannelSub _c_ChannelSub;

        [DataMember]
        public C_ServerLogin C_ServerLogin
        {
            get { return _c_ServerLogin; }
            set { if (!ReferenceEquals(_c_ServerLogin, value)) { var previousValue = _c_ServerLogin; _c_ServerLogin = value; FixupC_ServerLogin(previousValue); OnNavigationPropertyChanged("C_ServerLogin"); } }
        }
        private C_ServerLogin _c_ServerLogin;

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
            C_ChannelSub = null;
            C_ServerLogin = null;
        }

        #endregion

        #region Association Fixup

        private void FixupC_ChannelSub(C_ChannelSub previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.C_ServerLoginChannel.Contains(this))
            {
                previousValue.C_ServerLoginChannel.Remove(this);
            }
            if (C_ChannelSub != null)
            {
                if (!C_ChannelSub.C_ServerLoginChannel.Contains(this))
                {
                    C_ChannelSub.C_ServerLoginChannel.Add(this);
                }
                nChannelSubID = C_ChannelSub.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_ChannelSub", previousValue, C_ChannelSub);
        }

        private void FixupC_ServerLogin(C_ServerLogin previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.C_ServerLoginChannel.Contains(this))
            {
                previousValue.C_ServerLoginChannel.Remove(this);
            }
            if (C_ServerLogin != null)
            {
                if (!C_ServerLogin.C_ServerLoginChannel.Contains(this))
                {
                    C_ServerLogin.C_ServerLoginChannel.Add(this);
                }
                cServerLoginID = C_ServerLogin.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_ServerLogin", previousValue, C_ServerLogin);
        }

        #endregion
    }
}
