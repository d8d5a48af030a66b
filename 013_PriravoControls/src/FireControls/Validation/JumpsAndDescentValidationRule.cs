/*
 * Checks that a Dinamika's nPr plus nSp equals the total DeliveredAir of its PeopleWork rows. The
 * value being edited takes the place of the stored field named by CheckedField. When PeopleWork is
 * set, its Dinamika overwrites the Dinamika property first.
 */
using System;
using Data.Galretia.Model.Old;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace Priravo.Controls.FireControls.Validation
{
    public class JumpsAndDescentValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (Dinamika == null && PeopleWork == null)
                return new ValidationResult(true, null);

            // подстраховка
            if (PeopleWork != null)
                Dinamika = PeopleWork.Dinamika;

            // When DeliveredAir is edited, the current row is left out of the sum and the new
            // value is added in its place; null DeliveredAir entries add nothing.
            var query = Dinamika.PeopleWork.Where(x => CheckedField != "DeliveredAir" || !ReferenceEquals(x, PeopleWork)).Sum(x => x.DeliveredAir);

            if (CheckedField == "DeliveredAir")
                query += Convert.ToInt32(value);

            decimal jumps_desc = 0;

            jumps_desc += CheckedField == "nPr" ? Convert.ToInt32(value) : Dinamika.nPr ?? 0;
            jumps_desc += CheckedField == "nSp" ? Convert.ToInt32(value) : Dinamika.nSp ?? 0;

            // Example: nPr 2, nSp 1 and rows delivering 1 and 2 give 3 = 3, which passes.
            if (jumps_desc != query)
                return new ValidationResult(false, "Количество прыжков и спусков должно быть равно количеству людей, доставленных авиацией");

            return new ValidationResult(true, null);
        }

        public Dinamika Dinamika { get; set; }
        public PeopleWork PeopleWork { get; set; }
        public string CheckedField { get; set; }
    }
}
