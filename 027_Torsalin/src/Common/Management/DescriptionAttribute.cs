using System;

namespace Torsalin.Common.Management
{
    /// <summary>
    /// Represents a description of measuring unit.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class | AttributeTargets.Interface )]
    public class DescriptionAttribute : Attribute
    {
        /// <summary>
        /// Current measuring unit description.
        /// </summary>
        private string description = null;


        /// <summary>
        /// Initializes a new instance of the DescriptionAttribute class.
        /// </summary>
        /// <param name="description">Description of measuring unit.</param>
        public DescriptionAttribute( string description ) { this.description = description; }

        /// <summary>
        /// Gets description of the measuring unit.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Returns a string that represents current object.
        /// </summary>
        /// <returns>Returns a string that represents current object.</returns>
        public override string ToString()
        {
            return description;
        }
    }
}
