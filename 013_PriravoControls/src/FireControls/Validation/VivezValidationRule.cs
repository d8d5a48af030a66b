/*
 * Fails when a PeopleWork's Exported exceeds its Working, with each null counted as 0. A first
 * item that is not a PeopleWork passes.
 */
using Data.Galretia.Model.Old;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Validation
{
	public class VivezValidationRule : ValidationRule
	{

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			BindingGroup bindingGroup = (BindingGroup)value;

			// The value must be a non-null BindingGroup, otherwise reading Items throws.
			if (bindingGroup.Items.Count > 0)
			{
				var validationResult = new ValidationResult(false, "Количество 'вывезенных людей' не должно превышать кол-ва 'работающих людей'");

				decimal count1 = 0;
				decimal count2 = 0;

				PeopleWork peopleWork = bindingGroup.Items[0] as PeopleWork;

				if (peopleWork != null)
				{
					if (peopleWork.Working != null)
						count1 = peopleWork.Working.Value;

					if (peopleWork.Exported != null)
						count2 = peopleWork.Exported.Value;

					// Example: Working 5 and Exported 7 fails, while Exported 5 passes.
					if (count2 > count1)
						return validationResult;
				}
			}

			return ValidationResult.ValidResult;
		}
	}
}
