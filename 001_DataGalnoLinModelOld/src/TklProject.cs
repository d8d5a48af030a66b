using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the TklProject set: the columns of its Galretia twin TklProject1 or TklProject and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class TklProject : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid Id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "Id"); _id = value; OnPropertyChanged("Id"); } } }
        private Guid _id;

        [DataMember]
        public Nullable<DateTime> ModifyDate { get { return _modifyDate; } set { if (_modifyDate != value) { _modifyDate = value; OnPropertyChanged("ModifyDate"); } } }
        private Nullable<DateTime> _modifyDate;

        [DataMember]
        public Nullable<DateTime> ExecuteDate { get { return _executeDate; } set { if (_executeDate != value) { _executeDate = value; OnPropertyChanged("ExecuteDate"); } } }
        private Nullable<DateTime> _executeDate;

        [DataMember]
        public Nullable<decimal> Transport { get { return _transport; } set { if (_transport != value) { _transport = value; OnPropertyChanged("Transport"); } } }
        private Nullable<decimal> _transport;

        [DataMember]
        public Nullable<decimal> City { get { return _city; } set { if (_city != value) { _city = value; OnPropertyChanged("City"); } } }
        private Nullable<decimal> _city;

        [DataMember]
        public string Comment { get { return _comment; } set { if (_comment != value) { _comment = value; OnPropertyChanged("Comment"); } } }
        private string _comment;

        [DataMember]
        public Guid TerId { get { return _terId; } set { if (_terId != value) { _terId = value; OnPropertyChanged("TerId"); } } }
        private Guid _terId;

        [DataMember]
        public Nullable<decimal> InspectMethod { get { return _inspectMethod; } set { if (_inspectMethod != value) { _inspectMethod = value; OnPropertyChanged("InspectMethod"); } } }
        private Nullable<decimal> _inspectMethod;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Ter Ter1
        {
            get { return _ter1; }
            set { if (!ReferenceEquals(_ter1, value)) { var previousValue = _ter1; _ter1 = value; FixupTer1(previousValue); OnNavigationPropertyChanged("Ter1"); } }
        }
        private Ter _ter1;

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
            Ter1 = null;
        }

        #endregion

        #region Association Fixup

        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.TklProject.Contains(this)) previousValue.TklProject.Remove(this);
            if (Ter1 != null && !Ter1.TklProject.Contains(this)) Ter1.TklProject.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Ter1", previousValue, Ter1);
        }

        #endregion
    }
}
