using System.Runtime.Serialization;

namespace Priravo.Calculation.Model
{
    /// <summary>
    /// Serializable defaults for a stand description; nullable members stay null when there is no
    /// data, unless the constructor is asked to fill them with the GetDefault* values.
    /// </summary>
    [DataContract]
    public class DefaultTaxationDescription
    {
        /// <summary>
        /// Null means completeness is unknown; GetDefaultCompleteness returns 0 rather than null.
        /// </summary>
        [DataMember]
        public double? Completeness{ get; set; }

        /// <summary>
        /// Not nullable, so an unset value reads as 0, the same as GetDefaultKfComposition.
        /// </summary>
        [DataMember]
        public int KfComposition { get; set; }

        /// <summary>
        /// Null unless assigned, which matches GetDefaultMrCompositionString.
        /// </summary>
        [DataMember]
        public string MrCompositionString { get; set; }

        [DataMember]
        public string Tiplesa { get; set; }

        /// <summary>
        /// Null means unknown age; GetDefaultAge returns 0.
        /// </summary>
        [DataMember]
        public double? Age { get; set; }

        /// <summary>
        /// Null means unknown height; GetDefaultAverageHeight returns 0.
        /// </summary>
        [DataMember]
        public double? AverageHeight { get; set; }

        [DataMember]
        public string WeatherTerritoryId { get; set; }

        [DataMember]
        public string WeatherMeteostationId { get; set; }

        /// <summary>
        /// Заполнить состав и полноту штатно
        /// </summary>
        /// <param name="fillDefaultValues">
        /// заполнять значениями по умолчанию если нет данных или оставить пустыми
        /// </param>
        public DefaultTaxationDescription(bool fillDefaultValues = false)
        {
            if (!fillDefaultValues)
                return;

            Completeness = GetDefaultCompleteness();
            KfComposition = GetDefaultKfComposition();
            MrCompositionString = GetDefaultMrCompositionString();
            Tiplesa = GetDefaultTiplesa();
            Age = GetDefaultAge();
            AverageHeight = GetDefaultAverageHeight();
            WeatherTerritoryId = GetDefaultWeatherTerritoryId();
            WeatherMeteostationId = GetDefaultWeatherMeteostationId();
        }

        /// <summary>
        /// Коэффициент состава по умолчанию
        /// </summary>
        /// <returns></returns>
        public static int GetDefaultKfComposition()
        {
            // Callers cannot tell this value from an unset KfComposition.
            return 0;
        }

        /// <summary>
        /// Состав по умолчанию
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultMrCompositionString()
        {
            // default(string) is null, so this matches an unset MrCompositionString.
            return default(string);
        }

        /// <summary>
        /// Полнота по умолчанию
        /// </summary>
        /// <returns></returns>
        public static double GetDefaultCompleteness()
        {
            return 0;
        }

        /// <summary>
        /// Возраст по умолчанию
        /// </summary>
        /// <returns></returns>
        public static double GetDefaultAge()
        {
            return 0;
        }

        /// <summary>
        /// Высота по умолчанию
        /// </summary>
        /// <returns></returns>
        public static double GetDefaultAverageHeight()
        {
            return 0;
        }

        /// <summary>
        /// Идентификатор района погоды по умолчанию
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultWeatherTerritoryId()
        {
            // Null, like an unset WeatherTerritoryId.
            return null;
        }

        /// <summary>
        /// Идентификатор метеостанции по умолчанию
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultWeatherMeteostationId()
        {
            return null;
        }

        /// <summary>
        /// Идентификатор типа леса по умолчанию
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultTiplesa()
        {
            return null;
        }
    }
}
