/*
 * Builds tooltip text from validation messages. With the parameter "ToolTipMessage", slot [0] is a
 * collection of cards, each with a name and a list of elements that map CardTypeErrorEnum to
 * message text. The card whose name equals slot [1] is found, and its messages are joined one per
 * line, each distinct text once. With "ToolTipMessageStatic", slot [0] is a list of pairs whose
 * second items are joined the same way. A missing or empty collection, an unknown card or any
 * other parameter gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using Data.Galretia.Model.Old;
using Priravo.Controls.FireControls.Model;
using Torsalin.ReferenceCollector;


namespace Priravo.Controls.FireControls.Converter
{
    public class ToolTipMessageConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter.Equals("ToolTipMessage"))
            {
                var dictionaryResultString = values[0] as ObservableCollection<Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>>>;
                //item1-имя карты, item2-список элементов на карте
                if (dictionaryResultString == null || dictionaryResultString.Count == 0) return string.Empty;

                // values[1].ToString() throws if slot [1] is null.
                var singleResult = dictionaryResultString
                    .FirstOrDefault(x => x.Item1 == values[1].ToString());

                if (singleResult != null)
                {
                    var yetSeenErrors = new List<string>();
                    var EndResult = new StringBuilder();

                    foreach (Tuple<string, Dictionary<CardTypeErrorEnum, string>> dictionaryPart in singleResult.Item2)
                    {
                        foreach (KeyValuePair<CardTypeErrorEnum, string> errorPair in dictionaryPart.Item2)
                        {
                            // Duplicates are found by message text. The same message reported
                            // under two elements or error types appears only once, at the place it
                            // first occurs.
                            if (!yetSeenErrors.Contains(errorPair.Value))
                            {
                                yetSeenErrors.Add(errorPair.Value);
                                EndResult.AppendLine(errorPair.Value);
                            }
                        }
                    }

                    // Removing the last two characters drops the two-character Windows line break
                    // that AppendLine added after the final message.
                    if (EndResult.Length > 2)
                        EndResult = EndResult.Remove(EndResult.Length - 2, 2);
                    return EndResult.ToString();
                }
            }
            else if (parameter.Equals("ToolTipMessageStatic"))
            {
                var result = values[0] as ObservableCollection<Tuple<string, string>>;

                if (result == null || result.Count == 0) return string.Empty;

                var EndResult = new StringBuilder();
                foreach (Tuple<string, string> message in result) EndResult.AppendLine(message.Item2);
                // The final line break is removed here in the same way.
                if (EndResult.Length > 2)
                    EndResult = EndResult.Remove(EndResult.Length - 2, 2);
                return EndResult.ToString();
            }
            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion        
    }
}
