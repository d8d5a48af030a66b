/*
 * Picks which RNK records a multi-binding shows. values[0] is the RNK list, values[1] a list of
 * Leshoz records and values[2] an optional selected Leshoz id. With a selection, the result is the
 * RNK linked to that record, or the whole list when the record has no RnkId. Without a selection,
 * only RNKs referenced by some Leshoz in the list are returned. With no Leshoz list, values[0] is
 * passed through, and exceptions become null.
 */
using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    public class SelectRNKConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[1] != null)
                {
                    if (values[2] != null)
                    {
                        List<Leshoz> AllLestvo = values[1] as List<Leshoz>;
                        // An unparsable id stays Guid.Empty. When no record matches, leshoz is
                        // null, reading its RnkId throws, and the catch returns null.
                        Guid.TryParse(values[2].ToString(), out Guid leshozId);
                        Leshoz leshoz = AllLestvo.FirstOrDefault(q => q.LeshozId == leshozId);

                        Guid? rnkId = leshoz.RnkId;

                        IList<RNK> Allrjns = values[0] as IList<RNK>;
                        if (rnkId != null)
                        {
                            var rnk = Allrjns.Where(q => q.RnkId == rnkId).ToList();
                            return rnk;
                        }
                        return Allrjns;
                    }
                    else if (values[2] == null)
                    {
                        List<Leshoz> AllLestvo = values[1] as List<Leshoz>;
                        // ListRn is a deferred projection, so each Contains call walks the Leshoz
                        // list again for that RNK.
                        var ListRn = AllLestvo.Select(q => q.RnkId);
                        IList<RNK> rns = values[0] as IList<RNK>;
                        var lpuAll = rns.Where(x => ListRn.Contains(x.RnkId)).ToList();
                        return lpuAll;
                    }
                }
                else
                {
                    return values[0];
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
