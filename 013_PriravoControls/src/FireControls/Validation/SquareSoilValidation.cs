/*
 * Group rule on a Dinamika: it fails when nPpodz exceeds nPles, with missing values as 0. It
 * reports only for groups named SqrForest or BgSqrSoil where the named area is non-negative. Other
 * group names pass.
 */
using System.Windows.Controls;
using Data.Galretia.Model.Old;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Validation
{
    public class SquareSoilValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            BindingGroup groupbox = (BindingGroup)value;

            if (groupbox.Items.Count > 0)
            {
                decimal valuePoochPoSoil = (groupbox.Items[0] as Dinamika).nPpodz.HasValue ? (groupbox.Items[0] as Dinamika).nPpodz.Value : 0;
                decimal valuePoochPoForest = (groupbox.Items[0] as Dinamika).nPles.HasValue ? (groupbox.Items[0] as Dinamika).nPles.Value : 0;

                var groupBoxName = groupbox.Name;

                if (valuePoochPoSoil > valuePoochPoForest)
                {
                    // Example: nPpodz 5 with nPles missing, in group BgSqrSoil, gives 5 > 0 and 5
                    // >= 0, so it fails.
                    if ((groupBoxName == "SqrForest" && valuePoochPoForest >= 0) || (groupBoxName == "BgSqrSoil" && valuePoochPoSoil >= 0))
                        return new ValidationResult(false, "Площадь 'почвенная' не должна превышать площадь покрытую лесом.");
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
