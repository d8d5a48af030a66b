using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the C_AbonentRouting set: the columns of its Galretia twin C_AbonentRouting1 or C_AbonentRouting and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class C_AbonentRouting : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public string cMyMaskVip { get { return _cMyMaskVip; } set { if (_cMyMaskVip != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "cMyMaskVip"); _cMyMaskVip = value; OnPropertyChanged("cMyMaskVip"); } } }
        private string _cMyMaskVip;

        [DataMember]
        public string cMaskVip { get { return _cMaskVip; } set { if (_cMaskVip != value) { _cMaskVip = value; OnPropertyChanged("cMaskVip"); } } }
        private string _cMaskVip;

        [DataMember]
        public string cRetranslateVip { get { return _cRetranslateVip; } set { if (_cRetranslateVip != value) { _cRetranslateVip = value; OnPropertyChanged("cRetranslateVip"); } } }
        private string _cRetranslateVip;

        [DataMember]
        public Nullable<decimal> nChannelSub { get { return _nChannelSub; } set { if (_nChannelSub != value) { _nChannelSub = value; OnPropertyChanged("nChannelSub"); } } }
        private Nullable<decimal> _nChannelSub;

        [DataMember]
        public Nullable<bool> lRetranslate { get { return _lRetranslate; } set { if (_lRetranslate != value) { _lRetranslate = value; OnPropertyChanged("lRetranslate"); } } }
        private Nullable<bool> _lRetranslate;

        [DataMember]
        public Nullable<decimal> nOrder { get { return _nOrder; } set { if (_nOrder != value) { _nOrder = value; OnPropertyChanged("nOrder"); } } }
        private Nullable<decimal> _nOrder;

        [DataMember]
        public string cDescription { get { return _cDescription; } set { if (_cDescription != value) { _cDescription = value; OnPropertyChanged("cDescription"); } } }
        private string _cDescription;

        #endregion

        #region Navigation Properties

        [DataMember]
        public C_ChannelSub C_ChannelSub
        {
            get { return _c_ChannelSub; }
            set { if (!ReferenceEquals(_c_ChannelSub, value)) { var previousValue = _c_ChannelSub; _c_ChannelSub = value; FixupC_ChannelSub(previousValue); OnNavigationPropertyChanged("C_ChannelSub"); } }
        }
        private C_ChannelSub _c_ChannelSub;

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
            C_ChannelSub = null;
        }

        #endregion

        #region Association Fixup

        private void FixupC_ChannelSub(C_ChannelSub previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.C_AbonentRouting.Contains(this)) previousValue.C_AbonentRouting.Remove(this);
            if (C_ChannelSub != null && !C_ChannelSub.C_AbonentRouting.Contains(this)) C_ChannelSub.C_AbonentRouting.Add(this);
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "C_ChannelSub", previousValue, C_ChannelSub);
        }

        #endregion
    }
}
