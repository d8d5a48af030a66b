using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the FireHazard set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class FireHazard : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid Id { get { return _id; } set { if (_id != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "Id"); _id = value; OnPropertyChanged("Id"); } } }
        private Guid _id;

        [DataMember]
        public string ExternalId { get { return _externalId; } set { if (_externalId != value) { _externalId = value; OnPropertyChanged("ExternalId"); } } }
        private string _externalId;

        [DataMember]
        public Nullable<double> Latitude { get { return _latitude; } set { if (_latitude != value) { _latitude = value; OnPropertyChanged("Latitude"); } } }
        private Nullable<double> _latitude;

        [DataMember]
        public Nullable<double> Longitude { get { return _longitude; } set { if (_longitude != value) { _longitude = value; OnPropertyChanged("Longitude"); } } }
        private Nullable<double> _longitude;

        [DataMember]
        public Nullable<DateTime> CreationDate { get { return _creationDate; } set { if (_creationDate != value) { _creationDate = value; OnPropertyChanged("CreationDate"); } } }
        private Nullable<DateTime> _creationDate;

        [DataMember]
        public string TerCode { get { return _terCode; } set { if (_terCode != value) { _terCode = value; OnPropertyChanged("TerCode"); } } }
        private string _terCode;

        [DataMember]
        public Nullable<Guid> TerId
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
        private Nullable<Guid> _terId;

        [DataMember]
        public Nullable<Guid> OkatokId
        {
            get { return _okatokId; }
            set
            {
                if (_okatokId != value)
                {
                    ChangeTracker.RecordOriginalValue("OkatokId", _okatokId);
                    if (!IsDeserializing && Okatok != null && Okatok.OkatokId != value) Okatok = null;
                    _okatokId = value;
                    OnPropertyChanged("OkatokId");
                }
            }
        }
        private Nullable<Guid> _okatokId;

        [DataMember]
        public string Description { get { return _description; } set { if (_description != value) { _description = value; OnPropertyChanged("Description"); } } }
        private string _description;

        [DataMember]
        public Nullable<bool> IsImported { get { return _isImported; } set { if (_isImported != value) { _isImported = value; OnPropertyChanged("IsImported"); } } }
        private Nullable<bool> _isImported;

        [DataMember]
        public string SmallImageUrl { get { return _smallImageUrl; } set { if (_smallImageUrl != value) { _smallImageUrl = value; OnPropertyChanged("SmallImageUrl"); } } }
        private string _smallImageUrl;

        [DataMember]
        public string ImageUrl { get { return _imageUrl; } set { if (_imageUrl != value) { _imageUrl = value; OnPropertyChanged("ImageUrl"); } } }
        private string _imageUrl;

        [DataMember]
        public string VideoUrl { get { return _videoUrl; } set { if (_videoUrl != value) { _videoUrl = value; OnPropertyChanged("VideoUrl"); } } }
        private string _videoUrl;

        [DataMember]
        public Nullable<bool> IsItkOsGotMessage { get { return _isItkOsGotMessage; } set { if (_isItkOsGotMessage != value) { _isItkOsGotMessage = value; OnPropertyChanged("IsItkOsGotMessage"); } } }
        private Nullable<bool> _isItkOsGotMessage;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Okatok Okatok
        {
            get { return _okatok; }
            set { if (!ReferenceEquals(_okatok, value)) { var previousValue = _okatok; _okatok = value; FixupOkatok(previousValue); OnNavigationPropertyChanged("Okatok"); } }
        }
        private Okatok _okatok;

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
            Okatok = null;
            Ter = null;
        }

        #endregion

        #region Association Fixup

        private void FixupOkatok(Okatok previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.FireHazard.Contains(this))
            {
                previousValue.FireHazard.Remove(this);
            }
            if (Okatok != null)
            {
                if (!Okatok.FireHazard.Contains(this))
                {
                    Okatok.FireHazard.Add(this);
                }
                OkatokId = Okatok.OkatokId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Okatok", previousValue, Okatok);
        }

        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.FireHazard.Contains(this))
            {
                previousValue.FireHazard.Remove(this);
            }
            if (Ter != null)
            {
                if (!Ter.FireHazard.Contains(this))
                {
                    Ter.FireHazard.Add(this);
                }
                TerId = Ter.TerId;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Ter", previousValue, Ter);
        }

        #endregion
    }
}
