/*
 * Parameter-only marker attribute with no state, declared as inheritable.
 */
using System;

namespace Torsalin.Gis.Tile.Annotations
{
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    public sealed class InstantHandleAttribute : Attribute
    {
        public InstantHandleAttribute()
        {
        }
    }
}
