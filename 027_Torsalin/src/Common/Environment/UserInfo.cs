using System;
using System.Runtime.Serialization;

namespace Torsalin.Common.Environment
{
    /// <summary>
    /// Who calls the context data service and from where; the client context sends it with every
    /// call.
    /// </summary>
    [DataContract]
    [Serializable]
    public class UserInfo
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string LocalComputer { get; set; }

        [DataMember]
        public string OperatingSystem { get; set; }

        [DataMember]
        public string IP { get; set; }

        [DataMember]
        public string NetworkAdapter { get; set; }
    }
}
