using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace Priravo.Calculation.Services
{
    /// <summary>
    /// Weather entered by hand: temperature, dew point and wind are the Last* values set by the
    /// user, whatever the date, territory and station; precipitation is not entered and reads 0.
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
        /// The Last* values are the hand-entered readings that the Get methods return; they are
        /// serialized with the request.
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
            temperature = LastTemperature;
            return temperature;
        }

        public double GetDewpoint(DateTime dateTime, string territoryId, string meteostationId)
        {
            dewpoint = LastDewpoint;
            return dewpoint;
        }

        public double GetPrecipitation(DateTime dateTime, string territoryId, string meteostationId)
        {
            return 0;
        }

        public double GetWindSpeed(DateTime dateTime, string territoryId, string meteostationId)
        {
            windSpeed = LastWindSpeed;
            return windSpeed;
        }

        public double GetWindAngle(DateTime dateTime, string territoryId, string meteostationId)
        {
            windAngle = LastWindAngle;
            return windAngle;
        }
    }
}
