/*
 * Group rule on a Dinamika: it fails when nPverh exceeds nPles, with missing values as 0. It
 * reports only for groups named SqrForest or BgSqrTop where the named area is non-negative. Other
 * group names pass.
 */
using System.Windows.Controls;
using Data.Galretia.Model.Old;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Validation
{
    public class SquareTopValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            BindingGroup groupbox = (BindingGroup)value;

            if (groupbox.Items.Count > 0)
            {
                decimal valuePoochPoForest = (groupbox.Items[0] as Dinamika).nPles.HasValue ? (groupbox.Items[0] as Dinamika).nPles.Value : 0;
                decimal valuePoochPoTop = (groupbox.Items[0] as Dinamika).nPverh.HasValue ? (groupbox.Items[0] as Dinamika).nPverh.Value : 0;
                var groupBoxName = groupbox.Name;

                if (valuePoochPoTop > valuePoochPoForest)
                {
                    // Example: nPverh 3 with nPles missing, in group SqrForest, gives 3 > 0 and
                    // nPles 0 >= 0, so it fails.
                    if ((groupBoxName == "SqrForest" && valuePoochPoForest >= 0) || (groupBoxName == "BgSqrTop" && valuePoochPoTop >= 0))
                        return new ValidationResult(false, "Площадь 'верховая' не должна превышать площадь покрытую лесом.");
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
