namespace Torsalin.MetaData.Interfaces
{
    /// <summary>
    /// The interface describes processing of the value is contained
    /// in it rule
    /// </summary>
    public interface IRule
    {
        /// <summary>
        /// Perform verification of the value (for example, the compliance 
        /// the value to the specified template, belonging to a given range of values, 
        /// and so forth.)
        /// </summary>
        /// <param name="value">Information</param>
        /// <param name="cultureInfo">culture information, using for processing of the value</param>
        void Validate(object value, System.Globalization.CultureInfo cultureInfo);

        /// <summary>
        /// clones current object
        /// </summary>
        /// <returns>a clone of the current object</returns>
        IRule Clone();
    }
}
