namespace Priravo.Bkpo.UI.Controls.Photo
{
    /// <summary>
    /// A signed numerator and denominator pair; the fraction is kept as given and not reduced.
    /// </summary>
    public class Rational
    {
        /// <summary>
        /// Числитель.
        /// </summary>
        private int numerator;
        /// <summary>
        /// Знаменатель.
        /// </summary>
        private int denominator;
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="numerator">Числитель.</param>
        /// <param name="denominator">Знаменатель.</param>
        public Rational(int numerator, int denominator)
        {
            this.numerator = numerator;
            this.denominator = denominator;
        }
        /// <summary>
        /// Числитель.
        /// </summary>
        public int Numerator => numerator;
        /// <summary>
        /// Знаменатель.
        /// </summary>
        public int Denominator => denominator;
        /// <summary>
        /// Конвертация.
        /// </summary>
        public double Value => (double)numerator / denominator;
        /// <summary>
        /// Перевод в строку.
        /// </summary>
        /// <returns>Строковая репрезентация.</returns>
        public override string ToString()
        {
            // Gives the unreduced form, for example "-7/2" for numerator -7 and denominator 2.
            return numerator + "/" + denominator;
        }
    }
}
