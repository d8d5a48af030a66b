
/// <summary>
/// Класс для хранения значений для отчета: "Ведомость расчета размера арендной платы(ППА) по АВР в разрезе бизнес-планов".
/// </summary>
namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Plain row holder: every value is a public get/set property, so rows can be filled by object
    /// initializers and read by property name.
    /// </summary>
    internal class ResObj
    {
        public int A0 { get; set; }

        public string A1 { get; set; }

        /// <summary>
        /// From A2 to A13 the types alternate, an int followed by a decimal.
        /// </summary>
        public int A2 { get; set; }

        public decimal A3 { get; set; }

        public int A4 { get; set; }

        public decimal A5 { get; set; }

        public int A6 { get; set; }

        public decimal A7 { get; set; }

        public int A8 { get; set; }

        public decimal A9 { get; set; }

        public int A10 { get; set; }

        public decimal A11 { get; set; }

        public int A12 { get; set; }

        public decimal A13 { get; set; }

        public int A14 { get; set; }

        public int A15 { get; set; }

        public int A16 { get; set; }

        /// <summary>
        /// The explicit parameterless constructor sets nothing, so every field starts at zero and
        /// A1 at null.
        /// </summary>
        public ResObj()
        {
        }
    }
}
