using System;
using System.Runtime.Serialization;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// Row of the AbonentChannel set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class AbonentChannel : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string idAbonent { get { return _idAbonent; } set { if (_idAbonent != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "idAbonent"); _idAbonent = value; OnPropertyChanged("idAbonent"); } } }
        private string _idAbonent;

        [DataMember]
        public string cOptions { get { return _cOptions; } set { if (_cOptions != value) { _cOptions = value; OnPropertyChanged("cOptions"); } } }
        private string _cOptions;

        [DataMember]
        public byte nSubChannel { get { return _nSubChannel; } set { if (_nSubChannel != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "nSubChannel"); _nSubChannel = value; OnPropertyChanged("nSubChannel"); } } }
        private byte _nSubChannel;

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
        public Abonent C_Abonent
        {
            get { return _c_Abonent; }
            set { if (!ReferenceEquals(_c_Abonent, value)) { var previousValue = _c_Abonent; _c_Abonent = value; FixupC_Abonent(previousValue); OnNavigationPropertyChanged("C_Abonent"); } }
        }
        private Abonent _c_Abonent;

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
            C_Abonent = null;
        }

        #endregion

        #region Association Fixup

        private void FixupChannelSub(ChannelSub previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.AbonentChannel.Contains(this))
            {
                previousValue.AbonentChannel.Remove(this);
            }
            if (ChannelSub != null)
            {
                if (!ChannelSub.AbonentChannel.Contains(this))
                {
                    ChannelSub.AbonentChannel.Add(this);
                }
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "ChannelSub", previousValue, ChannelSub);
        }

        private void FixupC_Abonent(Abonent previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.C_AbonentChannel.Contains(this))
            {
                previousValue.C_AbonentChannel.Remove(this);
            }
            if (C_Abonent != null)
            {
                if (!C_Abonent.C_AbonentChannel.Contains(this))
                {
                    C_Abonent.C_AbonentChannel.Add(this);
                }
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_Abonent", previousValue, C_Abonent);
        }

        #endregion
    }
}
