/*
 * Pairs a month number with its display name.
 */
namespace Priravo.Controls.PolpControls.FirePreventionLiability.ViewModel.Card
{
    public class Month
    {
        /// <summary>
        /// Номер месяца
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Название месяца
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Both values are stored exactly as given, with no range check on number.
        /// </summary>
        public Month(int number, string name)
        {
            Number = number;
            Name = name;
        }
    }
}
