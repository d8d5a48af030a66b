using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the C_AbonentChannel set: the columns of its Galretia twin C_AbonentChannel1 or C_AbonentChannel and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class C_AbonentChannel : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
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
        public C_Abonent C_Abonent
        {
            get { return _c_Abonent; }
            set { if (!ReferenceEquals(_c_Abonent, value)) { var previousValue = _c_Abonent; _c_Abonent = value; FixupC_Abonent(previousValue); OnNavigationPropertyChanged("C_Abonent"); } }
        }
        private C_Abonent _c_Abonent;

        [DataMember]
        public C_ChannelSub C_ChannelSub
        {
            get { return _c_ChannelSub; }
            set { if (!ReferenceEquals(_c_ChannelSub, value)) { var previousValue = _c_ChannelSub; _c_ChannelSub = value; FixupC_ChannelSub(previousValue); OnNavigationPropertyChanged("C_ChannelSub"); } }
        }
        private C_ChannelSub _c_ChannelSub;

        #endregion

        #region ChangeTracking

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            OnNavigationPropertyChanged(propertyName);
        }

        protected virtual void OnNavigationPropertyChanged(String propertyName) { if (_propertyChanged != null) _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); }

        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get { return _changeTracker ?? (ChangeTracker = new ObjectChangeTracker()); }
            set { if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; _changeTracker = value; if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging; }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) ClearNavigationProperties(); }

        // A parent that owns this row calls this when it is deleted: the row goes with it.
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e) { if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted(); }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context) { IsDeserializing = true; }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context) { IsDeserializing = false; ChangeTracker.ChangeTrackingEnabled = true; }

        protected virtual void ClearNavigationProperties()
        {
            C_Abonent = null;
            C_ChannelSub = null;
        }

        #endregion

        #region Association Fixup

        private void FixupC_Abonent(C_Abonent previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.C_AbonentChannel.Contains(this)) previousValue.C_AbonentChannel.Remove(this);
            if (C_Abonent != null && !C_Abonent.C_AbonentChannel.Contains(this)) C_Abonent.C_AbonentChannel.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_Abonent", previousValue, C_Abonent);
        }

        private void FixupC_ChannelSub(C_ChannelSub previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.C_AbonentChannel.Contains(this)) previousValue.C_AbonentChannel.Remove(this);
            if (C_ChannelSub != null && !C_ChannelSub.C_AbonentChannel.Contains(this)) C_ChannelSub.C_AbonentChannel.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_ChannelSub", previousValue, C_ChannelSub);
        }

        #endregion
    }
}
