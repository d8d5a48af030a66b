/*
 * Validates the _ar area fields of a Dinamika in one of two forms, decided by what the binding
 * group holds. When the first item is a Dinamika, a group named ArTop fails if nPverh_ar exceeds
 * nPles_ar, and one named ArPodz fails if nPpodz_ar exceeds nPles_ar. When the first item is a
 * list of the Fires and the edited Dinamika, every broken rule goes into one message. Those rules
 * are: soil or top area above nPles_ar, and nPles_ar below the previous record's or above the next
 * record's by tDateTime.
 */
using System.Windows.Controls;
using Data.Galretia.Model.Old;
using System.Globalization;
using System.Windows.Data;
using System.Linq;

namespace Priravo.Controls.FireControls.Validation
{
    public class SquareArValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            BindingGroup groupbox = (BindingGroup)value;

            // A null or empty group passes before any item is read.
            if (groupbox == null || groupbox.Items.Count <= 0) return ValidationResult.ValidResult;

            var fbTypeName = groupbox.Name;
            // Any group name other than ArTop gets the soil wording, though only ArTop and ArPodz
            // run the single-record checks.
            var errorType = fbTypeName == "ArTop" ? "'верховая'" : "'почвенная'";

            // проверка на: площадь 'почвенная' <= площади покрытой лесом
            // проверка на: площадь 'верховая' <= площадь покрытой лесом
            var errorMessageMain = "Площадь 'почвенная' не должна превышать арендуемую площадь покрытую лесом.";
            var errorMessageHight = "Площадь 'верховая' не должна превышать арендуемую площадь покрытую лесом.";

            // проверка на: 'Пл. пройд. огнем ар. га' >= 'Пл. пройд. огнем ар. га' пред. дин
            // проверка на: 'Пл. пройд. огнем ар. га' <= 'Пл. пройд. огнем ар. га' след. дин
            var errorMessagePrev = "Арендуемая площадь пройденная огнём, указанная в поле 'Пл. покр. га' не должна быть меньше, чем площадь указанная в предыдущей динамике.";
            var errorMessageNext = "Арендуемая площадь пройденная огнём, указанная в поле 'Пл. покр. га' не должна быть больше, чем площадь, указанная в следующей динамике.";

            // Both single-record checks use this result and stop at the first failure; the list
            // form below builds its own message.
            var invalid = new ValidationResult(false, "Площадь " + errorType + " не должна превышать арендуемую площадь покрытую лесом.");

            if (fbTypeName == "ArTop")// если группа активности верховая
            {
                // Missing values count as 0, so an empty nPles_ar with any positive nPverh_ar
                // fails.
                decimal valueSquareForest = (groupbox.Items[0] as Data.Galretia.Model.Old.Dinamika).nPles_ar.HasValue ? (groupbox.Items[0] as Data.Galretia.Model.Old.Dinamika).nPles_ar.Value : 0;
                decimal valueSquareTop = (groupbox.Items[0] as Data.Galretia.Model.Old.Dinamika).nPverh_ar.HasValue ? (groupbox.Items[0] as Data.Galretia.Model.Old.Dinamika).nPverh_ar.Value : 0;
                if (valueSquareTop > valueSquareForest)
                {
                    return invalid;
                }
            }

            if (fbTypeName == "ArPodz")// если группа активности почвенная
            {
                decimal valueSquareForest = (groupbox.Items[0] as Data.Galretia.Model.Old.Dinamika).nPles_ar.HasValue ? (groupbox.Items[0] as Data.Galretia.Model.Old.Dinamika).nPles_ar.Value : 0;
                decimal valueSquarePodz = (groupbox.Items[0] as Data.Galretia.Model.Old.Dinamika).nPpodz_ar.HasValue ? (groupbox.Items[0] as Data.Galretia.Model.Old.Dinamika).nPpodz_ar.Value : 0;
                if (valueSquarePodz > valueSquareForest)
                {
                    return invalid;
                }
            }

            if (groupbox.Items.Count > 0)
            {
                // A Dinamika item gives null here and skips the list checks; a list item needs at
                // least two entries, both non-null.
                var objList = (groupbox.Items[0] as System.Collections.Generic.List<object>);
                string err = "";
                if (objList != null && (objList[0] != null && objList.Count > 1 && objList[1] != null))
                {
                    decimal currentItemForestSquare = (objList[1] as Dinamika).nPles_ar.HasValue ? (objList[1] as Dinamika).nPles_ar.Value : 0;
                    decimal currentItemSoilSquare = (objList[1] as Dinamika).nPpodz_ar.HasValue ? (objList[1] as Dinamika).nPpodz_ar.Value : 0;
                    decimal currentItemHightSquare = (objList[1] as Dinamika).nPverh_ar.HasValue ? (objList[1] as Dinamika).nPverh_ar.Value : 0;

                    // Each failing rule appends its message, with a blank line before all but the
                    // first, so the user sees every problem at once.
                    if (currentItemForestSquare < currentItemSoilSquare)
                    {
                        if (!string.IsNullOrEmpty(err))
                            err += "\n\n" + errorMessageMain;
                        else
                            err += errorMessageMain;
                    }

                    if (currentItemForestSquare < currentItemHightSquare)
                    {
                        if (!string.IsNullOrEmpty(err))
                            err += "\n\n" + errorMessageHight;
                        else
                            err += errorMessageHight;
                    }

                    // Records are ordered by tDateTime, so previous and next follow time.
                    var dinList = (objList[0] as Fires).Dinamika
                                     .OrderBy(q => q.tDateTime)
                                     .ToList();

                    // Index 0 has no previous record and the last index has no next one, so those
                    // checks are skipped there.
                    int currentIndex = dinList.IndexOf(objList[1] as Dinamika);
                    // проверка площади по динамики, которая идет до выбраной
                    if (currentIndex > 0)
                    {
                        // A missing previous nPles_ar counts as 0, which any non-negative current
                        // value meets.
                        decimal previousArSquare = dinList.ElementAt(currentIndex - 1).nPles_ar.HasValue ? dinList.ElementAt(currentIndex - 1).nPles_ar.Value : 0;

                        if (currentItemForestSquare < previousArSquare)
                        {
                            if (!string.IsNullOrEmpty(err))
                                err += "\n\n" + errorMessagePrev;
                            else
                                err += errorMessagePrev;
                        }
                    }
                    // проверкп площади по динамики, которая идет после выбранной
                    if (currentIndex != dinList.Count() - 1)
                    {
                        // Example: current nPles_ar 10, soil 12, top 11, previous 15 and next 20
                        // give three messages (soil, top and previous); 10 > 20 is false, so no
                        // next message.
                        decimal nextArSquare = dinList.ElementAt(currentIndex + 1).nPles_ar.HasValue ? dinList.ElementAt(currentIndex + 1).nPles_ar.Value : 0;

                        if (currentItemForestSquare > nextArSquare)
                        {
                            if (!string.IsNullOrEmpty(err))
                                err += "\n\n" + errorMessageNext;
                            else
                                err += errorMessageNext;
                        }

                    }
                }
                // An empty err means every list check passed.
                if (!string.IsNullOrEmpty(err))
                    return new ValidationResult(false, err);
            }
            return ValidationResult.ValidResult;
        }
    }
}
