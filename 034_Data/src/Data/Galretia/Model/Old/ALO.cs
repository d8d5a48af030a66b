using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the ALO set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class ALO : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string alo_bzo { get { return _alo_bzo; } set { if (_alo_bzo != value) { _alo_bzo = value; OnPropertyChanged("alo_bzo"); } } }
        private string _alo_bzo;

        [DataMember]
        public string alo_name { get { return _alo_name; } set { if (_alo_name != value) { _alo_name = value; OnPropertyChanged("alo_name"); } } }
        private string _alo_name;

        [DataMember]
        public string alo_sokr { get { return _alo_sokr; } set { if (_alo_sokr != value) { _alo_sokr = value; OnPropertyChanged("alo_sokr"); } } }
        private string _alo_sokr;

        [DataMember]
        public string alo_loc { get { return _alo_loc; } set { if (_alo_loc != value) { _alo_loc = value; OnPropertyChanged("alo_loc"); } } }
        private string _alo_loc;

        [DataMember]
        public Nullable<double> nLat { get { return _nLat; } set { if (_nLat != value) { _nLat = value; OnPropertyChanged("nLat"); } } }
        private Nullable<double> _nLat;

        [DataMember]
        public Nullable<double> nLon { get { return _nLon; } set { if (_nLon != value) { _nLon = value; OnPropertyChanged("nLon"); } } }
        private Nullable<double> _nLon;

        [DataMember]
        public Nullable<decimal> LookRoundArea { get { return _lookRoundArea; } set { if (_lookRoundArea != value) { _lookRoundArea = value; OnPropertyChanged("LookRoundArea"); } } }
        private Nullable<decimal> _lookRoundArea;

        [DataMember]
        public DateTime DateModify { get { return _dateModify; } set { if (_dateModify != value) { _dateModify = value; OnPropertyChanged("DateModify"); } } }
        private DateTime _dateModify;

        [DataMember]
        public Guid AloId { get { return _aloId; } set { if (_aloId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "AloId"); _aloId = value; OnPropertyChanged("AloId"); } } }
        private Guid _aloId;

        [DataMember]
        public short Year { get { return _year; } set { if (_year != value) { _year = value; OnPropertyChanged("Year"); } } }
        private short _year;

        [DataMember]
        public Guid TerId
        {
            get { return _terId; }
            set
            {
                if (_terId != value)
                {
                    ChangeTracker.RecordOriginalValue("TerId", _terId);
                    if (!IsDeserializing && Ter != null && Ter.TerId != value) Ter = null;
                    _terId = value;
                    OnPropertyChanged("TerId");
                }
            }
        }
        private Guid _terId;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set { if (!ReferenceEquals(_ter, value)) { var previousValue = _ter; _ter = value; FixupTer(previousValue); OnNavigationPropertyChanged("Ter"); } }
        }
        private Ter _ter;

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
            Ter = null;
        }

        #endregion

        #region Association Fixup

        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.ALO.Contains(this))
            {
                previousValue.ALO.Remove(this);
            }
            if (Ter != null)
            {
                if (!Ter.ALO.Contains(this))
                {
                    Ter.ALO.Add(this);
                }
                TerId = Ter.TerId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Ter", previousValue, Ter);
        }

        #endregion
    }
}
