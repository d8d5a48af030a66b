using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the ZoneRegion set: the columns its callers read and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class ZoneRegion : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<Fires> Fires
        {
            get { return _fires ?? (_fires = ObjectWithChangeTrackerExtensions.SetCollection(this, _fires, new TrackableCollection<Fires>(), FixupFires)); }
            set { if (!ReferenceEquals(_fires, value)) { _fires = ObjectWithChangeTrackerExtensions.SetCollection(this, _fires, value, FixupFires); OnNavigationPropertyChanged("Fires"); } }
        }
        private TrackableCollection<Fires> _fires;

        [DataMember]
        public TrackableCollection<Fires_temp> Fires_temp
        {
            get { return _fires_temp ?? (_fires_temp = ObjectWithChangeTrackerExtensions.SetCollection(this, _fires_temp, new TrackableCollection<Fires_temp>(), FixupFires_temp)); }
            set { if (!ReferenceEquals(_fires_temp, value)) { _fires_temp = ObjectWithChangeTrackerExtensions.SetCollection(this, _fires_temp, value, FixupFires_temp); OnNavigationPropertyChanged("Fires_temp"); } }
        }
        private TrackableCollection<Fires_temp> _fires_temp;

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
            Fires.Clear();
            Fires_temp.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupFires(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Fires>(this, IsDeserializing, "Fires", e, item => item.ZoneRegion = this, item => { if (ReferenceEquals(item.ZoneRegion, this)) item.ZoneRegion = null; });
        }

        private void FixupFires_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Fires_temp>(this, IsDeserializing, "Fires_temp", e, item => item.ZoneRegion = this, item => { if (ReferenceEquals(item.ZoneRegion, this)) item.ZoneRegion = null; });
        }

        #endregion
    }
}
