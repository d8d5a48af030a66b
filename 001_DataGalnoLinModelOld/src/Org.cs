using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the Org set: the columns of its Galretia twin Org1 or Org and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Org : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "id"); _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string id_ter { get { return _id_ter; } set { if (_id_ter != value) { _id_ter = value; OnPropertyChanged("id_ter"); } } }
        private string _id_ter;

        [DataMember]
        public string id_prinad { get { return _id_prinad; } set { if (_id_prinad != value) { _id_prinad = value; OnPropertyChanged("id_prinad"); } } }
        private string _id_prinad;

        [DataMember]
        public string okpo { get { return _okpo; } set { if (_okpo != value) { _okpo = value; OnPropertyChanged("okpo"); } } }
        private string _okpo;

        [DataMember]
        public string name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("name"); } } }
        private string _name;

        [DataMember]
        public string fio { get { return _fio; } set { if (_fio != value) { _fio = value; OnPropertyChanged("fio"); } } }
        private string _fio;

        [DataMember]
        public string phone { get { return _phone; } set { if (_phone != value) { _phone = value; OnPropertyChanged("phone"); } } }
        private string _phone;

        [DataMember]
        public string fax { get { return _fax; } set { if (_fax != value) { _fax = value; OnPropertyChanged("fax"); } } }
        private string _fax;

        [DataMember]
        public string email { get { return _email; } set { if (_email != value) { _email = value; OnPropertyChanged("email"); } } }
        private string _email;

        [DataMember]
        public string teletype { get { return _teletype; } set { if (_teletype != value) { _teletype = value; OnPropertyChanged("teletype"); } } }
        private string _teletype;

        [DataMember]
        public string prim { get { return _prim; } set { if (_prim != value) { _prim = value; OnPropertyChanged("prim"); } } }
        private string _prim;

        [DataMember]
        public Nullable<decimal> year { get { return _year; } set { if (_year != value) { _year = value; OnPropertyChanged("year"); } } }
        private Nullable<decimal> _year;

        #endregion

        #region Navigation Properties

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
        }

        #endregion
    }
}
