using System;
using System.Runtime.Serialization;

namespace Data.Galretia.Model.Old
{
    /// <summary>
    /// Row of the IncomingMessageLog set: the columns the model maps and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class IncomingMessageLog : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid IncomingMessageLogId { get { return _incomingMessageLogId; } set { if (_incomingMessageLogId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "IncomingMessageLogId"); _incomingMessageLogId = value; OnPropertyChanged("IncomingMessageLogId"); } } }
        private Guid _incomingMessageLogId;

        [DataMember]
        public Guid TerId { get { return _terId; } set { if (_terId != value) { _terId = value; OnPropertyChanged("TerId"); } } }
        private Guid _terId;

        [DataMember]
        public Guid IncomingMessageTypeId { get { return _incomingMessageTypeId; } set { if (_incomingMessageTypeId != value) { _incomingMessageTypeId = value; OnPropertyChanged("IncomingMessageTypeId"); } } }
        private Guid _incomingMessageTypeId;

        [DataMember]
        public DateTime Date { get { return _date; } set { if (_date != value) { _date = value; OnPropertyChanged("Date"); } } }
        private DateTime _date;

        [DataMember]
        public string Contact { get { return _contact; } set { if (_contact != value) { _contact = value; OnPropertyChanged("Contact"); } } }
        private string _contact;

        [DataMember]
        public string Description { get { return _description; } set { if (_description != value) { _description = value; OnPropertyChanged("Description"); } } }
        private string _description;

        [DataMember]
        public string Location { get { return _location; } set { if (_location != value) { _location = value; OnPropertyChanged("Location"); } } }
        private string _location;

        [DataMember]
        public string Measure { get { return _measure; } set { if (_measure != value) { _measure = value; OnPropertyChanged("Measure"); } } }
        private string _measure;

        [DataMember]
        public string Result { get { return _result; } set { if (_result != value) { _result = value; OnPropertyChanged("Result"); } } }
        private string _result;

        [DataMember]
        public string Receiver { get { return _receiver; } set { if (_receiver != value) { _receiver = value; OnPropertyChanged("Receiver"); } } }
        private string _receiver;

        [DataMember]
        public DateTime DateModify { get { return _dateModify; } set { if (_dateModify != value) { _dateModify = value; OnPropertyChanged("DateModify"); } } }
        private DateTime _dateModify;

        [DataMember]
        public Nullable<short> Number { get { return _number; } set { if (_number != value) { _number = value; OnPropertyChanged("Number"); } } }
        private Nullable<short> _number;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Type of the message (IncomingMessageTypeId); the client reads its Code.
        /// </summary>
        [DataMember]
        public IncomingMessageType Dictionaries
        {
            get { return _dictionaries; }
            set
            {
                if (!ReferenceEquals(_dictionaries, value))
                {
                    _dictionaries = value;
                    if (value != null && !IsDeserializing) IncomingMessageTypeId = value.IncomingMessageTypeId;
                    OnNavigationPropertyChanged("Dictionaries");
                }
            }
        }
        private IncomingMessageType _dictionaries;

        /// <summary>
        /// Unit the message belongs to (TerId).
        /// </summary>
        [DataMember]
        public Ter Ter
        {
            get { return _ter; }
            set
            {
                if (!ReferenceEquals(_ter, value))
                {
                    _ter = value;
                    if (value != null && !IsDeserializing) TerId = value.TerId;
                    OnNavigationPropertyChanged("Ter");
                }
            }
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
            Dictionaries = null;
            Ter = null;
        }

        #endregion
    }
}
