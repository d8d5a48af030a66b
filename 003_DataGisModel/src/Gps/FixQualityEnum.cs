using System.Runtime.Serialization;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Возможные значения показателя качества фиксации местоположения
    /// </summary>
    [DataContract]
    public enum FixQualityEnum
    {
        /// <summary>
        /// Недействительность данных о местоположении
        /// </summary>
        [EnumMember]
        NoFix = 0,
        /// <summary>
        /// Данные о местоположении действительны
        /// </summary>
        [EnumMember]
        GPSFix = 1,
        /// <summary>
        /// Данные о местоположении действительны(в дифференциальном режиме)
        /// </summary>
        [EnumMember]
        DGPSFix = 2
    }
}
