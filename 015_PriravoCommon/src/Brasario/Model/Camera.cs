/*
 * Holds a camera's position, height, name, region id and state for data-contract serialization,
 * plus display members that are left out of the contract.
 */
using System;
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario.Model
{
    [DataContract]
    public class Camera
    {
        [DataMember]
        public double Latitude { get; set; }


        [DataMember]
        public double Longitude { get; set; }

        [DataMember]
        public double Height { get; set; }

        /// <summary>
        /// The DataMember sits on the backing field rather than on Name, so the field is what gets
        /// serialized.
        /// </summary>
        [DataMember]
        private string name;

        public string Name { get { return name; } set { name = value; } }

        [DataMember]
        public Guid Region { get; set; }

        [DataMember]
        public string State { get; set; }


        public Region RegionObjectView { get; set; }

        public string LatitudeView { get; set; }

        public string LongitudeView { get; set; }

        public string StateView
        {
            get
            {
                // State must hold a whole number as text; int.Parse throws on null or non-numeric
                // input before the cast to CameraStates.
                return ((CameraStates)int.Parse(State)).GetStringValue();
            }
        }
    }
}
