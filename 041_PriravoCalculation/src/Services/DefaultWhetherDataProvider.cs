using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace Priravo.Calculation.Services
{
    /// <summary>
    /// Every reading here is a fixed zero, and the date, territory and station arguments are
    /// ignored. Use it where no weather source is configured.
    /// </summary>
    [DataContract]
    public class DefaultWhetherDataProvider : IWeatherDataProvider
    {
        double temperature;
        double dewpoint;
        double precipitation;
        double windSpeed;
        double windAngle;

        /// <summary>
        /// The Last* values and MaxDayWhenGoPrecipitation are only stored and serialized. No Get
        /// method here ever writes to them.
        /// </summary>
        [DataMember]
        public double LastTemperature { get; set; }

        [DataMember]
        public double LastDewpoint { get; set; }

        [DataMember]
        public double MaxDayWhenGoPrecipitation { get; set; }

        [DataMember]
        public double LastWindSpeed { get; set; }

        [DataMember]
        public double LastWindAngle { get; set; }

        int dayWhenGoPrecipitation;

        public DefaultWhetherDataProvider()
        {
        }

        public double GetTemperature(DateTime dateTime, string territoryId, string meteostationId)
        {
            // The same zero is returned for every date, territory and station.
            return 0;
        }

        public double GetDewpoint(DateTime dateTime, string territoryId, string meteostationId)
        {
            return 0;
        }

        public double GetPrecipitation(DateTime dateTime, string territoryId, string meteostationId)
        {
            return 0;
        }

        public double GetWindSpeed(DateTime dateTime, string territoryId, string meteostationId)
        {
            return 0;
        }

        public double GetWindAngle(DateTime dateTime, string territoryId, string meteostationId)
        {
            return 0;
        }
    }
}
