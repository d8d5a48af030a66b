using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the Poroda1 set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Poroda1 : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public decimal cod { get { return _cod; } set { if (_cod != value) { _cod = value; OnPropertyChanged("cod"); } } }
        private decimal _cod;

        [DataMember]
        public string name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("name"); } } }
        private string _name;

        [DataMember]
        public string sokr { get { return _sokr; } set { if (_sokr != value) { _sokr = value; OnPropertyChanged("sokr"); } } }
        private string _sokr;

        [DataMember]
        public Nullable<decimal> act { get { return _act; } set { if (_act != value) { _act = value; OnPropertyChanged("act"); } } }
        private Nullable<decimal> _act;

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public Nullable<decimal> year { get { return _year; } set { if (_year != value) { _year = value; OnPropertyChanged("year"); } } }
        private Nullable<decimal> _year;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<Avia_23> Avia_23
        {
            get { return _avia_23 ?? (_avia_23 = ObjectWithChangeTrackerExtensions.SetCollection(this, _avia_23, new TrackableCollection<Avia_23>(), FixupAvia_23)); }
            set { if (!ReferenceEquals(_avia_23, value)) { _avia_23 = ObjectWithChangeTrackerExtensions.SetCollection(this, _avia_23, value, FixupAvia_23); OnNavigationPropertyChanged("Avia_23"); } }
        }
        private TrackableCollection<Avia_23> _avia_23;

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
            Avia_23.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupAvia_23(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Avia_23>(this, IsDeserializing, "Avia_23", e, item => item.Poroda1 = this, item => { if (ReferenceEquals(item.Poroda1, this)) item.Poroda1 = null; });
        }

        #endregion
    }
}
