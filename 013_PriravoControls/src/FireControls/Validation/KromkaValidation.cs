/*
 * Group rule on a Dinamika: a positive FireBorderLength is rejected when the Pstate code is 5 or
 * 7. A missing length counts as 0 and a missing Pstate as code 0, so either one passes.
 */
using System.Windows.Controls;
using Data.Galretia.Model.Old;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Validation
{
    public class KromkaValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            BindingGroup groupbox = (BindingGroup)value;

            if (groupbox.Items.Count > 0)
            {
                var valid = new ValidationResult(false,
                    "Значение кромки активного горения, для локализованных и ликвидированных пожаров, должно быть равно нулю");

                decimal kromka = (groupbox.Items[0] as Dinamika).FireBorderLength.HasValue ? (groupbox.Items[0] as Dinamika).FireBorderLength.Value : 0;
                decimal pstateKod = (groupbox.Items[0] as Dinamika).Pstate != null ? (groupbox.Items[0] as Dinamika).Pstate.kod : 0;

                // Example: length 0.5 with code 7 fails, while length 0 passes whatever the code.
                if (kromka > 0)
                    if (pstateKod == 7 || pstateKod == 5)
                        return valid;

            }

            return ValidationResult.ValidResult;
        }
    }
}
