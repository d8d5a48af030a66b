/*
 * Represents one row of a permission list for a single object type. The row holds the type's name
 * and description, and for each of the create, read, update and delete actions both an ACLType and
 * an AccessListType value, all as independent get/set properties.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Torsalin.Common.Querying;
using Data.Common.Model;

namespace Torsalin.UI.Permission
{
    public class AccessActionTypeListRow : INotifyPropertyChanged
    {
        private PropertyChangedEventHandler propertyChanged;
        private string objectType;
        private string objectTypeDescription;
        private AccessListType createType;
        private AccessListType readType;
        private AccessListType updateType;
        private AccessListType deleteType;
        private IList<AccessListType> accessListTypes;

        public AccessActionTypeListRow(IList<AccessListType> accessListTypes)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        public void NotifyPropertyChanged(string info)
        {
        }

        public string ObjectType { get; set; }
        public string ObjectTypeDescription { get; set; }

        /// <summary>
        /// The four ACLType properties sit side by side, one per action, so each action's setting
        /// is read and written on its own.
        /// </summary>
        public ACLType CreateACLType { get; set; }
        public ACLType ReadACLType { get; set; }
        public ACLType UpdateACLType { get; set; }
        public ACLType DeleteACLType { get; set; }

        /// <summary>
        /// The same per-action pattern holds for the AccessListType properties.
        /// </summary>
        public AccessListType CreateType { get; set; }
        public AccessListType ReadType { get; set; }
        public AccessListType UpdateType { get; set; }
        public AccessListType DeleteType { get; set; }
    }
}
