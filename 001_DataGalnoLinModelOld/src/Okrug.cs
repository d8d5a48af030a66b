using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the Okrug set: the columns of its Galretia twin Okrug1 or Okrug and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Okrug : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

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
        public Nullable<bool> act { get { return _act; } set { if (_act != value) { _act = value; OnPropertyChanged("act"); } } }
        private Nullable<bool> _act;

        [DataMember]
        public Nullable<decimal> year { get { return _year; } set { if (_year != value) { _year = value; OnPropertyChanged("year"); } } }
        private Nullable<decimal> _year;

        [DataMember]
        public Nullable<decimal> nSort { get { return _nSort; } set { if (_nSort != value) { _nSort = value; OnPropertyChanged("nSort"); } } }
        private Nullable<decimal> _nSort;

        [DataMember]
        public System.DateTime DateModify { get { return _dateModify; } set { if (_dateModify != value) { _dateModify = value; OnPropertyChanged("DateModify"); } } }
        private System.DateTime _dateModify;

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<Ter> Ter
        {
            get { return _ter ?? (_ter = ObjectWithChangeTrackerExtensions.SetCollection(this, _ter, new TrackableCollection<Ter>(), FixupTer)); }
            set { if (!ReferenceEquals(_ter, value)) { _ter = ObjectWithChangeTrackerExtensions.SetCollection(this, _ter, value, FixupTer); OnNavigationPropertyChanged("Ter"); } }
        }
        private TrackableCollection<Ter> _ter;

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
            Ter.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupTer(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Ter>(this, IsDeserializing, "Ter", e, item => item.Okrug = this, item => { if (ReferenceEquals(item.Okrug, this)) item.Okrug = null; });
        }

        #endregion
    }
}
