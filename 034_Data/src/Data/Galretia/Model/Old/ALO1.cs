using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the ALO1 set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class ALO1 : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string cod { get { return _cod; } set { if (_cod != value) { _cod = value; OnPropertyChanged("cod"); } } }
        private string _cod;

        [DataMember]
        public string name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("name"); } } }
        private string _name;

        [DataMember]
        public string sokr { get { return _sokr; } set { if (_sokr != value) { _sokr = value; OnPropertyChanged("sokr"); } } }
        private string _sokr;

        [DataMember]
        public string id_ter { get { return _id_ter; } set { if (_id_ter != value) { _id_ter = value; OnPropertyChanged("id_ter"); } } }
        private string _id_ter;

        [DataMember]
        public Nullable<decimal> year { get { return _year; } set { if (_year != value) { _year = value; OnPropertyChanged("year"); } } }
        private Nullable<decimal> _year;

        [DataMember]
        public string loc { get { return _loc; } set { if (_loc != value) { _loc = value; OnPropertyChanged("loc"); } } }
        private string _loc;

        [DataMember]
        public string poas { get { return _poas; } set { if (_poas != value) { _poas = value; OnPropertyChanged("poas"); } } }
        private string _poas;

        [DataMember]
        public Nullable<bool> act { get { return _act; } set { if (_act != value) { _act = value; OnPropertyChanged("act"); } } }
        private Nullable<bool> _act;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<Ter1> Ter1
        {
            get { return _ter1 ?? (_ter1 = ObjectWithChangeTrackerExtensions.SetCollection(this, _ter1, new TrackableCollection<Ter1>(), FixupTer1)); }
            set { if (!ReferenceEquals(_ter1, value)) { _ter1 = ObjectWithChangeTrackerExtensions.SetCollection(this, _ter1, value, FixupTer1); OnNavigationPropertyChanged("Ter1"); } }
        }
        private TrackableCollection<Ter1> _ter1;

        [DataMember]
        public TrackableCollection<avia_22_KrupFire> avia_22_KrupFire
        {
            get { return _avia_22_KrupFire ?? (_avia_22_KrupFire = ObjectWithChangeTrackerExtensions.SetCollection(this, _avia_22_KrupFire, new TrackableCollection<avia_22_KrupFire>(), Fixupavia_22_KrupFire)); }
            set { if (!ReferenceEquals(_avia_22_KrupFire, value)) { _avia_22_KrupFire = ObjectWithChangeTrackerExtensions.SetCollection(this, _avia_22_KrupFire, value, Fixupavia_22_KrupFire); OnNavigationPropertyChanged("avia_22_KrupFire"); } }
        }
        private TrackableCollection<avia_22_KrupFire> _avia_22_KrupFire;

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
            Ter1.Clear();
            avia_22_KrupFire.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupTer1(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Ter1>(this, IsDeserializing, "Ter1", e, item => item.ALO1 = this, item => { if (ReferenceEquals(item.ALO1, this)) item.ALO1 = null; });
        }

        private void Fixupavia_22_KrupFire(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<avia_22_KrupFire>(this, IsDeserializing, "avia_22_KrupFire", e, item => item.ALO1 = this, item => { if (ReferenceEquals(item.ALO1, this)) item.ALO1 = null; });
        }

        #endregion
    }
}
