/*
 * Serializable data contract carrying a raw byte payload together with integer Source and Dest
 * values.
 */
using System.Runtime.Serialization;

namespace Torsalin.Snap
{
    [DataContract]
    public class SnapRaw
    {
    	[DataMember]
        public byte[] Data { get; set; }
        [DataMember]
        public int Source { get; set; }
        [DataMember]
        public int Dest { get; set; }
    }
}
