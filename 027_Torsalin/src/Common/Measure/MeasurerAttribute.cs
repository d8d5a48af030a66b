using System;

namespace Torsalin.Common.Measure
{
    /// <summary>
    /// No AttributeUsage is declared, so the attribute's default usage rules apply.
    /// </summary>
    public class MeasurerAttribute : Attribute
    {
        /// <summary>
        /// Backing field for IsMeasurer.
        /// </summary>
        private bool isMeasurer;

        public MeasurerAttribute( bool isMeasurer )
        {

            
        }


        /// <summary>
        /// Gets or sets whether the component is a measurer.
        /// </summary>
        public bool IsMeasurer
        {
            get { return this.isMeasurer; }
            set
            {
                this.isMeasurer = value;
            }
        }
    }
}
