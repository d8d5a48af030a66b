using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the StavkaNalet set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class StavkaNalet : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string id_marka
        {
            get { return _id_marka; }
            set
            {
                if (_id_marka != value)
                {
                    ChangeTracker.RecordOriginalValue("id_marka", _id_marka);
                    if (!IsDeserializing && Marka != null && Marka.id_marka != value) Marka = null;
                    _id_marka = value;
                    OnPropertyChanged("id_marka");
                }
            }
        }
        private string _id_marka;

        [DataMember]
        public DateTime dDate { get { return _dDate; } set { if (_dDate != value) { _dDate = value; OnPropertyChanged("dDate"); } } }
        private DateTime _dDate;

        [DataMember]
        public Nullable<decimal> n1 { get { return _n1; } set { if (_n1 != value) { _n1 = value; OnPropertyChanged("n1"); } } }
        private Nullable<decimal> _n1;

        [DataMember]
        public Nullable<decimal> n2 { get { return _n2; } set { if (_n2 != value) { _n2 = value; OnPropertyChanged("n2"); } } }
        private Nullable<decimal> _n2;

        [DataMember]
        public Nullable<decimal> n3 { get { return _n3; } set { if (_n3 != value) { _n3 = value; OnPropertyChanged("n3"); } } }
        private Nullable<decimal> _n3;

        [DataMember]
        public Nullable<decimal> n4 { get { return _n4; } set { if (_n4 != value) { _n4 = value; OnPropertyChanged("n4"); } } }
        private Nullable<decimal> _n4;

        [DataMember]
        public Nullable<decimal> n5 { get { return _n5; } set { if (_n5 != value) { _n5 = value; OnPropertyChanged("n5"); } } }
        private Nullable<decimal> _n5;

        [DataMember]
        public Nullable<decimal> n6 { get { return _n6; } set { if (_n6 != value) { _n6 = value; OnPropertyChanged("n6"); } } }
        private Nullable<decimal> _n6;

        [DataMember]
        public Nullable<DateTime> dEdit { get { return _dEdit; } set { if (_dEdit != value) { _dEdit = value; OnPropertyChanged("dEdit"); } } }
        private Nullable<DateTime> _dEdit;

        [DataMember]
        public DateTime DateModify { get { return _dateModify; } set { if (_dateModify != value) { _dateModify = value; OnPropertyChanged("DateModify"); } } }
        private DateTime _dateModify;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Marka Marka
        {
            get { return _marka; }
            set { if (!ReferenceEquals(_marka, value)) { var previousValue = _marka; _marka = value; FixupMarka(previousValue); OnNavigationPropertyChanged("Marka"); } }
        }
        private Marka _marka;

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
            Marka = null;
        }

        #endregion

        #region Association Fixup

        private void FixupMarka(Marka previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.StavkaNalet.Contains(this))
            {
                previousValue.StavkaNalet.Remove(this);
            }
            if (Marka != null)
            {
                if (!Marka.StavkaNalet.Contains(this))
                {
                    Marka.StavkaNalet.Add(this);
                }
                id_marka = Marka.id_marka;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Marka", previousValue, Marka);
        }

        #endregion
    }
}
