using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the Pstate set: the columns of its Galretia twin Pstate1 or Pstate and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Pstate : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public decimal kod { get { return _kod; } set { if (_kod != value) { _kod = value; OnPropertyChanged("kod"); } } }
        private decimal _kod;

        [DataMember]
        public string name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("name"); } } }
        private string _name;

        [DataMember]
        public string short_name { get { return _short_name; } set { if (_short_name != value) { _short_name = value; OnPropertyChanged("short_name"); } } }
        private string _short_name;

        [DataMember]
        public string sokr3 { get { return _sokr3; } set { if (_sokr3 != value) { _sokr3 = value; OnPropertyChanged("sokr3"); } } }
        private string _sokr3;

        [DataMember]
        public Nullable<decimal> act { get { return _act; } set { if (_act != value) { _act = value; OnPropertyChanged("act"); } } }
        private Nullable<decimal> _act;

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
        }

        #endregion

        #region Association Fixup

        private void FixupDinamika(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Dinamika>(this, IsDeserializing, "Dinamika", e, item => item.Pstate = this, item => { if (ReferenceEquals(item.Pstate, this)) item.Pstate = null; });
        }

        private void FixupDinamika_temp(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Dinamika_temp>(this, IsDeserializing, "Dinamika_temp", e, item => item.Pstate = this, item => { if (ReferenceEquals(item.Pstate, this)) item.Pstate = null; });
        }

        #endregion
    }
}
