using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// Indicates that a string parameter is an MVC view.
    /// That string-argument is taken to be the name of the view and will thus
    /// receive resharper's MVC view-name navigation, completion, and other
    /// tool-assistance features accordingly.
    ///
    /// Use this attribute for custom wrappers similar to
    /// System.Web.Mvc.Controller.View(String).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute
    {
        //  ReSharper disable once EmptyConstructor
        public AspMvcViewAttribute()
        {
        }
    }
}
