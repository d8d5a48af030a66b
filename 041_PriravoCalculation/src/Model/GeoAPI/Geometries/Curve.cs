/*
 * Abstract base for one-dimensional geometries: subclasses supply length, endpoints and points by
 * parameter, and closure is derived from those endpoints.
 */
namespace Priravo.Calculation.Model.GeoAPI.Geometries
{
	public abstract class Curve : Geometry
	{
		public abstract double Length { get; }
		public abstract Point StartPoint { get; }
		public abstract Point EndPoint { get; }
		public abstract Point Value(double t);
		public abstract bool IsRing { get; }
		public override int Dimension
		{
			get { return 1; }
		}

		/// <summary>
		/// True when Point.Equals matches the subclass's start and end points.
		/// </summary>
		public bool IsClosed
		{
			get
			{
				return StartPoint.Equals(EndPoint);
			}
		}

		public virtual bool Equals(Curve p)
		{
			return true;
		}
	}
}
