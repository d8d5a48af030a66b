/*
 * Reports the outcome of analysing one table for synchronization: the table name, the keys of
 * changed entities and the last sync time, exposed as a data contract.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.ServiceModel.Web;

namespace Torsalin.Common.DataBase
{
    [RegisterAsKnownType]
    [DataContract]
    public class SyncTableAnalyseResult
    {
        string name;
        List<EntityKey> changedList;
        DateTime lastSyncDateTime;

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public List<EntityKey> ChangedElements
        {
            get { return changedList; }
            // Only this assembly can replace the list through the setter, but any caller holding
            // the returned list can still add or remove keys.
            internal set { changedList = value; }
        }

        [DataMember]
        public DateTime LastSyncDateTime
        {
            get { return lastSyncDateTime; }
            set { lastSyncDateTime = value; }
        }

    }
}
