using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the FireFightingFormationToPeopleType set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class FireFightingFormationToPeopleType : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid FireFightingFormationToPeopleTypeId { get { return _fireFightingFormationToPeopleTypeId; } set { if (_fireFightingFormationToPeopleTypeId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "FireFightingFormationToPeopleTypeId"); _fireFightingFormationToPeopleTypeId = value; OnPropertyChanged("FireFightingFormationToPeopleTypeId"); } } }
        private Guid _fireFightingFormationToPeopleTypeId;

        [DataMember]
        public Guid PeopleTypeId { get { return _peopleTypeId; } set { if (_peopleTypeId != value) { _peopleTypeId = value; OnPropertyChanged("PeopleTypeId"); } } }
        private Guid _peopleTypeId;

        [DataMember]
        public Guid FireFightingFormationId { get { return _fireFightingFormationId; } set { if (_fireFightingFormationId != value) { _fireFightingFormationId = value; OnPropertyChanged("FireFightingFormationId"); } } }
        private Guid _fireFightingFormationId;

        [DataMember]
        public short Year { get { return _year; } set { if (_year != value) { _year = value; OnPropertyChanged("Year"); } } }
        private short _year;

        [DataMember]
        public DateTime DateModify { get { return _dateModify; } set { if (_dateModify != value) { _dateModify = value; OnPropertyChanged("DateModify"); } } }
        private DateTime _dateModify;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Type of people the formation takes (PeopleTypeId).
        /// </summary>
        [DataMember]
        public PeopleType PeopleType
        {
            get { return _peopleType; }
            set
            {
                if (!ReferenceEquals(_peopleType, value))
                {
                    _peopleType = value;
                    if (value != null && !IsDeserializing) PeopleTypeId = value.PeopleTypeId;
                    OnNavigationPropertyChanged("PeopleType");
                }
            }
        }
        private PeopleType _peopleType;

        /// <summary>
        /// Formation the people type belongs to (FireFightingFormationId).
        /// </summary>
        [DataMember]
        public FireFightingFormation FireFightingFormation
        {
            get { return _fireFightingFormation; }
            set
            {
                if (!ReferenceEquals(_fireFightingFormation, value))
                {
                    _fireFightingFormation = value;
                    if (value != null && !IsDeserializing) FireFightingFormationId = value.FireFightingFormationId;
                    OnNavigationPropertyChanged("FireFightingFormation");
                }
            }
        }
        private FireFightingFormation _fireFightingFormation;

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
            PeopleType = null;
            FireFightingFormation = null;
        }

        #endregion
    }
}
