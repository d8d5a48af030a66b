/*
 * Holds the settings for one fire forecast run: the forecast and fire-layer dates, layer ids, the
 * attribute names to read from the apportionment and weather data, and output options. Dt is
 * computed from the two dates rather than stored. ValidateParameters checks the layer list and the
 * output directory settings. Clone gives a copy whose layer-id list is a separate list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Priravo.Calculation.Model
{
	public class FireForecastParameters
	{
		public DateTime ForecastDate
		{
			get;
			set;
		}

		public string FireLayerId
		{
			get;
			set;
		}

		public DateTime FireLayerDate
		{
			get;
			set;
		}

		public IList<string> ApportionmentLayerId
		{
			get;
			set;
		}

		public string ApportionmentIdPropertyName
		{
			get;
			set;
		}

		public string ApportionmentNamePropertyName
		{
			get;
			set;
		}

		public string ApportionmentCompletenessPropertyName
		{
			get;
			set;
		}

		public string ApportionmentKfCompositionPropertyName
		{
			get;
			set;
		}

		public string ApportionmentMrCompositionPropertyName
		{
			get;
			set;
		}

		public string ApportionmentAgePropertyName
		{
			get;
			set;
		}

		public string ApportionmentAverageHeightPropertyName
		{
			get;
			set;
		}

		public string ApportionmentTiplesaPropertyName
		{
			get;
			set;
		}

		public string WeatherTerritoryIdPropertyName
		{
			get;
			set;
		}

		public string WeatherMeteostationIdPropertyName
		{
			get;
			set;
		}

		/// <summary>
		/// Hours from FireLayerDate to ForecastDate, with fractions kept. For example, a layer at
		/// 08:00 and a forecast at 20:00 the same day give 12.0. A forecast before the layer date
		/// gives a negative value.
		/// </summary>
		public double Dt
		{
			get
			{
				return (ForecastDate - FireLayerDate).TotalHours;
			}
		}

		public string ForecastLayerRusname
		{
			get;
			set;
		}

		public int ArcMinimumLength
		{
			get;
			set;
		}

		public bool SaveAllIteration
		{
			get;
			set;
		}

		public string OutputShapeFileDirectory
		{
			get;
			set;
		}

		public bool SaveResultInShape
		{
			get;
			set;
		}

		public string SourceFileDirectory { get; set; }

		/// <summary>
		/// Stops at the first failed check by throwing a bare Exception with no message. The checks
		/// fail on a null or empty layer list, on SaveAllIteration with no output directory, and on
		/// SaveResultInShape when the directory does not exist.
		/// </summary>
		public void ValidateParameters()
		{
			if (ApportionmentLayerId == null || ApportionmentLayerId.Count == 0)
			{
				throw new Exception();
			}
			if (SaveAllIteration && OutputShapeFileDirectory == null)
			{
				throw new Exception();
			}
			// A null directory becomes "" here, so Directory.Exists just returns false for it.
			if (SaveResultInShape && !Directory.Exists(OutputShapeFileDirectory ?? ""))
			{
				throw new Exception();
			}
		}

		public FireForecastParameters Clone()
		{
			FireForecastParameters fireForecastParameters = new FireForecastParameters();
			fireForecastParameters.ForecastDate = ForecastDate;
			fireForecastParameters.FireLayerDate = FireLayerDate;
			fireForecastParameters.FireLayerId = FireLayerId;
			// Copying into a new List means adding or removing ids on the clone leaves the
			// original's list unchanged. The string values are shared, which is harmless because
			// strings are immutable.
			fireForecastParameters.ApportionmentLayerId = ApportionmentLayerId == null ? null : new List<string>(ApportionmentLayerId);
			fireForecastParameters.ApportionmentIdPropertyName = ApportionmentIdPropertyName;
			fireForecastParameters.ApportionmentNamePropertyName = ApportionmentNamePropertyName;
			fireForecastParameters.ApportionmentCompletenessPropertyName = ApportionmentCompletenessPropertyName;
			fireForecastParameters.ApportionmentKfCompositionPropertyName = ApportionmentKfCompositionPropertyName;
			fireForecastParameters.ApportionmentMrCompositionPropertyName = ApportionmentMrCompositionPropertyName;
			fireForecastParameters.ApportionmentAgePropertyName = ApportionmentAgePropertyName;
			fireForecastParameters.ApportionmentAverageHeightPropertyName = ApportionmentAverageHeightPropertyName;
			fireForecastParameters.ApportionmentTiplesaPropertyName = ApportionmentTiplesaPropertyName;
			fireForecastParameters.WeatherTerritoryIdPropertyName = WeatherTerritoryIdPropertyName;
			fireForecastParameters.WeatherMeteostationIdPropertyName = WeatherMeteostationIdPropertyName;
			fireForecastParameters.ForecastLayerRusname = ForecastLayerRusname;
			fireForecastParameters.ArcMinimumLength = ArcMinimumLength;
			fireForecastParameters.SaveAllIteration = SaveAllIteration;
			fireForecastParameters.OutputShapeFileDirectory = OutputShapeFileDirectory;
			fireForecastParameters.SaveResultInShape = SaveResultInShape;
			fireForecastParameters.SourceFileDirectory = SourceFileDirectory;
			return fireForecastParameters;
		}

		public FireForecastParameters()
		{
		}
	}
}
