using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the People set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class People : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public decimal tip_kod { get { return _tip_kod; } set { if (_tip_kod != value) { _tip_kod = value; OnPropertyChanged("tip_kod"); } } }
        private decimal _tip_kod;

        [DataMember]
        public string id_dinamika { get { return _id_dinamika; } set { if (_id_dinamika != value) { _id_dinamika = value; OnPropertyChanged("id_dinamika"); } } }
        private string _id_dinamika;

        [DataMember]
        public Nullable<decimal> nDost { get { return _nDost; } set { if (_nDost != value) { _nDost = value; OnPropertyChanged("nDost"); } } }
        private Nullable<decimal> _nDost;

        [DataMember]
        public Nullable<decimal> nRab { get { return _nRab; } set { if (_nRab != value) { _nRab = value; OnPropertyChanged("nRab"); } } }
        private Nullable<decimal> _nRab;

        [DataMember]
        public Nullable<decimal> nTreb { get { return _nTreb; } set { if (_nTreb != value) { _nTreb = value; OnPropertyChanged("nTreb"); } } }
        private Nullable<decimal> _nTreb;

        [DataMember]
        public Nullable<decimal> nVyvez { get { return _nVyvez; } set { if (_nVyvez != value) { _nVyvez = value; OnPropertyChanged("nVyvez"); } } }
        private Nullable<decimal> _nVyvez;

        [DataMember]
        public Nullable<DateTime> dEdit { get { return _dEdit; } set { if (_dEdit != value) { _dEdit = value; OnPropertyChanged("dEdit"); } } }
        private Nullable<DateTime> _dEdit;

        [DataMember]
        public Nullable<decimal> nDostAvia { get { return _nDostAvia; } set { if (_nDostAvia != value) { _nDostAvia = value; OnPropertyChanged("nDostAvia"); } } }
        private Nullable<decimal> _nDostAvia;

        [DataMember]
        public Nullable<bool> lDostAB { get { return _lDostAB; } set { if (_lDostAB != value) { _lDostAB = value; OnPropertyChanged("lDostAB"); } } }
        private Nullable<bool> _lDostAB;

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
