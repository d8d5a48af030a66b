using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the C_QueueChannel set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class C_QueueChannel : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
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
                    if (!IsDeserializing && C_Queue != null && C_Queue.id != value) C_Queue = null;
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
                    if (!IsDeserializing && C_ChannelSub != null && C_ChannelSub.id != value) C_ChannelSub = null;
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
        public C_ChannelSub C_ChannelSub
        {
            get { return _c_ChannelSub; }
            set { if (!ReferenceEquals(_c_ChannelSub, value)) { var previousValue = _c_ChannelSub; _c_ChannelSub = value; FixupC_ChannelSub(previousValue); OnNavigationPropertyChanged("C_ChannelSub"); } }
        }
        private C_ChannelSub _c_ChannelSub;

        [DataMember]
        public C_Queue C_Queue
        {
            get { return _c_Queue; }
            set { if (!ReferenceEquals(_c_Queue, value)) { var previousValue = _c_Queue; _c_Queue = value; FixupC_Queue(previousValue); OnNavigationPropertyChanged("C_Queue"); } }
        }
        private C_Queue _c_Queue;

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
            C_Queue = null;
        }

        #endregion

        #region Association Fixup

        private void FixupC_ChannelSub(C_ChannelSub previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.C_QueueChannel.Contains(this))
            {
                previousValue.C_QueueChannel.Remove(this);
            }
            if (C_ChannelSub != null)
            {
                if (!C_ChannelSub.C_QueueChannel.Contains(this))
                {
                    C_ChannelSub.C_QueueChannel.Add(this);
                }
                nChannelSubID = C_ChannelSub.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_ChannelSub", previousValue, C_ChannelSub);
        }

        private void FixupC_Queue(C_Queue previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.C_QueueChannel.Contains(this))
            {
                previousValue.C_QueueChannel.Remove(this);
            }
            if (C_Queue != null)
            {
                if (!C_Queue.C_QueueChannel.Contains(this))
                {
                    C_Queue.C_QueueChannel.Add(this);
                }
                QueueID = C_Queue.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_Queue", previousValue, C_Queue);
        }

        #endregion
    }
}
