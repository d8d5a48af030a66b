using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the ParachuteProp set: the columns its callers read and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class ParachuteProp : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string ParachutePropId { get { return _parachutePropId; } set { if (_parachutePropId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "ParachutePropId"); _parachutePropId = value; OnPropertyChanged("ParachutePropId"); } } }
        private string _parachutePropId;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<table_11_12_2012> table_11_12_2012
        {
            get { return _table_11_12_2012 ?? (_table_11_12_2012 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_11_12_2012, new TrackableCollection<table_11_12_2012>(), Fixuptable_11_12_2012)); }
            set { if (!ReferenceEquals(_table_11_12_2012, value)) { _table_11_12_2012 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_11_12_2012, value, Fixuptable_11_12_2012); OnNavigationPropertyChanged("table_11_12_2012"); } }
        }
        private TrackableCollection<table_11_12_2012> _table_11_12_2012;

        [DataMember]
        public TrackableCollection<table_13_2012> table_13_2012
        {
            get { return _table_13_2012 ?? (_table_13_2012 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_13_2012, new TrackableCollection<table_13_2012>(), Fixuptable_13_2012)); }
            set { if (!ReferenceEquals(_table_13_2012, value)) { _table_13_2012 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_13_2012, value, Fixuptable_13_2012); OnNavigationPropertyChanged("table_13_2012"); } }
        }
        private TrackableCollection<table_13_2012> _table_13_2012;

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
            table_11_12_2012.Clear();
            table_13_2012.Clear();
        }

        #endregion

        #region Association Fixup

        private void Fixuptable_11_12_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<table_11_12_2012>(this, IsDeserializing, "table_11_12_2012", e, item => item.ParachuteProp = this, item => { if (ReferenceEquals(item.ParachuteProp, this)) item.ParachuteProp = null; });
        }

        private void Fixuptable_13_2012(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<table_13_2012>(this, IsDeserializing, "table_13_2012", e, item => item.ParachuteProp = this, item => { if (ReferenceEquals(item.ParachuteProp, this)) item.ParachuteProp = null; });
        }

        #endregion
    }
}
