using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Data.GalnoLin.Model.Old
{
    /// <summary>
    /// Row of the User set: the columns of its Galretia twin User1 or User and the links its callers use.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class User : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [DataMember]
        public Guid UserId { get { return _userId; } set { if (_userId != value) { ObjectWithChangeTrackerExtensions.CheckKeyChange(this, "UserId"); _userId = value; OnPropertyChanged("UserId"); } } }
        private Guid _userId;

        [DataMember]
        public string Login { get { return _login; } set { if (_login != value) { _login = value; OnPropertyChanged("Login"); } } }
        private string _login;

        [DataMember]
        public string Description { get { return _description; } set { if (_description != value) { _description = value; OnPropertyChanged("Description"); } } }
        private string _description;

        [DataMember]
        public string Password { get { return _password; } set { if (_password != value) { _password = value; OnPropertyChanged("Password"); } } }
        private string _password;

        [DataMember]
        public bool Active { get { return _active; } set { if (_active != value) { _active = value; OnPropertyChanged("Active"); } } }
        private bool _active;

        [DataMember]
        public Guid UserRoleId { get { return _userRoleId; } set { if (_userRoleId != value) { _userRoleId = value; OnPropertyChanged("UserRoleId"); } } }
        private Guid _userRoleId;

        [DataMember]
        public Guid PersonId { get { return _personId; } set { if (_personId != value) { _personId = value; OnPropertyChanged("PersonId"); } } }
        private Guid _personId;

        [DataMember]
        public string FirstName { get { return _firstName; } set { if (_firstName != value) { _firstName = value; OnPropertyChanged("FirstName"); } } }
        private string _firstName;

        [DataMember]
        public string MiddleName { get { return _middleName; } set { if (_middleName != value) { _middleName = value; OnPropertyChanged("MiddleName"); } } }
        private string _middleName;

        [DataMember]
        public string LastName { get { return _lastName; } set { if (_lastName != value) { _lastName = value; OnPropertyChanged("LastName"); } } }
        private string _lastName;

        [DataMember]
        public string Email { get { return _email; } set { if (_email != value) { _email = value; OnPropertyChanged("Email"); } } }
        private string _email;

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
