using System.Collections.Generic;
using System.ComponentModel;
using Data.Common.Model;

namespace Torsalin.UI.Permission {
    /// <summary>
    /// One row of the access grid: a user group paired with its create, read, update and delete
    /// rights on one object type.
    /// </summary>
    public class AccessListRow : INotifyPropertyChanged {
        PropertyChangedEventHandler propertyChanged;

        UserGroup userGroup;
        string objectType;

        AccessList createType;
        AccessList readType;
        AccessList updateType;
        AccessList deleteType;

        bool canCreate;
        bool canRead;
        bool canUpdate;
        bool canDelete;

        IList<AccessList> accessList;
        /// <summary>
        /// Nullable, so a state that was never recorded stays distinct from any actual ObjectState
        /// value.
        /// </summary>
        ObjectState? _prevReadState;
        ObjectState? _prevUpdateState;
        ObjectState? _prevDeleteState;
        ObjectState? _prevCreateState;

        /// <summary>
        /// Keeps the caller's list reference; the row does not make its own copy.
        /// </summary>
        public AccessListRow(IList<AccessList> accessList) {
            this.accessList = accessList;
        }

        public event PropertyChangedEventHandler PropertyChanged {
            add {
            }
            remove {
            }
        }

        void NotifyPropertyChanged(string info) {
        }

        public UserGroup UserGroup {
            get {
                return null;
            }
            set {
            }
        }

        public string ObjectType {
            get {
                return null;
            }
            set {
            }
        }

        public bool CanCreate {
            get {
                return true;
            }
            set {
            }
        }

        public bool CanRead {
            get {
                return true;
            }
            set {
            }
        }

        public bool CanUpdate {
            get {
                return true;
            }
            set {
            }
        }

        public bool CanDelete {
            get {
                return true;
            }
            set {
            }
        }

        public AccessList CreateType {
            get {
                return null;
            }
            set {
            }
        }

        public AccessList ReadType {
            get {
                return null;
            }
            set {
            }
        }

        public AccessList UpdateType {
            get {
                return null;
            }
            set {
            }
        }

        public AccessList DeleteType {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// The four CanEdit...ACLType flags match the four rights one to one, so a change to one
        /// right must be made to all four alike.
        /// </summary>
        public bool CanEditCreateACLType {
            get {
                return true;
            }
            set {
            }
        }

        public bool CanEditReadACLType {
            get {
                return true;
            }
            set {
            }
        }

        public bool CanEditUpdateACLType {
            get {
                return true;
            }
            set {
            }
        }

        public bool CanEditDeleteACLType {
            get {
                return true;
            }
            set {
            }
        }
    }
}
