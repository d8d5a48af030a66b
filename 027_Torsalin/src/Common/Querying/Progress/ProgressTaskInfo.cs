namespace Torsalin.Common.Querying.Progress
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// What the server tells a client about one of its progress tasks.
    /// </summary>
    [DataContract]
    public class ProgressTaskInfo
    {
        [DataMember]
        public Guid ClassGuid { get; set; }

        [DataMember]
        public string JobName { get; set; }

        [DataMember]
        public string FriendlyName { get; set; }

        [DataMember]
        public string ClientId { get; set; }

        [DataMember]
        public int Progress { get; set; }

        [DataMember]
        public bool IsProgressing { get; set; }

        [DataMember]
        public bool IsCancelling { get; set; }
    }
}
