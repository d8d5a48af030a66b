using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the C_Message set: the columns of its Galretia twin C_Message1 or C_Message and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class C_Message : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string id { get { return _id; } set { if (_id != value) { _id = value; OnPropertyChanged("id"); } } }
        private string _id;

        [DataMember]
        public string idMain { get { return _idMain; } set { if (_idMain != value) { _idMain = value; OnPropertyChanged("idMain"); } } }
        private string _idMain;

        [DataMember]
        public string cText { get { return _cText; } set { if (_cText != value) { _cText = value; OnPropertyChanged("cText"); } } }
        private string _cText;

        [DataMember]
        public DateTime dDate { get { return _dDate; } set { if (_dDate != value) { _dDate = value; OnPropertyChanged("dDate"); } } }
        private DateTime _dDate;

        [DataMember]
        public string cUserID { get { return _cUserID; } set { if (_cUserID != value) { _cUserID = value; OnPropertyChanged("cUserID"); } } }
        private string _cUserID;

        [DataMember]
        public string cVipSource { get { return _cVipSource; } set { if (_cVipSource != value) { _cVipSource = value; OnPropertyChanged("cVipSource"); } } }
        private string _cVipSource;

        [DataMember]
        public string cVipDest { get { return _cVipDest; } set { if (_cVipDest != value) { _cVipDest = value; OnPropertyChanged("cVipDest"); } } }
        private string _cVipDest;

        [DataMember]
        public bool bIncoming { get { return _bIncoming; } set { if (_bIncoming != value) { _bIncoming = value; OnPropertyChanged("bIncoming"); } } }
        private bool _bIncoming;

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
