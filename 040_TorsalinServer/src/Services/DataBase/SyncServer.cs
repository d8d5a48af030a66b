/*
 * Describes one server to synchronize with: its name, host, login and password, plus the SyncTable
 * entries to sync there. DataContract and DataMember let DataContractSerializer write and read
 * every property, including Password and the nested tables.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Torsalin.Common;

using Torsalin.MetaData.Interfaces;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;

namespace Torsalin.Server.Services.DataBase
{
    [DataContract]
    public class SyncServer
    {
        private String syncServerName;
        private String host;
        private String login;
        private String password;
        private IList<SyncTable> syncTables;
        [DataMember]
        public String Name
        {
            get { return syncServerName; }
            set { syncServerName = value; }
        }
        [DataMember]
        public String Host
        {
            get { return host; }
            set { host = value; }
        }
        [DataMember]
        public String Login
        {
            get { return login; }
            set { login = value; }
        }
        [DataMember]
        public String Password
        {
            get { return password; }
            set { password = value;}
        }
        [DataMember]
        public IList<SyncTable> SyncTables
        {
            get { return syncTables; }
            // The internal setter lets only this assembly replace the list; other code can still
            // add or remove tables through the getter, and the list stays null until set.
            internal set { syncTables = value; }
        }
    }
}
