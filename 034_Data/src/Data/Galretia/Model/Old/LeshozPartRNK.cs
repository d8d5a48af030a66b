using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the LeshozPartRNK set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class LeshozPartRNK : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid LeshozPartRnkId { get { return _leshozPartRnkId; } set { if (_leshozPartRnkId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "LeshozPartRnkId"); _leshozPartRnkId = value; OnPropertyChanged("LeshozPartRnkId"); } } }
        private Guid _leshozPartRnkId;

        [DataMember]
        public Nullable<Guid> RnkId
        {
            get { return _rnkId; }
            set
            {
                if (_rnkId != value)
                {
                    ChangeTracker.RecordOriginalValue("RnkId", _rnkId);
                    if (!IsDeserializing && RNK != null && RNK.RnkId != value) RNK = null;
                    _rnkId = value;
                    OnPropertyChanged("RnkId");
                }
            }
        }
        private Nullable<Guid> _rnkId;

        [DataMember]
        public string Kvartal { get { return _kvartal; } set { if (_kvartal != value) { _kvartal = value; OnPropertyChanged("Kvartal"); } } }
        private string _kvartal;

        #endregion

        #region Navigation Properties

        [DataMember]
        public RNK RNK
        {
            get { return _rNK; }
            set { if (!ReferenceEquals(_rNK, value)) { var previousValue = _rNK; _rNK = value; FixupRNK(previousValue); OnNavigationPropertyChanged("RNK"); } }
        }
        private RNK _rNK;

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
            RNK = null;
        }

        #endregion

        #region Association Fixup

        private void FixupRNK(RNK previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.LeshozPartRNK.Contains(this))
            {
                previousValue.LeshozPartRNK.Remove(this);
            }
            if (RNK != null)
            {
                if (!RNK.LeshozPartRNK.Contains(this))
                {
                    RNK.LeshozPartRNK.Add(this);
                }
                RnkId = RNK.RnkId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "RNK", previousValue, RNK);
        }

        #endregion
    }
}
