/*
 * Wraps a gpsPoint in a proxy that copies its fields into same-named public properties for
 * serialization. The GpsPointProxy constructor fills these properties through
 * ProxyPropertiesHelper and keeps the source point in GpsPoint, which the JSON and XML serializers
 * skip.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Data.Galretia.Model.Old;

namespace Priravo.Common.Model.GpsTrackSerializableProxy
{
    public class GpsPointJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }
    }
    
    public class GpsPointProxy
    {
        [Newtonsoft.Json.JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public gpsPoint GpsPoint { get; private set; }

        public string id { get; set; }
        public double? nLat { get; set; }
        public double? nLon { get; set; }
        public short? nAlt { get; set; }
        public DateTime dDate { get; set; }
        public decimal? nDirection { get; set; }
        public decimal? nSpeed { get; set; }
        public byte? nGpsSat { get; set; }
        public bool? lGpsAct { get; set; }
        public decimal? nVoltBort { get; set; }
        public decimal? nVoltAccum { get; set; }
        public decimal? Mileage { get; set; }

        public GpsPointProxy(gpsPoint gpsPoint)
        {
            if (!ProxyPropertiesHelper.CopyProperties(this, gpsPoint))
            {
                throw new Exception(
                    $"Не удалось осуществить доступ к полям в {nameof(GpsPointProxy)}");
            }

            // Assigned after the copy, so it holds the source point whatever the reflective copy
            // did with this property.
            GpsPoint = gpsPoint;
        }
    }

    internal class ProxyPropertiesHelper
    {
        public static bool CopyProperties<T1, T2>(T1 toBeSet, T2 whereGet)
        {
            // Uses the runtime type of the target, not T1, and takes only public properties that
            // have a setter.
            var propGet = from o in toBeSet.GetType().GetProperties() where o.CanWrite select o;
            foreach (var propertyInfo in propGet)
            {
                try
                {
                    // The source property is found by its exact, case-sensitive name on the
                    // source's runtime type, so nLat is copied from nLat. If that property is
                    // missing, GetProperty returns null and the call throws. A type mismatch or a
                    // null source also throws. Each of these exceptions is caught here, so the
                    // target property keeps its default and the loop moves on to the next one.
                    propertyInfo.SetValue(toBeSet, whereGet.GetType().GetProperty(propertyInfo.Name).GetValue(whereGet));
                }
                catch (Exception)
                {
                }
            }

            return true;
        }
    }
}
