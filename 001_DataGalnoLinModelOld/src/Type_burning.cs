using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the Type_burning set: the columns of its Galretia twin Type_burning1 or Type_burning and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Type_burning : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public decimal cod { get { return _cod; } set { if (_cod != value) { _cod = value; OnPropertyChanged("cod"); } } }
        private decimal _cod;

        [DataMember]
        public string name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("name"); } } }
        private string _name;

        [DataMember]
        public Nullable<decimal> year { get { return _year; } set { if (_year != value) { _year = value; OnPropertyChanged("year"); } } }
        private Nullable<decimal> _year;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<burning_DetailPlan> burning_DetailPlan
        {
            get { return _burning_DetailPlan ?? (_burning_DetailPlan = ObjectWithChangeTrackerExtensions.SetCollection(this, _burning_DetailPlan, new TrackableCollection<burning_DetailPlan>(), Fixupburning_DetailPlan)); }
            set { if (!ReferenceEquals(_burning_DetailPlan, value)) { _burning_DetailPlan = ObjectWithChangeTrackerExtensions.SetCollection(this, _burning_DetailPlan, value, Fixupburning_DetailPlan); OnNavigationPropertyChanged("burning_DetailPlan"); } }
        }
        private TrackableCollection<burning_DetailPlan> _burning_DetailPlan;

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
            burning_DetailPlan.Clear();
        }

        #endregion

        #region Association Fixup

        private void Fixupburning_DetailPlan(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<burning_DetailPlan>(this, IsDeserializing, "burning_DetailPlan", e, item => item.Type_burning = this, item => { if (ReferenceEquals(item.Type_burning, this)) item.Type_burning = null; });
        }

        #endregion
    }
}
