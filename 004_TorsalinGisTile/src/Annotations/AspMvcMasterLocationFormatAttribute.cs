/*
 * Assembly-level attribute that may be applied several times; its constructor takes one format
 * string and stores nothing.
 */
using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcMasterLocationFormatAttribute : Attribute
    {
        public AspMvcMasterLocationFormatAttribute(string format)
        {
        }
    }
}
