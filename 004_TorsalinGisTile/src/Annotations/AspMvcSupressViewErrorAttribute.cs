using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    ///
    /// Allows disabling all inspections for MVC views within a class or a method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class AspMvcSupressViewErrorAttribute : Attribute
    {
        //  ReSharper disable once EmptyConstructor
        public AspMvcSupressViewErrorAttribute()
        {
        }
    }
}
