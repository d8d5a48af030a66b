/*
 * Holds the settings for one fire-class calculation as a plain mutable object: which source layers
 * to read, which attribute names to read from them, the style and target of a forecast layer,
 * connection details and output choices. Every member is an auto-property with no checks, so
 * anything left unset stays null, zero or false.
 */
namespace Priravo.Calculation.Model
{
	public class CalculateFireClassParameters
	{
		public string ApportionmentLayerId
		{
			get;
			set;
		}
		
		public string ApportionmentLayerQuarterNumberPropertyName
		{
			get;
			set;
		}
		
		public string ApportionmentTiplesaPropertyName
		{
			get;
			set;
		}
		
		public string ApportionmentUchLesnichPropertyName
		{
			get;
			set;
		}
		
		public string ApportionmentAreaPropertyName
		{
			get;
			set;
		}
		
		public string QuarterLayerId
		{
			get;
			set;
		}
		
		public string QuarterLayerNumberPropertyName
		{
			get;
			set;
		}
		
		public string QuarterLayerFireClassPropertyName
		{
			get;
			set;
		}
		
		public string QuarterLayerAreaPropertyName
		{
			get;
			set;
		}
		
		public string QuarterLayerUchLesnichPropertyName
		{
			get;
			set;
		}
		
		public string PolygonStyle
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
		
		public string OutputShapeFileDirectory
		{
			get;
			set;
		}
		
		/// <summary>
		/// The two save flags are independent: nothing here requires either one to be set, and both
		/// start as false.
		/// </summary>
		public bool SaveResultInShape { get; set; }
		
		public bool SaveResultInServer { get; set; }
		
		public void ValidateParameters()
		{
		}
	}
}
