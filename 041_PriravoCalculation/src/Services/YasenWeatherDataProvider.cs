/*
 * Weather provider for IWeatherDataProvider whose query methods ignore the date, territory and
 * meteostation arguments and each return 0. The Last values are separate stored properties. None
 * of the Get methods reads or writes them, so they hold only what a caller assigns, and 0 by
 * default.
 */
using System;
using System.Linq.Expressions;

namespace Priravo.Calculation.Services
{
    public class YasenWeatherDataProvider : IWeatherDataProvider
    {
        private double _lastTemperature;
        private double _lastDewpoint;
        private double _lastWindSpeed;
        private double _lastWindAngle;

        /// <summary>
        /// Returns 0 for any date and ids, null ids included; the four methods below behave the
        /// same way.
        /// </summary>
        public double GetTemperature(DateTime dateTime, string territoryId, string meteostationId)
        {
            return 0d;
        }

        public double GetDewpoint(DateTime dateTime, string territoryId, string meteostationId)
        {
            return 0d;
        }

        public double GetPrecipitation(DateTime dateTime, string territoryId, string meteostationId)
        {
            return 0d;
        }

        public double GetWindSpeed(DateTime dateTime, string territoryId, string meteostationId)
        {
            return 0d;
        }

        public double GetWindAngle(DateTime dateTime, string territoryId, string meteostationId)
        {
            return 0d;
        }

        /// <summary>
        /// Plain backing-field accessor; the other three Last properties follow the same pattern.
        /// </summary>
        public double LastTemperature
        {
            get { return _lastTemperature; }
            set { _lastTemperature = value; }
        }

        public double LastDewpoint
        {
            get { return _lastDewpoint; }
            set { _lastDewpoint = value; }
        }

        public double LastWindSpeed
        {
            get { return _lastWindSpeed; }
            set { _lastWindSpeed = value; }
        }

        public double LastWindAngle
        {
            get { return _lastWindAngle; }
            set { _lastWindAngle = value; }
        }
    }
}
