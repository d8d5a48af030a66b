using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// Indicates that a parameter is an MVC model type.
    /// Use this attribute for custom wrappers similar to
    /// System.Web.Mvc.Controller.View(String, Object).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : Attribute
    {
        /// <summary>
        /// Marker only; no state is stored for the model type parameter.
        /// </summary>
        public AspMvcModelTypeAttribute()
        {
        }
    }
}
