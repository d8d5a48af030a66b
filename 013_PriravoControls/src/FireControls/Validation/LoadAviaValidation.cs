/*
 * Group rule on a Dinamika: it fails when nDostAvia exceeds nDost, with each missing value counted
 * as 0. An empty group passes.
 */
using System.Windows.Controls;
using Data.Galretia.Model.Old;
using System.Windows.Data;
using System.Globalization;

namespace Priravo.Controls.FireControls.Validation
{
    public class LoadAviaValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            BindingGroup groupbox = (BindingGroup)value;

            if (groupbox.Items.Count > 0)
            {
                var valid = new ValidationResult(false,
                    "Величина груза, 'доставленного в том числе авиацией' не должна превышать величину всего доставленного груза");

                decimal nDost = (groupbox.Items[0] as Dinamika).nDost.HasValue
                    ? (groupbox.Items[0] as Dinamika).nDost.Value
                    : 0;

                decimal nDostAvia = (groupbox.Items[0] as Dinamika).nDostAvia.HasValue
                    ? (groupbox.Items[0] as Dinamika).nDostAvia.Value
                    : 0;

                // Equal values pass. nDost missing with nDostAvia 4 gives 0 < 4, which fails, so
                // the air amount needs a total at least as large.
                if (nDost < nDostAvia)
                    return valid;
            }

            return ValidationResult.ValidResult;
        }
    }
}
