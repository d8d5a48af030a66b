using System;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Ключ локализованного описания значения перечисления
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocDescriptionAttribute : Attribute
    {
        public LocDescriptionAttribute(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Ключ строки описания
        /// </summary>
        public string Key { get; private set; }
    }
}
