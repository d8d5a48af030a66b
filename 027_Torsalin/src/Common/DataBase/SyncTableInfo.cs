/*
 * Describes one table's synchronization state: its name, the last sync date, the last data
 * modification date and a list of changed elements, exposed as a data contract.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Web;
using System.Runtime.Serialization;

namespace Torsalin.Common.DataBase
{
    [RegisterAsKnownType]
    [DataContract]
    public class SyncTableInfo
    {
        string name;
        DateTime lastSyncDate;
        DateTime lastModifyDataDate;
        /// <summary>
        /// Elements are typed as object, so each runtime type put here must be known to the data
        /// contract serializer for serialization to succeed.
        /// </summary>
        List<object> changedList;

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        [DataMember]
        public DateTime LastSyncDate
        {
            get { return lastSyncDate; }
            set { lastSyncDate = value; }
        }
        [DataMember]
        public DateTime LastModifyDataDate
        {
            get { return lastModifyDataDate; }
            set { lastModifyDataDate = value; }
        }
        [DataMember]
        public List<object> ChangedElements
        {
            get { return changedList; }
            // Only this assembly can swap the list, but callers can still change the contents of
            // the list they get back.
            internal set { changedList = value; }
        }
    }
}
