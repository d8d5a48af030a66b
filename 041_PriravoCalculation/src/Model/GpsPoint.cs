/*
 * Holds a coordinate pair; only Latitude and Longitude are serialized, in that order.
 */
using System.Runtime.Serialization;

namespace Priravo.Calculation.Model
{
	[DataContract]
	public class GpsPoint
	{
		[DataMember(Order = 1)]
		public double Latitude
		{
			get;
			set;
		}

		[DataMember(Order = 2)]
		public double Longitude
		{
			get;
			set;
		}

		public ApportionmentClass Region
		{
			get;
			set;
		}

		public GpsPoint()
		{
		}

		/// <summary>
		/// Takes longitude before latitude.
		/// </summary>
		public GpsPoint(double longitude, double latitude)
		{
			Longitude = longitude;
			Latitude = latitude;
		}
	}
}
