/*
 * One record sent over a data contract. It holds an identifier, a camera name, preview, image and
 * video links, the discovery time, optional coordinates and a manual flag. Every field is
 * serialized through its property, so contract members take the property names.
 */
using System;

namespace Priravo.Common.Iva
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class IvaPdoRecord
    {
        Guid pdoId;
        string cameraName;
        string previewUrl;
        string imageUrl;
        string videoUrl;
        /// <summary>
        /// This is not nullable, so a record that never sets it carries DateTime.MinValue.
        /// </summary>
        DateTime discovered;
        /// <summary>
        /// Latitude and longitude are set independently, so a record may have neither, one or both.
        /// </summary>
        decimal? latitude;
        decimal? longitude;
        bool isManual;
        [DataMember]
        public Guid PdoId { get { return pdoId; } set { pdoId = value; } }
        [DataMember]
        public string CameraName { get { return cameraName; } set { cameraName = value; } }
        [DataMember]
        public string PreviewUrl { get { return previewUrl; } set { previewUrl = value; } }
        [DataMember]
        public string ImageUrl { get { return imageUrl; } set { imageUrl = value; } }
        [DataMember]
        public string VideoUrl { get { return videoUrl; } set { videoUrl = value; } }
        [DataMember]
        public DateTime Discovered { get { return discovered; } set { discovered = value; } }
        [DataMember]
        public decimal? Latitude { get { return latitude; } set { latitude = value; } }
        [DataMember]
        public decimal? Longitude { get { return longitude; } set { longitude = value; } }
        [DataMember]
        public bool IsManual { get { return isManual; } set { isManual = value; } }
    }
}
