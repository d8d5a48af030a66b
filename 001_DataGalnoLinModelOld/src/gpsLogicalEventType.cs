using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the gpsLogicalEventType set: the columns of its Galretia twin gpsLogicalEventType1 or gpsLogicalEventType and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class gpsLogicalEventType : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public Nullable<short> id_in_mobis { get { return _id_in_mobis; } set { if (_id_in_mobis != value) { _id_in_mobis = value; OnPropertyChanged("id_in_mobis"); } } }
        private Nullable<short> _id_in_mobis;

        [DataMember]
        public string cName { get { return _cName; } set { if (_cName != value) { _cName = value; OnPropertyChanged("cName"); } } }
        private string _cName;

        [DataMember]
        public bool lAct { get { return _lAct; } set { if (_lAct != value) { _lAct = value; OnPropertyChanged("lAct"); } } }
        private bool _lAct;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<gpsEventSet> gpsEventSet
        {
            get { return _gpsEventSet ?? (_gpsEventSet = ObjectWithChangeTrackerExtensions.SetCollection(this, _gpsEventSet, new TrackableCollection<gpsEventSet>(), FixupgpsEventSet)); }
            set { if (!ReferenceEquals(_gpsEventSet, value)) { _gpsEventSet = ObjectWithChangeTrackerExtensions.SetCollection(this, _gpsEventSet, value, FixupgpsEventSet); OnNavigationPropertyChanged("gpsEventSet"); } }
        }
        private TrackableCollection<gpsEventSet> _gpsEventSet;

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
            gpsEventSet.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupgpsEventSet(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<gpsEventSet>(this, IsDeserializing, "gpsEventSet", e, item => item.gpsLogicalEventType = this, item => { if (ReferenceEquals(item.gpsLogicalEventType, this)) item.gpsLogicalEventType = null; });
        }

        #endregion
    }
}
