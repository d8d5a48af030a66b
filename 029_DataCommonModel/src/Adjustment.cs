using System;
using System.Runtime.Serialization;

namespace Data.Common.Model
{
    /// <summary>
    /// Row of the Adjustment set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Adjustment : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid AdjustmentId { get { return _adjustmentId; } set { if (_adjustmentId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "AdjustmentId"); _adjustmentId = value; OnPropertyChanged("AdjustmentId"); } } }
        private Guid _adjustmentId;

        [DataMember]
        public string SubSystem { get { return _subSystem; } set { if (_subSystem != value) { _subSystem = value; OnPropertyChanged("SubSystem"); } } }
        private string _subSystem;

        [DataMember]
        public string KeyName { get { return _keyName; } set { if (_keyName != value) { _keyName = value; OnPropertyChanged("KeyName"); } } }
        private string _keyName;

        [DataMember]
        public string Value { get { return _value; } set { if (_value != value) { _value = value; OnPropertyChanged("Value"); } } }
        private string _value;

        [DataMember]
        public string TypeName { get { return _typeName; } set { if (_typeName != value) { _typeName = value; OnPropertyChanged("TypeName"); } } }
        private string _typeName;

        [DataMember]
        public Nullable<Guid> UserId { get { return _userId; } set { if (_userId != value) { _userId = value; OnPropertyChanged("UserId"); } } }
        private Nullable<Guid> _userId;

        [DataMember]
        public string HardwareId { get { return _hardwareId; } set { if (_hardwareId != value) { _hardwareId = value; OnPropertyChanged("HardwareId"); } } }
        private string _hardwareId;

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
        }

        #endregion
    }
}
