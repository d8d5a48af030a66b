using System;
using System.Runtime.Serialization;

namespace Data.Linking.Model.Old
{
    /// <summary>
    /// Row of the ServerScheduleAbonent set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class ServerScheduleAbonent : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Abonent Abonent
        {
            get { return _abonent; }
            set { if (!ReferenceEquals(_abonent, value)) { var previousValue = _abonent; _abonent = value; FixupAbonent(previousValue); OnNavigationPropertyChanged("Abonent"); } }
        }
        private Abonent _abonent;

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

        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted) this.MarkAsDeleted();
        }

        protected virtual void ClearNavigationProperties()
        {
            Abonent = null;
        }

        #endregion

        #region Association Fixup

        private void FixupAbonent(Abonent previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.ServerScheduleAbonent.Contains(this))
            {
                previousValue.ServerScheduleAbonent.Remove(this);
            }
            if (Abonent != null)
            {
                if (!Abonent.ServerScheduleAbonent.Contains(this))
                {
                    Abonent.ServerScheduleAbonent.Add(this);
                }
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Abonent", previousValue, Abonent);
        }

        #endregion
    }
}
