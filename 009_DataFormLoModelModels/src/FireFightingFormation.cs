/*
 * One row of a FightFireResource list: a formation code with Working and Ready counts, plain ints
 * that default to 0 and are written even when 0.
 */
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    public class FireFightingFormation
    {
        public FireFightingFormation()
        {
            FireFightingFormationCode = string.Empty;
        }

        // Подразделения пожаротушения
        [XmlAttribute("FireFightingFormationCode")]
        public string FireFightingFormationCode { get; set; }

        // Работают
        [XmlAttribute("Working")]
        public int Working { get; set; }

        // Готовы к работе
        [XmlAttribute("Ready")]
        public int Ready { get; set; }
    }
}
