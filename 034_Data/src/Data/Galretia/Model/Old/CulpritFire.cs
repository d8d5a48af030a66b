using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the CulpritFire set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class CulpritFire : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid CulpritFireId { get { return _culpritFireId; } set { if (_culpritFireId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "CulpritFireId"); _culpritFireId = value; OnPropertyChanged("CulpritFireId"); } } }
        private Guid _culpritFireId;

        [DataMember]
        public string FireId { get { return _fireId; } set { if (_fireId != value) { _fireId = value; OnPropertyChanged("FireId"); } } }
        private string _fireId;

        [DataMember]
        public Nullable<decimal> DeedNumber { get { return _deedNumber; } set { if (_deedNumber != value) { _deedNumber = value; OnPropertyChanged("DeedNumber"); } } }
        private Nullable<decimal> _deedNumber;

        [DataMember]
        public Nullable<DateTime> DeedDate { get { return _deedDate; } set { if (_deedDate != value) { _deedDate = value; OnPropertyChanged("DeedDate"); } } }
        private Nullable<DateTime> _deedDate;

        [DataMember]
        public Nullable<decimal> CriminalProceedingsNumber { get { return _criminalProceedingsNumber; } set { if (_criminalProceedingsNumber != value) { _criminalProceedingsNumber = value; OnPropertyChanged("CriminalProceedingsNumber"); } } }
        private Nullable<decimal> _criminalProceedingsNumber;

        [DataMember]
        public Nullable<DateTime> CriminalProceedingsDate { get { return _criminalProceedingsDate; } set { if (_criminalProceedingsDate != value) { _criminalProceedingsDate = value; OnPropertyChanged("CriminalProceedingsDate"); } } }
        private Nullable<DateTime> _criminalProceedingsDate;

        [DataMember]
        public Nullable<decimal> CriminalProceedingsParagraph { get { return _criminalProceedingsParagraph; } set { if (_criminalProceedingsParagraph != value) { _criminalProceedingsParagraph = value; OnPropertyChanged("CriminalProceedingsParagraph"); } } }
        private Nullable<decimal> _criminalProceedingsParagraph;

        [DataMember]
        public Nullable<decimal> AppealDocumentNumber { get { return _appealDocumentNumber; } set { if (_appealDocumentNumber != value) { _appealDocumentNumber = value; OnPropertyChanged("AppealDocumentNumber"); } } }
        private Nullable<decimal> _appealDocumentNumber;

        [DataMember]
        public Nullable<DateTime> AppealDocumentDate { get { return _appealDocumentDate; } set { if (_appealDocumentDate != value) { _appealDocumentDate = value; OnPropertyChanged("AppealDocumentDate"); } } }
        private Nullable<DateTime> _appealDocumentDate;

        [DataMember]
        public Nullable<decimal> RecoveryOfDamages { get { return _recoveryOfDamages; } set { if (_recoveryOfDamages != value) { _recoveryOfDamages = value; OnPropertyChanged("RecoveryOfDamages"); } } }
        private Nullable<decimal> _recoveryOfDamages;

        [DataMember]
        public Nullable<decimal> CriminalCaseNumber { get { return _criminalCaseNumber; } set { if (_criminalCaseNumber != value) { _criminalCaseNumber = value; OnPropertyChanged("CriminalCaseNumber"); } } }
        private Nullable<decimal> _criminalCaseNumber;

        [DataMember]
        public Nullable<DateTime> CriminalCaseDate { get { return _criminalCaseDate; } set { if (_criminalCaseDate != value) { _criminalCaseDate = value; OnPropertyChanged("CriminalCaseDate"); } } }
        private Nullable<DateTime> _criminalCaseDate;

        [DataMember]
        public Nullable<decimal> PaymentOfDamages { get { return _paymentOfDamages; } set { if (_paymentOfDamages != value) { _paymentOfDamages = value; OnPropertyChanged("PaymentOfDamages"); } } }
        private Nullable<decimal> _paymentOfDamages;

        [DataMember]
        public Nullable<decimal> AboutCulprit { get { return _aboutCulprit; } set { if (_aboutCulprit != value) { _aboutCulprit = value; OnPropertyChanged("AboutCulprit"); } } }
        private Nullable<decimal> _aboutCulprit;

        [DataMember]
        public Nullable<decimal> ProtocolAdminResponsibilityNumber { get { return _protocolAdminResponsibilityNumber; } set { if (_protocolAdminResponsibilityNumber != value) { _protocolAdminResponsibilityNumber = value; OnPropertyChanged("ProtocolAdminResponsibilityNumber"); } } }
        private Nullable<decimal> _protocolAdminResponsibilityNumber;

        [DataMember]
        public Nullable<DateTime> ProtocolAdminResponsibilityDate { get { return _protocolAdminResponsibilityDate; } set { if (_protocolAdminResponsibilityDate != value) { _protocolAdminResponsibilityDate = value; OnPropertyChanged("ProtocolAdminResponsibilityDate"); } } }
        private Nullable<DateTime> _protocolAdminResponsibilityDate;

        [DataMember]
        public Nullable<bool> IsCriminalProceedings { get { return _isCriminalProceedings; } set { if (_isCriminalProceedings != value) { _isCriminalProceedings = value; OnPropertyChanged("IsCriminalProceedings"); } } }
        private Nullable<bool> _isCriminalProceedings;

        [DataMember]
        public Nullable<decimal> AdminResponsibilityRecoveryOfDamages { get { return _adminResponsibilityRecoveryOfDamages; } set { if (_adminResponsibilityRecoveryOfDamages != value) { _adminResponsibilityRecoveryOfDamages = value; OnPropertyChanged("AdminResponsibilityRecoveryOfDamages"); } } }
        private Nullable<decimal> _adminResponsibilityRecoveryOfDamages;

        [DataMember]
        public Nullable<decimal> AdminResponsibilityPaymentOfDamages { get { return _adminResponsibilityPaymentOfDamages; } set { if (_adminResponsibilityPaymentOfDamages != value) { _adminResponsibilityPaymentOfDamages = value; OnPropertyChanged("AdminResponsibilityPaymentOfDamages"); } } }
        private Nullable<decimal> _adminResponsibilityPaymentOfDamages;

        [DataMember]
        public Nullable<decimal> AdminResponsibilityAboutCulprit { get { return _adminResponsibilityAboutCulprit; } set { if (_adminResponsibilityAboutCulprit != value) { _adminResponsibilityAboutCulprit = value; OnPropertyChanged("AdminResponsibilityAboutCulprit"); } } }
        private Nullable<decimal> _adminResponsibilityAboutCulprit;

        #endregion

        #region Navigation Properties

        [DataMember]
        public Fires Fires
        {
            get { return _fires; }
            set { if (!ReferenceEquals(_fires, value)) { var previousValue = _fires; _fires = value; FixupFires(previousValue); OnNavigationPropertyChanged("Fires"); } }
        }
        private Fires _fires;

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
            Fires = null;
        }

        #endregion

        #region Association Fixup

        private void FixupFires(Fires previousValue)
        {
            if (IsDeserializing) return;
            if (previousValue != null && previousValue.CulpritFire.Contains(this))
            {
                previousValue.CulpritFire.Remove(this);
            }
            if (Fires != null)
            {
                if (!Fires.CulpritFire.Contains(this))
                {
                    Fires.CulpritFire.Add(this);
                }
                FireId = Fires.id;
            }
            ObjectWithChangeTrackerExtensions.RecordReferenceChange(this, "Fires", previousValue, Fires);
        }

        #endregion
    }
}
