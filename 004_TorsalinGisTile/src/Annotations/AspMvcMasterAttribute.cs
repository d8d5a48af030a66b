using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// Indicates that a parameter is an MVC master.
    /// Use this attribute for custom wrappers similar to
    /// System.Web.Mvc.Controller.View(String, String).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : Attribute
    {
        /// <summary>
        /// Marker only; it takes no arguments, and the parameter itself carries the master name.
        /// </summary>
        public AspMvcMasterAttribute()
        {
        }
    }
}
