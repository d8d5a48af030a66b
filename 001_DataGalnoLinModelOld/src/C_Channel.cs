using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the C_Channel set: the columns of its Galretia twin C_Channel1 or C_Channel and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class C_Channel : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string cName { get { return _cName; } set { if (_cName != value) { _cName = value; OnPropertyChanged("cName"); } } }
        private string _cName;

        [DataMember]
        public string cShortName { get { return _cShortName; } set { if (_cShortName != value) { _cShortName = value; OnPropertyChanged("cShortName"); } } }
        private string _cShortName;

        [DataMember]
        public Nullable<bool> bOnlineTestingAllowed { get { return _bOnlineTestingAllowed; } set { if (_bOnlineTestingAllowed != value) { _bOnlineTestingAllowed = value; OnPropertyChanged("bOnlineTestingAllowed"); } } }
        private Nullable<bool> _bOnlineTestingAllowed;

        [DataMember]
        public Nullable<bool> bUsing { get { return _bUsing; } set { if (_bUsing != value) { _bUsing = value; OnPropertyChanged("bUsing"); } } }
        private Nullable<bool> _bUsing;

        [DataMember]
        public string cOptColumnType { get { return _cOptColumnType; } set { if (_cOptColumnType != value) { _cOptColumnType = value; OnPropertyChanged("cOptColumnType"); } } }
        private string _cOptColumnType;

        [DataMember]
        public Nullable<bool> bShowColumn { get { return _bShowColumn; } set { if (_bShowColumn != value) { _bShowColumn = value; OnPropertyChanged("bShowColumn"); } } }
        private Nullable<bool> _bShowColumn;

        [DataMember]
        public Nullable<bool> bShowToUser { get { return _bShowToUser; } set { if (_bShowToUser != value) { _bShowToUser = value; OnPropertyChanged("bShowToUser"); } } }
        private Nullable<bool> _bShowToUser;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<C_ChannelSub> C_ChannelSub
        {
            get { return _c_ChannelSub ?? (_c_ChannelSub = ObjectWithChangeTrackerExtensions.SetCollection(this, _c_ChannelSub, new TrackableCollection<C_ChannelSub>(), FixupC_ChannelSub)); }
            set { if (!ReferenceEquals(_c_ChannelSub, value)) { _c_ChannelSub = ObjectWithChangeTrackerExtensions.SetCollection(this, _c_ChannelSub, value, FixupC_ChannelSub); OnNavigationPropertyChanged("C_ChannelSub"); } }
        }
        private TrackableCollection<C_ChannelSub> _c_ChannelSub;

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
            C_ChannelSub.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupC_ChannelSub(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<C_ChannelSub>(this, IsDeserializing, "C_ChannelSub", e, item => item.C_Channel = this, item => { if (ReferenceEquals(item.C_Channel, this)) item.C_Channel = null; });
        }

        #endregion
    }
}
