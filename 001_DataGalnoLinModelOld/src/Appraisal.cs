using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the Appraisal set: the columns its callers read and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Appraisal : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<table_14_2012> table_14_2012
        {
            get { return _table_14_2012 ?? (_table_14_2012 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_14_2012, new TrackableCollection<table_14_2012>(), Fixuptable_14_2012)); }
            set { if (!ReferenceEquals(_table_14_2012, value)) { _table_14_2012 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_14_2012, value, Fixuptable_14_2012); OnNavigationPropertyChanged("table_14_2012"); } }
        }
        private TrackableCollection<table_14_2012> _table_14_2012;

        [DataMember]
        public TrackableCollection<table_14_2012> table_14_20121
        {
            get { return _table_14_20121 ?? (_table_14_20121 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_14_20121, new TrackableCollection<table_14_2012>(), Fixuptable_14_20121)); }
            set { if (!ReferenceEquals(_table_14_20121, value)) { _table_14_20121 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_14_20121, value, Fixuptable_14_20121); OnNavigationPropertyChanged("table_14_20121"); } }
        }
        private TrackableCollection<table_14_2012> _table_14_20121;

        [DataMember]
        public TrackableCollection<table_15_2012> table_15_2012
        {
            get { return _table_15_2012 ?? (_table_15_2012 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_15_2012, new TrackableCollection<table_15_2012>(), Fixuptable_15_2012)); }
            set { if (!ReferenceEquals(_table_15_2012, value)) { _table_15_2012 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_15_2012, value, Fixuptable_15_2012); OnNavigationPropertyChanged("table_15_2012"); } }
        }
        private TrackableCollection<table_15_2012> _table_15_2012;

        [DataMember]
        public TrackableCollection<table_15_2012> table_15_20121
        {
            get { return _table_15_20121 ?? (_table_15_20121 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_15_20121, new TrackableCollection<table_15_2012>(), Fixuptable_15_20121)); }
            set { if (!ReferenceEquals(_table_15_20121, value)) { _table_15_20121 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_15_20121, value, Fixuptable_15_20121); OnNavigationPropertyChanged("table_15_20121"); } }
        }
        private TrackableCollection<table_15_2012> _table_15_20121;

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
            table_14_2012.Clear();
            table_14_20121.Clear();
            table_15_2012.Clear();
            table_15_20121.Clear();
        }

        #endregion

        #region Association Fixup

        private void Fixuptable_14_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<table_14_2012>(this, IsDeserializing, "table_14_2012", e, item => item.Appraisal = this, item => { if (ReferenceEquals(item.Appraisal, this)) item.Appraisal = null; });
        }

        private void Fixuptable_14_20121(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<table_14_2012>(this, IsDeserializing, "table_14_20121", e, item => item.Appraisal1 = this, item => { if (ReferenceEquals(item.Appraisal1, this)) item.Appraisal1 = null; });
        }

        private void Fixuptable_15_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<table_15_2012>(this, IsDeserializing, "table_15_2012", e, item => item.Appraisal = this, item => { if (ReferenceEquals(item.Appraisal, this)) item.Appraisal = null; });
        }

        private void Fixuptable_15_20121(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<table_15_2012>(this, IsDeserializing, "table_15_20121", e, item => item.Appraisal1 = this, item => { if (ReferenceEquals(item.Appraisal1, this)) item.Appraisal1 = null; });
        }

        #endregion
    }
}
