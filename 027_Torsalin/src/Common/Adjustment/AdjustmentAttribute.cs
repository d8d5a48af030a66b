using System;

namespace Torsalin.Common.Adjustment
{
    /// <summary>
    /// Атрибут для описания корректировок
    /// </summary>
    public class AdjustmentAttribute : Attribute
    {
        /// <summary>
        /// Ключ корректировки
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Тип корректировки
        /// </summary>
        public AdjustmentType Type { get; set; }

        public AdjustmentAttribute(string key, AdjustmentType type)
        {
            this.Key = key;
            this.Type = type;
        }

        /// <summary>
        /// Without an explicit type, the adjustment is treated as AdjustmentType.Service.
        /// </summary>
        public AdjustmentAttribute(string key):this(key, AdjustmentType.Service){}

    }
}
