using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the table_5 set: the columns its callers read and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class table_5 : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        #endregion

        #region Navigation Properties

        [DataMember]
        public ALO ALO1
        {
            get { return _aLO1; }
            set { if (!ReferenceEquals(_aLO1, value)) { var previousValue = _aLO1; _aLO1 = value; FixupALO1(previousValue); OnNavigationPropertyChanged("ALO1"); } }
        }
        private ALO _aLO1;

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
            ALO1 = null;
            Ter1 = null;
        }

        #endregion

        #region Association Fixup

        private void FixupALO1(ALO previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.table_5.Contains(this)) previousValue.table_5.Remove(this);
            if (ALO1 != null && !ALO1.table_5.Contains(this)) ALO1.table_5.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "ALO1", previousValue, ALO1);
        }

        private void FixupTer1(Ter previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.table_5.Contains(this)) previousValue.table_5.Remove(this);
            if (Ter1 != null && !Ter1.table_5.Contains(this)) Ter1.table_5.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Ter1", previousValue, Ter1);
        }

        #endregion
    }
}
