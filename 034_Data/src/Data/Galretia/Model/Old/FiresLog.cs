using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the FiresLog set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class FiresLog : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id_fires { get { return _id_fires; } set { if (_id_fires != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id_fires"); _id_fires = value; OnPropertyChanged("id_fires"); } } }
        private string _id_fires;

        [DataMember]
        public Nullable<DateTime> dDateBecomeBig { get { return _dDateBecomeBig; } set { if (_dDateBecomeBig != value) { _dDateBecomeBig = value; OnPropertyChanged("dDateBecomeBig"); } } }
        private Nullable<DateTime> _dDateBecomeBig;

        [DataMember]
        public Nullable<DateTime> dDateBecomeSmall { get { return _dDateBecomeSmall; } set { if (_dDateBecomeSmall != value) { _dDateBecomeSmall = value; OnPropertyChanged("dDateBecomeSmall"); } } }
        private Nullable<DateTime> _dDateBecomeSmall;

        [DataMember]
        public decimal nNumber { get { return _nNumber; } set { if (_nNumber != value) { _nNumber = value; OnPropertyChanged("nNumber"); } } }
        private decimal _nNumber;

        [DataMember]
        public string ter { get { return _ter; } set { if (_ter != value) { _ter = value; OnPropertyChanged("ter"); } } }
        private string _ter;

        [DataMember]
        public DateTime dDate { get { return _dDate; } set { if (_dDate != value) { _dDate = value; OnPropertyChanged("dDate"); } } }
        private DateTime _dDate;

        [DataMember]
        public string pri_kpri { get { return _pri_kpri; } set { if (_pri_kpri != value) { _pri_kpri = value; OnPropertyChanged("pri_kpri"); } } }
        private string _pri_kpri;

        [DataMember]
        public Nullable<bool> lCreate5 { get { return _lCreate5; } set { if (_lCreate5 != value) { _lCreate5 = value; OnPropertyChanged("lCreate5"); } } }
        private Nullable<bool> _lCreate5;

        [DataMember]
        public Nullable<decimal> nNumberKrup { get { return _nNumberKrup; } set { if (_nNumberKrup != value) { _nNumberKrup = value; OnPropertyChanged("nNumberKrup"); } } }
        private Nullable<decimal> _nNumberKrup;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Fires Fires
        {
            get { return _fires; }
            set { if (!ReferenceEquals(_fires, value)) { var previousValue = _fires; _fires = value; FixupFires(previousValue); OnNavigationPropertyChanged("Fires"); } }
        }
        private Fires _fires;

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
            Fires = null;
        }

        #endregion

        #region Association Fixup

        private void FixupFires(Fires previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && ReferenceEquals(previousValue.FiresLog, this))
            {
                previousValue.FiresLog = null;
            }
            if (Fires != null)
            {
                Fires.FiresLog = this;
                id_fires = Fires.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Fires", previousValue, Fires);
        }

        #endregion
    }
}
