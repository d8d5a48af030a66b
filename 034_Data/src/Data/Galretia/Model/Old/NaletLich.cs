using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the NaletLich set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class NaletLich : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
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
        public string id_ls { get { return _id_ls; } set { if (_id_ls != value) { _id_ls = value; OnPropertyChanged("id_ls"); } } }
        private string _id_ls;

        [DataMember]
        public Nullable<bool> lProv { get { return _lProv; } set { if (_lProv != value) { _lProv = value; OnPropertyChanged("lProv"); } } }
        private Nullable<bool> _lProv;

        [DataMember]
        public Nullable<bool> lStag { get { return _lStag; } set { if (_lStag != value) { _lStag = value; OnPropertyChanged("lStag"); } } }
        private Nullable<bool> _lStag;

        [DataMember]
        public Nullable<DateTime> dEdit { get { return _dEdit; } set { if (_dEdit != value) { _dEdit = value; OnPropertyChanged("dEdit"); } } }
        private Nullable<DateTime> _dEdit;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Nalet Nalet
        {
            get { return _nalet; }
            set { if (!ReferenceEquals(_nalet, value)) { var previousValue = _nalet; _nalet = value; FixupNalet(previousValue); OnNavigationPropertyChanged("Nalet"); } }
        }
        private Nalet _nalet;

        [DataMember]
        public LS LS
        {
            get { return _lS; }
            set { if (!ReferenceEquals(_lS, value)) { var previousValue = _lS; _lS = value; FixupLS(previousValue); OnNavigationPropertyChanged("LS"); } }
        }
        private LS _lS;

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

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }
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
            LS = null;
        }

        #endregion

        #region Association Fixup

        private void FixupNalet(Nalet previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.NaletLich.Contains(this))
            {
                previousValue.NaletLich.Remove(this);
            }
            if (Nalet != null)
            {
                if (!Nalet.NaletLich.Contains(this))
                {
                    Nalet.NaletLich.Add(this);
                }
                id_nalet = Nalet.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Nalet", previousValue, Nalet);
        }

        private void FixupLS(LS previousValue)
        {
            if (IsDeserializing) return;
            if (LS != null)
            {
                id_ls = LS.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "LS", previousValue, LS);
        }

        #endregion
    }
}
