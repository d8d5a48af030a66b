using System.Runtime.CompilerServices;

namespace Priravo.Calculation.Model.GeoAPI.Geometries
{
    /// <summary>
    /// Basic implementation of <c>MultiSurface</c>.
    /// </summary>
    public abstract class MultiSurface : GeometryCollection
    {
        #region SurfaceCollection methods
        /// <summary>
        /// Returns the area of this <c>MultiSurface</c>
        /// </summary>
        public abstract double Area { get; }
        /// <summary>
        /// Gets the centroid of this <c>Geometry</c>.
        /// </summary>
        public abstract Point Centroid { get; }
        /// <summary>
        /// Returns a labeled point on the surface
        /// </summary>
        public abstract Point PointOnSurface { get; }
        #endregion

        /// <summary>
        /// Gets the inherent dimension of this geometric object.
        /// </summary>
        public override int Dimension
        {
            // Constant, even for a collection with no parts.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Dimensions.Surface; }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected MultiSurface()
        {
            // Assigned here so every derived surface reports MultiSurface as its interface type; a
            // derived constructor runs after this one and can still replace it.
            SpecificInterfaceType = typeof(MultiSurface);

        }
    }
}
