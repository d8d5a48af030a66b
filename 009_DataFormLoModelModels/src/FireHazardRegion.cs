/*
 * Region-level counterpart of FireHazardDistrict, with the same counts, comment and
 * EmergencySituation list but no Oktmo or Kpo. EmergencySituationFormLo holds exactly one of
 * these.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    public class FireHazardRegion
    {
        public FireHazardRegion()
        {
            Comment = string.Empty;
            EmergencySituations = new List<EmergencySituation>();
        }

        // Погибло
        [XmlAttribute("DeadCount")]
        public int DeadCount { get; set; }

        // Пострадало
        [XmlAttribute("VictimCount")]
        public int VictimCount { get; set; }

        // Уничтожено или повреждено
        [XmlAttribute("DestructionCount")]
        public int DestructionCount { get; set; }

        // Комментарий
        [XmlAttribute("Comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Created empty by the constructor, so deserialized items are added to a list that already
        /// exists.
        /// </summary>
        public List<EmergencySituation> EmergencySituations { get; set; }
    }
}
