/*
 * Works out a boolean from the stored meteo settings and ignores the bound value. On each call it
 * fills a new settings model through the registered IAdjustmentSaver. It returns false only when
 * MeteoAuto is 1 and the converter parameter names the selected method.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Priravo.Common.Model;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.MeteoControls.Converter
{
    public class IsMeteoManualAndMethodConverterToBoolean : IValueConverter
    {
        public object Convert(object value,
            Type targetType, object parameter, CultureInfo culture)
        {
            MeteoAdjustmentModel adjModel = new MeteoAdjustmentModel();
            Torsalin.Interfaces.Environment.IAdjustmentSaver adjSaver =
                RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>();
            if (adjSaver != null)
            {
                adjSaver.Fill(adjModel);
                if (adjModel.MeteoAuto == 1)
                {
                    // A non-string parameter throws InvalidCastException here.
                    string param = (string)parameter;
                    if (string.IsNullOrEmpty(param))
                    {
                        return true;
                    }
                    // For example, with method PV2 and parameter "pv2,Nesterov", the lowercased
                    // text contains "pv2", so the result is false. A parameter of "PV1" gives
                    // true.
                    return !((adjModel.MeteoMethod == MeteoTypes.Nesterov && param.ToLower().Contains("nesterov")) ||
                             (adjModel.MeteoMethod == MeteoTypes.PV1 && param.ToLower().Contains("pv1")) ||
                             (adjModel.MeteoMethod == MeteoTypes.PV2 && param.ToLower().Contains("pv2")));
                }
            }

            // Reached when no saver is registered or when MeteoAuto is not 1.
            return true;
        }

        public object ConvertBack(object value,
            Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
