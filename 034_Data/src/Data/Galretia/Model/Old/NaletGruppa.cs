using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the NaletGruppa set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class NaletGruppa : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string id_nalet
        {
            get { return _id_nalet; }
            set
            {
                if (_id_nalet != value)
                {
                    ChangeTracker.RecordOriginalValue("id_nalet", _id_nalet);
                    if (!IsDeserializing && Nalet != null && Nalet.id != value) Nalet = null;
                    _id_nalet = value;
                    OnPropertyChanged("id_nalet");
                }
            }
        }
        private string _id_nalet;

        [DataMember]
        public string id_naletlich { get { return _id_naletlich; } set { if (_id_naletlich != value) { _id_naletlich = value; OnPropertyChanged("id_naletlich"); } } }
        private string _id_naletlich;

        [DataMember]
        public string id_naletwork { get { return _id_naletwork; } set { if (_id_naletwork != value) { _id_naletwork = value; OnPropertyChanged("id_naletwork"); } } }
        private string _id_naletwork;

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
        public Nullable<decimal> nVoznag { get { return _nVoznag; } set { if (_nVoznag != value) { _nVoznag = value; OnPropertyChanged("nVoznag"); } } }
        private Nullable<decimal> _nVoznag;

        [DataMember]
        public Nullable<DateTime> dEdit { get { return _dEdit; } set { if (_dEdit != value) { _dEdit = value; OnPropertyChanged("dEdit"); } } }
        private Nullable<DateTime> _dEdit;

        [DataMember]
        public Nullable<decimal> ConsiderInReport { get { return _considerInReport; } set { if (_considerInReport != value) { _considerInReport = value; OnPropertyChanged("ConsiderInReport"); } } }
        private Nullable<decimal> _considerInReport;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Nalet Nalet
        {
            get { return _nalet; }
            set { if (!ReferenceEquals(_nalet, value)) { var previousValue = _nalet; _nalet = value; FixupNalet(previousValue); OnNavigationPropertyChanged("Nalet"); } }
        }
        private Nalet _nalet;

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
            Nalet = null;
        }

        #endregion

        #region Association Fixup

        private void FixupNalet(Nalet previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.NaletGruppa.Contains(this))
            {
                previousValue.NaletGruppa.Remove(this);
            }
            if (Nalet != null)
            {
                if (!Nalet.NaletGruppa.Contains(this))
                {
                    Nalet.NaletGruppa.Add(this);
                }
                id_nalet = Nalet.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Nalet", previousValue, Nalet);
        }

        #endregion
    }
}
