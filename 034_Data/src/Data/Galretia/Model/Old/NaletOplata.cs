using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the NaletOplata set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class NaletOplata : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string id_podr { get { return _id_podr; } set { if (_id_podr != value) { _id_podr = value; OnPropertyChanged("id_podr"); } } }
        private string _id_podr;

        [DataMember]
        public string id_vrem { get { return _id_vrem; } set { if (_id_vrem != value) { _id_vrem = value; OnPropertyChanged("id_vrem"); } } }
        private string _id_vrem;

        [DataMember]
        public DateTime dDate { get { return _dDate; } set { if (_dDate != value) { _dDate = value; OnPropertyChanged("dDate"); } } }
        private DateTime _dDate;

        [DataMember]
        public Nullable<decimal> nPrice { get { return _nPrice; } set { if (_nPrice != value) { _nPrice = value; OnPropertyChanged("nPrice"); } } }
        private Nullable<decimal> _nPrice;

        [DataMember]
        public string cDoc { get { return _cDoc; } set { if (_cDoc != value) { _cDoc = value; OnPropertyChanged("cDoc"); } } }
        private string _cDoc;

        [DataMember]
        public Nullable<DateTime> dDoc { get { return _dDoc; } set { if (_dDoc != value) { _dDoc = value; OnPropertyChanged("dDoc"); } } }
        private Nullable<DateTime> _dDoc;

        [DataMember]
        public Nullable<DateTime> dEdit { get { return _dEdit; } set { if (_dEdit != value) { _dEdit = value; OnPropertyChanged("dEdit"); } } }
        private Nullable<DateTime> _dEdit;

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
