using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the C_AbonentGroup set: the columns of its Galretia twin C_AbonentGroup1 or C_AbonentGroup and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class C_AbonentGroup : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public byte id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private byte _id;

        [DataMember]
        public string cName { get { return _cName; } set { if (_cName != value) { _cName = value; OnPropertyChanged("cName"); } } }
        private string _cName;

        [DataMember]
        public Nullable<bool> bMoving { get { return _bMoving; } set { if (_bMoving != value) { _bMoving = value; OnPropertyChanged("bMoving"); } } }
        private Nullable<bool> _bMoving;

        [DataMember]
        public Nullable<byte> ParentId { get { return _parentId; } set { if (_parentId != value) { _parentId = value; OnPropertyChanged("ParentId"); } } }
        private Nullable<byte> _parentId;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<C_Abonent> C_Abonent
        {
            get { return _c_Abonent ?? (_c_Abonent = ObjectWithChangeTrackerExtensions.SetCollection(this, _c_Abonent, new TrackableCollection<C_Abonent>(), FixupC_Abonent)); }
            set { if (!ReferenceEquals(_c_Abonent, value)) { _c_Abonent = ObjectWithChangeTrackerExtensions.SetCollection(this, _c_Abonent, value, FixupC_Abonent); OnNavigationPropertyChanged("C_Abonent"); } }
        }
        private TrackableCollection<C_Abonent> _c_Abonent;

        [DataMember]
        public TrackableCollection<C_MessageTypeAbonent> C_MessageTypeAbonent
        {
            get { return _c_MessageTypeAbonent ?? (_c_MessageTypeAbonent = ObjectWithChangeTrackerExtensions.SetCollection(this, _c_MessageTypeAbonent, new TrackableCollection<C_MessageTypeAbonent>(), FixupC_MessageTypeAbonent)); }
            set { if (!ReferenceEquals(_c_MessageTypeAbonent, value)) { _c_MessageTypeAbonent = ObjectWithChangeTrackerExtensions.SetCollection(this, _c_MessageTypeAbonent, value, FixupC_MessageTypeAbonent); OnNavigationPropertyChanged("C_MessageTypeAbonent"); } }
        }
        private TrackableCollection<C_MessageTypeAbonent> _c_MessageTypeAbonent;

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
            C_Abonent.Clear();
            C_MessageTypeAbonent.Clear();
        }

        #endregion

        #region Association Fixup

        private void FixupC_Abonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<C_Abonent>(this, IsDeserializing, "C_Abonent", e, item => item.C_AbonentGroup = this, item => { if (ReferenceEquals(item.C_AbonentGroup, this)) item.C_AbonentGroup = null; });
        }

        private void FixupC_MessageTypeAbonent(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<C_MessageTypeAbonent>(this, IsDeserializing, "C_MessageTypeAbonent", e, item => item.C_AbonentGroup = this, item => { if (ReferenceEquals(item.C_AbonentGroup, this)) item.C_AbonentGroup = null; });
        }

        #endregion
    }
}
