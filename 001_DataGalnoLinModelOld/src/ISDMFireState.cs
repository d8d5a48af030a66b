using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the ISDMFireState set: the columns of its Galretia twin ISDMFireState1 or ISDMFireState and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class ISDMFireState : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public int cod { get { return _cod; } set { if (_cod != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "cod"); _cod = value; OnPropertyChanged("cod"); } } }
        private int _cod;

        [DataMember]
        public string name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("name"); } } }
        private string _name;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<ISDMFire> ISDMFire
        {
            get { return _iSDMFire ?? (_iSDMFire = ObjectWithChangeTrackerExtensions.SetCollection(this, _iSDMFire, new TrackableCollection<ISDMFire>(), FixupISDMFire)); }
            set { if (!ReferenceEquals(_iSDMFire, value)) { _iSDMFire = ObjectWithChangeTrackerExtensions.SetCollection(this, _iSDMFire, value, FixupISDMFire); OnNavigationPropertyChanged("ISDMFire"); } }
        }
        private TrackableCollection<ISDMFire> _iSDMFire;

        [DataMember]
        public TrackableCollection<ISDMFire> ISDMFire1
        {
            get { return _iSDMFire1 ?? (_iSDMFire1 = ObjectWithChangeTrackerExtensions.SetCollection(this, _iSDMFire1, new TrackableCollection<ISDMFire>(), FixupISDMFire1)); }
            set { if (!ReferenceEquals(_iSDMFire1, value)) { _iSDMFire1 = ObjectWithChangeTrackerExtensions.SetCollection(this, _iSDMFire1, value, FixupISDMFire1); OnNavigationPropertyChanged("ISDMFire1"); } }
        }
        private TrackableCollection<ISDMFire> _iSDMFire1;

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
            ISDMFire.Clear();
            ISDMFire1.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupISDMFire(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<ISDMFire>(this, IsDeserializing, "ISDMFire", e, item => item.ISDMFireState = this, item => { if (ReferenceEquals(item.ISDMFireState, this)) item.ISDMFireState = null; });
        }

        private void FixupISDMFire1(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<ISDMFire>(this, IsDeserializing, "ISDMFire1", e, item => item.ISDMFireState1 = this, item => { if (ReferenceEquals(item.ISDMFireState1, this)) item.ISDMFireState1 = null; });
        }

        #endregion
    }
}
