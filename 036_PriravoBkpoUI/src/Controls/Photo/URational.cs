namespace Priravo.Bkpo.UI.Controls.Photo
{
    /// <summary>
    /// An unsigned counterpart of Rational; both parts are uint, so negative values cannot be
    /// stored.
    /// </summary>
    public class URational
    {
        /// <summary>
        /// Числитель.
        /// </summary>
        private uint numerator;
        /// <summary>
        /// Знаменатель.
        /// </summary>
        private uint denominator;
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="numerator">Числитель.</param>
        /// <param name="denominator">Знаменатель.</param>
        public URational(uint numerator, uint denominator)
        {
            this.numerator = numerator;
            this.denominator = denominator;
        }
        /// <summary>
        /// Числитель.
        /// </summary>
        public uint Numerator => numerator;
        /// <summary>
        /// Знаменатель.
        /// </summary>
        public uint Denominator => denominator;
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
            // Gives the unreduced form, for example "4/2" and not "2/1".
            return numerator + "/" + denominator;
        }
    }
}
