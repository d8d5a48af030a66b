/*
 * Serializable record for a marka row: its string id, name, gruppa and act flag, code,
 * modification time, optional nullable figures, and the guid of its aircraft kind.
 */
using System;
using System.Runtime.Serialization;
using Torsalin.Common.Data;

namespace UpdateDb.Galretia.Model
{
    [DataContract]
    public class MarkaDbo
    {
        /// <summary>
        /// Sets id_marka from cGuid.Guid(), act to 1 and gruppa to "0". DateModify is left at
        /// DateTime.MinValue, and every nullable figure stays null.
        /// </summary>
        public MarkaDbo(string name, int code, Guid aircraftKindId)
        {
            id_marka = cGuid.Guid();
            act = 1;
            gruppa = "0";
            Marka = name;
            MarkaCode = code;
            AircraftKindId = aircraftKindId;
        }

        /// <summary>
        /// Leaves every property at its default: null strings and nullable ints, MarkaCode 0, and
        /// an empty AircraftKindId.
        /// </summary>
        public MarkaDbo()
        {
        }

        [DataMember]
        public string id_marka { get; set; }

        [DataMember]
        public string Marka { get; set; }

        [DataMember]
        public string gruppa { get; set; }

        [DataMember]
        public int? act { get; set; }

        [DataMember]
        public int MarkaCode { get; set; }

        [DataMember]
        public DateTime DateModify { get; set; }

        [DataMember]
        public int? Class { get; set; }

        [DataMember]
        public int? Speed { get; set; }

        [DataMember]
        public int? FuelConsumption { get; set; }

        [DataMember]
        public int? FuelCapacity { get; set; }

        [DataMember]
        public int? AirstripLenght { get; set; }

        [DataMember]
        public int? AeroTimeShift { get; set; }

        [DataMember]
        public Guid AircraftKindId { get; set; }
    }
}
