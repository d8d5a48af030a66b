using System.Runtime.Serialization;

namespace Priravo.Common.Linking.Model
{
    /// <summary>
    /// Канал абонента, передаваемый клиенту при авторизации
    /// </summary>
    [DataContract]
    public class LinkingChannel
    {
        [DataMember]
        public int ChannelId { get; set; }
        [DataMember]
        public char ChannelType { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool ShowForUser { get; set; }
        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
