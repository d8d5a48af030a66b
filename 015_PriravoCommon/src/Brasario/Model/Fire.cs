/*
 * Describes a fire with position, creation time, name, region id, state and media for
 * data-contract serialization; the View members are outside the contract and only serve display.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario.Model
{
    [DataContract]
    public class Fire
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
        public string State { get; set; }


        /// <summary>
        /// Private but marked DataMember, so media travels through serialization even though code
        /// outside the class cannot read it.
        /// </summary>
        [DataMember]
        private IEnumerable<MediaInfo> Media { get; set; }

        public Region RegionObjectView { get; set; }

        public string LatitudeView { get; set; }

        public string LongitudeView { get; set; }

        public string StateView
        {
            get
            {
                // Parses State as an int and maps it through FireStates; null or non-numeric text
                // throws.
                return ((FireStates)int.Parse(State)).GetStringValue();
            }
        }
    }
}
