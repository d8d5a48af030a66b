using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the EmergencyInfo set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class EmergencyInfo : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid EmergencyInfoId { get { return _emergencyInfoId; } set { if (_emergencyInfoId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "EmergencyInfoId"); _emergencyInfoId = value; OnPropertyChanged("EmergencyInfoId"); } } }
        private Guid _emergencyInfoId;

        [DataMember]
        public Guid TerId { get { return _terId; } set { if (_terId != value) { _terId = value; OnPropertyChanged("TerId"); } } }
        private Guid _terId;

        [DataMember]
        public Guid EmergencyTypeId { get { return _emergencyTypeId; } set { if (_emergencyTypeId != value) { _emergencyTypeId = value; OnPropertyChanged("EmergencyTypeId"); } } }
        private Guid _emergencyTypeId;

        [DataMember]
        public Nullable<DateTime> BeginDate { get { return _beginDate; } set { if (_beginDate != value) { _beginDate = value; OnPropertyChanged("BeginDate"); } } }
        private Nullable<DateTime> _beginDate;

        [DataMember]
        public Nullable<decimal> BeginAct { get { return _beginAct; } set { if (_beginAct != value) { _beginAct = value; OnPropertyChanged("BeginAct"); } } }
        private Nullable<decimal> _beginAct;

        [DataMember]
        public Nullable<DateTime> EndDate { get { return _endDate; } set { if (_endDate != value) { _endDate = value; OnPropertyChanged("EndDate"); } } }
        private Nullable<DateTime> _endDate;

        [DataMember]
        public Nullable<decimal> EndAct { get { return _endAct; } set { if (_endAct != value) { _endAct = value; OnPropertyChanged("EndAct"); } } }
        private Nullable<decimal> _endAct;

        [DataMember]
        public bool IsAllTerritory { get { return _isAllTerritory; } set { if (_isAllTerritory != value) { _isAllTerritory = value; OnPropertyChanged("IsAllTerritory"); } } }
        private bool _isAllTerritory;

        [DataMember]
        public string Description { get { return _description; } set { if (_description != value) { _description = value; OnPropertyChanged("Description"); } } }
        private string _description;

        [DataMember]
        public DateTime DateModify { get { return _dateModify; } set { if (_dateModify != value) { _dateModify = value; OnPropertyChanged("DateModify"); } } }
        private DateTime _dateModify;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set { if (!ReferenceEquals(_ter, value)) { var previousValue = _ter; _ter = value; FixupTer(previousValue); OnNavigationPropertyChanged("Ter"); } }
        }
        private Ter _ter;

        [DataMember]
        public EmergencyType EmergencyType
        {
            get { return _emergencyType; }
            set { if (!ReferenceEquals(_emergencyType, value)) { var previousValue = _emergencyType; _emergencyType = value; FixupEmergencyType(previousValue); OnNavigationPropertyChanged("EmergencyType"); } }
        }
        private EmergencyType _emergencyType;

        [DataMember]
        public TrackableCollection<EmergencyAffect> EmergencyAffect
        {
            get { return _emergencyAffect ?? (_emergencyAffect = ObjectWithChangeTrackerExtensions.SetCollection(this, _emergencyAffect, new TrackableCollection<EmergencyAffect>(), FixupEmergencyAffect)); }
            set { if (!ReferenceEquals(_emergencyAffect, value)) { _emergencyAffect = ObjectWithChangeTrackerExtensions.SetCollection(this, _emergencyAffect, value, FixupEmergencyAffect); OnNavigationPropertyChanged("EmergencyAffect"); } }
        }
        private TrackableCollection<EmergencyAffect> _emergencyAffect;

        [DataMember]
        public TrackableCollection<EmergencyDistrict> EmergencyDistrict
        {
            get { return _emergencyDistrict ?? (_emergencyDistrict = ObjectWithChangeTrackerExtensions.SetCollection(this, _emergencyDistrict, new TrackableCollection<EmergencyDistrict>(), FixupEmergencyDistrict)); }
            set { if (!ReferenceEquals(_emergencyDistrict, value)) { _emergencyDistrict = ObjectWithChangeTrackerExtensions.SetCollection(this, _emergencyDistrict, value, FixupEmergencyDistrict); OnNavigationPropertyChanged("EmergencyDistrict"); } }
        }
        private TrackableCollection<EmergencyDistrict> _emergencyDistrict;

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
            EmergencyAffect.Clear();
            EmergencyDistrict.Clear();
            Ter = null;
            EmergencyType = null;
        }

        #endregion

        #region Association Fixup

        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing) return;
            if (Ter != null)
            {
                TerId = Ter.TerId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Ter", previousValue, Ter);
        }

        private void FixupEmergencyType(EmergencyType previousValue)
        {
            if (IsDeserializing) return;
            if (EmergencyType != null)
            {
                EmergencyTypeId = EmergencyType.EmergencyTypeId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "EmergencyType", previousValue, EmergencyType);
        }

        private void FixupEmergencyAffect(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<EmergencyAffect>(this, IsDeserializing, "EmergencyAffect", e, item => item.EmergencyInfo = this, item => { if (ReferenceEquals(item.EmergencyInfo, this)) item.EmergencyInfo = null; });
        }

        private void FixupEmergencyDistrict(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<EmergencyDistrict>(this, IsDeserializing, "EmergencyDistrict", e, item => item.EmergencyInfo = this, item => { if (ReferenceEquals(item.EmergencyInfo, this)) item.EmergencyInfo = null; });
        }

        #endregion
    }
}
