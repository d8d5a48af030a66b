using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the LeshozPart set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class LeshozPart : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid LeshozPartId { get { return _leshozPartId; } set { if (_leshozPartId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "LeshozPartId"); _leshozPartId = value; OnPropertyChanged("LeshozPartId"); } } }
        private Guid _leshozPartId;

        [DataMember]
        public string Name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("Name"); } } }
        private string _name;

        [DataMember]
        public Nullable<Guid> LesvoId { get { return _lesvoId; } set { if (_lesvoId != value) { _lesvoId = value; OnPropertyChanged("LesvoId"); } } }
        private Nullable<Guid> _lesvoId;

        [DataMember]
        public short Year { get { return _year; } set { if (_year != value) { _year = value; OnPropertyChanged("Year"); } } }
        private short _year;

        [DataMember]
        public DateTime DateModify { get { return _dateModify; } set { if (_dateModify != value) { _dateModify = value; OnPropertyChanged("DateModify"); } } }
        private DateTime _dateModify;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Leshoz Leshoz
        {
            get { return _leshoz; }
            set { if (!ReferenceEquals(_leshoz, value)) { var previousValue = _leshoz; _leshoz = value; FixupLeshoz(previousValue); OnNavigationPropertyChanged("Leshoz"); } }
        }
        private Leshoz _leshoz;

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
            Leshoz = null;
        }

        #endregion

        #region Association Fixup

        private void FixupLeshoz(Leshoz previousValue)
        {
            if (IsDeserializing) return;
            if (Leshoz != null)
            {
                LesvoId = Leshoz.LeshozId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Leshoz", previousValue, Leshoz);
        }

        #endregion
    }
}
