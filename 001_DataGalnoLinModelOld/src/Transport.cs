using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the Transport set: the columns its callers read and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Transport : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        #endregion

        #region Navigation Properties

        [DataMember]
        public Brand Brand
        {
            get { return _brand; }
            set { if (!ReferenceEquals(_brand, value)) { var previousValue = _brand; _brand = value; FixupBrand(previousValue); OnNavigationPropertyChanged("Brand"); } }
        }
        private Brand _brand;

        [DataMember]
        public C_Abonent C_Abonent
        {
            get { return _c_Abonent; }
            set { if (!ReferenceEquals(_c_Abonent, value)) { var previousValue = _c_Abonent; _c_Abonent = value; FixupC_Abonent(previousValue); OnNavigationPropertyChanged("C_Abonent"); } }
        }
        private C_Abonent _c_Abonent;

        [DataMember]
        public TrackableCollection<Group> Group
        {
            get { return _group ?? (_group = ObjectWithChangeTrackerExtensions.SetCollection(this, _group, new TrackableCollection<Group>(), FixupGroup)); }
            set { if (!ReferenceEquals(_group, value)) { _group = ObjectWithChangeTrackerExtensions.SetCollection(this, _group, value, FixupGroup); OnNavigationPropertyChanged("Group"); } }
        }
        private TrackableCollection<Group> _group;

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
            Brand = null;
            C_Abonent = null;
            Group.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupBrand(Brand previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Transport.Contains(this)) previousValue.Transport.Remove(this);
            if (Brand != null && !Brand.Transport.Contains(this)) Brand.Transport.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Brand", previousValue, Brand);
        }

        private void FixupC_Abonent(C_Abonent previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.Transport.Contains(this)) previousValue.Transport.Remove(this);
            if (C_Abonent != null && !C_Abonent.Transport.Contains(this)) C_Abonent.Transport.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_Abonent", previousValue, C_Abonent);
        }

        private void FixupGroup(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<Group>(this, IsDeserializing, "Group", e, item => { if (!item.Transport.Contains(this)) item.Transport.Add(this); }, item => { if (item.Transport.Contains(this)) item.Transport.Remove(this); });
        }

        #endregion
    }
}
