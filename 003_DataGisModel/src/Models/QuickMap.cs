using System;

namespace Data.Gis.Model.Models
{
    /// <summary>
    /// Карта в списке быстрого доступа (последние открытые карты)
    /// </summary>
    [Serializable]
    public class QuickMap
    {
        /// <summary> Путь к файлу карты (geoset) </summary>
        public string Path { get; set; }

        /// <summary> Название карты </summary>
        public string Name { get; set; }

        /// <summary> Когда карту открывали последний раз </summary>
        public DateTime Time { get; set; }
    }
}
