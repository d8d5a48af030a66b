using System.Runtime.Serialization;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Состояние данных о местоположении (поле статуса и режима сообщения RMC)
    /// </summary>
    [DataContract]
    public enum StatusEnum
    {
        /// <summary>
        /// Данные недействительны (V)
        /// </summary>
        [EnumMember]
        Void,
        /// <summary>
        /// Данные действительны (A)
        /// </summary>
        [EnumMember]
        Valid,
        /// <summary>
        /// Автономный режим определения (A в поле режима)
        /// </summary>
        [EnumMember]
        GpsPositioningSystemModeFix,
        /// <summary>
        /// Дифференциальный режим (D)
        /// </summary>
        [EnumMember]
        DifferentialGpsModeFix,
        /// <summary>
        /// Ручной ввод (M)
        /// </summary>
        [EnumMember]
        ManualInput,
        /// <summary>
        /// Координаты подтверждены источником (БПЛА)
        /// </summary>
        [EnumMember]
        Verified,
        /// <summary>
        /// Координаты источником не подтверждены (БПЛА)
        /// </summary>
        [EnumMember]
        NotVerified
    }
}
