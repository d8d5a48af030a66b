using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// Indicates that a method does not make any observable state changes.
    /// The same as System.Diagnostics.Contracts.PureAttribute.
    ///
    /// [Pure] int Multiply(int x, int y) { return x * y; }
    ///
    /// void M() { 
    ///   Multiply(123, 42); // Waring: Return value of pure method is not used
    /// }
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : Attribute
    {
        /// <summary>
        /// Marker only; the analyzer alone gives it meaning, so it is not enforced at runtime.
        /// </summary>
        public PureAttribute()
        {
        }
    }
}
