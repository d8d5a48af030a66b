using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the TklProject set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class TklProject : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid Id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "Id"); _id = value; OnPropertyChanged("Id"); } } }
        private Guid _id;

        [DataMember]
        public Nullable<DateTime> ModifyDate { get { return _modifyDate; } set { if (_modifyDate != value) { _modifyDate = value; OnPropertyChanged("ModifyDate"); } } }
        private Nullable<DateTime> _modifyDate;

        [DataMember]
        public Nullable<DateTime> ExecuteDate { get { return _executeDate; } set { if (_executeDate != value) { _executeDate = value; OnPropertyChanged("ExecuteDate"); } } }
        private Nullable<DateTime> _executeDate;

        [DataMember]
        public Nullable<decimal> Transport { get { return _transport; } set { if (_transport != value) { _transport = value; OnPropertyChanged("Transport"); } } }
        private Nullable<decimal> _transport;

        [DataMember]
        public string City { get { return _city; } set { if (_city != value) { _city = value; OnPropertyChanged("City"); } } }
        private string _city;

        [DataMember]
        public string Comment { get { return _comment; } set { if (_comment != value) { _comment = value; OnPropertyChanged("Comment"); } } }
        private string _comment;

        [DataMember]
        public Guid TerId { get { return _terId; } set { if (_terId != value) { _terId = value; OnPropertyChanged("TerId"); } } }
        private Guid _terId;

        [DataMember]
        public Nullable<decimal> InspectMethod { get { return _inspectMethod; } set { if (_inspectMethod != value) { _inspectMethod = value; OnPropertyChanged("InspectMethod"); } } }
        private Nullable<decimal> _inspectMethod;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<TklParticipant> TklParticipant
        {
            get { return _tklParticipant ?? (_tklParticipant = ObjectWithChangeTrackerExtensions.SetCollection(this, _tklParticipant, new TrackableCollection<TklParticipant>(), FixupTklParticipant)); }
            set { if (!ReferenceEquals(_tklParticipant, value)) { _tklParticipant = ObjectWithChangeTrackerExtensions.SetCollection(this, _tklParticipant, value, FixupTklParticipant); OnNavigationPropertyChanged("TklParticipant"); } }
        }
        private TrackableCollection<TklParticipant> _tklParticipant;

        [DataMember]
        public TrackableCollection<TklStage> TklStage
        {
            get { return _tklStage ?? (_tklStage = ObjectWithChangeTrackerExtensions.SetCollection(this, _tklStage, new TrackableCollection<TklStage>(), FixupTklStage)); }
            set { if (!ReferenceEquals(_tklStage, value)) { _tklStage = ObjectWithChangeTrackerExtensions.SetCollection(this, _tklStage, value, FixupTklStage); OnNavigationPropertyChanged("TklStage"); } }
        }
        private TrackableCollection<TklStage> _tklStage;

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
            TklParticipant.Clear();
            TklStage.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupTklParticipant(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<TklParticipant>(this, IsDeserializing, "TklParticipant", e, item => item.TklProject = this, item => { if (ReferenceEquals(item.TklProject, this)) item.TklProject = null; });
        }

        private void FixupTklStage(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<TklStage>(this, IsDeserializing, "TklStage", e, item => item.TklProject = this, item => { if (ReferenceEquals(item.TklProject, this)) item.TklProject = null; });
        }

        #endregion
    }
}
