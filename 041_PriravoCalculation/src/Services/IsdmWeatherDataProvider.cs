/*
 * Supplies air temperature, dewpoint, precipitation, wind speed and wind direction for a
 * territory, a meteostation and a moment, read from "meteodata" XML elements fetched over HTTP
 * from the configured server. Temperature, dewpoint and precipitation first look in a
 * per-territory cache of parsed records. On a miss they fetch the requested day's records, replace
 * that territory's cache and look again. Wind values are fetched on every call and bypass the
 * cache. A value is taken only from a record of the requested station whose time equals the
 * requested moment exactly; otherwise most quantities return the last value given for them, and
 * precipitation returns 0. All calls on an instance share the cache and these last values, so
 * results depend on the order of calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Xml.Linq;
using Priravo.Gis.BL.Algorithms;
using System.Net.Security;
using System.Globalization;
using Priravo.Gis.BL.Exceptions;

namespace Priravo.Calculation.Services
{
    /// <summary>
    /// Поставщик данных о погоде
    /// </summary>
    public class IsdmWeatherDataProvider: IWeatherDataProvider
    {
        /// <summary>
        /// Each last* field holds the value most recently returned for its quantity and is the
        /// fallback when no record matches the requested moment exactly; they start at 0, so a
        /// first call with no match returns 0.
        /// </summary>
        private double lastTemperature;
        private double lastDewpoint;
        private double lastWindSpeed;
        private double lastWindAngle;
        private readonly string address;

        /// <summary>
        /// Keyed only by territory id; each fetch replaces the whole list for that territory with
        /// one calendar day's records in ascending time, so records of another day or another
        /// Hourly flag are dropped.
        /// </summary>
        private readonly Dictionary<string, List<WeatherData>> parsedData;

        /// <summary>
        /// Holds the most recent wind values under the keys "WindSpeed" and "WindAngle"; both wind
        /// methods share it and nothing removes entries.
        /// </summary>
        private readonly Dictionary<string, object> requestedData;        
                

        public IsdmWeatherDataProvider(string address)
        {                        
            // A null or empty address is rejected here, so every request URL built later starts
            // with a non-empty server address.
            if (string.IsNullOrEmpty(address))
            {
                throw new ArgumentException("Адрес сервера не указан.");
            }

            this.address = address;

            this.parsedData = new Dictionary<string, List<WeatherData>>();

            this.requestedData = new Dictionary<string, object>();
        }


        #region Интерфейс IWeatherDataProvider

        /// <summary>
        /// Each public getter forwards to a private method; a call may go to the network and may
        /// change the cache or the last-value fields shared by the instance.
        /// </summary>
        public double GetTemperature(DateTime dateTime, string territoryId, string meteostationId)
        {            
            return GetTemperatureValue(dateTime, territoryId, meteostationId);
        }

        public double GetDewpoint(DateTime dateTime, string territoryId, string meteostationId)
        {
            return GetDewpointValue(dateTime, territoryId, meteostationId);
        }

        public double GetPrecipitation(DateTime dateTime, string territoryId, string meteostationId)
        {            
            return GetPrecipitationValue(dateTime, territoryId, meteostationId);
        }

        public double GetWindSpeed(DateTime dateTime, string territoryId, string meteostationId)
        {
            return GetWindSpeedValue(dateTime, territoryId, meteostationId);
        }

        public double GetWindAngle(DateTime dateTime, string territoryId, string meteostationId)
        {
            return GetWindAngleValue(dateTime, territoryId, meteostationId);
        }


        /// <summary>
        /// Последнее полученное значение температуры
        /// </summary>
        public double LastTemperature
        {
            get
            {
                return this.lastTemperature;
            }

            // The public setters let a caller seed or reset the fallback value returned when no
            // exact record is found.
            set
            {
                this.lastTemperature = value;
            }
        }

        /// <summary>
        /// Последнее полученное значение точки росы
        /// </summary>
        public double LastDewpoint
        {
            get
            {
                return this.lastDewpoint;
            }

            set
            {
                this.lastDewpoint = value;
            }
        }

        /// <summary>
        /// Последнее полученное значение скорости ветра
        /// </summary>
        public double LastWindSpeed
        {
            get
            {
                return this.lastWindSpeed;
            }

            set
            {
                this.lastWindSpeed = value;
            }
        }

        /// <summary>
        /// Последнее полученное значение направления ветра
        /// </summary>
        public double LastWindAngle
        {
            get
            {
                return this.lastWindAngle;
            }

            set
            {
                this.lastWindAngle = value;
            }
        }
        #endregion

        #region Вспомогательные методы        
        /// <summary>
        /// Формирует полный адрес для получения погоды
        /// </summary>
        private string GetFullAddress(DateTime dateTime, string territoryId)
        {
            // FL is 3 when IsAprilToNavigationStop is true for the date and 4 otherwise; no other
            // value is sent.
            var validSubstance = dateTime.IsAprilToNavigationStop() ? 3 : 4;
            // BEG and END are the same instant, both formatted with
            // HttpWeatherDataAccessor.UTC_FORMAT_DATETIME, and territoryId goes into USERNAME as
            // given.
            return $"{address}?USERNAME={territoryId}&FL={validSubstance}&BEG={dateTime.ToString(HttpWeatherDataAccessor.UTC_FORMAT_DATETIME)}&END={dateTime.ToString(HttpWeatherDataAccessor.UTC_FORMAT_DATETIME)}";
        }       

        private string GetMeteoFromServer(string fulladdress)
        {
            WebRequest request = WebRequest.Create(fulladdress);
            // For an HTTP request, GetResponse throws WebException on a failed or non-success
            // reply, and it reaches the public getter unchanged; disposing the reader also closes
            // the response stream.
            WebResponse response = request.GetResponse();
            Stream dataStream = response.GetResponseStream();

            using (StreamReader reader = new StreamReader(dataStream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Возвращает данные с текущей метеостанции за указанное время.
        /// </summary>
        /// <param name="territoryId">Попадает в ХХ</param>
        /// <param name="meteostationId">Номер метеостанции</param>
        /// <param name="hourly">Если значение <see langword="true" /> то параметры погоды за час, а нет - за 3 или 12 ч.</param>
        private WeatherData GetMeteostationData(DateTime dateTime, string territoryId, string meteostationId, bool hourly)
        {
            // Keeps records at or before the requested time and less than 3 hours earlier.
            // Example: a 12:00 request keeps 09:30 and 12:00 but not 09:00 or 12:30.
            var nowDate = parsedData.Where(ps => ps.Key == territoryId)
                .Select(ps => ps.Value
                    .Where(
                        w => w.DateTime.Subtract(dateTime).TotalHours <= 0 && w.DateTime.Subtract(dateTime).TotalHours > -3
                    )
                ).FirstOrDefault();

            // This is null only when the territory has never been loaded. A loaded but empty list
            // gives an empty sequence, so the method then returns null through LastOrDefault.
            if (nowDate == null)
            {
                return null;
            }

            // The last match in list order is taken. The lists are sorted by time ascending, so
            // this is the latest record inside the 3-hour window.
            var selectedValueByHours = nowDate.Where(w => w.MeteostationId == meteostationId && w.Hourly == hourly).LastOrDefault();

            return selectedValueByHours;
        }

        private static DateTime GetAttributeDateTimeValue(object meteoData, object attributeName)
        {
            // A missing attribute makes Attribute return null, so reading Value throws
            // NullReferenceException.
            string value = ((XElement)meteoData).Attribute(attributeName.ToString()).Value;

            // Parsed with the current culture; a failed parse leaves DateTime.MinValue, which the
            // callers' date filter drops unless the requested date is also 0001-01-01.
            DateTime.TryParse(value, out DateTime dateTimeValue);

            return dateTimeValue;
        }

        private static double GetAttributeDoubleValue(object meteoData, object attributeName)
        {
            string value = ((XElement)meteoData).Attribute(attributeName.ToString()).Value;
            
            // The invariant culture makes "12.5" parse on any machine locale; an unparsable value
            // yields 0 instead of an error, so a bad field reads as 0.
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double doubleValue);

            return doubleValue;
        }

        /// <summary>
        /// Запрашивает и возвращает данные о погоде и текущую временную зону
        /// </summary>
        /// <param name="territoryId">Попадает в ХХ</param>
        private IEnumerable<XElement> GetMeteoDataFromServer(DateTime dateTime, string territoryId)
        {
            string fulladdress = GetFullAddress(dateTime, territoryId);

            string requestResult = GetMeteoFromServer(fulladdress);

            // Throws XmlException if the reply is not well-formed XML; only direct children of the
            // root named "meteodata" are returned.
            XElement xmlResult = XElement.Parse(requestResult);

            return xmlResult.Elements("meteodata");
        }
        #endregion

        /// <summary>
        /// Возвращает значение температуры.
        /// </summary>
        /// <param name="territoryId">Попадает в ХХ</param>
        /// <param name="meteostationId">Номер метеостанции</param>
        private double GetTemperatureValue(DateTime dateTime, string territoryId, string meteostationId)
        {
            // Looks for an hourly record in the cache first; the server is contacted only when the
            // window holds no record of this station.
            var weatherData = GetMeteostationData(dateTime, territoryId, meteostationId, true);

            if (weatherData == null)
            {
                IEnumerable<XElement> meteoDataList = GetMeteoDataFromServer(dateTime, territoryId);

                // Keeps only rows dated on the requested calendar day, ascending by time. OSN goes
                // through double and back to string, so "026063" becomes "26063" and an unparsable
                // one "0"; meteostationId must be given in that form to match.
                var weatherBuilder = meteoDataList
                    .Select(datarow => new { datarow, t = GetAttributeDateTimeValue(datarow, "DataTimeValue") })
                    .Where(@t => @t.t.Date == dateTime.Date)
                    .OrderBy(@t => @t.t)
                    .Select(
                        s => new WeatherData
                        {
                            DateTime = GetAttributeDateTimeValue(s.datarow, "DataTimeValue"),
                            Hourly = true,
                            TerritoryId = territoryId,
                            MeteostationId = GetAttributeDoubleValue(s.datarow, "OSN").ToString(),
                            Temperature = GetAttributeDoubleValue(s.datarow, "TemperalureAir"),
                            Dewpoint = GetAttributeDoubleValue(s.datarow, "DewpointTamperalure"),
                            Precipitation = GetAttributeDoubleValue(s.datarow, "Precipitation"),
                            WindSpeed = GetAttributeDoubleValue(s.datarow, "WindSpeed"),
                            WindAngle = GetAttributeDoubleValue(s.datarow, "WindDirection")
                        });

                // Replaces any list cached for this territory, including records stored with
                // Hourly false; ToList runs all the parsing now, so a missing attribute throws
                // here.
                parsedData[territoryId] = weatherBuilder.ToList();
                // This second lookup sees only the list just fetched; if it still finds nothing,
                // the fallback below applies.
                weatherData = GetMeteostationData(dateTime, territoryId, meteostationId, true);
            }

            // Only an exact time match updates the value. Example: for a 12:00 request a cached
            // 11:00 record lies in the window, so no fetch is made, but 11:00 differs from 12:00
            // and the previous LastTemperature is returned.
            if (weatherData == null || weatherData.DateTime != dateTime)
            {
                LastTemperature = LastTemperature;
                return LastTemperature;
            }                            
            else
            {
                var temperature = weatherData.DateTime.Date == dateTime.Date ? weatherData.Temperature : LastTemperature;
                LastTemperature = temperature;
                return LastTemperature;

            }
        }

        /// <summary>
        /// Возвращает значение точки росы рядом.
        /// </summary>
        /// <param name="territoryId">Попадает в ХХ</param>
        /// <param name="meteostationId">Номер метеостанции</param>
        private double GetDewpointValue(DateTime dateTime, string territoryId, string meteostationId)
        {
            var weatherData = GetMeteostationData(dateTime, territoryId, meteostationId, true);

            if (weatherData == null)
            {
                IEnumerable<XElement> meteoDataList = GetMeteoDataFromServer(dateTime, territoryId);

                var weatherBuilder = meteoDataList
                    .Select(datarow => new { datarow, t = GetAttributeDateTimeValue(datarow, "DataTimeValue") })
                    .Where(@t => @t.t.Date == dateTime.Date)
                    .OrderBy(@t => @t.t)
                    .Select(
                        s => new WeatherData
                        {
                            DateTime = GetAttributeDateTimeValue(s.datarow, "DataTimeValue"),
                            Hourly = true,
                            TerritoryId = territoryId,
                            MeteostationId = GetAttributeDoubleValue(s.datarow, "OSN").ToString(),
                            Temperature = GetAttributeDoubleValue(s.datarow, "TemperalureAir"),
                            Dewpoint = GetAttributeDoubleValue(s.datarow, "DewpointTamperalure"),
                            Precipitation = GetAttributeDoubleValue(s.datarow, "Precipitation"),
                            WindSpeed = GetAttributeDoubleValue(s.datarow, "WindSpeed"),
                            WindAngle = GetAttributeDoubleValue(s.datarow, "WindDirection")
                        });

                // Temperature and dewpoint both store Hourly true records, so a fetch made by
                // either serves the other's lookups for the same territory and day.
                parsedData[territoryId] = weatherBuilder.ToList();
                weatherData = GetMeteostationData(dateTime, territoryId, meteostationId, true);
            }

            if (weatherData == null || weatherData.DateTime != dateTime)
            {
                LastDewpoint = LastDewpoint;
                return LastDewpoint;
            }
            else
            {
                var Dewpoint = weatherData.DateTime.Date == dateTime.Date ? weatherData.Dewpoint : LastDewpoint;
                LastDewpoint = Dewpoint;
                return LastDewpoint;
            }
        }

        private double GetPrecipitationValue(DateTime dateTime, string territoryId, string meteostationId)
        {
            // The first lookup asks for hourly records, so a cache filled by the temperature or
            // dewpoint path can answer it; after a fetch, records are stored with Hourly false and
            // the second lookup asks for the same.
            var weatherData = GetMeteostationData(dateTime, territoryId, meteostationId, true);

            if (weatherData == null)
            {
                IEnumerable<XElement> meteoDataList = GetMeteoDataFromServer(dateTime, territoryId);

                var weatherBuilder = meteoDataList
                    .Select(datarow => new { datarow, t = GetAttributeDateTimeValue(datarow, "DataTimeValue") })
                    .Where(@t => @t.t.Date == dateTime.Date)
                    .OrderBy(@t => @t.t)
                    .Select(
                        s => new WeatherData
                        {
                            DateTime = GetAttributeDateTimeValue(s.datarow, "DataTimeValue"),
                            Hourly = false,
                            TerritoryId = territoryId,
                            MeteostationId = GetAttributeDoubleValue(s.datarow, "OSN").ToString(),
                            Temperature = GetAttributeDoubleValue(s.datarow, "TemperalureAir"),
                            Dewpoint = GetAttributeDoubleValue(s.datarow, "DewpointTamperalure"),
                            Precipitation = GetAttributeDoubleValue(s.datarow, "Precipitation"),
                            WindSpeed = GetAttributeDoubleValue(s.datarow, "WindSpeed"),
                            WindAngle = GetAttributeDoubleValue(s.datarow, "WindDirection")
                        });

                // This overwrites the hourly list, so a following temperature or dewpoint call for
                // this territory finds no hourly record and fetches again.
                parsedData[territoryId] = weatherBuilder.ToList();
                weatherData = GetMeteostationData(dateTime, territoryId, meteostationId, false);
            }

            // Precipitation keeps no last value: any miss returns 0.
            if (weatherData == null || weatherData.DateTime != dateTime)
            {
                return 0;
            }
            else
            {
                var res = weatherData.DateTime.Date == dateTime.Date ? weatherData.Precipitation : 0;
                return res;
            }            
        }

        private double GetWindSpeedValue(DateTime dateTime, string territoryId, string meteostationId)
        {
            // Every call makes a server request; parsedData is neither read nor filled here.
            var meteoDataList = GetMeteoDataFromServer(dateTime, territoryId);

            var weatherBuilder = meteoDataList.Select(datarow => new { datarow, t = GetAttributeDateTimeValue(datarow, "DataTimeValue") })
                .Where(@t => @t.t.Date == dateTime.Date)
                .OrderBy(@t => @t.t)
                .Select(s => new WeatherData
                {
                    DateTime = GetAttributeDateTimeValue(s.datarow, "DataTimeValue"),
                    Hourly = true,
                    TerritoryId = territoryId,
                    MeteostationId = GetAttributeDoubleValue(s.datarow, "OSN").ToString(),
                    Temperature = GetAttributeDoubleValue(s.datarow, "TemperalureAir"),
                    Dewpoint = GetAttributeDoubleValue(s.datarow, "DewpointTamperalure"),
                    Precipitation = GetAttributeDoubleValue(s.datarow, "Precipitation"),
                    WindSpeed = GetAttributeDoubleValue(s.datarow, "WindSpeed"),
                    WindAngle = GetAttributeDoubleValue(s.datarow, "WindDirection")
                });

            // The LINQ chain is lazy, so attribute parsing runs inside FirstOrDefault and any
            // error there, such as a missing attribute, becomes DataException. Network and XML
            // errors from the fetch above come before the try and propagate as they are.
            try
            {
                // The record of the requested station at the requested time is used.
                var windSpeedRecord = weatherBuilder.FirstOrDefault(w => w.MeteostationId == meteostationId && w.DateTime == dateTime);
                requestedData["WindSpeed"] = windSpeedRecord != null ? windSpeedRecord.WindSpeed : LastWindSpeed;
            }
            catch (Exception)
            {
                throw new DataException("Meteostation data was not exist.");
            }

            // The value just stored under "WindSpeed" is read back and kept as LastWindSpeed, so a
            // later miss repeats it.
            var result = requestedData.Count != 0 ? (double) requestedData["WindSpeed"] : LastWindSpeed;
            LastWindSpeed = result;
            return result;
        }

        private double GetWindAngleValue(DateTime dateTime, string territoryId, string meteostationId)
        {
            // Like wind speed, each call fetches from the server and bypasses the cache.
            var meteoDataList = GetMeteoDataFromServer(dateTime, territoryId);

            var weatherBuilder = meteoDataList.Select(datarow => new { datarow, t = GetAttributeDateTimeValue(datarow, "DataTimeValue") })
                .Where(@t => @t.t.Date == dateTime.Date)
                .OrderBy(@t => @t.t)
                .Select(s => new WeatherData
                {
                    DateTime = GetAttributeDateTimeValue(s.datarow, "DataTimeValue"),
                    Hourly = true,
                    TerritoryId = territoryId,
                    MeteostationId = GetAttributeDoubleValue(s.datarow, "OSN").ToString(),
                    Temperature = GetAttributeDoubleValue(s.datarow, "TemperalureAir"),
                    Dewpoint = GetAttributeDoubleValue(s.datarow, "DewpointTamperalure"),
                    Precipitation = GetAttributeDoubleValue(s.datarow, "Precipitation"),
                    WindSpeed = GetAttributeDoubleValue(s.datarow, "WindSpeed"),
                    WindAngle = GetAttributeDoubleValue(s.datarow, "WindDirection")
                });

            try
            {
                // The record of the requested station at the requested time is used; if there is
                // no such record, the previous angle is kept.
                var windAngleRecord = weatherBuilder.FirstOrDefault(w => w.MeteostationId == meteostationId && w.DateTime == dateTime);
                requestedData["WindAngle"] = windAngleRecord != null ? windAngleRecord.WindAngle : LastWindAngle;
            }
            catch (Exception)
            {
                throw new DataException("Meteostation data was not exist.");
            }

            // Example: a 12:00 request with a 12:00 record of the station whose WindDirection is
            // "270" returns 270; a later 13:00 request with no 13:00 record returns 270 again.
            var result = requestedData.Count != 0 ? (double) requestedData["WindAngle"] : LastWindAngle;
            LastWindAngle = result;
            return result;
        }
    }

}
