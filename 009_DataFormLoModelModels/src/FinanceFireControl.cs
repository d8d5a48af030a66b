using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    // Финансирование тушения лесных пожаров
    public class FinanceFireControl
    {
        /// <summary>
        /// Notes start empty, so both note attributes are always present in the output.
        /// </summary>
        public FinanceFireControl()
        {
            DamageNote = string.Empty;
            CostNote = string.Empty;
        }

        // Потери от лесных пожаров, тыс. руб.
        [XmlAttribute("Damage")]
        public decimal Damage { get; set; }

        /// <summary>
        /// Free-text note attached to Damage.
        /// </summary>
        [XmlAttribute("DamageNote")]
        public string DamageNote { get; set; }

        // Затраты на тушение лесных пожаров, тыс. руб.
        [XmlAttribute("Cost")]
        public decimal Cost { get; set; }

        /// <summary>
        /// Free-text note attached to Cost.
        /// </summary>
        [XmlAttribute("CostNote")]
        public string CostNote { get; set; }
    }
}
