/*
 * Checks one required field chosen by ValidationType. For Type the value must be a non-empty Guid,
 * and for Kvartal its text must be non-empty. A null value passes, as does any other
 * ValidationType.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Priravo.Controls.FireControls.Validation
{
    public class DynamicValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if(value == null)
                return ValidationResult.ValidResult;

            switch (ValidationType)
            {
                case DynamicValidationEnum.Type:
                    // This unboxes to Guid, so for this case the bound value must be a boxed Guid.
                    if ((Guid)value == Guid.Empty)
                        return new ValidationResult(false, "Пустое значение в поле \"Тип\"");
                    break;
                case DynamicValidationEnum.Kvartal:
                    if (string.IsNullOrEmpty(value.ToString()))
                        return new ValidationResult(false, "Пустое значение в поле \"Квартал\"");
                    break;
            }
            return ValidationResult.ValidResult;
        }

        public DynamicValidationEnum ValidationType { get; set; }
    }
}
