/*
 * Resolves the item a selector should show as selected, from the source list in values[0] and the
 * parameter "Lesvo" or "RNK". For "Lesvo", a one-item list yields that item; otherwise the result
 * is the Leshoz whose LeshozId matches the id text in values[1]. For "RNK", the RNK is matched
 * either by a Guid in values[1] or by the RnkId of a Leshoz in values[3] or values[2]. Every other
 * case, and any exception, gives null.
 */
using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    public class SelectValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string par = System.Convert.ToString(parameter);
                if (values[0] != null)
                {
                    if (par == "Lesvo")
                    {
                        List<Leshoz> lesvoCollection = values[0] as List<Leshoz>;
                        // A single entry is chosen even when values[1] names another id. A
                        // values[0] that is not a List of Leshoz makes Count throw, and the catch
                        // returns null.
                        if (lesvoCollection.Count == 1)
                        {
                            return lesvoCollection[0];
                        }
                        if (values[1] != null)
                        {
                            // Unparsable text falls back to Guid.Empty, which matches only a
                            // record stored with that id.
                            if (!Guid.TryParse(values[1].ToString(), out var leshozId))
                            {
                                leshozId = Guid.Empty;
                            }

                            return lesvoCollection.FirstOrDefault(q => q.LeshozId == leshozId);
                        }
                    }

                    if (par == "RNK")
                    {
                        List<RNK> Allrnk = values[0] as List<RNK>;
                        if (Allrnk == null)
                        {
                            return null;
                        }

                        // Without an explicit id, the Leshoz in values[3] takes precedence over
                        // the one in values[2].
                        if (values[1] == null)
                        {
                            Leshoz lesvo = values[3] as Leshoz;
                            if (lesvo == null)
                            {
                                lesvo = values[2] as Leshoz;
                            }
                            return lesvo != null ? Allrnk.FirstOrDefault(x => x.RnkId == lesvo.RnkId) : null;
                        }
                        else
                        {
                            // The as cast turns a value that is not a Guid into null, and that
                            // null is then compared with each RnkId.
                            var rnkId = values[1] as Guid?;
                            return Allrnk.FirstOrDefault(x => x.RnkId == rnkId);
                        }
                    }
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // ConvertBack hands the binding an array of four null entries.
            object[] r = new object[4];
            return r;
        }
    }
}
