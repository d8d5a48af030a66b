/*
 * Checks that an area on one Dinamika does not go backward in time among the Dinamika records of
 * its fire. The binding group's first item must be a list holding the Fires at index 0 and the
 * edited Dinamika at index 1. The group name picks the field: nPneles_ar for BgUnCoverAr and
 * nPneles2008_ar for BgNoForestAr; any other name passes. After sorting by tDateTime, the edited
 * value must be no less than the previous record's and no more than the next one's.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Data.Galretia.Model.Old;
using System.Globalization;

namespace Priravo.Controls.FireControls.Validation
{
    public class NoForestUnCoverSquareArValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            BindingGroup groupbox = (BindingGroup)value;
            try
            {

                if (groupbox != null && groupbox.Items.Count > 0)
                {
                    // An item that is not a List<object> gives null here, and the whole check is
                    // skipped.
                    System.Collections.Generic.List<object> objList = groupbox.Items[0] as System.Collections.Generic.List<object>;
                    if (objList != null)
                    {
                        // Both areas are read up front, with missing values as 0; only the one
                        // matching the group name is compared below.
                        var currentItemUnCoverSquare = (objList[1] as Dinamika).nPneles_ar.GetValueOrDefault();
                        var currentItemNoForestSquare = (objList[1] as Dinamika).nPneles2008_ar.GetValueOrDefault();

                        var errorMessage = "";

                        var fBTypeName = groupbox.Name;

                        if (fBTypeName == "BgUnCoverAr" || fBTypeName == "BgNoForestAr")
                        {
                            if (objList[0] != null)
                            {
                                // Ordering by tDateTime decides which records count as previous
                                // and next, whatever their order in the Fires collection.
                                var dinList = (objList[0] as Fires).Dinamika
                                    .OrderBy(q => q.tDateTime)
                                    .ToList();
                                if (objList[1] != null)
                                {
                                    int currentIndex = dinList.IndexOf(objList[1] as Dinamika);

                                    string errorPart = null;
                                    string compareType = "";
                                    string compareTypeText = "следующей";
                                    // errorPart only names the field in the message; the
                                    // comparison branches below test the group name again.
                                    if (fBTypeName == "BgUnCoverAr")
                                        errorPart = "'Пл. непокр. ар. га'";

                                    if (fBTypeName == "BgNoForestAr")
                                        errorPart = "'Пл. нелес. ар. га'";
                                    // проверка площади по динамики, которая идет до выбраной
                                    if (currentIndex > 0)
                                    {
                                        // The first record has no predecessor, so this lower-bound
                                        // check runs only from index 1 on.
                                        decimal previousSquare = 0;
                                        compareType = "меньше";
                                        compareTypeText = "предыдущей";

                                        string errorMess = "Площадь пройденная огнем, указанная в поле " + errorPart + " не должна быть " + compareType + ", чем площадь, указанная в " + compareTypeText + " динамике";

                                        if (fBTypeName == "BgUnCoverAr")
                                        {
                                            // A previous record with no value counts as 0, which
                                            // any non-negative current value meets.
                                            previousSquare = dinList.ElementAt(currentIndex - 1).nPneles_ar.HasValue ? dinList.ElementAt(currentIndex - 1).nPneles_ar.Value : 0;

                                            if (currentItemUnCoverSquare < previousSquare)
                                                return new ValidationResult(false, errorMess);
                                        }

                                        if (fBTypeName == "BgNoForestAr")
                                        {
                                            previousSquare = dinList.ElementAt(currentIndex - 1).nPneles2008_ar.HasValue ? dinList.ElementAt(currentIndex - 1).nPneles2008_ar.Value : 0;

                                            if (currentItemNoForestSquare < previousSquare)
                                                return new ValidationResult(false, errorMess);
                                        }
                                    }

                                    // проверкп площади по динамике, которая идет после выбранной
                                    if (currentIndex != dinList.Count() - 1)
                                    {
                                        // The last record has no successor; for every other
                                        // record, the next one gives an upper bound.
                                        compareType = "больше";
                                        compareTypeText = "следующей";

                                        string errorMess = "Площадь пройденная огнем, указанная в поле " + errorPart + " не должна быть " + compareType + ", чем площадь, указанная в " + compareTypeText + " динамике";

                                        decimal nextSquare = 0;

                                        if (fBTypeName == "BgUnCoverAr")
                                        {
                                            // A next record with no value counts as 0, so a
                                            // positive current value then fails: 8 against an
                                            // empty next gives 8 > 0.
                                            nextSquare = dinList.ElementAt(currentIndex + 1).nPneles_ar.HasValue ? dinList.ElementAt(currentIndex + 1).nPneles_ar.Value : 0;

                                            // Example: sorted values 5, 8, 12 with the middle one
                                            // edited to 13 gives 13 > 12, which fails. Edited to 4
                                            // instead, it fails against 5 above.
                                            if (currentItemUnCoverSquare > nextSquare)
                                                return new ValidationResult(false, errorMess);
                                        }

                                        if (fBTypeName == "BgNoForestAr")
                                        {
                                            nextSquare = dinList.ElementAt(currentIndex + 1).nPneles2008_ar.HasValue ? dinList.ElementAt(currentIndex + 1).nPneles2008_ar.Value : 0;

                                            if (currentItemNoForestSquare > nextSquare)
                                                return new ValidationResult(false, errorMess);
                                        }
                                    }
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(errorMessage))
                            return new ValidationResult(false, errorMessage);

                    }
                }
            }
            catch (Exception)
            {
                // Errors thrown inside the try end here and pass validation. Examples are a list
                // shorter than two entries or an index 0 entry that is not a Fires.
                return ValidationResult.ValidResult;
            }
            return ValidationResult.ValidResult;
        }
    }
}
