using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// Indicates that a string parameter is an MVC partial view.
    /// That string-argument is taken to be the name of the partial view
    /// and will thus receive resharper's MVC view-name navigation,
    /// completion, and other tool-assistance features accordingly.
    ///
    /// Use this attribute for custom wrappers similar to
    /// System.Web.Mvc.Html.RenderPartialExtensions.RenderPartial(HtmlHelper, String).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute
    {
        /// <summary>
        /// Inherits path-reference behaviour from PathReferenceAttribute; it adds no state of its
        /// own.
        /// </summary>
        public AspMvcPartialViewAttribute()
        {
        }
    }
}
