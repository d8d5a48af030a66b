/*
 * Class-level attribute that records one required base type per use; a class may carry several of
 * them.
 */
using System;

namespace Torsalin.Gis.Tile.Annotations
{
    /// <summary>
    /// The attribute is applied to itself, naming Attribute as the base type it requires.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true), BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            BaseType = baseType;
        }

        /// <summary>
        /// Set only by the constructor, because the setter is private.
        /// </summary>
        [NotNull] 
        public Type BaseType { get; private set; }
    }
}
