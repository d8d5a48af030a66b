namespace Torsalin.MetaData.Interfaces
{
    /// <summary>
    /// The interface describes processing of the value is contained
    /// in it method
    /// </summary>
    public interface IMethod
    {
        /// <summary>
        /// Perform a transformation of the value (for example, the conversion
        /// of the data in the string corresponding cultural and local characteristics)
        /// </summary>
        /// <param name="value">value information</param>
        /// <param name="cultureInfo">culture information, using for processing of the value</param>
        /// <returns>processing result</returns>
        object Process(object value, System.Globalization.CultureInfo cultureInfo);
    }
}
