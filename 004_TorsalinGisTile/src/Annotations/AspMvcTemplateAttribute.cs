using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// Indicates that a parameter is an MVC template.
    /// Use this attribute for custom wrappers similar to
    /// System.ComponentModel.DataAnnotations.UIHintAttribute(System.String).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : Attribute
    {
        //  ReSharper disable once EmptyConstructor
        public AspMvcTemplateAttribute()
        {
        }
    }
}
