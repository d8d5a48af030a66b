/*
 * Three media links, serialized as data members and held in the Media lists of fire and point
 * records.
 */
using System.Runtime.Serialization;

namespace Priravo.Common.Brasario.Model
{
    [DataContract]
    public class MediaInfo
    {
        [DataMember]
        public string ThumbnailUrl { get; set; }

        [DataMember]
        public string PreviewImageUrl { get; set; }

        [DataMember]
        public string Url { get; set; }
    }
}
