/*
 * Describes a point with position, creation time, name, region id, type and media for
 * data-contract serialization; the View members are not serialized and are for display.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario.Model
{
    [DataContract]
    public class Pdo
    {
        [DataMember]
        public double Latitude { get; set; }

        [DataMember]

        public double Longitude { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; }

        [DataMember]
        private string name;

        public string Name { get { return name; } set { name = value; } }

        [DataMember]
        public Guid Region { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public IEnumerable<MediaInfo> Media { get; set; }

        public Region RegionObjectView { get; set; }

        public string LatitudeView { get; set; }

        public string LongitudeView { get; set; }

        public string TypeView
        {
            get
            {

                // Type holds the numeric PdoTypes value as text, so "2" becomes (PdoTypes)2 before
                // its string value is read; non-numeric text throws.
                return ((PdoTypes)int.Parse(Type)).GetStringValue();
            }
        }
    }
}
