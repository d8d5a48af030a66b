using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute. Allows disabling inspections for unresolved RazorSection pages.
    ///
    /// If the method is annotated with [RazorSection] attribute pages without corresponding 
    /// @section will be highlighted.
    ///  
    /// For example, MVC 3's RenderSectionExtensions.RenderSection uses this property to 
    /// indicate that section is required.
    ///
    /// [RazorSection]
    /// public static void RenderSection(this HtmlHelper self, string path, bool isRequired)
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
    public sealed class RazorSectionAttribute : Attribute
    {
        /// <summary>
        /// Marker only; being inherited, it stays on overriding methods.
        /// </summary>
        public RazorSectionAttribute()
        {
        }
    }
}
