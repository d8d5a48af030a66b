/*
 * Per-district row of the FormLo1R2 form. It is identified by an Oktmo string and carries the same
 * casualty and damage counts, comment and EmergencySituation list as FireHazardRegion, plus Kpo.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    public class FireHazardDistrict
    {
        public FireHazardDistrict()
        {
            Oktmo = string.Empty;
            Comment = string.Empty;
            EmergencySituations = new List<EmergencySituation>();
        }

        // ОКТМО
        [XmlAttribute("Oktmo")]
        public string Oktmo { get; set; }

        [XmlAttribute("Kpo")]
        public int Kpo { get; set; }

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
        /// Written as an EmergencySituations element with one EmergencySituation child per item;
        /// the constructor keeps it non-null, so an empty list still writes the wrapper.
        /// </summary>
        public List<EmergencySituation> EmergencySituations { get; set; }
    }
}
