using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the C_FileContent set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class C_FileContent : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string cFileName { get { return _cFileName; } set { if (_cFileName != value) { _cFileName = value; OnPropertyChanged("cFileName"); } } }
        private string _cFileName;

        [DataMember]
        public byte[] bData { get { return _bData; } set { if (_bData != value) { _bData = value; OnPropertyChanged("bData"); } } }
        private byte[] _bData;

        [DataMember]
        public string cHash { get { return _cHash; } set { if (_cHash != value) { _cHash = value; OnPropertyChanged("cHash"); } } }
        private string _cHash;

        [DataMember]
        public int nSize { get { return _nSize; } set { if (_nSize != value) { _nSize = value; OnPropertyChanged("nSize"); } } }
        private int _nSize;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<C_Message> C_Message
        {
            get { return _c_Message ?? (_c_Message = ObjectWithChangeTrackerExtensions.SetCollection(this, _c_Message, new TrackableCollection<C_Message>(), FixupC_Message)); }
            set { if (!ReferenceEquals(_c_Message, value)) { _c_Message = ObjectWithChangeTrackerExtensions.SetCollection(this, _c_Message, value, FixupC_Message); OnNavigationPropertyChanged("C_Message"); } }
        }
        private TrackableCollection<C_Message> _c_Message;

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
            C_Message.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupC_Message(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<C_Message>(this, IsDeserializing, "C_Message", e, item => { if (!item.C_FileContent.Contains(this)) item.C_FileContent.Add(this); }, item => { if (item.C_FileContent.Contains(this)) item.C_FileContent.Remove(this); });
        }

        #endregion
    }
}
