/*
 * Bundles one set of parsed GGA, RMC and GSV data with a GpsDeviceConfigure, and converts the
 * bundle to and from an XElement through DataContractSerializer. GetXml writes the object as UTF-8
 * text into memory and parses it as XML; CreateNavigationData does the reverse. Both get their
 * serializer from SerializerCache, which builds one per type and reuses it.
 */
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace Data.Gis.Model.Gps
{
    [DataContract]
    public  class NavigationData
    {
        [DataMember]
        public GGA GgaData { get; set; }
        [DataMember]
        public RMC RmcData { get; set; }
        [DataMember]
        public GSV GsvData { get; set; }
        [DataMember]
        public GpsDeviceConfigure CurrentGpsDevice { get; set; }

        public XElement GetXml()
        {
            using (MemoryStream memStr = new MemoryStream())
            {
                var serializer = SerializerCache.GetSerializer(typeof(NavigationData));
                XmlDictionaryWriter writer =
                    XmlDictionaryWriter.CreateTextWriter(memStr, Encoding.UTF8, true);
                serializer.WriteObject(writer, this);

                // The writer buffers its output, so it must be flushed before ToArray reads the
                // stream, or the parsed text would be cut short.
                writer.Flush();
                memStr.Flush();
                return XElement.Parse(Encoding.UTF8.GetString(memStr.ToArray()));
            }

        }
        public static NavigationData CreateNavigationData(XElement xmlElem)
        {
            var serializer = SerializerCache.GetSerializer(typeof(NavigationData));
            using (var memStr = new MemoryStream(Encoding.UTF8.GetBytes(xmlElem.ToString())))
            {
                XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(memStr, new XmlDictionaryReaderQuotas());
                // Passing true makes ReadObject check that the root element matches the
                // NavigationData contract, throwing on a mismatch.
                return serializer.ReadObject(reader, true) as NavigationData;
            }
        }

        internal static class SerializerCache
        {
            public static DataContractSerializer GetSerializer(Type type, IEnumerable<Type> types = null)
            {
                DataContractSerializer result = null;
                // The lock keeps two threads from both creating a serializer for one type. Entries
                // are keyed by type full name, so a types list passed after the first call for a
                // type is ignored.
                lock (hash)
                {
                    result = hash[type.FullName] as DataContractSerializer;
                    if (result == null)
                    {
                        result = new DataContractSerializer(type, types, int.MaxValue, false, false, null);
                        hash[type.FullName] = result;
                    }
                }
                return result;
            }

            static Hashtable hash = new Hashtable();
        }
    }
}
