namespace Priravo.Controls.FireForecastControls.ViewModel
{
    /// <summary>
    /// Тип леса в лесорастительных условиях.
    /// </summary>
    public class TipLesa
    {
        /// <summary>
        /// Полное наименование.
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// Сокращение.
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// A public parameterless constructor lets the object initializers in the card view model
        /// fill the names.
        /// </summary>
        public TipLesa()
        {
        }
    }
}
