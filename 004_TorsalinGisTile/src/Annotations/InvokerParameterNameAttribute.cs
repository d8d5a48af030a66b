/*
 * Parameter-only marker attribute with no state; each parameter may carry it at most once.
 */
using System;

namespace Torsalin.Gis.Tile.Annotations
{
    [AttributeUsage(AttributeTargets.Parameter,
        AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
        public InvokerParameterNameAttribute()
        {
        }
    }
}
