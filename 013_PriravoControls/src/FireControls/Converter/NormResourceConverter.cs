/*
 * Computes the recommended number of people or machines for a fire from a Dinamika record, or
 * returns a Russian message saying why it cannot. It needs a latitude, a longitude and a Leshoz on
 * the fire. It looks up meteo data for the record's date and position, and picks a fire-danger
 * index according to the meteo method in the stored adjustments. The total square, that index and
 * the mean wind go into GetFireResourcesPleshkovVersion, and the parameter selects Humans or
 * Technics from the result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Data.Galretia.Model.Old;
using Priravo.Calculation;
using Priravo.Calculation.Model;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Environment;
using Priravo.Common.Model;



namespace Priravo.Controls.FireControls.Converter
{
    internal class NormResourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                var dinamika = value as Dinamika;

                // A missing or zero latitude is reported as missing fire coordinates.
                if (!dinamika.Fires.nShirota.HasValue || dinamika.Fires.nShirota.Value == 0)
                {
                    return string.Format("Не заданы координаты пожара", new object[] { });
                }

                // A missing or zero longitude, or a fire without a Leshoz, ends in the same
                // missing-coordinates message at the end of the method.
                if (dinamika.Fires.nDolgota.HasValue && dinamika.Fires.nDolgota.Value != 0 && dinamika.Fires.Leshoz != null)
                {
                    FireResources fireResources = new FireResources();

                    var meteoInfo = MeteoHelper.FindMeteoInfo(dinamika.tDateTime.Date, (double)dinamika.Fires.nShirota.Value, (double)dinamika.Fires.nDolgota.Value, dinamika.Fires.Leshoz.TerId);
                    // Method 0 is used when RC has no IAdjustmentSaver.
                    int meteoMethodTypeId = 0;
                    IAdjustmentSaver adjustmentSaver = RC.Get<IAdjustmentSaver>();
                    if (adjustmentSaver != null)
                    {
                        var meteoAdj = new MeteoAdjustmentModel();
                        adjustmentSaver.Fill(meteoAdj);
                        meteoMethodTypeId = meteoAdj.MeteoMethod;
                    }
                    if (meteoInfo != null)
                    {
                        // Method 0 uses KPONesterov, 1 uses KPOPV1 and 2 uses KPOPV2. A missing
                        // index or wind speed is passed as NaN. Any other method id keeps the
                        // default FireResources created above.
                        switch (meteoMethodTypeId)
                        {
                            case 0:
                                fireResources = Priravo.Calculation.CalculationOfResourcesModul.GetFireResourcesPleshkovVersion((double)dinamika.SquareTotal(), (meteoInfo.KPONesterov == null) ? double.NaN : (double)meteoInfo.KPONesterov, (meteoInfo.WindAvg == null) ? double.NaN : (double) meteoInfo.WindAvg);
                                break;
                            case 1:
                                fireResources = Priravo.Calculation.CalculationOfResourcesModul.GetFireResourcesPleshkovVersion((double)dinamika.SquareTotal(), (meteoInfo.KPOPV1 == null) ? double.NaN : (double)meteoInfo.KPOPV1, (meteoInfo.WindAvg == null) ? double.NaN : (double)meteoInfo.WindAvg);
                                break;
                            case 2:
                                fireResources = Priravo.Calculation.CalculationOfResourcesModul.GetFireResourcesPleshkovVersion((double)dinamika.SquareTotal(), (meteoInfo.KPOPV2 == null) ? double.NaN : (double)meteoInfo.KPOPV2, (meteoInfo.WindAvg == null) ? double.NaN : (double)meteoInfo.WindAvg);
                                break;
                        }

                        // The parameter is matched without regard to case, so "People" and
                        // "TECHNIC" both work. Any other parameter gives null.
                        switch (parameter.ToString().ToLower())
                        {
                            case "people":
                                return fireResources.Humans;
                            case "technic":
                                return fireResources.Technics;
                            default:
                                return null;
                        }
                    }
                    else
                    {
                        // Without meteo data, the message names the nearest meteo station when one
                        // is found and gives the date as dd.MM.yyyy.
                        var nearestMeteo = MeteoHelper.GetNearestMeteostationToPoint((double)dinamika.Fires.nShirota.Value, (double)dinamika.Fires.nDolgota.Value, dinamika.Fires.Leshoz.TerId);
                        if (nearestMeteo != null)
                        {
                            return string.Format("Отсутствует метеоинформация по ближайшей метеостанции ({0}) на {1}", nearestMeteo.Name, dinamika.tDateTime.Date.ToString("dd.MM.yyyy"));
                        }
                        else
                        {
                            return string.Format("Отсутствует метеоинформация по ближайшей метеостанции на {0}", dinamika.tDateTime.Date.ToString("dd.MM.yyyy"));
                        }

                    }
                }

                return string.Format("Не заданы координаты пожара", new object[] { });
                }

            return null;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Only one-way binding is supported, so ConvertBack throws.
            throw new NotImplementedException();

        }
    }
}
