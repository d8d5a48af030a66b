using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// Indicates that the specified method is a message template for 
    /// a 'printf'-like function. The method parameter that accepts a 
    /// message template should be identifies using the
    /// <see cref="StringFormatMethodAttribute"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method,
        AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <param name="formatParameterName">
        /// Specifies which parameter of an annotated method should be
        /// treated as a message template.
        /// </param>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            // Stores the name as given; the constructor does not check that a parameter with this
            // name exists.
            FormatParameterName = formatParameterName;
        }

       /// <summary>
       /// Read-only outside the class, so the name cannot change after the attribute is
       /// constructed.
       /// </summary>
       public string FormatParameterName { get; private set; }
    }
}
