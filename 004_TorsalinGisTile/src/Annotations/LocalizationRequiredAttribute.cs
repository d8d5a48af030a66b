using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// Indicates that the marked parameter should be checked if it contains a required language
    /// string and it contains the actual language.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// The parameterless form means the marked element is required to be localized.
        /// </summary>
        public LocalizationRequiredAttribute()
            : this(true)
        {
        }

        /// <summary>
        /// Pass false to mark an element explicitly as not requiring localization.
        /// </summary>
        public LocalizationRequiredAttribute(bool required)
        {
            // Setter is private, so the value is fixed once the attribute is applied.
            Required = required;
        }
        public bool Required{ get; private set; }
    }
}
