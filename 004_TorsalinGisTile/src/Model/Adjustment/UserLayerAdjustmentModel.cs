/*
 * Json.NET model of one user layer's display settings. Each property is bound to an explicit
 * lowerCamelCase JSON key, so stored data keeps loading when a C# property is renamed.
 */
using System.Windows.Media;
using Newtonsoft.Json;

namespace Torsalin.Gis.Tile.Model.Adjustment
{
    [JsonObject]
    public class UserLayerAdjustmentModel
    {
        /// <summary>
        /// Renaming this key makes any "file" value already stored go unread, and the property
        /// stays null.
        /// </summary>
        [JsonProperty("file")]
        public string File { get; set; }

        [JsonProperty("checked")]
        public bool Checked { get; set; }

        [JsonProperty("caption")]
        public string Caption { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The four colour properties use the WPF System.Windows.Media.Color struct, so this model
        /// depends on PresentationCore.
        /// </summary>
        [JsonProperty("fillColor")]
        public Color FillColor { get; set; }

        [JsonProperty("outlineColor")]
        public Color OutlineColor { get; set; }

        [JsonProperty("fillWidth")]
        public double FillWidth { get; set; }

        [JsonProperty("lineColor")]
        public Color LineColor { get; set; }

        [JsonProperty("lineWidth")]
        public double LineWidth { get; set; }

        [JsonProperty("labelColor")]
        public Color LabelColor { get; set; }

        [JsonProperty("labelSize")]
        public double LabelSize { get; set; }

        /// <summary>
        /// MinScale and MaxScale are plain ints with no check that min is at most max.
        /// </summary>
        [JsonProperty("minScale")]
        public int MinScale { get; set; }

        [JsonProperty("maxScale")]
        public int MaxScale { get; set; }

        [JsonProperty("selectedColumnName")]
        public string SelectedColumnName { get; set; }
    }

}
