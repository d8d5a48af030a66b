using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the FireFightingFormation set: the columns of its Galretia twin FireFightingFormation1 or FireFightingFormation and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class FireFightingFormation : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid FireFightingFormationId { get { return _fireFightingFormationId; } set { if (_fireFightingFormationId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "FireFightingFormationId"); _fireFightingFormationId = value; OnPropertyChanged("FireFightingFormationId"); } } }
        private Guid _fireFightingFormationId;

        [DataMember]
        public int Code { get { return _code; } set { if (_code != value) { _code = value; OnPropertyChanged("Code"); } } }
        private int _code;

        [DataMember]
        public string Name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("Name"); } } }
        private string _name;

        [DataMember]
        public string ShortName { get { return _shortName; } set { if (_shortName != value) { _shortName = value; OnPropertyChanged("ShortName"); } } }
        private string _shortName;

        [DataMember]
        public short Year { get { return _year; } set { if (_year != value) { _year = value; OnPropertyChanged("Year"); } } }
        private short _year;

        [DataMember]
        public DateTime DateModify { get { return _dateModify; } set { if (_dateModify != value) { _dateModify = value; OnPropertyChanged("DateModify"); } } }
        private DateTime _dateModify;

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
