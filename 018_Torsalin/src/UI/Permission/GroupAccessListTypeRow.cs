/*
 * Represents one grid row mapping an object type and a user group to access-list types.
 * ObjectType, ObjectTypeDescription, UserGroup, IsRightToObject and the four operation types raise
 * PropertyChanged only when the new value differs. Assigning a different PatternObject looks up
 * the CREATE, READ, UPDATE and DELETE entries in the list given to the constructor. It then
 * assigns them to the four type properties, which notify in turn. That list must be non-null and
 * hold exactly one entry per name before PatternObject is set.
 */
using Data.Common.Model;
using Torsalin.Common.Querying;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Torsalin.UI.Permission
{
    public class GroupAccessListTypeRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string objectTypeField;
        private string objectTypeDescriptionField;
        private UserGroup userGroupField;

        /// <summary>
        /// Тип объекто управления
        /// </summary>
        private object patternObjectField;

        private AccessListType createType;
        private AccessListType readType;
        private AccessListType updateType;
        private AccessListType deleteType;

        /// <summary>
        /// Lookup source for the PatternObject setter. It is kept by reference, so changes the
        /// caller makes to the list are seen at the next lookup.
        /// </summary>
        private IList<AccessListType> accessListTypes;

        private bool isRightToObjectField;

        /// <summary>
        /// Keeps the given list as is. PropertyChanged has no handlers yet, so this notification
        /// raises nothing.
        /// </summary>
        public GroupAccessListTypeRow(IList<AccessListType> accessListTypes)
        {
            this.accessListTypes = accessListTypes;
            NotifyPropertyChanged("ObjectType");
        }

        public void NotifyPropertyChanged(String info)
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
                if (userGroupField != value)
                {
                    userGroupField = value;
                    NotifyPropertyChanged("UserGroup");
                }
            }
        }

        public Object PatternObject
        {
            get { return patternObjectField; }
            set
            {
                // The field is typed object, so != compares references. Assigning an equal but
                // distinct instance reruns all four lookups, while reassigning the same instance
                // skips them.
                if (this.patternObjectField != value)
                {
                    patternObjectField = value;
                    // Single throws if no entry or more than one entry has the name, and throws if
                    // the list is null. The field is assigned before the lookups, so a throw
                    // leaves PatternObject changed and only the earlier types updated. Example: a
                    // list with two READ entries sets CreateType, then fails at ReadType, leaving
                    // ReadType, UpdateType and DeleteType as they were.
                    CreateType = accessListTypes.Single(p => p.TypeName == "CREATE");
                    ReadType = accessListTypes.Single(p => p.TypeName == "READ");
                    UpdateType = accessListTypes.Single(p => p.TypeName == "UPDATE");
                    DeleteType = accessListTypes.Single(p => p.TypeName == "DELETE");
                }
            }
        }

        /// <summary>
        /// Constant true with no setter, so bindings can only read these.
        /// </summary>
        public bool CanAddPattern => true;
        public bool CanEditPattern => true;
        public bool CanDeletePattern => true;

        /// <summary>
        /// Only CreateACLType can be assigned, and only from the same assembly. The other three
        /// have neither a setter nor an initializer, so they keep ACLType's default value.
        /// </summary>
        public ACLType CreateACLType { get; internal set; }
        public ACLType ReadACLType { get; }
        public ACLType UpdateACLType { get; }
        public ACLType DeleteACLType { get; }

        public AccessListType CreateType
        {
            get => createType;
            set
            {
                // When a repeated PatternObject assignment finds the same entry objects, this
                // comparison suppresses the event.
                if (createType != value)
                {
                    createType = value;
                    NotifyPropertyChanged("CreateType");
                }
            }
        }

        public AccessListType ReadType
        {
            get => readType;
            set
            {
                if (readType != value)
                {
                    readType = value;
                    NotifyPropertyChanged("ReadType");
                }
            }
        }

        public AccessListType UpdateType
        {
            get => updateType;
            set
            {
                if (updateType != value)
                {
                    updateType = value;
                    NotifyPropertyChanged("UpdateType");
                }
            }
        }

        public AccessListType DeleteType
        {
            get => deleteType;
            set
            {
                if (deleteType != value)
                {
                    deleteType = value;
                    NotifyPropertyChanged("DeleteType");
                }
            }
        }

        /// <summary>
        /// Разрешен ли доступ к объекту
        /// </summary>
        public bool IsRightToObject
        {
            get => isRightToObjectField;
            set
            {
                // bool compares by value, so setting the current value again raises nothing.
                if (isRightToObjectField != value)
                {
                    isRightToObjectField = value;
                    NotifyPropertyChanged("IsRightToObject");
                }
            }
        }
    }
}
