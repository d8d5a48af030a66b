/*
 * Validates a bound value against optional bounds held in a Ranges object, skipping each bound
 * left null. Validate checks equality first, then the strict upper bound, then the strict lower
 * bound, then the inclusive lower bound. It returns the first failure it meets, so at most one
 * message is shown. CommonErrorText, when set, replaces every per-check message. Ranges derives
 * from DependencyObject, so its bounds are dependency properties that can be set or bound in
 * markup.
 */
using Torsalin.Common.Extensions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Controls.FireControls.Validation
{
    internal class CompareValuesValidationRule : ValidationRule
    {
        public Ranges ValueRanges { get; set; }
        public string CommonErrorText { get; set; }
        /// <summary>
        /// Creates an empty Ranges, so ValueRanges is not null unless replaced; with no bounds set,
        /// every non-null IComparable value passes.
        /// </summary>
        public CompareValuesValidationRule()
        {
            ValueRanges = new Ranges();
        }

        public override ValidationResult Validate(Object value, CultureInfo cultureInfo)
        {
            // if the value is empty don't do anything.
            if (value == null)
            {
                return new ValidationResult(true, null);
            }

            // A non-null value that does not implement IComparable throws instead of returning a
            // failed result.
            IComparable inputAsComparable = value as IComparable;
            if (inputAsComparable == null)
            {
                throw new ArgumentException("Value must be IComparable");
            }

            #region Range Validation
            IComparable mustBeEqualTo = ValueRanges.MustBeEqualTo as IComparable;
            if (mustBeEqualTo != null && inputAsComparable.CompareTo(mustBeEqualTo) != 0)
            {
                return new ValidationResult(false, CommonErrorText ?? "Значение должно быть равно {0}".f(mustBeEqualTo));
            }

            // in case only max value is defined
            IComparable mustBeLessThan = ValueRanges.MustBeLessThan as IComparable;
            // A CompareTo result of zero or more fails, so the bound itself is rejected: with
            // MustBeLessThan 10, an input of 10 fails and 9 passes.
            if (mustBeLessThan != null && inputAsComparable.CompareTo(mustBeLessThan) >= 0)
            {
                return new ValidationResult(false, CommonErrorText ?? "Значение должно быть меньше чем {0}".f(mustBeLessThan));
            }

            // in case only min value is defined
            IComparable mustBeMoreThan = ValueRanges.MustBeMoreThan as IComparable;
            if (mustBeMoreThan != null && inputAsComparable.CompareTo(mustBeMoreThan) <= 0)
            {
                return new ValidationResult(false, CommonErrorText ?? "Значение должно быть больше чем {0}".f(mustBeMoreThan));
            }

            // in case only min value is defined
            IComparable mustBeMoreThanOrEqual = ValueRanges.MustBeMoreThanOrEqual as IComparable;
            // Unlike the strict check above, an input equal to the bound passes here: with a bound
            // of 0, input 0 passes and -1 fails.
            if (mustBeMoreThanOrEqual != null && inputAsComparable.CompareTo(mustBeMoreThanOrEqual) < 0)
            {
                return new ValidationResult(false, CommonErrorText ?? "Значение должно быть больше или равно {0}".f(mustBeMoreThanOrEqual));
            }

            #endregion

            return new ValidationResult(true, null);
        }
    }

    /// <summary>
    /// Bounds for CompareValuesValidationRule, typed as object; a bound never set reads as null,
    /// which the rule treats as absent.
    /// </summary>
    public class Ranges : DependencyObject
    {
        public static DependencyProperty MustBeLessThanProperty =
            DependencyProperty.Register("MustBeLessThan", typeof(Object), typeof(Ranges));

        public Object MustBeLessThan
        {
            get { return (Object)GetValue(MustBeLessThanProperty); }
            set { SetValue(MustBeLessThanProperty, value); }
        }

        public static DependencyProperty MustBeEqualToProperty =
            DependencyProperty.Register("MustBeEqualTo", typeof(Object), typeof(Ranges));

        public Object MustBeEqualTo
        {
            get { return (Object)GetValue(MustBeEqualToProperty); }
            set { SetValue(MustBeEqualToProperty, value); }
        }

        public static DependencyProperty MustBeMoreThanProperty =
            DependencyProperty.Register("MustBeMoreThan", typeof(Object), typeof(Ranges));

        public Object MustBeMoreThan
        {
            get { return (Object)GetValue(MustBeMoreThanProperty); }
            set { SetValue(MustBeMoreThanProperty, value); }
        }

        public static DependencyProperty MustBeMoreThanOrEqualProperty =
            DependencyProperty.Register("MustBeMoreThanOrEqual", typeof(Object), typeof(Ranges));

        public Object MustBeMoreThanOrEqual
        {
            get { return (Object)GetValue(MustBeMoreThanOrEqualProperty); }
            set { SetValue(MustBeMoreThanOrEqualProperty, value); }
        }
    }
}
