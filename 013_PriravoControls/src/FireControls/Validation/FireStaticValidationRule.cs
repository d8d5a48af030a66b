/*
 * Checks one required field picked by ValidationType. Leshoz needs a non-empty Guid, while Prinad
 * and Zona each need a non-zero decimal. A null value passes, as does any other ValidationType.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Priravo.Controls.FireControls.Validation
{
    public class FireStaticValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if(value == null)
                return ValidationResult.ValidResult;

            switch (ValidationType)
            {
                case FireStaticValidationEnum.Leshoz:
                    // Guid.Empty counts as the unfilled state for this field.
                    if ((Guid)value == Guid.Empty)
                        return new ValidationResult(false, "Не заполнено поле \"Лесничество\"");
                    break;
                case FireStaticValidationEnum.Prinad:
                    // This unboxes to decimal, so the bound value must be a boxed decimal; a boxed
                    // int or double cannot be unboxed as decimal.
                    if ((decimal)value == 0)
                        return new ValidationResult(false, "Не заполнено поле \"Принадлежность\"");
                    break;
                case FireStaticValidationEnum.Zona:
                    if ((decimal)value == 0)
                        return new ValidationResult(false, "Не заполнено поле \"Зона\"");
                    break;
            }
            return ValidationResult.ValidResult;
        }

        public FireStaticValidationEnum ValidationType { get; set; }
    }
}
