/*
 * Carries the settings for a weather-based fire-class calculation for a single Date. It has the
 * same connection, forecast-layer and output members as the other parameter class, plus attribute
 * names for territory and meteostation identifiers. All members are unchecked auto-properties.
 */
using System;

namespace Priravo.Calculation.Model
{
	public class CalculateWeatherFireClassParameters
	{
		/// <summary>
		/// Date is a value type, so if it is never set it stays DateTime.MinValue rather than null.
		/// </summary>
		public DateTime Date { get; set; }
		
		public string ApportionmentLayerId
		{
			get;
			set;
		}
		
		public string ApportionmentUchLesnichPropertyName
		{
			get;
			set;
		}
		
		public string ApportionmentLayerQuarterNumberPropertyName
		{
			get;
			set;
		}
		
		public string ApportionmentLayerApportionmentNumberPropertyName
		{
			get;
			set;
		}
		
		public string TerritoryIdPropertyName
		{
			get;
			set;
		}
		
		public string MeteostationIdPropertyName
		{
			get;
			set;
		}
		
		public string PolygonStyle
		{
			get;
			set;
		}
		
		public string Address
		{
			get;
			set;
		}
		
		public string Username
		{
			get;
			set;
		}
		
		public string Password
		{
			get;
			set;
		}
		
		public int ForecastLayerServerId
		{
			get;
			set;
		}
		
		public int ForecastLayerGroupId
		{
			get;
			set;
		}
		
		public string ForecastLayerRusname
		{
			get;
			set;
		}
		
		public string OutputShapeFileDirectory
		{
			get;
			set;
		}
		
		public bool SaveResultInShape { get; set; }
		
		public bool SaveResultInServer { get; set; }
		
		public void ValidateParameters()
		{
		}
	}
}
