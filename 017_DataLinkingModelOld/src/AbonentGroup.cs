using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// Row of the AbonentGroup set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class AbonentGroup : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public byte id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private byte _id;

        [DataMember]
        public string cName { get { return _cName; } set { if (_cName != value) { _cName = value; OnPropertyChanged("cName"); } } }
        private string _cName;

        [DataMember]
        public Nullable<bool> bMoving { get { return _bMoving; } set { if (_bMoving != value) { _bMoving = value; OnPropertyChanged("bMoving"); } } }
        private Nullable<bool> _bMoving;

        [DataMember]
        public byte[] imgImage { get { return _imgImage; } set { if (_imgImage != value) { _imgImage = value; OnPropertyChanged("imgImage"); } } }
        private byte[] _imgImage;

        [DataMember]
        public Nullable<byte> ParentId { get { return _parentId; } set { if (_parentId != value) { _parentId = value; OnPropertyChanged("ParentId"); } } }
        private Nullable<byte> _parentId;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<Abonent> Abonent
        {
            get { return _abonent ?? (_abonent = ObjectWithChangeTrackerExtensions.SetCollection(this, _abonent, new TrackableCollection<Abonent>(), FixupAbonent)); }
            set { if (!ReferenceEquals(_abonent, value)) { _abonent = ObjectWithChangeTrackerExtensions.SetCollection(this, _abonent, value, FixupAbonent); OnNavigationPropertyChanged("Abonent"); } }
        }
        private TrackableCollection<Abonent> _abonent;

        [DataMember]
        public TrackableCollection<MessageTypeAbonent> MessageTypeAbonent
        {
            get { return _messageTypeAbonent ?? (_messageTypeAbonent = ObjectWithChangeTrackerExtensions.SetCollection(this, _messageTypeAbonent, new TrackableCollection<MessageTypeAbonent>(), FixupMessageTypeAbonent)); }
            set { if (!ReferenceEquals(_messageTypeAbonent, value)) { _messageTypeAbonent = ObjectWithChangeTrackerExtensions.SetCollection(this, _messageTypeAbonent, value, FixupMessageTypeAbonent); OnNavigationPropertyChanged("MessageTypeAbonent"); } }
        }
        private TrackableCollection<MessageTypeAbonent> _messageTypeAbonent;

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

        protected virtual void ClearNavigationProperties()
        {
            Abonent.Clear();
            MessageTypeAbonent.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Abonent>(this, IsDeserializing, "Abonent", e, item => item.AbonentGroup = this, item => { if (ReferenceEquals(item.AbonentGroup, this)) item.AbonentGroup = null; });
        }

        private void FixupMessageTypeAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<MessageTypeAbonent>(this, IsDeserializing, "MessageTypeAbonent", e, item => item.AbonentGroup = this, item => { if (ReferenceEquals(item.AbonentGroup, this)) item.AbonentGroup = null; });
        }

        #endregion
    }
}
