/*
 * Adapts an IRule to WPF binding validation. The bound value is turned into a string and handed to
 * the rule. A ValidationException from the rule becomes a failed ValidationResult carrying its
 * message, and any other exception leaves this method uncaught.
 */
using System.Globalization;
using System.Windows.Controls;
using Torsalin.MetaData.Interfaces;
namespace Torsalin.GenUI.ValidationRules
{
    public class Validator : System.Windows.Controls.ValidationRule
    {
        IRule rule;
        public Validator()
        {
         
        }

        public IRule Rule
        {
            get { return rule; }
            set { rule = value; }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string validValue;
            // A null value reaches the rule as null, not as an empty string.
            if (value == null)
                validValue = null;
            else
                validValue = value.ToString();
            // The rule throws a ValidationException with its message for an invalid value.
            try
            {
                rule.Validate(validValue, cultureInfo);
            }
            catch (Torsalin.Exceptions.ValidationException e)
            {
                return new ValidationResult(false, e.Message);
            }
            return ValidationResult.ValidResult;
        }
    }
}
