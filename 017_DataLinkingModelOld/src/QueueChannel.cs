using System;
using System.Runtime.Serialization;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// Row of the QueueChannel set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class QueueChannel : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string QueueID
        {
            get { return _queueID; }
            set
            {
                if (_queueID != value)
                {
                    ChangeTracker.RecordOriginalValue("QueueID", _queueID);
                    if (!IsDeserializing && Queue != null && Queue.id != value) Queue = null;
                    _queueID = value;
                    OnPropertyChanged("QueueID");
                }
            }
        }
        private string _queueID;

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
        public byte nTryNumber { get { return _nTryNumber; } set { if (_nTryNumber != value) { _nTryNumber = value; OnPropertyChanged("nTryNumber"); } } }
        private byte _nTryNumber;

        [DataMember]
        public DateTime dDate { get { return _dDate; } set { if (_dDate != value) { _dDate = value; OnPropertyChanged("dDate"); } } }
        private DateTime _dDate;

        [DataMember]
        public byte nSendCount { get { return _nSendCount; } set { if (_nSendCount != value) { _nSendCount = value; OnPropertyChanged("nSendCount"); } } }
        private byte _nSendCount;

        [DataMember]
        public Nullable<decimal> nStatus { get { return _nStatus; } set { if (_nStatus != value) { _nStatus = value; OnPropertyChanged("nStatus"); } } }
        private Nullable<decimal> _nStatus;

        [DataMember]
        public string ChangedFields { get { return _changedFields; } set { if (_changedFields != value) { _changedFields = value; OnPropertyChanged("ChangedFields"); } } }
        private string _changedFields;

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
            if (previousValue != null && previousValue.QueueChannel.Contains(this))
            {
                previousValue.QueueChannel.Remove(this);
            }
            if (ChannelSub != null)
            {
                if (!ChannelSub.QueueChannel.Contains(this))
                {
                    ChannelSub.QueueChannel.Add(this);
                }
                nChannelSubID = ChannelSub.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "ChannelSub", previousValue, ChannelSub);
        }

        private void FixupQueue(Queue previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.QueueChannel.Contains(this))
            {
                previousValue.QueueChannel.Remove(this);
            }
            if (Queue != null)
            {
                if (!Queue.QueueChannel.Contains(this))
                {
                    Queue.QueueChannel.Add(this);
                }
                QueueID = Queue.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Queue", previousValue, Queue);
        }

        #endregion
    }
}
