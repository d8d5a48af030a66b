using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the C_QueueInPart set: the columns of its Galretia twin C_QueueInPart1 or C_QueueInPart and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class C_QueueInPart : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid PacketID { get { return _packetID; } set { if (_packetID != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "PacketID"); _packetID = value; OnPropertyChanged("PacketID"); } } }
        private Guid _packetID;

        [DataMember]
        public short nPartNumber { get { return _nPartNumber; } set { if (_nPartNumber != value) { _nPartNumber = value; OnPropertyChanged("nPartNumber"); } } }
        private short _nPartNumber;

        [DataMember]
        public string cAbonent { get { return _cAbonent; } set { if (_cAbonent != value) { _cAbonent = value; OnPropertyChanged("cAbonent"); } } }
        private string _cAbonent;

        [DataMember]
        public byte[] PacketData { get { return _packetData; } set { if (_packetData != value) { _packetData = value; OnPropertyChanged("PacketData"); } } }
        private byte[] _packetData;

        [DataMember]
        public byte nChannelSubID { get { return _nChannelSubID; } set { if (_nChannelSubID != value) { _nChannelSubID = value; OnPropertyChanged("nChannelSubID"); } } }
        private byte _nChannelSubID;

        [DataMember]
        public DateTime dDate { get { return _dDate; } set { if (_dDate != value) { _dDate = value; OnPropertyChanged("dDate"); } } }
        private DateTime _dDate;

        #endregion

        #region Navigation Properties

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
            C_ChannelSub = null;
        }

        #endregion

        #region Association Fixup

        private void FixupC_ChannelSub(C_ChannelSub previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.C_QueueInPart.Contains(this)) previousValue.C_QueueInPart.Remove(this);
            if (C_ChannelSub != null && !C_ChannelSub.C_QueueInPart.Contains(this)) C_ChannelSub.C_QueueInPart.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_ChannelSub", previousValue, C_ChannelSub);
        }

        #endregion
    }
}
