using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the KatDolg set: the columns of its Galretia twin KatDolg1 or KatDolg and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class KatDolg : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string cName { get { return _cName; } set { if (_cName != value) { _cName = value; OnPropertyChanged("cName"); } } }
        private string _cName;

        [DataMember]
        public Nullable<decimal> act { get { return _act; } set { if (_act != value) { _act = value; OnPropertyChanged("act"); } } }
        private Nullable<decimal> _act;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<KatDolgTable2> KatDolgTable2
        {
            get { return _katDolgTable2 ?? (_katDolgTable2 = ObjectWithChangeTrackerExtensions.SetCollection(this, _katDolgTable2, new TrackableCollection<KatDolgTable2>(), FixupKatDolgTable2)); }
            set { if (!ReferenceEquals(_katDolgTable2, value)) { _katDolgTable2 = ObjectWithChangeTrackerExtensions.SetCollection(this, _katDolgTable2, value, FixupKatDolgTable2); OnNavigationPropertyChanged("KatDolgTable2"); } }
        }
        private TrackableCollection<KatDolgTable2> _katDolgTable2;

        [DataMember]
        public TrackableCollection<Dolg> Dolg
        {
            get { return _dolg ?? (_dolg = ObjectWithChangeTrackerExtensions.SetCollection(this, _dolg, new TrackableCollection<Dolg>(), FixupDolg)); }
            set { if (!ReferenceEquals(_dolg, value)) { _dolg = ObjectWithChangeTrackerExtensions.SetCollection(this, _dolg, value, FixupDolg); OnNavigationPropertyChanged("Dolg"); } }
        }
        private TrackableCollection<Dolg> _dolg;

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
            KatDolgTable2.Clear();
            Dolg.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupKatDolgTable2(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<KatDolgTable2>(this, IsDeserializing, "KatDolgTable2", e, item => item.KatDolg = this, item => { if (ReferenceEquals(item.KatDolg, this)) item.KatDolg = null; });
        }

        private void FixupDolg(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Dolg>(this, IsDeserializing, "Dolg", e, item => item.KatDolg = this, item => { if (ReferenceEquals(item.KatDolg, this)) item.KatDolg = null; });
        }

        #endregion
    }
}
