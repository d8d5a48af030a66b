/*
 * Result of a fire forecast request: an error flag and a message, both serialized as data members.
 */
using System.Runtime.Serialization;

namespace Priravo.Calculation.Model
{
    [DataContract]
    public class FireForecastResponce
    {
        [DataMember]
        public bool IsError { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
