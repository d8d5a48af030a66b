using System.Runtime.Serialization;

namespace Priravo.Common.Linking.Model
{
    /// <summary>
    /// Непрочитанная входящая запись очереди: таблица и ключ принятого объекта
    /// </summary>
    [DataContract]
    public class UnreadDataModel
    {
        [DataMember]
        public string TableName { get; set; }
        [DataMember]
        public string KeyId { get; set; }
        [DataMember]
        public string QueueId { get; set; }
    }
}
