/*
 * Turns an id into a short display text by looking it up in the list in values[0], with the
 * parameter naming the kind of list. "ALO" returns the alo_sokr of the ALO whose AloId matches
 * values[1]. "Leshoz" and "Lesvo" both return the name_lesh of the Leshoz whose LeshozId matches,
 * so they differ only in the list the binding supplies. The id is read from the text of values[1],
 * and an unparsable one becomes Guid.Empty. A null or wrongly typed list, an unmatched id, or any
 * other parameter gives null, and ConvertBack returns null.
 */
using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    public class ShortInformationConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] != null)
            {
                var par = System.Convert.ToString(parameter);
                switch (par)
                {
                    case "ALO":
                        List<ALO> allALO = values[0] as List<ALO>;
                        if (allALO != null)
                        {
                            // For ALO, a null values[1] still runs the search with Guid.Empty, so
                            // an ALO stored with an empty id would be found.
                            Guid guidAloId = Guid.Empty;
                            if (values[1] != null)
                            {
                                if (!Guid.TryParse(values[1].ToString(), out guidAloId))
                                {
                                    guidAloId = Guid.Empty;
                                }
                            }
                            // FirstOrDefault takes the first match when ids repeat in the list.
                            var alo=allALO.Where(q => q.AloId == guidAloId).FirstOrDefault();
                            if (alo != null)
                            {
                                return alo.alo_sokr;
                            }
                            return null;
                        }
                        else
                        {
                            return null;
                        }
                    case "Leshoz":
                        List<Leshoz> allLeshozes = values[0] as List<Leshoz>;
                        if (allLeshozes != null)
                        {
                            // Unlike the ALO case, a null id here returns null without searching.
                            if (values[1] != null)
                            {
                                Guid leshozId;
                                if(!Guid.TryParse(values[1].ToString(), out leshozId))
                                {
                                    leshozId = Guid.Empty;
                                }
                                var leshoz=allLeshozes.Where(q => q.LeshozId == leshozId).FirstOrDefault();
                                if (leshoz != null)
                                {
                                    return leshoz.name_lesh;
                                }
                            }
                            return null;
                        }
                        else
                        {
                            return null;
                        }
                    case "Lesvo":
                        List<Leshoz> allLesvoes = values[0] as List<Leshoz>;
                        if (allLesvoes != null)
                        {
                            if (values[1] != null)
                            {
                                Guid lesvoId;
                                if (!Guid.TryParse(values[1].ToString(), out lesvoId))
                                {
                                    lesvoId = Guid.Empty;
                                }
                                // Same lookup as the Leshoz case, reading LeshozId and name_lesh.
                                var lesvo = allLesvoes.Where(q => q.LeshozId == lesvoId).FirstOrDefault();
                                if (lesvo != null)
                                {
                                    return lesvo.name_lesh;
                                }
                            }
                            return null;
                        }
                        else
                        {
                            return null;
                        }
                }

            }
            else
            {
                return null;
            }

            // Reached only when the parameter matches no case.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
