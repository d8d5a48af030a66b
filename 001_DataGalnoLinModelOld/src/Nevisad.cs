using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the Nevisad set: the columns its callers read and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Nevisad : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<Dinamika> Dinamika
        {
            get { return _dinamika ?? (_dinamika = ObjectWithChangeTrackerExtensions.SetCollection(this, _dinamika, new TrackableCollection<Dinamika>(), FixupDinamika)); }
            set { if (!ReferenceEquals(_dinamika, value)) { _dinamika = ObjectWithChangeTrackerExtensions.SetCollection(this, _dinamika, value, FixupDinamika); OnNavigationPropertyChanged("Dinamika"); } }
        }
        private TrackableCollection<Dinamika> _dinamika;

        [DataMember]
        public TrackableCollection<Dinamika_temp> Dinamika_temp
        {
            get { return _dinamika_temp ?? (_dinamika_temp = ObjectWithChangeTrackerExtensions.SetCollection(this, _dinamika_temp, new TrackableCollection<Dinamika_temp>(), FixupDinamika_temp)); }
            set { if (!ReferenceEquals(_dinamika_temp, value)) { _dinamika_temp = ObjectWithChangeTrackerExtensions.SetCollection(this, _dinamika_temp, value, FixupDinamika_temp); OnNavigationPropertyChanged("Dinamika_temp"); } }
        }
        private TrackableCollection<Dinamika_temp> _dinamika_temp;

        [DataMember]
        public TrackableCollection<avia_22_Dinamika> avia_22_Dinamika
        {
            get { return _avia_22_Dinamika ?? (_avia_22_Dinamika = ObjectWithChangeTrackerExtensions.SetCollection(this, _avia_22_Dinamika, new TrackableCollection<avia_22_Dinamika>(), Fixupavia_22_Dinamika)); }
            set { if (!ReferenceEquals(_avia_22_Dinamika, value)) { _avia_22_Dinamika = ObjectWithChangeTrackerExtensions.SetCollection(this, _avia_22_Dinamika, value, Fixupavia_22_Dinamika); OnNavigationPropertyChanged("avia_22_Dinamika"); } }
        }
        private TrackableCollection<avia_22_Dinamika> _avia_22_Dinamika;

        [DataMember]
        public TrackableCollection<avia_22_Dinamika_temp> avia_22_Dinamika_temp
        {
            get { return _avia_22_Dinamika_temp ?? (_avia_22_Dinamika_temp = ObjectWithChangeTrackerExtensions.SetCollection(this, _avia_22_Dinamika_temp, new TrackableCollection<avia_22_Dinamika_temp>(), Fixupavia_22_Dinamika_temp)); }
            set { if (!ReferenceEquals(_avia_22_Dinamika_temp, value)) { _avia_22_Dinamika_temp = ObjectWithChangeTrackerExtensions.SetCollection(this, _avia_22_Dinamika_temp, value, Fixupavia_22_Dinamika_temp); OnNavigationPropertyChanged("avia_22_Dinamika_temp"); } }
        }
        private TrackableCollection<avia_22_Dinamika_temp> _avia_22_Dinamika_temp;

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
            Dinamika.Clear();
            Dinamika_temp.Clear();
            avia_22_Dinamika.Clear();
            avia_22_Dinamika_temp.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupDinamika(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Dinamika>(this, IsDeserializing, "Dinamika", e, item => item.Nevisad = this, item => { if (ReferenceEquals(item.Nevisad, this)) item.Nevisad = null; });
        }

        private void FixupDinamika_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Dinamika_temp>(this, IsDeserializing, "Dinamika_temp", e, item => item.Nevisad = this, item => { if (ReferenceEquals(item.Nevisad, this)) item.Nevisad = null; });
        }

        private void Fixupavia_22_Dinamika(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<avia_22_Dinamika>(this, IsDeserializing, "avia_22_Dinamika", e, item => item.Nevisad = this, item => { if (ReferenceEquals(item.Nevisad, this)) item.Nevisad = null; });
        }

        private void Fixupavia_22_Dinamika_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<avia_22_Dinamika_temp>(this, IsDeserializing, "avia_22_Dinamika_temp", e, item => item.Nevisad = this, item => { if (ReferenceEquals(item.Nevisad, this)) item.Nevisad = null; });
        }

        #endregion
    }
}
