using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the DependenceSpecialPurposeByCategory set: the columns its callers read and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class DependenceSpecialPurposeByCategory : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        #endregion

        #region Navigation Properties

        [DataMember]
        public Les Les
        {
            get { return _les; }
            set { if (!ReferenceEquals(_les, value)) { var previousValue = _les; _les = value; FixupLes(previousValue); OnNavigationPropertyChanged("Les"); } }
        }
        private Les _les;

        [DataMember]
        public Prinad Prinad
        {
            get { return _prinad; }
            set { if (!ReferenceEquals(_prinad, value)) { var previousValue = _prinad; _prinad = value; FixupPrinad(previousValue); OnNavigationPropertyChanged("Prinad"); } }
        }
        private Prinad _prinad;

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
            Les = null;
            Prinad = null;
        }

        #endregion

        #region Association Fixup

        private void FixupLes(Les previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.DependenceSpecialPurposeByCategory.Contains(this)) previousValue.DependenceSpecialPurposeByCategory.Remove(this);
            if (Les != null && !Les.DependenceSpecialPurposeByCategory.Contains(this)) Les.DependenceSpecialPurposeByCategory.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Les", previousValue, Les);
        }

        private void FixupPrinad(Prinad previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.DependenceSpecialPurposeByCategory.Contains(this)) previousValue.DependenceSpecialPurposeByCategory.Remove(this);
            if (Prinad != null && !Prinad.DependenceSpecialPurposeByCategory.Contains(this)) Prinad.DependenceSpecialPurposeByCategory.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Prinad", previousValue, Prinad);
        }

        #endregion
    }
}
