/*
 * Holds one grid row of a user group's permissions on an object type. ObjectType,
 * ObjectTypeDescription and UserGroup raise PropertyChanged only when the new value differs. The
 * four Can flags and the four create, read, update and delete AccessList slots are plain stored
 * values that raise nothing. A bound view therefore refreshes by itself only for those three
 * properties. The four CanEdit...ACLType properties report true whatever is assigned to them.
 */
using Data.Common.Model;
using Torsalin.Common.Querying;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torsalin.UI.Permission
{
    public class GroupAccessListRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string objectTypeField;
        private string objectTypeDescriptionField;
        private UserGroup userGroupField;

        private AccessList createAccessList;
        private AccessList readAccessList;
        private AccessList updateAccessList;
        private AccessList deleteAccessList;

        private bool canCreate;
        private bool canRead;
        private bool canUpdate;
        private bool canDelete;

        private IList<AccessList> accessLists;

        /// <summary>
        /// Stores the caller's list reference, not a copy. No handler can be attached yet, so the
        /// ObjectType notification here reaches no listener.
        /// </summary>
        public GroupAccessListRow(IList<AccessList> accessLists)
        {
            this.accessLists = accessLists;
            NotifyPropertyChanged("ObjectType");
        }

        /// <summary>
        /// Raises PropertyChanged with the given name, or does nothing when there are no
        /// subscribers. The name is passed unchecked, so a misspelled name notifies a property that
        /// does not exist.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public string ObjectType
        {
            get => objectTypeField;
            set
            {
                // Comparing first means assigning the current value raises no event. For strings,
                // != compares content, so an equal string from another source is not a change.
                if (objectTypeField != value)
                {
                    objectTypeField = value;
                    NotifyPropertyChanged("ObjectType");
                }
            }
        }

        public string ObjectTypeDescription
        {
            get => objectTypeDescriptionField;
            set
            {
                if (objectTypeDescriptionField != value)
                {
                    objectTypeDescriptionField = value;
                    NotifyPropertyChanged("ObjectTypeDescription");
                }
            }
        }

        public UserGroup UserGroup
        {
            get => userGroupField;
            set
            {
                // Uses UserGroup's != operator; without an overload that is reference comparison,
                // so an equal but distinct instance still notifies.
                if (userGroupField != value)
                {
                    userGroupField = value;
                    NotifyPropertyChanged("UserGroup");
                }
            }
        }

        /// <summary>
        /// These four flags and the four access-list slots below set their fields silently. Code
        /// that changes them after binding must call NotifyPropertyChanged with the property name
        /// to refresh a view.
        /// </summary>
        public bool CanCreate
        {
            get { return canCreate; }
            set { canCreate = value; }
        }

        public bool CanRead
        {
            get => canRead;
            set => canRead = value;
        }

        public bool CanUpdate
        {
            get => canUpdate;
            set => canUpdate = value;
        }

        public bool CanDelete
        {
            get => canDelete;
            set => canDelete = value;
        }

        public AccessList CreateAccessList
        {
            get { return createAccessList; }
            set { createAccessList = value; }
        }

        public AccessList ReadAccessList
        {
            get => readAccessList;
            set => readAccessList = value;
        }

        public AccessList UpdateAccessList
        {
            get => updateAccessList;
            set => updateAccessList = value;
        }

        public AccessList DeleteAccessList
        {
            get => deleteAccessList;
            set => deleteAccessList = value;
        }

        /// <summary>
        /// Fixed at true; the empty setter lets a two-way binding assign without error or effect.
        /// </summary>
        public bool CanEditCreateACLType
        {
            get { return true; }
            set { }
        }

        public bool CanEditReadACLType
        {
            get { return true; }
            set { }
        }

        public bool CanEditUpdateACLType
        {
            get { return true; }
            set { }
        }

        public bool CanEditDeleteACLType
        {
            get { return true; }
            set { }
        }
    }
}
