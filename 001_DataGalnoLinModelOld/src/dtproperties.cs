using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the dtproperties set: the columns of its Galretia twin dtproperties1 or dtproperties and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class dtproperties : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public Nullable<decimal> objectid { get { return _objectid; } set { if (_objectid != value) { _objectid = value; OnPropertyChanged("objectid"); } } }
        private Nullable<decimal> _objectid;

        [DataMember]
        public Nullable<decimal> property { get { return _property; } set { if (_property != value) { _property = value; OnPropertyChanged("property"); } } }
        private Nullable<decimal> _property;

        [DataMember]
        public Nullable<decimal> value { get { return _value; } set { if (_value != value) { _value = value; OnPropertyChanged("value"); } } }
        private Nullable<decimal> _value;

        [DataMember]
        public Nullable<decimal> uvalue { get { return _uvalue; } set { if (_uvalue != value) { _uvalue = value; OnPropertyChanged("uvalue"); } } }
        private Nullable<decimal> _uvalue;

        [DataMember]
        public Nullable<decimal> lvalue { get { return _lvalue; } set { if (_lvalue != value) { _lvalue = value; OnPropertyChanged("lvalue"); } } }
        private Nullable<decimal> _lvalue;

        [DataMember]
        public Nullable<decimal> version { get { return _version; } set { if (_version != value) { _version = value; OnPropertyChanged("version"); } } }
        private Nullable<decimal> _version;

        #endregion

        #region Navigation Properties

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
        }

        #endregion
    }
}
