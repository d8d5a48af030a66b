using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the PeopleType set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class PeopleType : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid PeopleTypeId { get { return _peopleTypeId; } set { if (_peopleTypeId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "PeopleTypeId"); _peopleTypeId = value; OnPropertyChanged("PeopleTypeId"); } } }
        private Guid _peopleTypeId;

        [DataMember]
        public Nullable<decimal> TipCode
        {
            get { return _tipCode; }
            set
            {
                if (_tipCode != value)
                {
                    ChangeTracker.RecordOriginalValue("TipCode", _tipCode);
                    if (!IsDeserializing && Tip != null && Tip.tip_kod != value) Tip = null;
                    _tipCode = value;
                    OnPropertyChanged("TipCode");
                }
            }
        }
        private Nullable<decimal> _tipCode;

        [DataMember]
        public string Name { get { return _name; } set { if (_name != value) { _name = value; OnPropertyChanged("Name"); } } }
        private string _name;

        [DataMember]
        public string ShortName { get { return _shortName; } set { if (_shortName != value) { _shortName = value; OnPropertyChanged("ShortName"); } } }
        private string _shortName;

        [DataMember]
        public short Year { get { return _year; } set { if (_year != value) { _year = value; OnPropertyChanged("Year"); } } }
        private short _year;

        [DataMember]
        public bool IsActive { get { return _isActive; } set { if (_isActive != value) { _isActive = value; OnPropertyChanged("IsActive"); } } }
        private bool _isActive;

        [DataMember]
        public DateTime DateModify { get { return _dateModify; } set { if (_dateModify != value) { _dateModify = value; OnPropertyChanged("DateModify"); } } }
        private DateTime _dateModify;

        [DataMember]
        public Nullable<Guid> TerGuid { get { return _terGuid; } set { if (_terGuid != value) { _terGuid = value; OnPropertyChanged("TerGuid"); } } }
        private Nullable<Guid> _terGuid;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Tip Tip
        {
            get { return _tip; }
            set { if (!ReferenceEquals(_tip, value)) { var previousValue = _tip; _tip = value; FixupTip(previousValue); OnNavigationPropertyChanged("Tip"); } }
        }
        private Tip _tip;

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
            Tip = null;
            Ter = null;
        }

        #endregion

        #region Association Fixup

        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing) return;
            if (Ter != null)
            {
                TerGuid = Ter.TerId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Ter", previousValue, Ter);
        }

        private void FixupTip(Tip previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.PeopleType.Contains(this))
            {
                previousValue.PeopleType.Remove(this);
            }
            if (Tip != null)
            {
                if (!Tip.PeopleType.Contains(this))
                {
                    Tip.PeopleType.Add(this);
                }
                TipCode = Tip.tip_kod;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Tip", previousValue, Tip);
        }

        #endregion
    }
}
