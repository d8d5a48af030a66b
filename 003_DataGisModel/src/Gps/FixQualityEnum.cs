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
        NoFix = 0,
        /// <summary>
        /// Данные о местоположении действительны
        /// </summary>
        GPSFix = 1,
        /// <summary>
        /// Данные о местоположении действительны(в дифференциальном режиме)
        /// </summary>
        DGPSFix = 2
    }
}
