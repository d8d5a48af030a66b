using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the Zona set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Zona : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public decimal zon_kod { get { return _zon_kod; } set { if (_zon_kod != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "zon_kod"); _zon_kod = value; OnPropertyChanged("zon_kod"); } } }
        private decimal _zon_kod;

        [DataMember]
        public string zon_name { get { return _zon_name; } set { if (_zon_name != value) { _zon_name = value; OnPropertyChanged("zon_name"); } } }
        private string _zon_name;

        [DataMember]
        public string zon_sokr { get { return _zon_sokr; } set { if (_zon_sokr != value) { _zon_sokr = value; OnPropertyChanged("zon_sokr"); } } }
        private string _zon_sokr;

        [DataMember]
        public Nullable<decimal> act { get { return _act; } set { if (_act != value) { _act = value; OnPropertyChanged("act"); } } }
        private Nullable<decimal> _act;

        [DataMember]
        public Nullable<double> nKrupSquare { get { return _nKrupSquare; } set { if (_nKrupSquare != value) { _nKrupSquare = value; OnPropertyChanged("nKrupSquare"); } } }
        private Nullable<double> _nKrupSquare;

        [DataMember]
        public DateTime DateModify { get { return _dateModify; } set { if (_dateModify != value) { _dateModify = value; OnPropertyChanged("DateModify"); } } }
        private DateTime _dateModify;

        #endregion

        #region Navigation Properties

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
            Leshoz.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupLeshoz(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Leshoz>(this, IsDeserializing, "Leshoz", e, item => item.Zona = this, item => { if (ReferenceEquals(item.Zona, this)) item.Zona = null; });
        }

        #endregion
    }
}
