using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the Dogovor set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Dogovor : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string id_podr { get { return _id_podr; } set { if (_id_podr != value) { _id_podr = value; OnPropertyChanged("id_podr"); } } }
        private string _id_podr;

        [DataMember]
        public string cNum { get { return _cNum; } set { if (_cNum != value) { _cNum = value; OnPropertyChanged("cNum"); } } }
        private string _cNum;

        [DataMember]
        public Nullable<bool> lNds { get { return _lNds; } set { if (_lNds != value) { _lNds = value; OnPropertyChanged("lNds"); } } }
        private Nullable<bool> _lNds;

        [DataMember]
        public DateTime dDate { get { return _dDate; } set { if (_dDate != value) { _dDate = value; OnPropertyChanged("dDate"); } } }
        private DateTime _dDate;

        [DataMember]
        public string cPrim { get { return _cPrim; } set { if (_cPrim != value) { _cPrim = value; OnPropertyChanged("cPrim"); } } }
        private string _cPrim;

        [DataMember]
        public Nullable<DateTime> dEdit { get { return _dEdit; } set { if (_dEdit != value) { _dEdit = value; OnPropertyChanged("dEdit"); } } }
        private Nullable<DateTime> _dEdit;

        [DataMember]
        public Nullable<bool> lAct { get { return _lAct; } set { if (_lAct != value) { _lAct = value; OnPropertyChanged("lAct"); } } }
        private Nullable<bool> _lAct;

        [DataMember]
        public DateTime DateModify { get { return _dateModify; } set { if (_dateModify != value) { _dateModify = value; OnPropertyChanged("DateModify"); } } }
        private DateTime _dateModify;

        #endregion

        #region Navigation Properties

        [DataMember]
        public TrackableCollection<VS> VS
        {
            get { return _vS ?? (_vS = ObjectWithChangeTrackerExtensions.SetCollection(this, _vS, new TrackableCollection<VS>(), FixupVS)); }
            set { if (!ReferenceEquals(_vS, value)) { _vS = ObjectWithChangeTrackerExtensions.SetCollection(this, _vS, value, FixupVS); OnNavigationPropertyChanged("VS"); } }
        }
        private TrackableCollection<VS> _vS;

        [DataMember]
        public TrackableCollection<VSCostByType> VSCostByType
        {
            get { return _vSCostByType ?? (_vSCostByType = ObjectWithChangeTrackerExtensions.SetCollection(this, _vSCostByType, new TrackableCollection<VSCostByType>(), FixupVSCostByType)); }
            set { if (!ReferenceEquals(_vSCostByType, value)) { _vSCostByType = ObjectWithChangeTrackerExtensions.SetCollection(this, _vSCostByType, value, FixupVSCostByType); OnNavigationPropertyChanged("VSCostByType"); } }
        }
        private TrackableCollection<VSCostByType> _vSCostByType;

        /// <summary>
        /// Subdivision the contract is made with (id_podr).
        /// </summary>
        [DataMember]
        public Podr Podr
        {
            get { return _podr; }
            set
            {
                if (!ReferenceEquals(_podr, value))
                {
                    _podr = value;
                    if (value != null && !IsDeserializing) id_podr = value.id;
                    OnNavigationPropertyChanged("Podr");
                }
            }
        }
        private Podr _podr;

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

        protected virtual void ClearNavigationProperties()
        {
            VS.Clear();
            VSCostByType.Clear();
            Podr = null;
        }

        #endregion

        #region Association Fixup

        private void FixupVS(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<VS>(this, IsDeserializing, "VS", e, item => item.Dogovor = this, item => { if (ReferenceEquals(item.Dogovor, this)) item.Dogovor = null; });
        }

        private void FixupVSCostByType(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObjectWithChangeTrackerExtensions.RecordCollectionChange<VSCostByType>(this, IsDeserializing, "VSCostByType", e, item => item.Dogovor = this, item => { if (ReferenceEquals(item.Dogovor, this)) item.Dogovor = null; });
        }

        #endregion
    }
}
