using System.Runtime.Serialization;

namespace Data.Dongle.Model
{
    /// <summary>
    /// Stored record of a protection key: its id and the raw bytes read from it.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DongleData
    {
        /// <summary>
        /// Журнал работы с ключами (SqlHelper ключей).
        /// </summary>
        public static DongleLog _log = new DongleLog();

        [DataMember]
        public string DongleDataId { get; set; }

        [DataMember]
        public byte[] Data { get; set; }
    }
}
