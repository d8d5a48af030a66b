/*
 * Cross-field rule for a binding group whose first item is a PeopleWork: it fails when
 * DeliveredAir exceeds Delivered, with either missing value counted as 0. An empty group passes,
 * and so does a first item of another type.
 */
using System.Windows.Controls;
using Data.Galretia.Model.Old;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Validation
{
    public class DostAviaValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // The value must be a BindingGroup; the cast throws otherwise.
            BindingGroup groupbox = (BindingGroup)value;

            if (groupbox.Items.Count > 0)
            {
                var allValid = new ValidationResult(false,
                    "Количество людей, 'доставленных в том числе авиацией', не должно превышать кол-ва 'досталенных' людей");

                if (groupbox.Items[0] is PeopleWork)
                {
                    decimal delivered =
                        (groupbox.Items[0] as PeopleWork).Delivered.HasValue
                            ? (groupbox.Items[0] as PeopleWork).Delivered.Value
                            : 0;

                    decimal delAir =
                        (groupbox.Items[0] as PeopleWork).DeliveredAir.HasValue
                            ? (groupbox.Items[0] as PeopleWork).DeliveredAir.Value
                            : 0;

                    // Equal counts pass. For example, Delivered missing and DeliveredAir 2 gives 0
                    // < 2, which fails.
                    if (delivered < delAir)
                        return allValid;
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
