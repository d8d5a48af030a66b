using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the AircraftKind set: the columns of its Galretia twin AircraftKind1 or AircraftKind and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class AircraftKind : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid AircraftKindId { get { return _aircraftKindId; } set { if (_aircraftKindId != value) { _aircraftKindId = value; OnPropertyChanged("AircraftKindId"); } } }
        private Guid _aircraftKindId;

        [DataMember]
        public int Code { get { return _code; } set { if (_code != value) { _code = value; OnPropertyChanged("Code"); } } }
        private int _code;

        [DataMember]
        public string Name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("Name"); } } }
        private string _name;

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<Marka> Marka
        {
            get { return _marka ?? (_marka = ObjectWithChangeTrackerExtensions.SetCollection(this, _marka, new TrackableCollection<Marka>(), FixupMarka)); }
            set { if (!ReferenceEquals(_marka, value)) { _marka = ObjectWithChangeTrackerExtensions.SetCollection(this, _marka, value, FixupMarka); OnNavigationPropertyChanged("Marka"); } }
        }
        private TrackableCollection<Marka> _marka;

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
            Marka.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupMarka(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Marka>(this, IsDeserializing, "Marka", e, item => item.AircraftKind = this, item => { if (ReferenceEquals(item.AircraftKind, this)) item.AircraftKind = null; });
        }

        #endregion
    }
}
