using System;
using System.Runtime.Serialization;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// Row of the QueuePart set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class QueuePart : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string QueueID { get { return _queueID; } set { if (_queueID != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "QueueID"); _queueID = value; OnPropertyChanged("QueueID"); } } }
        private string _queueID;

        [DataMember]
        public string cAbonent { get { return _cAbonent; } set { if (_cAbonent != value) { _cAbonent = value; OnPropertyChanged("cAbonent"); } } }
        private string _cAbonent;

        [DataMember]
        public short nPartNumber { get { return _nPartNumber; } set { if (_nPartNumber != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "nPartNumber"); _nPartNumber = value; OnPropertyChanged("nPartNumber"); } } }
        private short _nPartNumber;

        [DataMember]
        public byte nChannelSubID
        {
            get { return _nChannelSubID; }
            set
            {
                if (_nChannelSubID != value)
                {
                    ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "nChannelSubID");
                    ChangeTracker.RecordOriginalValue("nChannelSubID", _nChannelSubID);
                    if (!IsDeserializing && ChannelSub != null && ChannelSub.id != value) ChannelSub = null;
                    _nChannelSubID = value;
                    OnPropertyChanged("nChannelSubID");
                }
            }
        }
        private byte _nChannelSubID;

        [DataMember]
        public bool lSent { get { return _lSent; } set { if (_lSent != value) { _lSent = value; OnPropertyChanged("lSent"); } } }
        private bool _lSent;

        [DataMember]
        public string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    ChangeTracker.RecordOriginalValue("id", _id);
                    if (!IsDeserializing && Queue != null && Queue.id != value) Queue = null;
                    _id = value;
                    OnPropertyChanged("id");
                }
            }
        }
        private string _id;

        [DataMember]
        public byte nPacketID { get { return _nPacketID; } set { if (_nPacketID != value) { _nPacketID = value; OnPropertyChanged("nPacketID"); } } }
        private byte _nPacketID;

        [DataMember]
        public byte[] PacketData { get { return _packetData; } set { if (_packetData != value) { _packetData = value; OnPropertyChanged("PacketData"); } } }
        private byte[] _packetData;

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
        public Queue Queue
        {
            get { return _queue; }
            set { if (!ReferenceEquals(_queue, value)) { var previousValue = _queue; _queue = value; FixupQueue(previousValue); OnNavigationPropertyChanged("Queue"); } }
        }
        private Queue _queue;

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
            Queue = null;
        }

        #endregion

        #region Association Fixup

        private void FixupChannelSub(ChannelSub previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.QueuePart.Contains(this))
            {
                previousValue.QueuePart.Remove(this);
            }
            if (ChannelSub != null)
            {
                if (!ChannelSub.QueuePart.Contains(this))
                {
                    ChannelSub.QueuePart.Add(this);
                }
                nChannelSubID = ChannelSub.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "ChannelSub", previousValue, ChannelSub);
        }

        private void FixupQueue(Queue previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.QueuePart.Contains(this))
            {
                previousValue.QueuePart.Remove(this);
            }
            if (Queue != null)
            {
                if (!Queue.QueuePart.Contains(this))
                {
                    Queue.QueuePart.Add(this);
                }
                id = Queue.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Queue", previousValue, Queue);
        }

        #endregion
    }
}
