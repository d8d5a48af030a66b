using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the District set: the columns its callers read and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class District : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string DistrictId { get { return _districtId; } set { if (_districtId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "DistrictId"); _districtId = value; OnPropertyChanged("DistrictId"); } } }
        private string _districtId;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<EmergencyDetail> EmergencyDetail
        {
            get { return _emergencyDetail ?? (_emergencyDetail = ObjectWithChangeTrackerExtensions.SetCollection(this, _emergencyDetail, new TrackableCollection<EmergencyDetail>(), FixupEmergencyDetail)); }
            set { if (!ReferenceEquals(_emergencyDetail, value)) { _emergencyDetail = ObjectWithChangeTrackerExtensions.SetCollection(this, _emergencyDetail, value, FixupEmergencyDetail); OnNavigationPropertyChanged("EmergencyDetail"); } }
        }
        private TrackableCollection<EmergencyDetail> _emergencyDetail;

        [DataMember]
        public TrackableCollection<EmergencyDistrict> EmergencyDistrict
        {
            get { return _emergencyDistrict ?? (_emergencyDistrict = ObjectWithChangeTrackerExtensions.SetCollection(this, _emergencyDistrict, new TrackableCollection<EmergencyDistrict>(), FixupEmergencyDistrict)); }
            set { if (!ReferenceEquals(_emergencyDistrict, value)) { _emergencyDistrict = ObjectWithChangeTrackerExtensions.SetCollection(this, _emergencyDistrict, value, FixupEmergencyDistrict); OnNavigationPropertyChanged("EmergencyDistrict"); } }
        }
        private TrackableCollection<EmergencyDistrict> _emergencyDistrict;

        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set { if (!ReferenceEquals(_ter, value)) { var previousValue = _ter; _ter = value; FixupTer(previousValue); OnNavigationPropertyChanged("Ter"); } }
        }
        private Ter _ter;

        [DataMember]
        public TrackableCollection<table_6_1> table_6_1
        {
            get { return _table_6_1 ?? (_table_6_1 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_6_1, new TrackableCollection<table_6_1>(), Fixuptable_6_1)); }
            set { if (!ReferenceEquals(_table_6_1, value)) { _table_6_1 = ObjectWithChangeTrackerExtensions.SetCollection(this, _table_6_1, value, Fixuptable_6_1); OnNavigationPropertyChanged("table_6_1"); } }
        }
        private TrackableCollection<table_6_1> _table_6_1;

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
            EmergencyDetail.Clear();
            EmergencyDistrict.Clear();
            Ter = null;
            table_6_1.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupEmergencyDetail(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<EmergencyDetail>(this, IsDeserializing, "EmergencyDetail", e, item => item.District = this, item => { if (ReferenceEquals(item.District, this)) item.District = null; });
        }

        private void FixupEmergencyDistrict(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<EmergencyDistrict>(this, IsDeserializing, "EmergencyDistrict", e, item => item.District = this, item => { if (ReferenceEquals(item.District, this)) item.District = null; });
        }

        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.District.Contains(this)) previousValue.District.Remove(this);
            if (Ter != null && !Ter.District.Contains(this)) Ter.District.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Ter", previousValue, Ter);
        }

        private void Fixuptable_6_1(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<table_6_1>(this, IsDeserializing, "table_6_1", e, item => item.District = this, item => { if (ReferenceEquals(item.District, this)) item.District = null; });
        }

        #endregion
    }
}
