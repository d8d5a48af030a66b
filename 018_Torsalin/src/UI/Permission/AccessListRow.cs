/*
 * Holds the editable state of one permissions-grid row: a user group and an object type, plus a
 * create/read/update/delete flag and an AccessList value for each operation. Each setter stores
 * the new value and raises PropertyChanged with its own property name only when the value differs
 * from the stored one. The WPF bindings that display the row are then refreshed without redundant
 * events.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Data.Common.Model;

namespace Torsalin.UI.Permission {
    /// <summary>
    /// Implements INotifyPropertyChanged so that controls bound to a row update when code assigns a
    /// property, not only when the user edits it.
    /// </summary>
    public class AccessListRow : INotifyPropertyChanged {
        PropertyChangedEventHandler propertyChanged;

        UserGroup userGroup;
        string objectType;

        /// <summary>
        /// There is one AccessList value per operation. Setting one of them never touches the
        /// matching Can* flag, and setting a flag never touches the AccessList value.
        /// </summary>
        AccessList createType;
        AccessList readType;
        AccessList updateType;
        AccessList deleteType;

        bool canCreate;
        bool canRead;
        bool canUpdate;
        bool canDelete;

        /// <summary>
        /// Keeps the caller's list by reference, so any later changes the caller makes to that list
        /// show through this field.
        /// </summary>
        IList<AccessList> accessList;
        ObjectState? _prevReadState;
        ObjectState? _prevUpdateState;
        ObjectState? _prevDeleteState;
        ObjectState? _prevCreateState;

        public AccessListRow(IList<AccessList> accessList) {
            this.accessList = accessList;
        }

        /// <summary>
        /// The explicit add/remove accessors route subscriptions to the private delegate field,
        /// which is the one NotifyPropertyChanged raises.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
            add {
                propertyChanged += value;
            }
            remove {
                propertyChanged -= value;
            }
        }

        /// <summary>
        /// With no subscribers this does nothing. The string must match the property name exactly,
        /// or bound controls will not refresh.
        /// </summary>
        void NotifyPropertyChanged(string info) {
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        public UserGroup UserGroup {
            get {
                return userGroup;
            }
            set {
                // The static object.Equals compares strings and bools by value. Assigning the
                // current value, such as true to a flag that is already true, returns without
                // notifying, so a two-way binding does not get its own change echoed back.
                if (!Equals(userGroup, value)) {
                    userGroup = value;
                    NotifyPropertyChanged("UserGroup");
                }
            }
        }

        public string ObjectType {
            get {
                return objectType;
            }
            set {
                if (!Equals(objectType, value)) {
                    objectType = value;
                    NotifyPropertyChanged("ObjectType");
                }
            }
        }

        public bool CanCreate {
            get {
                return canCreate;
            }
            set {
                if (!Equals(canCreate, value)) {
                    canCreate = value;
                    NotifyPropertyChanged("CanCreate");
                }
            }
        }

        public bool CanRead {
            get {
                return canRead;
            }
            set {
                if (!Equals(canRead, value)) {
                    canRead = value;
                    NotifyPropertyChanged("CanRead");
                }
            }
        }

        public bool CanUpdate {
            get {
                return canUpdate;
            }
            set {
                if (!Equals(canUpdate, value)) {
                    canUpdate = value;
                    NotifyPropertyChanged("CanUpdate");
                }
            }
        }

        public bool CanDelete {
            get {
                return canDelete;
            }
            set {
                if (!Equals(canDelete, value)) {
                    canDelete = value;
                    NotifyPropertyChanged("CanDelete");
                }
            }
        }

        public AccessList CreateType {
            get {
                return createType;
            }
            set {
                // For AccessList values, whether a change is detected depends on how that type
                // defines Equals. With the default reference equality, a different instance
                // holding the same data still notifies.
                if (!Equals(createType, value)) {
                    createType = value;
                    NotifyPropertyChanged("CreateType");
                }
            }
        }

        public AccessList ReadType {
            get {
                return readType;
            }
            set {
                if (!Equals(readType, value)) {
                    readType = value;
                    NotifyPropertyChanged("ReadType");
                }
            }
        }

        public AccessList UpdateType {
            get {
                return updateType;
            }
            set {
                if (!Equals(updateType, value)) {
                    updateType = value;
                    NotifyPropertyChanged("UpdateType");
                }
            }
        }

        public AccessList DeleteType {
            get {
                return deleteType;
            }
            set {
                if (!Equals(deleteType, value)) {
                    deleteType = value;
                    NotifyPropertyChanged("DeleteType");
                }
            }
        }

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
