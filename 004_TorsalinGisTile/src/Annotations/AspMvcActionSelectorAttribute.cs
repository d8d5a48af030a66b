using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// Indicates that a string parameter is an MVC Action.
    /// That string-argument is taken to be the name of a method
    /// which should then become a tool-assisted reference.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute
    {
        /// <summary>
        /// Marker only. The class name differs from the file name, so look up uses by the class
        /// name.
        /// </summary>
        public AspMvcActionSelectorAttribute()
        {
        }
    }
}
