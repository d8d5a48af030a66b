/*
 * Holds one user's account and name fields as a bindable model. Each setter stores its value and
 * then raises PropertyChanged with the property's name. The constructor assigns every field
 * through these setters, so the object is complete as soon as it is built. The setters do not
 * compare values, so the event is raised even when a value is set to what it already was.
 */
using System;
using System.ComponentModel;
using Torsalin.UI.WPF.Annotations;

namespace Torsalin.Forms.Permission.Model
{
    internal class UserModel : INotifyPropertyChanged
    {
        private Guid _userId;
        private string _login;
        private int _userRoleId;
        private Guid? _userGroupId;
        private bool _active;
        private string _description;
        private string _firstName;
        private string _middleName;
        private string _lastName;
        private string _email;

        public Guid UserId
        {
            get { return _userId; }
            set
            {
                _userId = value;
                // Each setter passes its property name as a literal string. The string must match
                // the property name exactly, or bound views will not refresh that property.
                OnPropertyChanged("UserId");
            }
        }
        public String Login
        {
            get
            {
                return _login;
            }
            set
            {
                _login = value;
                OnPropertyChanged("Login");
            }
        }
        public Int32 UserRoleId
        {
            get
            {
                return _userRoleId;
            }
            set
            {
                _userRoleId = value;
                OnPropertyChanged("UserRoleId");
            }
        }
        /// <summary>
        /// Unlike UserId, this value may be null, and null is stored and announced like any other
        /// value.
        /// </summary>
        public Guid? UserGroupId
        {
            get
            {
                return _userGroupId;
            }
            set
            {
                _userGroupId = value;
                OnPropertyChanged("UserGroupId");
            }

        }
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
                OnPropertyChanged("Active");
            }

        }
        public String Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }
        public String FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                _firstName = value;
                OnPropertyChanged("FirstName");
            }
        }
        public String MiddleName
        {
            get
            {
                return _middleName;
            }
            set
            {
                _middleName = value;
                OnPropertyChanged("MiddleName");
            }
        }
        public String LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                _lastName = value;
                OnPropertyChanged("LastName");
            }
        }
        public String Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        /// <summary>
        /// Every assignment goes through a setter and so calls OnPropertyChanged. No handler can be
        /// attached during construction, so the null check there suppresses all ten notifications.
        /// </summary>
        public UserModel(Guid userId, String login, int userRoleId, Guid? userGroupId, bool active, String description, String firstName, String middleName, String lastName, String email)
        {
            UserId = userId;
            Login = login;
            UserRoleId = userRoleId;
            UserGroupId = userGroupId;
            Active = active;
            Description = description;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            Email = email;
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means that a handler removed on another thread
            // between the check and the call cannot cause a null reference.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// This is a field-like event, so it stays null until a binding or some other listener
        /// subscribes to it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
