using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the Prinad set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Prinad : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public decimal pri_kpri { get { return _pri_kpri; } set { if (_pri_kpri != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "pri_kpri"); _pri_kpri = value; OnPropertyChanged("pri_kpri"); } } }
        private decimal _pri_kpri;

        [DataMember]
        public string pri_name { get { return _pri_name; } set { if (_pri_name != value) { _pri_name = value; OnPropertyChanged("pri_name"); } } }
        private string _pri_name;

        [DataMember]
        public string pri_sokr { get { return _pri_sokr; } set { if (_pri_sokr != value) { _pri_sokr = value; OnPropertyChanged("pri_sokr"); } } }
        private string _pri_sokr;

        [DataMember]
        public string pri_namepp { get { return _pri_namepp; } set { if (_pri_namepp != value) { _pri_namepp = value; OnPropertyChanged("pri_namepp"); } } }
        private string _pri_namepp;

        [DataMember]
        public Nullable<decimal> act { get { return _act; } set { if (_act != value) { _act = value; OnPropertyChanged("act"); } } }
        private Nullable<decimal> _act;

        [DataMember]
        public string pri_sokr7 { get { return _pri_sokr7; } set { if (_pri_sokr7 != value) { _pri_sokr7 = value; OnPropertyChanged("pri_sokr7"); } } }
        private string _pri_sokr7;

        [DataMember]
        public string name_god { get { return _name_god; } set { if (_name_god != value) { _name_god = value; OnPropertyChanged("name_god"); } } }
        private string _name_god;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<Leshoz> Leshoz1
        {
            get { return _leshoz1 ?? (_leshoz1 = ObjectWithChangeTrackerExtensions.SetCollection(this, _leshoz1, new TrackableCollection<Leshoz>(), FixupLeshoz1)); }
            set { if (!ReferenceEquals(_leshoz1, value)) { _leshoz1 = ObjectWithChangeTrackerExtensions.SetCollection(this, _leshoz1, value, FixupLeshoz1); OnNavigationPropertyChanged("Leshoz1"); } }
        }
        private TrackableCollection<Leshoz> _leshoz1;

        [DataMember]
        public TrackableCollection<Leshoz> Leshoz
        {
            get { return _leshoz ?? (_leshoz = ObjectWithChangeTrackerExtensions.SetCollection(this, _leshoz, new TrackableCollection<Leshoz>(), FixupLeshoz)); }
            set { if (!ReferenceEquals(_leshoz, value)) { _leshoz = ObjectWithChangeTrackerExtensions.SetCollection(this, _leshoz, value, FixupLeshoz); OnNavigationPropertyChanged("Leshoz"); } }
        }
        private TrackableCollection<Leshoz> _leshoz;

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
            Leshoz1.Clear();
            Leshoz.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupLeshoz1(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Leshoz>(this, IsDeserializing, "Leshoz1", e, item => item.Prinad11 = this, item => { if (ReferenceEquals(item.Prinad11, this)) item.Prinad11 = null; });
        }

        private void FixupLeshoz(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Leshoz>(this, IsDeserializing, "Leshoz", e, item => item.Prinad1 = this, item => { if (ReferenceEquals(item.Prinad1, this)) item.Prinad1 = null; });
        }

        #endregion
    }
}
