/*
 * Lists the kinds of GPS source a GpsDeviceConfigure can use; its Type value decides which
 * settings that class reads, compares, prints and writes. Members carry no explicit numbers, so
 * they take values from 0 upward in declaration order, ComPort 0 through GpsSensorApi 7.
 */
using System.Runtime.Serialization;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Тип источника данных
    /// </summary>
    [DataContract]
    public enum GpsSourceType
    {
        /// <summary>
        /// Info
        /// </summary>
        [LocDescription("ComPort")]
        [EnumMember]
        ComPort,
        /// <summary>
        /// Info
        /// </summary>
        [LocDescription("Bluetooth")]
        [EnumMember]
        Bluetooth,
        /// <summary>
        /// Info
        /// </summary>
        [LocDescription("Opera")]
        [EnumMember]
        Bpla,
        /// <summary>
        /// Info
        /// </summary>
        [LocDescription("VirtualGpsByWcf")]
        [EnumMember]
        VirtualWcf,
        [LocDescription("Nsu")]
        [EnumMember]
        Nsu,
        [LocDescription("Undefined")]
        [EnumMember]
        Undefined,
        [LocDescription("Garmin")]
        [EnumMember]
        Garmin,
        [LocDescription("GpsSensorApi")]
        [EnumMember]
        GpsSensorApi
    }
 
}
